/*
 * Gives Entry four bindable properties for a bordered field that can show a validation error: a
 * normal border colour, an error border colour that defaults to red, an error text that defaults
 * to empty, and an error flag that defaults to false. The class holds this state only and contains
 * no logic of its own.
 */
using Xamarin.Forms;

namespace DrataVio.Controls
{
    /// <summary>
    /// Entry with a border colour and a validation state; the platform renderer draws the border
    /// in BorderErrorColor while IsBorderErrorVisible is true.
    /// </summary>
    public class CustomEntry : Entry
    {
        /// <summary>
        /// With Color.Default, the platform's usual colour applies whenever nothing sets this
        /// property.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomEntry), Color.Default);

        public static readonly BindableProperty BorderErrorColorProperty =
            BindableProperty.Create(nameof(BorderErrorColor), typeof(Color), typeof(CustomEntry), Color.Red);

        public static readonly BindableProperty ErrorTextProperty =
            BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(CustomEntry), string.Empty);

        /// <summary>
        /// The register page binds this two-way to a field's IsNotValid, so a change made here also
        /// flows back to the view model.
        /// </summary>
        public static readonly BindableProperty IsBorderErrorVisibleProperty =
            BindableProperty.Create(nameof(IsBorderErrorVisible), typeof(bool), typeof(CustomEntry), false);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Color BorderErrorColor
        {
            get { return (Color)GetValue(BorderErrorColorProperty); }
            set { SetValue(BorderErrorColorProperty, value); }
        }

        public string ErrorText
        {
            get { return (string)GetValue(ErrorTextProperty); }
            set { SetValue(ErrorTextProperty, value); }
        }

        public bool IsBorderErrorVisible
        {
            get { return (bool)GetValue(IsBorderErrorVisibleProperty); }
            set { SetValue(IsBorderErrorVisibleProperty, value); }
        }
    }
}
