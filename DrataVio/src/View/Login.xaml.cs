using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DrataVio.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        /// <summary>
        /// Sign-in page; its XAML sets a LoginViewModel as BindingContext.
        /// </summary>
        public Login()
        {
            InitializeComponent();
        }
    }
}
