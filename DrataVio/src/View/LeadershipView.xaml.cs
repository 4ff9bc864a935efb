/*
 * Page code-behind whose appearing handler checks network access, then either alerts the user and
 * hides the web view or loads a fixed address into it and shows it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeadershipView : ContentPage
    {
        public LeadershipView()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void ContentPage_Appearing(object sender, EventArgs e)
        {
            // Any level short of full internet, including local-only or constrained access, counts
            // as offline.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // The alert is not awaited, so the view hides at once.
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", "Oops! No internet connection.", "Ok");
                quickWebView.IsVisible = false;
                return;
            }
            quickWebView.Source = "https://portal.example";
            quickWebView.IsVisible= true;

        }
    }



}
