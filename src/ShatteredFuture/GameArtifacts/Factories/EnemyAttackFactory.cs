/*
 * Maps a numeric attack key to a new enemy attack bound to one user, with a cooldown in seconds,
 * and passes the shared raw content manager and game data through unchanged. Callers then drive
 * the returned attack by calling its Act each frame.
 */
using ActionGame.GameArtifacts.Intelligence.EnemyAttack;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;

namespace ActionGame.GameArtifacts.Factories
{
    /// <summary>
    /// Enemy attack factory.
    /// </summary>
    public class EnemyAttackFactory
    {
        /// <summary>
        /// Both fields are handed unchanged to every attack this factory creates; the factory never
        /// reads them itself.
        /// </summary>
        IRawContentManager rawContentManager;

        GameData gameData;

        public EnemyAttackFactory(IRawContentManager rawContentManager, GameData gameData)
        {
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;
        }

        /// <summary>
        /// Gets an enemy attack for an enemy.
        /// </summary>
        /// <param name="attackKey">Attack Key.</param>
        /// <param name="user">User of this attack.</param>
        /// <param name="attackSpeed">Speed for this attack.</param>
        /// <returns>The enemy attack, or null for an unknown key.</returns>
        public IEnemyAttack GetAttack(int attackKey, IBattleObject user, double attackSpeed)
        {
            // Stays null when attackKey matches no AttackTypes member, so callers must check for
            // null before calling Act.
            IEnemyAttack enemyAttack = null;
            // These checks are separate ifs rather than an else-if chain, so every comparison
            // runs, and if two members shared a value the last match would win.
            if(attackKey == (int)AttackTypes.Bash)
            {
                // attackSpeed becomes the attack's cooldown. Its Act fires only when more than
                // that many seconds of total game time have passed since the last hit, so 1.5
                // allows at most one attack every 1.5 s.
                enemyAttack = new BashAttack(user, attackSpeed, this.rawContentManager, this.gameData);
            } 
            
            if(attackKey == (int)AttackTypes.Claw)
            {
                enemyAttack = new ClawAttack(user, attackSpeed, this.rawContentManager, this.gameData);
            }

            if (attackKey == (int)AttackTypes.Slash)
            {
                enemyAttack = new SlashAttack(user, attackSpeed, this.rawContentManager, this.gameData);
            }

            if (attackKey == (int)AttackTypes.FlameThrow)
            {
                enemyAttack = new FireThrowerAttack(user, attackSpeed, this.rawContentManager, this.gameData);
            }

            if (attackKey == (int)AttackTypes.Gun)
            {
                enemyAttack = new GunAttack(user, attackSpeed, this.rawContentManager, this.gameData);
            }

            if (attackKey == (int)AttackTypes.EnergyGun)
            {
                enemyAttack = new EnergyGunAttack(user, attackSpeed, this.rawContentManager, this.gameData);
            }

            if (attackKey == (int)AttackTypes.Axe)
            {
                enemyAttack = new AxeAttack(user, attackSpeed, this.rawContentManager, this.gameData);
            }

            if (attackKey == (int)AttackTypes.Dynamite)
            {
                enemyAttack = new DynamiteAttack(user, attackSpeed, this.rawContentManager, this.gameData);
            }

            return enemyAttack;
        }
    }
}
