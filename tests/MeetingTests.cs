// The Meetings tile (calendar, upcoming list, filters, day tap, share) and a meeting's details
// page (attendance, webinar registration, activity log, link popup, Zoom link), driven through the pages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.Resources;
using DrataVio.STEntities.Response;
using DrataVio.View;
using DrataVio.ViewModel;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Plugin.Calendar.Controls;
using Xamarin.Plugin.Calendar.Models;
using Xunit;
using FormsView = Xamarin.Forms.View;
using static DrataVio.Tests.AppHost;

namespace DrataVio.Tests
{
    /// <summary>
    /// Each test starts its own AppHost, logs in and opens the Meetings tile. It then drives the
    /// pages by running commands and gesture recognizers directly instead of rendering them, and
    /// uses RunUntil to wait for the view models' background loads.
    /// </summary>
    public class MeetingTests
    {
        /// <summary>
        /// Dates are relative to today at midnight, so they match the keys of calendar.Events; for
        /// example, Day(9) is the day nine days from now.
        /// </summary>
        static DateTime Day(int offset) => DateTime.Today.AddDays(offset);

        /// <summary>
        /// Takes the first view, in the order All yields, that carries a TapGestureRecognizer. If
        /// that recognizer has a bound command, the command runs with its parameter; otherwise
        /// Tapped is raised for the view. This covers both kinds of handler.
        /// </summary>
        static void Tap(Element element)
        {
            var view = All(element).OfType<FormsView>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().First();
            if (tap.Command != null)
                tap.Command.Execute(tap.CommandParameter);
            else
                tap.SendTapped(view);
        }

        static void Idle(AppHost app, int milliseconds)
        {
            // The condition never holds, so RunUntil always ends by timeout, and that timeout is
            // swallowed. The app's loop keeps running for the given time, which lets a test check
            // that nothing changed afterwards.
            try { app.RunUntil(() => false, TimeSpan.FromMilliseconds(milliseconds)); } catch (TimeoutException) { }
        }

        /// <summary>Waits as a user does while the page loads: greyed out, it takes no taps; loads overlap, so it must stay ready a while.</summary>
        static void Settle(AppHost app, Page page)
        {
            // The check restarts the one-second span whenever the page's first ScrollView is
            // disabled. If loads disable it at 0.2 s and again at 0.9 s, the wait ends only after
            // about 1.9 s.
            var ready = DateTime.UtcNow;
            app.RunUntil(() =>
            {
                if (!All(page).OfType<ScrollView>().First().IsEnabled)
                    ready = DateTime.UtcNow;
                return DateTime.UtcNow - ready > TimeSpan.FromSeconds(1);
            });
        }

        /// <summary>Logs the seed member in through the Login page and taps the Meetings tile.</summary>
        static Meeting OpenMeetings(AppHost app)
        {
            // LogIn runs before OpenTile, so the tile is tapped on the Dashboard that the login
            // produced.
            app.OpenTile(app.LogIn(), AppResources.TxtMeetings);
            var page = app.WaitFor<Meeting>();
            // Loaded once it shows the meetings and has the server's countries.
            app.RunUntil(() => Titles(page) != "" && ((MeetingViewModel)page.BindingContext).ListCountries != null);
            // Waiting for the first list is not enough, because other loads may still disable the
            // page afterwards.
            Settle(app, page);
            return page;
        }

        static void Pick(Picker picker, Func<object, bool> item, string message)
        {
            // First throws if no item matches, so a country or access type missing from the seed
            // data fails the test here. The named message is then sent with the picker as sender.
            // Setting SelectedItem alone does not apply the filter in these tests.
            picker.SelectedItem = picker.ItemsSource.Cast<object>().First(item);
            MessagingCenter.Send<object>(picker, message);
        }

        /// <summary>
        /// A null ItemsSource becomes an empty array, so Titles returns "" before the first load.
        /// OpenMeetings waits until that is no longer the case.
        /// </summary>
        static IEnumerable<MeetingModel> Listed(Meeting page) => (IEnumerable<MeetingModel>)page.FindByName<CollectionView>("MeetingsView").ItemsSource ?? new MeetingModel[0];

        static string Titles(Meeting page)
        {
            // The view model fills the list from a background thread; a list read meanwhile is not the answer yet.
            try { return string.Join(", ", Listed(page).Select(m => m.Title)); } catch (Exception) { return "?"; }
        }

        /// <summary>The list row of a meeting, as the list's template draws it.</summary>
        static FormsView Row(Meeting page, string title)
        {
            var list = page.FindByName<CollectionView>("MeetingsView");
            // The row is built from the list's own template, the same way the list would build it,
            // and no rendering is needed.
            var row = (FormsView)list.ItemTemplate.CreateContent();
            // With Parent set, lookups that climb the element tree reach the list and the page, as
            // they would for a real row.
            row.Parent = list;
            // First throws if the title is not currently listed.
            row.BindingContext = Listed(page).First(m => m.Title == title);
            return row;
        }

        static Meeting OpenCountryMeetings(AppHost app, string country, string titles)
        {
            var page = OpenMeetings(app);
            Pick(page.FindByName<Picker>("CountryPicker"), c => ((CountrySource)c).Name == country, "OkCountry_Clicked");
            // The wait compares the whole ordered string, so a list that only partly matches keeps
            // it waiting.
            app.RunUntil(() => Titles(page) == titles);
            return page;
        }

        static ConventionSectionDetailsPage OpenDetails(AppHost app, Meeting page, string title)
        {
            // Single requires exactly one StackLayout among the row's logical children. The tap
            // starts from there.
            Tap(Row(page, title).LogicalChildren.OfType<StackLayout>().Single());
            var details = app.WaitFor<ConventionSectionDetailsPage>();
            Settle(app, details);
            return details;
        }

        /// <summary>
        /// The same button shows either attendance state. Single fails if both texts are present,
        /// or neither.
        /// </summary>
        static Button AttendButton(Page details) => All(details).OfType<Button>().Single(b => b.Text == AppResources.TxtWantToAttend || b.Text == AppResources.TxtAttended);

        static string[] Registrants(AppHost app, string webinar)
        {
            // The request goes straight to the host's webinar registrants endpoint with the bearer
            // token the view model builds. This checks the server side independently of the page.
            var http = new HttpClient { DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("bearer", ConventionSectionDetailsPageViewModel.ZoomToken()) } };
            // .Result blocks until the body arrives.
            string body = http.GetStringAsync(app.BaseAddress + "/v2/webinars/" + webinar + "/registrants").Result;
            return JsonConvert.DeserializeObject<ZoomRegistrantsResponse>(body).Registrants.Select(r => r.Email).ToArray();
        }

        [Fact]
        public void CalendarAndListFollowTheFiltersDayTapsAndShare()
        {
            using (var app = new AppHost())
            {
                var page = OpenMeetings(app);
                var calendar = All(page).OfType<Calendar>().Single();
                // Gives the indicator color of that day's events, or Color.Default when the day
                // has no entry.
                Func<int, Color> marker = d => calendar.Events.TryGetValue(Day(d), out var c) ? ((DayEventCollection<AdvancedEventModel>)c).EventIndicatorColor : Color.Default;

                // Before any filter is picked, the list and the markers on days 1 and 5 show the
                // Singapore meetings.
                app.RunUntil(() => Titles(page) == "Singapore BOP, Singapore Product Workshop" && marker(1) == Color.Red && marker(5) == Color.Red);

                Pick(page.FindByName<Picker>("CountryPicker"), c => ((CountrySource)c).Name == "Malaysia", "OkCountry_Clicked");
                // Malaysia lists three meetings but marks five calendar days, so the calendar also
                // covers meetings the list does not show.
                app.RunUntil(() => Titles(page) == "Weekly BOP, TR90 Product Training, Success Night" && calendar.Events.Count == 5);
                // Past days (-12, -3) are marked DimGray; today and later days (0, 2, 9) are
                // marked Red.
                Assert.Equal(new[] { Color.DimGray, Color.DimGray, Color.Red, Color.Red, Color.Red }, new[] { -12, -3, 0, 2, 9 }.Select(marker));
                Assert.Equal(new[] { "Blue", "Green", "Green" }, Listed(page).Select(m => m.MeetingTypeColor));
                // TR90 Product Training, which the Public filter below drops, shows no share
                // button in its row.
                Assert.False(All(Row(page, "TR90 Product Training")).OfType<ImageButton>().Single().IsVisible);

                Pick(page.FindByName<Picker>("AccessTypePicker"), a => ((PrivacySource)a).AccessType == "Public", "OkAccessType_Clicked");
                // Only the two public meetings remain, and only their days (0 and 9) keep a
                // marker.
                app.RunUntil(() => Titles(page) == "Weekly BOP, Success Night" && calendar.Events.Count == 2 && marker(0) == Color.Red && marker(9) == Color.Red);

                // Tapping a day narrows the list to that day's meetings.
                calendar.DayTappedCommand.Execute(Day(9));
                app.RunUntil(() => Titles(page) == "Success Night");
                // Quarterly Kick-off is public and on that day, but the day is past.
                calendar.DayTappedCommand.Execute(Day(-12));
                // Idle gives a wrongly applied tap time to change the list before the check.
                Idle(app, 500);
                Assert.Equal("Success Night", Titles(page));

                var share = All(Row(page, "Success Night")).OfType<ImageButton>().Single();
                Assert.True(share.IsVisible);
                share.Command.Execute(share.CommandParameter);
                // Sharing writes a log line that starts with "[share]" and the title. The test
                // waits for that line before reading the shared text.
                app.RunUntil(() => app.Log.Any(l => l.StartsWith("[share] Success Night")));
                // The share text can span several log lines, so everything from the first
                // "[share]" line onward is joined before it is searched.
                string shared = string.Join("\n", app.Log.SkipWhile(l => !l.StartsWith("[share]")));
                // The date is expected in dd MMMM yyyy form and the time as 07:00PM, along with
                // the description and both links.
                foreach (var part in new[] { "Recognition of new ranks, open to guests.", AppResources.TxtDate + ": " + Day(9).ToString("dd MMMM yyyy"),
                    AppResources.TxtTime + ": 07:00PM", "https://portal.memberportal.example/meetings/34/agenda", "https://zoom.example/j/9000034" })
                    Assert.Contains(part, shared);
            }
        }

        [Fact]
        public void AttendingRecordsTheMeetingRegistersTheWebinarAndLogsIt()
        {
            using (var app = new AppHost())
            {
                var page = OpenCountryMeetings(app, "Malaysia", "Weekly BOP, TR90 Product Training, Success Night");
                var details = OpenDetails(app, page, "Weekly BOP");
                Assert.Equal(AppResources.TxtWantToAttend, AttendButton(details).Text);

                AttendButton(details).Command.Execute(null);
                // Both the button's new text and the registrant on the server must appear. The
                // button alone would not show that the webinar registration happened.
                app.RunUntil(() => AttendButton(details).Text == AppResources.TxtAttended && Registrants(app, "85746065432").Contains("member@example.com"));

                Tap(All(details).OfType<Label>().Single(l => l.Text == "https://portal.memberportal.example/meetings/31/agenda"));
                // Tapping the link label opens the popup with a web view pointed at that same URL.
                app.RunUntil(() => app.CurrentPage is DrataVio.PopUp.PdfWebViewPopUp);
                Assert.Equal("https://portal.memberportal.example/meetings/31/agenda", ((UrlWebViewSource)app.CurrentPage.FindByName<WebView>("webView").Source).Url);
                Tap(All(app.CurrentPage).OfType<Label>().Single(l => l.Text == "Close"));
                // Closing the popup has to bring back the same details instance, not a new page.
                app.RunUntil(() => app.CurrentPage == details);

                All(details).OfType<Button>().Single(b => b.Text == AppResources.TxtGoToZoom).Command.Execute(null);
                // Opening Zoom is seen only as an "[open]" log line carrying the meeting's link.
                app.RunUntil(() => app.Log.Contains("[open] https://zoom.example/j/9000031"));

                // Opened again, the page shows the attendance the server keeps; the activity is in the member's logs.
                details.Navigation.PopAsync();
                // The wait ensures the list page is on top again before its row is tapped.
                app.WaitFor<Meeting>();
                var again = OpenDetails(app, page, "Weekly BOP");
                app.RunUntil(() => AttendButton(again).Text == AppResources.TxtAttended);
                again.Navigation.PushAsync(new Logs());
                var logs = (LogsViewModel)app.WaitFor<Logs>().BindingContext;
                app.RunUntil(() => logs.Logs != null);
                // The logs are grouped, so their values are flattened before the entry is
                // searched.
                Assert.Contains(logs.Logs.SelectMany(d => d.Value), l => l.name.StartsWith("Weekly BOP Meeting marked attended at "));
                // No alert of any kind may have been shown during the whole flow.
                Assert.DoesNotContain(app.Log, l => l.StartsWith("[alert]"));
            }
        }

        [Fact]
        public void AWebinarZoomRefusesShowsTheMeetingIssueAndKeepsTheAttendance()
        {
            using (var app = new AppHost())
            {
                // Hanoi BOP's webinar is one Zoom does not know.
                var page = OpenCountryMeetings(app, "Vietnam", "Hanoi BOP");
                var details = OpenDetails(app, page, "Hanoi BOP");
                // Counts only the alerts titled with the meeting-issue text, so other alerts do
                // not affect the comparison.
                Func<int> issues = () => app.Log.Count(l => l.StartsWith("[alert]  | " + AppResources.TxtMeetingIssue + " |"));

                // Zoom slow to answer does not hold the screen while the registration waits.
                using (var silent = new SilentServer())
                {
                    // The Zoom calls now go to a server that accepts connections but never
                    // answers.
                    GlobalData.zoomServiceURL = silent.Address;
                    AttendButton(details).Command.Execute(null);
                    // MainThreadFree checks the app's main thread while the attend request is
                    // still waiting on that server.
                    Assert.True(silent.MainThreadFree(app));
                    // The wait lets the call finish before the silent server is disposed.
                    app.RunUntil(() => !((ConventionSectionDetailsPageViewModel)details.BindingContext).IsBusy);
                }

                // The Zoom calls return to the host's webinar endpoint, which does not know this
                // webinar.
                GlobalData.zoomServiceURL = app.BaseAddress + "/v2/";
                int before = issues();
                AttendButton(details).Command.Execute(null);
                // Exactly one new meeting-issue alert must appear, measured against the count
                // taken before the press.
                app.RunUntil(() => issues() == before + 1);
                // The attendance stays recorded even though the Zoom registration was refused.
                Assert.Equal(AppResources.TxtAttended, AttendButton(details).Text);
            }
        }
    }
}
