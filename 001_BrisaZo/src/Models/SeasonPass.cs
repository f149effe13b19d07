using System;

namespace BrisaZo.Models
{
    /// <summary>
    /// A season pass and its holder.
    /// </summary>
    public class SeasonPass
    {
        public string PassNo { get; set; }
        public string FullName { get; set; }
        public string ImageSource { get; set; }
        public DateTime ValidUntil { get; set; }
    }
}
