namespace BrisaZo.Models
{
    /// <summary>
    /// A speedy pass level that can be bought.
    /// </summary>
    public class SpeedyPassLevel
    {
        public long LevelId { get; set; }
        public string Title { get; set; }
        public string ItemDescription { get; set; }
        public decimal Price { get; set; }
    }
}
