/*
 * Declares a view model that adds nothing to BaseViewModel.
 */
using DrataVio.Model;
using DrataVio.View;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    public class ConventionPageViewModel : BaseViewModel
    {
    }
}
