/*
 * Shows the details of one ToolDTO. The constructor hands the tool to a ToolDetailsPageViewModel,
 * binds it and gives it the page's Navigation, then picks a localized title from the tool's
 * category and sub-category codes. Web view navigation events drive the view model's busy flag.
 * The back button closes an open web view or PDF viewer before leaving the page.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DrataVio.Controls;
using DrataVio.DTO;
using DrataVio.Resources;
using DrataVio.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ToolDetailsPage : ContentPage
	{
		private ToolDetailsPageViewModel _viewModel;
		public ToolDetailsPage(ToolDTO tool)
		{
			InitializeComponent();
			_viewModel = new ToolDetailsPageViewModel(tool);
			BindingContext = _viewModel;
			// The view model gets the page's navigation stack so it can push or pop pages itself.
			_viewModel.navigation = Navigation;
			
			// Codes are compared as strings. Each category/sub-category pair appears once, so at
			// most one branch sets Title, and an unlisted pair such as "3"/"9" leaves the title
			// unchanged.
			if (tool.category == "1" && tool.sub_category == "1")
			{
				Title = AppResources.TxtSharingBytheLegend;
			}
			else if (tool.category == "1" && tool.sub_category == "2")
			{
				Title = AppResources.TxtWhyLanveFen;
			}
			
			
			if (tool.category == "2" && tool.sub_category == "3")
			{
				Title = AppResources.TxtSharingBytheLegend;
			}
			else if (tool.category == "2" && tool.sub_category == "4")
			{
				Title = AppResources.TxtWhyLanveFen;
			}
			else if (tool.category == "3" && tool.sub_category == "5")
			{
				Title = AppResources.TxtTR90;
			}
			else if (tool.category == "3" && tool.sub_category == "6")
			{
				Title = AppResources.TxtDuo;
			}
			if (tool.category == "3" && tool.sub_category == "7")
			{
				Title = AppResources.TxtSpa;
			}
			else if (tool.category == "3" && tool.sub_category == "8")
			{
				Title = AppResources.TxtNutriol;
			}
			if (tool.category == "4" && tool.sub_category == "9")
			{
				Title = AppResources.TxtOnboarding;
			}
			else if (tool.category == "4" && tool.sub_category == "10")
			{
				Title = AppResources.TxtSalesClosing;
			}
			else if (tool.category == "4" && tool.sub_category == "11")
			{
				Title = AppResources.TxtActivation;
			}
			else if (tool.category == "4" && tool.sub_category == "12")
			{
				Title = AppResources.TxtServicing;
			}
			else if (tool.category == "4" && tool.sub_category == "16")
			{
				Title = AppResources.TxtBusiness;
			}
			
			if (tool.category == "3" && tool.sub_category == "15")
			{
				Title = AppResources.TxtProducts;
			}
			
			
			if (tool.category == "2" && tool.sub_category == "21")
			{
				Title = AppResources.TxtProducts;
			}
			else if (tool.category == "2" && tool.sub_category == "22")
			{
				Title = AppResources.TxtSales;
			}
			
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			// The view model's disappearing handler runs before the base page handler.
			_viewModel.OnPageDisAppearing();
			base.OnDisappearing();
		}
		private void webView_Navigating(object sender, WebNavigatingEventArgs e)
		{
			// While the SoundCloud flag is set, web view loads leave IsBusy untouched, so they do
			// not toggle the busy indicator.
			if (!_viewModel.IsSoundCloudTapped)
			{
				_viewModel.IsBusy = true;
			}
		}
		private void webView_Navigated(object sender, WebNavigatedEventArgs e)
		{
			if (!_viewModel.IsSoundCloudTapped)
			{
				_viewModel.IsBusy = false;
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the press. The web view is checked first, so if both
			// overlays are visible, one press closes only the web view.
			if (_viewModel.IsWebVisible)
			{
				_viewModel.CloseWebViewCommand.Execute(null);
				return true;
			}
			else if (_viewModel.IsPdfViewerVisible)
			{
				_viewModel.IsPdfViewerVisible = false;
				return true;
			}
			else
			{
				// Returning false lets the default back handling leave the page.
				return false;
			}
		}
	}
}
