/*
 * Draws one inventory slot as a 90 by 32 box, using the selected or the default background
 * texture. It adds the slot's item icon and, when the slot has a quantity, the quantity over the
 * item's maximum capacity. It has no input or per-frame logic of its own; its owner assigns
 * InventorySlot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using ActionGame.GameArtifacts.Models.Items;
using ActionGame.RawResources.Manager;

namespace ActionGame.UserInterface.Control
{
    public class InventoryItem : IControl
    {
        private Texture2D textureSelected;
        private Texture2D textureDefault;
        private SpriteFont quantityFont;

        public IList<IControl> Controls { get; }
        public Rectangle Location { get; set; }
        public bool IsSelected { get; set; }
        public bool IsSelectable { get; }
        public InventorySlot InventorySlot { get; set; }

        public InventoryItem(IRawContentManager rawContentManager, int x, int y)
        {
            Controls = new List<IControl>();
            IsSelectable = true;
            textureDefault = rawContentManager.TextureRepository.GetContent("textures\\ui\\itemslot-default");
            textureSelected = rawContentManager.TextureRepository.GetContent("textures\\ui\\itemslot-selected");
            quantityFont = rawContentManager.FontRepository.GetContent("fonts\\Small");
            // The size is fixed; only the position comes from the caller.
            Location = new Rectangle(x, y, 90, 32);
        }

        public void Press(GameTime gameTime)
        {
        }

        #region Draw

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (IsSelected)
            {
                spriteBatch.Draw(textureSelected, Location, Color.White);
            }
            else
            {
                spriteBatch.Draw(textureDefault, Location, Color.White);
            }
            // An empty or unassigned slot shows only the background.
            if(InventorySlot != null && InventorySlot.Item != null)
            {
                // The icon is 32x32 and sits 10 px in from the slot's left edge; the quantity text
                // starts at +40, to the right of the icon.
                Rectangle itemSlot = new Rectangle(Location.X + 10, Location.Y, 32, 32);
                spriteBatch.Draw(InventorySlot.Item.Texture, itemSlot, Color.White);
                if(InventorySlot.Quantity.HasValue)
                {
                    Vector2 position = new Vector2(Location.X + 40, Location.Y + 8);
                    // Drawn on two lines, the quantity and then " /" with the capacity, for
                    // example "3" above " /10".
                    spriteBatch.DrawString(quantityFont, InventorySlot.Quantity.ToString() + "\n /" + InventorySlot.Item.MaxCapacity.ToString(), position, Color.White);
                }
            }
        }
        #endregion

        #region Update

        public void Update(GameTime gameTime)
        {

        }

        #endregion
    }
}
