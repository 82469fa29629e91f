/*
 * Applies healing to a target by passing the negated power into Damager, which is the same path
 * used for damage. A number sprite is shown when the returned amount is nonzero. The heal sound
 * plays whether or not anything changed.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.GameArtifacts.Operators.Characters;
using ActionGame.RawResources.Manager;

namespace ActionGame.GameArtifacts.Operators.Items
{
	public class Healer
	{
        private IRawContentManager rawContentManager;
        private GameData gameData;

        private bool isFixedAttackPower;
        private int attackPower;

        public Healer(IRawContentManager rawContentManager, GameData gameData, bool isFixedAttackPower, int attackPower)
        {
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;

            this.isFixedAttackPower = isFixedAttackPower;
            this.attackPower = attackPower;
        }

        public void Do(IBattleObject target)
        {
            int attackPower;
            if (this.isFixedAttackPower)
            {
                attackPower = this.attackPower;
            }
            else
            {
                // When the power is not fixed, the target's own Attack stat is added, so the same
                // item heals more on a target with higher Attack.
                attackPower = this.attackPower + target.CharacterStats.Attack;
            }

            Damager damager = new Damager();
            // A power of 20 becomes Damager.Do(-20, target), and the result is whatever Damager
            // returns for that negative input.
            int damage = damager.Do(attackPower * -1, target);

            // A result of zero creates no display sprite, but the sound below still plays.
            if (damage != 0)
            {
                var damageSprite = new DamageSprite(rawContentManager, target, damage, target.WorldPosition);
                gameData.GameState.ActiveDisplaySprites.Add(damageSprite);
            }

            rawContentManager.SoundEffectRepository.GetContent("soundeffects\\heal").Play();
        }
    }
}
