/*
 * Drives the main menu screen. It holds a fixed list of tiles whose titles come from the localized
 * resource strings, a tap handler that maps a tile title to the page to push, and a language
 * picker that switches the UI culture and rebuilds the root page. Construction fills the tile list
 * and, in the background, posts the stored push token to the server. Tile routing compares titles
 * against the same resource strings used to build the list, so both must be read under the same
 * culture. A culture change rebuilds the page rather than relabeling the existing tiles.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using DrataVio.DTO;
using DrataVio.Helper;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using STEntities = DrataVio.STEntities;
using DrataVio.Model;
using DrataVio.STEntities.Response;
using System.Linq;
using System.Globalization;
using DrataVio.View;
using DrataVio.Resources;
using DrataVio.STEntities.Request;
using System.Threading.Tasks;

namespace DrataVio.ViewModel
{
    public class DashboardViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Language choices keep fixed English titles rather than resource strings, because
        /// OnLangSelectedCommand uses the title itself to pick the culture.
        /// </summary>
        ObservableCollection<DashboardModel> _languages = new ObservableCollection<DashboardModel>
        {
            new DashboardModel { Title = "English"},
            new DashboardModel { Title = "Chinese"},
            new DashboardModel { Title = "Bahasa"}, 
        };

        private ObservableCollection<DashboardModel> _dashboardlist;
        public ObservableCollection<DashboardModel> DashboardList
        {
            get
            {
                return _dashboardlist;
            }
            set
            {
                if (_dashboardlist == value)
                    return;
                _dashboardlist = value;
                NotifyPropertyChanged(nameof(DashboardList));
            }
        }

        private bool _isLanguageSuggestion;
        public bool IsLanguageSuggestion
        {
            get => _isLanguageSuggestion;
            set
            {
                if (_isLanguageSuggestion == value)
                    return;
                _isLanguageSuggestion = value;
                NotifyPropertyChanged(nameof(IsLanguageSuggestion));
            }
        }

        public ObservableCollection<DashboardModel> Languages
        {
            get => _languages;
            set
            {
                if (_languages == value)
                    return;
                _languages = value;
                NotifyPropertyChanged(nameof(Languages));
            }
        }

        /// <summary>
        /// Tests the tile title against each resource string in turn, ignoring case, and pushes the
        /// page that matches. A title that matches none pushes nothing and only clears IsBusy.
        /// </summary>
        internal async Task NavigateToPage(DashboardModel dashboardModel)
        {
            IsBusy = true;
            if (dashboardModel.Title.Equals(AppResources.TxtConvention, StringComparison.OrdinalIgnoreCase))
            {
                await navigation.PushAsync(new ConventionPage());
            }
            else if (dashboardModel.Title.Equals(AppResources.TxtMeetings, StringComparison.OrdinalIgnoreCase))
            {
                await navigation.PushAsync(new Meeting());
            }
            else if (dashboardModel.Title.Equals(AppResources.TxtFeeds, StringComparison.OrdinalIgnoreCase))
            {
                await navigation.PushAsync(new Feeds());
            }
            else if (dashboardModel.Title.Equals(AppResources.TxtTools, StringComparison.OrdinalIgnoreCase))
            {
                await navigation.PushAsync(new BusinessSupport());
            }
            else if (dashboardModel.Title.Equals(AppResources.TxtResourceCenter, StringComparison.OrdinalIgnoreCase))
            {
                // The resource center has no page. It shows a notice on the main thread and
                // returns early, so IsBusy is cleared here without waiting for the alert to close.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("", AppResources.TxtComingSoon, AppResources.TxtOK);
                });
                IsBusy = false;
                return;
            }
            else if (dashboardModel.Title.Equals(AppResources.TxtSuccessStories, StringComparison.OrdinalIgnoreCase))
            {
                await navigation.PushAsync(new SuccessStoryUsers());
            }
            else if (dashboardModel.Title.Equals(AppResources.TxtProfile, StringComparison.OrdinalIgnoreCase))
            {
                await navigation.PushAsync(new Profile());
            }
            else if (dashboardModel.Title.Equals(AppResources.TxtSTU, StringComparison.OrdinalIgnoreCase))
            {
                await navigation.PushAsync(new STU());// STU
            }
            IsBusy = false;
        }

        private DashboardModel _selectedlanguage;

        public DashboardModel Selectedlanguage
        {
            get => _selectedlanguage;
            set
            {
                if (_selectedlanguage == value)
                    return;
                _selectedlanguage = value;
                NotifyPropertyChanged(nameof(Selectedlanguage));
            }
        }

        FeedViewModel _collection;
        public FeedViewModel feedCollection
        {
            get
            {
                return _collection;
            }
            set
            {
                _collection = value;
                NotifyPropertyChanged(nameof(feedCollection));
            }
        }

        #endregion Properties

        #region Constructor
        public DashboardViewModel()
        {
            feedCollection = new FeedViewModel();
            LoadDashboardItem();

        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Builds the eight tiles in display order, then sends the push token without awaiting it,
        /// so the constructor does not wait for the network.
        /// </summary>
        void LoadDashboardItem()
        {
            DashboardList = new ObservableCollection<DashboardModel>
            {
                new DashboardModel { Title = AppResources.TxtSTU, Image="stu.png"},
                new DashboardModel { Title = AppResources.TxtSuccessStories, Image="Group.png"},
                new DashboardModel { Title = AppResources.TxtFeeds, Image="feeds.png" },
                new DashboardModel { Title = AppResources.TxtConvention, Image="conventions.png" },
                new DashboardModel { Title = AppResources.TxtMeetings, Image="meetings.png" },
                new DashboardModel { Title = AppResources.TxtTools, Image="tools.png" },
                new DashboardModel { Title = AppResources.TxtResourceCenter, Image="resourcecenter.png" },
                new DashboardModel { Title = AppResources.TxtProfile, Image="profile.png" },
            };
            // Runs on the thread pool. It reads Application.Current.Properties["Token"], which
            // must already exist, and the constructor does not observe any exception from the
            // call.
            Task.Run(async () =>
            {
                await SendPushToServer(Application.Current.Properties["Token"].ToString());
            });
        }

        /// <summary>
        /// Posts the device token, Device.RuntimePlatform and the session access token to the
        /// device_token service, then parses the reply text as an UpdateDeviceTokenResponse. A null
        /// or empty token skips the request and returns a new, unfilled response.
        /// </summary>
        public async Task<UpdateDeviceTokenResponse> SendPushToServer(String token)
        {
            UpdateDeviceTokenResponse response = new UpdateDeviceTokenResponse();
            if (!String.IsNullOrEmpty(token))
            {
                var req = new STEntities.Request.UpdateDeviceTokenRequest() { DevicePushToken = token, DeviceType = Device.RuntimePlatform, Access_Token = Helper.SessionHelper.AccessToken };
                response = JsonConvert.DeserializeObject<UpdateDeviceTokenResponse>((await HttpRequestHelper<STEntities.Request.UpdateDeviceTokenRequest>
                    .POSTreq(ServiceTypes.device_token, req)).ToString());
            }
            return response;
        }
        #endregion Methods

        #region Commands

        /// <summary>
        /// Expression-bodied commands build a new Command each time the property is read. This one
        /// only opens the language list.
        /// </summary>
        public System.Windows.Input.ICommand OnLanguageTapped => new Command(() =>
        {
            IsLanguageSuggestion = true;
        });

        /// <summary>
        /// Pushes a FeedsView for the tapped story. PushAsync is not awaited, so IsBusy goes back
        /// to false at once.
        /// </summary>
        public System.Windows.Input.ICommand OpenLinkCommand => new Command<StoriesDTO>((storiesDTO) =>
        {
            IsBusy = true;
            navigation.PushAsync(new FeedsView(storiesDTO));
            IsBusy = false;
        });

        /// <summary>
        /// Closes the list, stores the chosen title in SessionHelper and picks a culture. It
        /// applies that culture to the thread's UI culture and to AppResources, then replaces
        /// MainPage with a new Dashboard in a fresh NavigationPage, which discards the current
        /// navigation stack.
        /// </summary>
        public System.Windows.Input.ICommand OnLangSelectedCommand => new Command<DashboardModel>((data) =>
        {
            IsLanguageSuggestion = false;
            SessionHelper._selectedLang = data.Title;
            CultureInfo culture;
            // Bahasa maps directly to the ms-MY culture, while the other titles search the neutral
            // cultures by their English name.
            if (data.Title.Equals("Bahasa", StringComparison.OrdinalIgnoreCase))
            {
                culture = new CultureInfo("ms-MY");
            }
            else
            {
                // Takes the first neutral culture whose EnglishName contains the title. When
                // several contain it, as several Chinese cultures can, the first in the returned
                // order wins. First throws if nothing matches.
                culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures).ToList().First(element =>
                element.EnglishName.Contains(data.Title));
            }
            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            // Setting AppResources.Culture as well makes resource strings read after this point
            // come from the new culture.
            AppResources.Culture = culture;
            Console.WriteLine("Lang :" + AppResources.Culture);
            App.Current.MainPage = new NavigationPage(new Dashboard());
        });

        #endregion Commands
    }
}
