/*
 * Wanders an object in random bursts. At most once every 0.1 s it either rolls a new direction or
 * repeats the previous one. A roll can also pick "no direction", which leaves the object idle for
 * that whole burst. Each roll is followed by eleven repeats before the next roll. PostMovementAct
 * does nothing.
 */
using System;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Operators;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Intelligence.NonPlayerCharacterMovement
{
    public class FastRandomMotion : INonPlayerCharacterMovement
    {
        private IMoveableObject moveableObject;
        private ObjectMover.Direction? lastDirection;
        private TimeSpan lastDirectionChange;
        private int continuousCounter;

        public FastRandomMotion(IMoveableObject moveableObject)
        {
            this.moveableObject = moveableObject;
            // Starting above the threshold of 10 makes the very first timed tick roll a fresh
            // direction rather than repeat the null lastDirection.
            this.continuousCounter = 999;
            this.lastDirection = null;
        }

        public void Act(GameTime gameTime)
        {

            ObjectMover.Direction? direction = ObjectMover.Direction.Left;
            if ((gameTime.TotalGameTime - lastDirectionChange).TotalSeconds > .1d)
            {
                if (continuousCounter > 10)
                {
                    Random rnd = new Random();
                    int nextDirection = 0;
                    // Next(0, 6) returns 0 to 5. Values 0 to 3 pick a direction, while 4 and 5
                    // give null, so about one roll in three starts an idle burst.
                    nextDirection = rnd.Next(0, 6);
                    if (nextDirection == 0)
                    {
                        direction = ObjectMover.Direction.Down;
                    }
                    else if (nextDirection == 1)
                    {
                        direction = ObjectMover.Direction.Up;
                    }
                    else if (nextDirection == 2)
                    {
                        direction = ObjectMover.Direction.Right;
                    }
                    else if (nextDirection == 3)
                    {
                        direction = ObjectMover.Direction.Left;
                    }
                    else
                    {
                        direction = null;
                    }
                    continuousCounter = 0;
                }
                else
                {
                    // Trace: a roll resets the counter to 0, then repeats run while the counter is
                    // 0 through 10 and push it to 11, so the next tick rolls again. Each choice
                    // therefore lasts twelve timed ticks.
                    direction = lastDirection;
                    continuousCounter++;
                }


                // A null direction skips the move. It is still stored in lastDirection, so an idle
                // burst repeats as idle.
                if (direction != null)
                {
                    ObjectMover objectMover = new ObjectMover(moveableObject);
                    objectMover.Move(direction.Value);
                }

                lastDirection = direction;

                lastDirectionChange = gameTime.TotalGameTime;
            }





        }

        public void PostMovementAct(GameTime gameTime)
        {

        }
    }
}
