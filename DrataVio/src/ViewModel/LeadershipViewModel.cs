/*
 * Loads leadership entries of one type as SapDTO items, exposes them for binding, and lets the
 * user register for a webinar or share the first entry. The constructor stores the type and
 * launches GetLeaderShips on a background task. That method fills ListLeaderships and calls
 * UpdateAttendedButton, which compares the profile email with the webinar's registrants to set
 * IsRegisteredForWebinar. OnWebinarSelected fetches the profile and posts a registrant built from
 * it, signed with ZoomToken. The shared inputs are SessionHelper.AccessToken and
 * SessionHelper.SelectedLanguage.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using System.ComponentModel;
using DrataVio.Utility;
using System.Json;
using DrataVio.View;
using DrataVio.Resources;

namespace DrataVio.ViewModel
{
    public class LeadershipViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Public backing store; assigning it directly bypasses the notification raised by
        /// ListLeaderships.
        /// </summary>
        public ObservableCollection<SapDTO> listLeaderships { get; set; }
        string leadershiptype;
        bool isRegisteredForWebinar;
        public ObservableCollection<SapDTO> ListLeaderships
        {
            get { return listLeaderships; }
            // A change is raised only when a different collection instance is assigned.
            set { if (listLeaderships == value) { return; } listLeaderships = value; NotifyPropertyChanged(nameof(ListLeaderships)); }
        }
        public string Leadershiptype
        {
            get { return leadershiptype; }
            set
            {
                if (leadershiptype == value)
                {
                    return;
                }
                leadershiptype = value;
                NotifyPropertyChanged("Leadershiptype");
            }
        }
        /// <summary>
        /// Becomes true once registration returns a topic or the registrants list holds the user's
        /// email.
        /// </summary>
        public bool IsRegisteredForWebinar
        {
            get { return isRegisteredForWebinar; }
            set
            {
                if (isRegisteredForWebinar == value)
                {
                    return;
                }
                isRegisteredForWebinar = value;
                NotifyPropertyChanged("IsRegisteredForWebinar");
            }
        }
        /// <summary>
        /// Starts loading on a thread-pool task without awaiting it, so ListLeaderships stays null
        /// until GetLeaderShips assigns it.
        /// </summary>
        public LeadershipViewModel(string type)
        {
            Leadershiptype = type;
            Task.Run(async () =>
            {
                await GetLeaderShips();
            });
        }

        /// <summary>
        /// PopAsync is not awaited.
        /// </summary>
        public ICommand GoBackCommand => new Command(() =>
        {
            Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
        });

        /// <summary>
        /// A null parameter throws on ToString and is swallowed; errors inside the unawaited
        /// OpenAsync task escape this catch.
        /// </summary>
        public ICommand OpenLinkCommand => new Command((linkURL) =>
        {
            try
            {
                Xamarin.Essentials.Launcher.OpenAsync(linkURL.ToString());
            }
            catch { }
        });

        /// <summary>
        /// Null or empty links are ignored.
        /// </summary>
        public ICommand OnZoomSelected
        {
            get
            {
                return new Command<string>((webinarLink) =>
                {
                    if (!string.IsNullOrEmpty(webinarLink))
                    {
                        Xamarin.Essentials.Launcher.OpenAsync(webinarLink);
                    }
                });
            }
        }

        /// <summary>
        /// Builds a JWT holding only iss and exp, signed HMAC-SHA256 over the UTF-8 secret bytes.
        /// exp is Unix seconds twenty minutes ahead; for example, 1,700,000,000 now gives
        /// 1,700,001,200. A new token is made for every webinar request.
        /// </summary>
        public static string ZoomToken()
        {
            var token = new System.IdentityModel.Tokens.Jwt.JwtSecurityToken(
                new System.IdentityModel.Tokens.Jwt.JwtHeader(new Microsoft.IdentityModel.Tokens.SigningCredentials(
                    new Microsoft.IdentityModel.Tokens.SymmetricSecurityKey(System.Text.Encoding.UTF8.GetBytes("YOUR_ZOOM_API_SECRET")),
                    Microsoft.IdentityModel.Tokens.SecurityAlgorithms.HmacSha256)),
                new System.IdentityModel.Tokens.Jwt.JwtPayload
                {
                    { "iss", "YOUR_ZOOM_API_KEY" },
                    { "exp", (int)(DateTime.UtcNow.AddMinutes(20) - new DateTime(1970, 1, 1)).TotalSeconds },
                });
            var tokenHandler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
            return tokenHandler.WriteToken(token);
        }

        /// <summary>
        /// Builds a JWT through a SecurityTokenDescriptor with the issuer set to the API key,
        /// expiring 300 seconds after issue, signed HMAC-SHA256 over the ASCII secret bytes.
        /// </summary>
        public string GetBearerToken()
        {
            var handler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
            var issuedAt = DateTime.UtcNow;
            var secret = System.Text.Encoding.ASCII.GetBytes("YOUR_ZOOM_API_SECRET");

            var tokenDescriptor = new Microsoft.IdentityModel.Tokens.SecurityTokenDescriptor
            {
                Issuer = "YOUR_ZOOM_API_KEY",//This is API Key which is making a valid requests  
                Expires = issuedAt.AddSeconds(300),//Token Expiration  
                SigningCredentials = new Microsoft.IdentityModel.Tokens.SigningCredentials(new Microsoft.IdentityModel.Tokens.SymmetricSecurityKey(secret), Microsoft.IdentityModel.Tokens.SecurityAlgorithms.HmacSha256)
            };

            var stoken = handler.CreateToken(tokenDescriptor);
            return handler.WriteToken(stoken);
        }

        /// <summary>
        /// Fetches the profile and, when Success is 1, posts a registrant for the chosen webinar
        /// ID. Exceptions show the meeting-issue alert, and a reply without Topic leaves
        /// IsRegisteredForWebinar as it was.
        /// </summary>
        public ICommand OnWebinarSelected
        {
            get
            {
                return new Command<string>(async (webinarID) =>
                {

                    if (!string.IsNullOrEmpty(webinarID))
                    {
                        try
                        {
                            ProfileRequest request = new ProfileRequest();
                            // The first matching substring wins, so "Chinese (Simplified)" maps to
                            // "chinese". Unmatched languages fall back to "english", and a null
                            // SelectedLanguage throws into the catch.
                            if (SessionHelper.SelectedLanguage.Contains("English"))
                            {
                                request.Language = "english";
                            }
                            else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                            {
                                request.Language = "chinese";
                            }
                            else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                            {
                                request.Language = "bahasa";
                            }
                            else
                            {
                                request.Language = "english";
                            }
                            request.Access_Token = SessionHelper.AccessToken;

                            var responseProDetails = await HttpRequestHelper<ProfileRequest>.POSTreq(ServiceTypes.getProfile, request);
                            ProfileResponse profileResData = JsonConvert.DeserializeObject<ProfileResponse>(responseProDetails.ToString());
                            if (profileResData.Success == 1)
                            {
                                UserDTO user = profileResData.User;

                                // Name, email and address come from the profile; all other
                                // registrant fields are fixed values.
                                ZoomRegistrantRequest registrantRequest = new ZoomRegistrantRequest();
                                registrantRequest.Address = user.address;
                                registrantRequest.City = "Kualalumpur";
                                registrantRequest.Comments = "";
                                registrantRequest.Country = "Malaysia";
                                registrantRequest.CustomQuestions = new List<CustomQuestion>();
                                registrantRequest.Email = user.email;
                                registrantRequest.FirstName = user.first_name;
                                registrantRequest.LastName = user.last_name;
                                registrantRequest.Industry = "";
                                registrantRequest.JobTitle = "";
                                registrantRequest.NoOfEmployees = 1;
                                registrantRequest.Org = "";
                                registrantRequest.Phone = 0;
                                registrantRequest.PurchasingTimeFrame = "";
                                registrantRequest.RoleInPurchaseProcess = "";
                                registrantRequest.State = "Kualalumpur";
                                registrantRequest.Zip = 123456;

                                // The webinar ID is inserted into the relative path as given, and
                                // each call gets a freshly signed ZoomToken.
                                var webRequestZoom = await HttpRequestHelper<ZoomRegistrantRequest>.POSTBearerReq("webinars/" + webinarID + "/registrants", registrantRequest, ZoomToken());

                                ZoomRegistrantResponse zoomRes = JsonConvert.DeserializeObject<ZoomRegistrantResponse>(webRequestZoom.ToString());

                                if (!string.IsNullOrEmpty(zoomRes.Topic))
                                {
                                    IsRegisteredForWebinar = true;
                                }

                            }

                        }
                        catch (Exception)
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.TxtMeetingIssue, "Ok");
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Shares only the first entry: its title as the subject, and title, description and link
        /// separated by blank lines as the body. An empty or not-yet-loaded list throws, and the
        /// catch discards the error.
        /// </summary>
        public ICommand ShareCommand => new Command(async () =>
        {
            try
            {
                await new ShareUtility().ShareText(ListLeaderships.First().Title, ListLeaderships.First().Title + Environment.NewLine + Environment.NewLine
                        + ListLeaderships.First().Description + Environment.NewLine + Environment.NewLine + ListLeaderships.First().Link);

            }
            catch
            {

            }
        });

        /// <summary>
        /// Runs only when the first entry has a Webinar_id; the profile request here carries no
        /// Language. Registration is decided by exact, case-sensitive equality between a
        /// registrant's email and the profile email, which sets the flag to true or false.
        /// </summary>
        async Task UpdateAttendedButton()
        {
            if (ListLeaderships.FirstOrDefault() != null && !string.IsNullOrEmpty(ListLeaderships.First().Webinar_id))
            {
                ProfileRequest request = new ProfileRequest();
                request.Access_Token = SessionHelper.AccessToken;
                var responseProDetails = await HttpRequestHelper<ProfileRequest>.POSTreq(ServiceTypes.getProfile, request);
                ProfileResponse profileResData = JsonConvert.DeserializeObject<ProfileResponse>(responseProDetails.ToString());
                if (profileResData.Success == 1)
                {
                    // A null Registrants list throws and surfaces through the catch in
                    // GetLeaderShips as an alert.
                    var regRes = JsonConvert.DeserializeObject<ZoomRegistrantsResponse>((await HttpRequestHelper<ZoomRegistrantRequest>.GETTBearerReq("webinars/" + ListLeaderships.First().Webinar_id + "/registrants", ZoomToken())).ToString());

                    if (regRes.Registrants.Any(p => p.Email == profileResData.User.email))
                    {
                        IsRegisteredForWebinar = true;
                    }
                    else
                    {
                        IsRegisteredForWebinar = false;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps IsBusy true for the whole load and clears it in finally even on failure. The
        /// language sent is capitalized, unlike the lowercase values used in profile requests.
        /// </summary>
        private async Task GetLeaderShips()
        {
            try
            {
                IsBusy = true;
                LeadershipRequest request = new LeadershipRequest();
                request.Type = Leadershiptype;
                request.Access_Token = SessionHelper.AccessToken;
                if (SessionHelper.SelectedLanguage.Contains("English"))
                {
                    request.Language = "English";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                {
                    request.Language = "Chinese";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                {
                    request.Language = "Bahasa";
                }
                else
                {
                    request.Language = "English";
                }
                var responseRequest = await HttpRequestHelper<LeadershipRequest>.POSTreq(ServiceTypes.leadership, request);
                // The reply is read as SapResponse, whose Leaderships feed the SapDTO collection.
                SapResponse response = JsonConvert.DeserializeObject<SapResponse>(responseRequest.ToString());
                // Success 1 replaces the list and then checks registration; any other value shows
                // the no-records alert and keeps the previous list.
                if (response.Success == 1)
                {
                    ListLeaderships = new ObservableCollection<SapDTO>(response.Leaderships);
                    await UpdateAttendedButton();
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", AppResources.TxtNoRecords, "Ok");

                    });
                }
            }
            catch (Exception ex)
            {
                // Failures, including a null response, are shown as the raw exception message on
                // the main thread.
                Device.BeginInvokeOnMainThread(async () => await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
