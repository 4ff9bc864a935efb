using Xamarin.Forms;

namespace DrataVio.Controls
{
    /// <summary>
    /// Busy overlay: a translucent cover with a spinner, shown by the pages while IsBusy is true.
    /// </summary>
    public class LoadingViewPopUp : ContentView
    {
        public LoadingViewPopUp()
        {
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.3);
            Content = new ActivityIndicator
            {
                IsRunning = true,
                Color = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
        }
    }
}
