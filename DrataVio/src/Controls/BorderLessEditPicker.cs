using Xamarin.Forms;

namespace DrataVio.Controls
{
    /// <summary>
    /// Picker without an underline, used on the edit profile page.
    /// </summary>
    public class BorderLessEditPicker : Picker
    {
    }
}
