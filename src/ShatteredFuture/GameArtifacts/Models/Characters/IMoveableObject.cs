/*
 * Contract for game objects that hold a world position and movement physics, expose collision and
 * draw rectangles, and take per-frame Update and Draw calls.
 */
using ActionGame.GameResources.Models;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionGame.GameArtifacts.Models.Characters
{
    public interface IMoveableObject
    {
        WorldPosition WorldPosition { get; set; }
        MovementPhysics MovementPhysics { get; set; }

        Rectangle GetCurrentCollisionArea();
        /// <summary>
        /// Takes explicit coordinates rather than using the stored world position.
        /// </summary>
        Rectangle GetCollisionAreaAtPosition(int x, int y);
        Rectangle GetDrawArea();

        void Update(GameTime gameTime);
        void Draw(SpriteBatch spriteBatch);
    }
}
