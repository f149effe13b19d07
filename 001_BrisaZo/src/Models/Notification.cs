using System;

namespace BrisaZo.Models
{
    /// <summary>
    /// A message in the user's notification list.
    /// </summary>
    public class Notification
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public string ImageUrl { get; set; }
        public bool IsUnread { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
