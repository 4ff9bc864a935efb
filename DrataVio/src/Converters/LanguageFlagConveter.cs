using System;
using System.Globalization;
using Xamarin.Forms;

namespace DrataVio.Converters
{
    /// <summary>
    /// Maps the selected language ("English", "Chinese" or "Bahasa", as SessionHelper stores it)
    /// to the image of its flag; any other value gives no image.
    /// </summary>
    public class LanguageFlagConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as string)
            {
                case "English":
                    return ImageSource.FromFile("flag_english.png");
                case "Chinese":
                    return ImageSource.FromFile("flag_chinese.png");
                case "Bahasa":
                    return ImageSource.FromFile("flag_bahasa.png");
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
