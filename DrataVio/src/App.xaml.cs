/*
 * Starts the app on the Login page inside a NavigationPage, so later pages can be pushed onto a
 * stack with a back button.
 */
using DrataVio.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            MainPage = new NavigationPage(new Login());
        }
    }
}
