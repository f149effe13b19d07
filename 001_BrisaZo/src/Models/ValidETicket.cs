namespace BrisaZo.Models
{
    /// <summary>
    /// A ticket for which speedy passes can be bought.
    /// </summary>
    public class ValidETicket
    {
        public string Barcode { get; set; }
        public string FullName { get; set; }
        public byte[] Image { get; set; }
    }
}
