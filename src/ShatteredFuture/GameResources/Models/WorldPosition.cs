/*
 * Records a location as a world map key, a cell within that map, and an X and Y position inside
 * the cell.
 */
namespace ActionGame.GameResources.Models
{
    public class WorldPosition
    {
        public int WorldMapKey { get; set; }
        public int WorldCellX { get; set; }
        public int WorldCellY { get; set; }
        public int PositionX { get; set; }
        public int PositionY { get; set; }

        /// <summary>
        /// Every field is an int, so changing the copy never changes the original.
        /// </summary>
        public WorldPosition Copy()
        {
            return new WorldPosition
            {
                WorldMapKey = WorldMapKey,
                WorldCellX = WorldCellX,
                WorldCellY = WorldCellY,
                PositionX = PositionX,
                PositionY = PositionY
            };
        }

        public override string ToString()
        {
            // For example map 2, cell 1,0, position 64,96 formats as "2 - 1,0 - 64,96".
            return $"{WorldMapKey} - {WorldCellX},{WorldCellY} - {PositionX},{PositionY}";
        }
    }
}
