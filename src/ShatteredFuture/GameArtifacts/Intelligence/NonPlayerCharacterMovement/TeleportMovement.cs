/*
 * Every four seconds, moves a character to a random spot in the player's row or column within the
 * player's world map cell, turns it to face the player and plays a teleport sound. Act tries up to
 * 50 random candidates and keeps the first one that is passable on both tile layers and at least
 * 50 pixels from the player. If none qualifies, the character stays put until the next window.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameResources.Models;
using Microsoft.Xna.Framework;
using System;

namespace ActionGame.GameArtifacts.Intelligence.NonPlayerCharacterMovement
{
    /// <summary>
    /// A moveable object is moved to a new position.
    /// </summary>
    public class TeleportMovement : INonPlayerCharacterMovement
    {
        /// <summary>
        /// The moveable object to move;
        /// </summary>
        private ICharacter moveableObject;

        /// <summary>
        /// Last movement update.
        /// </summary>
        private TimeSpan lastMovementUpdate;

        /// <summary>
        /// Game data.
        /// </summary>
        private GameData gameData;

        /// <summary>
        /// Constructor for teleporting a moveableObject to new positions.
        /// </summary>
        /// <param name="moveableObject">The object to be moved.</param>
        /// <param name="gameData">Game data.</param>
        public TeleportMovement(ICharacter moveableObject, GameData gameData)
        {
            this.moveableObject = moveableObject;
            this.gameData = gameData;
        }

        /// <summary>
        /// Act to move the object.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        public void Act(GameTime gameTime)
        {
            // lastMovementUpdate starts at zero, so the first teleport comes only after more than
            // four seconds of total game time.
            if ((gameTime.TotalGameTime - lastMovementUpdate).TotalSeconds > 4)
            {
                Random random = new Random();
                // The cell is taken from the player's position, so candidates are placed in the
                // player's cell, not necessarily the character's.
                WorldMapCell worldMapCell = this.gameData.GetWorldMapCell(this.gameData.GameState.Player.WorldPosition);
                int playerX = this.gameData.GameState.Player.WorldPosition.PositionX;
                int playerY = this.gameData.GameState.Player.WorldPosition.PositionY;
                Vector2 direction = new Vector2(0, 1);
                for(int i = 0; i < 50; i++)
                {
                    bool move = false;
                    int x = playerX;
                    int y = playerY;
                    // Each try moves along one axis only: either X is randomised on the player's
                    // row, or Y on the player's column, with the other coordinate staying the
                    // player's.
                    if(random.Next(0, 2) == 0)
                    {

                        x = random.Next(0, worldMapCell.GetMaxX() + 1);
                        if (x > playerX)
                        {
                            // The facing points back toward the player: a candidate to the right
                            // of the player faces left, and one to the left of or level with it
                            // faces right.
                            direction = new Vector2(-1, 0);
                        } else
                        {
                            direction = new Vector2(1, 0);
                        }
                        if(CanCharacterMove(worldMapCell, moveableObject.GetCollisionAreaAtPosition(x, playerY)))
                        {
                            move = true;
                        }
                    } else
                    {
                        y = random.Next(0, worldMapCell.GetMaxY() + 1);
                        if (y > playerY)
                        {
                            // A candidate below the player (larger Y) faces up toward it; one
                            // above or level faces down.
                            direction = new Vector2(0, -1);
                        }
                        else
                        {
                            direction = new Vector2(0, 1);
                        }
                        if (CanCharacterMove(worldMapCell, moveableObject.GetCollisionAreaAtPosition(x, y)))
                        {
                            move = true;
                        }
                    }

                    // Applied after the passability test, this rejects spots too close to the
                    // player. With the player at (100, 200), x = 130 gives distance 30 and no
                    // move, while x = 160 gives 60 and may move.
                    if(GetLinearDistance(playerX, x, playerY, y) < 50)
                    {
                        move = false;
                    }

                    if (move)
                    {
                        this.moveableObject.WorldPosition.PositionX = x;
                        this.moveableObject.WorldPosition.PositionY = y;
                        this.moveableObject.CharacterSet.SetDirection(direction);
                        this.gameData.RawContentManager.SoundEffectRepository.GetContent("soundeffects\\teleport").Play();
                        break;
                    }
                }
                // Reset whether or not a spot was found, so a failed round still waits another
                // four seconds.
                this.lastMovementUpdate = gameTime.TotalGameTime;
            }
        }

        /// <summary>
        /// Euclidean distance between (xp, yp) and (xn, yn), truncated to int; (0, 0) to (30, 40)
        /// gives 50.
        /// </summary>
        private int GetLinearDistance(int xp, int xn, int yp, int yn)
        {
            return (int)Math.Sqrt((xp - xn) * (xp - xn) + (yp - yn) * (yp - yn));
        }

        /// <summary>
        /// Returns false if the rectangle overlaps any tile that is impassable on layer 1 or on a
        /// non-null layer 2. A rectangle touching no scanned tile counts as passable.
        /// </summary>
        private bool CanCharacterMove(WorldMapCell worldMapCell, Rectangle characterCollisionArea)
        {
            int maxX = worldMapCell.GetMaxTileX();
            int maxY = worldMapCell.GetMaxTileY();

            for (int i = 0; i < maxX; i++)
            {
                for (int j = 0; j < maxY; j++)
                {
                    Rectangle tileRectangle = new Rectangle(
                        i * TileSet.DRAW_WIDTH,
                        j * TileSet.DRAW_HEIGHT,
                        TileSet.DRAW_WIDTH,
                        TileSet.DRAW_HEIGHT);

                    if (characterCollisionArea.Intersects(tileRectangle))
                    {
                        if (!worldMapCell.TilesLayer1[i][j].Passable)
                        {
                            return false;
                        }

                        // A null layer-2 tile yields null rather than false, so empty layer-2
                        // slots never block.
                        if (worldMapCell.TilesLayer2[i][j]?.Passable == false)
                        {
                            return false;
                        }
                    }

                }
            }

            return true;
        }

        /// <summary>
        /// Act after movement has been done.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        public void PostMovementAct(GameTime gameTime)
        {
        }
    }
}
