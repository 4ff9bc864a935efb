/*
 * Shows the users whose upline is a given user, one level of the downline tree. Each row can open
 * either that user's activity log or the next level down. GetDownLines fills ListUpLines from the
 * getUserByUpline service. OnViewNextLevelCommand turns the tapped row into a UserDTO and pushes a
 * DownlineFive page built from it.
 */
using System;
using System.Collections.ObjectModel;
using DrataVio.Model;
using DrataVio.DTO;
using STEntities = DrataVio.STEntities;
using DrataVio.Helper;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using Xamarin.Forms;
using DrataVio.Resources;
using DrataVio.STEntities.Response;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using DrataVio.View;

namespace DrataVio.ViewModel
{
    public class DownlineFourViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Null until the first successful load. Both row commands take their items from this list,
        /// and the next-level command reads its Count.
        /// </summary>
        private ObservableCollection<UpLineUserDTO> listUpLines { get; set; }
        public ObservableCollection<UpLineUserDTO> ListUpLines
        {
            get => listUpLines;
            set
            {
                if (listUpLines == value)
                    return;
                 listUpLines = value;
                 NotifyPropertyChanged(nameof(ListUpLines));
            }
        }

        UserDTO _user;
        public UserDTO User
        {
            get
            {
                return _user;
            }
            set
            {
                if (_user == value)
                    return;
                _user = value;
                NotifyPropertyChanged(nameof(User));
            }
        }
        int _mainChildrenCounter;
        public int MainChildrenCounter
        {
            get
            {
                return _mainChildrenCounter;
            }
            set
            {
                if (_mainChildrenCounter == value)
                    return;
                _mainChildrenCounter = value;
                NotifyPropertyChanged(nameof(MainChildrenCounter));

            }
        }
        #endregion Properties


        #region Constructor
        public DownlineFourViewModel(UserDTO user)
        {
            User = user;

            // Started on the UI thread and not awaited: the constructor returns before the list is
            // filled, and the list and IsBusy are set on the UI thread once the reply arrives.
            _ = GetDownLines();
        }
        #endregion Constructor


        #region Methods

        async Task GetDownLines()
        {
            try
            {
                IsBusy = true;
                STEntities.Request.UpLineRequest upLineRequest = new STEntities.Request.UpLineRequest();
                upLineRequest.UpLine = User.id.ToString();
                var result = JsonConvert.DeserializeObject<UpLineResponse>((await HttpRequestHelper<STEntities.Request.UpLineRequest>
                    .POSTreq(ServiceTypes.getUserByUpline, upLineRequest)).ToString());
                // The list is replaced only on Success == 1; errors leave it unchanged and are
                // logged and shown.
                if (result.Success == 1)
                {
                    ListUpLines = new ObservableCollection<UpLineUserDTO>(result.Users);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Error " + ex.Message);
                // Awaiting the alert inside the catch keeps IsBusy true until the alert is
                // dismissed, because finally runs only after it.
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;


            }

        }
        #endregion Methods

        #region Commands
        /// <summary>
        /// Builds a new Command on each read. The tapped item is cast with as, so a parameter of
        /// any other type arrives at DownLineLog as null.
        /// </summary>
        public System.Windows.Input.ICommand OnViewDownlineLogCommand => new Command(async (data) =>
        {
            IsBusy = true;
            await navigation.PushAsync(new DownLineLog(data as UpLineUserDTO));
            IsBusy = false;
        });


        /// <summary>
        /// Copies the tapped row's id, names, image, email, upline and birth date into a new
        /// UserDTO, which becomes the subject of the next level's page.
        /// </summary>
        public System.Windows.Input.ICommand OnViewNextLevelCommand => new Command(async (data) =>
        {
            IsBusy = true;
            var user = new UserDTO();
            // A parameter that is not an UpLineUserDTO makes downlineUser null, and the first
            // field copy then throws inside the command.
            var downlineUser = data as UpLineUserDTO;
            user.id = downlineUser.id;
            user.first_name = downlineUser.FirstName;
            user.last_name = downlineUser.LastName;
            user.profileImage = downlineUser.Image;
            user.email = downlineUser.Email;
            user.upline = downlineUser.Upline;
            user.dob = downlineUser.Dob;
            // MainChildcounter carries the number of rows at this level. With four users listed,
            // the next page receives 4.
            user.MainChildcounter = ListUpLines.Count;
            await navigation.PushAsync(new DownlineFive(user));
            IsBusy = false;
        });

        /// <summary>
        /// A tap on the partner's row opens that partner's own partners, as its avatar does.
        /// </summary>
        public System.Windows.Input.ICommand OnViewDownlineOneClicked => OnViewNextLevelCommand;
        #endregion Commands
    }
}
