/*
 * Builds the six content repositories that the rest of the game reads tile sets, character sets,
 * world maps, player, item and enemy definitions from, each backed by its own CSV file name. Only
 * the tile set and character set repositories also get the raw content manager. The world map
 * repository gets this manager itself, so it reaches the other repositories through the interface
 * rather than holding them directly.
 */
using ActionGame.GameResources.Models;
using ActionGame.GameResources.Repository;
using ActionGame.RawResources.Manager;

namespace ActionGame.GameResources.Manager
{
    public class DefaultGameContentManager : IGameContentManager
    {
        public IGameContentRepository<TileSet> TileSetRepository { get; private set; }
        public IGameContentRepository<CharacterSet> CharacterSetRepository { get; private set; }
        public IGameContentRepository<WorldMap> WorldMapRepository { get; private set; }
        public IGameContentRepository<PlayerDefinition> PlayerDefinitionRepository { get; private set; }
        public IGameContentRepository<ItemDefinition> ItemDefinitionRepository { get; private set; }
        public IGameContentRepository<EnemyDefinition> EnemyDefinitionRepository { get; private set; }

        public DefaultGameContentManager(
            IRawContentManager rawContentManager)
        {
            TileSetRepository = new FileTileSetRepository(rawContentManager, "tilesets.csv");
            CharacterSetRepository = new FileCharacterSetRepository(rawContentManager, "charactersets.csv");
            PlayerDefinitionRepository = new FilePlayerDefinitionRepository("player.csv");
            ItemDefinitionRepository = new FileItemDefinitionRepository("items.csv");
            EnemyDefinitionRepository = new FileEnemyDefinitionRepository("enemies.csv");
            // Assigned last, so the other five properties are already set by the time the world
            // map repository receives this object; moving it earlier would let it see null for any
            // repository not yet assigned.
            WorldMapRepository = new FileWorldMapRepository(this, "worldmaps.csv");
        }
    }
}
