/*
 * Converts a door definition given in tile units into world pixels. The result is a small trigger
 * square centred in the door's tile, plus the destination position.
 */
using ActionGame.GameResources.Manager;
using ActionGame.GameResources.Models;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Models.Maps
{
    public class Door
    {
        public Door(DoorDefinition definition, IGameContentManager gameContentManager)
        {
            int tileSizeWorld = TileSet.DRAW_WIDTH;

            this.TransportPosition = new WorldPosition();
            this.TransportPosition.WorldMapKey = definition.DestinationMapKey;
            this.TransportPosition.WorldCellX = definition.DestinationCellX;
            this.TransportPosition.WorldCellY = definition.DestinationCellY;
            this.TransportPosition.PositionX = tileSizeWorld * definition.DestinationTileX;
            // Destination Y is the bottom edge of the target tile, which matches the
            // bottom-anchored boxes built from WorldPosition.
            this.TransportPosition.PositionY = tileSizeWorld * (definition.DestinationTileY + 1);

            int objectSizeWorld = tileSizeWorld / 4;
            // With a tile width of 64, the square is 16 wide with an offset of 24, so a door at
            // tile (2, 3) covers (152, 216) to (168, 232).
            int objectOffset = (tileSizeWorld - objectSizeWorld) / 2;

            this.Location = new Rectangle(
                definition.X * tileSizeWorld + objectOffset,
                definition.Y * tileSizeWorld + objectOffset,
                objectSizeWorld,
                objectSizeWorld
            );
        }

        public WorldPosition TransportPosition { get; private set; }

        public Rectangle Location { get; private set; }
    }
}
