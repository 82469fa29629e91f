using System.Collections.Generic;
using System.IO;
using ActionGame.GameResources.Manager;
using ActionGame.GameResources.Models;
using Newtonsoft.Json;

namespace ActionGame.GameResources.Repository
{
    /// <summary>
    /// Loads every world map at construction from a Key,Name,CellFile,ShowMiniMap csv, reading each
    /// map's cell file straight away.
    /// </summary>
    public class FileWorldMapRepository : IGameContentRepository<WorldMap>
    {
        private IDictionary<int, WorldMap> ContentByKey { get; set; }
        private IList<int> Keys { get; set; }

        private readonly IGameContentManager gameContentManager;

        /// <summary>
        /// Tile sets are fetched while loading, so the TileSetRepository of gameContentManager must
        /// already be usable when this constructor runs.
        /// </summary>
        public FileWorldMapRepository(IGameContentManager gameContentManager, string filename)
        {
            this.gameContentManager = gameContentManager;

            ContentByKey = new Dictionary<int, WorldMap>();
            Keys = new List<int>();

            Load(filename);
        }

        public WorldMap GetContent(int key)
        {
            WorldMap worldMap = null;

            if (ContentByKey.ContainsKey(key))
            {
                worldMap = ContentByKey[key];
            }

            return worldMap;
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
            WorldMap worldMap = null;

            worldMap = new WorldMap()
            {
                Key = int.Parse(lineContents[0]),
                Name = lineContents[1],
                ShowMiniMap = bool.Parse(lineContents[3])
            };
            // Opened as written, so a relative path resolves against the current directory, not
            // the content root.
            string worldMapCellFilename = lineContents[2];

            LoadWorldMapCells(worldMap, worldMapCellFilename);

            // A repeated map key throws here, after that map's cells have been read.
            ContentByKey.Add(worldMap.Key, worldMap);
            Keys.Add(worldMap.Key);
        }

        /// <summary>
        /// The cell file has no header. A Cell line starts a new cell and resets the tile cursor to
        /// row 0, column 0. Door, NPC and Enemy lines attach to the most recent cell, so a Cell
        /// line must come before them.
        /// </summary>
        private void LoadWorldMapCells(WorldMap worldMap, string filename)
        {
            WorldMapCell worldMapCell = null;
            TileSet tileSet = null;
            TileSet tileSetSecondary = null;
            NonPlayerCharacterDefinition npc = null;
            DoorDefinition door = null;
            EnemyDefinitionPlacement enemyPlacement = null;
            int gridTileX = 0;
            int gridTileY = 0;

            string fileContent = null;
            string[] fileContentSplit = null;
            string[] csvContentSplit = null;

            using StreamReader reader = new StreamReader(File.OpenRead(filename));

            while ((fileContent = reader.ReadLine()) != null)
            {                
                if (fileContent.StartsWith("Cell"))
                {
                    fileContentSplit = fileContent.Split('|');

                    worldMapCell = new WorldMapCell();
                    worldMapCell.WorldMapX = int.Parse(fileContentSplit[1]);
                    worldMapCell.WorldMapY = int.Parse(fileContentSplit[2]);
                    worldMapCell.SongKey = int.Parse(fileContentSplit[3]);
                    worldMap.AddCell(worldMapCell);

                    gridTileX = 0;
                    gridTileY = 0;
                }
                else if (fileContent.StartsWith("Door"))
                {
                    fileContentSplit = fileContent.Split('|');

                    door = new DoorDefinition()
                    {
                        X = int.Parse(fileContentSplit[1]),
                        Y = int.Parse(fileContentSplit[2]),
                        DestinationMapKey = int.Parse(fileContentSplit[3]),
                        DestinationCellX = int.Parse(fileContentSplit[4]),
                        DestinationCellY = int.Parse(fileContentSplit[5]),
                        DestinationTileX = int.Parse(fileContentSplit[6]),
                        DestinationTileY = int.Parse(fileContentSplit[7]),
                    };

                    worldMapCell.DoorDefinitions.Add(door);
                }
                else if (fileContent.StartsWith("NPC"))
                {
                    // Fields are split on '|', so variable names and plot script text cannot
                    // contain '|'.
                    fileContentSplit = fileContent.Split('|');

                    npc = new NonPlayerCharacterDefinition()
                    {
                        TileX = int.Parse(fileContentSplit[1]),
                        TileY = int.Parse(fileContentSplit[2]),
                        CharacterSetKey = int.Parse(fileContentSplit[3]),
                        ActivationKey = int.Parse(fileContentSplit[4]),
                        MovementKey = int.Parse(fileContentSplit[5]),
                        HideIfVariableTrue = fileContentSplit[6],
                        ShowIfVariableTrue = fileContentSplit[7],
                        PlotScriptText = fileContentSplit[8]
                    };
                    JsonConvert.DeserializeObject<List<object>>(fileContentSplit[8]);

                    worldMapCell.NonPlayerCharacterDefinitions.Add(npc);
                }
                else if (fileContent.StartsWith("Enemy"))
                {
                    fileContentSplit = fileContent.Split('|');

                    enemyPlacement = new EnemyDefinitionPlacement()
                    {
                        Key = int.Parse(fileContentSplit[1]),
                        TileX = int.Parse(fileContentSplit[2]),
                        TileY = int.Parse(fileContentSplit[3])
                    };

                    worldMapCell.EnemyDefinitionPlacements.Add(enemyPlacement);
                }
                else
                {
                    // Any other line, including a blank one, is a row of tile keys and must hold
                    // only integers. Each value fills the next column: "5,7|9,5" places 5 at x 0,
                    // 7 with secondary 9 at x 1, and 5 at x 2.
                    csvContentSplit = fileContent.Split(',');

                    for (int i = 0; i < csvContentSplit.Length; i++)
                    {
                        if (csvContentSplit[i].Contains("|"))
                        {
                            string[] dualTileSetKey = csvContentSplit[i].Split('|');
                            // An unknown key yields a null tile set, which is passed to AddTile as
                            // it is.
                            tileSet = this.gameContentManager.TileSetRepository.GetContent(int.Parse(dualTileSetKey[0]));
                            tileSetSecondary = this.gameContentManager.TileSetRepository.GetContent(int.Parse(dualTileSetKey[1]));
                        }
                        else
                        {
                            tileSet = this.gameContentManager.TileSetRepository.GetContent(int.Parse(csvContentSplit[i]));
                            tileSetSecondary = null;
                        }

                        worldMapCell.AddTile(gridTileX, gridTileY, tileSet, tileSetSecondary);

                        gridTileX = gridTileX + 1;
                    }

                    // The next row starts back at column 0.
                    gridTileX = 0;
                    gridTileY = gridTileY + 1;
                }
            }

            reader.Close();
        }
    }
}
