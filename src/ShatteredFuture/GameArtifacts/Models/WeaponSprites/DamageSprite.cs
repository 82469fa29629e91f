/*
 * Floating number shown over a battle object after damage or healing; it drifts three pixels per
 * frame step and expires after half a second. Draw reads the target's current position every time,
 * so the number follows the target, while the WorldPosition passed in only feeds the 1-by-1
 * collision rectangle. The color depends on whether the target is the Player and on the sign of
 * the amount.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ActionGame.GameArtifacts.Models.WeaponSprites
{
    public class DamageSprite : IWeaponSprite, IMoveableObject
    {
        /// <summary>
        /// Read on every Draw for its type and current position.
        /// </summary>
        private IBattleObject target;
        /// <summary>
        /// Positive for damage; zero or negative for healing, as returned by Damager.
        /// </summary>
        private int amount;
        private SpriteFont font;
        private int frame;
        private TimeSpan lastFrameUpdateTime;
        private TimeSpan creationTime;

        public WorldPosition WorldPosition { get; set; }
        public MovementPhysics MovementPhysics { get; set; }
        public bool IsExpired { get; set; }

        public DamageSprite(IRawContentManager rawContentManager, IBattleObject target, int amount, WorldPosition worldPosition)
        {
            IsExpired = false;
            this.target = target;
            this.amount = amount;
            this.font = rawContentManager.FontRepository.GetContent("fonts\\Small");
            this.frame = 0;
            this.WorldPosition = worldPosition.Copy();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Player: red for damage, light green otherwise; any other target: white for damage,
            // blue otherwise. An amount of zero falls into the non-damage branch.
            var color = Color.White;
            if (target.GetType() == typeof(Player))
            {
                if (amount > 0)
                {
                    color = Color.Red;
                }
                else
                {
                    color = Color.LightGreen;
                }
            }
            else
            {
                if (amount > 0)
                {
                    color = Color.White;
                }
                else
                {
                    color = Color.Blue;
                }
            }

            // Moves the text a quarter of a tile width to the right of the target's X.
            var horizontalMove = TileSet.DRAW_WIDTH / 4; 
            // Damage moves the text by +3 on Y per frame step and healing by -3; at frame 2 that
            // is +6 for damage and -6 for a heal.
            var verticalMove = amount > 0 ? frame*3 : frame*-3;

            // Healing amounts are negative, so the sign is dropped before display: -5 shows as 5.
            var amountAsText = (amount < 0) ? (amount * -1).ToString() : amount.ToString();

            var topCornerPosition = new Vector2(target.WorldPosition.PositionX + horizontalMove, target.WorldPosition.PositionY + verticalMove);

            //mimick a black outline
            spriteBatch.DrawString(font, amountAsText, topCornerPosition + new Vector2(1, 1), Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
            // The outline copies use layer depth 1 and the colored text depth 0; how these are
            // ordered depends on the SpriteBatch sort mode chosen by the caller.
            spriteBatch.DrawString(font, amountAsText, topCornerPosition + new Vector2(-1, 1), Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 1);

            spriteBatch.DrawString(font, amountAsText, topCornerPosition, color, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
        }

        public void Update(GameTime gameTime)
        {
            if (creationTime == TimeSpan.Zero)
            {
                creationTime = gameTime.TotalGameTime;
            }
            if (lastFrameUpdateTime == TimeSpan.Zero)
            {
                lastFrameUpdateTime = gameTime.TotalGameTime;
            }

            var timeSinceLastUpdate = gameTime.TotalGameTime - lastFrameUpdateTime;
            // The frame is never wrapped; with steps of more than 0.125 seconds and a lifetime of
            // more than 0.5 seconds it reaches about 4, roughly a 12-pixel drift.
            if (timeSinceLastUpdate.TotalSeconds > 0.125)
            {
                lastFrameUpdateTime = gameTime.TotalGameTime;
                frame++;
            }

            var timeSinceCreation = gameTime.TotalGameTime - creationTime;
            // Counted from the first Update.
            if (timeSinceCreation.TotalSeconds > 0.5)
            {
                IsExpired = true;
            }
        }

        public Rectangle GetCurrentCollisionArea()
        {
            return GetCollisionAreaAtPosition(WorldPosition.PositionX, WorldPosition.PositionY);
        }

        public Rectangle GetCollisionAreaAtPosition(int x, int y)
        {
            return new Rectangle(x, y, 1, 1); //unimportant width and height
        }

        public Rectangle GetDrawArea()
        {
            return GetCurrentCollisionArea();
        }
    }
}
