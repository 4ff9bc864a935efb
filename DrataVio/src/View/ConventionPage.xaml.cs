/*
 * Loads a convention web page into quickWebView in the language chosen in
 * SessionHelper.SelectedLanguage when the device is online. When offline, it shows an alert and
 * hides the view. ContentPage_Appearing makes this choice, so the check runs again on each
 * appearance.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrataVio.Helper;
using Xamarin.Essentials;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConventionPage : ContentPage
    {
        public ConventionPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void ContentPage_Appearing(object sender, EventArgs e)
        {
            // Only full internet access counts as online; any other access state goes to the alert
            // branch.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // The checks are substring matches, tried in the order English, Chinese, Bahasa. A
                // value containing none of them gets the English page.
                if (SessionHelper.SelectedLanguage.Contains("English"))
                {
                    quickWebView.Source = "https://convention.example/convention-en/";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                {
                    quickWebView.Source = "https://convention.example/convention-cn/";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                {
                    quickWebView.Source = "https://convention.example/convention-ind/";
                }
                else
                {
                    quickWebView.Source = "https://convention.example/convention-en/";
                }
                // The view is made visible again here because an earlier offline appearance may
                // have hidden it.
                quickWebView.IsVisible = true;
            }
            else
            {
                // The alert's task is not awaited, so the view is hidden at once, without waiting
                // for the user to dismiss the alert.
                Application.Current.MainPage.DisplayAlert("", "Oops! No internet connection.", "Ok");
                quickWebView.IsVisible = false;
            }
        }
    }
}
