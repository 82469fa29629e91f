/*
 * Restores a saved game from the application's isolated user store into the shared GameData. Load
 * reads the JSON save and overwrites the player's stats, world position and variable state. It
 * then rebuilds the inventory through LoadInventory and runs WorldMapCellActivator on the cell at
 * the restored position, so the active characters, doors and enemies match the loaded game. It
 * reads the same file name and SaveContainer shape that GameStateSaver writes.
 */
using System;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.Items;
using System.IO.IsolatedStorage;
using System.IO;
using Newtonsoft.Json;

namespace ActionGame.GameArtifacts.Operators
{
    public class GameStateLoader
    {
        GameData gameData;
        
        public GameStateLoader(GameData gameData)
        {
            this.gameData = gameData;
        }

        /// <summary>
        /// Returns false when opening the file raises IsolatedStorageException, and in that case
        /// the game state is left untouched. After applying a save it returns true.
        /// </summary>
        public bool Load()
        {
            using IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForApplication();
            IsolatedStorageFileStream fileStream = null;
            String filename = "actiongame.sav";
            
            try
            {
                fileStream = file.OpenFile(filename, FileMode.Open);
            }
            catch (IsolatedStorageException)
            {
                return false;
            }

            if (fileStream != null)
            {
                StreamReader streamReader = new StreamReader(fileStream);
                // The whole file is read as one string and deserialized in one step, so the file
                // must hold a single JSON SaveContainer.
                SaveContainer saveContainer = JsonConvert.DeserializeObject<SaveContainer>(streamReader.ReadToEnd());

                gameData.GameState.Player.CharacterStats = saveContainer.CharacterStats;
                gameData.GameState.Player.WorldPosition = saveContainer.WorldPosition;
                // Variable state is assigned before the cell is activated below, because the
                // non-player characters that appear depend on these variables.
                gameData.GameState.VariableState = saveContainer.VariableState;

                LoadInventory(saveContainer.Inventory);

                // The cell is looked up from the position just loaded, not from the one in effect
                // before loading.
                GameResources.Models.WorldMapCell worldMapCell = gameData.GetWorldMapCell(gameData.GameState.Player.WorldPosition);
                WorldMapCellActivator worldMapCellActivator = new WorldMapCellActivator(gameData);
                worldMapCellActivator.ActivateWorldMapCell(worldMapCell, gameData.GameState.Player.WorldPosition);

                streamReader.Close();
                fileStream.Close();
            }

            return true;
        }

        private void LoadInventory(SaveInventoryContainer saveInventory)
        {
            // The slots and list are emptied first, so the loaded items replace what the player
            // carried before instead of adding to it.
            Inventory playerInventory = gameData.GameState.Player.Inventory;
            playerInventory.Slot1 = null;
            playerInventory.Slot2 = null;
            playerInventory.InventorySlots.Clear();

            if (saveInventory.Slot1 != null)
            {
                Item item = new Item(
                    gameData.GameContentManager.ItemDefinitionRepository.GetContent(saveInventory.Slot1.ItemKey), 
                    gameData.RawContentManager);
                playerInventory.AddItem(item, saveInventory.Slot1.Quantity);
            }

            if (saveInventory.Slot2 != null)
            {
                Item item = new Item(
                    gameData.GameContentManager.ItemDefinitionRepository.GetContent(saveInventory.Slot2.ItemKey), 
                    gameData.RawContentManager);
                playerInventory.AddItem(item, saveInventory.Slot2.Quantity);
            }

            foreach (SaveInventorySlotContainer slot in saveInventory.InventorySlots)
            {
                Item item = new Item(
                    gameData.GameContentManager.ItemDefinitionRepository.GetContent(slot.ItemKey), 
                    gameData.RawContentManager);
                playerInventory.AddItem(item, slot.Quantity);
            }
        }
    }
}
