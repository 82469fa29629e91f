/*
 * Shows an item lying in the world and gives it to the player on contact. Each Update tests the
 * sprite's 32-pixel box against the player's collision area. Non-consumable items go into the
 * inventory. Consumables are used at once through InventoryItemUser, either once or once per unit
 * of quantity, and a pickup sound plays. Setting IsExpired is what removes the sprite, since
 * GameData prunes expired item sprites right after updating them.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Operators.Items;
using ActionGame.GameResources.Manager;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionGame.GameArtifacts.Models.Items
{
    public class ItemSprite : IMoveableObject
    {
        private IGameContentManager gameContentManager { get; set; }
        private IRawContentManager rawContentManager { get; set; }
        private GameData gameData { get; set; }

        private SpriteFont font { get; set; }

        /// <summary>
        /// Width and height, in world pixels, of both the draw box and the collision box.
        /// </summary>
        private readonly int size = 32;
        public WorldPosition WorldPosition { get; set; }

        private Item item { get; set; }

        public bool IsExpired { get; set; }

        public MovementPhysics MovementPhysics { get; set; }

        private int? quantity { get; set; }

        public ItemSprite
        (
            IGameContentManager gameContentManager,
            IRawContentManager rawContentManager,
            GameData gameData,
            WorldPosition worldPosition,
            int itemKey,
            int? quantity
        )
        {
            this.gameContentManager = gameContentManager;
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;

            this.WorldPosition = worldPosition.Copy();
            this.MovementPhysics = new MovementPhysics();


            // The definition and texture are resolved once here, so Draw and Update need no
            // lookups.
            this.item = new Item(this.gameContentManager.ItemDefinitionRepository.GetContent(itemKey), this.rawContentManager);
            this.quantity = quantity;

            this.font = this.rawContentManager.FontRepository.GetContent("fonts\\Small");

            this.IsExpired = false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Rectangle rect = this.GetDrawArea();
            spriteBatch.Draw(
                this.item.Texture,
                rect,
                Color.White
            );
            if (this.quantity.HasValue)
            {
                // Position Y is the bottom of the box, so the count starts 8 pixels above that
                // bottom edge and halfway across the 32-pixel width.
                int xOffset = 16;
                int yOffset = -8;
                Vector2 position = new Vector2(this.WorldPosition.PositionX + xOffset, this.WorldPosition.PositionY + yOffset);
                // Two black copies, offset one pixel down and to either side, are issued before
                // the white text to give it a dark edge.
                spriteBatch.DrawString(this.font, this.quantity.ToString(), position + new Vector2(1, 1), Color.Black, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1);
                spriteBatch.DrawString(this.font, this.quantity.ToString(), position + new Vector2(-1, 1), Color.Black, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 1);
                spriteBatch.DrawString(this.font, this.quantity.ToString(), position, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
            }
        }

        public Rectangle GetCurrentCollisionArea()
        {
            return GetCollisionAreaAtPosition(this.WorldPosition.PositionX, this.WorldPosition.PositionY);
        }

        /// <summary>
        /// The position marks the bottom-left corner and the box extends upward: (100, 200) gives a
        /// rectangle from (100, 168) to (132, 200).
        /// </summary>
        public Rectangle GetCollisionAreaAtPosition(int x, int y)
        {
            return new Rectangle(x, y - size, size, size);
        }

        public Rectangle GetDrawArea()
        {
            return this.GetCurrentCollisionArea();
        }

        public void Update(GameTime gameTime)
        {
            if (!this.IsExpired)
            {
                if (this.GetCurrentCollisionArea().Intersects(this.gameData.GameState.Player.GetCurrentCollisionArea()))
                {
                    // While AddItem returns false, for example because that item's stack is full,
                    // the sprite stays on the ground and pickup is retried on every later contact
                    // frame.
                    if (this.item.ItemType != ItemDefinition.ItemType.Consumable)
                    {
                        if (this.gameData.GameState.Player.Inventory.AddItem(this.item, this.quantity))
                        {
                            this.IsExpired = true;
                        }
                    }
                    else
                    {
                        InventoryItemUser itemUser = new InventoryItemUser(this.rawContentManager, this.gameData, this.gameData.GameState.Player);
                        // A null quantity means one use. A quantity of 3 applies the item three
                        // times, while 0 applies nothing but still plays the sound and expires.
                        if (!this.quantity.HasValue)
                        {
                            itemUser.UseItem(this.item);
                        }
                        else
                        {
                            for (int i = 0; i < this.quantity; i++)
                            {
                                itemUser.UseItem(this.item);
                            }
                        }
                        rawContentManager.SoundEffectRepository.GetContent("soundeffects\\item-pickup").Play();
                        this.IsExpired = true;
                    }
                }
            }
        }
    }
}
