namespace ActionGame.UserInterface.Control
{   
    using System;
    using System.Collections.Generic;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Button.
    /// </summary>
    public class Button : IControl
    {
        /// <summary>
        /// The text location.
        /// </summary>
        private Vector2 textLocation;

        /// <summary>
        /// The is pressed.
        /// </summary>
        private bool isPressed;

        /// <summary>
        /// The time pressed.
        /// </summary>
        private TimeSpan timePressed;

        /// <summary>
        /// The location.
        /// </summary>
        private Rectangle location;

        /// <summary>
        /// The text.
        /// </summary>
        private string text;

        /// <summary>
        /// Initializes a new instance of the <see cref="Button"/> class.
        /// </summary>
        public Button()
        {
            this.Controls = new List<IControl>();
            this.isPressed = false;
            this.IsSelectable = true;
        }

        /// <summary>
        /// Game events handler.
        /// </summary>
        public delegate void GameEventHandler(object sender, GameEventArgs e);

        /// <summary>
        /// Occurs when on click.
        /// </summary>
        public event GameEventHandler OnClick;

        /// <summary>
        /// Gets the controls.
        /// </summary>
        /// <value>The controls.</value>
        public IList<IControl> Controls { get; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        public SpriteFont Font { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
                // Text and Location both feed the text position, so either setter recomputes it.
                // Changing Font does not.
                this.textLocation = this.GetBestTextLocation();
            }
        }

        /// <summary>
        /// Gets or sets the texture pressed.
        /// </summary>
        /// <value>The texture pressed.</value>
        public Texture2D TexturePressed { get; set; }

        /// <summary>
        /// Gets or sets the texture normal.
        /// </summary>
        /// <value>The texture normal.</value>
        public Texture2D TextureNormal { get; set; }

        /// <summary>
        /// Gets or sets the texture selected.
        /// </summary>
        /// <value>The texture selected.</value>
        public Texture2D TextureSelected { get; set; }

        /// <summary>
        /// Gets or sets the press sound.
        /// </summary>
        /// <value>The press sound.</value>
        public SoundEffect PressSound { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is selectable.
        /// </summary>
        /// <value><c>true</c> if this instance is selectable; otherwise, <c>false</c>.</value>
        public bool IsSelectable { get; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public Rectangle Location
        {
            get
            {
                return this.location;
            }

            set
            {
                this.location = value;
                this.textLocation = this.GetBestTextLocation();
            }
        }

        /// <summary>
        /// Draw the specified spriteBatch and gameTime.
        /// </summary>
        /// <param name="spriteBatch">Sprite batch.</param>
        /// <param name="gameTime">Game time.</param>
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            Texture2D texture = null;

            // Pressed wins over selected, and selected over normal.
            if (this.isPressed)
            {
                texture = this.TexturePressed;
            }
            else if (this.IsSelected)
            {
                texture = this.TextureSelected;
            }
            else
            {
                texture = this.TextureNormal;
            }

            spriteBatch.Draw(texture, this.Location, Color.White);
            spriteBatch.DrawString(this.Font, this.Text, this.textLocation, Color.Black);
        }

        /// <summary>
        /// Update the specified gameTime.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        public void Update(GameTime gameTime)
        {
            if (this.isPressed)
            {
                // OnClick is raised from Update at the first update more than 0.4 s after Press,
                // so the pressed texture shows for at least that long. Without Update calls the
                // click never fires.
                if ((gameTime.TotalGameTime - this.timePressed).TotalSeconds > .4)
                {
                    // Cleared before the handler runs, so a handler may press the button again and
                    // start a new cycle.
                    this.isPressed = false;
                    this.OnClick?.Invoke(this, new GameEventArgs(gameTime));
                }
            }
        }

        /// <summary>
        /// Press the specified gameTime.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        public void Press(GameTime gameTime)
        {
            // A press while already pressed is ignored: the timer is not restarted and the sound
            // does not play again.
            if (!this.isPressed)
            {
                this.timePressed = gameTime.TotalGameTime;
                this.isPressed = true;

                if (this.PressSound != null)
                {
                    this.PressSound.Play();
                }
            }
        }

        /// <summary>
        /// Gets the best text location.
        /// </summary>
        /// <returns>The best text location.</returns>
        private Vector2 GetBestTextLocation()
        {
            Vector2 bestLocation = new Vector2(this.Location.X, this.Location.Y);

            bestLocation.Y += 8;
            // For Location (100, 50, 200, 40) and Text "Play": X = 100 + 100 - 4 * 8 = 168, Y =
            // 58. A null Text counts as length 0.
            bestLocation.X += (this.Location.Width / 2) - ((this.Text?.Length ?? 0) * 8);

            return bestLocation;
        }   
    }
}
