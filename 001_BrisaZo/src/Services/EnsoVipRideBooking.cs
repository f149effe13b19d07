using System.Collections.Generic;
using System.Threading.Tasks;
using BrisaZo.Communications;
using BrisaZo.Communications.Responses;
using BrisaZo.Interfaces;

namespace BrisaZo.Services
{
    /// <summary>
    /// Books an Enso VIP ride through the Enso ticket endpoints with the VIP flag.
    /// </summary>
    public class EnsoVipRideBooking : IRideBooking
    {
        public Task<TicketResponse> GetTicketItems()
        {
            return ServiceClient.Shared.GetEnsoETickets(true);
        }

        public Task<CheckTicketsResponse> CheckTickets(long rideId, List<string> barcodes)
        {
            return ServiceClient.Shared.CheckEnsoETickets(true, rideId, barcodes);
        }
    }
}
