/*
 * Launches a Tomahawk from the caster's position, moving at 8 units per update along the caster's
 * facing direction, and plays the throw sound. The attack is either the fixed value alone or that
 * value plus the caster's Attack stat.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Operators.Items
{
    public class TomahawkThrower
    {
        private IRawContentManager rawContentManager;
        private Models.Game.GameData gameData;
        private bool isFixedAttackPower;
        private int attackPower;

        public TomahawkThrower(IRawContentManager rawContentManager, Models.Game.GameData gameData, bool isFixedAttackPower, int attackPower)
        {
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;
            this.isFixedAttackPower = isFixedAttackPower;
            this.attackPower = attackPower;
        }

        public void Do(IBattleObject caster)
        {
            // Not fixed: attackPower plus caster Attack, e.g. 4 and 5 give 9; fixed: attackPower
            // alone.
            var attackPowerToUse = attackPower;
            if (!isFixedAttackPower)
            {
                attackPowerToUse += caster.CharacterStats.Attack;
            }

            var axe = new Tomahawk(rawContentManager, gameData, caster, caster.WorldPosition, attackPowerToUse);
            var casterDirection = caster.CharacterSet.GetDirection();

            var velocity = 8;
            // Scales the facing direction by the speed: facing (1, 0) gives VelocityX 8 and
            // VelocityY 0.
            var velocityXY = casterDirection * velocity;
            axe.MovementPhysics.VelocityX = velocityXY.X;
            axe.MovementPhysics.VelocityY = velocityXY.Y;

            // Only for throws with a horizontal component, the tomahawk is lifted one pixel.
            if (casterDirection.X != 0)
            {
                axe.WorldPosition.PositionY -= 1;
            }

            gameData.GameState.ActiveWeaponSprites.Add(axe);

            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\axe-throw").Play();
        }
    }
}
