/*
 * Wraps a Refit-generated REST client behind one shared instance. Each public method turns its
 * arguments into a request object or a plain value, passes it to the matching IServiceClient call,
 * and returns that task without awaiting it. Every call goes through an
 * AuthenticatedHttpClientHandler, so the bearer token in AuthService.Shared is attached and
 * refreshed for every request. A 401 from any endpoint is broadcast through MessagingCenter as
 * "not_authorised", and Refit then raises an exception for the failed response, which reaches the
 * caller's await.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using BrisaZo.Auth;
using BrisaZo.Communications.Requests;
using BrisaZo.Communications.Responses;
using BrisaZo.Models;
using BrisaZo.Models.PomVom;
using Refit;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrisaZo.Communications
{
    public class ServiceClient
    {
        /// <summary>
        /// This is read once, when the type is initialized, from an environment variable with a
        /// fixed fallback. It must stay declared above Shared, because static initializers run in
        /// textual order. If it were moved below, the constructor would pass null to the Uri
        /// constructor and the type would fail to initialize.
        /// </summary>
        static string baseUrl = Environment.GetEnvironmentVariable("BRISAZO_API_URL") ?? "https://today.themepark.example/api/app/v2";

        /// <summary>
        /// The constructor is private, so this is the only instance built here.
        /// </summary>
        public static ServiceClient Shared { get; } = new ServiceClient();

        /// <summary>
        /// The Refit proxy that every public method forwards to.
        /// </summary>
        private readonly IServiceClient serviceClient;

        public static string BaseUrl { get { return baseUrl; } }

        /// <summary>
        /// Builds the whole pipeline once: auth handler, then HttpClient, then Refit proxy. Request
        /// paths in IServiceClient are resolved against BaseAddress.
        /// </summary>
        ServiceClient()
        {
            var handler = new AuthenticatedHttpClientHandler();
            // Subscribing here routes every 401 the handler sees to AuthHandler_OnNotAuthorized.
            // This class never removes the subscription.
            handler.OnNotAuthorized += AuthHandler_OnNotAuthorized;

            var httpClient = new HttpClient(handler)
            {
                BaseAddress = new Uri(ServiceClient.baseUrl)
            };
            // Sent as a default header on every request, so caches must revalidate rather than
            // return a stored API response.
            httpClient.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue()
            {
                NoCache = true,
            };
            
            // Request bodies are serialized and responses parsed with Newtonsoft.Json, using
            // camel-case property names where no explicit name applies.
            this.serviceClient = RestService.For<IServiceClient>(httpClient,
                                                            new RefitSettings(new NewtonsoftJsonContentSerializer(new Newtonsoft.Json.JsonSerializerSettings
                                                            {
                                                                ContractResolver = new CamelCasePropertyNamesContractResolver()
                                                            })));
        }

        private void AuthHandler_OnNotAuthorized()
        {
            // A subscriber must listen for "not_authorised" with ServiceClient as the sender type,
            // or it will not receive this message.
            MessagingCenter.Instance.Send(this, "not_authorised");
        }

        public Task<LoginResponse> Login(string email, string password)
        {
            // DeviceName comes from the device's own name through Xamarin.Essentials, so callers
            // do not supply it.
            var loginRequest = new LoginRequest()
            {
               Email = email,
               Password = password,
               DeviceName = DeviceInfo.Name
            };

            return serviceClient.Login(loginRequest);
        }

        /// <summary>
        /// Unlike Login and Register, the device name here is supplied by the caller.
        /// </summary>
        public Task<LoginResponse> SignInWithApple(string token, string deviceName)
        {
            var loginRequest = new SignInWithAppleRequest()
            {
                Token = token,
                DeviceName = deviceName
            };

            return serviceClient.SigninWithApple(loginRequest);
        }

        public Task<RegisterResponse> Register(string name, string email, string password)
        {
            var registerRequest = new RegisterRequest()
            {
                Name = name,
                Email = email,
                Password = password,
                DeviceName = DeviceInfo.Name
            };

            return serviceClient.Register(registerRequest);
        }

        public Task<EticketClaimResponse> ClaimETicket(string reference, string purchaserFirstName)
        {
            var eticketClaimRequest = new EticketClaimRequest
            {
                Reference = reference,
                PurchaserFirstName = purchaserFirstName
            };

            return serviceClient.ClaimETicket(eticketClaimRequest);
        }

        /// <summary>
        /// Shares one endpoint with GetETicketItemsForBooking. This overload sets only
        /// TicketNumber, which is null when omitted, and leaves Reference unset.
        /// </summary>
        public Task<EticketItemsResponse> GetETicketItems(int? ticketNumber = null)
        {
            var eticketItemRequest = new EticketItemsRequest
            {
                TicketNumber = ticketNumber
            };

            return serviceClient.GetETicketItems(eticketItemRequest);
        }

        /// <summary>
        /// Same request type and endpoint, but only Reference is set, so the server selects items
        /// by booking reference.
        /// </summary>
        public Task<EticketItemsResponse> GetETicketItemsForBooking(string reference)
        {
            var eticketItemRequest = new EticketItemsRequest
            {
                Reference = reference
            };

            return serviceClient.GetETicketItems(eticketItemRequest);
        }

        public Task<ApiResponse> AddGuestDetails(TicketClaim ticketClaim, string firstName, string lastName, byte[] imageData)
        {
            // Reference, pass number and date string are copied from the existing claim, so the
            // claim must already hold them. The image is sent as raw bytes.
            var guestDetailsRequest = new AddGuestDetailsRequest()
            {
                Reference = ticketClaim.Reference,
                PassNumber = ticketClaim.PassNumber,
                FirstName = firstName,
                LastName = lastName,
                TicketDateString = ticketClaim.TicketDateString,
                ImageData = imageData
            };

            return serviceClient.AddGuestDetails(guestDetailsRequest);
        }

        public Task<SpeedyPassResponse> GetSpeedyPasses(string reference)
        {
            return serviceClient.GetSpeedyPasses(reference);
        }

        public Task<ApiResponse> AttachSpeedPass(TicketClaim ticketClaim, SpeedyPass speedyPass)
        {
            // Links the speedy pass to a ticket by pairing the pass's transaction number with the
            // claim's barcode.
            var request = new AttachSpeedyPassRequest()
            {
                TransactionNumber = speedyPass.TransactionNumber,
                Barcode = ticketClaim.Barcode
            };


            return serviceClient.AttachSpeedyPass(request);
        }

        public Task<ApiResponse> DetachSpeedyPass(string barcode)
        {
            var request = new DetachSpeedyPassRequest()
            {
                Barcode = barcode
            };


            return serviceClient.DetachSpeedyPass(request);
        }

        /// <summary>
        /// The leader goes in separately as GroupLeaderBarcode, and the group's date is taken from
        /// the leader's ticket.
        /// </summary>
        public Task<ApiResponse> CreateGroup(string groupName, TicketClaim groupLeader, List<TicketClaim> groupMembers)
        {
            var groupMemberBarcodes = new List<GroupMemberBarcode>();
            // A null groupMembers throws here, and an empty list sends an empty member list.
            groupMembers.ForEach(x => groupMemberBarcodes.Add(new GroupMemberBarcode{Barcode = x.Barcode}));

            var request = new CreateGroupRequest()
            {
                GroupName = groupName,
                TicketDate = groupLeader.TicketDate,
                GroupLeaderBarcode = groupLeader.Barcode,
                GroupMembers = groupMemberBarcodes.Select(x=>x.Barcode).ToList()
            };


            return serviceClient.CreateGroup(request);
        }

        public Task<GroupOptionsResponse> GetGroupOptions()
        {
           return serviceClient.GetGroupOptions();
        }

        public Task<List<ETicket>> GetEligibleSpeedyPasses()
        {
            return serviceClient.GetEligibleSpeedyPasses();
        }

        public Task<List<Ride>> GetRides(string barcode)
        {
            return serviceClient.GetRides(barcode);
        }

        public Task<RideBooking> BookRide(ETicket eTicket, Ride ride)
        {
            // Combines the ticket's barcode and level with the chosen ride's id.
            var bookRideRequest = new BookRideRequest
            {
                Barcode = eTicket.Barcode,
                LevelId = eTicket.LevelId,
                RideId = ride.RideId
            };

            return serviceClient.BookRide(bookRideRequest);
        }

        public Task CancelBooking(ActiveBooking activeBooking)
        {
            // Identifies the booking by its speedy-pass id together with the barcode it was made
            // on.
            var bookRideRequest = new CancelBookingRequest
            {
                SpId = activeBooking.SpId,
                Barcode = activeBooking.Barcode
            };

            return serviceClient.CancelBooking(bookRideRequest);
        }

        public Task<List<Event>> GetEvents()
        {
            return serviceClient.GetEvents();
        }

        public Task<List<QueueTime>> GetQueueTimes()
        {
            return serviceClient.GetQueueTimes();
        }

        public Task<TicketResponse> GetEnsoETickets(bool vip)
        {
            // The flag is sent as an integer: true becomes 1 and false becomes 0.
            return serviceClient.GetEnsoETickets(vip ? 1 : 0);
        }

        public Task<EticketItemsResponse> GetETickets()
        {
            return serviceClient.GetETickets();
        }

        public Task<TicketResponse> GetSpeedyOneETickets()
        {
            return serviceClient.GetSpeedyOneETickets();
        }

        /// <summary>
        /// Uses the same 1/0 mapping for vip as GetEnsoETickets, and sends the ride and barcodes in
        /// the body.
        /// </summary>
        public Task<CheckTicketsResponse> CheckEnsoETickets(bool vip, long rideId, List<string> barcodes)
        {
            var request = new CheckTicketsRequest
            {
                Barcodes = barcodes,
                RideId = rideId
            };

            return serviceClient.CheckEnsoETickets(vip ? 1 : 0, request);
        }

        /// <summary>
        /// Same request shape as the Enso check, but with no vip flag and a different endpoint.
        /// </summary>
        public Task<CheckTicketsResponse> CheckSpeedyOneETickets(long rideId, List<string> barcodes)
        {
            var request = new CheckTicketsRequest
            {
                Barcodes = barcodes,
                RideId = rideId
            };

            return serviceClient.CheckSpeedyOneETickets(request);
        }

        public Task<PaymentResponse> StartPayment(long rideId, string barcode, Enums.PurchaseType purchaseType)
        {
            // The purchase type is sent with the ride and barcode, so the server knows which kind
            // of purchase to start.
            var request = new PaymentRequest
            {
                RideId = rideId,
                Barcode = barcode,
                PurchaseType = purchaseType
            };

            return serviceClient.StartPayment(request);
        }

        public Task<SpeedyPassBookingResponse> GetActiveBooking()
        {
            return serviceClient.GetActiveBooking();
        }

        /// <summary>
        /// Sends no Pin; CollectBookingWithPin uses the same request type on its own endpoint.
        /// </summary>
        public Task<RideBookingDetails> CollectBooking(long spId, long rideId)
        {
            var request = new CollectBookingRequest
            {
                SpId = spId,
                RideId = rideId
            };

            return serviceClient.CollectBooking(request);
        }

        public Task<RideBookingDetails> CollectBookingWithPin(long spId, long rideId, string pin)
        {
            // Same fields as CollectBooking, plus the Pin.
            var request = new CollectBookingRequest
            {
                SpId = spId,
                RideId = rideId,
                Pin = pin
            };

            return serviceClient.CollectBookingWithPin(request);
        }

        public Task<NotificationPreferenceResponse> GetNotificationPreferences()
        {
            return serviceClient.GetNotificationPreferences();
        }

        /// <summary>
        /// Arguments are mapped by name, so the call order is push, token, email, then SMS, even
        /// though the request lists SMS before email.
        /// </summary>
        public Task SetNotificationPreferences(bool allowPush, string token, bool allowEmail, bool allowSms)
        {
            var request = new NotificationPreferenceRequest()
            {
                ByNotification = allowPush,
                PushToken = token,
                BySms = allowSms,
                ByEmail = allowEmail
            };

            return serviceClient.SetNotificationPreferences(request);
        }

        public Task<BookingRideTime> GetBookingRideTime([AliasAs("barcode")]string barcode)
        {
            return serviceClient.GetBookingRideTime(barcode);
        }

        public Task<ApiResponse> DeleteAccount()
        {
            return serviceClient.DeleteAccount();
        }

        public Task<ApiResponse> ChangePassword(string oldPassword, string newPassword, string confirmPassword)
        {
            var request = new ChangePasswordRequest()
            {
                OldPassword = oldPassword,
                NewPassword = newPassword,
                ConfirmPassword = confirmPassword
            };

            return serviceClient.ChangePassword(request);
        }

        public Task<List<ValidETicket>> GetValidETickets()
        {
            return serviceClient.GetValidETickets();
        }

        public Task<List<SpeedyPassLevel>> GetSpeedyPassLevels()
        {
            return serviceClient.GetSpeedyPassLevels();
        }

        public Task<PaymentResponse> PurchaseSpeedyPasses(SpeedyPassLevel speedyPassLevel, List<string> barcodes)
        {
            // Only the level id is taken from the level object, and one request covers every
            // barcode in the list.
            var request = new PurchaseSpeedyPassRequest
            {
                Barcodes = barcodes,
                LevelId = speedyPassLevel.LevelId
            };

            return serviceClient.PurchaseSpeedyPasses(request);
        }

        public Task<VersionResponse> GetVersionRequirements()
        {
            return serviceClient.GetVersionRequirements();
        }

        public Task<List<SeasonPass>> GetSeasonPasses()
        {
            return serviceClient.GetSeasonPasses();
        }

        public Task<List<SeasonPassDate>> GetSeasonPassDates(SeasonPass seasonPass)
        {
            // Dates are requested by the pass's PassNo.
            return serviceClient.GetSeasonPassDates(seasonPass.PassNo);
        }

        public Task BookSeasonPassVisit(SeasonPass seasonPass, SeasonPassDate seasonPassDate)
        {
            // A visit is identified by the pass number plus the id of the chosen date.
            var request = new BookSeasonPassVisitRequest()
            {
                PassNo = seasonPass.PassNo,
                DateId = seasonPassDate.Id
            };

            return serviceClient.BookSeasonPassVisit(request);
        }

        public Task<SeasonPassCheckResponse> CheckSeasonPasses()
        {
            return serviceClient.CheckSeasonPasses();
        }

        public Task<List<Notification>> GetNotifications()
        {
            return serviceClient.GetNotifications();
        }

        public Task MarkNotificationAsRead(Notification notification)
        {
            // Only the notification's Id is sent.
            var request = new MarkNotificationAsReadRequest()
            {
                NotificationId = notification.Id
            };

            return serviceClient.MarkNotificationAsRead(request);
        }

        public Task<GetEmailResponse> GetEmail()
        {
            return serviceClient.GetEmail();
        }

        public Task<UnreadMessagesResponse> GetUnreadCount()
        {
            return serviceClient.GetUnreadCount();
        }

        public Task<PomvomPurchaseResponse> GetPurchaseUrlForPomvomMediaItem(MediaItem mediaItem)
        {
            // Sets only MediaId on the shared purchase request and leaves UniqueId unset.
            return serviceClient.GetPurchaseUrlForPomvomMediaItem(new PomvomPurchaseRequest
            {
                MediaId = mediaItem.MediaId
            });
        }

        public Task<PomvomPurchaseResponse> GetPurchaseUrlForPomvomQrCode(string qrCode)
        {
            // Sends the scanned code as UniqueId and leaves MediaId unset.
            return serviceClient.GetPurchaseUrlForPomvomQrCode(new PomvomPurchaseRequest
            {
                UniqueId = qrCode
            });
        }

        public Task<PomVomAccountResponse> GetPomVomAccount()
        {
            return serviceClient.GetPomVomAccount();
        }

        public Task<RideIndex> GetPomvomRideList()
        {
            return serviceClient.GetPomvomRideList();
        }
    }
}
