/*
 * Backs the profile screen: it loads the current user's profile in the background, holds the
 * language choices, and exposes commands for navigation, language switching and logout. The
 * constructor starts GetProfile without awaiting it. GetProfile posts the access token with a
 * lowercase language name, then stores the returned user in Profile and its id in
 * SessionHelper.UserId. ChangeLanguageCommand maps SelectedLanguage.Name to a session language and
 * culture, applies the culture to the thread and the resources, and rebuilds the main page.
 * Navigation, IsBusy and NotifyPropertyChanged come from the base class. The file also declares
 * the Languages holder.
 */
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.View;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace DrataVio.ViewModel
{
    public class ProfileViewModel : SuccessStoriesModel
    {
        #region Properties

        /// <summary>
        /// Set by ShowLanguageSelectionCommand, and cleared by ClosePopUp and after a language
        /// change.
        /// </summary>
        bool _isLanguageSelectionVisible;

        /// <summary>
        /// ChangeLanguageCommand reads only its Name.
        /// </summary>
        Languages _selectedLanguage;

        /// <summary>
        /// This is a public auto-property, so writing _profile directly skips the change
        /// notification.
        /// </summary>
        public UserDTO _profile { get; set; } = null;
        public UserDTO Profile
        {
            get
            { return _profile; }
            set
            {
                // A reference comparison: re-assigning the same UserDTO raises no notification.
                if (_profile == value)
                {
                    return;
                }

                _profile = value;
                NotifyPropertyChanged("Profile");
            }
        }

        /// <summary>
        /// Unlike Profile, this setter notifies on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsLangSelectionVisible
        {
            get
            {
                return _isLanguageSelectionVisible;
            }
            set
            {
                _isLanguageSelectionVisible = value;
                NotifyPropertyChanged("IsLangSelectionVisible");
            }
        }

        public Languages SelectedLanguage
        {
            get
            {
                return _selectedLanguage;
            }
            set
            {
                _selectedLanguage = value;
                NotifyPropertyChanged("SelectedLanguage");
            }
        }
        
        /// <summary>
        /// The backing store compared by reference in LanguageList's setter.
        /// </summary>
        ObservableCollection<Languages> languageList{ get; set; }= null;
        public ObservableCollection<Languages> LanguageList
        {
            get
            { return languageList; }
            set
            {
                if (languageList == value)
                {
                    return;
                }

                languageList = value;
                NotifyPropertyChanged("LanguageList");
            }
        }
        #endregion
        #region Constructors

        public ProfileViewModel()
        {
            // GetProfile never reads LanguageList, so starting it before the list is filled does
            // not matter.
            _ = Task.Run(async() => { await GetProfile(); });
            LanguageList = new ObservableCollection<Languages>();
            // The names come from localized resources and appear in the current UI language. That
            // is why ChangeLanguageCommand accepts several spellings for each language.
            LanguageList.Add(new Languages() { Name = Resources.AppResources.TxtEnglish });
            LanguageList.Add(new Languages() { Name = Resources.AppResources.TxtChinese });
            LanguageList.Add(new Languages() { Name = Resources.AppResources.TxtBahasaIndonesia });
            // The initial Name is "English" whatever the session language is, which matches the
            // first branch of ChangeLanguageCommand.
            SelectedLanguage = new Languages();
            SelectedLanguage.Name = "English";
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the English ordinal suffix for a day of the month: 1, 21 and 31 give "st"; 2 and
        /// 22 give "nd"; 3 and 23 give "rd"; every other value, including 11, 12 and 13, gives
        /// "th".
        /// </summary>
        string GetDaySuffix(int day)
        {
            switch (day)
            {
                case 1:
                case 21:
                case 31:
                    return "st";
                case 2:
                case 22:
                    return "nd";
                case 3:
                case 23:
                    return "rd";
                default:
                    return "th";
            }
        }

        async Task GetProfile()
        {
            try
            {
                IsBusy = true;
                ProfileRequest request = new ProfileRequest();
                request.Access_Token = SessionHelper.AccessToken;
                // Contains matching works as in ProductsViewModel, but the names sent here are
                // lowercase; anything unmatched becomes "english".
                if (SessionHelper.SelectedLanguage.Contains("English"))
                {
                    request.Language = "english";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                {
                    request.Language = "chinese";
                }
                else if(SessionHelper.SelectedLanguage.Contains("Bahasa"))
                {
                    request.Language = "bahasa";
                }
                else
                {
                    request.Language = "english";
                }
                var res = await HttpRequestHelper<ProfileRequest>.POSTreq(ServiceTypes.getProfile, request);
                var obj = JsonConvert.DeserializeObject<ProfileResponse>(res.ToString());
                // On any other Success value Profile is left as it was, and TxtProfileUpdate is
                // shown on the main thread.
                if (obj.Success == 1)
                {
                    Profile = obj.User;
                    // The id is kept as a string in the session for later requests.
                    SessionHelper.UserId = Profile.id.ToString();
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert("", Resources.AppResources.TxtProfileUpdate, "Ok");
                    });
                }
            }
            catch (Exception ex)
            {
                // GetProfile is started through Task.Run, so the alert is posted to the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
                });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Runs on the thread pool. It rewrites dob as the day plus the full month name in the
        /// current culture, so a date on 5 March becomes "5 March". It prefixes contact_no with "+"
        /// and the country code, so code 62 and number 8123 become "+628123". It then stores the
        /// user in Profile and the session, and returns Profile after a fixed one-second delay.
        /// </summary>
        private async Task<UserDTO> TaskLoadProfileAsync(ProfileResponse profileResponse)
        {
            await Task.Run(() =>
            {
                profileResponse.User.dob = Convert.ToDateTime(profileResponse.User.dob).Day.ToString() + " " + Convert.ToDateTime(profileResponse.User.dob).ToString("MMMM");
                profileResponse.User.contact_no = "+" + profileResponse.User.country_code.ToString()+profileResponse.User.contact_no;
                Profile = profileResponse.User;
                SessionHelper.UserId = Profile.id.ToString();
            });
            await Task.Delay(1000);
            return Profile;
        }

        #endregion

        #region Commands
        /// <summary>
        /// Expression-bodied, so a new Command is created on each read.
        /// </summary>
        public ICommand GoBackCommand => new Command(async () =>
        {
            await navigation.PopAsync();
        });

        public ICommand LogsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await navigation.PushAsync(new View.Logs());
                }
                    );
            }
        }

        public ICommand EditCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await navigation.PushAsync(new View.EditProfile());
                });
            }
        }

        public ICommand DownlinesCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Passes the current Profile, which is still null if GetProfile has not yet
                    // succeeded.
                    await navigation.PushAsync(new View.Downline(Profile));
                });
            }
        }

        public ICommand ChangePasswordCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await navigation.PushAsync(new View.ChangePassword());
                });
            }
        }

        public ICommand ShowLanguageSelectionCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsLangSelectionVisible = true;
                });
            }
        }

        public ICommand ClosePopUp
        {
            get
            {
                return new Command(() =>
                {
                    IsLangSelectionVisible = false;
                });
            }
        }

        public ICommand ChangeLanguageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    CultureInfo ci=null;

                    // Each branch accepts the spellings the resource names can take in the
                    // different UI languages. If no branch matches, ci stays null.
                    if (SelectedLanguage.Name == "English" || SelectedLanguage.Name == "Inggris" || SelectedLanguage.Name == "英文")
                    {
                        SessionHelper._selectedLang = "English";
                        SessionHelper.SelectedLanguage = "English";
                        // Picks the first neutral culture whose English name contains "English";
                        // First throws if none exists.
                        ci = CultureInfo.GetCultures(CultureTypes.NeutralCultures).ToList().First(element => element.EnglishName.Contains("English"));
                    }
                    else if (SelectedLanguage.Name == "Chinese" || SelectedLanguage.Name == "Cina" || SelectedLanguage.Name == "中文")
                    {
                        SessionHelper._selectedLang = "Chinese";
                        SessionHelper.SelectedLanguage = "Chinese";
                        ci = CultureInfo.GetCultures(CultureTypes.NeutralCultures).ToList().First(element => element.EnglishName.Contains("Chinese"));
                    }
                    else if (SelectedLanguage.Name == "Bahasa Indonesia" || SelectedLanguage.Name == "Bahasa Indonesia" || SelectedLanguage.Name == "印尼文")
                    {
                        SessionHelper._selectedLang = "Bahasa";
                        SessionHelper.SelectedLanguage = "Bahasa";
                        // For Bahasa the culture is the fixed name ms-MY rather than a search.
                        ci = new CultureInfo("ms-MY");
                    }
                    // Both the thread UI culture and AppResources.Culture are set, so resource
                    // lookups return the new language.
                    Thread.CurrentThread.CurrentUICulture = ci;
                    Resources.AppResources.Culture = ci;
                    IsLangSelectionVisible = false;
                    // Replacing MainPage discards the navigation stack, so every page is rebuilt
                    // from a fresh Dashboard using the new culture.
                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new View.Dashboard());
                });
            }
        }

        public ICommand LogoutCommand
        {
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    // With both accept and cancel buttons, DisplayAlert returns true only when
                    // TxtYes is chosen.
                    bool response = await Application.Current.MainPage.DisplayAlert(Resources.AppResources.TxtLogoutTitle, Resources.AppResources.txtLogout, Resources.AppResources.TxtYes, Resources.AppResources.TxtNo);
                    if (response)
                    {
                        // The session is cleared before Login becomes the root, so the new page
                        // starts with no stored state.
                        SessionHelper.ClearEverything();
                        Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new View.Login());
                    }
                    IsBusy = false;
                }
                    );
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds one language's display name. Its setter skips equal values and raises no change
    /// notification.
    /// </summary>
    public class Languages
    {
        string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                {
                    return;
                }

                name = value;
            }
        }
    }
}
