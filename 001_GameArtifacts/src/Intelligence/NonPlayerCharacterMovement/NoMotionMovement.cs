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
                if (character.CharacterSet.CurrentFrame != CharacterSet.Frame.UpFacing)
                {
                    character.CharacterSet.CurrentFrame = CharacterSet.Frame.UpFacing;
                }
            }
            else if (direction == Direction.Down)
            {
                if (character.CharacterSet.CurrentFrame != CharacterSet.Frame.DownFacing)
                {
                    character.CharacterSet.CurrentFrame = CharacterSet.Frame.DownFacing;
                }
            }
            else if (direction == Direction.Left)
            {
                if (character.CharacterSet.CurrentFrame != CharacterSet.Frame.LeftFacing)
                {
                    character.CharacterSet.CurrentFrame = CharacterSet.Frame.LeftFacing;
                }
            }
            else if (direction == Direction.Right)
            {
                if (character.CharacterSet.CurrentFrame != CharacterSet.Frame.RightFacing)
                {
                    character.CharacterSet.CurrentFrame = CharacterSet.Frame.RightFacing;
                }
            }
        }
        public void PostMovementAct(GameTime gameTime)
        {

        }

        public enum Direction { Up, Down, Left, Right }

    }
}
