/*
 * A plain data holder for one photo, with no checks on its values.
 */
using System;

namespace BrisaZo.Models.PomVom
{
    /// <summary>
    /// A photo in the photo service.
    /// </summary>
    public class MediaItem
    {
        public string MediaId { get; set; }
        public string Url { get; set; }
        public string MediumUrl { get; set; }
        public DateTime Date { get; set; }
        public bool IsLocked { get; set; }
        /// <summary>
        /// Kept as a code string, not as an Attraction object.
        /// </summary>
        public string AttractionCode { get; set; }
        public string ReferenceNumber { get; set; }
    }
}
