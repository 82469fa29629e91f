/*
 * Describes one item type at run time. It is built from an ItemDefinition, with its texture
 * resolved through the raw content manager.
 */
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework.Graphics;

namespace ActionGame.GameArtifacts.Models.Items
{
    public class Item
    {
        public int Key { get; set; }
        public string Name { get; set; }
        public ItemDefinition.ItemType ItemType { get; set; }
        public Texture2D Texture { get; set; }
        public string Description { get; set; }
        public bool IsFixedPower { get; set; }
        public int Power { get; set; }
        public int MaxCapacity { get; set; }

        /// <summary>
        /// Leaves every field at its default, including Key 0 and a null Texture.
        /// </summary>
        public Item()
        {

        }

        public Item(ItemDefinition definition, IRawContentManager rawContentManager)
        {
            this.Key = definition.Key;
            this.Name = definition.Name;
            // The integer key is cast to the enum without a range check, so a value with no named
            // member is kept as that number.
            this.ItemType = (ItemDefinition.ItemType)definition.ItemTypeKey;
            this.Texture = rawContentManager.TextureRepository.GetContent(definition.TextureKey);
            this.Description = definition.Description;
            this.IsFixedPower = definition.IsFixedPower;
            this.Power = definition.Power;
            this.MaxCapacity = definition.MaxCapacity;
        }
    }
}
