using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : ContentPage
    {
        public MasterPage()
        {
            // Builds the page's elements from its XAML, which the attribute above compiles at
            // build time.
            InitializeComponent();
        }
    }
}
