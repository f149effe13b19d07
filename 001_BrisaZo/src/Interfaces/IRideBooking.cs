/*
 * Shared ticket-listing and ticket-checking contract, where checks send a ride id with barcodes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BrisaZo.Communications.Responses;

namespace BrisaZo.Interfaces
{
    public interface IRideBooking
    {
        Task<TicketResponse> GetTicketItems();
        Task<CheckTicketsResponse> CheckTickets(long rideId, List<string> barcodes);
    }
}
