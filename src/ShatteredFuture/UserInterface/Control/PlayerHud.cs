/*
 * Bottom status bar that shows the player's health, the two inventory slots and the key labels
 * beside them. The constructor builds the two InventoryItem children at fixed offsets. Update
 * copies the player's current slots into them each frame, and Draw paints the bar, then adds the
 * text and children only while a Player is assigned.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.RawResources.Manager;

namespace ActionGame.UserInterface.Control
{
    public class PlayerHud : IControl
    {
        private readonly IRawContentManager rawContentManager;
        private int barHeight;
        private int barWidth;
        private int x;
        private int y;
        private InventoryItem slot1;
        private InventoryItem slot2;

        public IList<IControl> Controls { get; set; }
        public Rectangle Location { get; set; }
        public bool IsSelected { get; set; }
        public bool IsSelectable { get; }
        public Player Player { get; set; }

        public PlayerHud(IRawContentManager rawContentManager, int x, int y, int w, int h)
        {
            Controls = new List<IControl>();
            IsSelectable = false;
            IsSelected = false;
            this.rawContentManager = rawContentManager;
            this.x = x;
            this.y = y;
            barWidth = w;
            barHeight = h;

            // The slots sit 30 and 180 px from the bar's left edge, on its top line; both are
            // marked selected, so both draw with the selected slot texture.
            slot1 = new InventoryItem(rawContentManager, x + 30, y)
            {
                IsSelected = true
            };
            slot2 = new InventoryItem(rawContentManager, x + 180, y)
            {
                IsSelected = true
            };

            Controls.Add(slot1);
            Controls.Add(slot2);
        }

        #region Draw
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            Texture2D texture = rawContentManager.TextureRepository.GetContent("textures\\ui\\hud");
            Rectangle rectObject = new Rectangle(x, y, barWidth, barHeight);
            spriteBatch.Draw(texture, rectObject, Color.White);

            // Without a player only the empty bar is drawn, with no slot children.
            if (Player != null)
            {
                SpriteFont font = rawContentManager.FontRepository.GetContent("fonts\\Normal");
                // Formatted as "current / maximum", for example "35 / 50", and placed 200 px left
                // of the bar width.
                string health = Player.CharacterStats.Health.ToString() + " / " + Player.CharacterStats.MaximumHealth.ToString();
                Vector2 position = new Vector2(barWidth - 200, y + 8);
                spriteBatch.DrawString(
                    font,
                    health,      // the text to show
                    position,     // where to show it on-screen
                    Color.White); // foreground color

                // draw keys

                position = new Vector2(10, y + 5);
                // The key letters sit just left of each slot when the HUD starts at x = 0: "X" at
                // 10 before slot 1 at 30, and "W" at 160 before slot 2 at 180.
                spriteBatch.DrawString(
                    font,
                    "X",      // the text to show
                    position,     // where to show it on-screen
                    Color.White); // foreground color

                position = new Vector2(160, y + 5);
                spriteBatch.DrawString(
                    font,
                    "W",      // the text to show
                    position,     // where to show it on-screen
                    Color.White); // foreground color

                foreach (IControl c in Controls)
                {
                    c.Draw(spriteBatch, gameTime);
                }
            }
        }
        #endregion

        public void Update(GameTime gameTime)
        {
            if(Player != null)
            {
                // Reassigned every frame, so swapped or new inventory items appear without extra
                // wiring.
                slot1.InventorySlot = Player.Inventory.Slot1;
                slot2.InventorySlot = Player.Inventory.Slot2;
            }
        }

        public void Press(GameTime gameTime)
        {
        }
    }
}
