/*
 * Asks the tools-by-category service for one fixed category and sub-category and turns the reply's
 * Tools array into the bindable ListEBP. The request carries the session's access token and a
 * language name derived from the session's selected language. The fetch starts from the
 * constructor on a thread-pool task that is not awaited, so ListEBP is null until a successful
 * reply arrives. It also stays null if the call fails. IsBusy is raised for the length of the
 * fetch and cleared on every path.
 */
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.View;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// Loads the EBP+ items (tools of category 5, sub-category 13) in the background; a tapped
    /// item opens EBPPlus.
    /// </summary>
    public class EBPListViewModel : BaseViewModel
    {
        #region Private Properties

        ObservableCollection<EBPDTO> _listEBP;

        /// <summary>
        /// The tools list, read as EBP+ items: the rows share one shape.
        /// </summary>
        class EBPResponse : BaseEntityResponse
        {
            /// <summary>
            /// Filled by JsonConvert from the reply's Tools array, and null when the reply has no
            /// such key.
            /// </summary>
            public List<EBPDTO> Tools { get; set; }
        }

        #endregion

        #region Public Properties

        public ObservableCollection<EBPDTO> ListEBP
        {
            get { return _listEBP; }
            set
            {
                // Assigning the same instance again raises no change notification.
                if (_listEBP == value)
                    return;
                _listEBP = value;
                NotifyPropertyChanged("ListEBP");
            }
        }

        /// <summary>
        /// The property is expression-bodied, so each read builds a new Command. The tapped EBPDTO
        /// is handed unchanged to the new EBPPlus page.
        /// </summary>
        public ICommand OnEBPSelected => new Command<EBPDTO>(async (ebp) =>
        {
            await navigation.PushAsync(new EBPPlus(ebp));
        });

        #endregion

        #region Constructor

        public EBPListViewModel()
        {
            // The task is not awaited, so the constructor returns before the reply is read and
            // ListEBP is set.
            Task.Run(async () =>
            {
                await GetEBPList();
            });
        }

        #endregion

        #region Private Methods

        private async Task GetEBPList()
        {
            try
            {
                IsBusy = true;
                ToolByCategoryRequest request = new ToolByCategoryRequest();
                request.Access_Token = SessionHelper.AccessToken;
                request.CategoryID = "5";
                request.SubCategoryID = "13";
                // The match uses Contains, not equality, so a selected language such as
                // "Simplified Chinese" sends "Chinese". Anything matching neither name sends
                // "English". A null SelectedLanguage throws here, and the catch below swallows it
                // before any request is sent.
                if (SessionHelper.SelectedLanguage.Contains("Chinese"))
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

                var response = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq
                    (ServiceTypes.toolsCatSubCatList, request);

                // The raw reply text is parsed as EBPResponse. Only Success == 1 replaces the
                // list; any other value leaves the current one in place.
                EBPResponse res = JsonConvert.DeserializeObject<EBPResponse>(response.ToString());
                if (res.Success == 1)
                {
                    // A missing Tools array makes the collection constructor throw on null, and
                    // the catch leaves ListEBP unchanged.
                    ListEBP = new ObservableCollection<EBPDTO>(res.Tools);
                }
            }
            catch (Exception ex)
            {
                // Network, parse and null-reply failures all end here. The exception text is built
                // but not kept, so nothing is reported.
                ex.ToString();
            }
            finally
            {
                // Runs on every path, so IsBusy ends false even after an exception.
                IsBusy = false;
            }
        }

        #endregion
    }
}
