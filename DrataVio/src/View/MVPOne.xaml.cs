/*
 * Creates a LeadershipTwoViewModel keyed "MVP1" as the page's binding context, then passes the
 * page's Navigation to that view model whenever the page appears.
 */
using DrataVio.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MVPOne
    {
        LeadershipTwoViewModel _viewModel = default;
        public MVPOne()
        {
            InitializeComponent();
            _viewModel = new LeadershipTwoViewModel("MVP1");
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Reassigned on every appearance, and any exception from this step or the base
                // call is caught and ignored.
                _viewModel.navigation = Navigation;
            }
            catch
            {
            }
        }
    }
}
