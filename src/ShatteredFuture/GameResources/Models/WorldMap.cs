/*
 * Stores a named world map as a sparse grid of cells keyed first by X and then by Y. AddCell
 * creates a column the first time an X is seen, so cells can arrive in any order.
 */
using System.Collections.Generic;

namespace ActionGame.GameResources.Models
{
    // WorldMapCell[X][Y]
    public class WorldMap
    {
        public int Key { get; set; }
        public string Name { get; set; }
        public IDictionary<int, IDictionary<int, WorldMapCell>> Cells { get; }
        public bool ShowMiniMap { get; set; }

        public WorldMap()
        {
            Cells = new Dictionary<int, IDictionary<int, WorldMapCell>>();
        }

        public void AddCell(WorldMapCell cell)
        {
            if (!Cells.ContainsKey(cell.WorldMapX))
            {
                Cells.Add(cell.WorldMapX, new Dictionary<int, WorldMapCell>());
            }

            // Dictionary.Add throws if a cell with the same X and Y was already added, so each
            // grid position holds exactly one cell.
            Cells[cell.WorldMapX].Add(cell.WorldMapY, cell);
        }
    }
}
