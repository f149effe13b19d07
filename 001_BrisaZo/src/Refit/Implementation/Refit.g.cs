namespace Refit.Implementation
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Dynamic;
    using System.Net.Http;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Threading.Tasks;
    #pragma warning disable
    #nullable enable
    
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCodeAttribute]
    [global::BrisaZoRefitInternalGenerated.PreserveAttribute]
    [Obfuscation(Exclude = true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static class Generated {
    
    
	[ExcludeFromCodeCoverage]
	[DebuggerNonUserCodeAttribute]
	[global::BrisaZoRefitInternalGenerated.PreserveAttribute]
	[Obfuscation(Exclude = true)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	private class BrisaZoCommunicationsIServiceClient : BrisaZo.Communications.IServiceClient
	{
	    readonly IRequestBuilder requestBuilder;
	    
	    public BrisaZoCommunicationsIServiceClient(HttpClient client, IRequestBuilder requestBuilder)
	    {
	        Client = client;
	        this.requestBuilder = requestBuilder;
	    }
	    
	    public HttpClient Client { get; }
	    
	    
	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.LoginResponse> Login(BrisaZo.Communications.Requests.LoginRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("Login", new Type[] { typeof(BrisaZo.Communications.Requests.LoginRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.LoginResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.LoginResponse> SigninWithApple(BrisaZo.Communications.Requests.SignInWithAppleRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("SigninWithApple", new Type[] { typeof(BrisaZo.Communications.Requests.SignInWithAppleRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.LoginResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.RegisterResponse> Register(BrisaZo.Communications.Requests.RegisterRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("Register", new Type[] { typeof(BrisaZo.Communications.Requests.RegisterRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.RegisterResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.EticketItemsResponse> GetETicketItems(BrisaZo.Communications.Requests.EticketItemsRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetETicketItems", new Type[] { typeof(BrisaZo.Communications.Requests.EticketItemsRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.EticketItemsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.EticketClaimResponse> ClaimETicket(BrisaZo.Communications.Requests.EticketClaimRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("ClaimETicket", new Type[] { typeof(BrisaZo.Communications.Requests.EticketClaimRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.EticketClaimResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.ApiResponse> AddGuestDetails(BrisaZo.Communications.Requests.AddGuestDetailsRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("AddGuestDetails", new Type[] { typeof(BrisaZo.Communications.Requests.AddGuestDetailsRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.SpeedyPassResponse> GetSpeedyPasses(string reference)
	    {
	        
	        var arguments = new object[] { reference };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetSpeedyPasses", new Type[] { typeof(string) }, null );
	        return (Task<BrisaZo.Communications.Responses.SpeedyPassResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.ApiResponse> AttachSpeedyPass(BrisaZo.Communications.Requests.AttachSpeedyPassRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("AttachSpeedyPass", new Type[] { typeof(BrisaZo.Communications.Requests.AttachSpeedyPassRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.ApiResponse> DetachSpeedyPass(BrisaZo.Communications.Requests.DetachSpeedyPassRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("DetachSpeedyPass", new Type[] { typeof(BrisaZo.Communications.Requests.DetachSpeedyPassRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.ApiResponse> CreateGroup(BrisaZo.Communications.Requests.CreateGroupRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CreateGroup", new Type[] { typeof(BrisaZo.Communications.Requests.CreateGroupRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.GroupOptionsResponse> GetGroupOptions()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetGroupOptions", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.GroupOptionsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<List<BrisaZo.Models.ETicket>> GetEligibleSpeedyPasses()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetEligibleSpeedyPasses", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.ETicket>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.EticketItemsResponse> GetETickets()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetETickets", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.EticketItemsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<List<BrisaZo.Models.Ride>> GetRides(string barcode)
	    {
	        
	        var arguments = new object[] { barcode };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetRides", new Type[] { typeof(string) }, null );
	        return (Task<List<BrisaZo.Models.Ride>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Models.RideBooking> BookRide(BrisaZo.Communications.Requests.BookRideRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("BookRide", new Type[] { typeof(BrisaZo.Communications.Requests.BookRideRequest) }, null );
	        return (Task<BrisaZo.Models.RideBooking>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task CancelBooking(BrisaZo.Communications.Requests.CancelBookingRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CancelBooking", new Type[] { typeof(BrisaZo.Communications.Requests.CancelBookingRequest) }, null );
	        return (Task) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Models.RideBookingDetails> CollectBooking(BrisaZo.Communications.Requests.CollectBookingRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CollectBooking", new Type[] { typeof(BrisaZo.Communications.Requests.CollectBookingRequest) }, null );
	        return (Task<BrisaZo.Models.RideBookingDetails>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Models.RideBookingDetails> CollectBookingWithPin(BrisaZo.Communications.Requests.CollectBookingRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CollectBookingWithPin", new Type[] { typeof(BrisaZo.Communications.Requests.CollectBookingRequest) }, null );
	        return (Task<BrisaZo.Models.RideBookingDetails>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<List<BrisaZo.Models.Event>> GetEvents()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetEvents", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.Event>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<List<BrisaZo.Models.QueueTime>> GetQueueTimes()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetQueueTimes", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.QueueTime>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.TicketResponse> GetEnsoETickets(int vip)
	    {
	        
	        var arguments = new object[] { vip };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetEnsoETickets", new Type[] { typeof(int) }, null );
	        return (Task<BrisaZo.Communications.Responses.TicketResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.TicketResponse> GetSpeedyOneETickets()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetSpeedyOneETickets", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.TicketResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.CheckTicketsResponse> CheckEnsoETickets(int vip, BrisaZo.Communications.Requests.CheckTicketsRequest request)
	    {
	        
	        var arguments = new object[] { vip, request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CheckEnsoETickets", new Type[] { typeof(int), typeof(BrisaZo.Communications.Requests.CheckTicketsRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.CheckTicketsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.CheckTicketsResponse> CheckSpeedyOneETickets(BrisaZo.Communications.Requests.CheckTicketsRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CheckSpeedyOneETickets", new Type[] { typeof(BrisaZo.Communications.Requests.CheckTicketsRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.CheckTicketsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.PaymentResponse> StartPayment(BrisaZo.Communications.Requests.PaymentRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("StartPayment", new Type[] { typeof(BrisaZo.Communications.Requests.PaymentRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.PaymentResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.SpeedyPassBookingResponse> GetActiveBooking()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetActiveBooking", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.SpeedyPassBookingResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.NotificationPreferenceResponse> GetNotificationPreferences()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetNotificationPreferences", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.NotificationPreferenceResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task SetNotificationPreferences(BrisaZo.Communications.Requests.NotificationPreferenceRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("SetNotificationPreferences", new Type[] { typeof(BrisaZo.Communications.Requests.NotificationPreferenceRequest) }, null );
	        return (Task) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Models.BookingRideTime> GetBookingRideTime(string barcode)
	    {
	        
	        var arguments = new object[] { barcode };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetBookingRideTime", new Type[] { typeof(string) }, null );
	        return (Task<BrisaZo.Models.BookingRideTime>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.ApiResponse> DeleteAccount()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("DeleteAccount", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.ApiResponse> ChangePassword(BrisaZo.Communications.Requests.ChangePasswordRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("ChangePassword", new Type[] { typeof(BrisaZo.Communications.Requests.ChangePasswordRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<List<BrisaZo.Models.ValidETicket>> GetValidETickets()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetValidETickets", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.ValidETicket>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<List<BrisaZo.Models.SpeedyPassLevel>> GetSpeedyPassLevels()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetSpeedyPassLevels", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.SpeedyPassLevel>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.PaymentResponse> PurchaseSpeedyPasses(BrisaZo.Communications.Requests.PurchaseSpeedyPassRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("PurchaseSpeedyPasses", new Type[] { typeof(BrisaZo.Communications.Requests.PurchaseSpeedyPassRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.PaymentResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.VersionResponse> GetVersionRequirements()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetVersionRequirements", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.VersionResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<List<BrisaZo.Models.SeasonPass>> GetSeasonPasses()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetSeasonPasses", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.SeasonPass>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.SeasonPassCheckResponse> CheckSeasonPasses()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CheckSeasonPasses", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.SeasonPassCheckResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<List<BrisaZo.Models.SeasonPassDate>> GetSeasonPassDates(string passNo)
	    {
	        
	        var arguments = new object[] { passNo };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetSeasonPassDates", new Type[] { typeof(string) }, null );
	        return (Task<List<BrisaZo.Models.SeasonPassDate>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task BookSeasonPassVisit(BrisaZo.Communications.Requests.BookSeasonPassVisitRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("BookSeasonPassVisit", new Type[] { typeof(BrisaZo.Communications.Requests.BookSeasonPassVisitRequest) }, null );
	        return (Task) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<List<BrisaZo.Models.Notification>> GetNotifications()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetNotifications", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.Notification>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task MarkNotificationAsRead(BrisaZo.Communications.Requests.MarkNotificationAsReadRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("MarkNotificationAsRead", new Type[] { typeof(BrisaZo.Communications.Requests.MarkNotificationAsReadRequest) }, null );
	        return (Task) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.GetEmailResponse> GetEmail()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetEmail", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.GetEmailResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.UnreadMessagesResponse> GetUnreadCount()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetUnreadCount", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.UnreadMessagesResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.PomvomPurchaseResponse> GetPurchaseUrlForPomvomMediaItem(BrisaZo.Communications.Requests.PomvomPurchaseRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetPurchaseUrlForPomvomMediaItem", new Type[] { typeof(BrisaZo.Communications.Requests.PomvomPurchaseRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.PomvomPurchaseResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.PomVomAccountResponse> GetPomVomAccount()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetPomVomAccount", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.PomVomAccountResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.Responses.PomvomPurchaseResponse> GetPurchaseUrlForPomvomQrCode(BrisaZo.Communications.Requests.PomvomPurchaseRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetPurchaseUrlForPomvomQrCode", new Type[] { typeof(BrisaZo.Communications.Requests.PomvomPurchaseRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.PomvomPurchaseResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Models.PomVom.RideIndex> GetPomvomRideList()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetPomvomRideList", new Type[] {  }, null );
	        return (Task<BrisaZo.Models.PomVom.RideIndex>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.LoginResponse> global::BrisaZo.Communications.IServiceClient.Login(BrisaZo.Communications.Requests.LoginRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("Login", new Type[] { typeof(BrisaZo.Communications.Requests.LoginRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.LoginResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.LoginResponse> global::BrisaZo.Communications.IServiceClient.SigninWithApple(BrisaZo.Communications.Requests.SignInWithAppleRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("SigninWithApple", new Type[] { typeof(BrisaZo.Communications.Requests.SignInWithAppleRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.LoginResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.RegisterResponse> global::BrisaZo.Communications.IServiceClient.Register(BrisaZo.Communications.Requests.RegisterRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("Register", new Type[] { typeof(BrisaZo.Communications.Requests.RegisterRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.RegisterResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.EticketItemsResponse> global::BrisaZo.Communications.IServiceClient.GetETicketItems(BrisaZo.Communications.Requests.EticketItemsRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetETicketItems", new Type[] { typeof(BrisaZo.Communications.Requests.EticketItemsRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.EticketItemsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.EticketClaimResponse> global::BrisaZo.Communications.IServiceClient.ClaimETicket(BrisaZo.Communications.Requests.EticketClaimRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("ClaimETicket", new Type[] { typeof(BrisaZo.Communications.Requests.EticketClaimRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.EticketClaimResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.ApiResponse> global::BrisaZo.Communications.IServiceClient.AddGuestDetails(BrisaZo.Communications.Requests.AddGuestDetailsRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("AddGuestDetails", new Type[] { typeof(BrisaZo.Communications.Requests.AddGuestDetailsRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.SpeedyPassResponse> global::BrisaZo.Communications.IServiceClient.GetSpeedyPasses(string reference)
	    {
	        
	        var arguments = new object[] { reference };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetSpeedyPasses", new Type[] { typeof(string) }, null );
	        return (Task<BrisaZo.Communications.Responses.SpeedyPassResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.ApiResponse> global::BrisaZo.Communications.IServiceClient.AttachSpeedyPass(BrisaZo.Communications.Requests.AttachSpeedyPassRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("AttachSpeedyPass", new Type[] { typeof(BrisaZo.Communications.Requests.AttachSpeedyPassRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.ApiResponse> global::BrisaZo.Communications.IServiceClient.DetachSpeedyPass(BrisaZo.Communications.Requests.DetachSpeedyPassRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("DetachSpeedyPass", new Type[] { typeof(BrisaZo.Communications.Requests.DetachSpeedyPassRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.ApiResponse> global::BrisaZo.Communications.IServiceClient.CreateGroup(BrisaZo.Communications.Requests.CreateGroupRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CreateGroup", new Type[] { typeof(BrisaZo.Communications.Requests.CreateGroupRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.GroupOptionsResponse> global::BrisaZo.Communications.IServiceClient.GetGroupOptions()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetGroupOptions", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.GroupOptionsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<List<BrisaZo.Models.ETicket>> global::BrisaZo.Communications.IServiceClient.GetEligibleSpeedyPasses()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetEligibleSpeedyPasses", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.ETicket>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.EticketItemsResponse> global::BrisaZo.Communications.IServiceClient.GetETickets()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetETickets", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.EticketItemsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<List<BrisaZo.Models.Ride>> global::BrisaZo.Communications.IServiceClient.GetRides(string barcode)
	    {
	        
	        var arguments = new object[] { barcode };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetRides", new Type[] { typeof(string) }, null );
	        return (Task<List<BrisaZo.Models.Ride>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Models.RideBooking> global::BrisaZo.Communications.IServiceClient.BookRide(BrisaZo.Communications.Requests.BookRideRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("BookRide", new Type[] { typeof(BrisaZo.Communications.Requests.BookRideRequest) }, null );
	        return (Task<BrisaZo.Models.RideBooking>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task global::BrisaZo.Communications.IServiceClient.CancelBooking(BrisaZo.Communications.Requests.CancelBookingRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CancelBooking", new Type[] { typeof(BrisaZo.Communications.Requests.CancelBookingRequest) }, null );
	        return (Task) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Models.RideBookingDetails> global::BrisaZo.Communications.IServiceClient.CollectBooking(BrisaZo.Communications.Requests.CollectBookingRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CollectBooking", new Type[] { typeof(BrisaZo.Communications.Requests.CollectBookingRequest) }, null );
	        return (Task<BrisaZo.Models.RideBookingDetails>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Models.RideBookingDetails> global::BrisaZo.Communications.IServiceClient.CollectBookingWithPin(BrisaZo.Communications.Requests.CollectBookingRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CollectBookingWithPin", new Type[] { typeof(BrisaZo.Communications.Requests.CollectBookingRequest) }, null );
	        return (Task<BrisaZo.Models.RideBookingDetails>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<List<BrisaZo.Models.Event>> global::BrisaZo.Communications.IServiceClient.GetEvents()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetEvents", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.Event>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<List<BrisaZo.Models.QueueTime>> global::BrisaZo.Communications.IServiceClient.GetQueueTimes()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetQueueTimes", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.QueueTime>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.TicketResponse> global::BrisaZo.Communications.IServiceClient.GetEnsoETickets(int vip)
	    {
	        
	        var arguments = new object[] { vip };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetEnsoETickets", new Type[] { typeof(int) }, null );
	        return (Task<BrisaZo.Communications.Responses.TicketResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.TicketResponse> global::BrisaZo.Communications.IServiceClient.GetSpeedyOneETickets()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetSpeedyOneETickets", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.TicketResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.CheckTicketsResponse> global::BrisaZo.Communications.IServiceClient.CheckEnsoETickets(int vip, BrisaZo.Communications.Requests.CheckTicketsRequest request)
	    {
	        
	        var arguments = new object[] { vip, request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CheckEnsoETickets", new Type[] { typeof(int), typeof(BrisaZo.Communications.Requests.CheckTicketsRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.CheckTicketsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.CheckTicketsResponse> global::BrisaZo.Communications.IServiceClient.CheckSpeedyOneETickets(BrisaZo.Communications.Requests.CheckTicketsRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CheckSpeedyOneETickets", new Type[] { typeof(BrisaZo.Communications.Requests.CheckTicketsRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.CheckTicketsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.PaymentResponse> global::BrisaZo.Communications.IServiceClient.StartPayment(BrisaZo.Communications.Requests.PaymentRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("StartPayment", new Type[] { typeof(BrisaZo.Communications.Requests.PaymentRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.PaymentResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.SpeedyPassBookingResponse> global::BrisaZo.Communications.IServiceClient.GetActiveBooking()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetActiveBooking", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.SpeedyPassBookingResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.NotificationPreferenceResponse> global::BrisaZo.Communications.IServiceClient.GetNotificationPreferences()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetNotificationPreferences", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.NotificationPreferenceResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task global::BrisaZo.Communications.IServiceClient.SetNotificationPreferences(BrisaZo.Communications.Requests.NotificationPreferenceRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("SetNotificationPreferences", new Type[] { typeof(BrisaZo.Communications.Requests.NotificationPreferenceRequest) }, null );
	        return (Task) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Models.BookingRideTime> global::BrisaZo.Communications.IServiceClient.GetBookingRideTime(string barcode)
	    {
	        
	        var arguments = new object[] { barcode };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetBookingRideTime", new Type[] { typeof(string) }, null );
	        return (Task<BrisaZo.Models.BookingRideTime>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.ApiResponse> global::BrisaZo.Communications.IServiceClient.DeleteAccount()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("DeleteAccount", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.ApiResponse> global::BrisaZo.Communications.IServiceClient.ChangePassword(BrisaZo.Communications.Requests.ChangePasswordRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("ChangePassword", new Type[] { typeof(BrisaZo.Communications.Requests.ChangePasswordRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.ApiResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<List<BrisaZo.Models.ValidETicket>> global::BrisaZo.Communications.IServiceClient.GetValidETickets()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetValidETickets", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.ValidETicket>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<List<BrisaZo.Models.SpeedyPassLevel>> global::BrisaZo.Communications.IServiceClient.GetSpeedyPassLevels()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetSpeedyPassLevels", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.SpeedyPassLevel>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.PaymentResponse> global::BrisaZo.Communications.IServiceClient.PurchaseSpeedyPasses(BrisaZo.Communications.Requests.PurchaseSpeedyPassRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("PurchaseSpeedyPasses", new Type[] { typeof(BrisaZo.Communications.Requests.PurchaseSpeedyPassRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.PaymentResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.VersionResponse> global::BrisaZo.Communications.IServiceClient.GetVersionRequirements()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetVersionRequirements", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.VersionResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<List<BrisaZo.Models.SeasonPass>> global::BrisaZo.Communications.IServiceClient.GetSeasonPasses()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetSeasonPasses", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.SeasonPass>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.SeasonPassCheckResponse> global::BrisaZo.Communications.IServiceClient.CheckSeasonPasses()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CheckSeasonPasses", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.SeasonPassCheckResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<List<BrisaZo.Models.SeasonPassDate>> global::BrisaZo.Communications.IServiceClient.GetSeasonPassDates(string passNo)
	    {
	        
	        var arguments = new object[] { passNo };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetSeasonPassDates", new Type[] { typeof(string) }, null );
	        return (Task<List<BrisaZo.Models.SeasonPassDate>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task global::BrisaZo.Communications.IServiceClient.BookSeasonPassVisit(BrisaZo.Communications.Requests.BookSeasonPassVisitRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("BookSeasonPassVisit", new Type[] { typeof(BrisaZo.Communications.Requests.BookSeasonPassVisitRequest) }, null );
	        return (Task) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<List<BrisaZo.Models.Notification>> global::BrisaZo.Communications.IServiceClient.GetNotifications()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetNotifications", new Type[] {  }, null );
	        return (Task<List<BrisaZo.Models.Notification>>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task global::BrisaZo.Communications.IServiceClient.MarkNotificationAsRead(BrisaZo.Communications.Requests.MarkNotificationAsReadRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("MarkNotificationAsRead", new Type[] { typeof(BrisaZo.Communications.Requests.MarkNotificationAsReadRequest) }, null );
	        return (Task) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.GetEmailResponse> global::BrisaZo.Communications.IServiceClient.GetEmail()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetEmail", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.GetEmailResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.UnreadMessagesResponse> global::BrisaZo.Communications.IServiceClient.GetUnreadCount()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetUnreadCount", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.UnreadMessagesResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.PomvomPurchaseResponse> global::BrisaZo.Communications.IServiceClient.GetPurchaseUrlForPomvomMediaItem(BrisaZo.Communications.Requests.PomvomPurchaseRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetPurchaseUrlForPomvomMediaItem", new Type[] { typeof(BrisaZo.Communications.Requests.PomvomPurchaseRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.PomvomPurchaseResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.PomVomAccountResponse> global::BrisaZo.Communications.IServiceClient.GetPomVomAccount()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetPomVomAccount", new Type[] {  }, null );
	        return (Task<BrisaZo.Communications.Responses.PomVomAccountResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.Responses.PomvomPurchaseResponse> global::BrisaZo.Communications.IServiceClient.GetPurchaseUrlForPomvomQrCode(BrisaZo.Communications.Requests.PomvomPurchaseRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetPurchaseUrlForPomvomQrCode", new Type[] { typeof(BrisaZo.Communications.Requests.PomvomPurchaseRequest) }, null );
	        return (Task<BrisaZo.Communications.Responses.PomvomPurchaseResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Models.PomVom.RideIndex> global::BrisaZo.Communications.IServiceClient.GetPomvomRideList()
	    {
	        
	        var arguments = new object[] {  };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetPomvomRideList", new Type[] {  }, null );
	        return (Task<BrisaZo.Models.PomVom.RideIndex>) func(Client, arguments);
	    }

	}
	
	[ExcludeFromCodeCoverage]
	[DebuggerNonUserCodeAttribute]
	[global::BrisaZoRefitInternalGenerated.PreserveAttribute]
	[Obfuscation(Exclude = true)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	private class BrisaZoCommunicationsPomVomIPomvomServiceClient : BrisaZo.Communications.PomVom.IPomvomServiceClient
	{
	    readonly IRequestBuilder requestBuilder;
	    
	    public BrisaZoCommunicationsPomVomIPomvomServiceClient(HttpClient client, IRequestBuilder requestBuilder)
	    {
	        Client = client;
	        this.requestBuilder = requestBuilder;
	    }
	    
	    public HttpClient Client { get; }
	    
	    
	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.PomVom.Responses.AccountResponse> FindAccountByUserId(long userId)
	    {
	        
	        var arguments = new object[] { userId };
	        var func = requestBuilder.BuildRestResultFuncForMethod("FindAccountByUserId", new Type[] { typeof(long) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AccountResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.PomVom.Responses.AccountResponse> GetAccount(string accountId)
	    {
	        
	        var arguments = new object[] { accountId };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetAccount", new Type[] { typeof(string) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AccountResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.PomVom.Responses.MediaResponse> GetAccountMedia(string accountId, int pageNumber)
	    {
	        
	        var arguments = new object[] { accountId, pageNumber };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetAccountMedia", new Type[] { typeof(string), typeof(int) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.MediaResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse> AddMediaToAccount(string accountId, BrisaZo.Communications.PomVom.Requests.AddMediaRequest request)
	    {
	        
	        var arguments = new object[] { accountId, request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("AddMediaToAccount", new Type[] { typeof(string), typeof(BrisaZo.Communications.PomVom.Requests.AddMediaRequest) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse> DeleteMediaFromAccount(string accountId, BrisaZo.Communications.PomVom.Requests.RemoveMediaRequest request)
	    {
	        
	        var arguments = new object[] { accountId, request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("DeleteMediaFromAccount", new Type[] { typeof(string), typeof(BrisaZo.Communications.PomVom.Requests.RemoveMediaRequest) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.PomVom.Responses.CreateAccountResponse> CreateAccount(BrisaZo.Communications.PomVom.Requests.CreateAccountRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CreateAccount", new Type[] { typeof(BrisaZo.Communications.PomVom.Requests.CreateAccountRequest) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.CreateAccountResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.PomVom.Responses.FindMediaResponse> FindMediaByCode(string accountId, string attractionCode, string mediaPrefix, string mediaNumber)
	    {
	        
	        var arguments = new object[] { accountId, attractionCode, mediaPrefix, mediaNumber };
	        var func = requestBuilder.BuildRestResultFuncForMethod("FindMediaByCode", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.FindMediaResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.PomVom.Responses.EntitlementsResponse> GetEntitlements(string accountId, long fromTimestamp, long toTimestamp)
	    {
	        
	        var arguments = new object[] { accountId, fromTimestamp, toTimestamp };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetEntitlements", new Type[] { typeof(string), typeof(long), typeof(long) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.EntitlementsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.PomVom.Responses.MediaResponse> GetMediaForQrCode(string qrCode)
	    {
	        
	        var arguments = new object[] { qrCode };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetMediaForQrCode", new Type[] { typeof(string) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.MediaResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.PomVom.Responses.AccountResponse> GetQrCodeAccount(string qrCode)
	    {
	        
	        var arguments = new object[] { qrCode };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetQrCodeAccount", new Type[] { typeof(string) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AccountResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<HttpResponseMessage> UnlockMedia(BrisaZo.Communications.PomVom.Requests.UnlockMediaRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("UnlockMedia", new Type[] { typeof(BrisaZo.Communications.PomVom.Requests.UnlockMediaRequest) }, null );
	        return (Task<HttpResponseMessage>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    public Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse> AddMediaItemToAccount(string accountId, BrisaZo.Communications.PomVom.Requests.AddMediaItemRequest request)
	    {
	        
	        var arguments = new object[] { accountId, request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("AddMediaItemToAccount", new Type[] { typeof(string), typeof(BrisaZo.Communications.PomVom.Requests.AddMediaItemRequest) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.PomVom.Responses.AccountResponse> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.FindAccountByUserId(long userId)
	    {
	        
	        var arguments = new object[] { userId };
	        var func = requestBuilder.BuildRestResultFuncForMethod("FindAccountByUserId", new Type[] { typeof(long) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AccountResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.PomVom.Responses.AccountResponse> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.GetAccount(string accountId)
	    {
	        
	        var arguments = new object[] { accountId };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetAccount", new Type[] { typeof(string) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AccountResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.PomVom.Responses.MediaResponse> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.GetAccountMedia(string accountId, int pageNumber)
	    {
	        
	        var arguments = new object[] { accountId, pageNumber };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetAccountMedia", new Type[] { typeof(string), typeof(int) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.MediaResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.AddMediaToAccount(string accountId, BrisaZo.Communications.PomVom.Requests.AddMediaRequest request)
	    {
	        
	        var arguments = new object[] { accountId, request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("AddMediaToAccount", new Type[] { typeof(string), typeof(BrisaZo.Communications.PomVom.Requests.AddMediaRequest) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.DeleteMediaFromAccount(string accountId, BrisaZo.Communications.PomVom.Requests.RemoveMediaRequest request)
	    {
	        
	        var arguments = new object[] { accountId, request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("DeleteMediaFromAccount", new Type[] { typeof(string), typeof(BrisaZo.Communications.PomVom.Requests.RemoveMediaRequest) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.PomVom.Responses.CreateAccountResponse> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.CreateAccount(BrisaZo.Communications.PomVom.Requests.CreateAccountRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("CreateAccount", new Type[] { typeof(BrisaZo.Communications.PomVom.Requests.CreateAccountRequest) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.CreateAccountResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.PomVom.Responses.FindMediaResponse> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.FindMediaByCode(string accountId, string attractionCode, string mediaPrefix, string mediaNumber)
	    {
	        
	        var arguments = new object[] { accountId, attractionCode, mediaPrefix, mediaNumber };
	        var func = requestBuilder.BuildRestResultFuncForMethod("FindMediaByCode", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.FindMediaResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.PomVom.Responses.EntitlementsResponse> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.GetEntitlements(string accountId, long fromTimestamp, long toTimestamp)
	    {
	        
	        var arguments = new object[] { accountId, fromTimestamp, toTimestamp };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetEntitlements", new Type[] { typeof(string), typeof(long), typeof(long) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.EntitlementsResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.PomVom.Responses.MediaResponse> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.GetMediaForQrCode(string qrCode)
	    {
	        
	        var arguments = new object[] { qrCode };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetMediaForQrCode", new Type[] { typeof(string) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.MediaResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.PomVom.Responses.AccountResponse> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.GetQrCodeAccount(string qrCode)
	    {
	        
	        var arguments = new object[] { qrCode };
	        var func = requestBuilder.BuildRestResultFuncForMethod("GetQrCodeAccount", new Type[] { typeof(string) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AccountResponse>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<HttpResponseMessage> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.UnlockMedia(BrisaZo.Communications.PomVom.Requests.UnlockMediaRequest request)
	    {
	        
	        var arguments = new object[] { request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("UnlockMedia", new Type[] { typeof(BrisaZo.Communications.PomVom.Requests.UnlockMediaRequest) }, null );
	        return (Task<HttpResponseMessage>) func(Client, arguments);
	    }

	    /// <inheritdoc />
	    Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse> global::BrisaZo.Communications.PomVom.IPomvomServiceClient.AddMediaItemToAccount(string accountId, BrisaZo.Communications.PomVom.Requests.AddMediaItemRequest request)
	    {
	        
	        var arguments = new object[] { accountId, request };
	        var func = requestBuilder.BuildRestResultFuncForMethod("AddMediaItemToAccount", new Type[] { typeof(string), typeof(BrisaZo.Communications.PomVom.Requests.AddMediaItemRequest) }, null );
	        return (Task<BrisaZo.Communications.PomVom.Responses.AddMediaResponse>) func(Client, arguments);
	    }

	}
	}
}
#pragma warning restore
#nullable restore
