using Xamarin.Forms;

namespace DrataVio.Controls
{
    /// <summary>
    /// Date picker that shows Placeholder until a date is chosen; CancelText labels the cancel
    /// button of the platform dialog.
    /// </summary>
    public class NullableDatePicker : DatePicker
    {
        public static readonly BindableProperty CancelTextProperty =
            BindableProperty.Create(nameof(CancelText), typeof(string), typeof(NullableDatePicker), null);

        public string Placeholder { get; set; }

        public string CancelText
        {
            get { return (string)GetValue(CancelTextProperty); }
            set { SetValue(CancelTextProperty, value); }
        }
    }
}
