/*
 * Launches a moving Fire sprite from the caster's position, travelling in the facing direction at
 * speed 8, and plays a fire sound. The attack power is the item power, or that power plus the
 * caster's Attack. The ignored-object list is passed to the Fire sprite unchanged.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Operators.Items
{
    public class FireThrower
    {
        private IRawContentManager rawContentManager;
        private GameData gameData;

        private bool isFixedAttackPower;
        private int attackPower;

        private IList<IBattleObject> ignoredObjects;

        public FireThrower(IRawContentManager rawContentManager, GameData gameData, bool isFixedAttackPower, int attackPower, IList<IBattleObject> ignoredObjects)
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
                // A non-fixed power adds the caster's Attack. For example, 6 plus 9 gives 9 + 6 =
                // 15.
                attackPower = this.attackPower + caster.CharacterStats.Attack;
            }
            Fire fire = new Fire(rawContentManager, gameData, caster, caster.WorldPosition, attackPower, this.ignoredObjects);
            Vector2 direction = caster.CharacterSet.GetDirection();
            int power = 8;
            // The facing vector is scaled by 8. For example, facing left (-1, 0) gives velocity
            // (-8, 0).
            Vector2 directionalPower = direction * power;

            fire.MovementPhysics.VelocityX = directionalPower.X;
            fire.MovementPhysics.VelocityY = directionalPower.Y;

            // Any nonzero X component, including a diagonal, raises the fire one pixel by
            // decrementing Y. Purely vertical shots are left unshifted.
            if (direction.X != 0.0f)
            {
                --fire.WorldPosition.PositionY;
            }

            // The fire is registered only after its velocity and position have been set.
            gameData.GameState.ActiveWeaponSprites.Add(fire);
            
            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\fire").Play();
        }
    }
}
