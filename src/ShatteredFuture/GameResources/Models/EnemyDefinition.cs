/*
 * Describes an enemy type: stats, visual and behaviour keys, an item drop list and story-variable
 * conditions. ToCsvString writes one comma-separated row whose column order follows GetCsvTitle
 * rather than the property order. FileEnemyDefinitionRepository reads rows back in that same
 * order. The inventory is packed into a single column so it adds no commas.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ActionGame.GameResources.Models
{
    public class EnemyDefinition
    {
        public int Key { get; set; }
        public string Name { get; set; }
        public int CharacterSetKey { get; set; }
        public int MovementKey { get; set; }
        public int AttackKey { get; set; }
        public double AttackSpeed { get; set; }
        public int Health { get; set; }
        public int Attack { get; set; }
        public int Defence { get; set; }
        /// <summary>
        /// The setter is private, so the list stays the instance created in the constructor and is
        /// filled by adding to it.
        /// </summary>
        public IList<ItemContainer> Inventory { get; private set; }
        public string VariableToSetTrueUponDeath { get; set; }
        public string HideIfVariableTrue { get; set; }

        public EnemyDefinition()
        {
            Inventory = new List<ItemContainer>();
        }

        public static string GetCsvTitle()
        {
            // Column names in the order ToCsvString writes them; adding a field means changing
            // both.
            return "Key,Name,CharacterSetKey,MovementKey,Health,Attack,Defence,AttackKey,AttackSpeed,Inventory,VariableToSetTrueUponDeath,HideIfVariableTrue";
        }

        public string ToCsvString()
        {
            var csvString = new StringBuilder();

            csvString.Append(this.Key);
            csvString.Append(',');
            csvString.Append(this.Name);
            csvString.Append(',');
            csvString.Append(this.CharacterSetKey);
            csvString.Append(',');
            csvString.Append(this.MovementKey);
            csvString.Append(',');
            csvString.Append(this.Health);
            csvString.Append(',');
            csvString.Append(this.Attack);
            csvString.Append(',');
            csvString.Append(this.Defence);
            csvString.Append(',');
            csvString.Append(this.AttackKey);
            csvString.Append(',');
            // Invariant culture always writes a period as the decimal mark, so a value like 1.5
            // cannot add a comma that splits the column.
            csvString.Append(this.AttackSpeed.ToString(CultureInfo.InvariantCulture));
            csvString.Append(',');
            csvString.Append(this.InventoryToString());
            csvString.Append(',');
            csvString.Append(this.VariableToSetTrueUponDeath);
            csvString.Append(',');
            csvString.Append(this.HideIfVariableTrue);

            return csvString.ToString();
        }

        /// <summary>
        /// Writes each entry as ItemKey:Quantity:ChanceToDrop and joins the entries with pipes. For
        /// example, key 4 with no quantity and chance 0.5, then key 7 with quantity 2 and chance 1,
        /// give 4::0.5|7:2:1.
        /// </summary>
        private string InventoryToString()
        {
            var csvString = new StringBuilder();

            for (int i = 0; i < Inventory.Count; i++)
            {
                var itemContainer = Inventory[i];
                csvString.Append(itemContainer.ItemKey);
                csvString.Append(":");
                // A null quantity leaves the middle field empty, which the loader reads back as
                // null.
                if (itemContainer.Quantity.HasValue)
                {
                    csvString.Append(itemContainer.Quantity.Value.ToString());
                }
                csvString.Append(":");
                csvString.Append(itemContainer.ChanceToDrop.ToString(CultureInfo.InvariantCulture));
                if (i != Inventory.Count - 1)
                {
                    csvString.Append("|");
                }
            }

            return csvString.ToString();
        }
    }
}
