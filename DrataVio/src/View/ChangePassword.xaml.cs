/*
 * Code-behind for a page that loads its XAML layout and binds it to a password-change view model
 * that each page instance creates.
 */
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        public readonly ChangePasswordViewModel _viewModel = new ChangePasswordViewModel();
        public ChangePassword()
        {
            InitializeComponent();
            // Set after InitializeComponent, so the bindings declared in the XAML resolve against
            // this view model.
            BindingContext = _viewModel;
        }
    }
}
