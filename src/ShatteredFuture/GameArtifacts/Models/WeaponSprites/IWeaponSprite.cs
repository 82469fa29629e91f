/*
 * Extends the moveable-object contract with a readable and writable expiry flag.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameResources.Models;

namespace ActionGame.GameArtifacts.Models.WeaponSprites
{
    public interface IWeaponSprite : IMoveableObject
    {
        bool IsExpired { get; set; }
    }
}
