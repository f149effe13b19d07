using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrisaZo.Converter
{
    /// <summary>
    /// Keeps all members when the linker strips unused code, since the converter is only reached
    /// from XAML.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null)
                return Color.Default;

            // The converter parameter picks which colour set to use; an unknown parameter falls
            // through to Transparent.
            switch (parameter.ToString())
            {
                case "border":
                    // The cast throws if value is null or not a bool, so the final else branch is
                    // never reached.
                    if ((bool)value == true)
                        return Color.FromHex("#126503");
                    else if ((bool)value == false)
                        return Color.LightGray;
                    else
                        return Color.Transparent;
                case "background":
                    if ((bool)value == true)
                        return Color.LightGreen;
                    else if ((bool)value == false)
                        return Color.White;
                    else
                        return Color.Transparent;
                default:
                    break;
            }

            return Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
