/*
 * Builds a view model from the given user, binds the page to it, and passes the page's navigation
 * service to it each time the page appears.
 */
using DrataVio.Controls;
using DrataVio.DTO;
using DrataVio.Model;
using DrataVio.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownlineFive : ContentPage
    {
        private DownlineFiveViewModel _viewModel;
        public DownlineFive(UserDTO user)
        {
            InitializeComponent();
            _viewModel = new DownlineFiveViewModel(user);
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the view model's navigation is set only once the page
            // has been shown.
            _viewModel.navigation = Navigation;
        }
    }
}
