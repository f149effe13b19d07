namespace BrisaZo.Models
{
    /// <summary>
    /// One member's barcode in a new group.
    /// </summary>
    public class GroupMemberBarcode
    {
        public string Barcode { get; set; }
    }
}
