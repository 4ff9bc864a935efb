/*
 * Fetches the news feed for the session language on a background task when the view model is
 * created, and exposes it as ListFeeds. IsBusy is set for the length of the request. Any exception
 * during the fetch is shown as an alert on the main thread. Two commands act on a chosen story:
 * one pushes a detail page for it, and the other opens its banner link in the browser when one is
 * set.
 */
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using DrataVio.View;

namespace DrataVio.ViewModel
{
    public class FeedViewModel: BaseViewModel
    {
        //Feeds
        #region FeedViewModelProperties

        public ObservableCollection<StoriesDTO> listFeeds { get; set; }
        /// <summary>
        /// The setter raises a change only when a different collection instance is assigned.
        /// </summary>
        public ObservableCollection<StoriesDTO> ListFeeds
        {
            get { return listFeeds; }
            set
            {
                if (listFeeds == value)
                    return;
                listFeeds = value;
                NotifyPropertyChanged("ListFeeds");
            }
        }
        
        #endregion FeedViewModelProperties

        // Default Constructor
        public FeedViewModel()
        {
            // Task.Run moves the load to a thread-pool thread. The task is discarded, so the
            // constructor returns at once and the page binds while ListFeeds is still null.
            _ = Task.Run(async () => await GetFeeds());
        }
       
        /// <summary>
        /// Get Feeds
        /// </summary>
        /// <returns></returns>
        async Task GetFeeds()
        {
            try
            {
                IsBusy = true;

                FeedRequest feed = new FeedRequest();
                feed.Access_Token = SessionHelper.AccessToken;
                // A substring check maps the stored language to one of three names. For example,
                // any value containing "Chinese" sends "Chinese", and anything unmatched sends
                // "English". A null language throws, and the catch below reports it.
                if (SessionHelper.SelectedLanguage.Contains("English"))
                {
                    feed.Language = "English";
                }else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                {
                    feed.Language = "Chinese";
                }else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                {
                    feed.Language = "Bahasa";
                }
                else
                {
                    feed.Language = "English";
                }
                // Feed Request
                var result = await HttpRequestHelper<FeedRequest>.POSTreq(ServiceTypes.feeds, feed);
                FeedResponse response = JsonConvert.DeserializeObject<FeedResponse>(result.ToString());
                // A non-success reply leaves ListFeeds unchanged and shows no alert.
                if (response.Success == 1)
                {
                    ListFeeds = new ObservableCollection<StoriesDTO>(response.Feeds);
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// OnStoriesSelected event
        /// </summary>
        public ICommand OnStoriesSelected =>
            new Command<StoriesDTO>((StoriesDTO story) =>
                {
                    // PushAsync is not awaited, so IsBusy is cleared as soon as the push starts,
                    // not when the page appears.
                    IsBusy = true;
                    navigation.PushAsync(new FeedsView(story));
                    IsBusy = false;                
                });

        /// <summary>
        /// OpenLinkCommand event
        /// </summary>
        public ICommand OpenLinkCommand => new Command((object storiesDTO) =>
        {
            // The parameter is cast directly, so it must be a StoriesDTO. A story whose banner
            // link is null or empty does nothing.
            StoriesDTO story = (StoriesDTO)storiesDTO;
            if (!string.IsNullOrEmpty(story.banner_link))
            {
                // Open browser
                Launcher.OpenAsync(story.banner_link);
            }
        });
    }
}
