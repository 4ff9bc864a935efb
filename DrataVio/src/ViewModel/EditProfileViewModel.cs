using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// The edit-profile form. It is the registration form's surface (fields, photo, country list,
    /// CurrentLocale), opened filled from the member's profile. There is no update call: the
    /// page's Update button is always disabled.
    /// </summary>
    public class EditProfileViewModel : RegisterViewModel
    {
        #region Properties
        string formattedDateOfBirth;
        public string FormattedDateOfBirth
        {
            get { return formattedDateOfBirth; }
            set
            {
                if (formattedDateOfBirth == value)
                    return;
                formattedDateOfBirth = value;
                NotifyPropertyChanged(nameof(FormattedDateOfBirth));
            }
        }
        #endregion Properties

        #region Constructor
        public EditProfileViewModel()
        {
            // The registration form's command would pop the page; Update has nothing to run.
            EditProfileCommand = null;
            // The country list loads in the base constructor, on another thread; once it is there
            // the picker shows the member's own country.
            PropertyChangedEventHandler countriesLoaded = null;
            countriesLoaded = (sender, e) =>
            {
                if (e.PropertyName == nameof(ListCountries))
                {
                    PropertyChanged -= countriesLoaded;
                    Device.BeginInvokeOnMainThread(SelectMemberCountry);
                }
            };
            PropertyChanged += countriesLoaded;
            Device.BeginInvokeOnMainThread(SelectMemberCountry);
            _ = Task.Run(async () => await GetProfile());
        }
        #endregion Constructor

        #region Methods
        void SelectMemberCountry()
        {
            var country = ListCountries?.FirstOrDefault(x => x.id.ToString() == SessionHelper.CountryId);
            if (country != null)
            {
                // The list is raised again here on the main thread so that the picker holds it
                // before the choice: taking a new list clears its selection.
                NotifyPropertyChanged(nameof(ListCountries));
                SelectedCountry = country;
                NotifyPropertyChanged(nameof(SelectedCountry));
            }
        }

        async Task GetProfile()
        {
            try
            {
                IsBusy = true;
                ProfileRequest request = new ProfileRequest();
                request.Access_Token = SessionHelper.AccessToken;
                // Same language names as the profile page sends.
                if (SessionHelper.SelectedLanguage.Contains("English"))
                    request.Language = "english";
                else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                    request.Language = "chinese";
                else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                    request.Language = "bahasa";
                else
                    request.Language = "english";
                var res = await HttpRequestHelper<ProfileRequest>.POSTreq(ServiceTypes.getProfile, request);
                var obj = JsonConvert.DeserializeObject<ProfileResponse>(res.ToString());
                if (obj.Success == 1)
                {
                    UserDTO user = obj.User;
                    FirstName.Data = user.first_name;
                    LastName.Data = user.last_name;
                    Telephone.Data = user.contact_no;
                    Email.Data = user.email;
                    Image = user.profileImage;
                    HomeAddress = user.address;
                    // The hidden date picker takes it, and the page's DateSelected handler writes
                    // the day and month text.
                    DateOfBirth = user.dob;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Error " + ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion Methods
    }
}
