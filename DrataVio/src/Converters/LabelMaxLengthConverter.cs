using System;
using System.Globalization;
using Xamarin.Forms;

namespace DrataVio.Converters
{
    /// <summary>
    /// Shortens a text longer than MaxLength characters to its first MaxLength characters
    /// followed by "...".
    /// </summary>
    public class LabelMaxLengthConverter : IValueConverter
    {
        private const int MaxLength = 50;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value as string;
            if (text == null || text.Length <= MaxLength)
            {
                return text;
            }
            return text.Substring(0, MaxLength) + "...";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
