/*
 * Describes an item type and writes it as one comma-separated row in the column order given by
 * GetCsvTitle, which FileItemDefinitionRepository reads back.
 */
using System.Text;

namespace ActionGame.GameResources.Models
{
    public class ItemDefinition
    {
        public int Key { get; set; }
        public string Name { get; set; }
        public int ItemTypeKey { get; set; }
        public int TextureKey { get; set; }
        public bool IsFixedPower { get; set; }
        public int Power { get; set; }
        public string Description { get; set; }
        public int MaxCapacity { get; set; }

        public static string GetCsvTitle()
        {
            // Header text that matches the field order of ToCsvString.
            return "Key,Name,ItemTypeKey,TextureKey,IsFixedPower,Power,Description,MaxCapacity";
        }

        public string ToCsvString()
        {
            var csvString = new StringBuilder();

            csvString.Append(this.Key);
            csvString.Append(',');
            csvString.Append(this.Name);
            csvString.Append(',');
            csvString.Append(this.ItemTypeKey);
            csvString.Append(',');
            csvString.Append(this.TextureKey);
            csvString.Append(',');
            // A bool appends as True or False, which bool.Parse accepts when the row is loaded.
            csvString.Append(this.IsFixedPower);
            csvString.Append(',');
            csvString.Append(this.Power);
            csvString.Append(',');
            csvString.Append(this.Description);
            csvString.Append(',');
            csvString.Append(this.MaxCapacity);

            return csvString.ToString();
        }

        /// <summary>
        /// Explicit values keep the stored integers stable if members are reordered.
        /// </summary>
        public enum ItemType : int
        {
            Weapon = 0,
            Instant = 1,
            Consumable = 2
        };
    }
}
