namespace BrisaZo.Models.PomVom
{
    /// <summary>
    /// An entry of the photo service's entitlements list (no member is read).
    /// </summary>
    public class Entitlement
    {
    }
}
