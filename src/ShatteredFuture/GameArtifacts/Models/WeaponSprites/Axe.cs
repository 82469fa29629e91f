/*
 * Short-lived melee hit effect that plays six frames at its spawn spot, damages battle objects
 * inside its square during the first update that finds any, and flags itself expired after 0.3
 * seconds. Update does all the work in a fixed order: it advances the frame timer, runs hit
 * detection until a hit has landed, then checks the lifetime. Draw renders the current frame into
 * the same square used for collision. Damage is applied through Damager, and each nonzero result
 * adds a DamageSprite to the shared game state.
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
    public class Axe : IWeaponSprite, IMoveableObject
    {
        /// <summary>
        /// Kept so hit detection can build DamageSprite instances from the same content source.
        /// </summary>
        private IRawContentManager rawContentManager;
        private Game.GameData gameData;
        /// <summary>
        /// The object that spawned the axe; hit detection skips it, so the axe never damages its
        /// own caster.
        /// </summary>
        private IBattleObject caster;
        private int attack;
        private IList<Texture2D> textures;
        private int frame;
        private TimeSpan lastFrameUpdateTime;
        /// <summary>
        /// Becomes true once any non-caster object is found in the area; from then on Update no
        /// longer calls hit detection.
        /// </summary>
        private bool hasDamaged;
        /// <summary>
        /// Zero means not yet started; this and lastFrameUpdateTime are filled from game time on
        /// the first Update, because the constructor has no clock.
        /// </summary>
        private TimeSpan creationTime;
        /// <summary>
        /// Edge length in pixels of the square used for both collision and drawing, chosen by
        /// whoever creates the axe.
        /// </summary>
        private int size;


        public WorldPosition WorldPosition { get; set; }
        public MovementPhysics MovementPhysics { get; set; }
        public bool IsExpired { get; set; }

        public Axe(IRawContentManager rawContentManager, Game.GameData gameData, IBattleObject caster, WorldPosition worldPosition, int attack, int size)
        {
            IsExpired = false;
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;
            this.caster = caster;

            this.WorldPosition = worldPosition.Copy();
            MovementPhysics = new MovementPhysics();

            textures = new List<Texture2D>();
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\axe-1"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\axe-2"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\axe-3"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\axe-4"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\axe-5"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\axe-6"));

            this.attack = attack;
            this.size = size;
            this.frame = 0;
            this.hasDamaged = false;
        }

        public Rectangle GetCurrentCollisionArea()
        {
            return GetCollisionAreaAtPosition(WorldPosition.PositionX, WorldPosition.PositionY);
        }

        /// <summary>
        /// The given point is the bottom-left corner, so the square spans from y - size up to y;
        /// for size 48 at (100, 200) the rectangle is X 100, Y 152, 48 by 48.
        /// </summary>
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
            // Six frames at 0.05 seconds each take 0.3 seconds, the same as the lifetime, so the
            // animation plays roughly once before expiry.
            if (timeSinceLastUpdate.TotalSeconds >= 0.05)
            {
                lastFrameUpdateTime = gameTime.TotalGameTime;
                frame++;
                // Wrapping to zero keeps textures[frame] in Draw within range.
                if (frame >= textures.Count)
                {
                    frame = 0;
                }
            }

            if (!hasDamaged)
            {
                DetectHitAndDoDamage();
            }

            var timeSinceCreation = gameTime.TotalGameTime - creationTime;
            // Lifetime is counted from the first Update, not from construction.
            if (timeSinceCreation.TotalSeconds >= 0.3)
            {
                IsExpired = true;
            }
        }

        /// <summary>
        /// Every non-caster object in the area is damaged in one pass, because hasDamaged is
        /// checked only before the call, not inside the loop; after that pass no further hits
        /// happen.
        /// </summary>
        private void DetectHitAndDoDamage()
        {
            var hits = gameData.GameState.GetBattleObjectsInArea(GetCurrentCollisionArea());
            foreach (var hit in hits)
            {
                if (hit == this.caster)
                {
                    continue;
                }

                var damager = new Operators.Characters.Damager();
                var damageDone = damager.Do(this.attack, hit);
                // A result of zero (defence absorbs the whole attack, or the attack is zero) shows
                // no floating number.
                if (damageDone != 0)
                {
                    var damageSprite = new DamageSprite(this.rawContentManager, hit, damageDone, hit.WorldPosition);
                    gameData.GameState.ActiveDisplaySprites.Add(damageSprite);
                }
                hasDamaged = true;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            var drawArea = GetDrawArea();
            spriteBatch.Draw(textures[frame], drawArea, Color.White);
        }
    }
}
