using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Models.Characters
{
    /// <summary>
    /// Interface for an object that can fight. (Player and enemy)
    /// </summary>
    public interface IBattleObject : ICharacter, IMoveableObject
    {
        /// <summary>
        /// Character Statistics.
        /// </summary>
        CharacterStats CharacterStats { get; set; }

        /// <summary>
        /// Gets the collision area for damage.
        /// </summary>
        /// <returns>Rectangle that represents collision area for damage.</returns>
        Rectangle GetDamageCollisionArea();
    }
}
