/*
 * Steps the activated non-player character's plot forward. GoToNextItem walks from the current
 * plot item to the next Text item, carrying out every other item it passes: setting variables,
 * giving items, healing, changing stats and refilling items. It stops on the Text item so it can
 * be shown. Reaching the end of the plot clears both the activated character and the plot item,
 * which ends the exchange. It relies on NonPlayerCharacterActivator having set the character with
 * no current item.
 */
using System;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Items;
using ActionGame.GameResources.Manager;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;

namespace ActionGame.GameArtifacts.Operators
{
    public class PlotRunner
    {
        GameData gameData;

        public PlotRunner(GameData gameData)
        {
            this.gameData = gameData;
        }

        public void GoToNextItem()
        {
            GameState gameState = gameData.GameState;
            IGameContentManager contentManager = gameData.GameContentManager;
            IRawContentManager rawContentManager = gameData.RawContentManager;

            if (gameState.ActivatedNonPlayerCharacter != null)
            {
                NonPlayerCharacter npc = gameState.ActivatedNonPlayerCharacter;
                // When the current item is null or not in the plot, IndexOf gives -1, and the
                // loop's first step lands on index 0.
                int i = npc.Plot.IndexOf(gameState.ActivatedPlotItem);
                Boolean iterate = true;

                // Example: for a plot [Text A, GiveItem, Heal, Text B] with A current, one call
                // gives the item, heals and stops on B. The next call reaches i == Count and
                // clears the activation. Item types that match no branch leave iterate true and
                // are passed over.
                while (iterate)
                {
                    i++;
                    
                    if (i == npc.Plot.Count)
                    {
                        gameState.ActivatedNonPlayerCharacter = null;
                        gameState.ActivatedPlotItem = null;
                        return;
                    }

                    gameState.ActivatedPlotItem = npc.Plot[i];

                    if (gameState.ActivatedPlotItem.Type == PlotItem.Types.Text)
                    {
                        iterate = false;
                    }
                    else if (gameState.ActivatedPlotItem.Type == PlotItem.Types.VariableSet)
                    {
                        // Only a true value reveals hidden characters; setting a variable false
                        // does not remove characters already shown.
                        gameState.VariableState.SetVariable(gameState.ActivatedPlotItem.VariableName, (bool) gameState.ActivatedPlotItem.VariableValue);
                        if(gameState.ActivatedPlotItem.VariableValue == true)
                        {
                            WorldPosition worldPosition = gameData.GameState.Player.WorldPosition;
                            // The cell is the one the player currently stands in, so only
                            // characters of that cell are added.
                            WorldMapCell worldMapCell = gameData.GetWorldMapCell(worldPosition);

                            WorldMapCellActivator worldMapCellActivator = new WorldMapCellActivator(gameData);
                            worldMapCellActivator.ActivateNonPlayerCharactersForVariableSetTrue(gameState.ActivatedPlotItem.VariableName, worldMapCell, worldPosition);
                        }
                        iterate = true;
                    }
                    else if (gameState.ActivatedPlotItem.Type == PlotItem.Types.GiveItem)
                    {
                        Item item = new Item(contentManager.ItemDefinitionRepository.GetContent(gameState.ActivatedPlotItem.ItemKey.Value),
                            rawContentManager);
                        // Quantity is passed on as stored, null included.
                        int? quantity = gameState.ActivatedPlotItem.Quantity;
                        gameState.Player.Inventory.AddItem(item, quantity);
                        iterate = true;
                    }
                    else if (gameState.ActivatedPlotItem.Type == PlotItem.Types.Heal)
                    {
                        // Heal sets health to its maximum outright rather than adding to it.
                        gameState.Player.CharacterStats.Health = gameState.Player.CharacterStats.MaximumHealth;
                        iterate = true;
                    }
                    else if (gameState.ActivatedPlotItem.Type == PlotItem.Types.ChangeStats)
                    {
                        if (gameState.ActivatedPlotItem.Health != null)
                        {
                            // A Health change moves maximum and current health by the same amount,
                            // so a negative value lowers both.
                            gameState.Player.CharacterStats.MaximumHealth += (int)gameState.ActivatedPlotItem.Health;
                            gameState.Player.CharacterStats.Health += (int)gameState.ActivatedPlotItem.Health;
                        }

                        if (gameState.ActivatedPlotItem.Attack != null)
                        {
                            gameState.Player.CharacterStats.Attack += (int)gameState.ActivatedPlotItem.Attack;
                        }

                        if (gameState.ActivatedPlotItem.Defence != null)
                        {
                            gameState.Player.CharacterStats.Defence += (int)gameState.ActivatedPlotItem.Defence;
                        }
                        iterate = true;
                    }
                    else if (gameState.ActivatedPlotItem.Type == PlotItem.Types.FillItems)
                    {
                        gameState.Player.Inventory.FillAllItems();
                        iterate = true;
                    }
                }
            }
        }
    }
}
