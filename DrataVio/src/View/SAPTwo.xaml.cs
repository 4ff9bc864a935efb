/*
 * Backs a Xamarin.Forms page bound to a LeadershipViewModel built with the key "SAP2", and hands
 * that view model the page's Navigation whenever the page appears.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrataVio.ViewModel;
using DrataVio.Model;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SAPTwo : ContentPage
    {
        private LeadershipViewModel _viewModel;

        public SAPTwo()
        {
            InitializeComponent();
            _viewModel = new LeadershipViewModel("SAP2");
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The view model has no navigation until the page first appears, and this is
                // refreshed on each appearance.
                _viewModel.navigation = Navigation;
            }
            catch
            {
            }
        }
    }
}
