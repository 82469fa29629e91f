/*
 * Writes the current game state to the application's isolated user store as one JSON
 * SaveContainer. It holds the player's stats, world position, variable state and inventory, in the
 * same shape and under the same file name that GameStateLoader reads back.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;

using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using Newtonsoft.Json;

namespace ActionGame.GameArtifacts.Operators
{
    public class GameStateSaver
    {
        GameState gameState;

        public GameStateSaver(GameState gameState)
        {
            this.gameState = gameState;
        }

        /// <summary>
        /// FileMode.Create replaces any earlier save rather than appending to it. If opening raises
        /// IsolatedStorageException, the method returns false and nothing is written.
        /// </summary>
        public bool Save()
        {
            using IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForApplication();
            IsolatedStorageFileStream fileStream = null;
            String filename = "actiongame.sav";
            
            try
            {
                fileStream = file.OpenFile(filename, FileMode.Create);
            }
            catch(IsolatedStorageException)
            {
                return false;
            }

            if (fileStream != null)
            {
                StreamWriter streamWriter = new StreamWriter(fileStream);

                // Only the inventory is converted, into its own SaveInventoryContainer; the other
                // three fields are handed to the serializer as they are.
                SaveContainer saveContainer = new SaveContainer()
                {
                    CharacterStats = gameState.Player.CharacterStats,
                    WorldPosition = gameState.Player.WorldPosition,
                    VariableState = gameState.VariableState,
                    Inventory = new SaveInventoryContainer(gameState.Player.Inventory),
                };

                string jsonString = JsonConvert.SerializeObject(saveContainer);
                streamWriter.Write(jsonString);

                streamWriter.Close();
                fileStream.Close();
            }
            return true;
        }
    }
}
