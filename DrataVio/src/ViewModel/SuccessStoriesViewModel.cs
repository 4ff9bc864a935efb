/*
 * Fetches the stories for one rank name from the success-stories service and exposes them as the
 * bindable ListSuccessStories. Alongside the list it keeps a fixed image file name chosen for that
 * rank. The constructor stores the rank name for the request, maps it to the image, then starts
 * the fetch without waiting. IsBusy is raised during the fetch and again while a tapped story is
 * pushed as a FeedsView page.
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
using Xamarin.Forms;
using DrataVio.View;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// Lists the success stories of one rank under that rank's image and opens a chosen story.
    /// </summary>
    public class SuccessStoriesViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Sent unchanged as the request's UserType; the same text picks ImagePath in the
        /// constructor.
        /// </summary>
        readonly string userType;

        /// <summary>
        /// Assigned only in the constructor. It stays null for any rank name outside the six cases
        /// below.
        /// </summary>
        public string ImagePath { get; }

        ObservableCollection<StoriesDTO> listSuccessStories;
        public ObservableCollection<StoriesDTO> ListSuccessStories
        {
            get { return listSuccessStories; }
            set
            {
                if (listSuccessStories == value)
                    return;
                listSuccessStories = value;
                NotifyPropertyChanged(nameof(ListSuccessStories));
            }
        }
        #endregion Properties

        #region Constructor
        public SuccessStoriesViewModel(string usertype)
        {
            userType = usertype;
            // The same image files as the rank tiles on SuccessStoryUsers.
            switch (usertype)
            {
                // Matching is exact and case-sensitive, so "executivebranddirector" falls through
                // every case and leaves ImagePath null. The file names do not always copy the key:
                // CircleOfExcellence1 maps to CircleofExcellence1.png, and ExecutiveBrandDirector
                // maps to ExecBrandDirector.png.
                case "ExecutiveBrandDirector":
                    ImagePath = "ExecBrandDirector.png";
                    break;
                case "PresidentialDirector":
                    ImagePath = "PresidentialDirector.png";
                    break;
                case "CircleOfExcellence1":
                    ImagePath = "CircleofExcellence1.png";
                    break;
                case "CircleOfExcellence2":
                    ImagePath = "CircleofExcellence2.png";
                    break;
                case "CircleOfExcellence3":
                    ImagePath = "CircleofExcellence3.png";
                    break;
                case "CircleOfExcellence4":
                    ImagePath = "CircleofExcellence4.png";
                    break;
            }
            // The load starts in the background; the constructor returns before the list is
            // filled.
            _ = Task.Run(async () => await GetStories());
        }
        #endregion Constructor

        #region Methods
        async Task GetStories()
        {
            try
            {
                IsBusy = true;
                SuccessStoriesRequest request = new SuccessStoriesRequest();
                // The token comes from the session at the moment the fetch runs, not when the view
                // model was created.
                request.Access_Token = SessionHelper.AccessToken;
                request.UserType = userType;
                var result = await HttpRequestHelper<SuccessStoriesRequest>.POSTreq(ServiceTypes.successStories, request);
                // result.ToString() is the raw reply text. A null result throws here, and the
                // catch below swallows it.
                SuccessStoriesResponse response = JsonConvert.DeserializeObject<SuccessStoriesResponse>(result.ToString());
                // The list is replaced only on success; on failure or error it stays as it was.
                if (response.Success == 1)
                {
                    ListSuccessStories = new ObservableCollection<StoriesDTO>(response.Stories);
                }
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                // Runs on every path, so IsBusy ends false even after an exception.
                IsBusy = false;
            }
        }
        #endregion Methods

        #region Commands
        /// <summary>
        /// Each read builds a new Command. IsBusy is true while the FeedsView page is built and
        /// pushed, and is set back once PushAsync completes.
        /// </summary>
        public ICommand OnStoriesSelected =>
            new Command<StoriesDTO>(async (StoriesDTO story) =>
            {
                IsBusy = true;
                // The tapped StoriesDTO is handed to FeedsView as it is.
                await navigation.PushAsync(new FeedsView(story));
                IsBusy = false;
            });
        #endregion Commands
    }
}
