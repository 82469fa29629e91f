/*
 * Moves one object each Update according to its MovementPhysics, refusing moves that overlap
 * impassable tiles, leave the map bounds or hit other characters. Update tries the full velocity,
 * then X alone, then Y alone. After a successful move it applies acceleration to velocity. When
 * nothing fits, it halves velocity and acceleration and tries again until the object stops moving.
 * IgnoreObjects and IgnoreAllCollisions are public state that callers set to relax the collision
 * checks. The game state's Player and character lists are read on every check.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.GameResources.Models;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Operators
{
    public class PhysicsEngine
    {
        private IMoveableObject moveableObject;
        private readonly WorldMapCell worldMapCell;
        private readonly GameState gameState;
        /// <summary>
        /// The list starts empty and cannot be replaced, but callers may add objects whose
        /// collision areas should not block this object.
        /// </summary>
        public IList<IMoveableObject> IgnoreObjects { get; private set; }
        /// <summary>
        /// When true, the tile and character checks are skipped, but the map bound checks in
        /// CanMoveToLocation still apply.
        /// </summary>
        public bool IgnoreAllCollisions { get; set; }

        public PhysicsEngine(IMoveableObject moveableObject, WorldMapCell worldMapCell, GameState gameState)
        {
            this.moveableObject = moveableObject;
            this.worldMapCell = worldMapCell;
            this.gameState = gameState;
            this.IgnoreObjects = new List<IMoveableObject>();
            this.IgnoreAllCollisions = false;
        }

        public void Update()
        {
            MovementPhysics movementPhysics = moveableObject.MovementPhysics;
            // The loop ends either by returning after a move or by falling out once IsMoving
            // reports false.
            while (movementPhysics.IsMoving())
            {
                //can we move full speed
                if (this.CanMoveToLocation(movementPhysics.VelocityX, movementPhysics.VelocityY))
                {
                    MoveObject(movementPhysics.VelocityX, movementPhysics.VelocityY);
                    AdjustMotionX();
                    AdjustMotionY();
                    return;
                }
                //can we partial move, x only
                else if (this.CanMoveToLocation(movementPhysics.VelocityX, 0.0f) && movementPhysics.VelocityX != 0.0f)
                {
                    MoveObject(movementPhysics.VelocityX, 0.0f);
                    AdjustMotionX();
                    AdjustMotionY();
                    return;
                }
                //can we partial move, y only
                else if (this.CanMoveToLocation(0.0f, movementPhysics.VelocityY) && movementPhysics.VelocityY != 0.0f)
                {
                    MoveObject(0.0f, movementPhysics.VelocityY);
                    AdjustMotionX();
                    AdjustMotionY();
                    return;
                }
                else
                {
                    // Halving repeats inside the same Update. For example, a velocity of 8 is
                    // retried at 4, 2, 1, 0.5 and so on until a check passes or IsMoving turns
                    // false.
                    SlowObject();
                }
            }

            // This is reached only when no attempt succeeded, and it clears any remaining
            // fractional motion.
            StopObject();
        }

        private void SlowObject()
        {
            MovementPhysics movementPhysics = moveableObject.MovementPhysics;
            movementPhysics.VelocityX /= 2;
            movementPhysics.VelocityY /= 2;
            // Acceleration is halved together with velocity, so the next AdjustMotion step is also
            // reduced.
            movementPhysics.AccelerationX /= 2;
            movementPhysics.AccelerationY /= 2;
        }

        private void StopObject()
        {
            MovementPhysics movementPhysics = moveableObject.MovementPhysics;
            movementPhysics.VelocityX = 0.0f;
            movementPhysics.VelocityY = 0.0f;
            movementPhysics.AccelerationX = 0.0f;
            movementPhysics.AccelerationY = 0.0f;
        }

        /// <summary>
        /// Checks whether moveableObject should be allowed to move onto the new location.
        /// </summary>
        /// <param name="velocityX">Physics x</param>
        /// <param name="velocityY">Physics y</param>
        private bool CanMoveToLocation(double velocityX, double velocityY)
        {
            // The int cast truncates toward zero. For example, 7.6 becomes 7 and -0.9 becomes 0.
            int newX = moveableObject.WorldPosition.PositionX + (int)velocityX;
            int newY = moveableObject.WorldPosition.PositionY + (int)velocityY;

            int DRAW_WIDTH = TileSet.DRAW_WIDTH;
            int DRAW_HEIGHT = TileSet.DRAW_HEIGHT;
            int maxTileX = this.worldMapCell.GetMaxTileX();
            int maxTileY = this.worldMapCell.GetMaxTileY();

            Rectangle rectTile = new Rectangle();
            Rectangle newLocationArea = moveableObject.GetCollisionAreaAtPosition(newX, newY); //area we are moving to

            //check terrain collision
            if (!this.IgnoreAllCollisions)
            {
                // Every tile of the map cell is tested against the target area on every call, so
                // the cost grows with the map size.
                for (int x = 0; x < maxTileX; x++)
                {
                    for (int y = 0; y < maxTileY; y++)
                    {
                        rectTile = new Rectangle(x * DRAW_WIDTH, y * DRAW_HEIGHT, DRAW_WIDTH, DRAW_HEIGHT);
                        //check if area we are moving to intersects this tile location
                        if (newLocationArea.Intersects(rectTile))
                        {
                            // Layer 1 is read without a null check, so every layer-1 cell the area
                            // overlaps must be set. Any impassable cell rejects the move at once.
                            if (this.worldMapCell.TilesLayer1[x][y].Passable)
                            { //passable

                            }
                            else //impassable
                            {
                                return false;
                            }

                            // A null layer-2 cell means there is no overlay there. A non-null one
                            // must also be passable.
                            if (this.worldMapCell.TilesLayer2[x][y] != null)
                            {
                                if (this.worldMapCell.TilesLayer2[x][y].Passable)
                                { //passable

                                }
                                else //impassable
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            //out of bounds
            if (newX + DRAW_WIDTH > maxTileX * DRAW_WIDTH)
            {
                return false;
            }
            // The bottom check looks only at newY, so the object's height is not counted.
            if (newY > maxTileY * DRAW_HEIGHT)
            {
                return false;
            }

            // move player to beginning calculations wrong
            if ((newX <= 1) && (velocityX < 0.0f))
            {
                return false;
            }
            // This is an exact type test. The player may go up to Y = 4, while every other object
            // must stay below the first tile row.
            if (this.moveableObject.GetType() == typeof(Player))
            {
                if (newY <= 3)
                {
                    return false;
                }
            } else
            {
                if (newY <= DRAW_HEIGHT)
                {
                    return false;
                }
            }

            //characters collision
            //sloppy collision detection if weapon sprite
            if (!this.IgnoreAllCollisions)
            {
                foreach (NonPlayerCharacter nonPlayerCharacter in gameState.ActiveNonPlayerCharacters)
                {
                    // The mover itself and ignored NPCs are skipped. Any other NPC overlapping the
                    // target area blocks the move.
                    if (this.moveableObject != nonPlayerCharacter && !this.IgnoreObjects.Contains(nonPlayerCharacter) && newLocationArea.Intersects(nonPlayerCharacter.GetCurrentCollisionArea()))
                    {
                        return false;
                    }
                }

                // The player is read without a null check, so gameState.Player must be set
                // whenever collisions are checked.
                if (this.moveableObject != gameState.Player && !this.IgnoreObjects.Contains(gameState.Player) && newLocationArea.Intersects(this.gameState.Player.GetCurrentCollisionArea()))
                {
                    return false;
                }
                // Objects that implement IWeaponSprite skip the enemy check, so enemies never
                // block their movement here.
                if (!(this.moveableObject is IWeaponSprite))
                {
                    foreach (Enemy enemy in gameState.ActiveEnemies)
                    {
                        if (this.moveableObject != enemy && !this.IgnoreObjects.Contains(enemy) && newLocationArea.Intersects(enemy.GetCurrentCollisionArea()))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private void MoveObject(double velocityX, double velocityY)
        {
            //move it
            moveableObject.WorldPosition.PositionX += (int)velocityX;
            moveableObject.WorldPosition.PositionY += (int)velocityY;
        }

        private void AdjustMotionX()
        {
            MovementPhysics movementPhysics = moveableObject.MovementPhysics;

            // The same sign on velocity and acceleration speeds the object up. Opposite signs slow
            // it, and crossing zero clamps both values to 0. For example, VelocityX 3 with
            // AccelerationX -2 gives 1, then -1, which is clamped to 0.
            if (movementPhysics.VelocityX > 0.0f && movementPhysics.AccelerationX > 0.0f)
            {
                movementPhysics.VelocityX += movementPhysics.AccelerationX;
            }
            else if (movementPhysics.VelocityX < 0.0f && movementPhysics.AccelerationX < 0.0f)
            {
                movementPhysics.VelocityX += movementPhysics.AccelerationX;
            }
            else if (movementPhysics.VelocityX > 0.0f && movementPhysics.AccelerationX < 0.0f)
            {
                movementPhysics.VelocityX += movementPhysics.AccelerationX;
                if (movementPhysics.VelocityX < 0.0f)
                {
                    movementPhysics.VelocityX = 0.0f;
                    movementPhysics.AccelerationX = 0.0f;
                }
            } else if (movementPhysics.VelocityX < 0.0f && movementPhysics.AccelerationX > 0.0f)
            {
                movementPhysics.VelocityX += movementPhysics.AccelerationX;
                if (movementPhysics.VelocityX > 0.0f)
                {
                    movementPhysics.VelocityX = 0.0f;
                    movementPhysics.AccelerationX = 0.0f;
                }
            }
        }

        private void AdjustMotionY()
        {
            MovementPhysics movementPhysics = moveableObject.MovementPhysics;

            // Same rules as the X axis. For example, VelocityY -5 with AccelerationY 3 gives -2,
            // then 1, which is clamped to 0, and AccelerationY is cleared.
            if (movementPhysics.VelocityY > 0.0f && movementPhysics.AccelerationY > 0.0f)
            {
                movementPhysics.VelocityY += movementPhysics.AccelerationY;
            }
            else if (movementPhysics.VelocityY < 0.0f && movementPhysics.AccelerationY < 0.0f)
            {
                movementPhysics.VelocityY += movementPhysics.AccelerationY;
            }
            else if (movementPhysics.VelocityY > 0.0f && movementPhysics.AccelerationY < 0.0f)
            {
                movementPhysics.VelocityY += movementPhysics.AccelerationY;
                if (movementPhysics.VelocityY < 0.0f)
                {
                    movementPhysics.VelocityY = 0.0f;
                    movementPhysics.AccelerationY = 0.0f;
                }
            } else if (movementPhysics.VelocityY < 0.0f && movementPhysics.AccelerationY > 0.0f)
            {
                movementPhysics.VelocityY += movementPhysics.AccelerationY;
                if (movementPhysics.VelocityY > 0.0f)
                {
                    movementPhysics.VelocityY = 0.0f;
                    movementPhysics.AccelerationY = 0.0f;
                }
            }
        }
    }
}
