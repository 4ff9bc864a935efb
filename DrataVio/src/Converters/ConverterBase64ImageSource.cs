/*
 * Image binding converter. It decodes a base64 string into bytes once, then returns an ImageSource
 * that opens a new MemoryStream over those bytes each time the image loads.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace DrataVio.Converters
{
    /// <summary>
    /// Turns a base64-encoded image into an ImageSource; null or empty gives no image.
    /// </summary>
    public class ConverterBase64ImageSource : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string is treated like null and gives no image.
            string base64 = value as string;
            if (string.IsNullOrEmpty(base64))
            {
                return null;
            }
            // Throws FormatException if the text is not plain base64, for example if it still
            // carries a prefix such as "data:".
            byte[] bytes = System.Convert.FromBase64String(base64);
            // The factory makes a fresh stream on every call, so the image can load more than once
            // without reading a stream that is already used up.
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
