using DrataVio.DTO;
using DrataVio.Resources;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownlineThree : ContentPage
    {
        DownlineThreeViewModel _viewModel;
        /// <summary>
        /// Builds the view model from the given user and sets it as the binding context, so the
        /// page's XAML bindings resolve against it.
        /// </summary>
        public DownlineThree(UserDTO user)
        {
            InitializeComponent();
            _viewModel = new DownlineThreeViewModel(user);
            this.BindingContext = _viewModel;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Gives the view model this page's navigation each time the page appears; this page
            // does not assign it until the page first appears.
            _viewModel.navigation = Navigation;
        }
    }
}
