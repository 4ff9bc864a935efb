using Xamarin.Forms;

namespace DrataVio.Controls
{
    /// <summary>
    /// Picker without an underline; CancelText labels the cancel button of the platform dialog.
    /// </summary>
    public class BorderlessPicker : Picker
    {
        public static readonly BindableProperty CancelTextProperty =
            BindableProperty.Create(nameof(CancelText), typeof(string), typeof(BorderlessPicker), null);

        public string CancelText
        {
            get { return (string)GetValue(CancelTextProperty); }
            set { SetValue(CancelTextProperty, value); }
        }
    }
}
