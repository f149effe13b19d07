/*
 * Serves IRideBooking by passing each call straight to ServiceClient.Shared, along with the Vip
 * flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BrisaZo.Communications;
using BrisaZo.Communications.Responses;
using BrisaZo.Interfaces;

namespace BrisaZo.Services
{
    /// <summary>
    /// Books an Enso ride through the Enso ticket endpoints (not VIP).
    /// </summary>
    public class EnsoRideBooking : IRideBooking
    {
        /// <summary>
        /// Both methods read this on every call, so a subclass that overrides it, as
        /// EnsoVipRideBooking does, changes what both send.
        /// </summary>
        protected virtual bool Vip => false;

        public Task<TicketResponse> GetTicketItems()
        {
            return ServiceClient.Shared.GetEnsoETickets(Vip);
        }

        public Task<CheckTicketsResponse> CheckTickets(long rideId, List<string> barcodes)
        {
            return ServiceClient.Shared.CheckEnsoETickets(Vip, rideId, barcodes);
        }
    }
}
