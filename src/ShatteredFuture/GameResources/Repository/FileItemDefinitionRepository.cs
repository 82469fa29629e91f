/*
 * Loads item definitions from a CSV file when constructed, one per non-blank row after the header,
 * and keeps them by key. Columns follow ItemDefinition.ToCsvString. GetContent returns null for
 * unknown keys, and GetKeys returns the live list of keys in file order.
 */
using System.Collections.Generic;
using System.IO;
using ActionGame.GameResources.Models;

namespace ActionGame.GameResources.Repository
{
    public class FileItemDefinitionRepository : IGameContentRepository<ItemDefinition>
    {
        private IDictionary<int, ItemDefinition> ContentByKey { get; set; }
        private IList<int> Keys { get; set; }

        public FileItemDefinitionRepository(string filename)
        {
            ContentByKey = new Dictionary<int, ItemDefinition>();
            Keys = new List<int>();

            Load(filename);
        }

        public ItemDefinition GetContent(int key)
        {
            ItemDefinition itemDefinition = null;

            if (ContentByKey.ContainsKey(key))
            {
                itemDefinition = ContentByKey[key];
            }

            return itemDefinition;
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

                // Skips blank lines, which split into a single empty field.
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
            ItemDefinition itemDefinition = null;

            // Each row needs at least eight columns. A missing column or a value that fails to
            // parse throws out of the constructor. bool.Parse accepts True or False in any letter
            // case.
            itemDefinition = new ItemDefinition()
            {
                Key = int.Parse(lineContents[0]),
                Name = lineContents[1],
                ItemTypeKey = int.Parse(lineContents[2]),
                TextureKey = int.Parse(lineContents[3]),
                IsFixedPower = bool.Parse(lineContents[4]),
                Power = int.Parse(lineContents[5]),
                Description = lineContents[6],
                MaxCapacity = int.Parse(lineContents[7]),
            };

            // A duplicate key throws here, before it is added to Keys.
            ContentByKey.Add(itemDefinition.Key, itemDefinition);
            Keys.Add(itemDefinition.Key);
        }
    }
}
