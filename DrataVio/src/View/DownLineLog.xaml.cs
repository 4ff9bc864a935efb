/*
 * Builds a view model from the given upline user and sets it as the binding context of this
 * compiled XAML page.
 */
using DrataVio.DTO;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownLineLog : ContentPage
    {
        DownLineLogViewModel _viewModel;
        public DownLineLog(UpLineUserDTO upLine)
        {
            InitializeComponent();
            // Each page instance gets its own view model for the upline it was opened with.
            _viewModel = new DownLineLogViewModel(upLine);
            BindingContext = _viewModel;
        }
    }
}
