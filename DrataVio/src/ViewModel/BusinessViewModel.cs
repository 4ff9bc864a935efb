/*
 * Loads the tools of one fixed category and subcategory from the server and lets the user open
 * pages for four business topics or for a chosen tool. The constructor starts the load on a
 * background task without waiting for it, so Tools stays null until a successful response replaces
 * it. The bound view learns of the new list through the change notification raised by the Tools
 * setter.
 */
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.View;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Windows.Input;

namespace DrataVio.ViewModel
{
    public class BusinessViewModel : BaseViewModel
    {
        #region Private Properties


        ObservableCollection<ToolDTO> _tools { get; set; }

        #endregion


        #region Public Properties

        /// <summary>
        /// The setter compares references, so assigning the same collection again raises no change
        /// notification.
        /// </summary>
        public ObservableCollection<ToolDTO> Tools
        {
            get { return _tools; }
            set
            {
                if (_tools == value)
                    return;
                _tools = value;
                NotifyPropertyChanged("Tools");
            }
        }

        #region Command

        /// <summary>
        /// Each of these four commands opens the same page type and passes only a different title
        /// string.
        /// </summary>
        public ICommand OnboardingCommand => new Command(async () =>
        {
            await navigation.PushAsync(new GeneralBusinessSupport("Onboarding"));
        });

        public ICommand SalesCommand => new Command(async () =>
        {
            await navigation.PushAsync(new GeneralBusinessSupport("Sales & Closing"));
        });

        public ICommand ActivationCommand => new Command(async () =>
        {
            await navigation.PushAsync(new GeneralBusinessSupport("Activation"));
        });

        public ICommand ServicingCommand => new Command( async () =>
        {
            await navigation.PushAsync(new GeneralBusinessSupport("Servicing"));
        });
        #endregion

        #endregion


        #region Constructor

        public BusinessViewModel()
        {
            // The load runs as a background task that is not awaited, so construction returns
            // before any request completes.
            Task.Run(async () =>
            {
                await GetTools();
            });
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the request from the session token and the fixed IDs, posts it, and replaces
        /// Tools only when the response reports Success equal to 1. Any other result leaves the
        /// list as it was and shows no message.
        /// </summary>
        private async Task GetTools()
        {
            try
            {
                IsBusy = true;
                ToolByCategoryRequest tools =
                    new ToolByCategoryRequest();
                tools.Access_Token = SessionHelper.AccessToken;
                tools.CategoryID = "4";
                tools.SubCategoryID = "29";

                // The checks run in order and stop at the first match, so a value containing
                // "English" always wins. If none of the three names appears, Language is left
                // unset.
                if (SessionHelper._selectedLang.Contains("English"))
                {
                    tools.Language = "English";
                }
                else if (SessionHelper._selectedLang.Contains("Chinese"))
                {
                    tools.Language = "Chinese";
                }
                else if (SessionHelper._selectedLang.Contains("Bahasa"))
                {
                    tools.Language = "Bahasa";
                }

                var response =await HttpRequestHelper<ToolByCategoryRequest>.POSTreq
                    (ServiceTypes.toolsCatSubCatList, tools);

                ToolsResponse res = JsonConvert.DeserializeObject<ToolsResponse>
                    (response.ToString());

                if (res.Success == 1)
                {
                    Tools = new ObservableCollection<ToolDTO>(res.Tools);
                }
            }

            catch (Exception ex)
            {
                // The alert is sent to the main thread because this method runs on the background
                // task started by the constructor.
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                // Runs on success, on failure and on an exception, so the busy flag is always
                // cleared when the load ends.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Receives the tapped tool as the command parameter and keeps IsBusy true while the
        /// details page is pushed.
        /// </summary>
        public ICommand OnToolSelected
        {
            get
            {
                return new Command<ToolDTO>(async (tool) =>
                {
                IsBusy = true;
                await navigation.PushAsync(new ToolDetailsPage(tool));
                    IsBusy = false;
                });
            }
        }
        #endregion



    }
}
