/*
 * Draws a minimap of the world map: a background texture filling Location and, when the map allows
 * it, one square per world map cell, with the player's cell shown in ActiveCellTexture. The square
 * size comes from the largest cell coordinate key, so the whole grid fits the control's height.
 * WorldMap, Player and the textures must be assigned before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameResources.Models;

namespace ActionGame.UserInterface.Control
{
    public class MiniMapViewer : IControl
    {
        public IList<IControl> Controls { get; }
        public SpriteFont Font { get; set; }
        public bool IsSelected { get; set; }
        public bool IsSelectable { get; }
        public Rectangle Location { get; set; }
        public WorldMap WorldMap { get; set; }
        public Player Player { get; set; }

        public Texture2D CellTexture { get; set; }
        public Texture2D ActiveCellTexture { get; set; }
        public Texture2D BackgroundTexture { get; set; }

        public MiniMapViewer()
        {
            Controls = new List<IControl>();
            IsSelectable = false;
            WorldMap = null;
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            spriteBatch.Draw(BackgroundTexture, Location, Color.White);
            // Leaves a 1 px border and fits the highest index plus one squares; for example, a 102
            // px tall control with a highest key of 4 gives (102 - 2) / 5 = 20 px squares.
            int tileSize = (Location.Height - 2) / (GetHighestSide() + 1);

            if (WorldMap.ShowMiniMap)
            {
                foreach (int x in WorldMap.Cells.Keys)
                {
                    foreach (int y in WorldMap.Cells[x].Keys)
                    {
                        WorldMapCell worldMapCell = WorldMap.Cells[x][y];
                        int positionX = Location.X + worldMapCell.WorldMapX * tileSize + 1;
                        int positionY = Location.Y + worldMapCell.WorldMapY * tileSize + 1;
                        Texture2D tileTexture = CellTexture;

                        // The active cell is found by comparing the dictionary keys with the
                        // player's cell, while placement uses the cell's own WorldMapX and
                        // WorldMapY.
                        if (Player.WorldPosition.WorldCellX == x && Player.WorldPosition.WorldCellY == y)
                        {
                            tileTexture = ActiveCellTexture;
                        }
                        Rectangle drawRect = new Rectangle(positionX, positionY,
                            tileSize, tileSize);
                        spriteBatch.Draw(tileTexture, drawRect,
                            Color.White);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the largest key across both x and y, so the grid is treated as square; it returns
        /// 0 for an empty map or for keys that are all non-positive.
        /// </summary>
        private int GetHighestSide()
        {
            int value = 0;

            foreach (int x in WorldMap.Cells.Keys)
            {
                if(x > value) { value = x; }
                foreach (int y in WorldMap.Cells[x].Keys)
                {
                    if(y > value) { value = y; }
                }
            }
            return value;
        }

        public void Update(GameTime gameTime)
        {
        }

        public void Press(GameTime gameTime)
        {
        }
    }
}
