/*
 * Code-behind for a meeting page that binds to its own MeetingViewModel and closes the access-type
 * and country pickers when OK or Cancel messages arrive through MessagingCenter. It also passes
 * the page's Navigation to the view model each time the page appears.
 */
using System;
using DrataVio.Helper;
using DrataVio.Resources;
using DrataVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Meeting : ContentPage {
        public readonly MeetingViewModel _viewModel = new MeetingViewModel();
        public Meeting() {
            try {
                InitializeComponent();

                // XAML bindings on this page resolve against the same view model instance held in
                // _viewModel.
                BindingContext = _viewModel;
                #region Subscribe Pickers events
                // Access Type      
                MessagingCenter.Subscribe<object>(this, "OkAccessType_Clicked", (sender) => {
                    AccessTypePicker.Unfocus();
                });
                MessagingCenter.Subscribe<object>(this, "CancelAccessType_Clicked", (sender) => {
                    AccessTypePicker.Unfocus();
                });
                // Countries      
                MessagingCenter.Subscribe<object>(this, "OkCountry_Clicked", (sender) => {
                    CountryPicker.Unfocus();
                });
                MessagingCenter.Subscribe<object>(this, "CancelCountry_Clicked", (sender) => {
                    CountryPicker.Unfocus();
                });
                #endregion
            } catch (Exception) {
                
            }
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // Reassigned on every appearance, so the view model's navigation field holds this
            // page's Navigation from the first appearance onward.
            _viewModel.navigation = Navigation;
        }
    }
}
