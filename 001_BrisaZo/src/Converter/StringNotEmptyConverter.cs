/*
 * Turns a bound string into a bool that is true only when it has visible characters, for use in
 * visibility bindings.
 */
using System;
using System.Globalization;
using FFImageLoading;
using Xamarin.Forms;

namespace BrisaZo.Converter
{
    /// <summary>
    /// Marks every member to be kept by the linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class StringNotEmptyConverter : IValueConverter
    {
        public StringNotEmptyConverter() { }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // "abc" gives true; null, "" and "   " give false. A non-string value fails the cast.
            return !string.IsNullOrWhiteSpace((string)value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
