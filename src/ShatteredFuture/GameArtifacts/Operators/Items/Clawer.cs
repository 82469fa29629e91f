/*
 * Places a claw attack sprite one claw-width away from the caster, in the direction the caster
 * faces, and plays a claw sound. The attack power is the item power, or that power plus the
 * caster's Attack. The offset uses the Claw's own SIZE, so the spacing follows that sprite rather
 * than a number in this file.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Operators.Items
{
    public class Clawer
    {
        private IRawContentManager rawContentManager;
        private GameData gameData;

        private bool isFixedAttackPower;
        private int attackPower;

        public Clawer(IRawContentManager rawContentManager, GameData gameData, bool isFixedAttackPower, int attackPower)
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
                // A non-fixed power stacks with the caster's Attack. For example, 3 plus Attack 7
                // gives 10.
                attackPower = this.attackPower + caster.CharacterStats.Attack;
            }

            Claw claw = new Claw(rawContentManager, gameData, caster, caster.WorldPosition, attackPower);
            claw.WorldPosition.PositionY += 1;

            Vector2 direction = caster.CharacterSet.GetDirection();
            int offsetX = 0;
            int offsetY = 0;
            // Y is tested before X. A vector that matches none of the four unit directions leaves
            // the claw on the caster's own position.
            if (direction.Y == 1.0f)
            {
                offsetY = claw.SIZE;
            }
            else if (direction.Y == -1.0f)
            {
                offsetY = claw.SIZE * -1;
            }
            else if (direction.X == -1.0f)
            {
                offsetX = claw.SIZE * -1;
            }
            else if (direction.X == 1.0f)
            {
                // Facing right, the claw sits exactly SIZE pixels to the right. Facing left, it
                // sits SIZE pixels to the left, so left and right are symmetric, unlike the axe
                // offsets.
                offsetX = claw.SIZE;
            }		

            claw.WorldPosition.PositionX += offsetX;
            claw.WorldPosition.PositionY += offsetY;

            gameData.GameState.ActiveWeaponSprites.Add(claw);

            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\claw").Play();
        }
    }
}
