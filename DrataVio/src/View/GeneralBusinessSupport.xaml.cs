/*
 * Builds a support page whose content comes from a view model chosen by the title string passed
 * in. Each recognised label gives the view model its own pair of string arguments and sets a
 * localized page title. The chosen view model becomes the binding context, and each time the page
 * appears it receives the page's navigation object.
 */
using DrataVio.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DrataVio.Resources;
namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralBusinessSupport : ContentPage
    {
        /// <summary>
        /// Stays null when the constructor's title matches no branch.
        /// </summary>
        GeneralBusinessSupportViewModel _viewModel;
        public GeneralBusinessSupport(String TitleText)
        {
            InitializeComponent();
            // Comparison is exact and case-sensitive, so "onboarding" falls through every branch;
            // "Onboarding" yields arguments ("4", "9") and the onboarding title.
            if (TitleText == "Onboarding")
            {
                _viewModel = new GeneralBusinessSupportViewModel("4",  "9");
                Title = AppResources.TxtOnboarding;
            }
            else if (TitleText == "TR90")
            {
                _viewModel = new GeneralBusinessSupportViewModel("3","5");
                Title = AppResources.TxtTRDuo;
            }
            else if (TitleText == "Duo")
            {
                _viewModel = new GeneralBusinessSupportViewModel("3","6");
                Title = AppResources.TxtNutrition;
            }
            else if (TitleText == "Spa")
            {
                _viewModel = new GeneralBusinessSupportViewModel("3", "7");
                Title = AppResources.TxtSkinBeauty;
            } 
            else if (TitleText == "Nutriol")
            {
                _viewModel = new GeneralBusinessSupportViewModel("3","8");
                Title = AppResources.TxtNutriol;
            }
            else if (TitleText == "Sales & Closing")
            {
                _viewModel = new GeneralBusinessSupportViewModel("4", "10");
                Title = AppResources.TxtSalesClosing;
            }
            else if (TitleText == "Activation")
            {
                _viewModel = new GeneralBusinessSupportViewModel("4", "11");
                Title = AppResources.TxtActivation;
            }
            else if (TitleText == "Servicing")
            {
                _viewModel = new GeneralBusinessSupportViewModel("4", "12");
                Title = AppResources.TxtServicing;
            }

            // With no matching label this binds null and leaves Title unset.
            BindingContext = _viewModel;
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                 
                // Refreshed on every appearance; if _viewModel is null the exception is swallowed
                // by the empty catch.
                _viewModel.navigation = this.Navigation; ;
            }
            catch { }
        }
    }
}
