/*
 * Fills Conventions with either upcoming or past events, chosen by a string passed to the
 * constructor. The constructor hands that string to LoadData, which starts exactly one of two
 * fetch methods on a background task and does not wait for it. Until that fetch succeeds,
 * Conventions stays null. The two fetch methods differ only in the endpoint they post to. Each
 * sends only the session token and, on Success equal to 1, replaces the whole collection.
 */
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    public class ConventionSectionPageViewModel : BaseViewModel
    {
        #region Private Properties

        private ObservableCollection<EventDTO> _conventions;

        #endregion

        #region Public Properties

        public ObservableCollection<EventDTO> Conventions
        {
            get { return _conventions; }
            set
            {
                if (_conventions == value)
                    return;
                _conventions = value;
                NotifyPropertyChanged("Conventions");
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// param must not be null, because LoadData calls Equals on it.
        /// </summary>
        public ConventionSectionPageViewModel(string param)
        {
            LoadData(param);
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Only "upcoming", in any letter case, selects upcoming events. Any other value, such as
        /// "past" or "", loads past events instead.
        /// </summary>
        private void LoadData(string param)
        {
            if (param.Equals("upcoming", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(async () =>
                {
                    await GetUpcomingConvention();
                });
                
                // The early return keeps the past fetch from also starting once the upcoming fetch
                // has begun.
                return;
            }
            Task.Run(async () =>
            {
                await GetPastConvention();
            });
        }
        #endregion

        #region AsyncMethods

        /// <summary>
        /// Posts to the events endpoint. When Success is not 1, the server's own Message is shown
        /// in an alert.
        /// </summary>
        private async Task GetUpcomingConvention()
        {
            try
            {
                IsBusy = true;
                BaseEntityRequest events =
                    new BaseEntityRequest();
                events.Access_Token = SessionHelper.AccessToken;

                var response = await HttpRequestHelper<BaseEntityRequest>.POSTreq
                    (ServiceTypes.events, events);

                EventResponse res = JsonConvert.DeserializeObject<EventResponse>
                    (response.ToString());

                if (res.Success == 1)
                {
                    Conventions = new ObservableCollection<EventDTO>(res.Events);
                }
                else
                {
                    // Alerts are marshalled to the main thread because this method runs on a
                    // background task.
                    Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert("", res.Message, "Ok"));
                }
            }

            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Has the same steps as GetUpcomingConvention but posts to the past endpoint, so a change
        /// to one usually belongs in both.
        /// </summary>
        private async Task GetPastConvention()
        {
            try
            {
                IsBusy = true;
                BaseEntityRequest events =
                    new BaseEntityRequest();
                events.Access_Token = SessionHelper.AccessToken;

                var response = await HttpRequestHelper<BaseEntityRequest>.POSTreq
                    (ServiceTypes.past, events);

                EventResponse res = JsonConvert.DeserializeObject<EventResponse>
                    (response.ToString());

                if (res.Success == 1)
                {
                    Conventions = new ObservableCollection<EventDTO>(res.Events);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert("", res.Message, "Ok"));
                }
            }

            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () => await App.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                // Clears the busy flag on every path, including the failure and exception paths.
                IsBusy = false;
            }
        }
        #endregion
    }
}
