/*
 * Backs the login screen: it holds the email and password fields, a language picker, and commands
 * for login, sign-up, forgot password and language change. LoginClicked runs CheckValidation first
 * and posts the credentials only when it returns zero. A successful reply fills SessionHelper with
 * the token, user, country and levels, and SendPushToServer reads that token afterwards. Changing
 * language sets the UI culture and AppResources.Culture, then rebuilds the Login page so its text
 * reloads.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.Resources;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.View;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Forms.Device;

namespace DrataVio.ViewModel
{
    public class LoginViewModel : UserModel
    {
        bool _isLanguageSelectionVisible;
        public bool IsLangSelectionVisible
        {
            get { return _isLanguageSelectionVisible; }
            set
            {
                _isLanguageSelectionVisible = value;
                NotifyPropertyChanged("IsLangSelectionVisible");
            }
        }
        Languages _selectedLanguage;
        public Languages SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                _selectedLanguage = value;
                NotifyPropertyChanged("SelectedLanguage");
            }
        }

        ObservableCollection<Languages> languageList;
        public ObservableCollection<Languages> LanguageList
        {
            get { return languageList; }
            set
            {
                // Assigning the same collection instance again returns early, so no change
                // notification is raised.
                if (languageList == value)
                    return;
                languageList = value;
                NotifyPropertyChanged("LanguageList");
            }
        }

        public LoginViewModel()
        {
            SignUpCommand = new Command(SignUpClicked);
            LoginCommand = new Command(LoginClicked);
            Password = new BaseViewModel();
            Email = new BaseViewModel();
            LanguageList = new ObservableCollection<Languages>();
            // The names come from AppResources in the current culture, so the list shows them in
            // the active language; ChangeLanguageCommand therefore accepts each language's name as
            // spelled in any of the three languages.
            LanguageList.Add(new Languages { Name = AppResources.TxtEnglish});
            LanguageList.Add(new Languages { Name = AppResources.TxtChinese});
            LanguageList.Add(new Languages { Name = AppResources.TxtBahasaIndonesia});
            // The default selection is a new Languages named "English", not one of the
            // LanguageList items.
            SelectedLanguage = new Languages();
            SelectedLanguage.Name = "English";
        }


        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public ICommand ChangeLanguageCommand => new Command(async () =>
        {
            System.Globalization.CultureInfo ci = null;

            //Set Language For Screen
            if (SelectedLanguage.Name == "English" || SelectedLanguage.Name == "Inggris" || SelectedLanguage.Name == "英文")
            {
                // _selectedLang and SelectedLanguage both store the same key, "English", "Chinese"
                // or "Bahasa", for each language.
                SessionHelper._selectedLang = "English";
                // This takes the first neutral culture whose EnglishName contains "English".
                ci = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures).ToList().First(element => element.EnglishName.Contains("English"));
                SessionHelper.SelectedLanguage = "English";
            }
            else if (SelectedLanguage.Name == "Chinese" || SelectedLanguage.Name == "Cina" || SelectedLanguage.Name == "中文")
            {
                SessionHelper._selectedLang = "Chinese";
                ci = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures).ToList().First(element => element.EnglishName.Contains("Chinese"));
                SessionHelper.SelectedLanguage = "Chinese";
            }
            else if (SelectedLanguage.Name == "Bahasa Indonesia" || SelectedLanguage.Name == "Bahasa Indonesia" || SelectedLanguage.Name == "印尼文")
            {
                SessionHelper._selectedLang = "Bahasa";
                SessionHelper.SelectedLanguage = "Bahasa";
                // Bahasa uses the "ms-MY" culture built directly instead of being searched for
                // among the neutral cultures.
                ci = new System.Globalization.CultureInfo("ms-MY");
            }

            // Both the thread UI culture and AppResources.Culture are set, so resource lookups
            // return text in the chosen language.
            Thread.CurrentThread.CurrentUICulture = ci;
            AppResources.Culture = ci;

            // A fresh Login page in a new NavigationPage replaces the root and its back stack, so
            // a new view model rebuilds LanguageList with names in the new culture.
            Application.Current.MainPage = new NavigationPage(new Login());
        });
        public ICommand ForgotPasswordCommand => new Command(() =>
        {
            Application.Current.MainPage.Navigation.PushAsync(new ForgotPasswordPage());
        });
        public ICommand ShowLanguageSelectionCommand => new Command(() =>
        {
            // Setting this to true shows the language popup through its binding; ClosePopUp sets
            // it back to false.
            IsLangSelectionVisible = true;
        });
        //Closes the Popup
        public ICommand ClosePopUp => new Command(() =>
        {
            IsLangSelectionVisible = false;
        });
        void SignUpClicked(object obj)
        {
            // The push to Register is posted to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage.Navigation.PushAsync(new Register());
            });
        }

        //Required Validator
        public int CheckValidation()
        {
            var err = 0;

            Password.NotValidMessageError = "Password is required";
            Password.IsNotValid = (string.IsNullOrEmpty(Password.Data)) ? true : false;

            Email.NotValidMessageError = "Email is required";
            Email.IsNotValid = (string.IsNullOrEmpty(Email.Data)) ? true : false;

            // Allows word characters with single dots, hyphens or (before the @) plus signs between
            // them, and requires the address to end in one or more groups of a dot and two or more
            // word characters.
            Regex regex = new Regex(@"^\w+([\.+-]?\w+)*@\w+([\.-]?\w+)*(\.\w{2,})+$");

            // The format check runs only when the email is non-empty, so blank input keeps the
            // "required" message.
            if (!Email.IsNotValid)
            {
                Email.NotValidMessageError = "Email format is not valid";
                Email.IsNotValid = (!regex.IsMatch(Email.Data)) ? true : false;
            }

            // One BorderColor serves both fields: it is reset first, then turns red if either
            // field fails.
            BorderColor = "Default";
            if (Email.IsNotValid)
            {
                err++;
                BorderColor = "Red";
            }

            if (Password.IsNotValid)
            {
                err++;
                BorderColor = "Red";
            }

            return err;
        }


        public async Task<UpdateDeviceTokenResponse> SendPushToServer(string token)
        {
            UpdateDeviceTokenResponse response = new UpdateDeviceTokenResponse();

            // An empty or null token skips the request, and a default response object is returned.
            if (!string.IsNullOrEmpty(token))
            {
                UpdateDeviceTokenRequest request = new UpdateDeviceTokenRequest();

                request.DevicePushToken = token;
                request.DeviceType = Device.RuntimePlatform;
                // The request uses the token stored by a successful login.
                request.Access_Token = SessionHelper.AccessToken;
                response = Newtonsoft.Json.JsonConvert.DeserializeObject<UpdateDeviceTokenResponse>((await HttpRequestHelper<UpdateDeviceTokenRequest>.POSTreq(ServiceTypes.device_token, request)).ToString());
            }

            return response;
        }

       async void LoginClicked(object obj)
        {
            try
            {
                IsBusy = true;

                if(CheckValidation() == 0)
                {
                    LoginUserRequest request = new LoginUserRequest();
                    // No access token exists before login, so an empty one is sent.
                    request.Access_Token = "";
                    request.Email = Email.Data;
                    request.Password = Password.Data;

                    LoginUserResponse response = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginUserResponse>((await HttpRequestHelper<LoginUserRequest>.POSTreq(ServiceTypes.login, request)).ToString());
                    // Only Success == 1 counts as accepted; any other value shows the login-failed
                    // alert.
                    if (response.Success == 1)
                    {
                        SessionHelper.AccessToken = response.AccessToken;
                        SessionHelper.UserId = response.UserId;
                        SessionHelper.CountryId = response.CountryID;
                        SessionHelper.Levels = response.Levels;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Dashboard replaces the whole navigation root, so Back cannot return
                            // to the login page.
                            Application.Current.MainPage = new NavigationPage(new Dashboard());
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // IsBusy is cleared here before the alert appears; the finally block
                            // clears it as well.
                            IsBusy = false;
                            await Application.Current.MainPage.DisplayAlert("", AppResources.TxtLoginFailed, "Ok");
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Network or deserialization errors show their message in an alert.
                await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
