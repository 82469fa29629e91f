/*
 * Timed bomb that stays in place, flips between two frames every quarter second, and after two
 * seconds flags itself expired and creates an explosion at its own position. It deals no damage
 * directly; the explosion made in Update carries the stored attack value. Collision and draw areas
 * share one 32-pixel square anchored at the bottom-left position.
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
    public class Bomb : IWeaponSprite, IMoveableObject
    {
        private IRawContentManager rawContentManager;
        private Game.GameData gameData;
        private IBattleObject caster;
        private int attack;
        private IList<Texture2D> textures;
        private int frame;
        private TimeSpan lastFrameUpdateTime;
        private TimeSpan creationTime;

        public WorldPosition WorldPosition { get; set; }
        public MovementPhysics MovementPhysics { get; set; }
        public bool IsExpired { get; set; }

        /// <summary>
        /// The collision rectangle for (x, y) is X x, Y y - 32, 32 by 32; for (50, 100) that is X
        /// 50, Y 68.
        /// </summary>
        private readonly int size = 32; //texture has this size

        public Bomb(IRawContentManager rawContentManager, Game.GameData gameData, IBattleObject caster, WorldPosition worldPosition, int attack)
        {
            IsExpired = false;
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;
            this.caster = caster;

            this.WorldPosition = worldPosition.Copy();

            this.attack = attack;

            MovementPhysics = new MovementPhysics();

            textures = new List<Texture2D>();
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\bomb-sprite-1"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\bomb-sprite-2"));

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
            // Both timers start on the first Update, so the two-second fuse runs from then, not
            // from construction.
            if (creationTime == TimeSpan.Zero)
            {
                creationTime = gameTime.TotalGameTime;
            }
            if (lastFrameUpdateTime == TimeSpan.Zero)
            {
                lastFrameUpdateTime = gameTime.TotalGameTime;
            }

            var timeSinceLastUpdate = gameTime.TotalGameTime - lastFrameUpdateTime;
            // The strict greater-than means a frame change needs more than 0.25 seconds; with two
            // textures the frame goes 0, 1, 0, and so on, about four times a second.
            if (timeSinceLastUpdate.TotalSeconds > 0.25)
            {
                lastFrameUpdateTime = gameTime.TotalGameTime;
                frame++;
                if (frame >= textures.Count)
                {
                    frame = 0;
                }
            }

            var timeSinceCreation = gameTime.TotalGameTime - creationTime;
            // Once past two seconds, the expiry flag and the explosion are set in the same step,
            // using the bomb's current WorldPosition and its attack.
            if (timeSinceCreation.TotalSeconds > 2)
            {
                IsExpired = true;

                var explosionSpriteMaker = new Operators.Items.ExplosionMaker(rawContentManager, gameData, null);
                explosionSpriteMaker.Do(WorldPosition, attack, 160);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            var drawArea = GetDrawArea();
            // The frame index is always 0 or 1 here, because Update wraps it at the texture count.
            spriteBatch.Draw(textures[frame], drawArea, Color.White);
        }
    }
}
