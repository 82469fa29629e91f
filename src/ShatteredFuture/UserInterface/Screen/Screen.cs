namespace ActionGame.UserInterface.Screen
{   
    
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    using ActionGame.UserInterface.Control;

    /// <summary>
    /// Screen.
    /// </summary>
    public abstract class Screen
    {
        /// <summary>
        /// Screen type.
        /// </summary>
        public enum ScreenType
        {
            /// <summary>
            /// Members get implicit values 0 to 4 in declaration order. Inserting or reordering
            /// changes those numbers, which matters wherever the values are cast or stored.
            /// MainMenuScreen switches to Game both when starting and when loading.
            /// </summary>
            MainMenu, Game, GameMenu, Inventory, GameOver,
        }

        /// <summary>
        /// Gets the controls.
        /// </summary>
        /// <value>The controls.</value>
        public abstract ControlCollection Controls { get; }

        /// <summary>
        /// Draw the specified spriteBatch and gameTime.
        /// </summary>
        /// <param name="spriteBatch">Sprite batch.</param>
        /// <param name="gameTime">Game time.</param>
        public abstract void Draw(SpriteBatch spriteBatch, GameTime gameTime);

        /// <summary>
        /// Update the specified gameTime.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        public abstract void Update(GameTime gameTime);

        /// <summary>
        /// Activates the screen.
        /// </summary>
        public abstract void ActivateScreen();
    }
}
