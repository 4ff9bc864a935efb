/*
 * Code-behind for a profile-editing page. It creates an EditProfileViewModel as the binding
 * context and subscribes to three MessagingCenter messages that take focus off the country picker
 * or the date-of-birth picker. When a date is picked, it builds a "day month-name" string in the
 * session's language and writes it to the view model's FormattedDateOfBirth. The date picker is
 * opened indirectly through an entry's Focused handler, and it is unfocused again once the text
 * has been set.
 */
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrataVio.Resources;
using System;
using DrataVio.View;
using DrataVio.Helper;
using DrataVio.Model;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;


namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfile : ContentPage
    {

        /// <summary>
        /// The single view model instance for this page, kept in a field so event handlers write
        /// FormattedDateOfBirth to the same object the XAML bindings read from.
        /// </summary>
        EditProfileViewModel _context;

        /// <summary>
        /// Builds the page, wires the view model and registers message handlers; each handler
        /// reaches controls through the named fields that InitializeComponent assigns.
        /// </summary>
        public EditProfile()
        {
            // Loads the XAML and assigns the named controls, such as CountryPicker and
            // registerDOB, that the handlers below use.
            InitializeComponent();
            _context = new EditProfileViewModel();
            // Bindings in the XAML resolve against this instance, so values the handlers set on
            // _context reach the UI through those bindings.
            BindingContext = _context;
            // Subscribing with TSender as object means only messages sent with object as the
            // sender type parameter reach this handler, and this page is registered as the
            // subscriber.
            MessagingCenter.Subscribe<object>(this, "OkEdit_Clicked", (sender) => {
                CountryPicker.Unfocus();
            });
            // OK and Cancel are handled identically: in both cases the country picker loses focus,
            // closing its selection UI.
            MessagingCenter.Subscribe<object>(this, "CancelEdit_Clicked", (sender) => {
                CountryPicker.Unfocus();
            });
            // A register action takes focus off the date picker so its dialog does not stay open.
            MessagingCenter.Subscribe<object>(this, "RegisterClicked", (sender) => {
                registerDOB.Unfocus();
            });
        }

        /// <summary>
        /// Passes focus from the entry to the DatePicker, whose Focus call opens its date dialog,
        /// so the entry acts as a tappable display for the date.
        /// </summary>
        private void registerDOBEntry_Focused(object sender, FocusEventArgs e)
        {
            registerDOB.Focus();
        }

        /// <summary>
        /// Turns the picked date into the day number, a space and a localized month name, for
        /// example the 5th of March gives "5 March" in English, "5 Maret" in Bahasa and "5 三月" in
        /// Chinese. The day is not zero-padded, and the year is dropped. The branches test
        /// SelectedLanguage with Contains in order English, Chinese, Bahasa, so SelectedLanguage
        /// must be non-null, and a value containing more than one of these words takes the first
        /// match.
        /// </summary>
        private void registerDOB_DateSelected(object sender, DateChangedEventArgs e)

        {
            if (SessionHelper.SelectedLanguage.Contains("English"))
            {
                // DateTime.Month is always 1 to 12, so exactly one case assigns the text and
                // FormattedDateOfBirth is always updated.
                switch (registerDOB.Date.Month)
                {
                    case 1:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " January";
                        break;
                    case 2:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " February";
                        break;
                    case 3:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " March";
                        break;
                    case 4:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " April";
                        break;
                    case 5:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " May";
                        break;
                    case 6:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " June";
                        break;
                    case 7:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " July";
                        break;
                    case 8:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " August";
                        break;
                    case 9:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " September";
                        break;
                    case 10:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " October";
                        break;
                    case 11:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " November";
                        break;
                    case 12:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " December";
                        break;
                }
            }
            else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
            {
                // Same mapping as the English branch, with the month written as a Chinese numeral
                // followed by the month character; 11 and 12 use two numeral characters.
                switch (registerDOB.Date.Month)
                {
                    case 1:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 一月";
                        break;
                    case 2:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 二月";
                        break;
                    case 3:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 三月";
                        break;
                    case 4:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 四月";
                        break;
                    case 5:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 五月";
                        break;
                    case 6:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 六月";
                        break;
                    case 7:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 七月";
                        break;
                    case 8:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 八月";
                        break;
                    case 9:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 九月";
                        break;
                    case 10:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 十月";
                        break;
                    case 11:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 十一月";
                        break;
                    case 12:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " 十二月";
                        break;
                }
            }
            else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
            {
                // Bahasa month names; April, September and November have the same spelling as in
                // English, while the other months differ.
                switch (registerDOB.Date.Month)
                {
                    case 1:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " Januari";
                        break;
                    case 2:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " Februari";
                        break;
                    case 3:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " Maret";
                        break;
                    case 4:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " April";
                        break;
                    case 5:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " Mei";
                        break;
                    case 6:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " Juni";
                        break;
                    case 7:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " Juli";
                        break;
                    case 8:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " Agustus";
                        break;
                    case 9:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " September";
                        break;
                    case 10:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " Oktober";
                        break;
                    case 11:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " November";
                        break;
                    case 12:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " Desember";
                        break;
                }
            }
            else
            {
                // Any language not matched above falls back to the English month names, so this
                // switch gives the same results as the first branch.
                switch (registerDOB.Date.Month)
                {
                    case 1:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " January";
                        break;
                    case 2:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " February";
                        break;
                    case 3:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " March";
                        break;
                    case 4:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " April";
                        break;
                    case 5:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " May";
                        break;
                    case 6:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " June";
                        break;
                    case 7:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " July";
                        break;
                    case 8:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " August";
                        break;
                    case 9:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " September";
                        break;
                    case 10:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " October";
                        break;
                    case 11:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " November";
                        break;
                    case 12:
                        _context.FormattedDateOfBirth = registerDOB.Date.Day.ToString() + " December";
                        break;
                }
            }


            // Runs after the text has been set in every branch, closing the picker once a date has
            // been chosen.
            registerDOB.Unfocus();
        }
    }
}
