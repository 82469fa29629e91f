/*
 * Contract shared by every UI element: per-frame Update and Draw, a list of child controls, a
 * screen rectangle, selection state and a Press action.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace ActionGame.UserInterface.Control
{
    public interface IControl
    {
        void Update(GameTime gameTime);
        void Draw(SpriteBatch spriteBatch, GameTime gameTime);
        IList<IControl> Controls { get; }
        Rectangle Location { get; set; }
        bool IsSelected { get; set; }
        bool IsSelectable { get; }
        void Press(GameTime gameTime);
    }
}
