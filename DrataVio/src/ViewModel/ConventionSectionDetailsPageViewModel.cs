/*
 * Builds the detail model for one meeting and drives everything its page can do with it. The
 * constructor copies the webinar ID and public status from the meeting, then starts a background
 * status request that fills IsAttended. Commands open the meeting link in a popup bound back to
 * this instance, launch the Zoom link, share a text summary, or mark attendance. Marking
 * attendance saves first; when a webinar ID exists it then fetches the user's profile and
 * registers them through a bearer request signed by ZoomToken, and finally logs the action in the
 * background. IsBusy is shared by the background load and the commands, so whichever finishes
 * first clears it.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Net.Http;

using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.PopUp;
using DrataVio.Resources;
using DrataVio.STEntities.Request;
using DrataVio.STEntities.Response;
using DrataVio.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.IO;

namespace DrataVio.ViewModel
{
    /// <summary>
    /// Detail page model for one meeting. It loads attendance status, opens the meeting link in a
    /// popup or the webinar link externally, and marks attendance with optional webinar
    /// registration.
    /// </summary>
    public class ConventionSectionDetailsPageViewModel : BaseViewModel
    {
        #region Private Properties

        /// <summary>
        /// The meeting that every request, link, share text and log entry reads from. It is set in
        /// the constructor and is expected to be non-null whenever a command runs.
        /// </summary>
        MeetingModel _selectedEvent;
        /// <summary>
        /// Set from the server's status reply, or to true after a successful save. A success reply
        /// with status false sets it back to false.
        /// </summary>
        bool _isAttended;
        /// <summary>
        /// This flag and _isPdfViewerVisible pick what the popup shows. SetWebViewContent always
        /// sets them to opposite values.
        /// </summary>
        bool _isWebViewVisible;
        string _webViewSource;
        bool _isPdfViewerVisible;
        Stream _PdfDocumentStream;
        /// <summary>
        /// A non-empty value makes a successful attendance save go on to webinar registration.
        /// </summary>
        string _webinarID;

        #endregion

        #region Public Properties

        public MeetingModel SelectedEvent
        {
            get { return _selectedEvent; }
            set
            {
                // Reference comparison, so assigning the same instance again raises no
                // notification.
                if (_selectedEvent == value)
                    return;
                _selectedEvent = value;
                NotifyPropertyChanged("SelectedEvent");
            }
        }

        public bool IsAttended
        {
            get { return _isAttended; }
            set
            {
                // No equality guard here, so assigning the current value still notifies bindings.
                // The registration path relies on this when it sets true twice.
                _isAttended = value;
                NotifyPropertyChanged("IsAttended");
            }
        }

        public bool IsWebVisible
        {
            get { return _isWebViewVisible; }
            set
            {
                _isWebViewVisible = value;
                NotifyPropertyChanged("IsWebVisible");
            }
        }

        public string WebViewSource
        {
            get { return _webViewSource; }
            set
            {
                _webViewSource = value;
                NotifyPropertyChanged("WebViewSource");
            }
        }

        public bool IsPdfViewerVisible
        {
            get { return _isPdfViewerVisible; }
            set
            {
                _isPdfViewerVisible = value;
                NotifyPropertyChanged("IsPdfViewerVisible");
            }
        }

        public Stream PdfDocumentStream
        {
            get { return _PdfDocumentStream; }
            set
            {
                _PdfDocumentStream = value;
                NotifyPropertyChanged("PdfDocumentStream");
            }
        }

        /// <summary>
        /// Writing this auto-property directly skips change notification. Bindings see updates only
        /// through IsPublic.
        /// </summary>
        public bool isPublic { get; set; }

        public bool IsPublic
        {
            get { return isPublic; }
            set
            {
                // Skips notification when the value is unchanged, unlike the other setters in this
                // class.
                if (isPublic == value)
                    return;

                isPublic = value;

                NotifyPropertyChanged("IsPublic");
            }
        }

        public string WebinarID
        {
            get
            {
                return _webinarID;
            }
            set
            {
                _webinarID = value;
                NotifyPropertyChanged("WebinarID");
            }
        }
        #endregion


        /// <summary>
        /// Builds a new HS256 token per call, signed with the UTF-8 bytes of Secret, with "iss" set
        /// to Key. "exp" is Unix seconds 20 minutes ahead; for example, now = 1,600,000,000 gives
        /// exp = 1,600,001,200.
        /// </summary>
        public static string ZoomToken()
        {
            // Taken in UTC so that the subtraction from the 1970 epoch below gives true Unix
            // seconds.
            DateTime baseDate = DateTime.UtcNow;
            DateTime d = baseDate.AddMinutes(20);
            var Key = "YOUR_ZOOM_API_KEY";
            var Secret = "YOUR_ZOOM_API_SECRET";
            // The subtraction ignores DateTime.Kind. The int cast holds values only up to
            // 2,147,483,647 seconds.
            int timestamp = (int)(d - new DateTime(1970, 1, 1)).TotalSeconds;  
            // The header records HS256, and WriteToken later signs the encoded header and payload
            // with this symmetric key.
            var header = new JwtHeader(new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(Secret)), SecurityAlgorithms.HmacSha256));
            // The payload holds only these two claims: no audience and no issued-at time.
            var payload = new JwtPayload
            {
                {"iss", Key},
                {"exp", timestamp}
            };
            var securityToken = new JwtSecurityToken(header, payload);
            var handler = new JwtSecurityTokenHandler();
            // Returns the compact form: header, payload and signature, each base64url encoded and
            // joined by dots.
            return handler.WriteToken(securityToken);
        }
        /// <summary>
        /// Issuer token valid for 30 seconds. The secret is encoded as ASCII here, unlike the UTF-8
        /// encoding in ZoomToken.
        /// </summary>
        public string GetBearerToken()
        {
            var tokenHandler = new JwtSecurityTokenHandler();
            var Now = DateTime.UtcNow;
            var Secret = "YOUR_ZOOM_API_SECRET";
            var key = Encoding.ASCII.GetBytes(Secret);
            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Issuer = "YOUR_ZOOM_API_KEY",
                Expires = Now.AddSeconds(30),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256)

            };
            // The token is built from the descriptor, so Issuer and Expires become the iss and exp
            // claims.
            var token = tokenHandler.CreateToken(tokenDescriptor);

            return tokenHandler.WriteToken(token);
        }



        #region Constructor

        /// <summary>
        /// eventDTO must be non-null. WebinarID is copied once, so replacing SelectedEvent later
        /// does not refresh it.
        /// </summary>
        public ConventionSectionDetailsPageViewModel(MeetingModel eventDTO)
        {
            // Must be assigned before IsPublic below, which reads SelectedEvent.Status.
            SelectedEvent = eventDTO;
            WebinarID = eventDTO.WebinarID;
            // True only for an exact, case-sensitive "Public" status.
            IsPublic = SelectedEvent.Status == "Public" ? true : false;
            // Attendance status loads in the background; IsAttended stays false until a successful
            // reply.
            Task.Run(async () =>
            {
                // Runs on a thread-pool thread, so the property changes and IsBusy updates inside
                // happen off the UI thread.
                await CheckEventAttendedStatus();
            });
        }

        #endregion

        #region Private Methods

        private async Task CheckEventAttendedStatus()
        {
            try
            {
                IsBusy = true;
                EventAttendeeRequest attendeeRequest =
                    new EventAttendeeRequest();
                attendeeRequest.Access_Token = SessionHelper.AccessToken;
                // The numeric meeting id travels as a string. The save request in
                // OnEventAttendCommand_Clicked uses the same shape.
                attendeeRequest.ID = SelectedEvent.id.ToString();

                var response = await HttpRequestHelper<EventAttendeeRequest>.POSTreq
                    (ServiceTypes.meetingAttendanceStatus, attendeeRequest);

                EventAttendeeResponse res = JsonConvert.DeserializeObject<EventAttendeeResponse>
                    (response.ToString());
                // A non-success reply leaves IsAttended unchanged and shows no alert.
                if (res.Success == 1)
                {
                    IsAttended = res.status;
                }
            }

            catch (Exception ex)
            {
                // Posted to the main thread because this method runs inside Task.Run, and page
                // alerts must run on the UI thread. Only here is the raw exception text shown.
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", ex.Message, "Ok"));
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region Commands 

        public ICommand OnWebViewContentSelected
        {
            get
            {
                // The command parameter is ignored; the link always comes from SelectedEvent. A
                // null or empty link does nothing, and no popup opens.
                return new Command<string>((obj) =>
                {
                    if (!string.IsNullOrEmpty(SelectedEvent.Link))
                    {
                        SetWebViewContent(SelectedEvent.Link);
                    }

                });
            }
        }

        public ICommand OnZoomSelected
        {
            get
            {
                // OpenAsync is not awaited, so the command returns before the link opens.
                return new Command<string>((obj) =>
                {
                    if (!string.IsNullOrEmpty(SelectedEvent.zoom_link))
                    {
                        // The string overload parses the link as a URI, so a malformed link raises
                        // the error inside the unobserved task.
                        Launcher.OpenAsync(SelectedEvent.zoom_link);
                    }

                });
            }
        }

        /// <summary>
        /// Source and visibility flags are set before the popup is pushed, so it binds to this link
        /// rather than a previous PDF. IsBusy clears once the popup is shown, not when it closes.
        /// </summary>
        private async void SetWebViewContent(string source)
        {
            WebViewSource = source;
            IsWebVisible = true;
            IsPdfViewerVisible = false;
            PdfDocumentStream = null;

            // A new popup is created on every tap, so no state is carried over from an earlier
            // one.
            var pdfWebviewpopOut = new PdfWebViewPopUp();
            // The popup binds to this instance, so it reads WebViewSource and the visibility flags
            // set just above.
            pdfWebviewpopOut.BindingContext = this;

            IsBusy = true;

            // The second argument animates the popup as it opens.
            await PopupNavigation.Instance.PushAsync(pdfWebviewpopOut, true);

            IsBusy = false;
        }
        #endregion

        #region Command

        public ICommand ShareCommand => new Command(async () =>
        {
            // The fixed date prefix only gives ParseExact a full date; just the time is kept.
            // Start_Time must be 24-hour HH:mm:ss, or ParseExact throws. For example, 14:30:00
            // becomes 02:30PM.
            await new ShareUtility().ShareText(SelectedEvent.Title,SelectedEvent.Title + Environment.NewLine + SelectedEvent.Meeting_Info + Environment.NewLine + Environment.NewLine + 
                AppResources.TxtDate +": "+ SelectedEvent.EventDate + Environment.NewLine + AppResources.TxtTime +": "+ DateTime.ParseExact("28.9.2015 "+ SelectedEvent.Start_Time, "dd.M.yyyy HH:mm:ss", CultureInfo.InvariantCulture).ToString("hh:mmtt") 
                + Environment.NewLine + SelectedEvent.Link + Environment.NewLine + SelectedEvent.Zoom_Link);
        });

        /// <summary>
        /// Each tap runs the whole save, register and log sequence again; nothing here blocks a
        /// second tap while one is running.
        /// </summary>
        public ICommand EventAttendCommand => new Command(async () =>
        {
           
            // Awaiting keeps exceptions inside OnEventAttendCommand_Clicked, whose catch block
            // turns them into an alert.
            await OnEventAttendCommand_Clicked();

            });
        #endregion

        #region AsyncMethods

        private async Task OnEventAttendCommand_Clicked()
        {
            try
            {
                IsBusy = true;
                EventAttendeeRequest attendeeRequest = new EventAttendeeRequest();
                attendeeRequest.Access_Token = SessionHelper.AccessToken;
                // Same request as the status check; only the endpoint differs.
                attendeeRequest.ID = SelectedEvent.id.ToString();
               
                var response = await HttpRequestHelper<EventAttendeeRequest>.POSTreq
                    (ServiceTypes.saveMeetingAttendee, attendeeRequest);
                
                EventAttendeeResponse res = JsonConvert.DeserializeObject<EventAttendeeResponse>
                    (response.ToString());
                if (res.Success == 1)
                {
                    // Attendance counts as saved here, before webinar registration. A later
                    // registration failure shows an alert but leaves IsAttended true.
                    IsAttended = true;

                    // A null or empty WebinarID skips the profile fetch and registration and goes
                    // straight to the activity log.
                    if (!string.IsNullOrEmpty(WebinarID))
                    {
                        DrataVio.STEntities.Request.ProfileRequest profile = new DrataVio.STEntities.Request.ProfileRequest();
                        profile.Access_Token = SessionHelper.AccessToken;
                        // Unlike BusinessViewModel, this sends lowercase names and falls back to
                        // "english".
                        if (SessionHelper.SelectedLanguage.Contains("English"))
                        {
                            // Matching is ordinal and case-sensitive on the session value. For
                            // example, "Chinese (Simplified)" contains "Chinese" and sends
                            // "chinese".
                            profile.Language = "english";
                        }
                        else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                        {
                            profile.Language = "chinese";
                        }
                        else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                        {
                            profile.Language = "bahasa";
                        }
                        else
                        {
                            profile.Language = "english";
                        }

                        // The profile is fetched only to supply the email, names and address for
                        // the registrant below.
                        var result = await HttpRequestHelper<DrataVio.STEntities.Request.ProfileRequest>
                        .POSTreq(DrataVio.Helper.ServiceTypes.getProfile, profile);

                        DrataVio.STEntities.Response.ProfileResponse Profileres = JsonConvert.DeserializeObject<DrataVio.STEntities.Response.ProfileResponse>
                        (result.ToString());

                        // A failed profile reply skips registration with no alert, and IsAttended
                        // stays true.
                        if (Profileres.Success == 1)
                        {
                            // user is assumed non-null on success. A null user throws on the next
                            // reads and lands in the generic catch block below.
                            DrataVio.DTO.UserDTO user = Profileres.User;

                            // Only address, email and names come from the profile. Location,
                            // phone, zip and the remaining fields are fixed values.
                            DrataVio.STEntities.Request.ZoomRegistrantRequest zoomMeetingRegistrantRequest = new DrataVio.STEntities.Request.ZoomRegistrantRequest();
                            zoomMeetingRegistrantRequest.Address = user.address;
                            zoomMeetingRegistrantRequest.City = "Kualalumpur";
                            zoomMeetingRegistrantRequest.Comments = "";
                            zoomMeetingRegistrantRequest.Country = "Malaysia";
                            zoomMeetingRegistrantRequest.CustomQuestions = new List<DrataVio.STEntities.Request.CustomQuestion>();
                            zoomMeetingRegistrantRequest.Email = user.email;
                            zoomMeetingRegistrantRequest.FirstName = user.first_name;
                            zoomMeetingRegistrantRequest.LastName = user.last_name;
                            zoomMeetingRegistrantRequest.Industry = "";
                            zoomMeetingRegistrantRequest.JobTitle = "";
                            zoomMeetingRegistrantRequest.NoOfEmployees = 1;
                            zoomMeetingRegistrantRequest.Org = "";
                            zoomMeetingRegistrantRequest.Phone = 0;
                            zoomMeetingRegistrantRequest.PurchasingTimeFrame = "";
                            zoomMeetingRegistrantRequest.RoleInPurchaseProcess = "";
                            zoomMeetingRegistrantRequest.State = "Kualalumpur";
                            zoomMeetingRegistrantRequest.Zip = 123456;

                           

                            // WebinarID is placed straight into the path; for example, 987 gives
                            // webinars/987/registrants. ZoomToken issues a fresh token for each
                            // call, valid for 20 minutes.
                            var zoomresult = await HttpRequestHelper<DrataVio.STEntities.Request.ZoomRegistrantRequest>.POSTBearerReq
                          ($"webinars/{WebinarID}/registrants", zoomMeetingRegistrantRequest, ZoomToken());

                            DrataVio.STEntities.Response.ZoomRegistrantResponse zoomMeetingRegistrantResponse =
                            JsonConvert.DeserializeObject<DrataVio.STEntities.Response.ZoomRegistrantResponse>
                            (zoomresult.ToString());

                            // A non-empty Topic in the reply is the only sign that registration
                            // succeeded.
                            if (!string.IsNullOrEmpty(zoomMeetingRegistrantResponse.Topic))
                            {
                                // Already true from the save; this assignment only notifies
                                // bindings again, since that setter has no guard.
                                IsAttended = true;
                            }
                            else
                            {
                                // Alerts are posted to the main thread because UI calls must run
                                // there.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Application.Current.MainPage.DisplayAlert("", AppResources.TxtMeetingIssue, "Ok");
                                });
                            }
                        }
                       

                    }
                    // Fire-and-forget activity log, sent only after a successful save and whether
                    // or not registration worked. Its failures never reach the user.
                    Task.Run(async () =>
                    {
                        try
                        {
                            LogSaveRequest logSaveRequest = new LogSaveRequest();
                            logSaveRequest.Access_Token = SessionHelper.AccessToken;
                            // DateTime.Now uses local time, formatted with the current culture, so
                            // the log text differs between devices.
                            logSaveRequest.Activity = SelectedEvent.Title + " Meeting marked attended at " + DateTime.Now.ToString() + ".";

                            // The reply is not read; only the request being sent matters here.
                            var response1 = await HttpRequestHelper<LogSaveRequest>.POSTreq(ServiceTypes.LogSave, logSaveRequest);
                        }
                        catch (Exception ex1)
                        {
                        }

                    });
                }
               else
                {
                    // The save itself failed, so IsAttended is not changed and no registration or
                    // log request is sent.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert("", AppResources.TxtMeetingIssue, "Ok");
                    });
                }
            }

            catch (Exception)
            {
                // Any exception in the sequence, including registration and deserialization, shows
                // the same generic meeting alert instead of the exception text. IsAttended keeps
                // whatever value it had reached.
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert("", AppResources.TxtMeetingIssue, "Ok"));
            }
            finally
            {
                // Cleared after the save and registration; the background log task may still be
                // running.
                IsBusy = false;
            }
        }
        #endregion
    }
}
