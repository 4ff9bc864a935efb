/*
 * Page that wraps one EBP record in a view model, binds to it and shows the record's title; each
 * time the page appears, it passes its navigation to the view model.
 */
using DrataVio.DTO;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EBPPlus : ContentPage
    {
        EBPPlusViewModel _viewModel;
        public EBPPlus(EBPDTO ebp)
        {
            InitializeComponent();
            // A null ebp throws, at the latest when its Title is read below.
            _viewModel = new EBPPlusViewModel(ebp);
            this.BindingContext = _viewModel;
            Title = ebp.Title;
        }
        protected override void OnAppearing()
        {
            // Any exception here is swallowed, so the view model's navigation stays as it was.
            try
            {
                base.OnAppearing();
                _viewModel.navigation = this.Navigation;
            }
            catch { }
        }
    }
}
