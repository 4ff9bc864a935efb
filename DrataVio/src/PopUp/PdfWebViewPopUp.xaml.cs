/*
 * A popup page that hosts a web view; a tap blanks the view and then closes the popup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace DrataVio.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfWebViewPopUp : PopupPage
    {
        public PdfWebViewPopUp()
        {            
            InitializeComponent();
        }

        void webView_Navigating(object sender, WebNavigatingEventArgs e)
        {

        }

        void webView_Navigated(object sender, WebNavigatedEventArgs e)
        {

        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Loading an empty page first replaces whatever document the web view was showing
            // before the popup leaves the screen.
            webView.Source = new UrlWebViewSource() { Url = "about:blank" };
            // Removes the topmost popup from the popup stack, which is this page when it was
            // tapped.
            PopupNavigation.Instance.PopAsync();
        }
    }
}
