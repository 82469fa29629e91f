/*
 * Makes a character move as the player's mirror image. At most once every 0.1 s it copies the
 * player's velocity and acceleration with both axes negated. For example, a player VelocityX of
 * 2.5 becomes -2.5. Between copies, the character's own physics runs on those values.
 * PostMovementAct does nothing.
 */
using System;
using ActionGame.GameArtifacts.Models.Characters;
using Microsoft.Xna.Framework;


namespace ActionGame.GameArtifacts.Intelligence.NonPlayerCharacterMovement
{
    public class MirrorPlayerMovement : INonPlayerCharacterMovement
    {
        private ICharacter moveableObject;
        private TimeSpan lastMovementUpdate;
        private Player player;

        public MirrorPlayerMovement(ICharacter moveableObject, Player player)
        {
            this.moveableObject = moveableObject;
            this.player = player;
        }

        public void Act(GameTime gameTime)
        {








            if ((gameTime.TotalGameTime - lastMovementUpdate).TotalSeconds > .1d)
            {

                // Acceleration and velocity are overwritten, not added to, so any motion the
                // character's physics built up since the last copy is discarded.
                moveableObject.MovementPhysics.AccelerationX = player.MovementPhysics.AccelerationX * -1;
                moveableObject.MovementPhysics.AccelerationY = player.MovementPhysics.AccelerationY * -1;


                moveableObject.MovementPhysics.VelocityX = player.MovementPhysics.VelocityX * -1;
                moveableObject.MovementPhysics.VelocityY = player.MovementPhysics.VelocityY * -1;






                lastMovementUpdate = gameTime.TotalGameTime;
            }
        }
        public void PostMovementAct(GameTime gameTime)
        {
        }

    }
}
