// The Dashboard and what it opens: its tiles, the banner carousel and the push token; the news
// feed and a story's page; the success stories by rank; and the web pages online and offline.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using DrataVio.Helper;
using DrataVio.PopUp;
using DrataVio.Resources;
using DrataVio.View;
using DrataVio.ViewModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static DrataVio.Tests.AppHost;

namespace DrataVio.Tests
{
    /// <summary>
    /// Tests the Dashboard and the pages reached from it, logging in through AppHost and acting on
    /// controls the way a user would. A collection item is tapped by building its view from the
    /// ItemTemplate, binding it to the item and firing the template's own tap, so the same command
    /// as on screen runs. Going back is an unawaited PopAsync followed by a WaitFor on the page
    /// expected below. The web page test switches Connectivity.AirplaneMode and puts it back in a
    /// finally block, since the setting outlives the test.
    /// </summary>
    public class DashboardFeedsTests
    {
        /// <summary>Picks the language on the Login page (when given), logs in and waits for the Dashboard.</summary>
        static Dashboard LogIn(AppHost app, string language = null)
        {
            // When a language is given the Login page is rebuilt after OK, so the wait looks for a
            // Login other than the one first found before logging in.
            var login = app.WaitFor<Login>();
            if (language != null)
            {
                var picker = login.FindByName<Picker>("LanguagePicker");
                // First rather than Single, so a name that appears twice takes the first match.
                picker.SelectedItem = picker.ItemsSource.Cast<Languages>().First(l => l.Name == language);
                var ok = login.FindByName<Button>("LanguageOkButton");
                ok.Command.Execute(ok.CommandParameter);
                app.RunUntil(() => app.CurrentPage is Login page && page != login);
            }
            return app.LogIn();
        }

        /// <summary>Builds the view a collection shows for the item and taps it.</summary>
        static void TapItem(ItemsView items, object item)
        {
            // CreateContent builds a fresh view on each call, not the one on screen; it gets the
            // collection as Parent and the item as BindingContext before the tap fires.
            var view = (Xamarin.Forms.View)items.ItemTemplate.CreateContent();
            view.Parent = items;
            view.BindingContext = item;
            Tap(view);
        }

        static void Back(AppHost app)
        {
            // PopAsync is not awaited; callers wait for the page they expect underneath.
            app.CurrentPage.Navigation.PopAsync();
        }

        /// <summary>Taps the tile in the Dashboard's only list, the tile placed in the list.</summary>
        static void OpenTile(AppHost app, Dashboard dashboard, string title)
        {
            // Single throws if the Dashboard ever holds more than one CollectionView, and the tile
            // is looked up by title in DashboardList.
            var tiles = All(dashboard).OfType<CollectionView>().Single();
            TapItem(tiles, ((DashboardViewModel)dashboard.BindingContext).DashboardList.Single(t => t.Title == title));
        }

        [Fact]
        public void DashboardTilesOpenTheirPagesAndTheBannerOpensItsStory()
        {
            using (var app = new AppHost())
            {
                var dashboard = LogIn(app);

                // The push token reaches the server: the member's profile there carries it.
                var http = new HttpClient();
                // Asks the server's getProfile for the member directly with the session token,
                // outside the app, and reads device_token from the User object; the .Result calls
                // block the test thread until the reply arrives.
                string Registered() => (string)JObject.Parse(http.PostAsync(app.BaseAddress + "/api/getProfile", new StringContent(
                    JsonConvert.SerializeObject(new { Access_Token = SessionHelper.AccessToken }), Encoding.UTF8, "application/json"))
                    .Result.Content.ReadAsStringAsync().Result)["User"]["device_token"];
                // Polled until it equals the token the app keeps under "Token" in Application
                // properties, because the token reaches the server after login has returned.
                app.RunUntil(() => Registered() == (string)Application.Current.Properties["Token"]);

                // Seven tiles map to a page type; the eighth, Resource Center, opens no page and
                // is checked after the loop.
                var pages = new Dictionary<string, Type>
                {
                    [AppResources.TxtSTU] = typeof(STU), [AppResources.TxtSuccessStories] = typeof(SuccessStoryUsers),
                    [AppResources.TxtFeeds] = typeof(Feeds), [AppResources.TxtConvention] = typeof(ConventionPage),
                    [AppResources.TxtMeetings] = typeof(Meeting), [AppResources.TxtTools] = typeof(BusinessSupport),
                    [AppResources.TxtProfile] = typeof(Profile),
                };
                Assert.Equal(8, ((DashboardViewModel)dashboard.BindingContext).DashboardList.Count);
                foreach (var tile in pages)
                {
                    OpenTile(app, dashboard, tile.Key);
                    // IsInstanceOfType also accepts a page whose type derives from the expected
                    // one.
                    app.RunUntil(() => tile.Value.IsInstanceOfType(app.CurrentPage));
                    Back(app);
                    app.WaitFor<Dashboard>();
                }
                OpenTile(app, dashboard, AppResources.TxtResourceCenter);
                // The log line holds an empty title, the message, the button and the answer
                // picked.
                app.RunUntil(() => app.Log.Contains("[alert]  | Coming soon | OK -> OK"));

                // The banner shows the member's feeds, moves on by itself, and a tap opens the story.
                var carousel = dashboard.FindByName<CarouselView>("feeds");
                var feeds = ((DashboardViewModel)dashboard.BindingContext).feedCollection;
                // The banner shares its list object with feedCollection, which the next assertion
                // checks by reference.
                app.RunUntil(() => feeds.ListFeeds?.Count == 3);
                Assert.Same(feeds.ListFeeds, carousel.ItemsSource);
                int position = carousel.Position;
                // The position must move by one without any input within five seconds; the modulo
                // covers the wrap, so from position 2 the wait expects 0.
                app.RunUntil(() => carousel.Position == (position + 1) % 3, TimeSpan.FromSeconds(5));
                TapItem(carousel, feeds.ListFeeds[1]);
                var story = app.WaitFor<FeedsView>();
                Assert.Equal("Quarterly recognition night", ((FeedsViewViewModel)story.BindingContext).Title.Data);
            }
        }

        [Fact]
        public void FeedsShowTheSessionLanguagesStoriesAndAStoryOpensItsLinkVideoAndShare()
        {
            using (var app = new AppHost())
            {
                // The language is chosen on the Login page before signing in, so the session
                // carries it from the start.
                var dashboard = LogIn(app, AppResources.TxtChinese);
                OpenTile(app, dashboard, AppResources.TxtFeeds);
                var page = app.WaitFor<Feeds>();
                var feeds = (FeedViewModel)page.BindingContext;
                app.RunUntil(() => feeds.ListFeeds?.Count == 3);
                // The three titles are compared in the order the server sends them.
                Assert.Equal(new[] { "全新TR90入门套装", "季度表彰之夜", "水疗系列回归" }, feeds.ListFeeds.Select(f => f.title));

                TapItem(page.FindByName<CollectionView>("stories"), feeds.ListFeeds[0]);
                var story = app.WaitFor<FeedsView>();
                var texts = All(story).OfType<Label>().Select(l => l.Text).ToList();
                // The story's date is yesterday, shown as "dd MMMM yyyy" in the test's current
                // culture.
                Assert.Contains(DateTime.Today.AddDays(-1).ToString("dd MMMM yyyy"), texts);
                Assert.Contains("焕新的TR90入门套装本月上市，附赠前30天的全新指南。", texts);
                var image = All(story).OfType<Image>().Single();
                Assert.Equal("https://cdn.memberportal.example/feeds/1.jpg", ((UriImageSource)image.Source).Uri.ToString());

                // The link is a tappable label whose text is the URL itself; the tap logs an
                // "[open]" line.
                Tap(All(story).OfType<Label>().Single(l => l.Text == "https://news.memberportal.example/4"));
                app.RunUntil(() => app.Log.Contains("[open] https://news.memberportal.example/4"));

                // Only one image button is visible on this story, the one that opens its video.
                var video = All(story).OfType<ImageButton>().Single(b => b.IsVisible);
                video.Command.Execute(video.CommandParameter);
                var popup = app.WaitFor<PdfWebViewPopUp>();
                Assert.Equal("https://video.memberportal.example/embed/tr90intro1", ((UrlWebViewSource)popup.FindByName<WebView>("webView").Source).Url);
                // The popup's Close label returns to the same story page.
                Tap(All(popup).OfType<Label>().Single(l => l.Text == "Close"));
                app.WaitFor<FeedsView>();

                // Share and the way back both live in the title view grid, not in the page body.
                var titleView = (Grid)NavigationPage.GetTitleView(story);
                var share = titleView.Children.OfType<ImageButton>().Single();
                share.Command.Execute(null);
                // The shared link is matched as a whole log line, and the title line and the
                // description line are checked below.
                app.RunUntil(() => app.Log.Contains("https://news.memberportal.example/4"));
                Assert.Contains("[share] 全新TR90入门套装 | 全新TR90入门套装", app.Log);
                Assert.Contains("焕新的TR90入门套装本月上市，附赠前30天的全新指南。", app.Log);

                // The title view's label takes the member back to the feed list.
                Tap(titleView.Children.OfType<Label>().Single());
                app.WaitFor<Feeds>();
            }
        }

        [Fact]
        public void EachRankOpensItsSuccessStoriesFromTheServerAndAStory()
        {
            using (var app = new AppHost())
            {
                var dashboard = LogIn(app);
                OpenTile(app, dashboard, AppResources.TxtSuccessStories);
                var ranks = app.WaitFor<SuccessStoryUsers>();
                var expected = new[] { "Executive Brand Director", "Presidential Director", "Circle of Excellence 1",
                    "Circle of Excellence 2", "Circle of Excellence 3", "Circle of Excellence 4" };
                // Each rank is one Frame, in the same order as the expected names.
                var tiles = All(ranks).OfType<Frame>().ToList();
                Assert.Equal(6, tiles.Count);
                for (int i = 0; i < 6; i++)
                {
                    Tap(tiles[i]);
                    var page = app.WaitFor<SuccessStories>();
                    var stories = (SuccessStoriesViewModel)page.BindingContext;
                    app.RunUntil(() => stories.ListSuccessStories?.Count == 2);
                    // Each rank gets two stories, and every one carries that rank's name as its
                    // position.
                    Assert.All(stories.ListSuccessStories, s => Assert.Equal(expected[i], s.position));
                    TapItem(page.FindByName<CollectionView>("stories"), stories.ListSuccessStories[1]);
                    var story = app.WaitFor<FeedsView>();
                    Assert.Equal(stories.ListSuccessStories[1].title, ((FeedsViewViewModel)story.BindingContext).Title.Data);
                    // A story without a link or a video shows neither.
                    Assert.DoesNotContain(All(story).OfType<Xamarin.Forms.View>(), v => v.IsVisible && (v is ImageButton || v is Label && v.GestureRecognizers.Count > 0));
                    Back(app);
                    app.WaitFor<SuccessStories>();
                    Back(app);
                    app.WaitFor<SuccessStoryUsers>();
                }
            }
        }

        [Fact]
        public void WebPagesShowTheSessionLanguagesPageOnlineAndNoInternetAlertOffline()
        {
            using (var app = new AppHost())
            {
                var dashboard = LogIn(app, AppResources.TxtBahasaIndonesia);
                var leader = new LeaderViewModel { navigation = dashboard.Navigation };
                // The Library page has no Dashboard tile, so it is opened through a
                // LeaderViewModel built on the Dashboard's navigation.
                var pages = new (Action Open, Func<Page> Shown, string Url)[]
                {
                    (() => OpenTile(app, dashboard, AppResources.TxtSTU), () => app.CurrentPage as STU, "https://homepage.example/home-ind/"),
                    (() => OpenTile(app, dashboard, AppResources.TxtConvention), () => app.CurrentPage as ConventionPage, "https://convention.example/convention-ind/"),
                    (() => leader.LibraryCommand.Execute(null), () => app.CurrentPage as LeadershipView, "https://portal.example"),
                };
                try
                {
                    // Each page is opened online first, then again offline.
                    foreach (bool offline in new[] { false, true })
                    {
                        Connectivity.AirplaneMode = offline;
                        foreach (var p in pages)
                        {
                            // Counted before opening, so each page must add exactly one
                            // no-internet alert.
                            int alerts = app.Log.Count(l => l == "[alert]  | Oops! No internet connection. | Ok -> Ok");
                            p.Open();
                            app.RunUntil(() => p.Shown() != null);
                            var web = p.Shown().FindByName<WebView>("quickWebView");
                            if (offline)
                                app.RunUntil(() => app.Log.Count(l => l == "[alert]  | Oops! No internet connection. | Ok -> Ok") == alerts + 1);
                            else
                                Assert.Equal(p.Url, ((UrlWebViewSource)web.Source).Url);
                            // The web view is shown only online.
                            Assert.Equal(!offline, web.IsVisible);
                            Back(app);
                            app.WaitFor<Dashboard>();
                        }
                    }
                }
                finally
                {
                    // Put back even when an assertion fails, since the setting outlives this test.
                    Connectivity.AirplaneMode = false;
                }
            }
        }
    }
}
