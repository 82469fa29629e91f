/*
 * Keeps the player's items in two quick slots plus an overflow list, with one slot per item key.
 * AddItem either tops up the existing slot for that key or places the item in the first empty
 * quick slot, then in the list. Counted quantities are capped at the item's MaxCapacity. A null
 * quantity marks an uncounted item, which is never topped up or refilled. FillAllItems refills
 * every counted slot to its maximum.
 */
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Models.Items
{
    public class Inventory
    {
        public List<InventorySlot> InventorySlots { get; private set; }
        public InventorySlot Slot1 { get; set; }
        public InventorySlot Slot2 { get; set; }

        public Inventory()
        {
            InventorySlots = new List<InventorySlot>();
        }

        /// <summary>
        /// Returns false when the key is already held and its slot is already full; adding a new
        /// key always returns true.
        /// </summary>
        public bool AddItem(Item item, int? quantity)
        {
            if (this.ContainsItemAlready(item))
            {
                // The search order Slot1, Slot2, list is the same as in ContainsItemAlready, so
                // the slot found here is the one holding the key.
                if (this.Slot1 != null && this.Slot1.Item.Key == item.Key)
                {
                    return AddQuantityToSlot(this.Slot1, quantity);
                }

                if (this.Slot2 != null && this.Slot2.Item.Key == item.Key)
                {
                    return AddQuantityToSlot(this.Slot2, quantity);
                }

                foreach (InventorySlot slot in this.InventorySlots)
                {
                    if (slot.Item.Key == item.Key)
                    {
                        return AddQuantityToSlot(slot, quantity);
                    }
                }

                return false;
            }
            else
            {
                // New items fill Slot1, then Slot2, and only then the list. A starting quantity
                // above the cap is clipped: 15 with MaxCapacity 10 stores 10.
                if (this.Slot1 == null)
                {
                    this.Slot1 = new InventorySlot(item, quantity);
                    if (quantity.HasValue)
                    {
                        if (this.Slot1.Quantity > this.Slot1.Item.MaxCapacity)
                        {
                            this.Slot1.Quantity = this.Slot1.Item.MaxCapacity;
                        }
                    }
                }
                else if (this.Slot2 == null)
                {
                    this.Slot2 = new InventorySlot(item, quantity);
                    if (quantity.HasValue)
                    {
                        if (this.Slot2.Quantity > this.Slot2.Item.MaxCapacity)
                        {
                            this.Slot2.Quantity = this.Slot2.Item.MaxCapacity;
                        }
                    }
                }
                else
                {
                    InventorySlot slot = new InventorySlot(item, quantity);
                    this.InventorySlots.Add(slot);
                    if (quantity.HasValue)
                    {
                        if (slot.Quantity > slot.Item.MaxCapacity)
                        {
                            slot.Quantity = slot.Item.MaxCapacity;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Example with MaxCapacity 10: a slot at 7 plus 5 gives 12, which is stored as 10, and
        /// true is returned. A slot already at 10 returns false and is left unchanged. If the
        /// incoming or the stored quantity is null, the method returns true and changes nothing.
        /// </summary>
        private bool AddQuantityToSlot(InventorySlot slot, int? quantity)
        {
            if (!quantity.HasValue)
            {
                return true;
            }

            if (!slot.Quantity.HasValue)
            {
                return true;
            }

            if (slot.Quantity == slot.Item.MaxCapacity)
            {
                return false;
            }

            slot.Quantity = slot.Quantity + quantity;
            if (slot.Quantity > slot.Item.MaxCapacity)
            {
                slot.Quantity = slot.Item.MaxCapacity;
            }

            return true;
        }

        /// <summary>
        /// Matches by Key, so separate Item instances with the same key count as the same item.
        /// </summary>
        private bool ContainsItemAlready(Item item)
        {
            if (this.Slot1 != null && this.Slot1.Item.Key == item.Key)
            {
                return true;
            }

            if (this.Slot2 != null && this.Slot2.Item.Key == item.Key)
            {
                return true;
            }

            foreach (InventorySlot slot in this.InventorySlots)
            {
                if (slot.Item.Key == item.Key)
                {
                    return true;
                }
            }

            return false;
        }

        public void FillAllItems()
        {
            this.FillSlot(this.Slot1);
            this.FillSlot(this.Slot2);
            foreach (InventorySlot slot in this.InventorySlots)
            {
                this.FillSlot(slot);
            }
        }

        /// <summary>
        /// Skips empty slots, slots without an item, and uncounted items.
        /// </summary>
        private void FillSlot(InventorySlot slot)
        {
            if (slot == null) { return; }
            if (slot.Item == null) { return; }
            if (slot.Quantity == null) { return; }
            slot.Quantity = slot.Item.MaxCapacity;
        }
    }
}
