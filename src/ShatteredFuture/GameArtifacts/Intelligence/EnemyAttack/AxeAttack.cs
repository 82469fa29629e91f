using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Operators.Items;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Intelligence.EnemyAttack
{
    /// <summary>
    /// Axe enemy attack.
    /// </summary>
    public class AxeAttack : IEnemyAttack
    {
        /// <summary>
        /// The user.
        /// </summary>
        private IBattleObject user;

        /// <summary>
        /// Raw content manager.
        /// </summary>
        private IRawContentManager rawContentManager;

        /// <summary>
        /// Game data.
        /// </summary>
        private GameData gameData;

        /// <summary>
        /// Attack speed.
        /// </summary>
        private double attackSpeed;

        /// <summary>
        /// Last attack performed.
        /// </summary>
        private System.TimeSpan lastAttack;

        /// <summary>
        /// Axe attack.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="attackSpeed">Attack speed.</param>
        /// <param name="rawContentManager">Raw content manager.</param>
        /// <param name="gameData">Game data.</param>
        public AxeAttack(IBattleObject user, double attackSpeed, IRawContentManager rawContentManager, GameData gameData)
        {
            this.user = user;
            this.rawContentManager = rawContentManager;
            this.gameData = gameData;
            this.attackSpeed = attackSpeed;
        }

        /// <summary>
        /// Perform attack.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        public void Act(GameTime gameTime)
        {
            // lastAttack starts at zero, so the first swing can come once game time passes
            // attackSpeed seconds. After that, swings are more than attackSpeed seconds apart. For
            // example, with 1.5 a swing at 10 s blocks the next until after 11.5 s.
            if ((gameTime.TotalGameTime - lastAttack).TotalSeconds > this.attackSpeed)
            {
                PlayerFacer playerFacer = new PlayerFacer(this.user, this.gameData.GameState);
                // Turning toward the player happens on every eligible frame, even when no swing
                // follows.
                playerFacer.FacePlayerIfInArea();

                if (playerFacer.PlayerIsInRange())
                {
                    // Attack power is read from the user's current stats at swing time, so stat
                    // changes apply to the next swing.
                    AxeSlasher axeSlasher = new AxeSlasher(rawContentManager: this.rawContentManager, gameData: this.gameData, isFixedAttackPower: true, attackPower: this.user.CharacterStats.Attack);
                    axeSlasher.Do(this.user);
                    // The cooldown restarts only after a swing. While the player is out of range,
                    // the attack stays ready.
                    this.lastAttack = gameTime.TotalGameTime;
                }
            }
        }
    }
}
