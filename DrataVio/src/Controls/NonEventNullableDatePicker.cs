/*
 * Adds three bindable string properties to the date picker, each defaulting to null; the CLR
 * properties only wrap GetValue and SetValue, so values set in code, in XAML, by a binding or by a
 * style all land in the same store.
 */
using Xamarin.Forms;

namespace DrataVio.Controls
{
    /// <summary>
    /// Date picker whose platform dialog uses DateLocale (a culture name such as "en-GB") and
    /// CancelText; Placeholder is shown until a date is chosen.
    /// </summary>
    public class NonEventNullableDatePicker : DatePicker
    {
        public static readonly BindableProperty DateLocaleProperty =
            BindableProperty.Create(nameof(DateLocale), typeof(string), typeof(NonEventNullableDatePicker), null);

        public static readonly BindableProperty CancelTextProperty =
            BindableProperty.Create(nameof(CancelText), typeof(string), typeof(NonEventNullableDatePicker), null);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(NonEventNullableDatePicker), null);

        public string DateLocale
        {
            get { return (string)GetValue(DateLocaleProperty); }
            set { SetValue(DateLocaleProperty, value); }
        }

        public string CancelText
        {
            get { return (string)GetValue(CancelTextProperty); }
            set { SetValue(CancelTextProperty, value); }
        }

        /// <summary>
        /// Unlike NullableDatePicker's plain Placeholder auto-property, this one is backed by
        /// PlaceholderProperty, so it can be bound, styled and observed for changes.
        /// </summary>
        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }
    }
}
