/*
 * Backs the tools page. On construction it loads the full tool list and then the category tree
 * from the server, and it keeps an untouched copy of the latest tool list in TempList. Picking a
 * category fills the subcategory list, and picking a subcategory refetches tools for that pair on
 * a background task. Typing in the search box is debounced by a one-second timer, after which
 * Tools is rebuilt on the main thread from TempList by case-insensitive title match. Commands
 * share a tool's link or open its detail page, and every load toggles the inherited IsBusy flag.
 */
using DrataVio.Model;
using DrataVio.Helper;
using DrataVio.STEntities.Request;
using System.Threading.Tasks;
using DrataVio.STEntities.Response;
using Xamarin.Forms;
using Newtonsoft.Json;
using DrataVio.View;
using DrataVio.DTO;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using DrataVio.Utility;
using System.Windows.Input;
using Xamarin.Essentials;
using System.Threading;

namespace DrataVio.ViewModel
{
    public class ToolsPageViewModel : BaseViewModel
    {
        private ObservableCollection<ToolDTO> _tools { get; set; }
        /// <summary>
        /// The setter compares by reference, so assigning a new collection always notifies even
        /// when its contents match, while reassigning the same instance does nothing.
        /// </summary>
        public ObservableCollection<ToolDTO> Tools
        {
            get => _tools;
            set
            {
                if (_tools == value) return;
                _tools = value;
                NotifyPropertyChanged("Tools");
            }
        }
        /// <summary>
        /// Holds an unfiltered copy of the last list the server returned. Search reads from here
        /// rather than from Tools, so a shorter query can widen the results again. It is null until
        /// the first successful load, and until then searching changes nothing.
        /// </summary>
        public ObservableCollection<ToolDTO> TempList { get; private set; }
        private ObservableCollection<CategoryDTO> _toolsCategorySubCategory { get; set; }
        /// <summary>
        /// Category tree from the server; each entry carries the Subcategories list that
        /// SelectedCategory copies when that entry is chosen.
        /// </summary>
        public ObservableCollection<CategoryDTO> ToolsCategorySubCategory
        {
            get => _toolsCategorySubCategory;
            set
            {
                if (_toolsCategorySubCategory == value) return;
                _toolsCategorySubCategory = value;
                NotifyPropertyChanged("ToolsCategorySubCategory");
            }
        }
        private ObservableCollection<SubCategoryDTO> _toolsSubCategory { get; set; }
        public ObservableCollection<SubCategoryDTO> ToolsSubCategory
        {
            get => _toolsSubCategory;
            set
            {
                if (_toolsSubCategory == value) return;
                _toolsSubCategory = value;
                NotifyPropertyChanged("ToolsSubCategory");
            }
        }

        private CategoryDTO selectedCategory { get; set; }
        
        public CategoryDTO SelectedCategory {
            get { return selectedCategory; }
            set
            {
                if (selectedCategory == value) return;
                selectedCategory = value;
                NotifyPropertyChanged("SelectedCategory");
                // Replaces the subcategory list with a fresh collection holding only the chosen
                // category's subcategories; the earlier SelectedSubCategory is left as it was.
                this.ToolsSubCategory = new ObservableCollection<SubCategoryDTO>();
                foreach (var item in selectedCategory.Subcategories)
                {
                    this.ToolsSubCategory.Add(item);
                }
            }
        }
        private SubCategoryDTO selectedSubCategory { get; set; }
        public SubCategoryDTO SelectedSubCategory {
            get { return selectedSubCategory; }
            set
            {
                if (selectedSubCategory == value) return;
                selectedSubCategory = value;
                NotifyPropertyChanged("SelectedSubCategory");
                // Fire-and-forget: the setter returns at once while GetFilteredTools runs on the
                // thread pool, so Tools changes later. That fetch reads SelectedCategory, which
                // must already be set.
                Task.Run(async () => await GetFilteredTools());
            }
        }


        private string _serachText;
        /// <summary>
        /// One-shot debounce timer, replaced on every SearchText change.
        /// </summary>
        private Timer timer;
        public string SearchText
        {
            get { return _serachText; }
            set
            {
                _serachText = value;
                NotifyPropertyChanged("SearchText");
                // A null value updates the text without searching, whereas an empty string does
                // search and restores the full list.
                if (value != null)
                {
                    SearchTools(value);
                }
            }
        }
        /// <summary>
        /// Debounces typing by disposing the pending timer, which cancels its filter, before
        /// starting a new one. Typing "saw" quickly creates three timers, but only the last one
        /// fires, about one second after the final key.
        /// </summary>
        private void SearchTools(string value)
        {
            if (timer != null)
            {
                timer.Dispose();
            }
            SetUpTimer(TimeSpan.FromSeconds(1), value);
        }
        private void SetUpTimer(TimeSpan alertTime, string value)
        {
            // A due time of alertTime with an infinite period makes the timer fire at most once,
            // and its callback runs on a thread-pool thread.
            timer = new System.Threading.Timer((x) =>
            {
                FilterToolsByTitle(value);
            }, null, alertTime, System.Threading.Timeout.InfiniteTimeSpan);
        }
        private void FilterToolsByTitle(string searchText)
        {
            // Marshalled to the main thread because the timer callback runs off it and Tools is
            // bound to the UI.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.IsBusy = true;
                if (!string.IsNullOrEmpty(searchText))
                {
                    if (TempList != null)
                    {
                        // Both sides are lower-cased for a case-insensitive substring match, so
                        // "Saw" matches a title "Chainsaw". Tools with a null or empty title never
                        // match.
                        Tools = new ObservableCollection<ToolDTO>(TempList.Where(x => !string.IsNullOrEmpty(x.title) && x.title.ToLower().Contains(searchText.ToLower())));
                    }
                }
                else if (TempList != null)
                {
                    // For an empty query, show a new collection copied from TempList, undoing any
                    // earlier filter.
                    Tools = new ObservableCollection<ToolDTO>(TempList);
                }
                this.IsBusy = false;
            });
        }


        public ToolsPageViewModel()
        {
            // Both loads share IsBusy, so they run one after the other: neither clears the busy
            // flag while the other is still running.
            Task.Run(async () => { await GetTools(); await GetCategories(); });
        }

        /// <summary>
        /// Loads the category tree; unlike the tool requests, this request sends no access token.
        /// </summary>
        async Task GetCategories()
        {
            IsBusy = true;
            try
            {

                CategoryRequest request = new CategoryRequest();            
            // Maps the session language by substring in a fixed order: English, Chinese, Bahasa. A
            // value such as "Bahasa Melayu" becomes "bahasa", and anything unmatched falls back to
            // "english".
            if (SessionHelper.SelectedLanguage.Contains("English"))
            {
                request.SelectedLanguage = "english";
            }
            else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
            {
                request.SelectedLanguage = "chinese";
            }
            else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
            {
                request.SelectedLanguage = "bahasa";
            }                      
            else
            {
                request.SelectedLanguage = "english";
            }                    

            var response = await HttpRequestHelper<CategoryRequest>.POSTreq(ServiceTypes.toolsCategoryList, request);
                // A null response or a failed parse lands in the catch, which shows its message
                // and leaves the categories unset.
                ToolCategorySubCategoryResponse toolResponse = JsonConvert.DeserializeObject<ToolCategorySubCategoryResponse>(response.ToString());
                // Only Success equal to 1 counts as success; any other value shows the server's
                // Message in an alert.
                if (toolResponse.Success == 1)
                {
                    ToolsCategorySubCategory = new ObservableCollection<CategoryDTO>(toolResponse.Result);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => { await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", toolResponse.Message, "Ok"); });
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () => { await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"); });
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Loads every tool for the session's language, sending the access token, with the same
        /// language mapping and success rule as GetCategories.
        /// </summary>
        async Task GetTools()
        {
            IsBusy = true;
            try
            {
                ToolsRequest request = new ToolsRequest();
                request.Access_Token = SessionHelper.AccessToken;

                if (SessionHelper.SelectedLanguage.Contains("English"))
                {
                    request.SelectedLanguage = "english";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                {
                    request.SelectedLanguage = "chinese";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                {
                    request.SelectedLanguage = "bahasa";
                }
                else
                {
                    request.SelectedLanguage = "english";
                }

                var response = await HttpRequestHelper<ToolsRequest>.POSTreq(ServiceTypes.tools, request);
                ToolsResponse toolResponse = JsonConvert.DeserializeObject<ToolsResponse>(response.ToString());
                if (toolResponse.Success == 1)
                {
                    Tools = new ObservableCollection<ToolDTO>(toolResponse.Tools);
                    // TempList gets its own collection copied from Tools, so search filtering,
                    // which replaces Tools, never loses the full list.
                    TempList = new ObservableCollection<ToolDTO>(Tools);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => { await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", toolResponse.Message, "Ok"); });
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () => { await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"); });
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Refetches tools for the selected category and subcategory IDs and replaces both Tools
        /// and TempList, so search then works within this subset. Any failure, including a category
        /// that was never selected, is caught without an alert and leaves the previous list on
        /// screen.
        /// </summary>
        async Task GetFilteredTools()
        {
            IsBusy = true;
            try
            {
                ToolByCategoryRequest request = new ToolByCategoryRequest();
                request.Access_Token = SessionHelper.AccessToken;
                request.CategoryID = SelectedCategory.Category.ToString();
                request.SubCategoryID = SelectedSubCategory.SubCategory.ToString();

                var response = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq(ServiceTypes.toolsCatSubCatList, request);

                
                ToolsResponse toolResponse = JsonConvert.DeserializeObject<ToolsResponse>(response.ToString());
                if (toolResponse.Success == 1)
                {
                    Tools = new ObservableCollection<ToolDTO>(toolResponse.Tools);
                    TempList = new ObservableCollection<ToolDTO>(Tools);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => { await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", toolResponse.Message, "Ok"); });
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a new command on every get. It shares the tool's title as the sheet title and its
        /// link as plain text through ShareText, not ShareUri.
        /// </summary>
        public ICommand ShareCommand
        {
            get
            {
                return new Command<ToolDTO>(async data =>
                {
                    await new ShareUtility().ShareText(data.title, data.link);
                });
            }
        }

        /// <summary>
        /// Opens the detail page for the tapped tool, holding IsBusy only while the page push is
        /// awaited.
        /// </summary>
        public ICommand OnToolSelected
        {
            get
            {
                return new Command<ToolDTO>(async tool =>
                {
                    this.IsBusy = true;
                    await this.navigation.PushAsync(new ToolDetailsPage(tool));
                    this.IsBusy = false;
                });
            }
        }
    }
}
