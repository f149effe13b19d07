/*
 * Turns a selection flag into a border width. With the parameter "border", true gives 4 and false
 * or null gives 1, and any other parameter gives 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrisaZo.Converter
{
    [Preserve(AllMembers = true)]
    public class BooleanToThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter as string == "border")
            {
                var isSelected = bool.Parse(value?.ToString() ?? "false");
                return isSelected ? 4 : 1;
            }

            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always returns 0, whatever width comes back.
            return 0;
        }
    }
}
