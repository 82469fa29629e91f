/*
 * Fires two EnergyShot sprites side by side, moving in the caster's facing direction at speed 8,
 * and plays one shot sound for both. The shots start 16 pixels to either side of the caster's
 * position, across the line of travel, so they fly in parallel 32 pixels apart. The attack power
 * follows the same fixed-or-plus-Attack rule as the other operators, and the ignored-object list
 * is handed to both shots.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Operators.Items
{
    public class EnergyGunShooter
    {
        private IRawContentManager rawContentManager;
        private GameData gameData;
        
        private bool isFixedAttackPower;
        private int attackPower;

        private IList<IBattleObject> ignoredObjects;

        public EnergyGunShooter(IRawContentManager rawContentManager, GameData gameData, bool isFixedAttackPower, int attackPower, IList<IBattleObject> ignoredObjects)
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
                // A non-fixed power adds the caster's Attack, and both shots use the same
                // resulting value.
                attackPower = this.attackPower + caster.CharacterStats.Attack;
            }

            EnergyShot energyShot = null;
            Vector2 direction = caster.CharacterSet.GetDirection();
            int power = 8;
            // The facing vector is scaled by 8. For example, facing right (1, 0) gives velocity
            // (8, 0), and facing up (0, -1) gives (0, -8).
            Vector2 directionalPower = direction * power;

            Vector2 locationOffsetOne = new Vector2(0.0f, 0.0f);
            Vector2 locationOffsetTwo= new Vector2(0.0f, 0.0f);
            //ugly hack !!!!!!!!!!!!!!!!!!
            if (direction.X == 1.0f)
            {
                // Moving horizontally, the two shots are separated vertically, at +16 and -16 on
                // Y.
                locationOffsetOne.X = 0;
                locationOffsetOne.Y = 16;

                locationOffsetTwo.X = 0;
                locationOffsetTwo.Y = -16;
            }
            else if (direction.X == -1.0f)
            {
                locationOffsetOne.X = 0;
                locationOffsetOne.Y = 16;

                locationOffsetTwo.X = 0;
                locationOffsetTwo.Y = -16;
            }
            else if (direction.Y == 1.0f)
            {
                // Moving vertically, the two shots are separated horizontally, at -16 and +16 on
                // X.
                locationOffsetOne.X = -16;
                locationOffsetOne.Y = 0;

                locationOffsetTwo.X = 16;
                locationOffsetTwo.Y = 0;
            }
            else if (direction.Y == -1.0f)
            {
                locationOffsetOne.X = -16;
                locationOffsetOne.Y = 0;

                locationOffsetTwo.X = 16;
                // A direction that matches none of the four branches leaves both offsets at zero,
                // so the two shots start on the same spot.
                locationOffsetTwo.Y = 0;
            }

            
            //shoot one
            energyShot = new EnergyShot(this.rawContentManager, this.gameData, caster, caster.WorldPosition, attackPower, this.ignoredObjects);
            // The velocity comes from the facing vector rather than from the EnergyShot
            // constructor.
            energyShot.MovementPhysics.VelocityX = directionalPower.X;
            energyShot.MovementPhysics.VelocityY = directionalPower.Y;

            // The offsets are whole numbers, so the int cast loses nothing.
            energyShot.WorldPosition.PositionX += (int)locationOffsetOne.X;
            energyShot.WorldPosition.PositionY += (int)locationOffsetOne.Y;
            this.gameData.GameState.ActiveWeaponSprites.Add(energyShot);

            //shoot two
            energyShot = new EnergyShot(this.rawContentManager, this.gameData, caster, caster.WorldPosition, attackPower, this.ignoredObjects);
            energyShot.MovementPhysics.VelocityX = directionalPower.X;
            energyShot.MovementPhysics.VelocityY = directionalPower.Y;

            energyShot.WorldPosition.PositionX += (int)locationOffsetTwo.X;
            energyShot.WorldPosition.PositionY += (int)locationOffsetTwo.Y;
            this.gameData.GameState.ActiveWeaponSprites.Add(energyShot);

            // The sound is played once per call, not once per shot.
            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\energyshot").Play();
        }
    }
}
