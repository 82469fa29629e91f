/*
 * Pairs an item with its count; Inventory treats a null count as an uncounted item.
 */
namespace ActionGame.GameArtifacts.Models.Items
{
    public class InventorySlot
    {
        public Item Item { get; set; }
        public int? Quantity { get; set; }

        public InventorySlot(Item item, int? quantity)
        {
            this.Item = item;
            this.Quantity = quantity;
        }
    }
}
