/*
 * Lists the users whose upline is a given user and lets a row open that user's activity log. The
 * constructor stores the user and starts GetDownLines. GetDownLines posts the user's id to the
 * getUserByUpline service and replaces ListUpLines with the returned users. IsBusy brackets both
 * the load and each navigation.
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
    public class DownlineFiveViewModel : BaseViewModel
    {
        #region Properties
        /// <summary>
        /// Backing store for ListUpLines. It stays null until the first successful load, so
        /// bindings see no rows until then.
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
        /// <summary>
        /// Backing value for MainChildrenCounter. The setter raises a change notification only when
        /// the number differs.
        /// </summary>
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
        public DownlineFiveViewModel(UserDTO user)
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
                // Any Success other than 1 leaves the previous list in place; failures are
                // written to debug output and shown.
                if (result.Success == 1)
                {
                    ListUpLines = new ObservableCollection<UpLineUserDTO>(result.Users);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Error " + ex.Message);
                // DisplayAlert is awaited inside the catch, and finally runs only after it
                // completes, so IsBusy stays true until the user dismisses the alert.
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
        /// A new Command is built on every read of this property. The parameter is cast with as, so
        /// anything other than an UpLineUserDTO reaches DownLineLog as null. IsBusy is cleared once
        /// the log page has been pushed.
        /// </summary>
        public System.Windows.Input.ICommand OnViewDownlineLogCommand => new Command(async (data) =>
        {
            IsBusy = true;
            await navigation.PushAsync(new DownLineLog(data as UpLineUserDTO));
            IsBusy = false;
        });



        #endregion Commands
    }
}
