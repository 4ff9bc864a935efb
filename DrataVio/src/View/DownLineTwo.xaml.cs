/*
 * Creates a view model from the passed user and makes it the page's binding context, then hands it
 * the page's navigation each time the page appears.
 */
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DownLineTwo : ContentPage
	{
        DownLineTwoViewModel _viewModel;

		public DownLineTwo (DTO.UserDTO user)
		{
			InitializeComponent ();

            _viewModel = new DownLineTwoViewModel(user);
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.navigation = Navigation;
        }
    }
}
