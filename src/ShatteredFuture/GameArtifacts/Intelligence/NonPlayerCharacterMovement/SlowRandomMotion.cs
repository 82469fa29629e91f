using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Operators;
using static ActionGame.GameArtifacts.Operators.ObjectMover;
using Microsoft.Xna.Framework;
using System;

namespace ActionGame.GameArtifacts.Intelligence.NonPlayerCharacterMovement
{
    /// <summary>
    /// A moveable object is moved in a random direction.
    /// </summary>
    public class SlowRandomMotion : INonPlayerCharacterMovement
    {
        /// <summary>
        /// The moveable object to move;
        /// </summary>
        private IMoveableObject moveableObject;

        /// <summary>
        /// Last direction.
        /// </summary>
        private Direction? lastDirection;

        /// <summary>
        /// The last direction change;
        /// </summary>
        private TimeSpan lastDirectionChange;

        /// <summary>
        /// Counts number of times in a row without a direction change.
        /// </summary>
        private int continuousCounter;

        /// <summary>
        /// Constructor for moving a moveableObject in random directions.
        /// </summary>
        /// <param name="moveableObject">The object to be moved.</param>
        public SlowRandomMotion(IMoveableObject moveableObject)
        {
            this.moveableObject = moveableObject;
            // A start value above 10 forces a random pick on the first tick that passes the time
            // check.
            this.continuousCounter = 999;
            this.lastDirection = null;
        }

        /// <summary>
        /// Act to move the object.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        public void Act(GameTime gameTime)
        {
            // Left is only a placeholder. Every path inside the time check overwrites it.
            Direction? directionChange = Direction.Left;
            if ((gameTime.TotalGameTime -lastDirectionChange).TotalSeconds > 0.1)
            {
                // The counter restarts at 0 after a pick, so the picked value repeats for 11 more
                // ticks, roughly 1.2 seconds.
                if (this.continuousCounter > 10)
                {
                    Random random = new Random();
                    int decider = 0;
                    // Eight outcomes: four pick a direction and four pick null. The object
                    // therefore idles half the time, more often than FastRandomMotion, which idles
                    // two rolls in six.
                    decider = random.Next(0, 8);
                    if (decider == 0)
                    {
                        directionChange = Direction.Down;
                    } else if(decider == 1)
                    {
                        directionChange = Direction.Up;
                    }
                    else if (decider == 2)
                    {
                        directionChange = Direction.Right;
                    }
                    else if (decider == 3)
                    {
                        directionChange = Direction.Left;
                    } else
                    {
                        // Null is kept as lastDirection, so the object stands still for the whole
                        // hold period.
                        directionChange = null;
                    }

                    this.continuousCounter = 0;
                } else
                {
                    directionChange = lastDirection;
                    this.continuousCounter++;
                }

                if(directionChange != null)
                {
                    ObjectMover objectMover = new ObjectMover(this.moveableObject);
                    // Moves at two thirds of the player's default speed. If the default were 6,
                    // this would give 4.
                    double velocity = ObjectMover.DEFAULT_PLAYER_VELOCITY / 1.5;
                    double acceleration = ObjectMover.DEFAULT_PLAYER_ACCELERATION;
                    objectMover.Move(
                        (Direction)directionChange,
                        velocity,
                        acceleration
                    );
                }

                this.lastDirection = directionChange;
                this.lastDirectionChange = gameTime.TotalGameTime;
            }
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
