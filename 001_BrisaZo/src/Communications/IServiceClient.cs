/*
 * Declares the main backend API as a Refit interface. Refit generates an implementation that turns
 * each call into an HTTP request against the base address of the HttpClient it is built with. It
 * serializes [Body] arguments, fills {placeholders} in the route from the parameters named by
 * AliasAs, and deserializes the reply into the declared return type. The Accept header on the
 * interface is sent with every request. The calls cover sign-in and registration, e-tickets and
 * groups, speedy pass booking and collection, payments, season passes, notifications, account
 * settings and PomVom purchases.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BrisaZo.Communications.Requests;
using BrisaZo.Communications.Responses;
using BrisaZo.Models;
using BrisaZo.Models.PomVom;
using Refit;

namespace BrisaZo.Communications
{
    [Headers("Accept: application/json")]
    public interface IServiceClient
    {
        /// <summary>
        /// Login and SigninWithApple both return a LoginResponse, so callers can handle either
        /// sign-in path the same way.
        /// </summary>
        [Post("/login")]
        Task<LoginResponse> Login([Body] LoginRequest request);

        [Post("/login/apple")]
        Task<LoginResponse> SigninWithApple([Body] SignInWithAppleRequest request);

        [Post("/register")]
        Task<RegisterResponse> Register([Body] RegisterRequest request);

        [Get("/eticket/items")]
        Task<EticketItemsResponse> GetETicketItems([Body] EticketItemsRequest request);

        [Post("/eticket/claim")]
        Task<EticketClaimResponse> ClaimETicket([Body] EticketClaimRequest request);

        /// <summary>
        /// The second Body argument asks Refit to buffer the serialized request, so the whole
        /// payload is written before sending instead of being streamed.
        /// </summary>
        [Post("/eticket/items/add-guest-details")]
        Task<ApiResponse> AddGuestDetails([Body(BodySerializationMethod.Serialized, true)] AddGuestDetailsRequest request);

        /// <summary>
        /// The reference value is URL-encoded into the query string, and the barcode, vip and
        /// pass_no queries below are filled the same way.
        /// </summary>
        [Get("/speedypass/items?reference={reference}")]
        Task<SpeedyPassResponse> GetSpeedyPasses([AliasAs("reference")] string reference);

        [Post("/speedypass/attach")]
        Task<ApiResponse> AttachSpeedyPass([Body] AttachSpeedyPassRequest request);

        [Post("/speedypass/detach")]
        Task<ApiResponse> DetachSpeedyPass([Body] DetachSpeedyPassRequest request);

        [Post("/eticket/create-group")]
        Task<ApiResponse> CreateGroup([Body] CreateGroupRequest request);

        [Get("/eticket/group-options")]
        Task<GroupOptionsResponse> GetGroupOptions();

        /// <summary>
        /// Unlike GetETickets below, this deserializes straight into a list of ETicket rather than
        /// into a response wrapper.
        /// </summary>
        [Get("/speedypass/get-etickets")]
        Task<List<ETicket>> GetEligibleSpeedyPasses();

        [Get("/eticket/get-etickets")]
        Task<EticketItemsResponse> GetETickets();

        [Get("/speedypass/get-rides?barcode={barcode}")]
        Task<List<Ride>> GetRides([AliasAs("barcode")] string barcode);

        [Post("/speedypass/book-ride")]
        Task<RideBooking> BookRide([Body] BookRideRequest request);

        /// <summary>
        /// A plain Task reads no response body, so the caller learns of failure only through the
        /// exception Refit raises on a non-success status.
        /// </summary>
        [Post("/speedypass/cancel-booking")]
        Task CancelBooking([Body] CancelBookingRequest request);

        [Post("/speedypass/collect-booking")]
        Task<RideBookingDetails> CollectBooking([Body] CollectBookingRequest request);

        [Post("/speedypass/collect-booking-pin")]
        Task<RideBookingDetails> CollectBookingWithPin([Body] CollectBookingRequest request);

        [Get("/whats-on")]
        Task<List<Event>> GetEvents();

        [Get("/queue-times")]
        Task<List<QueueTime>> GetQueueTimes();

        [Get("/enso/get-etickets?vip={vip}")]
        Task<TicketResponse> GetEnsoETickets([AliasAs("vip")]int vip);

        [Get("/speedyone/get-etickets")]
        Task<TicketResponse> GetSpeedyOneETickets();

        /// <summary>
        /// Sends a query value and a JSON body in the same POST.
        /// </summary>
        [Post("/enso/check-etickets?vip={vip}")]
        Task<CheckTicketsResponse> CheckEnsoETickets([AliasAs("vip")]int vip, [Body] CheckTicketsRequest request);

        [Post("/speedyone/check-etickets")]
        Task<CheckTicketsResponse> CheckSpeedyOneETickets([Body] CheckTicketsRequest request);

        [Post("/purchase")]
        Task<PaymentResponse> StartPayment([Body] PaymentRequest request);

        [Get("/speedypass/get-active-bookings")]
        Task<SpeedyPassBookingResponse> GetActiveBooking();

        [Get("/notification-preferences")]
        Task<NotificationPreferenceResponse> GetNotificationPreferences();

        [Post("/notification-preferences")]
        Task SetNotificationPreferences([Body] NotificationPreferenceRequest request);

        [Get("/speedypass/get-booking-ride-time?barcode={barcode}")]
        Task<BookingRideTime> GetBookingRideTime([AliasAs("barcode")] string barcode);

        /// <summary>
        /// This is the only call here that uses the HTTP DELETE verb, and it takes no arguments.
        /// </summary>
        [Delete("/account/delete")]
        Task<ApiResponse> DeleteAccount();

        [Post("/account/change-password")]
        Task<ApiResponse> ChangePassword([Body] ChangePasswordRequest request);

        [Get("/speedypass/purchase/get-valid-etickets")]
        Task<List<ValidETicket>> GetValidETickets();

        [Get("/speedypass/purchase/get-levels")]
        Task<List<SpeedyPassLevel>> GetSpeedyPassLevels();

        [Post("/purchase/speedy-pass")]
        Task<PaymentResponse> PurchaseSpeedyPasses([Body] PurchaseSpeedyPassRequest request);

        [Get("/version")]
        Task<VersionResponse> GetVersionRequirements();

        [Get("/season-pass/get")]
        Task<List<SeasonPass>> GetSeasonPasses();

        [Get("/season-pass/check")]
        Task<SeasonPassCheckResponse> CheckSeasonPasses();

        [Get("/season-pass/get-dates?pass_no={pass_no}")]
        Task<List<SeasonPassDate>> GetSeasonPassDates([AliasAs("pass_no")] string passNo);

        [Post("/season-pass/new-visit")]
        Task BookSeasonPassVisit([Body] BookSeasonPassVisitRequest request);

        [Get("/notifications")]
        Task<List<Notification>> GetNotifications();

        [Post("/notifications/read")]
        Task MarkNotificationAsRead([Body] MarkNotificationAsReadRequest request);

        [Get("/account/get-email")]
        Task<GetEmailResponse> GetEmail();

        [Get("/notifications/unread")]
        Task<UnreadMessagesResponse> GetUnreadCount();

        /// <summary>
        /// Shares the /purchase/pomvom endpoint and the request type with
        /// GetPurchaseUrlForPomvomQrCode below, and the two differ only in name, so the request's
        /// contents decide what is bought.
        /// </summary>
        [Post("/purchase/pomvom")]
        Task<PomvomPurchaseResponse> GetPurchaseUrlForPomvomMediaItem([Body] PomvomPurchaseRequest request);

        /// <summary>
        /// Sent as a POST with no body or parameters.
        /// </summary>
        [Post("/account/get-pomvom-account")]
        Task<PomVomAccountResponse> GetPomVomAccount();

        [Post("/purchase/pomvom")]
        Task<PomvomPurchaseResponse> GetPurchaseUrlForPomvomQrCode([Body] PomvomPurchaseRequest request);

        [Get("/get-pomvom-rides")]
        Task<RideIndex> GetPomvomRideList();
    }
}
