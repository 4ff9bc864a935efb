/*
 * Drives the forgot-password page. NextCommand validates the entered email, posts it to the reset
 * endpoint and reports the result. A success reply shows a check-your-email message and then pops
 * back to the previous page. A reply with Success 0 shows the server's message, and an exception
 * shows its own message. Validation writes its result onto the Email holder and BorderColor, which
 * the view can bind to show the error.
 */
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.Resources;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using Newtonsoft.Json;
using Plugin.Settings;
using System;
using System.Json;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    public class ForgotPasswordPageViewModel: BaseViewModel
    {

        //Forgot password
        #region ForgotPasswordPageViewModelProperties

        BaseViewModel _email;
        /// <summary>
        /// The holder carries the typed text in Data plus an error flag and message. The setter
        /// raises a change only when a new holder instance is assigned.
        /// </summary>
        public BaseViewModel Email
        {
            get { return _email; }
            set
            {
                if (_email == value)
                    return;
                _email = value;
                NotifyPropertyChanged("Email");
            }
        }
        #endregion ForgotPasswordPageViewModelProperties

        // Default Constructor
        public ForgotPasswordPageViewModel()
        {
            //Set To Empty string on Load
            Email = new BaseViewModel();            
        }     

 
        /// <summary>
        /// Submit EmailCommand Event
        /// </summary>
        public ICommand NextCommand =>
           new Command(async () =>
               {
                   // The request is sent only when validation counts zero failures. Otherwise the
                   // error state that CheckValidation set stays on screen and nothing else
                   // happens.
                   if (CheckValidation() == 0)
                   {
                       try
                       {
                           // Submit Email
                           ForgotPasswordRequest forgotPassword = new ForgotPasswordRequest();
                           forgotPassword.email = Email.Data;
                           // Forgot Password Request
                           var result = await HttpRequestHelper<ForgotPasswordRequest>.POSTreq(ServiceTypes.forgotPassword, forgotPassword);
                           BaseEntityResponse response = JsonConvert.DeserializeObject<BaseEntityResponse>(result.ToString());

                           // A Success value other than 1 or 0 gives no alert and no navigation.
                           if (response.Success == 1)
                           {
                               Device.BeginInvokeOnMainThread(async () =>
                               {
                                   // The alert is awaited before PopAsync, so the page closes only
                                   // after the user dismisses the message.
                                   await Application.Current.MainPage.DisplayAlert("", AppResources.TxtCheckEmail, "OK");
                                   // Navigate Back
                                   await navigation.PopAsync();
                               });
                           }
                           else if (response.Success == 0)
                           {
                               Device.BeginInvokeOnMainThread(async () =>
                               {
                                   await Application.Current.MainPage.DisplayAlert("", response.Message, "OK");
                               });
                           }
                       }
                       catch (Exception ex)
                       {
                           await Application.Current.MainPage.DisplayAlert("", ex.Message, "OK");
                       }
                   }


               });

        /// <summary>
        /// Check Validation
        /// </summary>
        /// <returns></returns>
        public int CheckValidation()
        {
            // The flag and message are set in two stages. The empty check runs first, and the
            // format check overwrites both only when text is present, so one reason is reported at
            // a time.
            int IsNotValidCount = 0;
            Email.NotValidMessageError = "Email is required";
            Email.IsNotValid = String.IsNullOrEmpty(Email.Data);
            // The pattern needs word characters on both sides of the at sign. It must end with a
            // dot followed by two or more word characters, so text with no dotted part after the
            // at sign fails.
            Regex email = new Regex(@"^\w+([\.+-]?\w+)*@\w+([\.-]?\w+)*(\.\w{2,})+$");

            if (!Email.IsNotValid)
            {
                Email.NotValidMessageError = "Email format is not valid";
                Email.IsNotValid = !email.IsMatch(Email.Data);
            }

            // The border turns red on failure and goes back to its plain colour on a later success.
            BorderColor = "Default";
            if (Email.IsNotValid)
            {
                IsNotValidCount++;
                BorderColor = "Red";
            }

            // Returns either 0 or 1, since only the email field is checked.
            return IsNotValidCount;
        }


    }
}
