using System.Windows.Input;
using DrataVio.DTO;
using DrataVio.View;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// Second downline level. Loading, User, ListUpLines and the log command are the third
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
        protected virtual Page NextLevel(UserDTO user)
        {
            return new DownloadThree(user);
        }
        #endregion Methods

        #region Commands
        /// <summary>
        /// Hides the third level's command, which always opens DownlineFour; bindings resolve this
        /// one because it is declared on the more derived type. Like there, the tapped row is
        /// copied into the UserDTO the next level needs, and a tap before the list has loaded
        /// throws on ListUpLines.
        /// </summary>
        public new ICommand OnViewDownlineTwoCommand => new Command(async (data) =>
        {
            IsBusy = true;
            var downlineUser = data as UpLineUserDTO;
            var user = new UserDTO();
            user.id = downlineUser.id;
            user.first_name = downlineUser.FirstName;
            user.last_name = downlineUser.LastName;
            user.profileImage = downlineUser.Image;
            user.email = downlineUser.Email;
            user.upline = downlineUser.Upline;
            user.MainChildcounter = ListUpLines.Count;
            await navigation.PushAsync(NextLevel(user));
            IsBusy = false;
        });
        #endregion Commands
    }
}
