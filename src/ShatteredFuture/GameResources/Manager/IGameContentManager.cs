/*
 * Gives one place to reach each kind of loaded game content, so callers look repositories up here
 * instead of building them.
 */
using ActionGame.GameResources.Models;
using ActionGame.GameResources.Repository;

namespace ActionGame.GameResources.Manager
{
    /// <summary>
    /// Each property is read-only to callers, so only an implementation decides which repository
    /// backs each content type.
    /// </summary>
    public interface IGameContentManager
    {
        IGameContentRepository<TileSet> TileSetRepository { get; }
        IGameContentRepository<CharacterSet> CharacterSetRepository { get; }
        IGameContentRepository<WorldMap> WorldMapRepository { get; }
        IGameContentRepository<PlayerDefinition> PlayerDefinitionRepository { get; }
        IGameContentRepository<ItemDefinition> ItemDefinitionRepository { get; }
        IGameContentRepository<EnemyDefinition> EnemyDefinitionRepository { get; }
    }
}
