/*
 * Binds the page to a FeedsViewViewModel built from the story passed to the constructor.
 */
using DrataVio.DTO;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedsView : ContentPage
    {
        /// <summary>
        /// One story: image, title, date, text, its link and its video.
        /// </summary>
        FeedsViewViewModel _viewModel;
        public FeedsView(StoriesDTO story)
        {
            InitializeComponent();
            _viewModel = new FeedsViewViewModel(story);
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Handed over on every appearance, so the view model only has this page's navigation
            // once the page is shown.
            _viewModel.navigation = Navigation;
        }
    }
}
