namespace BrisaZo.Views.Tickets
{
    /// <summary>
    /// The ClaimETicketPage route opens the claim flow's first step under another name.
    /// </summary>
    public class ClaimETicketPage : ClaimStepOnePage
    {
    }
}
