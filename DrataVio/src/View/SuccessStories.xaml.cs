/*
 * Builds the view model from the user type, binds the page to it, and passes the page's navigation
 * to it each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrataVio.ViewModel;
using DrataVio.Resources;

namespace DrataVio.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SuccessStories : ContentPage
	{
        private SuccessStoriesViewModel _viewModel;
		public SuccessStories (string usertype)
		{
			InitializeComponent();
            _viewModel = new SuccessStoriesViewModel(usertype);
            this.BindingContext = _viewModel;
      
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model has no navigation until the page first appears.
            _viewModel.navigation = this.Navigation;
        }
    }
}
