/*
 * Builds a fresh GameData for a new game. It wires in both content managers, then creates the
 * GameState and a Player from player definition key 0 and character set key 0. It gives the player
 * a starting item and, by default, activates the world map cell the player starts in. The player's
 * position and stats must be set before that activation, because the cell is looked up from the
 * player's WorldPosition.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.Items;
using ActionGame.GameArtifacts.Operators;
using ActionGame.GameResources.Manager;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;


namespace ActionGame.GameArtifacts.Factories
{
    /// <summary>
    /// Creates a game data.
    /// </summary>
    public class GameDataFactory
    {
        /// <summary>
        /// Game content manager.
        /// </summary>
        IGameContentManager gameContentManager;

        /// <summary>
        /// Raw content manager.
        /// </summary>
        IRawContentManager rawContentManager;

        /// <summary>
        /// Creates a game data.
        /// </summary>
        /// <param name="gameContentManager">Game content manager.</param>
        /// <param name="rawContentManager">Raw content manager.</param>
        public GameDataFactory(IGameContentManager gameContentManager, IRawContentManager rawContentManager)
        {
            this.gameContentManager = gameContentManager;
            this.rawContentManager = rawContentManager;
        }

        /// <summary>
        /// Creates a new game data.
        /// </summary>
        /// <param name="loadFirstCell">Tells whether the first world map cell is loaded after creating.</param>
        /// <returns>A new Game Data object.</returns>
        public GameData CreateNewGame(bool loadFirstCell = true)
        {
            GameData result = new GameData();
            result.WorldMaps = this.gameContentManager.WorldMapRepository;
            result.GameContentManager = this.gameContentManager;
            result.RawContentManager = this.rawContentManager;

            GameState gameState = new GameState();
            result.GameState = gameState;
            PlayerDefinition playerDefinition = this.gameContentManager.PlayerDefinitionRepository.GetContent(0);
            gameState.Player = new Player(result);
            gameState.Player.CharacterSet = this.gameContentManager.CharacterSetRepository.GetContent(0).Copy();
            // Start positions are converted from tiles to pixels. Y gets one extra tile height so
            // it marks the bottom edge of the start tile, so tile (3, 2) becomes (3·DRAW_WIDTH,
            // 3·DRAW_HEIGHT). PlayerFacer likewise treats PositionY as a bottom edge.
            gameState.Player.WorldPosition = new WorldPosition()
            {
                WorldMapKey = playerDefinition.StartPosition.WorldMapKey,
                WorldCellX = playerDefinition.StartPosition.WorldCellX,
                WorldCellY = playerDefinition.StartPosition.WorldCellY,
                PositionX = playerDefinition.StartPosition.PositionX * TileSet.DRAW_WIDTH,
                PositionY = playerDefinition.StartPosition.PositionY * TileSet.DRAW_HEIGHT + TileSet.DRAW_HEIGHT
            };
            gameState.Player.MovementPhysics = new MovementPhysics();
            // Health and MaximumHealth both take the definition's Health, so the player starts at
            // full health.
            gameState.Player.CharacterStats = new CharacterStats()
            {
                Health = playerDefinition.Health,
                MaximumHealth = playerDefinition.Health,
                Attack = playerDefinition.Attack,
                Defence = playerDefinition.Defence
            };

            Item itemReceived = null;
            itemReceived = new Item(this.gameContentManager.ItemDefinitionRepository.GetContent(2), rawContentManager);
            result.GameState.Player.Inventory.AddItem(itemReceived, null);

            // Passing false returns the data without activating any cell, leaving that step to the
            // caller.
            if(loadFirstCell)
            {
                //Loads this cell.
                WorldMapCellActivator worldMapCellActivator = new WorldMapCellActivator(result);
                // The same WorldPosition object both selects the cell and is passed to the
                // activator, so it must already hold the pixel coordinates set above.
                worldMapCellActivator.ActivateWorldMapCell(
                        result.GetWorldMapCell(
                            result.GameState.Player.WorldPosition
                        ),
                        result.GameState.Player.WorldPosition
                    );
            }

            return result;
        }
    }
}
