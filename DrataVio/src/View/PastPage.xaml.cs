/*
 * Xamarin.Forms page that, each time it appears, builds a new ConventionSectionPageViewModel from
 * its constructor string, binds to it, and gives it the page's navigation.
 */
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PastPage : ContentPage
    {
	    ConventionSectionPageViewModel _viewModel;
         string _param;
        public PastPage(string param)
        {
            InitializeComponent();
            _param = param;
        }
        /// <summary>
        /// Leaves _param null, and OnAppearing passes that null to the view model.
        /// </summary>
        public PastPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
           // A new view model replaces the old one on every appearance, so its state does not
           // carry over between visits.
           _viewModel = new ConventionSectionPageViewModel(_param);
            BindingContext = _viewModel;
            _viewModel.navigation = this.Navigation;
        }
    }

}
