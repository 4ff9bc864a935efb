using System;
using System.Globalization;
using Xamarin.Forms;

namespace DrataVio.Converters
{
    /// <summary>
    /// Shows a server time of day ("HH:mm:ss", e.g. "14:30:00") as "hh:mm tt" ("02:30 PM").
    /// A value in any other form is shown as it is.
    /// </summary>
    public class StringToDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (DateTime.TryParseExact(value as string, "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time))
            {
                return time.ToString("hh:mm tt", culture);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
