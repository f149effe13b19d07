namespace BrisaZo.Models
{
    /// <summary>
    /// A date a season pass holder may visit; BackgroundColor is a colour string such as #RRGGBB.
    /// </summary>
    public class SeasonPassDate
    {
        public long Id { get; set; }
        public string OpenDateString { get; set; }
        public string TimeFromString { get; set; }
        public string TimeToString { get; set; }
        public bool IsLocked { get; set; }
        public bool IsAtCapacity { get; set; }
        public bool IsBooked { get; set; }
        public string BackgroundColor { get; set; }
    }
}
