using DrataVio.DTO;
using DrataVio.View;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// First downline level, opened from the profile: the member's direct partners. It is the
    /// second level with DownLineTwo as the next page, plus the partner count in the header.
    /// </summary>
    public class DownLineViewModel : DownLineTwoViewModel
    {
        #region Properties
        /// <summary>
        /// The number of direct partners; 0 until the list has loaded.
        /// </summary>
        public int MainChildcounter => ListUpLines == null ? 0 : ListUpLines.Count;
        #endregion Properties

        #region Constructor
        public DownLineViewModel(UserDTO user) : base(user)
        {
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ListUpLines))
                    NotifyPropertyChanged(nameof(MainChildcounter));
            };
        }
        #endregion Constructor

        #region Methods
        protected override Page NextLevel(UserDTO user)
        {
            return new DownLineTwo(user);
        }
        #endregion Methods
    }
}
