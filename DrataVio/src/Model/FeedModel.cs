/*
 * Holds one feed entry for binding: id, image, title, content and subtitle as BaseViewModel
 * values, plus plain strings for the date and links. Each capitalised BaseViewModel property wraps
 * the public lowercase auto-property of the same name and calls the inherited
 * NotifyPropertyChanged only when a different value is assigned. linkVisible is worked out from
 * VideoLink on each read.
 */
using System;
namespace DrataVio.Model
{
    public class FeedModel : BaseViewModel
    {
        private string createddate;
        private string link;
        private string videoLink;

        /// <summary>
        /// Public auto-properties used as storage; assigning them directly skips the change
        /// notification that the capitalised wrappers raise.
        /// </summary>
        public BaseViewModel feedID { get; set; }
        public BaseViewModel imageURL { get; set; }
        public BaseViewModel title { get; set; }
        public BaseViewModel content { get; set; }
        public BaseViewModel subTitle { get; set; }

        public BaseViewModel FeedID
        {
            get
            {
                return feedID;
            }
            set
            {
                // Compares with ==, so assigning the same instance again raises no notification.
                if (feedID == value)
                {
                    return;
                }

                feedID = value;
                NotifyPropertyChanged(nameof(FeedID));
            }
        }

        public BaseViewModel ImageURL
        {
            get
            {
                return imageURL;
            }
            set
            {
                if (imageURL == value)
                {
                    return;
                }

                imageURL = value;
                NotifyPropertyChanged(nameof(ImageURL));
            }
        }

        public BaseViewModel Title
        {
            get
            {
                return title;
            }
            set
            {
                if (title == value)
                {
                    return;
                }

                title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }
        public BaseViewModel Content
        {
            get
            {
                return content;
            }
            set
            {
                if (content == value)
                {
                    return;
                }

                content = value;
                NotifyPropertyChanged(nameof(Content));
            }
        }
        public BaseViewModel SubTitle
        {
            get
            {
                return subTitle;
            }
            set
            {
                if (subTitle == value)
                {
                    return;
                }

                subTitle = value;
                NotifyPropertyChanged(nameof(SubTitle));
            }
        }

        /// <summary>
        /// CreatedDate, Link and VideoLink raise no notification, so a bound view sees their
        /// changes only if it reads them again.
        /// </summary>
        public String CreatedDate
        {
            get { return createddate; }
            set { createddate = value; }
        }

        public String Link
        {
            get { return link; }
            set { link = value; }
        }
        public String VideoLink
        {
            get { return videoLink; }
            set { videoLink = value; }
        }

        /// <summary>
        /// Tests VideoLink, not Link, and is true only when VideoLink is non-null and non-empty.
        /// </summary>
        public bool linkVisible
        {
            get
            {
                if (!string.IsNullOrEmpty(VideoLink))
                {
                    return true;
                }
                return false;
            }
        }

    }
}
