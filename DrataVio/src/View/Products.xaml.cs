/*
 * Code-behind for a page that builds one ProductsViewModel per page instance, binds the page to
 * it, and hands it the page's Navigation each time the page appears.
 */
using System;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Products : ContentPage
	{
        ProductsViewModel _viewModel;
        public Products()
        {
            InitializeComponent();
            _viewModel = new ProductsViewModel();
            this.BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Reassigned on every appearance, after the base handler has run.
                _viewModel.navigation = Navigation;
            }
            catch (Exception e)
            {
            }

        }
    }
}
