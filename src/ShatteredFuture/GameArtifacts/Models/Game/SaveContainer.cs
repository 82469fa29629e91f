/*
 * Bundles the flag store, the player's world position, stats and an inventory snapshot into one
 * object.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameResources.Models;

namespace ActionGame.GameArtifacts.Models.Game
{
    class SaveContainer
    {
        public VariableState VariableState { get; set; }
        public WorldPosition WorldPosition { get; set; }
        public CharacterStats CharacterStats { get; set; }
        public SaveInventoryContainer Inventory { get; set; }
    }
}
