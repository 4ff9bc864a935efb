/*
 * Holds one success story for binding, with id, image, title and content as BaseViewModel values.
 * Each capitalised property wraps the public lowercase auto-property of the same name and calls
 * the inherited NotifyPropertyChanged only when a different value is assigned. Writing the
 * lowercase member directly changes the value silently.
 */
namespace DrataVio.Model
{
    public class SuccessStoriesModel :BaseViewModel
    {
        /// <summary>
        /// Public storage for the wrappers below; writes here skip NotifyPropertyChanged.
        /// </summary>
        public BaseViewModel feedID { get; set; }
        public BaseViewModel imageURL { get; set; }
        public BaseViewModel title { get; set; }
        public BaseViewModel content { get; set; }

        public BaseViewModel FeedID
        {
            get
            {
                return feedID;
            }
            set
            {
                // Returns early on an equal value, so only a real change raises a notification.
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
    }
}
