/*
 * Draws a single texture stretched over Location; the panel does not draw or update the controls
 * added to its Controls list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace ActionGame.UserInterface.Control
{
    public class Panel : IControl
    {
        public IList<IControl> Controls { get; }
        public Texture2D Texture { get; set; }
        public bool IsSelected { get; set; }
        public bool IsSelectable { get; }
        public Rectangle Location { get; set; }

        public Panel()
        {
            Controls = new List<IControl>();
            IsSelectable = false;
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Texture must be assigned before the first Draw.
            spriteBatch.Draw(Texture, Location, Color.White);
        }

        public void Update(GameTime gameTime)
        {
        }

        public void Press(GameTime gameTime)
        {
        }
    }
}
