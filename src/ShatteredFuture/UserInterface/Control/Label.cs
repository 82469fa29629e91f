/*
 * Text control that draws a string in its Font at the top-left corner of Location, optionally
 * cropping it to the location's width when the text is assigned. Setting Location also recomputes
 * a centred text position from the current text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using ActionGame.UserInterface.Helper;

namespace ActionGame.UserInterface.Control
{
    public class Label : IControl
    {
        #region Attributes

        private Rectangle location;
        private Vector2 textLocation;
        private string textToDraw;

        public IList<IControl> Controls { get; }
        public SpriteFont Font { get; set; }
        public bool IsSelected { get; set; }
        public bool CropTextToFitWidth { get; set; }
        public bool IsSelectable { get; }

        #endregion

        public Label()
        {
            Controls = new List<IControl>();
            IsSelectable = false;
            CropTextToFitWidth = false;
        }

        #region Getter / Setter

        public string Text
        {
            get { return textToDraw; }
            set
            {
                // Cropping happens only when Text is assigned, so Font, Location and
                // CropTextToFitWidth must be set first; changing them later leaves the stored text
                // as it was.
                if(CropTextToFitWidth)
                {
                    textToDraw = TextHelper.GetCroppedText(value, Font, Location.Width);
                }
                else
                {
                    textToDraw = value;
                }
            }
        }

        public Rectangle Location
        {
            get { return location; }
            set
            {
                location = value;
                // This uses whatever Text is already set, so assigning Location before Text
                // computes the position for an empty string.
                textLocation = GetBestTextLocation();
            }
        }

        #endregion

        #region Draw

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            Vector2 position = new Vector2(Location.X, Location.Y);
            spriteBatch.DrawString(
                Font,
                Text,      // the text to show
                position,     // where to show it on-screen
                Color.White); // foreground color
        }

        #endregion

        public void Update(GameTime gameTime)
        {
        }

        public void Press(GameTime gameTime)
        {
        }

        #region Helper

        /// <summary>
        /// Estimates a centred position at about 16 px per character. For a 200 px wide location
        /// and "Start" (5 chars), X moves by 100 - 40 = 60 and Y by 16. Null or empty text returns
        /// the top-left corner.
        /// </summary>
        private Vector2 GetBestTextLocation()
        {
            Vector2 bestLocation = new Vector2(Location.X, Location.Y);

            if (Text == null || Text.Equals(""))
            {
                return bestLocation;
            }
            bestLocation.Y += (16);
            bestLocation.X += (Location.Width / 2 - ((Text.Length) * 8));
            return bestLocation;
        }

        #endregion
    }
}
