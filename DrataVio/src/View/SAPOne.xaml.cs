/*
 * Xamarin Forms page that creates a LeadershipViewModel for "SAP1", binds to it, and gives it the
 * page's Navigation each time the page appears.
 */
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SAPOne : ContentPage
    {
        LeadershipViewModel _viewModel;
        public SAPOne()
        {
            InitializeComponent();
            _viewModel = new LeadershipViewModel("SAP1");
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Assigned on each appearance, after the base call, so the view model gets the
                // page's Navigation while the page is shown.
                _viewModel.navigation = Navigation;
            }
            catch
            {
            }
        }
    }
}
