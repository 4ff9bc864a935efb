using Android.App;
using Android.OS;
using DrataVio;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace galriVio.Droid
{
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
            // The push service's token for this device, which the Dashboard registers with the server.
            Application.Current.Properties["Token"] = PushTokenService.Token;
        }
    }
}
