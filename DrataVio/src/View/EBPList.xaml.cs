/*
 * Creates its own view model, makes it the page's binding context, and passes the page's
 * Navigation to it each time the page appears.
 */
using DrataVio.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EBPList : ContentPage
    {
        EBPListViewModel _viewModel;
        public EBPList()
        {
            InitializeComponent();
            _viewModel = new EBPListViewModel();
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Any exception thrown here is caught and ignored.
                _viewModel.navigation = Navigation;
            }
            catch (Exception ex)
            {

            }
        }
    }
}
