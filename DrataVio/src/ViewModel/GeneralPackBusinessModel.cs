/*
 * Loads several lists of tools for one category, one list per subcategory, and exposes each list
 * as a bindable collection. A constructor starts one loader per list on the thread pool without
 * awaiting it, so the loaders run at the same time and can finish in any order. Each loader posts
 * a tools-by-category request carrying the session token and the selected language. On a
 * successful reply it replaces its collection through the property setter, which raises a change
 * notification. Selecting a tool pushes a details page for that tool.
 */
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.View;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// IsBusy, NotifyPropertyChanged and navigation are used below without being declared in this
    /// class, so they come from BaseViewModel or one of its bases.
    /// </summary>
    public class GeneralPackBusinessModel: BaseViewModel
    {
        /// <summary>
        /// Six-subcategory form, one subcategory for each list; swapping arguments swaps which
        /// list shows which tools.
        /// </summary>
        public GeneralPackBusinessModel(string catID, string sharingLegendSubCatID,string whyLanveFenSubCatID,string productSubCatID, string salesSubCatID, string sponsorActivationSubCatID, string servicingSubCatID)
        {
            // Each Task.Run is fire-and-forget, so the constructor returns before any list has
            // loaded. The lists start as null, and bound views see them fill one at a time as each
            // PropertyChanged is raised. Every loader catches its own exceptions, so none of the
            // discarded tasks ends faulted.
            Task.Run(async () => await GetSharingLegendTools(catID, sharingLegendSubCatID));
            Task.Run(async () => await GetWhyLanveFenTools(catID,whyLanveFenSubCatID));
            Task.Run(async () => await GetProduct(catID, productSubCatID));
            Task.Run(async () => await GetSales(catID, salesSubCatID));
            Task.Run(async () => await GetSponsoringActivation(catID,sponsorActivationSubCatID));
            Task.Run(async () => await GetServicing(catID, servicingSubCatID));
        }

        /// <summary>
        /// This form loads four lists and calls GetTR90Product and GetTR90Sales instead of
        /// GetProduct and GetSales. Those loaders write the same ToolsProduct and ToolsSales
        /// properties, so only the loader that runs differs. ToolsServicing and
        /// ToolsSponsorActivation are never loaded by this constructor and stay null.
        /// </summary>
        public GeneralPackBusinessModel(string catID, string sharingLegendSubCatID, string whyLanveFenSubCatID, string productSubCatID, string salesSubCatID)
        {
            Task.Run(async () => await GetSharingLegendTools(catID, sharingLegendSubCatID));
            Task.Run(async () => await GetWhyLanveFenTools(catID, whyLanveFenSubCatID));
            Task.Run(async () => await GetTR90Product(catID, productSubCatID));
            Task.Run(async () => await GetTR90Sales(catID, salesSubCatID));
        }

        /// <summary>
        /// Backing field that stays null until GetSharingLegendTools receives a reply with Success
        /// == 1.
        /// </summary>
        ObservableCollection<ToolDTO> _toolsSharingLegend;
        public ObservableCollection<ToolDTO> ToolsSharingLegend
        {
            get { return _toolsSharingLegend; }
            set
            {
                // The comparison is by reference, so assigning the same instance again raises
                // nothing. Each loader always assigns a newly built collection, so every
                // successful load notifies, even when the tools are the same as before.
                if (_toolsSharingLegend != value)
                {
                    // The string must match the property name. If the property is renamed and this
                    // text is not, bindings keep waiting for a name that is never raised. The same
                    // holds for each property below.
                    _toolsSharingLegend = value; NotifyPropertyChanged("ToolsSharingLegend");
                }
            }
        }
       
        /// <summary>
        /// Written only by GetWhyLanveFenTools, from the second subcategory ID of either
        /// constructor.
        /// </summary>
        ObservableCollection<ToolDTO> _toolsWhyLanveFen;
        public ObservableCollection<ToolDTO> ToolsWhyLanveFen
        {
            get { return _toolsWhyLanveFen; }
            set
            {
                if (_toolsWhyLanveFen != value)
                {
                    _toolsWhyLanveFen = value; NotifyPropertyChanged("ToolsWhyLanveFen");
                }
            }
        }
       
        /// <summary>
        /// Written by GetProduct under the six-argument constructor or by GetTR90Product under the
        /// five-argument one; a single instance never runs both.
        /// </summary>
        ObservableCollection<ToolDTO> _toolsProduct;
        public ObservableCollection<ToolDTO> ToolsProduct
        {
            get { return _toolsProduct; }
            set
            {
                if (_toolsProduct != value)
                {
                    _toolsProduct = value; NotifyPropertyChanged("ToolsProduct");
                }
            }
        }
       
        /// <summary>
        /// Written by GetSales or GetTR90Sales, depending on which constructor built the instance.
        /// </summary>
        ObservableCollection<ToolDTO> _toolsSales;
        public ObservableCollection<ToolDTO> ToolsSales
        {
            get { return _toolsSales; }
            set
            {
                if (_toolsSales != value)
                {
                    _toolsSales = value; NotifyPropertyChanged("ToolsSales");
                }
            }
        }
       
        /// <summary>
        /// Written only by GetServicing, so it stays null for an instance built with the
        /// five-argument constructor.
        /// </summary>
        ObservableCollection<ToolDTO> _toolsServicing;
        public ObservableCollection<ToolDTO> ToolsServicing
        {
            get { return _toolsServicing; }
            set
            {
                if (_toolsServicing != value)
                {
                    _toolsServicing = value; NotifyPropertyChanged("ToolsServicing");
                }
            }
        }
       
        /// <summary>
        /// Written only by GetSponsoringActivation, so it also stays null under the five-argument
        /// constructor.
        /// </summary>
        ObservableCollection<ToolDTO> _toolsSponsorActivation;
        public ObservableCollection<ToolDTO> ToolsSponsorActivation
        {
            get { return _toolsSponsorActivation; }
            set
            {
                if (_toolsSponsorActivation != value)
                {
                    _toolsSponsorActivation = value; NotifyPropertyChanged("ToolsSponsorActivation");
                }
            }
        }

        /// <summary>
        /// Every loader follows the same steps: build a request from the session token, category,
        /// subcategory and language, POST it, and replace its list only when the service reports
        /// Success == 1. Any other Success value, or any exception, leaves the previous list as it
        /// was; an exception's message is shown.
        /// </summary>
        async Task GetSharingLegendTools(string catID,string subCatID)
        {
            try
            {
                // IsBusy is one flag shared by every loader and by the tool command. Each loader
                // running in parallel sets it here and clears it in its own finally block.
                IsBusy = true;
                ToolByCategoryRequest toolByCategoryRequest = new ToolByCategoryRequest();
                // The token is read from session state when this line runs, not when the
                // constructor runs, so the request carries whatever token is current at that
                // moment.
                toolByCategoryRequest.Access_Token = SessionHelper.AccessToken;
                toolByCategoryRequest.CategoryID = catID;
                toolByCategoryRequest.SubCategoryID = subCatID;

                // The language is picked by substring, checked in order English, Chinese, Bahasa.
                // A selection containing more than one of these words takes the first match, and
                // anything else, including an unrecognised language, is sent as "English". A null
                // _selectedLang throws here and is caught below, so no request is made.
                if (SessionHelper._selectedLang.Contains("English"))
                {
                    toolByCategoryRequest.Language = "English";
                }
                else if (SessionHelper._selectedLang.Contains("Chinese"))
                {
                    toolByCategoryRequest.Language = "Chinese";
                }
                else if (SessionHelper._selectedLang.Contains("Bahasa"))
                {
                    toolByCategoryRequest.Language = "Bahasa";
                }
                else
                {
                    toolByCategoryRequest.Language = "English";
                }

                // Every loader posts to the same toolsCatSubCatList service. Only the
                // SubCategoryID, and the property the reply is written to, tells them apart. For
                // example, the six-argument constructor called with IDs "a" through "f" sends six
                // requests that share CategoryID and Language and differ only in SubCategoryID.
                var result = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq(ServiceTypes.toolsCatSubCatList, toolByCategoryRequest);
                // The raw result is turned into a string and parsed as a ToolsResponse. Malformed
                // JSON or a null result throws and is caught below, leaving the list unchanged.
                ToolsResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ToolsResponse>(result.ToString());

                if (resp.Success==1)
                {
                    // The new collection is assigned through the property, so bindings receive one
                    // PropertyChanged for the whole list rather than one change per item. An empty
                    // Tools array gives an empty collection that replaces any earlier list. A null
                    // Tools makes the ObservableCollection constructor throw
                    // ArgumentNullException, which is caught below, and the earlier list stays.
                    ToolsSharingLegend = new ObservableCollection<ToolDTO>(resp.Tools);
                }
            }
            catch (Exception ex)
            {
                // The alert is sent to the main thread because this loader was started by Task.Run
                // and its continuation runs on a thread-pool thread. The title is empty, so only
                // the exception text is shown.
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                // IsBusy is cleared on success, on a non-success reply and on a caught exception
                // alike.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Follows the same steps as GetSharingLegendTools, including the language choice and the
        /// Success check, and stores its reply in ToolsWhyLanveFen.
        /// </summary>
        async Task GetWhyLanveFenTools(string catID, string subCatID)
        {
            try
            {
                IsBusy = true;
                ToolByCategoryRequest toolByCategoryRequest = new ToolByCategoryRequest();
                toolByCategoryRequest.Access_Token = SessionHelper.AccessToken;
                toolByCategoryRequest.CategoryID = catID;
                toolByCategoryRequest.SubCategoryID = subCatID;

                if (SessionHelper._selectedLang.Contains("English"))
                {
                    toolByCategoryRequest.Language = "English";
                }
                else if (SessionHelper._selectedLang.Contains("Chinese"))
                {
                    toolByCategoryRequest.Language = "Chinese";
                }
                else if (SessionHelper._selectedLang.Contains("Bahasa"))
                {
                    toolByCategoryRequest.Language = "Bahasa";
                }
                else
                {
                    toolByCategoryRequest.Language = "English";
                }

                var result = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq(ServiceTypes.toolsCatSubCatList, toolByCategoryRequest);
                ToolsResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ToolsResponse>(result.ToString());

                if (resp.Success == 1)
                {
                    ToolsWhyLanveFen = new ObservableCollection<ToolDTO>(resp.Tools);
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
        /// Follows the same steps and stores its reply in ToolsProduct. Only the six-argument
        /// constructor calls it.
        /// </summary>
        async Task GetProduct(string catID, string subCatID)
        {
            try
            {
                IsBusy = true;
                ToolByCategoryRequest toolByCategoryRequest = new ToolByCategoryRequest();
                toolByCategoryRequest.Access_Token = SessionHelper.AccessToken;
                toolByCategoryRequest.CategoryID = catID;
                toolByCategoryRequest.SubCategoryID = subCatID;

                if (SessionHelper._selectedLang.Contains("English"))
                {
                    toolByCategoryRequest.Language = "English";
                }
                else if (SessionHelper._selectedLang.Contains("Chinese"))
                {
                    toolByCategoryRequest.Language = "Chinese";
                }
                else if (SessionHelper._selectedLang.Contains("Bahasa"))
                {
                    toolByCategoryRequest.Language = "Bahasa";
                }
                else
                {
                    toolByCategoryRequest.Language = "English";
                }

                var result = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq(ServiceTypes.toolsCatSubCatList, toolByCategoryRequest);
                ToolsResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ToolsResponse>(result.ToString());

                if (resp.Success == 1)
                {
                    ToolsProduct = new ObservableCollection<ToolDTO>(resp.Tools);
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
        /// Follows the same steps and stores its reply in ToolsSales. Only the six-argument
        /// constructor calls it.
        /// </summary>
        async Task GetSales(string catID, string subCatID)
        {
            try
            {
                IsBusy = true;
                ToolByCategoryRequest toolByCategoryRequest = new ToolByCategoryRequest();
                toolByCategoryRequest.Access_Token = SessionHelper.AccessToken;
                toolByCategoryRequest.CategoryID = catID;
                toolByCategoryRequest.SubCategoryID = subCatID;

                if (SessionHelper._selectedLang.Contains("English"))
                {
                    toolByCategoryRequest.Language = "English";
                }
                else if (SessionHelper._selectedLang.Contains("Chinese"))
                {
                    toolByCategoryRequest.Language = "Chinese";
                }
                else if (SessionHelper._selectedLang.Contains("Bahasa"))
                {
                    toolByCategoryRequest.Language = "Bahasa";
                }
                else
                {
                    toolByCategoryRequest.Language = "English";
                }

                var result = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq(ServiceTypes.toolsCatSubCatList, toolByCategoryRequest);
                ToolsResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ToolsResponse>(result.ToString());

                if (resp.Success == 1)
                {
                    ToolsSales = new ObservableCollection<ToolDTO>(resp.Tools);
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
        /// Receives sponsorActivationSubCatID, the fifth subcategory ID of the six-argument
        /// constructor, and stores its reply in ToolsSponsorActivation.
        /// </summary>
        async Task GetSponsoringActivation(string catID, string subCatID)
        {
            try
            {
                IsBusy = true;
                ToolByCategoryRequest toolByCategoryRequest = new ToolByCategoryRequest();
                toolByCategoryRequest.Access_Token = SessionHelper.AccessToken;
                toolByCategoryRequest.CategoryID = catID;
                toolByCategoryRequest.SubCategoryID = subCatID;

                if (SessionHelper._selectedLang.Contains("English"))
                {
                    toolByCategoryRequest.Language = "English";
                }
                else if (SessionHelper._selectedLang.Contains("Chinese"))
                {
                    toolByCategoryRequest.Language = "Chinese";
                }
                else if (SessionHelper._selectedLang.Contains("Bahasa"))
                {
                    toolByCategoryRequest.Language = "Bahasa";
                }
                else
                {
                    toolByCategoryRequest.Language = "English";
                }

                var result = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq(ServiceTypes.toolsCatSubCatList, toolByCategoryRequest);
                ToolsResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ToolsResponse>(result.ToString());

                if (resp.Success == 1)
                {
                    ToolsSponsorActivation = new ObservableCollection<ToolDTO>(resp.Tools);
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
        /// Receives servicingSubCatID, the sixth and last subcategory ID, and stores its reply in
        /// ToolsServicing.
        /// </summary>
        async Task GetServicing(string catID, string subCatID)
        {
            try
            {
                IsBusy = true;
                ToolByCategoryRequest toolByCategoryRequest = new ToolByCategoryRequest();
                toolByCategoryRequest.Access_Token = SessionHelper.AccessToken;
                toolByCategoryRequest.CategoryID = catID;
                toolByCategoryRequest.SubCategoryID = subCatID;

                if (SessionHelper._selectedLang.Contains("English"))
                {
                    toolByCategoryRequest.Language = "English";
                }
                else if (SessionHelper._selectedLang.Contains("Chinese"))
                {
                    toolByCategoryRequest.Language = "Chinese";
                }
                else if (SessionHelper._selectedLang.Contains("Bahasa"))
                {
                    toolByCategoryRequest.Language = "Bahasa";
                }
                else
                {
                    toolByCategoryRequest.Language = "English";
                }

                var result = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq(ServiceTypes.toolsCatSubCatList, toolByCategoryRequest);
                ToolsResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ToolsResponse>(result.ToString());

                if (resp.Success == 1)
                {
                    ToolsServicing = new ObservableCollection<ToolDTO>(resp.Tools);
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
        /// Builds the request and handles the reply exactly as GetProduct does, and fills the same
        /// ToolsProduct. Only the five-argument constructor calls it, passing its productSubCatID.
        /// </summary>
        async Task GetTR90Product(string catID, string subCatID)
        {
            try
            {
                IsBusy = true;
                ToolByCategoryRequest toolByCategoryRequest = new ToolByCategoryRequest();

                toolByCategoryRequest.Access_Token = SessionHelper.AccessToken;
                toolByCategoryRequest.CategoryID = catID;
                toolByCategoryRequest.SubCategoryID = subCatID;

                if (SessionHelper._selectedLang.Contains("English"))
                {
                    toolByCategoryRequest.Language = "English";
                }
                else if (SessionHelper._selectedLang.Contains("Chinese"))
                {
                    toolByCategoryRequest.Language = "Chinese";
                }
                else if (SessionHelper._selectedLang.Contains("Bahasa"))
                {
                    toolByCategoryRequest.Language = "Bahasa";
                }
                else
                {
                    toolByCategoryRequest.Language = "English";
                }

                var result = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq(ServiceTypes.toolsCatSubCatList, toolByCategoryRequest);
                ToolsResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ToolsResponse>(result.ToString());

                if (resp.Success == 1)
                {
                    ToolsProduct = new ObservableCollection<ToolDTO>(resp.Tools);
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
        /// This loader writes ToolsSales as GetSales does.
        /// </summary>
        async Task GetTR90Sales(string catID, string subCatID)
        {
            // Only the five-argument constructor calls it, passing its salesSubCatID; the request
            // and the Success check match the other loaders.
            try
            {
                IsBusy = true;
                ToolByCategoryRequest toolByCategoryRequest = new ToolByCategoryRequest();
                toolByCategoryRequest.Access_Token = SessionHelper.AccessToken;
                toolByCategoryRequest.CategoryID = catID;
                toolByCategoryRequest.SubCategoryID = subCatID;

                if (SessionHelper._selectedLang.Contains("English"))
                {
                    toolByCategoryRequest.Language = "English";
                }
                else if (SessionHelper._selectedLang.Contains("Chinese"))
                {
                    toolByCategoryRequest.Language = "Chinese";
                }
                else if (SessionHelper._selectedLang.Contains("Bahasa"))
                {
                    toolByCategoryRequest.Language = "Bahasa";
                }
                else
                {
                    toolByCategoryRequest.Language = "English";
                }

                var result = await HttpRequestHelper<ToolByCategoryRequest>.POSTreq(ServiceTypes.toolsCatSubCatList, toolByCategoryRequest);
                ToolsResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<ToolsResponse>(result.ToString());

                if (resp.Success == 1)
                {
                    ToolsSales = new ObservableCollection<ToolDTO>(resp.Tools);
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
       /// A new Command is built on every read of this property, so a binding that reads it once
       /// keeps that one instance. Its handler receives the selected ToolDTO as the command
       /// parameter.
       /// </summary>
       public ICommand OnToolSelected
        {
            get
            {
                return new Command<ToolDTO>(async (tool) =>
                {
                    // IsBusy is set for the push and cleared once the awaited PushAsync completes.
                    // That happens when the details page has been pushed, not when the user leaves
                    // it.
                    IsBusy = true;
                    // The selected tool is passed unchanged to the ToolDetailsPage constructor,
                    // which builds the page pushed onto the navigation stack.
                    await navigation.PushAsync(new ToolDetailsPage(tool));
                    IsBusy = false;
                });
            }
        }

    }
}
