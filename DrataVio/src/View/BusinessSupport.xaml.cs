using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessSupport : ContentPage
    {
        /// <summary>
        /// Tools hub: four buttons, each pushing one tool pack page.
        /// </summary>
        BusinessSupportViewModel _viewModel;
        public BusinessSupport()
        {
            InitializeComponent();
            _viewModel = new BusinessSupportViewModel();
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Handed over on every appearance, so the commands push onto this page's stack.
            _viewModel.navigation = Navigation;
        }
    }
}
