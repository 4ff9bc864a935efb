using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using Newtonsoft.Json;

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
            // The country list loads in the base constructor; once it is there the picker shows
            // the member's own country, as the Meeting page does.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ListCountries))
                    SelectMemberCountry();
            };
            SelectMemberCountry();
            _ = Task.Run(async () => await GetProfile());
        }
        #endregion Constructor

        #region Methods
        void SelectMemberCountry()
        {
            var country = ListCountries?.FirstOrDefault(x => x.id.ToString() == SessionHelper.CountryId);
            if (country != null)
                SelectedCountry = country;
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
                    DateOfBirth = user.dob;
                    DateTime date;
                    if (DateTime.TryParse(user.dob, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    {
                        FormattedDateOfBirth = date.ToString("d MMMM", DateCulture());
                    }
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

        /// <summary>
        /// The culture whose month names the page's date handler writes: English, Chinese or
        /// Indonesian (CurrentLocale's ms-MY would give Malay names).
        /// </summary>
        static CultureInfo DateCulture()
        {
            if (SessionHelper.SelectedLanguage.Contains("English"))
                return new CultureInfo("en-GB");
            if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                return new CultureInfo("zh-Hans");
            if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                return new CultureInfo("id-ID");
            return new CultureInfo("en-GB");
        }
        #endregion Methods
    }
}
