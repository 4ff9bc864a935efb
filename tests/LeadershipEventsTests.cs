/*
 * Tests the leadership, event and convention pages by running their view model commands, or by
 * pushing the pages onto the navigation stack, after signing in. LogIn returns a LeaderViewModel
 * tied to the current page's Navigation, and most tests open pages through its commands. Tap runs
 * the command of a view's first TapGestureRecognizer, and ButtonOf returns the first button with a
 * given text, so duplicates resolve to the earliest one in the tree. Waits use RunUntil on the
 * page type, log lines or bound values, because loading finishes after a command has returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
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
    /// <summary>The leadership, event and convention pages, opened the way their code opens them.</summary>
    public class LeadershipEventsTests
    {
        static LeaderViewModel LogIn(AppHost app, string email = "member@example.com", string password = "Member123")
        {
            // Defaults to the seeded member; a test passes other details to log in as someone
            // else.
            app.LogIn(email, password);
            // LeaderViewModel has no page: it is created as a page would create it.
            return new LeaderViewModel { navigation = app.CurrentPage.Navigation };
        }

        static void Tap(Xamarin.Forms.View view)
        {
            // Runs the recognizer's Command with its CommandParameter rather than raising the tap
            // event, so only the bound command runs.
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().First();
            tap.Command.Execute(tap.CommandParameter);
        }

        static Button ButtonOf(Page page, string text)
        {
            return All(page).OfType<Button>().First(b => b.Text == text);
        }

        [Fact]
        public void LeaderCommandsOpenTheirPages()
        {
            using (var app = new AppHost())
            {
                var leader = LogIn(app);
                // Pairs each command with the page type it should show.
                var commands = new (Func<LeaderViewModel, System.Windows.Input.ICommand>, Type)[]
                {
                    (l => l.SAPOneCommand, typeof(SAPOne)), (l => l.SAPTwoCommand, typeof(SAPTwo)),
                    (l => l.MVPOneCommand, typeof(MVPOne)), (l => l.MVPTwoCommand, typeof(MVPTwo)),
                    (l => l.EBPPlusCommand, typeof(EBPList)), (l => l.LibraryCommand, typeof(LeadershipView)),
                };
                foreach (var (command, page) in commands)
                {
                    // Each command pushes onto the page the previous one left, since the loop
                    // never goes back.
                    command(leader).Execute(null);
                    app.RunUntil(() => page.IsInstanceOfType(app.CurrentPage));
                }
            }
        }

        [Fact]
        public void SapTwoAndMvpTwoRefuseAnEbpMember()
        {
            using (var app = new AppHost())
            {
                // This member's level makes SAPTwo and MVPTwo refuse to open.
                var leader = LogIn(app, "ebp@example.com", "Ebp12345");
                leader.SAPTwoCommand.Execute(null);
                leader.MVPTwoCommand.Execute(null);
                // Two alerts starting with the TxtOnlyEBP text, while the Dashboard stays on top,
                // show that neither page opened.
                app.RunUntil(() => app.Log.Count(l => l.StartsWith("[alert]  | " + AppResources.TxtOnlyEBP)) == 2);
                Assert.IsType<Dashboard>(app.CurrentPage);
            }
        }

        [Fact]
        public void SessionPagesShowTheirSessionWithBannerZoomAndShare()
        {
            using (var app = new AppHost())
            {
                var leader = LogIn(app);
                // Each entry holds the command, the session title, its day counted from today, and
                // the webinar number in its meeting link.
                var sessions = new (System.Windows.Input.ICommand, string, int, string)[]
                {
                    (leader.SAPOneCommand, "SAP Level 1", 7, "86100000001"), (leader.SAPTwoCommand, "SAP Level 2", 14, "86100000002"),
                    (leader.MVPOneCommand, "MVP Level 1", 10, "86100000003"), (leader.MVPTwoCommand, "MVP Level 2", 17, "86100000004"),
                };
                foreach (var (command, title, day, webinar) in sessions)
                {
                    command.Execute(null);
                    // The title and the session's own date, year included, from the server.
                    string date = DateTime.Today.AddDays(day).ToString("dd MMMM yyyy");
                    // Bindings follow the loaded session on the main thread, the banner's link among them.
                    app.RunUntil(() => All(app.CurrentPage).OfType<Label>().Count(l => l.Text == title || l.Text == date) == 2
                        && !((BaseViewModel)app.CurrentPage.BindingContext).IsBusy
                        && All(app.CurrentPage).OfType<Image>().First().GestureRecognizers.OfType<TapGestureRecognizer>().First().CommandParameter != null
                        && ButtonOf(app.CurrentPage, AppResources.TxtGoToZoom).CommandParameter != null);
                    var page = app.CurrentPage;
                    string zoom = "[open] https://zoom.example/j/" + webinar;
                    // Counted before the taps, because the banner tap and Go to Zoom both open the
                    // same meeting link, adding two lines.
                    int opened = app.Log.Count(l => l == zoom);
                    Tap(All(page).OfType<Image>().First());
                    var go = ButtonOf(page, AppResources.TxtGoToZoom);
                    go.Command.Execute(go.CommandParameter);
                    // The share button is the first image button in the title view.
                    var share = All(NavigationPage.GetTitleView(page)).OfType<ImageButton>().First();
                    share.Command.Execute(null);
                    app.RunUntil(() => app.Log.Count(l => l == zoom) == opened + 2 && app.Log.Any(l => l.StartsWith("[share] " + title)));
                    // Popping back to the Dashboard lets the next command start from the same
                    // place.
                    page.Navigation.PopAsync();
                    app.RunUntil(() => app.CurrentPage is Dashboard);
                }
            }
        }

        [Fact]
        public void MvpWantToAttendRecordsAttendanceRegistersAndShowsAttended()
        {
            using (var app = new AppHost())
            {
                var leader = LogIn(app);
                leader.MVPOneCommand.Execute(null);
                var page = app.WaitFor<MVPOne>();
                // The page stays disabled while it loads.
                app.RunUntil(() => ((LeadershipTwoViewModel)page.BindingContext).ListLeaderships != null && !((LeadershipTwoViewModel)page.BindingContext).IsBusy);
                var attend = ButtonOf(page, AppResources.TxtWantToAttend);
                // With the server out of reach the page says so and the member can try again.
                string server = GlobalData.serviceURL;
                // With the server gone the command raises the TxtMeetingIssue alert and the button
                // keeps its text, so it can be pressed again.
                ServerGone();
                attend.Command.Execute(attend.CommandParameter);
                app.RunUntil(() => app.Log.Contains("[alert]  | " + AppResources.TxtMeetingIssue + " | Ok -> Ok"));
                Assert.Equal(AppResources.TxtWantToAttend, attend.Text);

                // The saved URL is put back before the second try.
                GlobalData.serviceURL = server;
                attend.Command.Execute(attend.CommandParameter);
                app.RunUntil(() => attend.Text == AppResources.TxtAttended);

                using (var http = new HttpClient())
                {
                    // Reads the attendance status from the server directly, outside the app, with
                    // the session token.
                    var body = new StringContent("{\"Access_Token\":\"" + SessionHelper.AccessToken + "\",\"ID\":\"999998\"}", Encoding.UTF8, "application/json");
                    Assert.Contains("\"status\":true", http.PostAsync(app.BaseAddress + "/api/meetingAttendanceStatus", body).Result.Content.ReadAsStringAsync().Result);
                }
                // Opened again, the page finds the member among the webinar's registrants.
                page.Navigation.PopAsync();
                leader.MVPOneCommand.Execute(null);
                // A new MVPOne instance shows Attended as soon as it loads, so the state comes
                // from the server and not from the earlier page.
                app.RunUntil(() => app.CurrentPage is MVPOne again && again != page
                    && All(again).OfType<Button>().Any(b => b.Text == AppResources.TxtAttended));
            }
        }

        [Fact]
        public void EbpListOpensAnItemWithItsMedia()
        {
            using (var app = new AppHost())
            {
                LogIn(app).EBPPlusCommand.Execute(null);
                var list = app.WaitFor<EBPList>().FindByName<ListView>("ebpList");
                // The list is set after the page opens, so the wait covers both a null source and
                // an empty one.
                app.RunUntil(() => list.ItemsSource is IEnumerable<EBPDTO> items && items.Any());
                Assert.Equal(new[] { "EBP+ 1", "EBP+ 2" }, ((IEnumerable<EBPDTO>)list.ItemsSource).Select(e => e.Title));
                EBPPlus Open(int index)
                {
                    // TemplatedItems gives the row's ViewCell, and the tap goes to the first Grid
                    // inside it.
                    Tap((Xamarin.Forms.View)All(((ViewCell)list.TemplatedItems[index]).View).First(e => e is Grid));
                    return app.WaitFor<EBPPlus>();
                }
                // Single throws unless the title view holds exactly one image button.
                ImageButton Share(EBPPlus page) => All<ImageButton>(NavigationPage.GetTitleView(page)).Single();

                // EBP+ 2 is private: no Share.
                var detail = Open(1);
                Assert.False(Share(detail).IsVisible);
                detail.Navigation.PopAsync();
                app.WaitFor<EBPList>();

                // EBP+ 1 is public: Share shares its title, description and link.
                detail = Open(0);
                Assert.Equal("EBP+ 1", detail.Title);
                Assert.True(Share(detail).IsVisible);
                Share(detail).Command.Execute(null);
                app.RunUntil(() => app.Log.Any(l => l.StartsWith("[share] EBP+ 1 | EBP+ 1")));
                // Joins the log from the first share line onward, so the description and link
                // logged after it are searched together.
                string shared = string.Join("\n", app.Log.SkipWhile(l => !l.StartsWith("[share]")));
                Assert.Contains("Material for EBP+, part 1.", shared);
                Assert.Contains("https://video.memberportal.example/embed/tool35", shared);
                // Picks the visible button whose parameter is "youtube".
                var video = All(detail).OfType<ImageButton>().First(b => b.IsVisible && (string)b.CommandParameter == "youtube");
                video.Command.Execute(video.CommandParameter);
                app.RunUntil(() => app.Log.Contains("[popup] DrataVio.PopUp.PdfWebViewPopUp"));
                // The popup is seen only as a log line; the URL it would load is read from the
                // view model.
                Assert.Equal("https://video.memberportal.example/embed/tool35", ((EBPPlusViewModel)detail.BindingContext).WebViewSource);
            }
        }

        [Fact]
        public void EventCalendarListsADaysEvents()
        {
            using (var app = new AppHost())
            {
                LogIn(app);
                // The Event page is built directly, and its view model is hooked before the push
                // so no change goes unseen.
                var page = new Event();
                // The bound list changes on the main thread only.
                var onMainThread = new List<bool>();
                ((System.ComponentModel.INotifyPropertyChanged)page.BindingContext).PropertyChanged += (sender, e) => onMainThread.Add(Android.OS.Looper.MainLooper.IsCurrentThread);
                app.CurrentPage.Navigation.PushAsync(page);
                app.WaitFor<Event>();
                var list = page.FindByName<ListView>("EventsView");
                Func<string[]> titles = () => (list.ItemsSource as IEnumerable<EventModel>)?.Select(e => e.Title).ToArray();
                // All four events are listed before a day is chosen.
                app.RunUntil(() => titles()?.Length == 4);
                Assert.Equal(new[] { "Open Day", "Product Launch", "Leadership Summit", "Annual Convention" }, titles());
                // Tapping the day five days ahead leaves only the event on that day.
                page.FindByName<Xamarin.Plugin.Calendar.Controls.Calendar>("EventCalendar").DayTappedCommand.Execute(DateTime.Today.AddDays(5));
                app.RunUntil(() => titles().Length == 1);
                Assert.Equal("Product Launch", titles()[0]);
                // NotEmpty keeps the main-thread check from passing with no changes recorded.
                Assert.NotEmpty(onMainThread);
                Assert.All(onMainThread, Assert.True);
            }
        }

        [Fact]
        public void UpcomingAndPastPagesListTheirConventions()
        {
            using (var app = new AppHost())
            {
                LogIn(app);
                // Each page is built with its own mode string and the titles it should list, in
                // order.
                var pages = new (Page, string[])[]
                {
                    (new UpcomingPage("upcoming"), new[] { "Open Day", "Product Launch", "Leadership Summit", "Annual Convention" }),
                    (new PastPage("past"), new[] { "Leaders Retreat", "Regional Convention" }),
                };
                foreach (var (page, expected) in pages)
                {
                    // The push is not awaited; the wait then needs the page on top and its list
                    // set.
                    app.CurrentPage.Navigation.PushAsync(page);
                    // The list is the first CollectionView in the page's tree.
                    var list = (CollectionView)All(page).First(e => e is CollectionView);
                    app.RunUntil(() => app.CurrentPage == page && list.ItemsSource != null);
                    Assert.Equal(expected, ((IEnumerable<EventDTO>)list.ItemsSource).Select(e => e.Title));
                }
            }
        }
    }
}
