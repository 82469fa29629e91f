/*
 * Turns a numeric movement key into a movement behaviour for one non-player character, returning
 * null for a key that matches no MovementTypes member. Some behaviours depend on shared game data.
 * The mirror movement receives the player object when it is created, while the teleport movement
 * keeps the whole GameData and reads the player anew on each Act.
 */
using ActionGame.GameArtifacts.Intelligence.NonPlayerCharacterMovement;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameResources.Models;
using static ActionGame.GameArtifacts.Operators.ObjectMover;

namespace ActionGame.GameArtifacts.Factories
{
    /// <summary>
    /// Movement Factory.
    /// </summary>
    public class MovementFactory
    {
        /// <summary>
        /// Needed only by the MirrorPlayer and Teleport cases, so GameState must already be set
        /// before those keys are requested.
        /// </summary>
        private GameData gameData;

        public MovementFactory(GameData gameData)
        {
            this.gameData = gameData;
        }

        /// <summary>
        /// Gets a movement.
        /// </summary>
        /// <param name="movementKey">The movement key.</param>
        /// <param name="character">The character to be moved.</param>
        /// <returns>A movement object.</returns>
        public INonPlayerCharacterMovement GetMovement(int movementKey, ICharacter character)
        {
            INonPlayerCharacterMovement nonPlayerCharacterMovement = null;
            // An else-if chain: the first matching key wins and later comparisons are skipped.
            if(movementKey == (int)MovementTypes.NoMotion_Up)
            {
                // The four NoMotion keys share one class and differ only in the facing passed,
                // which uses NoMotionMovement's own Direction type.
                nonPlayerCharacterMovement = new NoMotionMovement(NoMotionMovement.Direction.Up, character);
            } else if(movementKey == (int)MovementTypes.NoMotion_Down)
            {
                nonPlayerCharacterMovement = new NoMotionMovement(NoMotionMovement.Direction.Down, character);
            } else if (movementKey == (int)MovementTypes.NoMotion_Left)
            {
                nonPlayerCharacterMovement = new NoMotionMovement(NoMotionMovement.Direction.Left, character);
            } else if (movementKey == (int)MovementTypes.NoMotion_Right)
            {
                nonPlayerCharacterMovement = new NoMotionMovement(NoMotionMovement.Direction.Right, character);
            } else if (movementKey == (int)MovementTypes.SlowRandom)
            {
                nonPlayerCharacterMovement = new SlowRandomMotion(character);
            } else if (movementKey == (int)MovementTypes.FastRandom)
            {
                nonPlayerCharacterMovement = new FastRandomMotion(character);
            } else if (movementKey == (int)MovementTypes.BossStrafeFaceLeft)
            {
                // Here Direction is ObjectMover.Direction, brought in by the static using, not the
                // NoMotionMovement one.
                nonPlayerCharacterMovement = new BossStrafeMovement(character, Direction.Left);
            } else if (movementKey == (int)MovementTypes.BossStrafeFaceRight)
            {
                nonPlayerCharacterMovement = new BossStrafeMovement(character, Direction.Right);
            }
            else if (movementKey == (int)MovementTypes.MirrorPlayer)
            {
                // The Player reference is read now, so if GameState.Player is later replaced, this
                // movement still follows the old object.
                nonPlayerCharacterMovement = new MirrorPlayerMovement(character, this.gameData.GameState.Player);
            } else if (movementKey == (int)MovementTypes.Teleport)
            {
                nonPlayerCharacterMovement = new TeleportMovement(character, this.gameData);
            }

            return nonPlayerCharacterMovement;
        }
    }
}
