using ActionGame.GameResources.Models;
using Newtonsoft.Json;

namespace ActionGame.GameArtifacts.Models.Characters
{
    public interface IMoveableObject
    {
        WorldPosition WorldPosition { get; set; }
        MovementPhysics MovementPhysics { get; set; }

        Microsoft.Xna.Framework.Rectangle GetCurrentCollisionArea();
        Microsoft.Xna.Framework.Rectangle GetCollisionAreaAtPosition(int x, int y);
        Microsoft.Xna.Framework.Rectangle GetDrawArea();

        void Update(Microsoft.Xna.Framework.GameTime gameTime);
        void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch);
    }
}
