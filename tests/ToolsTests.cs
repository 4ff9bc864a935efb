// The tools library: the Tools hub and its packs, lines and stages; a tool's page with its media in
// the popup; the whole catalogue.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.PopUp;
using DrataVio.Resources;
using DrataVio.View;
using DrataVio.ViewModel;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xunit;
using static DrataVio.Tests.AppHost;

namespace DrataVio.Tests
{
    /// <summary>
    /// Each test starts its own AppHost and reaches the Tools pages from the Dashboard. It presses
    /// buttons, builds and taps list cells as the platform would, and returns with the back key,
    /// waiting on the current page after each step.
    /// </summary>
    public class ToolsTests
    {
        /// <summary>Logs in (picking the language first when given) and waits for the Dashboard.</summary>
        static Dashboard LogIn(AppHost app, string language = null)
        {
            var login = app.WaitFor<Login>();
            if (language != null)
            {
                var picker = login.FindByName<Picker>("LanguagePicker");
                picker.SelectedItem = picker.ItemsSource.Cast<Languages>().First(l => l.Name == language);
                Press(login.FindByName<Button>("LanguageOkButton"));
                // Picking a language replaces the Login page. The check for a different instance
                // keeps the login from running on the old page.
                app.RunUntil(() => app.CurrentPage is Login page && page != login);
            }
            return app.LogIn();
        }

        /// <summary>Taps the Dashboard's Tools tile and waits for the hub.</summary>
        static BusinessSupport OpenTools(AppHost app, string language = null)
        {
            app.OpenTile(LogIn(app, language), AppResources.TxtTools);
            return app.WaitFor<BusinessSupport>();
        }

        /// <summary>Builds the view a collection shows for the item and taps it.</summary>
        static void TapItem(ItemsView items, object item)
        {
            // The template is instantiated with the item as its binding context, so the tap
            // reaches the same handler a shown cell would.
            var view = (Xamarin.Forms.View)items.ItemTemplate.CreateContent();
            view.BindingContext = item;
            Tap(view);
        }

        static void Press(Button button)
        {
            button.Command.Execute(button.CommandParameter);
        }

        /// <summary>Presses the button and waits for the page it opens.</summary>
        static T Open<T>(AppHost app, Button button) where T : Page
        {
            // The starting page is remembered because it may already be a T. For example, when a
            // ContentPage is opened from the hub, the wait has to hold out for the new page.
            Page from = app.CurrentPage;
            Press(button);
            app.RunUntil(() => app.CurrentPage is T && app.CurrentPage != from);
            return (T)app.CurrentPage;
        }

        /// <summary>The page's lists, once each is filled.</summary>
        static List<ListView> Lists(AppHost app, Page page)
        {
            // The lists are collected once, and the wait ends when every one has a non-null
            // ItemsSource. An empty source counts as filled.
            var lists = All(page).OfType<ListView>().ToList();
            app.RunUntil(() => lists.All(l => l.ItemsSource != null));
            return lists;
        }

        static string[] Titles(ListView list)
        {
            // Every item is assumed to be a ToolDTO, so the cast fails on any other item type.
            return list.ItemsSource.Cast<ToolDTO>().Select(t => t.title).ToArray();
        }

        /// <summary>Builds the list's cell at the index, as the platform would, and taps it.</summary>
        static ToolDetailsPage OpenTool(AppHost app, ListView list, int index)
        {
            // TemplatedItems builds the cell at that index.
            var view = ((ViewCell)list.TemplatedItems[index]).View;
            // A ScrollView wrapper is unwrapped so the tap starts from its content.
            view = (view as ScrollView)?.Content ?? view;
            Tap(view);
            return app.WaitFor<ToolDetailsPage>();
        }

        /// <summary>The phone's back key, then waits until the page is on top.</summary>
        static void Back(AppHost app, Page to)
        {
            // The back key goes through the main page. Each press closes one popup or page, and
            // the wait requires the given page to be on top.
            Application.Current.MainPage.SendBackButtonPressed();
            app.RunUntil(() => app.CurrentPage == to);
        }

        [Fact]
        public void ToolsTileOpensTheHubOfFourPacks()
        {
            using (var app = new AppHost())
            {
                var hub = OpenTools(app);

                Assert.Equal(AppResources.TxtTools, hub.Title);
                // The order of the four pack buttons matters: later tests reach packs by index.
                Assert.Equal(new[] { "General Pack", "TR90 Pack", "Products", "Business" }, All(hub).OfType<Button>().Select(b => b.Text));
            }
        }

        [Fact]
        public void GeneralPackFillsItsSixListsAndOpensATool()
        {
            using (var app = new AppHost())
            {
                var pack = Open<GeneralPack>(app, All(OpenTools(app)).OfType<Button>().First());
                var lists = Lists(app, pack);

                Assert.Equal("General Pack", pack.Title);
                // Six lists give seven titles because the first list holds both Legend tools and
                // each of the others holds one.
                Assert.Equal(new[] { "Sharing by the Legend 1", "Sharing by the Legend 2", "Why LanveFen 1", "Sales 1", "Servicing 1", "Sponsoring & Activation 1", "Product 1" },
                    lists.SelectMany(Titles));
                foreach (var list in lists)
                {
                    // Opening the first cell of each list must show that list's first tool. The
                    // test then comes back to the pack.
                    Assert.Equal(Titles(list)[0], ((ToolDetailsPageViewModel)OpenTool(app, list, 0).BindingContext).SelectedTool.title);
                    Back(app, pack);
                }
            }
        }

        [Fact]
        public void TR90ProductsAndBusinessListTheirToolsLinesAndStages()
        {
            using (var app = new AppHost())
            {
                var hub = OpenTools(app);
                var packs = All(hub).OfType<Button>().ToList();
                var tr90 = Open<TR90>(app, packs[1]);
                Assert.Equal(AppResources.TxtTR90, tr90.Title);
                Assert.Equal(new[] { "Sharing by the Legend 1", "Why LanveFen 1", "Sales 1", "Products 1" }, Lists(app, tr90).SelectMany(Titles));
                // The fourth TR90 list is the products list, and its tool page carries the
                // Products title.
                Assert.Equal(AppResources.TxtProducts, OpenTool(app, Lists(app, tr90)[3], 0).Title);
                Back(app, tr90);
                Back(app, hub);

                // Each pack's own list, then each of its buttons' page: its title and its tools.
                var expected = new[]
                {
                    new[] { "Products 1", AppResources.TxtTRDuo + ":TR90 1", AppResources.TxtNutrition + ":Duo 1", AppResources.TxtSkinBeauty + ":Spa 1", AppResources.TxtNutriol + ":Nutriol 1" },
                    new[] { "Business 1", AppResources.TxtOnboarding + ":Onboarding 1,Onboarding 2", AppResources.TxtSalesClosing + ":Sales & Closing 1", AppResources.TxtActivation + ":Activation 1", AppResources.TxtServicing + ":Servicing 1" }
                };
                for (int p = 0; p < 2; p++)
                {
                    // Indices 2 and 3 are the Products and Business packs.
                    var page = Open<ContentPage>(app, packs[2 + p]);
                    Assert.Equal(expected[p][0], string.Join(",", Titles(Lists(app, page).Single())));
                    var buttons = All(page).OfType<Button>().ToList();
                    for (int b = 0; b < buttons.Count; b++)
                    {
                        var line = Open<GeneralBusinessSupport>(app, buttons[b]);
                        // The line page's title and its single list's tools must match that
                        // button's expected entry.
                        Assert.Equal(expected[p][b + 1], line.Title + ":" + string.Join(",", Titles(Lists(app, line).Single())));
                        Back(app, page);
                    }
                    // The pack's own list also opens a tool page, and the test returns to the pack
                    // and then to the hub.
                    OpenTool(app, Lists(app, page).Single(), 0);
                    Back(app, page);
                    Back(app, hub);
                }
            }
        }

        [Fact]
        public void AToolOpensEachMediaInThePopupAndBackClosesItFirst()
        {
            using (var app = new AppHost())
            {
                var pack = Open<GeneralPack>(app, All(OpenTools(app)).OfType<Button>().First());
                var lists = Lists(app, pack);
                // Sharing by the Legend 2: two sounds and a video; Product 1: slides; Why LanveFen 1: a PDF.
                foreach (var (list, index, media) in new[] { (0, 1, "sound,sound_two,youtube"), (5, 0, "ppt"), (1, 0, "pdf") })
                {
                    var page = OpenTool(app, lists[list], index);
                    var vm = (ToolDetailsPageViewModel)page.BindingContext;
                    // The first two labels are the tool's title and description.
                    Assert.Equal(new[] { vm.SelectedTool.title, vm.SelectedTool.description }, All(page).OfType<Label>().Take(2).Select(l => l.Text));
                    Assert.Equal(vm.SelectedTool.image, ((UriImageSource)All(page).OfType<Image>().First().Source).Uri.ToString());
                    var icons = All(page).OfType<ImageButton>().Where(b => b.IsVisible).ToList();
                    // Only visible icons count, so a tool without a given medium must hide that
                    // button.
                    Assert.Equal(media, string.Join(",", icons.Select(b => b.CommandParameter)));
                    foreach (var icon in icons)
                    {
                        icon.Command.Execute(icon.CommandParameter);
                        var popup = app.WaitFor<PdfWebViewPopUp>();
                        var web = All(popup).OfType<WebView>().Single();
                        var pdf = All(popup).OfType<SfPdfViewer>().Single();
                        // The PDF in the viewer from the bytes the server sent; any other media in the web view.
                        bool isPdf = media == "pdf";
                        // A PDF shows in the PDF viewer and every other medium in the web view,
                        // never both at once.
                        Assert.Equal((isPdf, !isPdf), (pdf.IsVisible, web.IsVisible));
                        // The viewer's stream has to begin with the "%PDF-" file header, while
                        // other media load an https URL.
                        Assert.StartsWith(isPdf ? "%PDF-" : "https://", isPdf ? new StreamReader(pdf.InputFileStream).ReadToEnd() : ((UrlWebViewSource)web.Source).Url);
                        if ((string)icon.CommandParameter == "sound_two")
                            Assert.Equal(vm.SelectedTool.sound_link_two, ((UrlWebViewSource)web.Source).Url);
                        // Back first closes the popup and leaves the tool page on top.
                        Back(app, page);
                    }
                    Back(app, pack);
                }
                // Three media on the first tool and one on each of the others give five popup
                // closes.
                Assert.Equal(5, app.Log.Count(l => l == "[popup closed] DrataVio.PopUp.PdfWebViewPopUp"));
            }
        }

        [Fact]
        public void ToolsPagePickersFilterTheCatalogue()
        {
            using (var app = new AppHost())
            {
                var dashboard = LogIn(app);
                // The catalogue page is pushed directly, with no tile.
                dashboard.Navigation.PushAsync(new ToolsPage());
                var page = app.WaitFor<ToolsPage>();
                var vm = (ToolsPageViewModel)page.BindingContext;
                var pickers = All(page).OfType<Picker>().ToList();
                // The pickers fill separately from the tools, so the test waits for both.
                app.RunUntil(() => vm.Tools != null && pickers[0].Items.Count > 0);
                // Unfiltered, the catalogue holds all 24 tools.
                Assert.Equal(24, vm.Tools.Count);

                foreach (var (category, sub, titles) in new[] { ("Business", "Onboarding", "Onboarding 1,Onboarding 2"), ("Products", "Spa", "Spa 1") })
                {
                    // The category is selected by its index among the picker's texts.
                    pickers[0].SelectedIndex = pickers[0].Items.IndexOf(category);
                    // The current collection is kept so the wait below notices when it is
                    // replaced.
                    var shown = vm.Tools;
                    pickers[1].SelectedIndex = pickers[1].Items.IndexOf(sub);
                    // A new collection, rather than a changed one, signals that the filter has
                    // been applied.
                    app.RunUntil(() => vm.Tools != shown);
                    Assert.Equal(titles, string.Join(",", vm.Tools.Select(t => t.title)));
                }

                // After the loop, the first remaining tool is Spa 1, so the details page is titled
                // with the Spa text.
                TapItem(page.FindByName<CollectionView>("tools"), vm.Tools[0]);
                Assert.Equal(AppResources.TxtSpa, app.WaitFor<ToolDetailsPage>().Title);
            }
        }

        [Fact]
        public void ToolListsFollowTheLanguageAndARefusedSessionIsTold()
        {
            using (var app = new AppHost())
            {
                var pack = Open<GeneralPack>(app, All(OpenTools(app, "Chinese")).OfType<Button>().First());
                // Picking Chinese at login changes the titles the packs list.
                Assert.Equal(new[] { "传奇分享 1", "传奇分享 2" }, Titles(Lists(app, pack)[0]));

                // The session the server no longer knows: the catalogue shows its refusal.
                SessionHelper.AccessToken = "expired";
                // The catalogue is requested with the replaced token while the pack page stays
                // underneath.
                pack.Navigation.PushAsync(new ToolsPage());
                app.RunUntil(() => app.Log.Contains("[alert]  | invalid or missing access token | Ok -> Ok"));
                // After the refusal, the catalogue keeps no tools.
                Assert.Null(((ToolsPageViewModel)app.WaitFor<ToolsPage>().BindingContext).Tools);
            }
        }
    }
}
