/*
 * Picks a character's sprite frame on each update from its movement. Standing still snaps to the
 * first frame of the current direction. A change of direction jumps to the first frame of the new
 * one. Moving on in the same direction steps through that direction's frames. Frames come in
 * groups of FRAMES_PER_DIRECTION, a direction is named by the first frame of its group, and the
 * larger velocity component picks the direction, with ties going horizontal.
 */
using System;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameResources.Models;

namespace ActionGame.GameArtifacts.Operators
{
    /// <summary>
    /// Walking animation: faces a character the way it moves and steps through that direction's four frames.
    /// </summary>
    public class CharacterSetAnimator
    {
        private const int FRAMES_PER_DIRECTION = 4;

        private ICharacter character;

        public CharacterSetAnimator(ICharacter character)
        {
            this.character = character;
        }

        public void Update()
        {
            MovementPhysics movementPhysics = character.MovementPhysics;
            CharacterSet characterSet = character.CharacterSet;
            int frame = (int)characterSet.CurrentFrame;
            // Rounds the frame down to its group's first frame; with four frames per group, frame
            // 6 gives facing 4.
            int facing = frame - frame % FRAMES_PER_DIRECTION;

            if (!movementPhysics.IsMoving())
            {
                characterSet.CurrentFrame = (CharacterSet.Frame)facing;
                return;
            }

            CharacterSet.Frame walking;
            if (Math.Abs(movementPhysics.VelocityX) >= Math.Abs(movementPhysics.VelocityY))
            {
                walking = movementPhysics.VelocityX > 0 ? CharacterSet.Frame.Right : CharacterSet.Frame.Left;
            }
            else
            {
                walking = movementPhysics.VelocityY > 0 ? CharacterSet.Frame.Down : CharacterSet.Frame.Up;
            }

            if ((int)walking != facing)
            {
                characterSet.CurrentFrame = walking;
            }
            else
            {
                // Steps within the group and wraps: from frame 6 this is 4 + 7 % 4 = 7, and from
                // frame 7 it is 4 + 8 % 4 = 4.
                characterSet.CurrentFrame = (CharacterSet.Frame)(facing + (frame + 1) % FRAMES_PER_DIRECTION);
            }
        }
    }
}
