/*
 * Inverts a boolean in both binding directions, so a two-way binding stays symmetric.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrisaZo.Converter
{
    [Preserve(AllMembers = true)]
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null parses as false and so yields true, while non-boolean text makes bool.Parse
            // throw.
            return !bool.Parse(value?.ToString() ?? "false");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !bool.Parse(value?.ToString() ?? "false");
        }
    }
}
