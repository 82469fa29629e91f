/*
 * Holds one screen-sized cell of a world map. The cell keeps two tile layers on the same X then Y
 * grid, plus the doors, characters and enemy placements in it. Tile counts are turned into pixel
 * bounds through the tile draw size. UpdateTiles, run from the game loop, steps tile animations
 * every half second of game time.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ActionGame.GameResources.Models
{
    public class WorldMapCell
    {
        public int WorldMapX { get; set; }
        public int WorldMapY { get; set; }
        public int SongKey { get; set; }
        public IDictionary<int, IDictionary<int, TileSet>> TilesLayer1 { get; }
        public IDictionary<int, IDictionary<int, TileSet>> TilesLayer2 { get; }
        public IList<DoorDefinition> DoorDefinitions { get; }
        public IList<NonPlayerCharacterDefinition> NonPlayerCharacterDefinitions { get; }
        public IList<EnemyDefinitionPlacement> EnemyDefinitionPlacements { get; }
        /// <summary>
        /// Game time of the last animation step; zero means no step has been timed yet.
        /// </summary>
        private TimeSpan lastFrameChange;

        public WorldMapCell()
        {
            TilesLayer1 = new Dictionary<int, IDictionary<int, TileSet>>();
            TilesLayer2 = new Dictionary<int, IDictionary<int, TileSet>>();
            DoorDefinitions = new List<DoorDefinition>();
            NonPlayerCharacterDefinitions = new List<NonPlayerCharacterDefinition>();
            EnemyDefinitionPlacements = new List<EnemyDefinitionPlacement>();
        }

        /// <summary>
        /// Both layers always get an entry at the same position, keeping them aligned for the loops
        /// in UpdateTiles; a null tile is allowed for an empty slot, and a repeated position throws
        /// from Dictionary.Add.
        /// </summary>
        public void AddTile(int x, int y, TileSet tile1, TileSet tile2)
        {
            if (!TilesLayer1.ContainsKey(x))
            {
                TilesLayer1.Add(x, new Dictionary<int, TileSet>());
            }
            if (!TilesLayer2.ContainsKey(x))
            {
                TilesLayer2.Add(x, new Dictionary<int, TileSet>());
            }
            TilesLayer1[x].Add(y, tile1);
            TilesLayer2[x].Add(y, tile2);
        }

        public int GetMaxTileX()
        {
            // The number of columns, which equals the width only when columns are keyed 0 to n-1
            // without gaps.
            return TilesLayer1.Count;
        }

        public int GetMaxTileY()
        {
            int result = 0;
            if (TilesLayer1.Count > 0)
            {
                // Height is taken from column 0 alone, so every column is taken to have the same
                // number of rows; an empty cell gives 0.
                result = TilesLayer1[0].Count;
            }

            return result;
        }

        public int GetMaxX()
        {
            // For example 20 columns give 20 * 32 = 640 pixels.
            return GetMaxTileX() * TileSet.DRAW_WIDTH;
        }

        public int GetMaxY()
        {
            return GetMaxTileY() * TileSet.DRAW_HEIGHT;
        }

        public void UpdateTiles(GameTime gameTime)
        {
            // The first call only records a baseline, so no animation step happens until half a
            // second later.
            if (lastFrameChange == default(TimeSpan))
            {
                lastFrameChange = gameTime.TotalGameTime;
            }

            // With a baseline of 10.0 seconds, a call at 10.4 seconds does nothing and one at 10.5
            // seconds steps and moves the baseline to 10.5.
            TimeSpan timeDiff = gameTime.TotalGameTime - lastFrameChange;
            if (timeDiff.TotalSeconds >= 0.5f)
            {
                lastFrameChange = gameTime.TotalGameTime;

                // One TileSet instance can sit at many positions and in both layers; collecting
                // distinct instances first makes each advance one frame per step instead of once
                // per position.
                IList<TileSet> updatedTiles = new List<TileSet>();

                int maxX = GetMaxTileX();
                int maxY = GetMaxTileY();

                for (int x = 0; x < maxX; x++)
                {
                    for (int y = 0; y < maxY; y++)
                    {
                        // Indexing assumes a full grid from 0 to maxX-1 by 0 to maxY-1 in both
                        // layers, as AddTile builds; null slots are skipped.
                        if (TilesLayer1[x][y] != null && !updatedTiles.Contains(TilesLayer1[x][y]))
                        {
                            updatedTiles.Add(TilesLayer1[x][y]);
                        }
                        if (TilesLayer2[x][y] != null && !updatedTiles.Contains(TilesLayer2[x][y]))
                        {
                            updatedTiles.Add(TilesLayer2[x][y]);
                        }
                    }
                }

                foreach(TileSet tile in updatedTiles)
                {
                    tile.Update();
                }
            }
        }
    }
}
