/*
 * Holds an object's velocity and acceleration on both axes. IsMoving reports true when either
 * velocity's magnitude is strictly above 0.7. For example, VelocityX 0.7 gives false, while
 * VelocityY -0.8 gives true.
 */
using System;

namespace ActionGame.GameArtifacts.Models.Characters
{
    public class MovementPhysics
    {
        public double VelocityX { get; set; }
        public double VelocityY { get; set; }
        public double AccelerationX { get; set; }
        public double AccelerationY { get; set; }

        public bool IsMoving()
        {
            double minimumValueForMoving = .7;


            bool result = false;
            if (Math.Abs(VelocityX) > minimumValueForMoving)
            {
                result = true;
            }
            if (Math.Abs(VelocityY) > minimumValueForMoving)
            {
                result = true;
            }
            return result;
        }
    }

}
