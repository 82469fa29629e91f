namespace ActionGame.UserInterface.Core
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Resolution.
    /// </summary>
    public class Resolution : IResolution
    {
        private GraphicsDeviceManager graphicsDeviceManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="Resolution"/> class.
        /// </summary>
        /// <param name="graphicsDeviceManager">Graphics device manager.</param>
        public Resolution(GraphicsDeviceManager graphicsDeviceManager)
        {
            this.graphicsDeviceManager = graphicsDeviceManager;
        }

        /// <summary>
        /// Gets the invert matrix.
        /// </summary>
        /// <value>The invert matrix.</value>
        public Matrix InvertMatrix { get; private set; }

        /// <summary>
        /// Gets the transformation matrix.
        /// </summary>
        /// <value>The transformation matrix.</value>
        public Matrix TransformationMatrix { get; private set; }

        /// <summary>
        /// Gets or sets the height of the game.
        /// </summary>
        /// <value>The height of the game.</value>
        public int GameHeight { get; set; }

        /// <summary>
        /// Gets or sets the width of the game.
        /// </summary>
        /// <value>The width of the game.</value>
        public int GameWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the actual.
        /// </summary>
        /// <value>The height of the actual.</value>
        public int ActualHeight { get; set; }

        /// <summary>
        /// Gets or sets the width of the actual.
        /// </summary>
        /// <value>The width of the actual.</value>
        public int ActualWidth { get; set; }

        /// <summary>
        /// Gets the viewport.
        /// </summary>
        /// <value>The viewport.</value>
        public Viewport Viewport
        {
            get
            {
                return this.graphicsDeviceManager.GraphicsDevice.Viewport;
            }
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        public void Update()
        {
            // Order matters: the back buffer is resized first, the letterboxed viewport is built
            // from the preferred buffer size, and the scale matrix reads that final viewport.
            this.ApplyResolutionSettings();
            this.ResetViewPort();
            this.CreateGameViewPort();
            this.RecreateScaleMatrix();
        }

        /// <summary>
        /// Apply resolution settings.
        /// </summary>
        private void ApplyResolutionSettings()
        {
            // In fullscreen the back buffer is left unchanged, but ActualWidth and ActualHeight
            // still size the viewport that is reset and cleared.
            if (!this.graphicsDeviceManager.IsFullScreen)
            {
                this.graphicsDeviceManager.PreferredBackBufferWidth = this.ActualWidth;
                this.graphicsDeviceManager.PreferredBackBufferHeight = this.ActualHeight;
                this.graphicsDeviceManager.ApplyChanges();
            }
        }

        /// <summary>
        /// Recreates the scale matrix.
        /// </summary>
        private void RecreateScaleMatrix()
        {
            if (this.graphicsDeviceManager == null)
            {
                return;
            }

            // Scales game coordinates onto the letterboxed viewport. Example: a 640x360 game in a
            // 1280x720 viewport gives 2.0 on both axes. A zero GameWidth or GameHeight gives an
            // infinite scale.
            this.TransformationMatrix = Matrix.CreateScale(
                (float)this.graphicsDeviceManager.GraphicsDevice.Viewport.Width / (float)this.GameWidth,
                (float)this.graphicsDeviceManager.GraphicsDevice.Viewport.Height / (float)this.GameHeight,
                1);
            // Cursor uses this inverse to map mouse positions back into game coordinates.
            this.InvertMatrix = Matrix.Invert(this.TransformationMatrix);
        }

        /// <summary>
        /// Resets the view port.
        /// </summary>
        private void ResetViewPort()
        {
            var viewport = new Viewport();
            viewport.X = 0;
            viewport.Y = 0;
            viewport.Width = this.ActualWidth;
            viewport.Height = this.ActualHeight;
            this.graphicsDeviceManager.GraphicsDevice.Viewport = viewport;

            // Clearing while the full-window viewport is set blacks out the bars that lie outside
            // the smaller viewport set next.
            this.graphicsDeviceManager.GraphicsDevice.Clear(Color.Black);
        }

        /// <summary>
        /// Gets the virtual aspect ratio.
        /// </summary>
        /// <returns>The virtual aspect ratio.</returns>
        private float GetVirtualAspectRatio()
        {
            return (float)this.GameWidth / (float)this.GameHeight;
        }

        /// <summary>
        /// Creates the game view port.
        /// </summary>
        private void CreateGameViewPort()
        {
            float VIRTUAL_ASPECT_RATIO = this.GetVirtualAspectRatio();
            int width = this.graphicsDeviceManager.PreferredBackBufferWidth;
            // Fit to the buffer width first, rounding to nearest. Example: width 1280 at 16:9
            // gives height 720.
            int height = (int)((width / VIRTUAL_ASPECT_RATIO) + 0.5f);

            // If the buffer is too short, fit to its height instead, which leaves bars at the
            // sides rather than top and bottom.
            if (height > this.graphicsDeviceManager.PreferredBackBufferHeight)
            {
                height = this.graphicsDeviceManager.PreferredBackBufferHeight;
                width = (int)((height * VIRTUAL_ASPECT_RATIO) + 0.5f);
            }

            // Centres the viewport in the buffer. Example: a 1280x1024 buffer with a 1280x720
            // viewport gives Y = 512 - 360 = 152.
            Viewport screenViewport = new Viewport
            {
                X = (this.graphicsDeviceManager.PreferredBackBufferWidth / 2) - (width / 2),
                Y = (this.graphicsDeviceManager.PreferredBackBufferHeight / 2) - (height / 2),
                Width = width,
                Height = height,
                MinDepth = 0,
                MaxDepth = 1
            };
            this.graphicsDeviceManager.GraphicsDevice.Viewport = screenViewport;
        }
    }
}
