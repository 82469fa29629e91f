/*
 * Describes a non-player character on a tile and writes it as one pipe-separated record tagged
 * NPC, with the plot script as the final field.
 */
using System.Text;

namespace ActionGame.GameResources.Models
{
    public class NonPlayerCharacterDefinition
    {
        public int TileX { get; set; }
        public int TileY { get; set; }
        public int CharacterSetKey { get; set; }
        public int ActivationKey { get; set; }
        public int MovementKey { get; set; }
        public string PlotScriptText { get; set; }
        public string HideIfVariableTrue { get; set; }
        public string ShowIfVariableTrue { get; set; }

        public string ToCsvString()
        {
            StringBuilder csvString = new StringBuilder();

            csvString.Append("NPC");
            csvString.Append("|");
            csvString.Append(TileX);
            csvString.Append('|');
            csvString.Append(TileY);
            csvString.Append('|');
            csvString.Append(CharacterSetKey);
            csvString.Append('|');
            csvString.Append(ActivationKey);
            csvString.Append('|');
            csvString.Append(MovementKey);
            csvString.Append('|');
            csvString.Append(HideIfVariableTrue);
            csvString.Append('|');
            csvString.Append(ShowIfVariableTrue);
            csvString.Append('|');
            // Removes Windows line breaks so the script stays on one line of output; a lone
            // newline is kept. PlotScriptText must not be null here.
            csvString.Append(PlotScriptText.Replace("\r\n", ""));

            return csvString.ToString();
        }

        /// <summary>
        /// Explicit values fix the integer stored for each mode.
        /// </summary>
        public enum Activation : int
        {
            Command = 0,
            Touch = 1,
            None = 2
        };
    }
}
