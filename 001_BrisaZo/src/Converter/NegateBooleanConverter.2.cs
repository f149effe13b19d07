using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrisaZo.Converter
{
    [Preserve(AllMembers = true)]
    public class NegateBooleanConverter : IValueConverter
    {
        public NegateBooleanConverter() { }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value is treated as false, so the result is true.
            if (value == null)
                return true;

            // Any non-null value other than a bool throws on this cast.
            return !(bool)value;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
