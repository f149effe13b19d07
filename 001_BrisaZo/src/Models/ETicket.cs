namespace BrisaZo.Models
{
    /// <summary>
    /// A ticket holder that may book a ride with a speedy pass.
    /// </summary>
    public class ETicket
    {
        public string Barcode { get; set; }
        public int LevelId { get; set; }
        public string FullName { get; set; }
    }
}
