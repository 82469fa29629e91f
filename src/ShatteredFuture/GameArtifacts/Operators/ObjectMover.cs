/*
 * Starts a moveable object moving along one axis by writing a velocity and an opposing
 * acceleration into its MovementPhysics. The one-argument Move uses the player defaults of 4.5 and
 * 0.5.
 */
using ActionGame.GameArtifacts.Models.Characters;

namespace ActionGame.GameArtifacts.Operators
{
    public class ObjectMover
    {
        public readonly static double DEFAULT_PLAYER_VELOCITY = 4.5d;
        public readonly static double DEFAULT_PLAYER_ACCELERATION = 0.5d;

        public enum Direction
        {
            Up = 0x00,
            Down = 0x01,
            Left = 0x02,
            Right = 0x03,
        }

        private IMoveableObject moveableObject;

        public ObjectMover(IMoveableObject moveableObject)
        {
            this.moveableObject = moveableObject;
        }

        public void Move(ObjectMover.Direction direction)
        {
            Move(direction, ObjectMover.DEFAULT_PLAYER_VELOCITY, ObjectMover.DEFAULT_PLAYER_ACCELERATION);
        }

        /// <summary>
        /// Only the axis of the given direction is written, so a Left after an Up leaves the
        /// vertical velocity as it was. Example: Down with the defaults sets VelocityY = 4.5 and
        /// AccelerationY = -0.5. When both arguments are positive, the acceleration points against
        /// the velocity. A direction outside the four values changes nothing.
        /// </summary>
        public void Move(ObjectMover.Direction direction, double velocity, double acceleration)
        {
            if (direction == ObjectMover.Direction.Down)
            {
                this.moveableObject.MovementPhysics.VelocityY = velocity;
                this.moveableObject.MovementPhysics.AccelerationY = -acceleration;
            }
            else if (direction == ObjectMover.Direction.Up)
            {
                this.moveableObject.MovementPhysics.VelocityY = -velocity;
                this.moveableObject.MovementPhysics.AccelerationY = acceleration;
            }
            else if (direction == ObjectMover.Direction.Left)
            {
                this.moveableObject.MovementPhysics.VelocityX = -velocity;
                this.moveableObject.MovementPhysics.AccelerationX = acceleration;
            }
            else if (direction == ObjectMover.Direction.Right)
            {
                this.moveableObject.MovementPhysics.VelocityX = velocity;
                this.moveableObject.MovementPhysics.AccelerationX = -acceleration;
            }
        }
    }
}
