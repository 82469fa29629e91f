/*
 * Exposes the window's actual size, the game's logical size, a viewport, a transformation matrix
 * and its inverse, plus an Update method.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionGame.UserInterface.Core
{
    public interface IResolution
    {
        int ActualWidth { get; set; }

        int ActualHeight { get; set; }

        int GameWidth { get; set; }

        int GameHeight { get; set; }

        Viewport Viewport { get; }

        Matrix InvertMatrix { get; }
        Matrix TransformationMatrix { get; }

        void Update();
    }
}
