namespace BrisaZo.Models.PomVom
{
    /// <summary>
    /// A ride that takes photos.
    /// </summary>
    public class Attraction
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string IconUrl { get; set; }
    }
}
