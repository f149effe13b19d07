using System.Collections.Generic;

namespace BrisaZo.Models.PomVom
{
    /// <summary>
    /// The rides that take photos.
    /// </summary>
    public class RideIndex
    {
        public List<Attraction> AttractionCodes { get; set; }
    }
}
