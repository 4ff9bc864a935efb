/*
 * Loads the user's log entries from the logs service and groups them by day for display. The
 * constructor starts GetLogs on a background task without awaiting it, so IsBusy and Logs change
 * off the main thread while alerts are posted to it. Logs ends up keyed by formatted date, with
 * each day's list newest first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.Resources;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    public class LogsViewModel : BaseViewModel
    {

        Dictionary<string, List<LogsDTO>> _logs;
        public Dictionary<string, List<LogsDTO>> Logs
        {
            get { return _logs; }
            set
            {
                _logs = value;
                NotifyPropertyChanged("Logs");
            }
        }
        public LogsViewModel()
        {
            // The load is fire-and-forget; any failure is handled inside GetLogs.
            Task.Run(async () =>
            {
                await GetLogs();
            });
        }

        async Task GetLogs()
        {
            try
            {
                IsBusy = true;
                BaseEntityRequest request = new BaseEntityRequest();
                request.Access_Token = SessionHelper.AccessToken;
                var json = await HttpRequestHelper<BaseEntityRequest>.POSTreq(ServiceTypes.logs, request);

                LogsResponse logResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<LogsResponse>(json.ToString());

                if (logResponse.Success == 1)
                {
                    ObservableCollection<LogsDTO> logs = new ObservableCollection<LogsDTO>(logResponse.Logs);


                    var logsByDate = new Dictionary<string, List<LogsDTO>>();
                    // Sorting newest first before grouping keeps each day's list in descending
                    // time order.
                    foreach (var l in (from x in logs orderby x.created_at descending select x))
                    {
                        // The invariant "dd MMMM yyyy" format gives a two-digit day, the English
                        // month name and a four-digit year, so entries from the same day share one
                        // key.
                        var dateFormat = l.created_at.ToString("dd MMMM yyyy", CultureInfo.InvariantCulture);
                        if (logsByDate.ContainsKey(dateFormat))
                        {
                            logsByDate[dateFormat].Add(l);
                        }
                        else
                        {
                            logsByDate.Add(dateFormat, new List<LogsDTO> { l });
                        }
                    }

                    // Logs is assigned once after grouping, so the binding receives one change
                    // notification.
                    Logs = new Dictionary<string, List<LogsDTO>>(logsByDate);
                }
                else 
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert("", logResponse.Message, "Ok");
                    });
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown as alerts on the main thread.
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally 
            {
                IsBusy = false;
            }
        }
    }
}
