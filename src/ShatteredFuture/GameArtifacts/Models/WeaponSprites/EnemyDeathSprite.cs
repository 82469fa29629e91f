/*
 * Death animation placed where an enemy falls: six 64-pixel frames, advanced every 0.05 seconds,
 * then the sprite flags itself expired after 0.3 seconds. It only animates and draws; it has no
 * hit detection and deals no damage. Update drives the frame timer and lifetime, and Draw renders
 * the current frame into a square anchored at the bottom-left position.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Models.WeaponSprites
{
    public class EnemyDeathSprite : IWeaponSprite, IMoveableObject
    {
        private IRawContentManager rawContentManager;
        private Game.GameData gameData;
        private IList<Texture2D> textures;
        private int frame;
        /// <summary>
        /// Zero means not started; the first Update stamps this and lastFrameUpdateTime from game
        /// time.
        /// </summary>
        private TimeSpan creationTime;
        private TimeSpan lastFrameUpdateTime;

        public WorldPosition WorldPosition { get; set; }
        public MovementPhysics MovementPhysics { get; set; }
        public bool IsExpired { get; set; }

        /// <summary>
        /// The rectangle for (x, y) is X x, Y y - 64, 64 by 64; for (200, 300) that is X 200, Y
        /// 236.
        /// </summary>
        private readonly int size = 64; //texture has this size

        public EnemyDeathSprite(IRawContentManager rawContentManager, Game.GameData gameData, WorldPosition worldPosition)
        {
            IsExpired = false;
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;

            this.WorldPosition = worldPosition.Copy();

            MovementPhysics = new MovementPhysics();

            textures = new List<Texture2D>();
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\enemy-death-1"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\enemy-death-2"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\enemy-death-3"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\enemy-death-4"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\enemy-death-5"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\enemy-death-6"));

            frame = 0;
        }

        public Rectangle GetCurrentCollisionArea()
        {
            return GetCollisionAreaAtPosition(WorldPosition.PositionX, WorldPosition.PositionY);
        }

        public Rectangle GetCollisionAreaAtPosition(int x, int y)
        {
            return new Rectangle(x, y - size, size, size);
        }

        public Rectangle GetDrawArea()
        {
            return GetCurrentCollisionArea();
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
            // Six frames times 0.05 seconds equals the 0.3-second lifetime, so the animation plays
            // about once.
            if (timeSinceLastUpdate.TotalSeconds >= 0.05)
            {
                lastFrameUpdateTime = gameTime.TotalGameTime;
                frame++;
                // The index wraps so textures[frame] in Draw stays valid.
                if (frame >= textures.Count)
                {
                    frame = 0;
                }
            }

            var timeSinceCreation = gameTime.TotalGameTime - creationTime;
            // Counted from the first Update.
            if (timeSinceCreation.TotalSeconds >= 0.3)
            {
                IsExpired = true;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            var drawArea = GetDrawArea();
            spriteBatch.Draw(textures[frame], drawArea, Color.White);
        }
    }
}
