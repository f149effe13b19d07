namespace BrisaZo.Services
{
    /// <summary>
    /// Books an Enso VIP ride through the Enso ticket endpoints with the VIP flag.
    /// </summary>
    public class EnsoVipRideBooking : EnsoRideBooking
    {
        protected override bool Vip => true;
    }
}
