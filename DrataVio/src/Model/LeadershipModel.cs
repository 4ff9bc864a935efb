/*
 * Holds one leadership entry for binding, with the same shape as the feed model: id, image, title,
 * content and subtitle as BaseViewModel values, plus a creation date string. Each capitalised
 * property wraps the public lowercase auto-property and calls NotifyPropertyChanged only when a
 * different value is assigned through it. Writing the lowercase member directly changes the value
 * without any notification.
 */
using System;
namespace DrataVio.Model
{
    public class LeadershipModel : BaseViewModel
    {
        private string createddate;

        /// <summary>
        /// Spelled leadrshipID, and the wrapper LeadrshipID uses the same spelling, so bindings
        /// must match it exactly.
        /// </summary>
        public BaseViewModel leadrshipID { get; set; }
        public BaseViewModel imageURL { get; set; }
        public BaseViewModel title { get; set; }
        public BaseViewModel content { get; set; }
        public BaseViewModel subTitle { get; set; }

        public BaseViewModel LeadrshipID
        {
            get
            {
                return leadrshipID;
            }
            set
            {
                if (leadrshipID == value)
                {
                    return;
                }

                leadrshipID = value;
                NotifyPropertyChanged(nameof(LeadrshipID));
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
        /// Plain storage with no notification, so a later change is not announced to bound views.
        /// </summary>
        public String CreatedDate
        {
            get { return createddate; }
            set { createddate = value; }
        }

    }
}
