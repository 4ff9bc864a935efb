/*
 * Displays a page whose XAML bindings resolve against a view model built for the given user, and
 * gives that view model the page's navigation whenever the page appears.
 */
using DrataVio.DTO;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Downline : ContentPage
    {
        DownLineViewModel _viewModel;
        public Downline(UserDTO user)
        {
            InitializeComponent();
            _viewModel = new DownLineViewModel(user);
            BindingContext = _viewModel;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance rather than once in the constructor, so the view model
            // holds this page's navigation each time the page is shown.
            _viewModel.navigation = this.Navigation;
        }
    }
}
