/*
 * Creates a Punch one sprite-length ahead of the caster in the direction it faces, adds it to the
 * active weapon sprites and plays the punch sound. The attack is either the fixed value alone or
 * that value plus the caster's Attack stat.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Operators.Items
{
    public class Puncher
    {
        private IRawContentManager rawContentManager;
        private Models.Game.GameData gameData;
        private bool isFixedAttackPower;
        private int attackPower;


        public Puncher(IRawContentManager rawContentManager, Models.Game.GameData gameData, bool isFixedAttackPower = false, int attackPower = 0)
        {
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;
            this.isFixedAttackPower = isFixedAttackPower;
            this.attackPower = attackPower;
        }

        public void Do(IBattleObject caster)
        {
            // Not fixed: bonus plus caster Attack, so attackPower 2 with Attack 5 gives 7; fixed:
            // attackPower alone.
            var attackPowerToUse = attackPower;
            if(!isFixedAttackPower)
            {
                attackPowerToUse += caster.CharacterStats.Attack;
            }

            var punch = new Punch(rawContentManager, gameData, caster, caster.WorldPosition, attackPowerToUse);
            // Shifts the punch down by one pixel from the caster's position before the direction
            // offset is added.
            punch.WorldPosition.PositionY += 1;

            var casterDirection = caster.CharacterSet.GetDirection();

            int xOffset = 0;
            int yOffset = 0;

            // Vertical facing is tested before horizontal, so a direction with both components set
            // only gets a vertical offset; a zero direction leaves the punch on the caster.
            if (casterDirection.Y == 1)
            {
                yOffset = punch.SIZE;
            }
            else if (casterDirection.Y == -1)
            {
                yOffset = punch.SIZE * -1;
            }
            else if (casterDirection.X == -1)
            {
                xOffset = punch.SIZE * -1;
            }
            else if (casterDirection.X == 1)
            {
                xOffset = punch.SIZE;
            }

            punch.WorldPosition.PositionX += xOffset;
            punch.WorldPosition.PositionY += yOffset;

            // From here, updating and drawing the punch happens through the game state's weapon
            // sprite list.
            gameData.GameState.ActiveWeaponSprites.Add(punch);

            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\punch").Play();
        }
    }
}
