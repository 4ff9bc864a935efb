/*
 * Loads the activity log of one downline user and exposes it grouped by calendar day. The
 * constructor stores the user and starts GetUserLog on the thread pool without awaiting it.
 * GetUserLog posts the user id to the userLogs service, buckets the returned entries by their
 * formatted creation date and publishes the result through Logs. Failures are written to debug
 * output and shown in an alert marshalled to the main thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DrataVio.Model;
using DrataVio.DTO;
using STEntities = DrataVio.STEntities;
using DrataVio.Helper;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using DrataVio.Resources;
using DrataVio.Controls;
using Plugin.Settings;
using DrataVio.STEntities.Response;
using System.Net.Http.Headers;
using DrataVio.STEntities.Request;
using Rg.Plugins.Popup.Services;

namespace DrataVio.ViewModel
{
    public class DownLineLogViewModel : BaseViewModel
    {
        #region Properties
        UpLineUserDTO _user { get; set; }
        public UpLineUserDTO User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
                NotifyPropertyChanged(nameof(User));
            }
        }

        /// <summary>
        /// Keys are day strings in the form "dd MMMM yyyy". Each value holds that day's entries in
        /// the order the server returned them.
        /// </summary>
        Dictionary<string, List<LogsDTO>> _logs;
        public Dictionary<string, List<LogsDTO>> Logs
        {
            get
            {
                return _logs;
            }
            set
            {
                _logs = value;
                NotifyPropertyChanged(nameof(Logs));
            }
        }

        #endregion Properties

        #region Constructor
        public DownLineLogViewModel(UpLineUserDTO _user)
        {
            User = _user;
            Task.Run(async () =>
            {
                await GetUserLog();
            });
        }
        #endregion Constructor


        #region Methods
        /// <summary>
        /// Only Success == 1 replaces Logs. Any other value leaves it as it was, which is null
        /// until a first successful load.
        /// </summary>
        async Task GetUserLog()
        {
            try
            {
                IsBusy = true;

                var req = new LogRequest() { UserId = User.id.ToString() };
                var result = JsonConvert.DeserializeObject<LogsResponse>((await HttpRequestHelper<STEntities.Request.LogRequest>
                    .POSTreq(ServiceTypes.userLogs, req)).ToString());
                if (result.Success == 1)
                {
                    ObservableCollection<LogsDTO> ListLogs = new ObservableCollection<LogsDTO>(result.Logs);
                    Dictionary<string, List<LogsDTO>> _logs = new Dictionary<string, List<LogsDTO>>();
                    foreach (var item in ListLogs)
                    {
                        // The invariant culture keeps month names in English whatever the UI
                        // language, so entries from the same day always share one key.
                        string date = item.created_at.ToString("dd MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        if (_logs.ContainsKey(date))
                        {
                            _logs[date].Add(item);
                        }
                        else
                        {
                            _logs.Add(date, new List<LogsDTO>() { item });
                        }
                    }
                    // A new dictionary instance is assigned, so the setter raises the change
                    // notification.
                    Logs = new Dictionary<string, List<LogsDTO>>(_logs);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Error "+ex.Message);
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                IsBusy = false;


            }

        }
        #endregion Methods
    }
}
