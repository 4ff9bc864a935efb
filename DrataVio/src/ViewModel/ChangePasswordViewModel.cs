/*
 * Changes the signed-in user's password from three bound text holders, each of which exposes its
 * value through Data. The click handler first checks the new password against its confirmation on
 * the device and only then posts the old and new values with the session token. On success it
 * shows a confirmation and pops the current page. Every other outcome ends in an alert.
 */
using System;
using DrataVio.Model;
using Xamarin.Forms;
using DrataVio.STEntities.Request;
using DrataVio.Helper;
using DrataVio.STEntities.Response;
using Newtonsoft.Json;
using DrataVio.Resources;

namespace DrataVio.ViewModel
{
    public class ChangePasswordViewModel : UserModel
    {
        public ChangePasswordViewModel()
        {
            // The command and all three holders are created here, because the handler reads Data
            // from each of them.
            ChangePasswordCommand = new Command(ChangePasswordClick);
            Password = new BaseViewModel();
            NewPassword = new BaseViewModel();
            ConfirmPassword = new BaseViewModel();
        }

        /// <summary>
        /// The handler is async void because Command takes an Action. It is only reached through
        /// ChangePasswordCommand.
        /// </summary>
        async void ChangePasswordClick(object obj)
        {
            // The new password must be non-empty and exactly equal to the confirmation. The old
            // password is not checked here and is sent as it is.
            if (NewPassword.Data == ConfirmPassword.Data && !string.IsNullOrEmpty(NewPassword.Data) && !string.IsNullOrEmpty(ConfirmPassword.Data))
            {
                try
                {
                    ChangePasswordRequest changePasswordRequest = new ChangePasswordRequest();
                    changePasswordRequest.Access_Token = SessionHelper.AccessToken;
                    changePasswordRequest.NewPassword = NewPassword.Data;
                    changePasswordRequest.OldPassword = Password.Data;
                
                    var response = await HttpRequestHelper<ChangePasswordRequest>.POSTreq(ServiceTypes.password, changePasswordRequest);

                    ChangePasswordResponse res = JsonConvert.DeserializeObject<ChangePasswordResponse>
                        (response.ToString());
                    if (res.Success == 1)
                    {

                        await App.Current.MainPage.DisplayAlert(AppResources.TxtSuccess, AppResources.TxtPasswordUpdate,"Ok");
                        await App.Current.MainPage.Navigation.PopAsync();
                    }
                    else
                    {
                        // Any response whose Success is not 1 shows the old-password message,
                        // whatever the server returned.
                        await App.Current.MainPage.DisplayAlert("",AppResources.TxtOldPasswordDoesnt,"Ok");
                    }
                }
                catch (Exception ex)
                {
                    await App.Current.MainPage.DisplayAlert("", ex.Message, "Ok");
                }
            }
            else
            {
                await App.Current.MainPage.DisplayAlert("", AppResources.TxtOldNewPassword,"Ok");
            }

        }
    }
}
