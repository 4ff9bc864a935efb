/*
 * Code-behind for a page that creates one SuccessStoryUsersViewModel, binds its XAML to it, and
 * hands it the page's Navigation whenever the page appears.
 */
using DrataVio.Resources;
using DrataVio.ViewModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuccessStoryUsers : ContentPage
    {
        SuccessStoryUsersViewModel successStoryUsersViewModel = new SuccessStoryUsersViewModel();

        public SuccessStoryUsers()
        {
            InitializeComponent();
            BindingContext = successStoryUsersViewModel;

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, after construction, so the view model's navigation field
            // stays unset until the page is first shown.
            successStoryUsersViewModel.navigation = Navigation;
        }
    }
}
