/*
 * Registration page code-behind: takes its view model from the binding context, gives it the
 * page's navigation on each appearance, and on the register button validates fields before
 * awaiting the view model's sign-up.
 */
using DrataVio.Controls;
using DrataVio.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Register : ContentPage
    {
        DrataVio.ViewModel.RegisterViewModel _viewModel;
        public Register()
        {
            InitializeComponent();
            // Read after InitializeComponent, which builds the page from its markup.
            _viewModel = BindingContext as DrataVio.ViewModel.RegisterViewModel;
            // Messenger broadcasts from any sender drop focus from the country picker and
            // birth-date controls.
            MessagingCenter.Subscribe<object>(this, "OkSelect_Clicked", (sender) => {
                CountryPicker.Unfocus();
            });
            MessagingCenter.Subscribe<object>(this, "RegisterClicked", (sender) => {
                registerDOB.Unfocus();
            });
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.navigation = Navigation;
        }
        private async void btnRegister_Clicked(object sender, EventArgs e)
        {
            ValidateAllFields();
            await _viewModel.SignUpClicked();
        }
    }
}
