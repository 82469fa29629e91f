/*
 * Flattens an Inventory into item keys and quantities. The two quick slots stay separate from the
 * remaining list, and textures and other item details are dropped.
 */
using ActionGame.GameArtifacts.Models.Items;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Models.Game
{
    public class SaveInventoryContainer
    {
        public IList<SaveInventorySlotContainer> InventorySlots { get; set; }
        public SaveInventorySlotContainer Slot1 { get; set; }
        public SaveInventorySlotContainer Slot2 { get; set; }

        /// <summary>
        /// Leaves both quick slots null and the list empty.
        /// </summary>
        public SaveInventoryContainer()
        {
            this.InventorySlots = new List<SaveInventorySlotContainer>();
        }

        /// <summary>
        /// Quick slots are copied only when filled, so an empty slot stays null, and list entries
        /// keep their order. Each copied slot needs a non-null Item, and a null quantity stays
        /// null.
        /// </summary>
        public SaveInventoryContainer(Inventory inventory)
        {
            if (inventory.Slot1 != null)
            {
                this.Slot1 = new SaveInventorySlotContainer()
                {
                    ItemKey = inventory.Slot1.Item.Key,
                    Quantity = inventory.Slot1.Quantity
                };
            }

            if (inventory.Slot2 != null)
            {
                this.Slot2 = new SaveInventorySlotContainer()
                {
                    ItemKey = inventory.Slot2.Item.Key,
                    Quantity = inventory.Slot2.Quantity
                };
            }

            this.InventorySlots = new List<SaveInventorySlotContainer>();
            foreach (InventorySlot slot in inventory.InventorySlots)
            {
                SaveInventorySlotContainer slotContainer = new SaveInventorySlotContainer()
                {
                    ItemKey = slot.Item.Key,
                    Quantity = slot.Quantity
                };
                this.InventorySlots.Add(slotContainer);
            }
        }
    }
}
