/*
 * Loads the tools for one category and subcategory on a background task when created, and opens a
 * tool's detail page when one is selected. The request carries the session token, both IDs and a
 * language name chosen from the session language. A reply with Success 1 replaces Tools, and any
 * exception is shown as an alert on the main thread. IsBusy is set around both the load and the
 * navigation.
 */
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.View;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    public class GeneralBusinessSupportViewModel : BaseViewModel
    {
        private ObservableCollection<ToolDTO> _tools { get; set; }
        /// <summary>
        /// The setter raises a change only when a different collection instance is assigned.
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
        public GeneralBusinessSupportViewModel(string catID , string subCatID)
        {
            // The IDs are captured by the lambda and passed unchanged. The discarded task lets the
            // constructor return before any tools arrive, so Tools starts as null.
            _ = Task.Run(async () => await GetTools(catID , subCatID));
        }

        /// <summary>
        /// Get Tools
        /// </summary>
        /// <returns></returns>
        async Task GetTools(string catID , string subCatID)
        {
            try
            {
                IsBusy = true;
                ToolByCategoryRequest toolByCategories = new ToolByCategoryRequest();
                toolByCategories.Access_Token = SessionHelper.AccessToken;
                toolByCategories.CategoryID = catID;
                toolByCategories.SubCategoryID = subCatID;
                // Unknown languages fall back to English, and null throws and leaves Tools empty.
                if (SessionHelper._selectedLang.Contains("English"))
                {
                    toolByCategories.Language = "English";
                }
                else if (SessionHelper._selectedLang.Contains("Chinese"))
                {
                    toolByCategories.Language = "Chinese";
                }
                else if (SessionHelper._selectedLang.Contains("Bahasa"))
                {
                    toolByCategories.Language = "Bahasa";
                }
                else
                {
                    toolByCategories.Language = "English";
                }
                // Tools Request
                var result = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq(ServiceTypes.toolsCatSubCatList, toolByCategories);
                ToolsResponse response = JsonConvert.DeserializeObject<ToolsResponse>(result.ToString());

                // A non-success reply leaves Tools as it was and shows no alert.
                if (response.Success == 1)
                {
                    Tools = new ObservableCollection<ToolDTO>(response.Tools);
                }
            }
            catch (Exception ex)
            {
                // The catch may run on the background thread, so the alert is posted to the main
                // thread.
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// On Tool Selected
        /// </summary>
        public ICommand OnToolSelected =>
          new Command<ToolDTO>(async (ToolDTO tool) =>
          {
              // The push is awaited here, so IsBusy stays true until navigation to the tool page
              // completes.
              IsBusy = true;
              //Load Tools Screen
              await navigation.PushAsync(new ToolDetailsPage(tool));
              IsBusy = false;
              
          });



    }
}
