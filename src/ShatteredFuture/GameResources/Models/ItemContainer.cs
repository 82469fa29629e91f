/*
 * One drop-list entry: an item key, an optional quantity and a drop chance.
 */
namespace ActionGame.GameResources.Models
{
    public class ItemContainer
    {
        public int ItemKey { get; set; }
        public int? Quantity { get; set; }
        public double ChanceToDrop { get; set; }
    }
}
