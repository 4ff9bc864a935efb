/*
 * Picks a language-specific web page for quickWebView each time the page appears, and hides it
 * with an alert when there is no internet access. The view model is bound once, in the
 * constructor.
 */
using DrataVio.Helper;
using DrataVio.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class STU : ContentPage
    {
        public readonly STUViewModel _viewModel = new STUViewModel();

        public STU()
        {
            InitializeComponent();
            // Set after InitializeComponent so that XAML bindings resolve against this view model.
            BindingContext = _viewModel;
        }
        private void ContentPage_Appearing(object sender, System.EventArgs e)
        {
            // Only full Internet access passes; any other NetworkAccess value takes the alert
            // branch.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // Substring checks run in order (English, Chinese, Bahasa), and any other value
                // falls back to the English page.
                if (SessionHelper.SelectedLanguage.Contains("English"))
                {
                    quickWebView.Source = "https://homepage.example/home-en/";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Chinese"))
                {
                    quickWebView.Source = "https://homepage.example/home-cn/";
                }
                else if (SessionHelper.SelectedLanguage.Contains("Bahasa"))
                {
                    quickWebView.Source = "https://homepage.example/home-ind/";
                }
                else
                {
                    quickWebView.Source = "https://homepage.example/home-en/";
                }
                quickWebView.IsVisible = true;
            }
            else
            {
                Application.Current.MainPage.DisplayAlert("", "Oops! No internet connection.", "Ok");
                // Appearing fires on every visit, so this hides a page loaded on an earlier visit.
                quickWebView.IsVisible = false;
            }
        }
    }
}
