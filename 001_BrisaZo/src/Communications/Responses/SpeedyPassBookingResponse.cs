/*
 * Speedy pass booking status: whether a purchase is allowed, whether bookings exist, and the
 * active bookings themselves.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrisaZo.Models;

namespace BrisaZo.Communications.Responses
{
    public class SpeedyPassBookingResponse
    {
        /// <summary>
        /// Read from the "purchase_speedy_pass" key.
        /// </summary>
        [JsonProperty("purchase_speedy_pass")]
        public bool CanPurchaseSpeedyPass { get; set; }
        
        [JsonProperty("has_bookings")]
        public bool HasBookings { get; set; }
        
        [JsonProperty("bookings")]
        public List<ActiveBooking> Bookings { get; set; }
    }
}
