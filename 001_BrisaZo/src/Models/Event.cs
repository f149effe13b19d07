namespace BrisaZo.Models
{
    /// <summary>
    /// A show or event on the what's on list.
    /// </summary>
    public class Event
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Time { get; set; }
        public string BgColourString { get; set; }
        public string TextColourString { get; set; }
        public string ImageUrl { get; set; }
        public string VenueImageUrl { get; set; }
        public string BookImageUrl { get; set; }
        public bool IsBookable { get; set; }
        public string BookUrl { get; set; }
    }
}
