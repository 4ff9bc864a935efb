/*
 * Backs a sign-up screen. It collects form fields, checks them locally, looks up the referrer's
 * display name and the server's country list, attaches an optional profile photo, and posts the
 * registration. The constructor starts loading countries in the background, wires the commands and
 * gives each form field its own BaseViewModel holder, whose Data, IsNotValid and
 * NotValidMessageError the view binds to. SignUpClicked runs CheckValidation first and sends a
 * request only when it returns zero. The photo flow stores a Base64 copy of the image in Image,
 * which SignUpClicked later puts in the request. IsBusy is shared by every async path here, so
 * whichever path finishes first clears it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.Resources;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// Preserve with AllMembers keeps the linker from stripping members that the view reaches only
    /// through bindings, which use reflection rather than direct calls.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class RegisterViewModel : UserModel
    {
        /// <summary>
        /// Writing this public backing property directly raises no change event, so a bound picker
        /// only sees a new list when it is assigned through ListCountries.
        /// </summary>
        public ObservableCollection<CountryDTO> listCountries { get; set; }

        /// <summary>
        /// Filled by GetCountries with the server's CountryDTO entries. It stays null until the
        /// first successful load, and a later successful load replaces the whole collection instead
        /// of editing it.
        /// </summary>
        public ObservableCollection<CountryDTO> ListCountries
        {
            get { return listCountries; }
            set
            {
                if (listCountries == value)
                    return;
                listCountries = value;
                NotifyPropertyChanged(nameof(ListCountries));
            }
        }


        string uplineName;
        /// <summary>
        /// Unlike the other properties, this setter raises PropertyChanged even when the value is
        /// unchanged. Both upline lookups set it to the server's Message on success.
        /// </summary>
        public string UplineName
        {
            get { return uplineName; }
            set
            {
                uplineName = value;
                NotifyPropertyChanged(nameof(UplineName));
            }

        }

        public ObservableCollection<CountrySource> country { get; set; }

        /// <summary>
        /// A fixed list of localized country names built in the constructor. CountrySelected picks
        /// from it, but validation and the register request use SelectedCountry from ListCountries
        /// instead.
        /// </summary>
        public ObservableCollection<CountrySource> Countries
        {
            get { return country; }
            set
            {
                if (country == value)
                    return;
                country = value;
                NotifyPropertyChanged(nameof(Countries));
            }
        }

        BaseViewModel upline { get; set; }
        /// <summary>
        /// Holds the referral code typed by the user in Data. Both upline lookups and the register
        /// request read it, and CheckValidation marks it invalid when empty.
        /// </summary>
        public BaseViewModel Upline
        {
            get { return upline; }
            set
            {
                if (upline == value)
                    return;
                upline = value;
                NotifyPropertyChanged(nameof(Upline));
            }
        }


        CountryDTO selectedCountry;
        /// <summary>
        /// Setting a country also copies its image into SelectedImage, so a null selection sets
        /// SelectedImage to null rather than back to the constructor's default picture.
        /// CheckValidation counts a null value as one error.
        /// </summary>
        public CountryDTO SelectedCountry
        {
            get { return selectedCountry; }
            set
            {
                if (selectedCountry == value)
                    return;
                selectedCountry = value;
                // The picker clears its selection (null) when it takes a new list.
                SelectedImage = selectedCountry?.image;
                NotifyPropertyChanged(nameof(SelectedCountry));
            }
        }


        CountrySource countrySelected;
        /// <summary>
        /// Two-way selection over Countries. Nothing else in this class reads it.
        /// </summary>
        public CountrySource CountrySelected
        {
            get { return countrySelected; }
            set
            {
                if (countrySelected == value)
                    return;
                countrySelected = value;
                NotifyPropertyChanged(nameof(CountrySelected));
            }
        }

        string selectedImage;
        /// <summary>
        /// Starts as a placeholder picture set in the constructor and then follows the chosen
        /// SelectedCountry's image.
        /// </summary>
        public string SelectedImage
        {
            get { return selectedImage; }
            set
            {
                if (selectedImage == value)
                    return;
                selectedImage = value;
                NotifyPropertyChanged(nameof(SelectedImage));
            }
        }


        string currentLocale;
        /// <summary>
        /// Set once in the constructor from the session language and only re-notified when it
        /// really changes.
        /// </summary>
        public string CurrentLocale
        {
            get { return currentLocale; }
            set
            {
                if (currentLocale == value)
                    return;
                currentLocale = value;
                NotifyPropertyChanged(nameof(CurrentLocale));
            }
        }

        string countryColor { get; set; }
        /// <summary>
        /// Holds a colour name for the country picker's border: LightGray normally, Red after
        /// CheckValidation finds no SelectedCountry. The view is expected to turn the string into a
        /// colour.
        /// </summary>
        public string CountryErrorColor
        {
            get { return countryColor; }
            set
            {
                if (countryColor == value)
                    return;
                countryColor = value;
                NotifyPropertyChanged(nameof(CountryErrorColor));
            }
        }

        /// <summary>
        /// Bound to the referral entry losing focus; it runs the same upline lookup as
        /// GetUplineNameCommand.
        /// </summary>
        public ICommand EntryUnfocused { get; set; }

        public RegisterViewModel()
        {
            // The country load is started without being awaited, so the constructor returns at
            // once. ListCountries and IsBusy are then set later from a thread-pool thread, and an
            // exception there is shown as an alert by GetCountries itself.
            Task.Run(async () =>
            {
                await GetCountries();
            });
            EditProfileCommand = new Command(LoginClicked);
            GetUplineNameCommand = new Command(GetUplineNameClicked);
            EntryUnfocused = new Command(CompletedCommandExecutedAsync);
            // Each form field gets its own holder before any validation or binding reads it;
            // CheckValidation and SignUpClicked would fail on a null holder.
            Password = new BaseViewModel();
            Email = new BaseViewModel();
            FirstName = new BaseViewModel();
            LastName = new BaseViewModel();
            Telephone = new BaseViewModel();
            ConfirmPassword = new BaseViewModel();
            Upline = new BaseViewModel();
            CountryErrorColor = "LightGray";
            SelectedImage = "https://app.example/public/images/country.png";
            Countries = new ObservableCollection<CountrySource>();
            Countries.Add(new CountrySource { Name = AppResources.TxtSingapore });
            Countries.Add(new CountrySource { Name = AppResources.TxtMalaysia });
            Countries.Add(new CountrySource { Name = AppResources.TxtIndonesia });
            Countries.Add(new CountrySource { Name = AppResources.TxtVietnam });
            Countries.Add(new CountrySource { Name = AppResources.TxtChina });
            Countries.Add(new CountrySource { Name = AppResources.TxtHongKong });
            Countries.Add(new CountrySource { Name = AppResources.TxtTaiwan });
            Countries.Add(new CountrySource { Name = AppResources.TxtJapan });
            Countries.Add(new CountrySource { Name = AppResources.TxtSouthKorea });
            Countries.Add(new CountrySource { Name = AppResources.TxtBrunei });
            Countries.Add(new CountrySource { Name = AppResources.TxtPhilippines });
            Countries.Add(new CountrySource { Name = AppResources.TxtThailand });
            Countries.Add(new CountrySource { Name = AppResources.TxtMacau });
            Countries.Add(new CountrySource { Name = AppResources.TxtFiji });
            Countries.Add(new CountrySource { Name = AppResources.TxtAustralia });
            Countries.Add(new CountrySource { Name = AppResources.TxtNewZealand });
            Countries.Add(new CountrySource { Name = AppResources.TxtUnitedStates });
            Countries.Add(new CountrySource { Name = AppResources.TxtCanada });
            Countries.Add(new CountrySource { Name = AppResources.TxtMexico });
            Countries.Add(new CountrySource { Name = AppResources.TxtGuatemala });
            Countries.Add(new CountrySource { Name = AppResources.TxtArgentina });
            Countries.Add(new CountrySource { Name = AppResources.TxtElSalvador });
            Countries.Add(new CountrySource { Name = AppResources.TxtHonduras });
            Countries.Add(new CountrySource { Name = AppResources.TxtCostaRica });
            Countries.Add(new CountrySource { Name = AppResources.TxtVenezuela });
            Countries.Add(new CountrySource { Name = AppResources.TxtColombia });
            Countries.Add(new CountrySource { Name = AppResources.TxtChile });
            Countries.Add(new CountrySource { Name = AppResources.TxtBelgium });
            Countries.Add(new CountrySource { Name = AppResources.TxtFrance });
            Countries.Add(new CountrySource { Name = AppResources.TxtGermany });
            Countries.Add(new CountrySource { Name = AppResources.TxtNetherlands });
            Countries.Add(new CountrySource { Name = AppResources.TxtUnitedKingdom });
            Countries.Add(new CountrySource { Name = AppResources.TxtSpain });
            Countries.Add(new CountrySource { Name = AppResources.TxtItaly });
            Countries.Add(new CountrySource { Name = AppResources.TxtIreland });
            Countries.Add(new CountrySource { Name = AppResources.TxtAustria });
            Countries.Add(new CountrySource { Name = AppResources.TxtPortugal });
            Countries.Add(new CountrySource { Name = AppResources.TxtPoland });
            Countries.Add(new CountrySource { Name = AppResources.TxtDenmark });
            Countries.Add(new CountrySource { Name = AppResources.TxtSweden });
            Countries.Add(new CountrySource { Name = AppResources.TxtIceland });
            Countries.Add(new CountrySource { Name = AppResources.TxtLuxembourg });
            Countries.Add(new CountrySource { Name = AppResources.TxtNorway });
            Countries.Add(new CountrySource { Name = AppResources.TxtFinland });
            Countries.Add(new CountrySource { Name = AppResources.TxtIsrael });
            Countries.Add(new CountrySource { Name = AppResources.TxtHungary });
            Countries.Add(new CountrySource { Name = AppResources.TxtRomania });
            Countries.Add(new CountrySource { Name = AppResources.TxtRussia });
            Countries.Add(new CountrySource { Name = AppResources.TxtSwitzerland });
            Countries.Add(new CountrySource { Name = AppResources.TxtSlovakia });
            Countries.Add(new CountrySource { Name = AppResources.TxtSouthAfrica });
            Countries.Add(new CountrySource { Name = AppResources.TxtCzechRepublic });
            Countries.Add(new CountrySource { Name = AppResources.TxtTurkey });
            Countries.Add(new CountrySource { Name = AppResources.TxtUkraine });
            Countries.Add(new CountrySource { Name = AppResources.TxtPeru });
            Countries.Add(new CountrySource { Name = AppResources.TxtNewCaledonia });
            Countries.Add(new CountrySource { Name = AppResources.TxtFrenchPolynesia });
            Countries.Add(new CountrySource { Name = AppResources.TxtIndia });
            Countries.Add(new CountrySource { Name = AppResources.TxtUnitedArabEmirates });
            Countries.Add(new CountrySource { Name = AppResources.TxtCambodia });
            // The first matching word wins. For example "Bahasa Melayu" fails the English and
            // Chinese tests and gives ms-MY, and any language matching none of the three falls
            // back to en-GB.
            if (SessionHelper.SelectedLanguage.Contains("English"))
                CurrentLocale = "en-GB";
            else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                CurrentLocale = "zh-Hans";
            else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                CurrentLocale = "ms-MY";
            else CurrentLocale = "en-GB";

        }

        /// <summary>
        /// Sends Upline.Data to the upline-name service. A response with Success equal to 1 shows
        /// the referrer's name through UplineName, and any other value shows a "does not exist"
        /// alert on the main thread. Network or parse exceptions are swallowed with no message, and
        /// finally always clears IsBusy. Being async void, callers cannot await it or see its
        /// errors.
        /// </summary>
        public async void CompletedCommandExecutedAsync(object param)
        {
            try
            {
                IsBusy = true;
                UplineUsernameRequest request = new UplineUsernameRequest();
                request.upline = Upline.Data;
                var result = await HttpRequestHelper<UplineUsernameRequest>.POSTreq(ServiceTypes.uplineUserName, request);
                var responseResult = JsonConvert.DeserializeObject<BaseEntityResponse>(result.ToString());
                if (responseResult.Success == 1)
                {
                    UplineName = responseResult.Message;
                }
                else
                {
                    // The alert is queued on the main thread because the awaited request may
                    // resume on another thread. The method returns without waiting for the alert
                    // to close.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert("", AppResources.TxtUplineDoesntExists, "Ok");
                    });
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Same lookup and result handling as CompletedCommandExecutedAsync, reached through
        /// GetUplineNameCommand instead of the focus event. A change to the request or the reply
        /// handling has to be made in both methods.
        /// </summary>
        public async void GetUplineNameClicked()
        {
            try
            {
                IsBusy = true;
                UplineUsernameRequest request = new UplineUsernameRequest();
                request.upline = Upline.Data;
                var result = await HttpRequestHelper<UplineUsernameRequest>.POSTreq(ServiceTypes.uplineUserName, request);
                var responseResult = JsonConvert.DeserializeObject<BaseEntityResponse>(result.ToString());
                if (responseResult.Success == 1)
                {
                    UplineName = responseResult.Message;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert("", AppResources.TxtUplineDoesntExists, "Ok");
                    });
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the country list with a GET that takes no parameters. Only Success equal to 1
        /// replaces ListCountries; any other value leaves the current list as it is. An exception
        /// is reported to the user with its raw message on the main thread.
        /// </summary>
        async Task GetCountries()
        {
            try
            {
                IsBusy = true;
                FeedRequest request = new FeedRequest();
                request.Access_Token = SessionHelper.AccessToken;
                var result = await HttpRequestHelper<FeedRequest>.ParameterLessGetRequest(ServiceTypes.country);
                var responseResult = JsonConvert.DeserializeObject<CountryResponse>(result.ToString());
                if (responseResult.Success == 1)
                {
                    ListCountries = new ObservableCollection<CountryDTO>(responseResult.Countries);
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Re-checks every field on each call and returns the number of failing fields, with zero
        /// meaning the form may be sent. For example, an empty last name plus no chosen country
        /// gives 2. Telephone is not checked.
        /// </summary>
        public int CheckValidation()
        {
            int ErrorCount = 0;
            Upline.NotValidMessageError = "Referral is required";
            Upline.IsNotValid = string.IsNullOrEmpty(Upline.Data);

            Password.NotValidMessageError = "Password is required";
            Password.IsNotValid = string.IsNullOrEmpty(Password.Data);

            ConfirmPassword.NotValidMessageError = "Confirm Password is required";
            ConfirmPassword.IsNotValid = string.IsNullOrEmpty(ConfirmPassword.Data);

            // The match test only runs when the confirmation is non-empty, so an empty
            // confirmation keeps the "required" message instead of the mismatch one. The
            // comparison is ordinal and case-sensitive.
            if (!ConfirmPassword.IsNotValid)
            {
                ConfirmPassword.NotValidMessageError = "Confirm Password and Password didn't matched.";
                ConfirmPassword.IsNotValid = !ConfirmPassword.Data.Equals(Password.Data);
            }

            Email.NotValidMessageError = "Email is required";
            Email.IsNotValid = string.IsNullOrEmpty(Email.Data);
            Regex email = new Regex(@"^\w+([\.+-]?\w+)*@\w+([\.-]?\w+)*(\.\w{2,})+$");
            // The format test is skipped for an empty address, which keeps the "required" message
            // set above.
            if (!Email.IsNotValid)
            {
                Email.NotValidMessageError = "Email format is not valid";
                Email.IsNotValid = !(email.IsMatch(Email.Data));
            }
            Password.NotValidMessageError = "Password is required";
            Password.IsNotValid = string.IsNullOrEmpty(Password.Data);

            FirstName.NotValidMessageError = "FirstName of user is required";
            FirstName.IsNotValid = string.IsNullOrEmpty(FirstName.Data);

            LastName.NotValidMessageError = "LastName of user is required";
            LastName.IsNotValid = string.IsNullOrEmpty(LastName.Data);
            // BorderColor and CountryErrorColor go back to their plain colours first, so a field
            // that has been fixed no longer shows red.
            BorderColor = "Default";
            CountryErrorColor = "LightGray";
            // One shared BorderColor serves every text field, so a single failing field turns it
            // Red. Each field's own IsNotValid flag is what tells them apart.
            if (LastName.IsNotValid)
            {
                ErrorCount++;
                BorderColor = "Red";
            }
            if (FirstName.IsNotValid)
            {
                ErrorCount++;
                BorderColor = "Red";
            }
            if (Email.IsNotValid)
            {
                ErrorCount++;
                BorderColor = "Red";
            }
            if (Upline.IsNotValid)
            {
                ErrorCount++;
                BorderColor = "Red";
            }
            if (ConfirmPassword.IsNotValid)
            {
                ErrorCount++;
                BorderColor = "Red";
            }
            if (Password.IsNotValid)
            {
                ErrorCount++;
                BorderColor = "Red";
            }
            // The country is counted separately and flagged through CountryErrorColor, not
            // BorderColor.
            if (SelectedCountry == null)
            {
                ErrorCount++;
                CountryErrorColor = "Red";
            }

            return ErrorCount;
        }

        /// <summary>
        /// Called from outside the class. It sends the form only when CheckValidation reports zero
        /// errors; otherwise it returns quietly and leaves the per-field error flags for the view.
        /// The empty Access_Token and the CountryID taken from the chosen CountryDTO's id go with
        /// the typed fields, plus Image, DateOfBirth and HomeAddress from the inherited model.
        /// </summary>
        internal async Task SignUpClicked()
        {
            JsonValue registerResponse = null;
            try
            {
                IsBusy = true;

                if (CheckValidation() == 0)
                {
                    if (SelectedCountry != null)
                    {
                        RegisterUserRequest request = new RegisterUserRequest();
                        request.Access_Token = "";
                        request.Email = Email.Data;
                        request.Password = Password.Data;
                        request.FirstName = FirstName.Data;
                        request.LastName = LastName.Data;
                        request.Number = Telephone.Data;
                        request.Upline = Upline.Data;
                        request.Image = Image;
                        request.DateOfBirth = DateOfBirth;
                        request.HomeAddress = HomeAddress;
                        request.CountryID = SelectedCountry.id.ToString();

                        registerResponse = await HttpRequestHelper<RegisterUserRequest>.POSTreq(ServiceTypes.register, request);
                        var responseResult = JsonConvert.DeserializeObject<RegisterUserResponse>(registerResponse.ToString());

                        if (responseResult.Success == 1)
                        {
                            // The alert is awaited before MainPage is replaced so that it appears
                            // on the sign-up page. The new NavigationPage rooted at Login then
                            // discards the sign-up screen's navigation stack.
                            await Application.Current.MainPage.DisplayAlert(AppResources.TxtCongratulations, AppResources.TxtRegisterSuccess, "Ok");

                            Application.Current.MainPage = new NavigationPage(new View.Login());
                        }
                        else
                        {
                            // A reply with Success other than 1 shows the server's own message,
                            // and the user stays on the form.
                            await Application.Current.MainPage.DisplayAlert("", responseResult.Message, "Ok");
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("", "Please select country code.", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // registerResponse is still null when the failure happens before the register
                // POST returns (validation, request building, the network call); the exception's
                // own message is shown then, and also when the server body has no "message".
                var result = registerResponse == null ? null : JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(registerResponse.ToString()).GetValue("message");
                await Application.Current.MainPage.DisplayAlert("", result?.ToString() ?? ex.Message, "Ok");
                return;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Wired to EditProfileCommand, it leaves the sign-up page by popping the inherited
        /// navigation stack on the main thread. The pop is not awaited.
        /// </summary>
        private void LoginClicked(object obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                navigation.PopAsync();
            });
        }

        /// <summary>
        /// Each time the getter is read it builds a new Command. An action sheet dismissed without
        /// a choice gives a null action, which matches neither source.
        /// </summary>
        public ICommand ImageCommand
        {
            // IsBusy is raised before the action sheet appears and cleared after the chosen photo
            // step ends. Both photo steps catch their own exceptions, so the reset is still
            // reached when either of them fails.
            get
            {
                return new Command(async () =>
                {
                    IsBusy = true;
                    string action = await Application.Current.MainPage.DisplayActionSheet("Profile Photo", "Cancel", null, new[] { "Gallery", "Camera" });
                    if (string.Equals(action, "Camera", StringComparison.OrdinalIgnoreCase))
                    {
                        await TakePhotoAsync();
                    }
                    else if (string.Equals(action, "Gallery", StringComparison.OrdinalIgnoreCase))
                    {
                        await PickPhotoAsync();
                    }
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Like ImageCommand, it returns a new Command on every read. It opens a fixed web page
        /// through the platform launcher.
        /// </summary>
        public ICommand OpenTermsConditions
        {
            get
            {
                return new Command(async () =>
                {
                    await Launcher.OpenAsync("https://app.example/privacy-policy/");
                });
            }
        }

        /// <summary>
        /// Like TakePhotoAsync, a denied permission or a picker error is caught here and does not
        /// reach ImageCommand.
        /// </summary>
        async Task PickPhotoAsync()
        {
            try
            {
                var photo = await MediaPicker.PickPhotoAsync(new MediaPickerOptions { Title = "Select Image" });
                await LoadPhotoAsync(photo);
                Console.WriteLine($"PickPhotoAsync COMPLETED: {PhotoPath}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"PickPhotoAsync THREW: {ex.Message}");
            }
        }
        /// <summary>
        /// Path of the cached copy of the last chosen photo. It is set only by LoadPhotoAsync and
        /// reset to null when the user cancels.
        /// </summary>
        public string PhotoPath { get; private set; }
        /// <summary>
        /// Opens the camera. A null result from a cancelled capture is passed on so that
        /// LoadPhotoAsync can clear PhotoPath.
        /// </summary>
        async Task TakePhotoAsync()
        {
            try
            {
                var photo = await MediaPicker.CapturePhotoAsync();
                await LoadPhotoAsync(photo);
                Console.WriteLine($"CapturePhotoAsync COMPLETED: {PhotoPath}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"CapturePhotoAsync THREW: {ex.Message}");
            }
        }
        /// <summary>
        /// Cancelling clears PhotoPath but leaves Image as it was, so a photo chosen earlier is
        /// still sent at sign-up. Otherwise the file is copied into the app cache under its own
        /// file name, and File.Create overwrites an earlier copy with the same name. It is then
        /// read again to set Image to Base64, which is about four characters for every three bytes,
        /// so a 3 MB photo becomes a string of about 4 MB.
        /// </summary>
        async Task LoadPhotoAsync(FileResult photo)
        {
            // canceled
            if (photo == null)
            {
                PhotoPath = null;
                return;
            }
            // save the file into local storage
            var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.Create(newFile))
                await stream.CopyToAsync(newStream);

            // The photo is opened a second time because the first stream was used up by the copy.
            // The whole image is held in memory to build the Base64 string.
            using (var imgStream = await photo.OpenReadAsync())
            using (var memoryStream = new MemoryStream())
            {
                imgStream.CopyTo(memoryStream);
                var bytes = memoryStream.ToArray();
                Image = Convert.ToBase64String(bytes);
            }

            // PhotoPath is set only after Image is ready, so a failure during either copy leaves
            // the earlier PhotoPath in place.
            PhotoPath = newFile;
        }
    }
    /// <summary>
    /// A single name entry for the fixed Countries list. It raises a change event only when Name
    /// actually changes.
    /// </summary>
    public class CountrySource : BaseViewModel
    {
        string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                    return;
                name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }

        public CountrySource()
        {
        }
    }
}
