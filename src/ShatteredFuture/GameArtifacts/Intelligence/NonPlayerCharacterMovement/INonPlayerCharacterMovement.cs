using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Intelligence.NonPlayerCharacterMovement
{
    /// <summary>
    /// A non player character movement.
    /// </summary>
    public interface INonPlayerCharacterMovement
    {
        void Act(GameTime gameTime);

        /// <summary>
        /// A second step that takes the same game time, kept separate from Act.
        /// </summary>
        void PostMovementAct(GameTime gameTime);
    }
}
