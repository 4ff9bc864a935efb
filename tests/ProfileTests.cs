// Profile, edit profile, activity logs and the partner tree, driven through the pages after logging
// in as the seeded member 1001 (Mei Ling Tan, Malaysia; partners 1002-1004, tree five levels deep).
using System.Collections.Generic;
using System.Linq;
using DrataVio.DTO;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.View;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xunit;
using static DrataVio.Tests.AppHost;

namespace DrataVio.Tests
{
    public class ProfileTests
    {
        static string Texts(Element root) => string.Join("|", All<Label>(root).Select(l => l.Text ?? l.FormattedText?.ToString()));

        /// <summary>An item of a list as its template shows it.</summary>
        static Xamarin.Forms.View Item(ItemsView list, object item)
        {
            var view = (Xamarin.Forms.View)list.ItemTemplate.CreateContent();
            view.BindingContext = item;
            return view;
        }

        /// <summary>Logs in as the member, opens the Profile tile and waits for the server's profile.</summary>
        static Profile OpenProfile(AppHost app)
        {
            app.OpenTile(app.LogIn(), Resources.AppResources.TxtProfile);
            var profile = app.WaitFor<Profile>();
            app.RunUntil(() => All<Label>(profile).Count(l => !string.IsNullOrEmpty(l.Text)) == 7);
            return profile;
        }

        static string Day(int offset) => System.DateTime.Today.AddDays(offset).ToString("dd MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>Each day of a log list as the page's template shows it.</summary>
        static IEnumerable<string> Days(CollectionView list) => list.ItemsSource.Cast<object>().Select(day => Texts(Item(list, day)));

        [Fact]
        public void ProfileTileShowsTheMembersDetailsFromTheServer()
        {
            using (var app = new AppHost())
            {
                var profile = OpenProfile(app);

                Assert.Equal("Mei Ling|Tan|+60123456789|member@example.com|5 March|12 Jalan Bukit Bintang, Kuala Lumpur|1000", Texts(profile));
                Assert.IsType<StreamImageSource>(All<Image>(profile).First().Source);

                // The title leads back to the Dashboard.
                Tap(All<Label>(NavigationPage.GetTitleView(profile)).First());
                var dashboard = app.WaitFor<Dashboard>();

                // Without the server, the profile's failure is told from the main thread.
                var onMainThread = new List<bool>();
                MessagingCenter.Subscribe<Page, Xamarin.Forms.Internals.AlertArguments>(onMainThread, Page.AlertSignalName, (page, alert) => onMainThread.Add(Android.OS.Looper.MainLooper.IsCurrentThread));
                ServerGone();
                app.OpenTile(dashboard, Resources.AppResources.TxtProfile);
                app.RunUntil(() => onMainThread.Count > 0);
                MessagingCenter.Unsubscribe<Page, Xamarin.Forms.Internals.AlertArguments>(onMainThread, Page.AlertSignalName);
                Assert.All(onMainThread, Assert.True);
            }
        }

        [Fact]
        public void EditProfileOpensFilledAndPicksPhotoCountryAndBirthday()
        {
            using (var app = new AppHost())
            {
                var profile = OpenProfile(app);
                All<ImageButton>(NavigationPage.GetTitleView(profile)).First().Command.Execute(null);
                var page = app.WaitFor<EditProfile>();
                var vm = (EditProfileViewModel)page.BindingContext;
                var countries = page.FindByName<Picker>("CountryPicker");
                var birthday = page.FindByName<Entry>("registerDOBEntry");
                app.RunUntil(() => !string.IsNullOrEmpty(birthday.Text) && countries.ItemsSource == vm.ListCountries && countries.SelectedItem != null);

                Assert.Equal(new[] { "Mei Ling", "Tan", "123456789", "member@example.com", "5 March", "12 Jalan Bukit Bintang, Kuala Lumpur" },
                    new[] { "FirstNameEntry", "LastNameEntry", "TelEntry", "EmailEntry", "registerDOBEntry", "HomeAddressEntry" }.Select(n => page.FindByName<Entry>(n).Text));
                Assert.Equal("+60 Malaysia", ((CountryDTO)countries.SelectedItem).codeName);
                Assert.False(All<Button>(page).Single().IsEnabled);

                // Photo: the action sheet's Gallery, then the device's picker.
                var photo = All<ImageButton>(page).First();
                var before = photo.Source;
                app.Answer("Gallery");
                photo.Command.Execute(null);
                app.RunUntil(() => photo.Source != before && !vm.IsBusy);
                Assert.NotNull(before);

                // Country: the picker's choice, confirmed as its renderer does.
                countries.SelectedIndex = countries.ItemsSource.Cast<CountryDTO>().ToList().FindIndex(c => c.name == "Singapore");
                MessagingCenter.Send<object>(countries, "OkEdit_Clicked");
                Assert.Equal("https://cdn.memberportal.example/flags/sg.png", vm.SelectedImage);

                // Birthday: the hidden date picker's choice, then its renderer's confirmation; the
                // month is named in the session's language.
                var picker = page.FindByName<DatePicker>("registerDOB");
                picker.Date = new System.DateTime(1990, 7, 21);
                MessagingCenter.Send<object>(picker, "RegisterClicked");
                Assert.Equal("21 July", birthday.Text);
                SessionHelper.SelectedLanguage = "Bahasa";
                picker.Date = new System.DateTime(1990, 8, 17);
                Assert.Equal("17 Agustus", birthday.Text);
            }
        }

        [Fact]
        public void LogsShowTheMembersActivityNewestFirstByDay()
        {
            using (var app = new AppHost())
            {
                var profile = OpenProfile(app);
                // The Logs button is hidden: its bound command, as the code opens the page.
                ((ProfileViewModel)profile.BindingContext).LogsCommand.Execute(null);
                var list = All<CollectionView>(app.WaitFor<Logs>()).Single();
                app.RunUntil(() => list.ItemsSource != null);

                Assert.Equal(new[]
                {
                    "•|" + Day(-3) + "|∟|Leadership Huddle marked attended.|∟|Product Training marked attended.",
                    "•|" + Day(-7) + "|∟|Weekly BOP marked attended."
                }, Days(list));
            }
        }

        [Fact]
        public void PartnersGoDownFiveLevelsAndShowAPartnersLog()
        {
            using (var app = new AppHost())
            {
                var profile = OpenProfile(app);
                All<Button>(profile).First(b => b.Text == Resources.AppResources.TxtPartners).Command.Execute(null);
                Page level = app.WaitFor<Downline>();
                app.RunUntil(() => Texts(level) == "Mei Ling Tan (3)|5 March");

                var path = new (string Tap, string Rows, string Header)[]
                {
                    ("Ahmad", "Ahmad Rahman (2)|Nur Aisyah Hassan (1)|Kevin Wong (0)", "Ahmad Rahman|21 July"),
                    ("Budi", "Budi Santoso (2)|Linh Nguyen (0)", "Budi Santoso|12 September"),
                    ("Rizal", "Rizal Hakim (1)|Grace Lee (0)", "Rizal Hakim|25 April"),
                    ("Anh", "Anh Tran (1)", "Anh Tran|3 August"),
                    (null, "Dewi Kartika (0)", null)
                };
                foreach (var step in path)
                {
                    var list = level.FindByName<CollectionView>("uplinelst");
                    app.RunUntil(() => list.ItemsSource != null);
                    var rows = ((IEnumerable<UpLineUserDTO>)list.ItemsSource).Select(p => Item(list, p)).ToList();
                    Assert.Equal(step.Rows, string.Join("|", rows.Select(r => All<Label>(r).First(l => l.FormattedText != null).FormattedText.ToString())));
                    if (step.Tap == null)
                        break;
                    var row = rows.First(r => ((UpLineUserDTO)r.BindingContext).FirstName == step.Tap);
                    if (level is Downline)
                    {
                        // The row's hidden "≡" label: its bound command, as the code opens the log.
                        Tap(All<Label>(row).First(l => l.Text == "≡"));
                        var log = app.WaitFor<DownLineLog>();
                        var days = All<CollectionView>(log).Single();
                        app.RunUntil(() => days.ItemsSource != null);
                        Assert.StartsWith("Ahmad Rahman(2)|", Texts(log));
                        Assert.Equal(new[] { "•|" + Day(-1) + "|∟|Weekly BOP marked attended.", "•|" + Day(-5) + "|∟|Product Training marked attended." }, Days(days));
                        log.Navigation.PopAsync();
                        app.WaitFor<Downline>();
                    }
                    // The row opens the partner's level as the avatar does: the row on the first and
                    // fourth levels (each a view model of its own), the avatar between.
                    Tap(level is Downline || level is DownlineFour ? row : All<Frame>(row).First());
                    app.RunUntil(() => app.CurrentPage != level);
                    level = app.CurrentPage;
                    Assert.Equal(step.Header, Texts(level));
                }
                Assert.IsType<DownlineFive>(level);
            }
        }
    }
}
