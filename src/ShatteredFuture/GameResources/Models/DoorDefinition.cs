/*
 * Describes a door at a tile position and the map, cell and tile it leads to, written as one
 * pipe-separated record.
 */
using System.Text;

namespace ActionGame.GameResources.Models
{
    public class DoorDefinition
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int DestinationMapKey { get; set; }
        public int DestinationCellX { get; set; }
        public int DestinationCellY { get; set; }
        public int DestinationTileX { get; set; }
        public int DestinationTileY { get; set; }

        /// <summary>
        /// A leading Door tag is followed by the fields in declaration order. For example, X=3,
        /// Y=4, map 2, cell 0,1 and tile 5,6 give Door|3|4|2|0|1|5|6.
        /// </summary>
        public string ToCsvString()
        {
            StringBuilder csvString = new StringBuilder();

            csvString.Append("Door");
            csvString.Append("|");
            csvString.Append(X);
            csvString.Append('|');
            csvString.Append(Y);
            csvString.Append('|');
            csvString.Append(DestinationMapKey);
            csvString.Append('|');
            csvString.Append(DestinationCellX);
            csvString.Append('|');
            csvString.Append(DestinationCellY);
            csvString.Append('|');
            csvString.Append(DestinationTileX);
            csvString.Append('|');
            csvString.Append(DestinationTileY);

            return csvString.ToString();
        }
    }
}
