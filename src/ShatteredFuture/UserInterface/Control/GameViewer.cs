/*
 * Renders and updates the in-game view of the world map cell the player is standing in. Draw
 * paints the cell's tiles, then the sorted player, characters, enemies and item sprites, then
 * weapon and display sprites, then child controls such as the HUD, and last any active text plot
 * item in a dialog box. Update advances the game data, refreshes the HUD's inventory slots, and
 * swaps the background music when the current cell's song differs from the one the screen
 * controller holds. GameData must be assigned before Draw or Update runs, and the HUD is created
 * in the constructor so the GameData setter can hand it the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.UserInterface.Core;
using ActionGame.UserInterface.Helper;
using ActionGame.GameArtifacts.Models.Items;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using ActionGame.UserInterface.Screen;
using Microsoft.Xna.Framework.Media;

namespace ActionGame.UserInterface.Control
{
    public class GameViewer : IControl
    {
        private readonly IResolution resolution;
        private readonly IRawContentManager rawContentManager;
        private readonly IScreenController screenController;
        /// <summary>
        /// Set through the GameData property, which also passes the player to the HUD; Draw and
        /// Update require it to be non-null.
        /// </summary>
        private GameData gameData;
        private PlayerHud playerHud;

        public IList<IControl> Controls { get; set; }
        public Rectangle Location { get; set; }
        public bool IsSelected { get; set; }
        public bool IsSelectable { get; }

        public GameViewer(IResolution resolution, IRawContentManager rawContentManager, IScreenController screenController)
        {
            Controls = new List<IControl>();
            IsSelectable = false;
            this.IsSelected = false;
            this.screenController = screenController;
            this.resolution = resolution;
            this.rawContentManager = rawContentManager;
            // Builds the HUD and adds it to Controls; this has to happen here because the GameData
            // setter writes to playerHud.
            Init();
        }

        public GameData GameData
        {
            get { return gameData; }
            set
            {
                gameData = value;
                // With a null value the null-conditional leaves the HUD's Player null, so the HUD
                // draws only its background bar.
                playerHud.Player = gameData?.GameState.Player;
            }
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            Player player = GameData.GameState.Player;
            // Only the cell that contains the player's world position is drawn.
            WorldMapCell currentWorldMapCell = GameData.GetWorldMapCell(player.WorldPosition);
            DrawScreen(spriteBatch, currentWorldMapCell, GameData.GameState);
            // Children are drawn after the world so the HUD sits on top of it; the plot text then
            // covers everything.
            foreach (IControl c in Controls)
            {
                c.Draw(spriteBatch, gameTime);

            }
            DrawPlotText(spriteBatch, gameTime);
        }

        #region Draw

        private void DrawScreen(SpriteBatch spriteBatch, WorldMapCell worldMapCell, GameState gameState)
        {
            int maxX = worldMapCell.GetMaxTileX();
            int maxY = worldMapCell.GetMaxTileY();
            // Collects every moving object into one list so they can be layered together; the list
            // is rebuilt each frame, and items are removed from it as they finish drawing.
            List<IMoveableObject> moveableObjects = new List<IMoveableObject>();
            moveableObjects.Add(gameState.Player);
            foreach(NonPlayerCharacter npc in gameState.ActiveNonPlayerCharacters) { moveableObjects.Add(npc); }
            foreach(Enemy enemy in gameState.ActiveEnemies) { moveableObjects.Add(enemy); }
            foreach(ItemSprite itemSprite in gameState.ActiveItemSprites) { moveableObjects.Add(itemSprite); }
            // The order set by MoveableObjectComparer decides which of two objects touching the
            // same tile is drawn first.
            moveableObjects.Sort(new MoveableObjectComparer());

            // First pass draws layer 1 tiles and impassable layer 2 tiles, all beneath moving
            // objects; tile (x, y) covers the rectangle starting at x*DRAW_WIDTH, y*DRAW_HEIGHT.
            for (int x = 0; x < maxX; x++)
            {
                for (int y = 0; y < maxY; y++)
                {
                    if (worldMapCell.TilesLayer1[x][y] != null)
                    {
                        Rectangle drawRect = new Rectangle((x * TileSet.DRAW_WIDTH), (y * TileSet.DRAW_HEIGHT), TileSet.DRAW_WIDTH, TileSet.DRAW_HEIGHT);
                        spriteBatch.Draw(worldMapCell.TilesLayer1[x][y].GetActiveTexture(), drawRect,
                            Color.White);
                    }
                    if (worldMapCell.TilesLayer2[x][y] != null && !worldMapCell.TilesLayer2[x][y].Passable)
                    {
                        Rectangle drawRect = new Rectangle((x * TileSet.DRAW_WIDTH), (y * TileSet.DRAW_HEIGHT),
                            TileSet.DRAW_WIDTH, TileSet.DRAW_HEIGHT);
                        spriteBatch.Draw(worldMapCell.TilesLayer2[x][y].GetActiveTexture(), drawRect,
                            Color.White);
                    }
                }
            }
            // Second pass walks the tiles row by row, top to bottom and left to right. At each
            // tile it draws the objects touching that tile and then the passable layer 2 tile, so
            // passable layer 2 graphics cover objects already drawn at or before that tile.
            for (int y = 0; y < maxY; y++)
            {
                for (int x = 0; x < maxX; x++)
                {
                    for(int i = 0; i < moveableObjects.Count; i++)
                    {
                        IMoveableObject moveableObject = moveableObjects[i];
                        Rectangle drawRect = new Rectangle((x * TileSet.DRAW_WIDTH), (y * TileSet.DRAW_HEIGHT),
                            TileSet.DRAW_WIDTH, TileSet.DRAW_HEIGHT);

                        // only draw object if it's in drawing range
                        Rectangle drawingTarget = moveableObject.GetDrawArea();
                        // An object is drawn at the first tile its draw area touches. It is then
                        // dropped from the list unless it overlaps an object with a smaller
                        // PositionY. An object that stays in the list is drawn again at each later
                        // tile it intersects, so it ends up painted over whatever was drawn in
                        // between.
                        if(drawingTarget.Intersects(drawRect))
                        {
                            moveableObject.Draw(spriteBatch);
                            bool draw = true;
                            foreach (IMoveableObject behindObject in moveableObjects)
                            {
                                // if another object is behind this
                                if(behindObject != moveableObject && moveableObject.WorldPosition.PositionY > behindObject.WorldPosition.PositionY)
                                {
                                    drawingTarget = behindObject.GetDrawArea();
                                    // if there's an object behind and the moveableObject drawing area
                                    // intersects with another object drawing area
                                    // keep the object so it is drawn again in front
                                    if (drawingTarget.Intersects(moveableObject.GetDrawArea()))
                                    {
                                        draw = false;
                                    }
                                }
                            }
                            if(draw)
                            {
                                moveableObjects.Remove(moveableObject);
                                // Steps back so the element that shifted into index i after Remove
                                // is not skipped.
                                i--;
                            }
                        }
                    }
                    if (worldMapCell.TilesLayer2[x][y] != null && worldMapCell.TilesLayer2[x][y].Passable)
                    {

                        Rectangle drawRect = new Rectangle((x * TileSet.DRAW_WIDTH), (y * TileSet.DRAW_HEIGHT),
                            TileSet.DRAW_WIDTH, TileSet.DRAW_HEIGHT);
                        spriteBatch.Draw(worldMapCell.TilesLayer2[x][y].GetActiveTexture(), drawRect,
                            Color.White);
                    }
                }
            }
            // Weapon sprites and then display sprites are drawn after all tiles and objects, so
            // the map never covers them.
            foreach(IWeaponSprite weaponSprite in gameState.ActiveWeaponSprites)
            {
                weaponSprite.Draw(spriteBatch);
            }
            foreach(IWeaponSprite weaponSprite in gameState.ActiveDisplaySprites)
            {
                weaponSprite.Draw(spriteBatch);
            }
        }

        private void DrawPlotText(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Only Text plot items produce a dialog; other plot item types draw nothing here.
            PlotItem plotItem = gameData.GameState.ActivatedPlotItem;
            if (plotItem != null && plotItem.Type == PlotItem.Types.Text)
            {
                Texture2D texture = rawContentManager.TextureRepository.GetContent("textures\\ui\\dialog-event");
                // The dialog box has a fixed position. The text starts 21 px right of and 20 px
                // below its corner, at (126, 220), and is cropped to 460 px, which keeps it inside
                // the 494 px wide box.
                Rectangle rectObject = new Rectangle(105, 200, 494, 148);
                spriteBatch.Draw(texture, rectObject, Color.White);

                SpriteFont font = rawContentManager.FontRepository.GetContent("fonts\\Normal");
                string text = plotItem.Value;
                text = TextHelper.GetCroppedText(text, font, 460);
                Vector2 position = new Vector2(126, 220);
                spriteBatch.DrawString(
                    font,
                    text,      // the text to show
                    position,     // where to show it on-screen
                    Color.White); // foreground color
            }
        }

        #endregion

        #region Methods

        public void Press(GameTime gameTime)
        {
        }

        #endregion

        public void Update(GameTime gameTime)
        {
            // Order matters: the game state advances first, so the HUD copies this frame's
            // inventory and the music check sees the player's new cell.
            gameData.Update(gameTime);
            playerHud.Update(gameTime);
            CheckForMusicChange();
        }

        private void CheckForMusicChange()
        {
            WorldPosition worldPosition = GameData.GameState.Player.WorldPosition;
            int songKey = GameData.GetWorldMapCell(worldPosition).SongKey;
            Song song = rawContentManager.SongRepository.GetContent(songKey);
            // Songs are compared by reference with the controller's current track, so a song
            // restarts only when it actually changes, not every frame. Storing it in
            // BackgroundMusic afterwards keeps later frames from restarting it.
            if (song != screenController.BackgroundMusic)
            {
                MediaPlayer.Stop();
                // The new track loops until another cell's song replaces it.
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(song);
                screenController.BackgroundMusic = song;
            }
        }

        #region Init

        private void Init()
        {
            InitHud();
        }

        private void InitHud()
        {
            // The HUD is one tile tall and runs along the bottom edge across the full game width;
            // for example, with a 480 px game height and 32 px tiles it starts at y = 448.
            playerHud = new PlayerHud(rawContentManager, 0, screenController.Resolution.GameHeight - TileSet.DRAW_HEIGHT, resolution.GameWidth,
                TileSet.DRAW_HEIGHT);
            Controls.Add(playerHud);
        }

        #endregion

    }
}
