/*
 * Stores one inventory slot as an item key and an optional quantity.
 */
namespace ActionGame.GameArtifacts.Models.Game
{
    public class SaveInventorySlotContainer
    {
        public int ItemKey { get; set; }
        public int? Quantity { get; set; }
    }
}
