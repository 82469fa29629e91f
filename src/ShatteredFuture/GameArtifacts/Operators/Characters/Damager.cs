/*
 * Applies an attack value to a battle object's health, either as damage reduced by defence or as
 * healing, and returns the signed amount used.
 */
using ActionGame.GameArtifacts.Models.Characters;

namespace ActionGame.GameArtifacts.Operators.Characters
{
    public class Damager
    {
        public Damager()
        {
        }

        /// <summary>
        /// Positive attack: damage = max(attack - defence, 0), with health floored at 0 (attack 10,
        /// defence 4 gives 6). Zero or negative attack: health rises by |attack| up to
        /// MaximumHealth and the raw attack is returned (-5 heals 5 and returns -5).
        /// </summary>
        public int Do(int attack, IBattleObject target)
        {
            int damageDone = 0;
            if(attack > 0)
            {
                damageDone = System.Math.Max(attack - target.CharacterStats.Defence, 0);

                target.CharacterStats.Health -= damageDone;
                if(target.CharacterStats.Health < 0)
                {
                    target.CharacterStats.Health = 0;
                }
            }
            else
            {
                damageDone = attack;

                target.CharacterStats.Health -= damageDone;
                if (target.CharacterStats.Health > target.CharacterStats.MaximumHealth)
                {
                    target.CharacterStats.Health = target.CharacterStats.MaximumHealth;
                }
            }
            return damageDone;
        }
    }
}
