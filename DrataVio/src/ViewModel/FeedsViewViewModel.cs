/*
 * Backs the detail page for one feed story. The constructor copies the story's image, title,
 * description, date, link and video into the inherited FeedModel properties. Text values go into
 * BaseViewModel holders whose Data the page binds. Commands open links, pop the page, share the
 * story as text, and show the video in a popup that uses this object as its binding context.
 * GetFeeds posts a details request and alerts when the reply is not a success.
 */
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.PopUp;
using DrataVio.Resources;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.Utility;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    public class FeedsViewViewModel : FeedModel
    {
        private bool _isWebViewVisible;
        private string _webViewSource;
        private TimeSpan _time;
        public string banner_link { get; set; }
        /// <summary>
        /// The setter raises a change only when the value differs, using string equality.
        /// </summary>
        public string Banner_Link
        {
            get { return banner_link; }
            set
            {
                if (banner_link == value)
                    return;
                banner_link = value;
                NotifyPropertyChanged("Banner_Link");
            }
        }
        public string linkdata { get; set; }

        public string LinkData
        {
            get { return linkdata; }
            set
            {
                if (linkdata == value)
                    return;
                linkdata = value;
                NotifyPropertyChanged("LinkData");
            }

        }
        public bool linkdatavisible { get; set; }

        /// <summary>
        /// Computed on each read from LinkData: true for any non-empty string. It has no setter,
        /// and the LinkData setter raises only its own name, so no change is raised for this
        /// property.
        /// </summary>
        public bool LinkDataVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(LinkData))
                {
                    return true;
                }
                return false;
            }
        }
        //Default Constructor
        public FeedsViewViewModel(StoriesDTO story)
        {

            // The holders are created before their Data is set, since each assignment below writes
            // into them. The story must be non-null, because its members are read directly.
            IsBusy = true;
            ImageURL = new BaseViewModel();
            Title = new BaseViewModel();
            Content = new BaseViewModel();
            Banner_Link = story.banner_link;
            ImageURL.Data = story.image;
            Title.Data = story.title;
            Content.Data = story.description;
            // A missing date falls back to the current day. Both branches format as day number,
            // full month name and four-digit year. A non-empty date that cannot be parsed throws
            // from the constructor.
            CreatedDate = !string.IsNullOrEmpty(story.date) ? Convert.ToDateTime(story.date).ToString("dd MMMM yyyy")
                                                            : DateTime.Now.ToString("dd MMMM yyyy");
            Link = story.link;
            VideoLink = story.video;
            IsBusy = false;

            // LinkData and Link both receive the story's link. LinkData drives LinkDataVisible.
            LinkData = story.link;
        }

        /// <summary>
        /// Launch Browser
        /// </summary>
        public ICommand OpenLinkCommand => new Command((object urlData) =>
        {
            // Null parameters are ignored. Any other object is opened through its ToString() text.
            if (urlData != null)
            {
                Launcher.OpenAsync(urlData.ToString());
            }
        });
        /// <summary>
        /// Navigate Back
        /// </summary>
        public ICommand GoBackCommand => new Command(() =>
        {
            // Pops through the application's main page navigation rather than the inherited
            // navigation member.
            Application.Current.MainPage.Navigation.PopAsync();
        });

        /// <summary>
        /// Open Browser
        /// </summary>
        public ICommand OpenWebLinkCommand => new Command((object urlData) =>
        {
            if (urlData != null)
            {
                Launcher.OpenAsync(urlData.ToString());
            }

        });

        /// <summary>
        /// ShareCommand Event
        /// </summary>
        public ICommand ShareCommand => new Command(async () =>
        {
            // Share Text
            await new ShareUtility().ShareText(Title.Data, Title.Data + Environment.NewLine + Environment.NewLine + Content.Data
                + Environment.NewLine + Environment.NewLine + Link);
        });

        /// <summary>
        /// Get Feeds
        /// </summary>
        /// <returns></returns>
        async Task GetFeeds()
        {
            try
            {
                FeedViewRequest feed = new FeedViewRequest();
                feed.Access_Token = SessionHelper.AccessToken;
                // The request always asks for the fixed feed ID "3", not the shown story's ID.
                feed.FeedID = "3";
                // Feed Details Request
                var result = await HttpRequestHelper<FeedViewRequest>.POSTreq(ServiceTypes.feedsDetails, feed);
                FeedViewResponse response = JsonConvert.DeserializeObject<FeedViewResponse>(result.ToString());
                // Only a non-success reply alerts, and it does so on the main thread. A successful
                // reply is deserialized but not stored, and any exception is swallowed by the
                // empty catch.
                if (response.Success != 1)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert("", AppResources.TxtNoRecords, "Ok");
                    });
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public ICommand OnWebViewContentSelected => new Command<string>((string obj) =>
        {
            // The selector is compared ignoring case, so "YouTube" matches as well. Nothing
            // happens when the story has no video link.
            if (obj.Equals("youtube", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(VideoLink))
            {
                SetWebViewContent(VideoLink);
            }
        });

        /// <summary>
        /// This setter and the ones below raise their change on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public bool IsWebVisible
        {
            get
            {
                return _isWebViewVisible;
            }

            set
            {
                _isWebViewVisible = value;
                NotifyPropertyChanged("IsWebVisible");
            }
        }

        public string WebViewSource
        {
            get
            {
                return _webViewSource;
            }

            set
            {
                _webViewSource = value;
                NotifyPropertyChanged("WebViewSource");
            }
        }

        public TimeSpan Time
        {
            get
            {
                return _time;
            }

            set
            {
                _time = value;
                NotifyPropertyChanged("Time");
            }
        }

        private WebView _webView;
        public WebView webView
        {
            get
            {
                return _webView;
            }

            set
            {
                _webView = value;
                NotifyPropertyChanged("webView");
            }
        }

        private async void SetWebViewContent(string source)
        {

            // The source and visibility are set before the popup is built, so its bindings read
            // them when it first renders.
            WebViewSource = source;
            IsWebVisible = true;

            // The popup's binding context is this object, so it shares WebViewSource, IsWebVisible
            // and IsBusy with the page.
            PdfWebViewPopUp popup = new PdfWebViewPopUp() { BindingContext = this };

            IsBusy = true;
            // IsBusy stays true until the popup push completes. Because this method is async void,
            // its exceptions do not reach the command.
            await PopupNavigation.Instance.PushAsync(popup);
            IsBusy = false;
        }
    }
}
