using Newtonsoft.Json.Converters;

namespace BrisaZo.Formatters
{
    /// <summary>
    /// Writes (and reads) a date as yyyy-MM-dd, with no time of day.
    /// </summary>
    public class DateTimeFormatConverter : IsoDateTimeConverter
    {
        public DateTimeFormatConverter()
        {
            DateTimeFormat = "yyyy-MM-dd";
        }
    }
}
