using DrataVio.ViewModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TR90 : ContentPage
    {
        private GeneralPackBusinessModel _viewModel;
        public TR90()
        {
            InitializeComponent();
            // The five string arguments are passed to GeneralPackBusinessModel as given; the XAML
            // binds its ToolsSharingLegend, ToolsWhyLanveFen, ToolsSales, ToolsProduct lists and
            // OnToolSelected command.
            _viewModel = new GeneralPackBusinessModel("2", "3", "4","21","22");
            Title = DrataVio.Resources.AppResources.TxtTR90;
            this.BindingContext = this._viewModel;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Navigation is handed over on each appearance so the model's OnToolSelected can
                // push pages from this page's stack.
                _viewModel.navigation = Navigation;
            }
            catch
            {

            }
        }
    }
}
