// Account and session tasks through the pages: log in, register, forgot and change password, log out
// and the app language, as the seeded member 1001 (member@example.com, Malaysia, level SAP).
using System.Linq;
using DrataVio.Controls;
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.Resources;
using DrataVio.View;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xunit;
using static DrataVio.Tests.AppHost;

namespace DrataVio.Tests
{
    /// <summary>
    /// Drives the app's account pages through an AppHost and reads the results from the page tree,
    /// the Log lines and SessionHelper. Small helpers find a control by its placeholder or visible
    /// text and fire the tap, click or command a user would. OpenProfile and OpenRegister bring a
    /// test to a loaded, idle page before it acts. Each test owns one AppHost in a using block and
    /// waits with RunUntil rather than asserting right after an action, because loads and alerts
    /// complete on later turns of the app's loop. Tests that call ServerGone or reassign
    /// GlobalData.serviceURL change that setting for the rest of that test.
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// Single throws when no entry, or more than one, carries this placeholder, so a repeated
        /// placeholder fails the test instead of filling the wrong field.
        /// </summary>
        static CustomEntry Entry(Page page, string placeholder) => All<CustomEntry>(page).Single(e => e.Placeholder == placeholder);

        /// <summary>
        /// Casts the label's first gesture recognizer to TapGestureRecognizer and fires it; a label
        /// whose first recognizer is of another type throws InvalidCastException.
        /// </summary>
        static void Tap(Page page, string label) => ((TapGestureRecognizer)All<Label>(page).Single(l => l.Text == label).GestureRecognizers[0]).SendTapped(null);

        /// <summary>
        /// Raises the click through IButtonController, the path a real press takes, rather than
        /// executing the button's command directly.
        /// </summary>
        static void Click(Page page, string text) => ((IButtonController)All<Button>(page).Single(b => b.Text == text)).SendClicked();

        /// <summary>
        /// Every alert the app shows is logged with the "[alert]" prefix, so true here means no
        /// alert at all since this AppHost started, not just since the last step.
        /// </summary>
        static bool NoAlert(AppHost app) => !app.Log.Any(l => l.StartsWith("[alert]"));

        /// <summary>
        /// Taken before and after a step, the difference shows that exactly one new alert appeared,
        /// for failures whose message text the test does not pin.
        /// </summary>
        static int Alerts(AppHost app) => app.Log.Count(l => l.StartsWith("[alert]"));

        /// <summary>Runs until an alert with this message has been shown.</summary>
        static void Alert(AppHost app, string message) => app.RunUntil(() => app.Log.Any(l => l.StartsWith("[alert]") && l.Contains(" | " + message + " | ")));

        /// <summary>Logs in, taps the Dashboard's Profile tile and waits for the member's profile.</summary>
        static Profile OpenProfile(AppHost app)
        {
            // The Profile tile is opened on the Dashboard that LogIn returns.
            app.OpenTile(app.LogIn(), AppResources.TxtProfile);
            var profile = app.WaitFor<Profile>();
            var vm = (ProfileViewModel)profile.BindingContext;
            // Waits for a loaded profile and a cleared IsBusy, so the caller's first click lands
            // on a filled, idle page.
            app.RunUntil(() => vm.Profile != null && !vm.IsBusy);
            return profile;
        }

        /// <summary>
        /// The logout button sits in the navigation title view, not in the page body, and is told
        /// apart from other image buttons only by its image file name.
        /// </summary>
        static ImageButton LogoutButton(Page profile) =>
            All<ImageButton>(NavigationPage.GetTitleView(profile)).Single(b => b.Source is FileImageSource f && f.File == "iconLogout");

        static string[] FeedTitles(AppHost app, Dashboard dashboard)
        {
            var feeds = ((DashboardViewModel)dashboard.BindingContext).feedCollection;
            // With ?. a null list gives a null comparison, which is false, so the wait covers both
            // a list not yet set and an empty one.
            app.RunUntil(() => feeds.ListFeeds?.Count > 0);
            return feeds.ListFeeds.Select(f => f.title).ToArray();
        }

        /// <summary>Opens Sign up on the Login page and fills the form: country, fields and referral code.</summary>
        static DrataVio.Register OpenRegister(AppHost app, string email, string confirm)
        {
            // Sign up is a tappable label on the Login page, not a button.
            Tap(app.WaitFor<Login>(), AppResources.TxtSignUp);
            var page = app.WaitFor<DrataVio.Register>();
            var vm = (RegisterViewModel)page.BindingContext;
            var country = All<Picker>(page).Single();
            // The countries arrive after the page opens, so selection waits for ItemsSource and
            // for the view model to go idle.
            app.RunUntil(() => country.ItemsSource != null && !vm.IsBusy);
            // Choosing Malaysia here is what the register test later sees in the flag image and in
            // the new member's CountryId.
            country.SelectedItem = country.ItemsSource.Cast<CountryDTO>().Single(c => c.name == "Malaysia");
            // The confirm value comes from the caller, so a test can make it differ from the
            // password set in the same pass.
            foreach (var (field, text) in new[] { (AppResources.TxtFirstName, "Siti"), (AppResources.TxtLastName, "Aminah"),
                (AppResources.TxtTel, "198765432"), (AppResources.TxtEmail, email), (AppResources.TxtHomeAddress, "1 Jalan Baru"),
                (AppResources.TxtPassword, "Siti12345"), (AppResources.TxtConfPassword, confirm), (AppResources.txtReferral, "1001") })
                Entry(page, field).Text = text;
            // Pressing return on the referral field starts the upline lookup; the wait needs the
            // upline name filled for code 1001 and the view model idle, so the form is complete
            // before any test clicks Register.
            Entry(page, AppResources.txtReferral).ReturnCommand.Execute(null);
            app.RunUntil(() => Entry(page, AppResources.TxtUplineName).Text == "Mei Ling Tan" && !vm.IsBusy);
            return page;
        }

        [Fact]
        public void LogInOpensTheDashboardAndKeepsTheSession()
        {
            using (var app = new AppHost())
            {
                app.LogIn();

                Assert.False(string.IsNullOrEmpty(SessionHelper.AccessToken));
                // Compared as one array, so a failure shows all three session values at once.
                Assert.Equal(new[] { "1001", "5", "SAP" }, new[] { SessionHelper.UserId, SessionHelper.CountryId, SessionHelper.Levels });
            }
        }

        [Fact]
        public void LogInShowsFieldErrorsAndTheFailureAlert()
        {
            using (var app = new AppHost())
            {
                // An empty email with a valid password puts the error on the same CustomEntry
                // instance that the next check reads again.
                var login = app.TypeLogin("", "Member123");
                var email = login.FindByName<CustomEntry>("EmailEntry");
                Assert.True(email.IsBorderErrorVisible);
                Assert.Equal("Email is required", email.ErrorText);
                // An address without "@" fails the format check, and neither field error raises an
                // alert.
                app.TypeLogin("member.galrivio.test", "Member123");
                Assert.Equal("Email format is not valid", email.ErrorText);
                Assert.True(NoAlert(app));

                // Only the first letter of the password differs in case; the page stays and the
                // token is left as an empty string, not null.
                app.TypeLogin("member@example.com", "member123");
                Alert(app, AppResources.TxtLoginFailed);
                Assert.Same(login, app.CurrentPage);
                Assert.Equal("", SessionHelper.AccessToken);

                // A server slow to answer does not hold the screen while the login waits.
                using (var silent = new SilentServer())
                {
                    // The URL is not put back afterwards; nothing later in this test calls the
                    // server.
                    GlobalData.serviceURL = silent.Address;
                    app.TypeLogin("member@example.com", "Member123");
                    // The main thread is checked while the request is still unanswered, then the
                    // test waits for IsBusy to clear before the silent server is disposed.
                    Assert.True(silent.MainThreadFree(app));
                    app.RunUntil(() => !((LoginViewModel)login.BindingContext).IsBusy);
                }
            }
        }

        [Fact]
        public void RegisterAddsAMemberWhoCanThenLogIn()
        {
            using (var app = new AppHost())
            {
                // A plus sign before the @ and a four-letter ending are a valid address, here and at login.
                var page = OpenRegister(app, "siti.aminah+galri@example.info", "Siti12345");
                var vm = (RegisterViewModel)page.BindingContext;
                // The flag image follows from the Malaysia choice made in OpenRegister.
                Assert.Equal("https://cdn.memberportal.example/flags/my.png", vm.SelectedImage);
                var photo = All<ImageButton>(page).Single();
                // The photo sheet dismissed without a choice picks nothing and frees the form.
                var dismiss = new object();
                // A null result to the action sheet, sent through MessagingCenter, stands for a
                // dismissal; the dismiss object only serves as the key for Unsubscribe.
                MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.ActionSheetArguments>(dismiss, Page.ActionSheetSignalName, (sender, sheet) => sheet.SetResult(null));
                photo.Command.Execute(null);
                app.RunUntil(() => !vm.IsBusy);
                // Unsubscribing here keeps this handler from answering the sheets opened in the
                // loop below, which app.Answer supplies instead.
                MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.ActionSheetArguments>(dismiss, Page.ActionSheetSignalName);
                Assert.DoesNotContain(app.Log, l => l.StartsWith("[pick photo]") || l.StartsWith("[capture photo]"));
                // Image is reset on each pass so the wait sees a new picture rather than the
                // previous one, and each source must leave its own log prefix.
                foreach (var (source, line) in new[] { ("Camera", "[capture photo]"), ("Gallery", "[pick photo]") })
                {
                    vm.Image = null;
                    app.Answer(source);
                    photo.Command.Execute(null);
                    app.RunUntil(() => vm.Image != null && !vm.IsBusy);
                    Assert.Contains(app.Log, l => l.StartsWith(line));
                    // The picked picture reaches the view model as text that starts with this
                    // fixed prefix, and the button gets a Source of its own.
                    Assert.StartsWith("iVBORw0KGgo", vm.Image);
                    Assert.NotNull(photo.Source);
                }
                // Tapping the agreement label opens the privacy policy outside the app, which
                // shows up as an "[open]" log line.
                Tap(page, AppResources.TxtAgree);
                app.RunUntil(() => app.Log.Contains("[open] https://app.example/privacy-policy/"));

                var register = All<Button>(page).Single(b => b.Text == AppResources.TxtRegister);
                // Register stays disabled until the single check box is ticked.
                Assert.False(register.IsEnabled);
                All<CheckBox>(page).Single().IsChecked = true;
                Assert.True(register.IsEnabled);
                ((IButtonController)register).SendClicked();

                Alert(app, AppResources.TxtRegisterSuccess);
                // Logging in with the new address and password shows the account now exists, and
                // CountryId "5" comes from the country picked in OpenRegister.
                app.LogIn("siti.aminah+galri@example.info", "Siti12345");
                Assert.Equal("5", SessionHelper.CountryId);
            }
        }

        [Fact]
        public void RegisterRefusesAMismatchAnUnknownReferralAndATakenEmail()
        {
            using (var app = new AppHost())
            {
                // A taken email plus a confirm value one character short means the mismatch is
                // caught on the page first, with no alert and no server call.
                var page = OpenRegister(app, "member@example.com", "Siti1234");
                All<CheckBox>(page).Single().IsChecked = true;
                Click(page, AppResources.TxtRegister);
                var confirm = Entry(page, AppResources.TxtConfPassword);
                Assert.True(confirm.IsBorderErrorVisible);
                Assert.Equal("Confirm Password and Password didn't matched.", confirm.ErrorText);
                Assert.True(NoAlert(app));

                var referral = Entry(page, AppResources.txtReferral);
                // Code 999 matches no upline, so the lookup run on return alerts instead of
                // filling the name.
                referral.Text = "999";
                referral.ReturnCommand.Execute(null);
                Alert(app, AppResources.TxtUplineDoesntExists);

                referral.Text = "1001";
                confirm.Text = "Siti12345";
                Click(page, AppResources.TxtRegister);
                // With the passwords matching and the referral valid again, the server's own
                // message about the taken email is shown and the form stays open.
                Alert(app, "email already registered");
                Assert.Same(page, app.CurrentPage);

                // With the server out of reach the form says why and stays.
                int alerts = Alerts(app);
                // ServerGone is not undone; this is the test's last use of the server.
                ServerGone();
                Click(page, AppResources.TxtRegister);
                // The failure text is not pinned, so the test waits for exactly one new alert and
                // a cleared IsBusy.
                app.RunUntil(() => Alerts(app) == alerts + 1 && !((RegisterViewModel)page.BindingContext).IsBusy);
                Assert.Same(page, app.CurrentPage);
            }
        }

        [Fact]
        public void ForgotPasswordSendsTheMailOrShowsWhyNot()
        {
            using (var app = new AppHost())
            {
                var login = app.WaitFor<Login>();
                // Forgot password is also a tappable label on Login.
                Tap(login, AppResources.TxtForgetPassword);
                var page = app.WaitFor<ForgotPasswordPage>();
                var email = page.FindByName<CustomEntry>("EmailEntry");
                // A domain without a dot fails the format check on the page before any request.
                email.Text = "member@galrivio";
                Click(page, AppResources.TxtSubmit);
                Assert.True(email.IsBorderErrorVisible);
                Assert.Equal("Email format is not valid", email.ErrorText);

                email.Text = "nobody@example.info";
                Click(page, AppResources.TxtSubmit);
                // An address the server does not know gets the server's message as the alert.
                Alert(app, "email not found");

                email.Text = "member@example.com";
                Click(page, AppResources.TxtSubmit);
                Alert(app, AppResources.TxtCheckEmail);
                // After the success alert the app goes back to the same Login instance it started
                // from, and the reset mail is written to the log.
                app.RunUntil(() => app.CurrentPage == login);
                Assert.Contains("[mail] to member@example.com: password reset instructions", app.Log);
            }
        }

        [Fact]
        public void ChangePasswordChecksBothPasswordsAndTheNewOneLogsIn()
        {
            using (var app = new AppHost())
            {
                var profile = OpenProfile(app);
                Click(profile, AppResources.TxtChangePassword);
                var page = app.WaitFor<ChangePassword>();
                Entry(page, AppResources.TxtOldPassword).Text = "Member123";
                Entry(page, AppResources.TxtNewPassword).Text = "Fresh4567";
                // The confirm value is one character short of the new password, so the mismatch
                // alert comes first.
                Entry(page, AppResources.TxtConfirmPassword).Text = "Fresh456";
                Click(page, AppResources.TxtChangePassword);
                Alert(app, AppResources.TxtOldNewPassword);

                // A wrong old password with matching new ones gives the old-password alert, so
                // both checks are seen on their own.
                Entry(page, AppResources.TxtOldPassword).Text = "Member124";
                Entry(page, AppResources.TxtConfirmPassword).Text = "Fresh4567";
                Click(page, AppResources.TxtChangePassword);
                Alert(app, AppResources.TxtOldPasswordDoesnt);

                Entry(page, AppResources.TxtOldPassword).Text = "Member123";
                // The URL is saved before ServerGone so the next attempt can reach the server
                // again.
                string server = GlobalData.serviceURL;
                int alerts = Alerts(app);
                ServerGone();
                Click(page, AppResources.TxtChangePassword);
                app.RunUntil(() => Alerts(app) == alerts + 1);
                Assert.Same(page, app.CurrentPage);

                GlobalData.serviceURL = server;
                Click(page, AppResources.TxtChangePassword);
                Alert(app, AppResources.TxtPasswordUpdate);
                // Success returns to the same Profile instance that opened the page.
                app.RunUntil(() => app.CurrentPage == profile);

                // The answer is queued before the tap so the logout prompt is accepted; logging in
                // with the new password then proves the change was stored.
                app.Answer(true);
                LogoutButton(profile).Command.Execute(null);
                app.LogIn("member@example.com", "Fresh4567");
            }
        }

        [Fact]
        public void LogOutAsksFirstThenClearsTheSession()
        {
            using (var app = new AppHost())
            {
                var profile = OpenProfile(app);
                // Declining the prompt, logged with the txtLogout text, leaves the page and the
                // token as they were.
                app.Answer(false);
                LogoutButton(profile).Command.Execute(null);
                Alert(app, AppResources.txtLogout);
                Assert.Same(profile, app.CurrentPage);
                Assert.NotEqual("", SessionHelper.AccessToken);

                app.Answer(true);
                LogoutButton(profile).Command.Execute(null);
                app.WaitFor<Login>();
                // Logout leaves both the token and the user id as empty strings, not null.
                Assert.Equal("", SessionHelper.AccessToken);
                Assert.Equal("", SessionHelper.UserId);
            }
        }

        [Fact]
        public void LanguageFromTheLoginPopupRebuildsTheLoginAndGoesWithRequests()
        {
            using (var app = new AppHost())
            {
                var login = app.WaitFor<Login>();
                // Change language shows a popup grid on the same page rather than opening a new
                // one.
                Tap(login, AppResources.TxtChangeLanguage);
                Assert.True(login.FindByName<Grid>("LanguagePopUp").IsVisible);
                var picker = login.FindByName<Picker>("LanguagePicker");
                picker.SelectedItem = picker.ItemsSource.Cast<Languages>().Single(l => l.Name == "Chinese");
                var ok = login.FindByName<Button>("LanguageOkButton");
                // OK runs the button's command with its own parameter, as a press would.
                ok.Command.Execute(ok.CommandParameter);

                // WaitFor is called again because the Login page is rebuilt after the language
                // changes.
                Assert.Contains(All<Label>(app.WaitFor<Login>()), l => l.Text == "欢迎");
                Assert.Equal("Chinese", SessionHelper.SelectedLanguage);
                // The feed titles come from the server in the chosen language, which shows the
                // language goes with the feed request.
                Assert.Contains("全新TR90入门套装", FeedTitles(app, app.LogIn()));
            }
        }

        [Fact]
        public void LanguageFromTheProfilePickerRebuildsTheDashboardAndGoesWithRequests()
        {
            using (var app = new AppHost())
            {
                var profile = OpenProfile(app);
                Click(profile, AppResources.TxtChangeLanguage);
                var picker = All<Picker>(profile).Single();
                picker.SelectedItem = picker.ItemsSource.Cast<Languages>().Single(l => l.Name == "Bahasa Indonesia");
                // The profile picker's OK arrives as the "Ok_Clicked" message, so the test sends
                // it itself, with the picker as sender.
                MessagingCenter.Send<object>(picker, "Ok_Clicked");

                var dashboard = app.WaitFor<Dashboard>();
                // The picker entry "Bahasa Indonesia" is stored in the session as "Bahasa".
                Assert.Equal("Bahasa", SessionHelper.SelectedLanguage);
                // The rebuilt Dashboard's tile titles are in the new language.
                Assert.Contains(((DashboardViewModel)dashboard.BindingContext).DashboardList, t => t.Title == "Profil");
                Assert.Contains("Paket pemula TR90 baru", FeedTitles(app, dashboard));
            }
        }
    }
}
