/*
 * Starting the app logs the Login page and leaves a non-empty push token in the application
 * properties.
 */
using DrataVio.View;
using Xamarin.Forms;
using Xunit;

namespace DrataVio.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsLoginAndHandsOverThePushToken()
        {
            using (var app = new AppHost())
            {
                app.WaitFor<Login>();

                Assert.Contains("[page] DrataVio.View.Login", app.Log);
                Assert.False(string.IsNullOrEmpty(Application.Current.Properties["Token"] as string));
            }
        }
    }
}
