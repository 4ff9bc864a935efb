using DrataVio.DTO;
using DrataVio.Model;
using DrataVio.PopUp;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// Detail page model for one tool. Its media (sound, video, presentation) opens in the web
    /// view of PdfWebViewPopUp; a PDF is downloaded and shown in the popup's PDF viewer.
    /// </summary>
    public class ToolDetailsPageViewModel : BaseViewModel
    {
        #region Private Properties

        ToolDTO _selectedTool;
        bool _isWebViewVisible;
        string _webViewSource;
        bool _isPdfViewerVisible;
        Stream _pdfDocumentStream;
        DateTime _time;
        PdfWebViewPopUp _popup;

        #endregion

        #region Public Properties

        public ToolDTO SelectedTool
        {
            get { return _selectedTool; }
            set
            {
                if (_selectedTool == value)
                    return;
                _selectedTool = value;
                NotifyPropertyChanged("SelectedTool");
            }
        }

        public bool IsWebVisible
        {
            get { return _isWebViewVisible; }
            set
            {
                _isWebViewVisible = value;
                NotifyPropertyChanged("IsWebVisible");
            }
        }

        public string WebViewSource
        {
            get { return _webViewSource; }
            set
            {
                _webViewSource = value;
                NotifyPropertyChanged("WebViewSource");
            }
        }

        public bool IsPdfViewerVisible
        {
            get { return _isPdfViewerVisible; }
            set
            {
                _isPdfViewerVisible = value;
                NotifyPropertyChanged("IsPdfViewerVisible");
                // The viewer lives in the popup: hiding it (back on the page) closes the popup.
                if (!value && _popup != null)
                    _ = ClosePopup();
            }
        }

        public Stream PdfDocumentStream
        {
            get { return _pdfDocumentStream; }
            set
            {
                _pdfDocumentStream = value;
                NotifyPropertyChanged("PdfDocumentStream");
            }
        }

        /// <summary>
        /// When the page was opened (UTC, like the date shown beside it).
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
            set
            {
                _time = value;
                NotifyPropertyChanged("Time");
            }
        }

        /// <summary>
        /// True while a sound link plays; its player keeps navigating, so the page leaves the
        /// busy overlay alone meanwhile.
        /// </summary>
        public bool IsSoundCloudTapped { get; private set; }

        #endregion

        #region Constructor

        public ToolDetailsPageViewModel(ToolDTO tool)
        {
            SelectedTool = tool;
            Time = DateTime.UtcNow;
        }

        protected ToolDetailsPageViewModel()
        {
        }

        #endregion

        #region Commands

        /// <summary>
        /// "sound", "youtube" and "ppt" open the link in the web view, "pdf" in the PDF viewer.
        /// The first sound button passes "sound", the second "sound_two".
        /// </summary>
        public ICommand OnWebViewContentSelected => new Command<string>(async (type) =>
        {
            string link = GetMediaLink(type);
            if (string.IsNullOrEmpty(link))
                return;

            IsSoundCloudTapped = type.StartsWith("sound");
            if (type == "pdf")
            {
                try
                {
                    IsBusy = true;
                    using (HttpClient client = new HttpClient())
                    {
                        // The viewer needs a seekable stream, so the file is read into memory.
                        PdfDocumentStream = new MemoryStream(await client.GetByteArrayAsync(link));
                    }
                    WebViewSource = null;
                    IsWebVisible = false;
                    IsPdfViewerVisible = true;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return;
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else
            {
                PdfDocumentStream = null;
                IsPdfViewerVisible = false;
                WebViewSource = link;
                IsWebVisible = true;
            }
            await ShowPopup();
        });

        public ICommand CloseWebViewCommand => new Command(async () =>
        {
            await ClosePopup();
        });

        #endregion

        #region Methods

        /// <summary>
        /// The link behind one media button of the shown item.
        /// </summary>
        protected virtual string GetMediaLink(string type)
        {
            switch (type)
            {
                case "sound":
                    return SelectedTool.sound_link;
                case "sound_two":
                    return SelectedTool.sound_link_two;
                case "youtube":
                    return SelectedTool.link;
                case "ppt":
                    return SelectedTool.ppt_uploads;
                case "pdf":
                    return SelectedTool.pdf_uploads;
            }
            return null;
        }

        /// <summary>
        /// Leaving the page stops whatever still plays in the popup.
        /// </summary>
        public async void OnPageDisAppearing()
        {
            await ClosePopup();
        }

        private async Task ShowPopup()
        {
            if (_popup != null)
                return;
            _popup = new PdfWebViewPopUp();
            _popup.BindingContext = this;
            // The popup's own Close button pops it too; the flags are reset whichever way it goes.
            _popup.Disappearing += (sender, e) =>
            {
                _popup = null;
                IsWebVisible = false;
                IsPdfViewerVisible = false;
                IsSoundCloudTapped = false;
            };
            await PopupNavigation.Instance.PushAsync(_popup, true);
        }

        private async Task ClosePopup()
        {
            if (_popup != null && PopupNavigation.Instance.PopupStack.Contains(_popup))
            {
                await PopupNavigation.Instance.PopAsync();
            }
            _popup = null;
            WebViewSource = null;
            IsWebVisible = false;
            IsPdfViewerVisible = false;
            IsSoundCloudTapped = false;
        }

        #endregion
    }
}
