using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrisaZo.Converter
{
    /// <summary>
    /// Keeps all members from being stripped by the linker, since only XAML refers to them.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BooleanToThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no parameter, or any parameter other than "border", a Color is returned rather
            // than a Thickness.
            if (parameter == null)
                return Color.Default;

            if (parameter.ToString() == "border")
            {
                // The cast throws on a null or non-bool value. True gives a thick border of 6 and
                // false a thin one of 2.
                if ((bool)value == true)
                    return new Thickness(6);
                else if ((bool)value == false)
                    return new Thickness(2);
            }

            return Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
