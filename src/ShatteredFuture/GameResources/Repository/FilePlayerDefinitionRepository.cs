/*
 * Reads the single player definition from a name,value file when constructed and stores it under
 * key 0. Each row after the header sets one field, chosen by the name in its first column. The
 * start-position rows write into a WorldPosition created before reading begins. GetContent(0)
 * returns that definition, and any other key returns null.
 */
using System.Collections.Generic;
using System.IO;
using ActionGame.GameResources.Models;

namespace ActionGame.GameResources.Repository
{
    public class FilePlayerDefinitionRepository : IGameContentRepository<PlayerDefinition>
    {
        private IDictionary<int, PlayerDefinition> ContentByKey { get; set; }
        private IList<int> Keys { get; set; }

        public FilePlayerDefinitionRepository(string filename)
        {
            ContentByKey = new Dictionary<int, PlayerDefinition>();
            Keys = new List<int>();

            Load(filename);
        }

        public PlayerDefinition GetContent(int key)
        {
            PlayerDefinition playerDefinition = null;

            if (ContentByKey.ContainsKey(key))
            {
                playerDefinition = ContentByKey[key];
            }

            return playerDefinition;
        }

        public IList<int> GetKeys()
        {
            return Keys;
        }

        private void Load(string filename)
        {
            string line = null;
            string[] split = null;
            PlayerDefinition playerDefinition = new PlayerDefinition();
            // Created before the loop so that the Start rows have an object to write into.
            playerDefinition.StartPosition = new WorldPosition();

            using StreamReader reader = new StreamReader(File.OpenRead(filename));

            //Jump past the header
            reader.ReadLine();

            while ((line = reader.ReadLine()) != null)
            {
                split = line.Split(',');

                // Rows are matched by exact name. Unknown and blank rows are ignored, a field with
                // no row keeps its default, and a name given twice keeps the last value.
                if (split[0].Equals("CharacterSetKey"))
                {
                    playerDefinition.CharacterSetKey = int.Parse(split[1]);
                }
                else if (split[0].Equals("StartMap"))
                {
                    playerDefinition.StartPosition.WorldMapKey = int.Parse(split[1]);
                }
                else if (split[0].Equals("StartCellX"))
                {
                    playerDefinition.StartPosition.WorldCellX = int.Parse(split[1]);
                }
                else if (split[0].Equals("StartCellY"))
                {
                    playerDefinition.StartPosition.WorldCellY = int.Parse(split[1]);
                }
                else if (split[0].Equals("StartTileX"))
                {
                    // StartTileX and StartTileY fill PositionX and PositionY; for example,
                    // StartTileX,7 sets PositionX to 7.
                    playerDefinition.StartPosition.PositionX = int.Parse(split[1]);
                }
                else if (split[0].Equals("StartTileY"))
                {
                    playerDefinition.StartPosition.PositionY = int.Parse(split[1]);
                }
                else if (split[0].Equals("Health"))
                {
                    playerDefinition.Health = int.Parse(split[1]);
                }
                else if (split[0].Equals("Attack"))
                {
                    playerDefinition.Attack = int.Parse(split[1]);
                }
                else if (split[0].Equals("Defence"))
                {
                    playerDefinition.Defence = int.Parse(split[1]);
                }
            }

            reader.Close();

            // Only one definition exists, and it always sits under key 0.
            ContentByKey.Add(0, playerDefinition);
            Keys.Add(0);
        }
    }
}
