/*
 * Rebuilds the page's view model from a stored parameter each time the page appears, binds it, and
 * gives it the page's navigation.
 */
using DrataVio.Controls;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpcomingPage : ContentPage
    {
        ConventionSectionPageViewModel _viewModel;
        /// <summary>
        /// Stays null when the parameterless constructor is used, and is then passed as null to the
        /// view model.
        /// </summary>
        string _param;

        public UpcomingPage()
        {
            InitializeComponent();  
        }

        public UpcomingPage(string param)
        {
            InitializeComponent();
            _param = param;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new view model replaces the previous one on every appearance.
            _viewModel = new ConventionSectionPageViewModel(_param);
            BindingContext = _viewModel;
            _viewModel.navigation = this.Navigation;            
        }
       
    }
}
