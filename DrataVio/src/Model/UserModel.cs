/*
 * Holds user form state: the values entered for credentials, names, telephone, address, birth
 * date, country and image, plus five Xamarin.Forms commands assigned from outside. Credentials and
 * names are BaseViewModel values kept in private auto-properties and exposed through public
 * properties that call NotifyPropertyChanged only when a different value is set. HomeAddress,
 * DateOfBirth and CountryID use plain private fields and notify on every set, even an unchanged
 * one.
 */
namespace DrataVio.Model
{
    public class UserModel : BaseViewModel
    {
        string homeaddress;
        /// <summary>
        /// The date of birth is kept as text, and no format is enforced here.
        /// </summary>
        string dateofbirth;
        /// <summary>
        /// Defaults to 0 before any assignment.
        /// </summary>
        int countryid;
        /// <summary>
        /// The commands are assigned from outside; this class never sets or runs them.
        /// </summary>
        public Xamarin.Forms.Command SignUpCommand { get; set; }
        public Xamarin.Forms.Command LoginCommand { get; set; }
        public Xamarin.Forms.Command ChangePasswordCommand { get; set; }
        public Xamarin.Forms.Command GetUplineNameCommand { get; set; }
        public Xamarin.Forms.Command EditProfileCommand { get; set; }

        /// <summary>
        /// Private auto-properties used as storage, so, unlike the other models, only the notifying
        /// public properties can change these from outside.
        /// </summary>
        private BaseViewModel email { get; set; }
        private BaseViewModel password { get; set; }
        private BaseViewModel newPassword { get; set; }
        private BaseViewModel confirmPassword { get; set; }
        private BaseViewModel telephone { get; set; }
        private BaseViewModel first_name { get; set; }
        private BaseViewModel last_name { get; set; }
        public string HomeAddress
        {
            get { return homeaddress; }
            // No equality check, so every assignment notifies, even with the same text.
            set
            {
                homeaddress = value;
                NotifyPropertyChanged(nameof(HomeAddress));
            }
        }
        public string DateOfBirth
        {
            get { return dateofbirth; }
            set
            {
                dateofbirth = value;
                NotifyPropertyChanged(nameof(DateOfBirth));
            }
        }
        /// <summary>
        /// Private storage for Image, declared as an auto-property rather than a field.
        /// </summary>
        private string image { get; set; }

        public string Image
        {
            get
            {
                return image;
            }
            set
            {
                // An assignment of the same value returns early without notifying.
                if (image == value)
                {
                    return;
                }

                image = value;
                NotifyPropertyChanged(nameof(Image));
            }
        }
        public int CountryID
        {
            get { return countryid; }
            // Notifies even when the id is unchanged, so setting the same id twice raises two
            // notifications.
            set
            {
                countryid = value;
                NotifyPropertyChanged(nameof(CountryID));
            }
        }

        /// <summary>
        /// Telephone is a BaseViewModel, not a string, like the other entered fields.
        /// </summary>
        public BaseViewModel Telephone
        {
            get
            {
                return telephone;
            }
            set
            {
                if (telephone == value)
                {
                    return;
                }

                telephone = value;
                NotifyPropertyChanged(nameof(Telephone));
            }
        }

        public BaseViewModel Email
        {
            get
            {
                return email;
            }
            set
            {
                if (email == value)
                {
                    return;
                }

                email = value;
                NotifyPropertyChanged(nameof(Email));
            }
        }
        public BaseViewModel Password
        {
            get
            {
                return password;
            }
            set
            {
                if (password == value)
                {
                    return;
                }

                password = value;
                NotifyPropertyChanged(nameof(Password));
            }
        }
        //for confirm Passsword
        public BaseViewModel ConfirmPassword
        {
            get
            {
                return confirmPassword;
            }
            set
            {
                if (confirmPassword == value)
                {
                    return;
                }

                confirmPassword = value;
                NotifyPropertyChanged(nameof(ConfirmPassword));
            }
        }
        /// <summary>
        /// NewPassword and ConfirmPassword are stored separately, and nothing here compares them.
        /// </summary>
        public BaseViewModel NewPassword
        {
            get
            {
                return newPassword;
            }
            set
            {
                if (newPassword == value)
                {
                    return;
                }

                newPassword = value;
                NotifyPropertyChanged(nameof(NewPassword));
            }
        }

        /// <summary>
        /// Backed by first_name; the wrapper name drops the underscore, so bindings use FirstName.
        /// </summary>
        public BaseViewModel FirstName
        {
            get
            {
                return first_name;
            }
            set
            {
                if (first_name == value)
                {
                    return;
                }

                first_name = value;
                NotifyPropertyChanged(nameof(FirstName));
            }
        }
        public BaseViewModel LastName
        {
            get
            {
                return last_name;
            }
            set
            {
                if (last_name == value)
                {
                    return;
                }

                last_name = value;
                NotifyPropertyChanged(nameof(LastName));
            }
        }
    }
}
