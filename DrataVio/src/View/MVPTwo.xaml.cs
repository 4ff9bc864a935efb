/*
 * Builds a LeadershipTwoViewModel keyed "MVP2", binds it as the page's data context, and passes
 * the page's Navigation to it each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrataVio.ViewModel;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MVPTwo : ContentPage
    {
        LeadershipTwoViewModel _viewModel;

        public MVPTwo()
        {
            InitializeComponent();
            _viewModel = new LeadershipTwoViewModel("MVP2");

            this.BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Any exception from the base call or this assignment is swallowed.
                _viewModel.navigation = this.Navigation;
            }
            catch
            {
            }
        }
    }
}
