using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameResources.Models;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Intelligence.EnemyAttack
{
    /// <summary>
    /// This class determines whether the player is in an attack zone. This zone is in front of the character.
    /// </summary>
    internal class PlayerFacer
    {
        /// <summary>
        /// The character performing the attack.
        /// </summary>
        private IBattleObject user;

        /// <summary>
        /// The game state.
        /// </summary>
        private GameState gameState;

        /// <summary>
        /// This class determines whether the player is in an  attack zone. This zone is in front of the character.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="gameState">Game State data.</param>
        public PlayerFacer(IBattleObject user, GameState gameState)
        {
            this.user = user;
            this.gameState = gameState;
        }

        /// <summary>
        /// Makes a certain character face the player if it is in a combat zone.
        /// </summary>
        public void FacePlayerIfInArea()
        {
            // Order matters: down, up, right, left are tried in turn, and the first box that
            // touches the player wins, so an overlap with several boxes faces the earlier
            // direction.
            List<Vector2> directionsList = new List<Vector2>();
            directionsList.Add(new Vector2(0, 1));
            directionsList.Add(new Vector2(0, -1));
            directionsList.Add(new Vector2(1, 0));
            directionsList.Add(new Vector2(-1, 0));
            foreach (Vector2 direction in directionsList)
            {
                // The position is read again for each direction, so each box is offset from the
                // user's own position, not from the previous box.
                int x = this.user.WorldPosition.PositionX;
                int y = this.user.WorldPosition.PositionY;
                // Each box is one tile in size. Down starts one unit below the position; the up,
                // left and right boxes all start a full tile height above it. A direction matching
                // none of these leaves the box at the position itself.
                if(direction.Y == 1)
                {
                    y += 1;
                } else if (direction.Y == -1)
                {
                    y -= TileSet.DRAW_HEIGHT;
                } else if (direction.X == -1)
                {
                    x -= TileSet.DRAW_WIDTH;
                    y -= TileSet.DRAW_HEIGHT;
                }  else if (direction.X == 1)
                {
                    x += TileSet.DRAW_WIDTH;
                    y -= TileSet.DRAW_HEIGHT;
                }


                Rectangle attackArea = new Rectangle(
                    x,
                    y,
                    TileSet.DRAW_WIDTH,
                    TileSet.DRAW_HEIGHT
                );

                // Rectangle.Intersects needs a real overlap, so a box that only shares an edge
                // with the player's damage area does not count.
                if (attackArea.Intersects(this.gameState.Player.GetDamageCollisionArea()))
                {
                    this.user.CharacterSet.SetDirection(direction);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns whether the player is in a core attack hitbox.
        /// </summary>
        /// <returns>If player is in range.</returns>
        public bool PlayerIsInRange()
        {
            int x = this.user.WorldPosition.PositionX;
            int y = this.user.WorldPosition.PositionY;

            // Only the current facing is checked; a player beside or behind the user is not in
            // range until its direction changes.
            Vector2 direction = this.user.CharacterSet.GetDirection();

            if (direction.Y == 1)
            {
                y += 1;
            }
            else if (direction.Y == -1)
            {
                y -= TileSet.DRAW_HEIGHT;
            }
            else if (direction.X == -1)
            {
                x -= TileSet.DRAW_WIDTH;
                y -= TileSet.DRAW_HEIGHT;
            }
            else if (direction.X == 1)
            {
                x += TileSet.DRAW_WIDTH;
                y -= TileSet.DRAW_HEIGHT;
            }


            Rectangle attackArea = new Rectangle(
            x,
                y,
                TileSet.DRAW_WIDTH,
                TileSet.DRAW_HEIGHT
            );

            if (attackArea.Intersects(this.gameState.Player.GetDamageCollisionArea()))
            {
                return true;
            }
            return false;
        }
    }
}
