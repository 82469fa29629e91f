using ActionGame.GameResources.Models;

namespace ActionGame.GameArtifacts.Models.Characters
{
    /// <summary>
    /// Interface for a character.
    /// </summary>
    public interface ICharacter : IMoveableObject
    {
        /// <summary>
        /// Character format.
        /// </summary>
        CharacterSet CharacterSet { get; set; }
    }
}
