/*
 * Code-behind for a Xamarin.Forms page with a build-time compiled XAML layout and no logic of its
 * own.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Logs : ContentPage
    {
        public Logs()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
