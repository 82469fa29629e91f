/*
 * Places an enemy definition, by key, on a tile and writes it as a pipe-separated record tagged
 * Enemy. For example, key 3 at tile 10,4 gives Enemy|3|10|4.
 */
using System.Text;

namespace ActionGame.GameResources.Models
{
    public class EnemyDefinitionPlacement
    {
        public int Key { get; set; }
        public int TileX { get; set; }
        public int TileY { get; set; }

        public string ToCsvString()
        {
            StringBuilder csvString = new StringBuilder();

            csvString.Append("Enemy");
            csvString.Append("|");
            csvString.Append(this.Key);
            csvString.Append("|");
            csvString.Append(this.TileX);
            csvString.Append('|');
            csvString.Append(this.TileY);

            return csvString.ToString();
        }
    }
}
