/*
 * One step of an NPC plot script, read from JSON. Type selects the step's kind, and the nullable
 * fields stay null when the JSON omits them, so only those relevant to that kind need values.
 */
namespace ActionGame.GameArtifacts.Models.Characters
{
    public class PlotItem
    {
        public Types Type { get; set; }
        public string Value { get; set; }
        public string VariableName { get; set; }
        public bool? VariableValue { get; set; }

        public int? ItemKey { get; set; }
        public int? Quantity { get; set; }

        public int? Health { get; set; }
        public int? Attack { get; set; }
        public int? Defence { get; set; }

        public enum Types { Text, VariableSet, GiveItem, ChangeStats, Heal, FillItems }
    }
}
