/*
 * Fires a single GunShot from the caster's position at speed 8 in the facing direction, and plays
 * a shot sound. The attack power is the item power, or that power plus the caster's Attack.
 * Vertical shots are nudged to the right, and the ignored-object list goes to the GunShot.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Operators.Items
{
    public class GunShooter
    {
        private IRawContentManager rawContentManager;
        private GameData gameData;

        private bool isFixedAttackPower;
        private int attackPower;

        private IList<IBattleObject> ignoredObjects;

        public GunShooter(IRawContentManager rawContentManager, GameData gameData, bool isFixedAttackPower, int attackPower, IList<IBattleObject> ignoredObjects)
        {
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;

            this.isFixedAttackPower = isFixedAttackPower;
            this.attackPower = attackPower;

            this.ignoredObjects = ignoredObjects;
        }

        public void Do(IBattleObject caster)
        {
            int attackPower;
            if (this.isFixedAttackPower)
            {
                attackPower = this.attackPower;
            }
            else
            {
                // A non-fixed power adds the caster's Attack to the item power.
                attackPower = this.attackPower + caster.CharacterStats.Attack;
            }

            GunShot gunShot = new GunShot(rawContentManager, gameData, caster, caster.WorldPosition, attackPower, this.ignoredObjects);
            Vector2 direction = caster.CharacterSet.GetDirection();
            int power = 8;
            // The facing vector is scaled by 8. For example, facing down (0, 1) gives velocity (0,
            // 8).
            Vector2 directionalPower = direction * power;

            gunShot.MovementPhysics.VelocityX = directionalPower.X;
            gunShot.MovementPhysics.VelocityY = directionalPower.Y;

            // Any nonzero Y component, diagonals included, moves the shot right by
            // TileSet.DRAW_HEIGHT / 6. That is integer division, so any remainder is dropped.
            if (direction.Y != 0.0f)
            {
                gunShot.WorldPosition.PositionX += TileSet.DRAW_HEIGHT / 6;
            }

            // Horizontal shots keep the caster's position unchanged before they are added to the
            // active weapon sprites.
            gameData.GameState.ActiveWeaponSprites.Add(gunShot);

            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\shot").Play();
        }
    }
}
