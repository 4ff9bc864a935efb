using Xamarin.Forms;

namespace DrataVio.Controls
{
    /// <summary>
    /// Picker without an underline, used on the register page.
    /// </summary>
    public class NonEventBorderLessPicker : Picker
    {
    }
}
