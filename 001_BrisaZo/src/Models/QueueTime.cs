/*
 * A plain data holder for one ride's queue state. IsOpen and IsClosed are separate flags, and
 * nothing here keeps them opposite.
 */
namespace BrisaZo.Models
{
    /// <summary>
    /// A ride's current queue time and what can be booked for it.
    /// </summary>
    public class QueueTime
    {
        public long Id { get; set; }
        public long RideId { get; set; }
        public string Ride { get; set; }
        public int Order { get; set; }
        public int QueueTimeMinutes { get; set; }
        public bool IsOpen { get; set; }
        public bool IsClosed { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsEasyPass { get; set; }
        public bool HasRidePhotography { get; set; }
        public bool ShowMessage { get; set; }
        public string Message { get; set; }
        public bool ShowSpeedyOne { get; set; }
        /// <summary>
        /// A second queue time, held beside QueueTimeMinutes rather than in place of it.
        /// </summary>
        public int SpeedyOneQueueTimeMinutes { get; set; }
        /// <summary>
        /// Ready-made text, not a number, so no sums can be made with it.
        /// </summary>
        public string OnePriceString { get; set; }
        public bool ShowEnso { get; set; }
    }
}
