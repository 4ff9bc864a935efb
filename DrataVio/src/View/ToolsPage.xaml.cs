/*
 * Code-behind that loads the page's XAML, takes its binding context as the view model, and hands
 * that view model the page's navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrataVio.ViewModel;
using DrataVio.Controls;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolsPage : ContentPage
    {
        ToolsPageViewModel _viewModel;
        public ToolsPage()
        {
            InitializeComponent();
            // Read after InitializeComponent, so any binding context set in the XAML is already in
            // place.
            this._viewModel = BindingContext as ToolsPageViewModel;
            this._viewModel.navigation = Navigation;
        }
    }
}
