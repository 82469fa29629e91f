/*
 * Drops a bomb one pixel below the caster's position and plays a placement sound. The attack power
 * is either the item's fixed power or that power plus the caster's Attack. The caster's facing is
 * not used, so the bomb always lands on the caster's spot.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Operators.Items
{
	public class BombDropper
	{
        private IRawContentManager rawContentManager;
        private GameData gameData;

        private bool isFixedAttackPower;
        private int attackPower;

        public BombDropper(IRawContentManager rawContentManager, GameData gameData, bool isFixedAttackPower, int attackPower)
        {
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;

            this.isFixedAttackPower = isFixedAttackPower;
            this.attackPower = attackPower;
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
                // The caster's Attack adds to the item's power. For example, power 8 with Attack 4
                // gives 12.
                attackPower = this.attackPower + caster.CharacterStats.Attack;
            }
            Bomb bomb = new Bomb(rawContentManager, gameData, caster, caster.WorldPosition, attackPower);
            // This is the same one-pixel downward nudge that the axe and claw operators apply to
            // their sprites.
            ++bomb.WorldPosition.PositionY;
            gameData.GameState.ActiveWeaponSprites.Add(bomb);

            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\bomb-place").Play();
        }
    }
}
