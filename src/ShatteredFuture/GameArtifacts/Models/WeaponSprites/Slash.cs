/*
 * A short, stationary melee hit that damages what it first overlaps and then plays out. Each
 * Update cycles five textures every tenth of a second and checks for hits until something other
 * than the caster has been struck. It marks itself expired half a second after its first Update.
 * Hits come from GameState.GetBattleObjectsInArea and damage from Damager. Each non-zero hit adds
 * a DamageSprite to the display sprites, which GameData updates and prunes.
 */
using System;
using System.Collections.Generic;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Operators.Characters;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionGame.GameArtifacts.Models.WeaponSprites
{
    public class Slash : IWeaponSprite, IMoveableObject
    {
        /// <summary>
        /// Edge length, in world pixels, of the draw box and the collision box.
        /// </summary>
        public readonly int SIZE = 32;

        private IRawContentManager rawContentManager { get; set; }
        private GameData gameData { get; set; }

        public WorldPosition WorldPosition { get; set; }

        /// <summary>
        /// Compared by reference, so the slash never damages whoever created it.
        /// </summary>
        private IBattleObject caster { get; set; }

        private int attack { get; set; }

        public bool IsExpired { get; set; }

        public MovementPhysics MovementPhysics { get; set; }

        private IList<Texture2D> textures { get; set; }
        private int frame { get; set; }
        private TimeSpan lastFrameUpdateTime { get; set; }

        /// <summary>
        /// Once any non-caster is hit, the slash only animates until it expires.
        /// </summary>
        private bool hasDamaged { get; set; }
        private TimeSpan creationTime { get; set; }

        public Slash
        (
            IRawContentManager rawContentManager,
            GameData gameData,
            IBattleObject caster,
            WorldPosition worldPosition,
            int attack
        )
        {
            IsExpired = false;
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;
            this.caster = caster;

            WorldPosition = worldPosition.Copy();
            MovementPhysics = new MovementPhysics();

            textures = new List<Texture2D>();
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\slash-1"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\slash-2"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\slash-3"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\slash-4"));
            textures.Add(rawContentManager.TextureRepository.GetContent("textures\\items\\slash-5"));
            this.attack = attack;
            this.frame = 0;
            this.hasDamaged = false;
        }

        public Rectangle GetCurrentCollisionArea()
        {
            return GetCollisionAreaAtPosition(this.WorldPosition.PositionX, this.WorldPosition.PositionY);
        }

        public Rectangle GetCollisionAreaAtPosition(int x, int y)
        {
            return new Rectangle(x, y - SIZE, SIZE, SIZE);
        }

        public Rectangle GetDrawArea()
        {
            return this.GetCurrentCollisionArea();
        }

        public void Update(GameTime gameTime)
        {
            // Both clocks start at the first Update rather than at construction, with a zero
            // TimeSpan as the not-started marker. The half-second lifetime therefore counts from
            // the first update.
            if (this.creationTime == default(TimeSpan))
            {
                creationTime = gameTime.TotalGameTime;
            }

            if (this.lastFrameUpdateTime == default(TimeSpan))
            {
                lastFrameUpdateTime = gameTime.TotalGameTime;
            }

            var diff = gameTime.TotalGameTime - this.lastFrameUpdateTime;

            // Five frames at 0.1 s each span 0.5 s, about one cycle before expiry. Wrapping to 0
            // keeps textures[frame] in range for Draw.
            if (diff.TotalSeconds >= 0.1)
            {
                this.lastFrameUpdateTime = gameTime.TotalGameTime;
                this.frame++;
                if (this.frame >= this.textures.Count)
                {
                    this.frame = 0;
                }
            }

            if (!hasDamaged)
            {
                this.DetectHitAndDoDamage();
            }

            diff = gameTime.TotalGameTime - this.creationTime;
            if (diff.TotalSeconds >= 0.5)
            {
                this.IsExpired = true;
            }
        }

        private void DetectHitAndDoDamage()
        {
            // Every overlapping non-caster is damaged within this one call, so a slash over two
            // enemies hits both; hasDamaged then stops later calls from hitting again.
            IList<IBattleObject> battleObjects = this.gameData.GameState.GetBattleObjectsInArea(this.GetCurrentCollisionArea());

            foreach (IBattleObject bo in battleObjects)
            {
                if (bo != this.caster)
                {
                    // Do the damage
                    Damager damager = new Damager();
                    int damage = damager.Do(this.attack, bo);

                    // Add the damage sprite
                    if (damage != 0)
                    {
                        DamageSprite damageSprite = new DamageSprite(this.rawContentManager, bo, damage, bo.WorldPosition);
                        this.gameData.GameState.ActiveDisplaySprites.Add(damageSprite);
                    }
                    // This is set even when the damage was 0, so a hit that does no damage also
                    // uses up the slash.
                    hasDamaged = true;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Rectangle rect = this.GetDrawArea();
            spriteBatch.Draw(
                this.textures[this.frame],
                rect,
                Color.White
            );
        }
    }
}
