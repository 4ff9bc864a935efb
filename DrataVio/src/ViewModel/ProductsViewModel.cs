/*
 * Fetches a list of tools from a server for fixed category and subcategory IDs and exposes it as a
 * bindable collection, alongside commands that push detail pages. The constructor starts GetTools
 * on the thread pool without awaiting it. GetTools builds a request from the session's access
 * token and language, posts it, deserializes the reply, and replaces Tools only when Success is 1.
 * Failures surface as an alert posted to the main thread. Navigation, IsBusy and
 * NotifyPropertyChanged are inherited from BaseViewModel.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DrataVio.DTO;
using DrataVio.Model;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.View;
using DrataVio.Helper;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace DrataVio.ViewModel
{
    public class ProductsViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Stays null until GetTools succeeds, so bindings see no list before the first reply.
        /// </summary>
        ObservableCollection<ToolDTO> _tools { get; set; } = null;
        public ObservableCollection<ToolDTO> Tools
        {
            get
            { return _tools; }
            set
            {
                // This is a reference comparison, so assigning the same collection instance raises
                // no notification.
                if (_tools == value)
                {
                    return;
                }

                _tools = value;
                NotifyPropertyChanged("Tools");
            }
        }

        #endregion
        #region Commands
        /// <summary>
        /// Each get returns a new Command, and the four commands differ only in the string passed
        /// to GeneralBusinessSupport.
        /// </summary>
        public ICommand TR90Command
        {
            get
            {
                return new Command(async () =>
                {
                    await navigation.PushAsync(new View.GeneralBusinessSupport("TR90"));

                });
            }
        }

        public ICommand DuoCommand{
            get{
                return new Command(async () =>
                {
                    await navigation.PushAsync(new View.GeneralBusinessSupport("Duo"));

                });
            }
        }

        public ICommand SpaCommand{
            get{
                return new Command(async () => {
                    await navigation.PushAsync(new View.GeneralBusinessSupport("Spa"));
                });
            }
        }

        public ICommand NutriolCommand{
            get{
                return new Command(async () =>
                {
                    await navigation.PushAsync(new View.GeneralBusinessSupport("Nutriol"));

                });
            }
        }

        #endregion

        #region Constructors
        public ProductsViewModel()
        {
            // The task is discarded, so the constructor returns before the request finishes;
            // GetTools catches its own exceptions.
            _ = Task.Run(async () => { await GetTools(); });
        }

        async Task GetTools()
        {
            try
            {
                // The finally block resets IsBusy on success, failure and exception alike.
                IsBusy = true;
                ToolByCategoryRequest request = new ToolByCategoryRequest();
                request.Access_Token = SessionHelper.AccessToken;
                request.CategoryID = "3";
                request.SubCategoryID = "23";
                // Contains matches any value that includes the word, so "Bahasa Indonesia" becomes
                // "Bahasa". Unmatched values fall back to "English". The names are capitalized
                // here, while ProfileViewModel sends them in lowercase.
                if (SessionHelper.SelectedLanguage.Contains("English"))
                {
                    request.Language = "English";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                {
                    request.Language = "Chinese";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                {
                    request.Language = "Bahasa";
                }
                else
                {
                    request.Language = "English";
                }

                var res = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq(ServiceTypes.toolsCatSubCatList, request);
                // If the request or parse fails, the catch below shows the exception message.
                var obj = JsonConvert.DeserializeObject<ToolsResponse>(res.ToString());

                // Any other Success value leaves Tools unchanged and shows nothing.
                if (obj.Success == 1)
                {
                    // Replacing the whole collection raises a single Tools notification instead of
                    // one per item.
                    Tools = new ObservableCollection<ToolDTO>(obj.Tools);
                }
            }
            catch (Exception ex)
            {
                // GetTools runs via Task.Run, so the alert must be posted to the main thread.
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                IsBusy = false;
            }
        }

        public ICommand OnToolSelected
        {
            get
            {
                // The parameter is the ToolDTO passed by the binding, and IsBusy is cleared only
                // after the push completes.
                return new Command<ToolDTO>(async (tool) =>
                {
                    IsBusy = true;
                    await navigation.PushAsync(new ToolDetailsPage(tool));
                    IsBusy = false;
                }
                );
            }
        }

        #endregion

    }
}
