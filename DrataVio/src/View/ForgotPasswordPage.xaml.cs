/*
 * Loads the page's XAML, then hands the page's Navigation to the ForgotPasswordPageViewModel held
 * as its binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DrataVio.ViewModel;
using DrataVio.Resources;

namespace DrataVio.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class ForgotPasswordPage : ContentPage
	{
		public ForgotPasswordPage ()
		{
			// Must run first, since the next line reads BindingContext after the markup is loaded.
			InitializeComponent ();

			(BindingContext as ForgotPasswordPageViewModel).navigation = Navigation;
		}
	}
}
