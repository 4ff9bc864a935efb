/*
 * Xamarin.Forms page that builds a DownlineFourViewModel from the given user, binds to it, and
 * gives it the page's Navigation whenever the page appears.
 */
using DrataVio.DTO;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownlineFour : ContentPage
    {
        DownlineFourViewModel _viewModel;
        public DownlineFour(UserDTO user)
        {
            InitializeComponent();

            _viewModel = new DownlineFourViewModel(user);
            this.BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model's navigation stays unset until the page first appears.
            this._viewModel.navigation = this.Navigation;
        }
    }
}
