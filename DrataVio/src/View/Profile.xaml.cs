/*
 * Code-behind for a profile page that lets the user change language through a picker. It reads the
 * view model from the binding context set during InitializeComponent and passes it the page's
 * Navigation on each appearance. The button opens the picker by focusing it. "Ok_Clicked" and
 * "Cancel_Clicked" messages both hide the picker, and only Ok runs the view model's
 * language-change command.
 */
using Rg.Plugins.Popup.Extensions;
using DrataVio.View;
using DrataVio.ViewModel;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profile : ContentPage
    {
        ProfileViewModel _viewModel;
        public Profile()
        {
            InitializeComponent();
            // The BindingContext must already be a ProfileViewModel from InitializeComponent, or
            // every later use of _viewModel fails.
            _viewModel = this.BindingContext as ProfileViewModel;

            MessagingCenter.Subscribe<Object>(this, "Ok_Clicked", (sender) =>
            {
                this.LanguagePicker.Unfocus();
                this.LanguagePicker.IsVisible = false;
                _viewModel.ChangeLanguageCommand.Execute(null);
                // Because this handler unsubscribes itself, only the first "Ok_Clicked" message
                // reaches this page instance, and later ones no longer change the language.
                MessagingCenter.Unsubscribe<Object>(this, "Ok_Clicked");
            });

            MessagingCenter.Subscribe<Object>(this, "Cancel_Clicked", (sender) =>
            {
                this.LanguagePicker.Unfocus();
                this.LanguagePicker.IsVisible = false;
            });
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model gets this page's Navigation here, so its navigation is available only
            // once the page has appeared.
            _viewModel.navigation = this.Navigation;
        }

        private void LanguagePicker_Unfocused(object sender, FocusEventArgs e)
        {
            this.LanguagePicker.IsVisible = false;
        }

        private void GradientButton_Clicked(object sender, EventArgs e)
        {
            // Opening the picker depends on this focus call, and losing focus later hides the
            // picker again.
            this.LanguagePicker.Focus();
        }
    }
}
