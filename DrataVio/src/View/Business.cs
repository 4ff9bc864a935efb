/*
 * Xamarin.Forms page that builds its own BusinessViewModel as binding context and, on each
 * appearance, hands that view model the page's navigation object.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Business : ContentPage
    {
		ViewModel.BusinessViewModel _viewModel;

        public Business()
        {
            InitializeComponent();

            _viewModel = new ViewModel.BusinessViewModel();
            BindingContext = _viewModel;
        }

		protected override void OnAppearing()
		{
            try
            {
				base.OnAppearing();
                // Set here, not in the constructor, so the view model gets this page's navigation
                // once it is shown.
                _viewModel.navigation = this.Navigation;
            }
            catch { }
		}
    }
}
