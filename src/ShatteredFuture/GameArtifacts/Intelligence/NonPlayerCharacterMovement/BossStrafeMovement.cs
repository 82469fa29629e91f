/*
 * Moves a character up and down in a fixed rhythm and keeps its sprite facing one fixed way. Act
 * issues a move in the current vertical direction at most once every 0.1 s and raises a flag.
 * PostMovementAct is meant to run after the owner's physics update. When the flag is set and
 * vertical velocity has dropped to zero, it reverses the direction. On every call it also
 * reapplies the facing to the character set, so the sprite faces the same way whichever way it
 * travels.
 */
using System;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Operators;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace ActionGame.GameArtifacts.Intelligence.NonPlayerCharacterMovement
{
    public class BossStrafeMovement : INonPlayerCharacterMovement
    {
        private ICharacter moveableObject;
        private ObjectMover.Direction faceDirection;
        private TimeSpan lastMovementUpdate;
        private ObjectMover.Direction movementDirection;

        /// <summary>
        /// Set by Act after each issued move and cleared when a reversal happens, so
        /// PostMovementAct only looks at velocity after a move has actually been requested.
        /// </summary>
        private bool checkForDirectionChange;

        public BossStrafeMovement(ICharacter moveableObject, ObjectMover.Direction faceDirection)
        {
            this.moveableObject = moveableObject;

            this.faceDirection = faceDirection;

            // Strafing begins downward. Because lastMovementUpdate starts at zero, the first move
            // comes once total game time passes 0.1 s.
            this.movementDirection = ObjectMover.Direction.Down;
            this.checkForDirectionChange = false;
        }

        public void Act(GameTime gameTime)
        {
            if ((gameTime.TotalGameTime - lastMovementUpdate).TotalSeconds > .1d)
            {
                ObjectMover objectMover = new ObjectMover(moveableObject);
                objectMover.Move(movementDirection);

                checkForDirectionChange = true;

                lastMovementUpdate = gameTime.TotalGameTime;
            }
        }
        public void PostMovementAct(GameTime gameTime)
        {

            if (this.checkForDirectionChange)
            {
                // A vertical velocity of exactly zero after physics has run is the cue to reverse:
                // Down becomes Up, and any other current direction becomes Down.
                if (moveableObject.MovementPhysics.VelocityY == 0)
                {
                    if (movementDirection == ObjectMover.Direction.Down)
                    {
                        movementDirection = ObjectMover.Direction.Up;
                    }
                    else
                    {
                        movementDirection = ObjectMover.Direction.Down;
                    }

                    checkForDirectionChange = false;

                }
            }







            // Facing never changes after construction and is mapped to a unit vector on every
            // call: Down (0,1), Up (0,-1), Right (1,0), Left (-1,0).
            List<Vector2> directions = new List<Vector2>();
            //down
            directions.Add(new Vector2(0, 1));
            //up
            directions.Add(new Vector2(0, -1));
            //right
            directions.Add(new Vector2(1, 0));
            //left
            directions.Add(new Vector2(-1, 0));



            // If faceDirection matches none of the four branches, the sprite falls back to the
            // down vector.
            Vector2 newDirection = directions[0];

            //down
            if (this.faceDirection == ObjectMover.Direction.Down)
            {
                newDirection = directions[0];
            }
            //up
            else if (faceDirection == ObjectMover.Direction.Up)
            {
                newDirection = directions[1];
            }
            //right
            else if (faceDirection == ObjectMover.Direction.Right)
            {
                newDirection = directions[2];
            }
            //left
            else if (faceDirection == ObjectMover.Direction.Left)
            {
                newDirection = directions[3];
            }


            moveableObject.CharacterSet.SetDirection(newDirection);



        }

    }
}
