/*
 * Keeps a stationary character's sprite showing one fixed facing. Act never touches movement
 * physics; it only forces the character set's current frame to the frame matching the direction
 * given at construction. PostMovementAct does nothing.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameResources.Models;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Intelligence.NonPlayerCharacterMovement
{
    public class NoMotionMovement : INonPlayerCharacterMovement
    {
        private Direction direction;

        private ICharacter character;

        public NoMotionMovement(Direction direction, ICharacter character)
        {
            this.direction = direction;
            this.character = character;
        }

        public void Act(GameTime gameTime)
        {

            if (direction == Direction.Up)
            {
                // The frame is written only when it differs, so an already correct frame is left
                // as it is on each call.
                if (character.CharacterSet.CurrentFrame != CharacterSet.Frame.Up)
                {
                    character.CharacterSet.CurrentFrame = CharacterSet.Frame.Up;
                }
            }
            else if (direction == Direction.Down)
            {
                if (character.CharacterSet.CurrentFrame != CharacterSet.Frame.Down)
                {
                    character.CharacterSet.CurrentFrame = CharacterSet.Frame.Down;
                }
            }
            else if (direction == Direction.Left)
            {
                if (character.CharacterSet.CurrentFrame != CharacterSet.Frame.Left)
                {
                    character.CharacterSet.CurrentFrame = CharacterSet.Frame.Left;
                }
            }
            else if (direction == Direction.Right)
            {
                if (character.CharacterSet.CurrentFrame != CharacterSet.Frame.Right)
                {
                    character.CharacterSet.CurrentFrame = CharacterSet.Frame.Right;
                }
            }
        }
        public void PostMovementAct(GameTime gameTime)
        {

        }

        /// <summary>
        /// This enum is separate from ObjectMover.Direction, so callers must map to it explicitly.
        /// </summary>
        public enum Direction { Up, Down, Left, Right }

    }
}
