/*
 * Builds the live contents of a world map cell into GameState. ActivateWorldMapCell replaces the
 * active non-player characters, doors and enemies with fresh instances from the cell's
 * definitions, and empties the weapon, display and item sprite lists. ActivateNonPlayerCharacters
 * decides which characters are visible from the variable state.
 * ActivateNonPlayerCharactersForVariableSetTrue adds characters mid-cell when PlotRunner has just
 * set a variable true.
 */
using System;
using System.Linq;

using ActionGame.GameResources.Models;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.Maps;
using ActionGame.GameArtifacts.Models.Characters;

namespace ActionGame.GameArtifacts.Operators
{
    public class WorldMapCellActivator
    {
        GameData gameData;
        
        public WorldMapCellActivator(GameData gameData)
        {
            this.gameData = gameData;
        }

        public void ActivateWorldMapCell(WorldMapCell worldMapCell, WorldPosition cellPosition)
        {
            GameState gameState = this.gameData.GameState;
            this.ActivateNonPlayerCharacters(worldMapCell, cellPosition);

            // Doors
            gameState.ActiveDoors.Clear();
            foreach (DoorDefinition doorDefinition in worldMapCell.DoorDefinitions)
            {
                Door door = new Door(doorDefinition, this.gameData.GameContentManager);
                gameState.ActiveDoors.Add(door);
            }

            // Enemies
            gameState.ActiveEnemies.Clear();
            foreach (EnemyDefinitionPlacement enemyDefinitionPlacement in worldMapCell.EnemyDefinitionPlacements)
            {
                Enemy enemy = new Enemy(
                    this.gameData.GameContentManager.EnemyDefinitionRepository.GetContent(enemyDefinitionPlacement.Key), this.gameData.GameContentManager,
                    cellPosition, this.gameData);
                // Enemy positions come from tile coordinates, with Y shifted one tile further
                // down. For example, TileY = 2 gives PositionY = 3 * DRAW_HEIGHT, while TileX = 2
                // gives PositionX = 2 * DRAW_WIDTH.
                enemy.WorldPosition.PositionX = TileSet.DRAW_WIDTH * enemyDefinitionPlacement.TileX;
                enemy.WorldPosition.PositionY = TileSet.DRAW_HEIGHT * enemyDefinitionPlacement.TileY + TileSet.DRAW_HEIGHT;
                gameState.ActiveEnemies.Add(enemy);
            }

            // Displays
            gameState.ActiveWeaponSprites.Clear();
            gameState.ActiveDisplaySprites.Clear();
            gameState.ActiveItemSprites.Clear();
        }

        public void ActivateNonPlayerCharacters(WorldMapCell worldMapCell, WorldPosition cellPosition)
        {
            GameState gameState = this.gameData.GameState;

            // Clearing first means a repeat call rebuilds the list from the current variable state
            // instead of adding duplicates.
            gameState.ActiveNonPlayerCharacters.Clear();
            foreach (NonPlayerCharacterDefinition definition in worldMapCell.NonPlayerCharacterDefinitions)
            {
                bool show = false;
                // A definition whose condition variable equals the empty string is shown
                // regardless of the variable state. Any other definition is shown only while
                // VariableState reports its variable true.
                if (definition.ShowIfVariableTrue.Equals(""))
                {
                    show = true;
                }
                else
                {
                    if (gameData.GameState.VariableState.GetVariable(definition.ShowIfVariableTrue))
                    {
                        show = true;
                    }
                }

                if (show == true)
                {
                    NonPlayerCharacter npc = new NonPlayerCharacter(definition, gameData.GameContentManager, cellPosition, this.gameData);
                    gameState.ActiveNonPlayerCharacters.Add(npc);
                }
            }
        }

        public void ActivateNonPlayerCharactersForVariableSetTrue(string variable, WorldMapCell worldMapCell, WorldPosition cellPosition)
        {
            GameState gameState = this.gameData.GameState;
            // The check runs once before the loop. If any active character already depends on this
            // variable, nothing is added, so setting the same variable true twice does not
            // duplicate characters.
            bool alreadyShown = gameState.ActiveNonPlayerCharacters.Any(npc => variable.Equals(npc.ShowIfVariableTrue));

            foreach (NonPlayerCharacterDefinition definition in worldMapCell.NonPlayerCharacterDefinitions)
            {
                if (!alreadyShown && definition.ShowIfVariableTrue.Equals(variable))
                {
                    NonPlayerCharacter npc = new NonPlayerCharacter(definition, gameData.GameContentManager, cellPosition, this.gameData);
                    gameState.ActiveNonPlayerCharacters.Add(npc);
                }
            }
        }
    }
}
