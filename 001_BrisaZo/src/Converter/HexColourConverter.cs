/*
 * Converts a hex colour string from a binding into a Xamarin.Forms Color. It works one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrisaZo.Converter
{
    public class HexColourConverter : IValueConverter
    {
        public HexColourConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and "" both give Transparent. A non-string value fails the cast instead.
            if (string.IsNullOrEmpty((string)value))
                return Color.Transparent;

            // For example, "#FF0000" gives opaque red.
            return Color.FromHex((string)value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A two-way binding that writes back through this converter would throw here.
            throw new NotImplementedException();
        }
    }
}
