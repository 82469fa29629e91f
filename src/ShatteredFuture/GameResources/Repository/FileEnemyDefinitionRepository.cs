/*
 * Loads enemy definitions from a CSV file when constructed and keeps them by key. Load skips the
 * header and blank rows. LoadContent maps each row's columns in the order
 * EnemyDefinition.ToCsvString writes them, including the packed inventory column. GetContent
 * returns null for unknown keys, and GetKeys returns the live list of keys in file order.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ActionGame.GameResources.Models;

namespace ActionGame.GameResources.Repository
{
    public class FileEnemyDefinitionRepository : IGameContentRepository<EnemyDefinition>
    {
        private IDictionary<int, EnemyDefinition> ContentByKey { get; set; }
        private IList<int> Keys { get; set; }

        public FileEnemyDefinitionRepository(string filename)
        {
            ContentByKey = new Dictionary<int, EnemyDefinition>();
            Keys = new List<int>();

            Load(filename);
        }

        public EnemyDefinition GetContent(int key)
        {
            EnemyDefinition enemyDefinition = null;

            if (ContentByKey.ContainsKey(key))
            {
                enemyDefinition = ContentByKey[key];
            }

            return enemyDefinition;
        }

        public IList<int> GetKeys()
        {
            return Keys;
        }

        private void Load(string filename)
        {
            string line = null;
            string[] split = null;

            using StreamReader reader = new StreamReader(File.OpenRead(filename));

            //Jump past the header
            reader.ReadLine();

            while ((line = reader.ReadLine()) != null)
            {
                split = line.Split(',');

                if (split[0].Equals(""))
                {
                    continue;
                }

                this.LoadContent(split);
            }

            reader.Close();
        }

        private void LoadContent(string[] lineContents)
        {
            // Columns 0 to 11 must all be present, or indexing throws. AttackSpeed is parsed with
            // invariant culture to match how it is written.
            EnemyDefinition enemyDefinition = new EnemyDefinition()
            {
                Key = int.Parse(lineContents[0]),
                Name = lineContents[1],
                CharacterSetKey = int.Parse(lineContents[2]),
                MovementKey = int.Parse(lineContents[3]),
                Health = int.Parse(lineContents[4]),
                Attack = int.Parse(lineContents[5]),
                Defence = int.Parse(lineContents[6]),
                AttackKey = int.Parse(lineContents[7]),
                AttackSpeed = double.Parse(lineContents[8], CultureInfo.InvariantCulture),
                VariableToSetTrueUponDeath = lineContents[10],
                HideIfVariableTrue = lineContents[11]
            };
            string csvInventoryContents = lineContents[9];
            // An empty inventory column leaves the list empty.
            if (!csvInventoryContents.Equals(""))
            {
                string[] singleInventoryDetail = csvInventoryContents.Split('|');
                foreach (string detail in singleInventoryDetail)
                {
                    // Each entry is ItemKey:Quantity:ChanceToDrop, and the trailing parts are
                    // optional. For example, 4 gives quantity null and chance 0; 4:2 gives
                    // quantity 2 and chance 0; 4::0.5 gives quantity null and chance 0.5.
                    string[] itemDetails = detail.Split(':');
                    ItemContainer itemContainer = new ItemContainer()
                    {
                        ItemKey = int.Parse(itemDetails[0]),
                        ChanceToDrop = itemDetails.Length > 2 ? double.Parse(itemDetails[2], CultureInfo.InvariantCulture) : 0
                    };
                    if (itemDetails.Length > 1 && !itemDetails[1].Equals(""))
                    {
                        itemContainer.Quantity = int.Parse(itemDetails[1]);
                    }
                    else
                    {
                        itemContainer.Quantity = null;
                    }

                    enemyDefinition.Inventory.Add(itemContainer);
                }
            }

            // A duplicate key throws here, before it reaches Keys.
            ContentByKey.Add(enemyDefinition.Key, enemyDefinition);
            Keys.Add(enemyDefinition.Key);
        }
    }
}
