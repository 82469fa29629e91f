namespace ActionGame.UserInterface.Core
{   
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    /// <summary>
    /// Cursor.
    /// </summary>
    public class Cursor : ICursor
    {
        private readonly Texture2D texture;
        private readonly IResolution resolution;
        private readonly int width;
        private readonly int height;

        /// <summary>
        /// Initializes a new instance of the <see cref="Cursor"/> class.
        /// </summary>
        /// <param name="texture">Texture.</param>
        /// <param name="resolution">Resolution.</param>
        public Cursor(Texture2D texture, IResolution resolution)
        {
            this.texture = texture;
            this.resolution = resolution;
            // Fixed draw size in game pixels; the texture is stretched to 16x24 whatever its own
            // size.
            this.width = 16;
            this.height = 24;
        }

        /// <summary>
        /// Update the specified gameTime.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        public void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Draw the specified spriteBatch and gameTime.
        /// </summary>
        /// <param name="spriteBatch">Sprite batch.</param>
        /// <param name="gameTime">Game time.</param>
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // The location is read on every draw, so the cursor follows the mouse even though
            // Update does nothing.
            var loc = this.GetLocation();

            spriteBatch.Draw(this.texture, new Rectangle(loc.X, loc.Y, this.width, this.height), Color.White);
        }

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <returns>The location.</returns>
        public Point GetLocation()
        {
            var mouseState = Mouse.GetState();

            // Mouse coordinates are in window pixels. Subtracting the viewport origin removes the
            // letterbox offset, then the inverse scale maps into game coordinates. Example:
            // viewport X=80 at 2x scale, mouse X=280 gives (280-80)/2 = 100.
            var transform = Vector2.Transform(
                new Vector2(mouseState.X - this.resolution.Viewport.X, mouseState.Y - this.resolution.Viewport.Y),
                this.resolution.InvertMatrix);
            // ToPoint truncates fractions toward zero; positions over the black bars come out
            // negative or beyond the game size.
            return transform.ToPoint();
        }
    }
}
