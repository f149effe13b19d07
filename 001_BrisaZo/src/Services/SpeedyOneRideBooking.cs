using System.Collections.Generic;
using System.Threading.Tasks;
using BrisaZo.Communications;
using BrisaZo.Communications.Responses;
using BrisaZo.Interfaces;

namespace BrisaZo.Services
{
    /// <summary>
    /// Books a Speedy One ride through the Speedy One ticket endpoints.
    /// </summary>
    public class SpeedyOneRideBooking : IRideBooking
    {
        public Task<TicketResponse> GetTicketItems()
        {
            return ServiceClient.Shared.GetSpeedyOneETickets();
        }

        public Task<CheckTicketsResponse> CheckTickets(long rideId, List<string> barcodes)
        {
            return ServiceClient.Shared.CheckSpeedyOneETickets(rideId, barcodes);
        }
    }
}
