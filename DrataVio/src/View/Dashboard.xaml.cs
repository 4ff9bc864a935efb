/*
 * Binds a dashboard page to its view model, clears the language suggestion when the main layout is
 * tapped, and passes tapped items to the view model for navigation. While the page is visible, a
 * repeating three-second timer moves the feeds carousel forward one position. Each appearance
 * creates a new timer, and disappearing disposes it.
 */
using Newtonsoft.Json.Linq;
using DrataVio.Controls;
using DrataVio.Helper;
using DrataVio.Model;
using DrataVio.Resources;
using DrataVio.ViewModel;
using System;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard : ContentPage
    {
        private DashboardViewModel _viewModel;
        private System.Timers.Timer timer;
        public Dashboard()
        {
            InitializeComponent();
            try
            {
                _viewModel = new DashboardViewModel();
                BindingContext = _viewModel;
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (o, e) => {
                    if (_viewModel.IsLanguageSuggestion)
                    {
                        _viewModel.IsLanguageSuggestion = false;
                    }
                };
                mainLayout.GestureRecognizers.Add(tapGestureRecognizer);
            }
            catch{ }
        }

        protected override void OnAppearing()
        {
            try
            {
                timer = new System.Timers.Timer(TimeSpan.FromSeconds(3).TotalMilliseconds)
                {
                    AutoReset = true,
                    Enabled = true
                };
                timer.Elapsed += Timer_Elapsed;
                base.OnAppearing();
                // Hands the page's current Navigation to the view model every time the page
                // appears.
                _viewModel.navigation = Navigation;
            }catch { }
        }

        protected override void OnDisappearing()
        {
            timer?.Dispose();
            base.OnDisappearing();
        }

        async void OnDashboardItemSelected(object sender, EventArgs e)
        {
            var layout = (Xamarin.Forms.View)sender;
            // Sets the tapped view transparent, then fades it back in over 250 ms before
            // navigating.
            layout.Opacity = 0;
            await layout.FadeTo(1, 250);
            await _viewModel.NavigateToPage((e as TappedEventArgs).Parameter as DashboardModel);
            layout.Opacity = 1;
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed fires off the UI thread, so the carousel update is posted to the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (_viewModel.feedCollection.ListFeeds != null && _viewModel.feedCollection.ListFeeds.Count > 0)
                {
                    // Wraps to the start, e.g. 4 feeds at position 3 gives (3+1)%4 = 0; the Count
                    // check above prevents modulo by zero.
                    feeds.Position = (feeds.Position + 1) % _viewModel.feedCollection.ListFeeds.Count;
                }
            });
        }
    }
}
