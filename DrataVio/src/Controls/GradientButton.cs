using Xamarin.Forms;

namespace DrataVio.Controls
{
    /// <summary>
    /// Button drawn with a gradient by the platform renderer; pages style it with StandardButton.
    /// </summary>
    public class GradientButton : Button
    {
    }
}
