using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Intelligence.EnemyAttack
{
    /// <summary>
    /// Interface for enemy attacks.
    /// </summary>
    public interface IEnemyAttack
    {
        /// <summary>
        /// Performs an integration step.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        void Act(GameTime gameTime);
    }
}
