namespace ActionGame.UserInterface.Control
{   
    using Microsoft.Xna.Framework;

    /// <summary>
    /// Game event arguments.
    /// </summary>
    public class GameEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GameEventArgs"/> class.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        public GameEventArgs(GameTime gameTime)
        {
            // Stored as passed, so handlers see the same GameTime as the frame that raised the
            // event; null is not rejected.
            this.GameTime = gameTime;
        }

        /// <summary>
        /// Gets the game time.
        /// </summary>
        /// <value>The game time.</value>
        public GameTime GameTime { get; }
    }
}
