/*
 * Plain holder of a character's current and maximum health, attack and defence values.
 */
namespace ActionGame.GameArtifacts.Models.Characters
{
    public class CharacterStats
    {
        public int Health { get; set; }
        public int MaximumHealth { get; set; }
        public int Attack { get; set; }
        public int Defence { get; set; }
    }
}
