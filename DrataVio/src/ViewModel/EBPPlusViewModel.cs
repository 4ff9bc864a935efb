/*
 * Holds one EBP+ item for its detail page and works out from its status whether it may be shared.
 * It offers back and share commands, each a new Command per read. It answers media-link lookups
 * from the item's own fields by overriding GetMediaLink. The item must be passed in; a null one
 * throws when its Status is read in the constructor.
 */
using DrataVio.DTO;
using DrataVio.Utility;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// Detail page model for one EBP+ item. Its media buttons open the popup the same way a
    /// tool's do; only the links come from the EBP+ item.
    /// </summary>
    public class EBPPlusViewModel : ToolDetailsPageViewModel
    {
        #region Private Properties

        EBPDTO _ebpDetail;
        bool _isPublic;

        #endregion

        #region Public Properties

        public EBPDTO EBPDetail
        {
            get { return _ebpDetail; }
            set
            {
                if (_ebpDetail == value)
                    return;
                _ebpDetail = value;
                NotifyPropertyChanged("EBPDetail");
            }
        }

        public bool IsPublic
        {
            get { return _isPublic; }
            set
            {
                if (_isPublic == value)
                    return;
                _isPublic = value;
                NotifyPropertyChanged("IsPublic");
            }
        }

        #endregion

        #region Constructor

        public EBPPlusViewModel(EBPDTO ebp)
        {
            // ebp must not be null, because the next line reads ebp.Status. A null Status only
            // makes IsPublic false, because of the null-conditional ToString.
            EBPDetail = ebp;
            // Only an item whose status is exactly "Public" may be shared.
            IsPublic = ebp.Status?.ToString() == "Public";
        }

        #endregion

        #region Commands

        public ICommand GoBackCommand => new Command(async () =>
        {
            await navigation.PopAsync();
        });

        public ICommand ShareCommand => new Command(async () =>
        {
            // The title is passed twice: alone as the first argument and as the first line of the
            // text. The text is the title, a blank line, the description, a blank line, then the
            // link. A null field adds nothing, since string concatenation treats null as empty.
            await new ShareUtility().ShareText(EBPDetail.Title, EBPDetail.Title + Environment.NewLine + Environment.NewLine + EBPDetail.Description
                + Environment.NewLine + Environment.NewLine + EBPDetail.Link);
        });

        #endregion

        protected override string GetMediaLink(string type)
        {
            // Maps each media type key to one field of the item. For example, "sound_two" gives
            // SoundLinkTwo and "youtube" gives the general Link. A key outside these five gives
            // null.
            switch (type)
            {
                case "sound":
                    return EBPDetail.SoundLink;
                case "sound_two":
                    return EBPDetail.SoundLinkTwo;
                case "youtube":
                    return EBPDetail.Link;
                case "ppt":
                    return EBPDetail.PptUploads;
                case "pdf":
                    return EBPDetail.PdfUploads;
            }
            return null;
        }
    }
}
