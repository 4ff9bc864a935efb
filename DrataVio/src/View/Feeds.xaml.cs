/*
 * Xamarin.Forms page that binds to a new FeedViewModel and gives it the page's navigation whenever
 * the page appears.
 */
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Feeds : ContentPage
	{
        FeedViewModel _viewModel;
		
		public Feeds()
		{
			InitializeComponent();
			_viewModel = new FeedViewModel();
			BindingContext = _viewModel;
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Until the page first appears, the view model's navigation is not set by this page.
			_viewModel.navigation = Navigation;
		}
	}
}
