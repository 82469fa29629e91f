/*
 * Creates an axe attack sprite beside the caster, on the side the caster faces, and plays a slash
 * sound. Do works out the attack power and builds an Axe at the caster's position. It then shifts
 * the Axe by an offset that depends on the facing direction, and adds it to the game state's
 * active weapon sprites.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Operators.Items
{
	public class AxeSlasher
	{
        private IRawContentManager rawContentManager;
        private GameData gameData;

        private bool isFixedAttackPower;
        private int attackPower;

        public AxeSlasher(IRawContentManager rawContentManager, GameData gameData, bool isFixedAttackPower, int attackPower)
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
                // When the power is not fixed, the item's power is added to the caster's Attack
                // stat. For example, power 5 with Attack 10 gives 15.
                attackPower = this.attackPower + caster.CharacterStats.Attack;
            }

            int size = 96;
            Axe axe = new Axe(rawContentManager, gameData, caster, caster.WorldPosition, attackPower, size);

            axe.WorldPosition.PositionY += 1;

            Vector2 direction = caster.CharacterSet.GetDirection();
            int offsetX = 0;
            int offsetY = 0;
            // Only exact unit directions match, and Y is checked before X. Any other vector, such
            // as a diagonal or zero, leaves both offsets at 0, so the axe stays on the caster's
            // position.
            if (direction.Y == 1.0f)
            {
                // Integer math with size 96 gives -96 / 3 - 2 = -34 for X, with Y shifted a full
                // 96 down.
                offsetX = -1 * size / 3 - 2;
                offsetY = size;
            }
            else if (direction.Y == -1.0f)
            {
                offsetX = -1 * size / 3 - 2;
                // Facing up gives Y = -96 + 32 = -64, which is less than a full size above the
                // caster, while X keeps the same -34 shift.
                offsetY = -1 * size + 32;
            }
            else if (direction.X == -1.0f)
            {
                offsetX = -1 * size;
            }
            else if (direction.X == 1.0f)
            {
                // Facing right moves the axe 96 / 3 = 32, but facing left moves it a full -96. The
                // asymmetry places the axe on the correct side.
                offsetX = size / 3;
            }

            axe.WorldPosition.PositionX += offsetX;
            axe.WorldPosition.PositionY += offsetY;

            gameData.GameState.ActiveWeaponSprites.Add(axe);

            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\slash").Play();
        }
    }
}
