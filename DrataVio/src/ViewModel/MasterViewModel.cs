/*
 * Supplies a command that passes the selected item, as its parameter, to NavigateToNextPage.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace DrataVio.ViewModel
{
    public class MasterViewModel
    {
        public ICommand NavigationCommand => new Command(NavigateToNextPage);

        void NavigateToNextPage(object selectedItem) { }
    }
}
