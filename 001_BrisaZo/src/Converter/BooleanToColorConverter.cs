/*
 * Maps a boolean binding value to a color, with the converter parameter choosing the palette:
 * "border", "background", or any other value for the toggle-button pair.
 */
using System;
using System.Globalization;
using BrisaZo.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrisaZo.Converter
{
    [Preserve(AllMembers = true)]
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter as string == "border")
            {
                // Null becomes "false" before parsing, so it counts as unselected, while text
                // other than true or false makes bool.Parse throw.
                var isSelected = bool.Parse(value?.ToString() ?? "false");
                return isSelected ? ColorConstants.DarkYellowFaded : Color.LightGray;
            }

            if (parameter as string == "background")
                return bool.Parse(value?.ToString() ?? "false") ? Color.LightGreen : Color.White;


            var selected = bool.Parse(value?.ToString() ?? "false");
            return selected ? ColorConstants.BlackToggleButton : ColorConstants.BackgroundColour;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the toggle-button pair reverses: BlackToggleButton gives true, and any other
            // color gives false.
            return (Color)value == ColorConstants.BlackToggleButton;
        }
    }
}
