using DrataVio.DTO;
using DrataVio.View;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// Second downline level. Loading, User, ListUpLines and the commands are the third
    /// level's; only the page a tapped avatar opens differs, and that page comes from NextLevel.
    /// </summary>
    public class DownLineTwoViewModel : DownlineThreeViewModel
    {
        #region Constructor
        public DownLineTwoViewModel(UserDTO user) : base(user)
        {
        }
        #endregion Constructor

        #region Methods
        protected override Page NextLevel(UserDTO user)
        {
            return new DownlineThree(user);
        }
        #endregion Methods

    }
}
