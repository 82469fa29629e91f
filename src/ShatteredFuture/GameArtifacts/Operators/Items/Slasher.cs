/*
 * Creates a Slash one sprite-length ahead of the caster in the direction it faces, adds it to the
 * active weapon sprites and plays the slash sound. The attack is either the fixed value alone or
 * that value plus the caster's Attack stat.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Operators.Items
{
    public class Slasher
    {
        private IRawContentManager rawContentManager;
        private Models.Game.GameData gameData;
        private bool isFixedAttackPower;
        private int attackPower;

        public Slasher(IRawContentManager rawContentManager, Models.Game.GameData gameData, bool isFixedAttackPower, int attackPower)
        {
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;
            this.isFixedAttackPower = isFixedAttackPower;
            this.attackPower = attackPower;
        }

        public void Do(IBattleObject caster)
        {
            // Not fixed: attackPower plus caster Attack, so 3 and 6 give 9; fixed: attackPower
            // only.
            var attackPowerToUse = attackPower;
            if (!isFixedAttackPower)
            {
                attackPowerToUse += caster.CharacterStats.Attack;
            }

            var slash = new Slash(rawContentManager, gameData, caster, caster.WorldPosition, attackPowerToUse);
            // Moves the slash one pixel down before the facing offset is applied.
            slash.WorldPosition.PositionY += 1;

            var casterDirection = caster.CharacterSet.GetDirection();

            int xOffset = 0;
            int yOffset = 0;

            // The Y component is checked first, so a diagonal facing yields only a vertical
            // offset; if neither component is ±1, the slash stays at the caster.
            if (casterDirection.Y == 1)
            {
                yOffset = slash.SIZE;
            }
            else if (casterDirection.Y == -1)
            {
                yOffset = slash.SIZE * -1;
            }
            else if (casterDirection.X == -1)
            {
                xOffset = slash.SIZE * -1;
            }
            else if (casterDirection.X == 1)
            {
                xOffset = slash.SIZE;
            }

            slash.WorldPosition.PositionX += xOffset;
            slash.WorldPosition.PositionY += yOffset;

            // Once added, the slash is updated, drawn and expired through the game state's sprite
            // list.
            gameData.GameState.ActiveWeaponSprites.Add(slash);

            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\slash").Play();
        }
    }
}
