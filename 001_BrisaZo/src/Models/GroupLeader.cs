namespace BrisaZo.Models
{
    /// <summary>
    /// A ticket that may lead a new group.
    /// </summary>
    public class GroupLeader
    {
        public string Barcode { get; set; }
        public string FullName { get; set; }
    }
}
