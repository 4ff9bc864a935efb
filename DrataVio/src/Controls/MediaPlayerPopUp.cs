using Xamarin.Forms;

namespace DrataVio.Controls
{
    /// <summary>
    /// Area of the tools page that holds media playback; hidden until used.
    /// </summary>
    public class MediaPlayerPopUp : ContentView
    {
    }
}
