/*
 * Plain settable data for the player's starting setup, with no behaviour of its own.
 */
namespace ActionGame.GameResources.Models
{
    public class PlayerDefinition
    {
        public int CharacterSetKey { get; set; }
        public WorldPosition StartPosition { get; set; }
        public int Health { get; set; }
        public int Attack { get; set; }
        public int Defence { get; set; }
    }
}
