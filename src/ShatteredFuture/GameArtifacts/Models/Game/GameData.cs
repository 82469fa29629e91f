/*
 * Runs one frame of world simulation and turns world positions into map cells. Update always
 * advances the player. While no plot is active it also drops NPCs and enemies whose hide flag is
 * set, updates the rest and handles enemy deaths. It then prunes expired weapon, display and item
 * sprites and animates the tiles of the player's cell. GameState, WorldMaps and both content
 * managers are set from outside and are dereferenced here, so they must be assigned before Update
 * runs.
 */
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.WeaponSprites;
using ActionGame.GameArtifacts.Operators.Items;
using ActionGame.GameResources.Manager;
using ActionGame.GameResources.Models;
using ActionGame.GameResources.Repository;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;

namespace ActionGame.GameArtifacts.Models.Game
{
    public class GameData
    {
        public IGameContentRepository<WorldMap> WorldMaps { get; set; }

        public GameState GameState { get; set; }

        public IGameContentManager GameContentManager { get; set; }
        public IRawContentManager RawContentManager { get; set; }

        public void Update(GameTime gameTime)
        {
            // Update the player
            this.GameState.Player.Update(gameTime);

            // While an NPC or plot item is activated, everything but the player is frozen: no
            // sprite expires and no tile animates.
            if (!this.GameState.IsPlotActive())
            {
                // Update any NPCs
                for (int i = 0; i < this.GameState.ActiveNonPlayerCharacters.Count; i++)
                {
                    NonPlayerCharacter npc = this.GameState.ActiveNonPlayerCharacters[i];
                    // Hiding is checked before updating. An NPC whose named flag is true is
                    // dropped from the active list, and nothing here puts it back if the flag
                    // later turns false.
                    if (npc.HideIfVariableTrue != null && npc.HideIfVariableTrue.Equals("") == false)
                    {
                        bool isVariableTrue = this.GameState.VariableState.GetVariable(npc.HideIfVariableTrue);
                        if (isVariableTrue)
                        {
                            this.GameState.ActiveNonPlayerCharacters.Remove(npc);
                            // Removing shifts later entries down one place, so stepping i back
                            // keeps the next NPC from being skipped. With [A, B, C] and A removed
                            // at i = 0, i becomes -1, the loop raises it to 0, and B is checked.
                            i--;
                        }
                    }
                }

                // Cleaned up non-displayable NPCs. Display displayable ones.
                foreach (NonPlayerCharacter npc in this.GameState.ActiveNonPlayerCharacters)
                {
                    npc.Update(gameTime);
                }

                // Update any enemies
                for (int i = 0; i < this.GameState.ActiveEnemies.Count; i++)
                {
                    Enemy enemy = this.GameState.ActiveEnemies[i];
                    if (enemy.HideIfVariableTrue != null && enemy.HideIfVariableTrue.Equals("") == false)
                    {
                        bool isVariableTrue = this.GameState.VariableState.GetVariable(enemy.HideIfVariableTrue);
                        if (isVariableTrue)
                        {
                            this.GameState.ActiveEnemies.Remove(enemy);
                            i--;
                            // A hidden enemy is not updated, so it cannot die this frame.
                            continue;
                        }
                    }
                    enemy.Update(gameTime);

                    // Death is checked right after the enemy's own update. Weapon sprites update
                    // later in this pass, so damage they deal this frame is only seen on the next
                    // frame.
                    if (enemy.CharacterStats.Health <= 0)
                    {
                        this.GameState.ActiveEnemies.Remove(enemy);
                        i--;

                        // Put in all the stuff for enemy death
                        DeathBringer deathBringer = new DeathBringer(this.GameContentManager, this.RawContentManager, this);
                        deathBringer.Do(enemy);

                        // Check if there's a variable to set true
                        if (enemy.VariableToSetTrueUponDeath != null && enemy.VariableToSetTrueUponDeath.Equals("") == false)
                        {
                            // Other objects can react to this kill: an NPC whose
                            // HideIfVariableTrue names the same variable is removed on the next
                            // unpaused frame.
                            this.GameState.VariableState.SetVariable(enemy.VariableToSetTrueUponDeath, true);
                        }
                    }
                }

                // Update any weapon sprites
                for (int i = 0; i < this.GameState.ActiveWeaponSprites.Count; i++)
                {
                    IWeaponSprite ws = this.GameState.ActiveWeaponSprites[i];
                    ws.Update(gameTime);
                    // Sprites set IsExpired inside their own Update, so an expired sprite is
                    // removed in the same pass and never updated again from this list.
                    if (ws.IsExpired)
                    {
                        this.GameState.ActiveWeaponSprites.Remove(ws);
                        ws = null;
                        i--;
                    }
                }

                // Update any display sprites
                for (int i = 0; i < this.GameState.ActiveDisplaySprites.Count; i++)
                {
                    IWeaponSprite ds = this.GameState.ActiveDisplaySprites[i];
                    ds.Update(gameTime);
                    if (ds.IsExpired)
                    {
                        this.GameState.ActiveDisplaySprites.Remove(ds);
                        ds = null;
                        i--;
                    }
                }

                // Update any item sprite
                for (int i = 0; i < this.GameState.ActiveItemSprites.Count; i++)
                {
                    // Picking up an item happens inside its Update, so expiry is checked
                    // afterwards.
                    var item = this.GameState.ActiveItemSprites[i];
                    item.Update(gameTime);
                    // Remove if expired
                    if (item.IsExpired)
                    {
                        this.GameState.ActiveItemSprites.Remove(item);
                        item = null;
                        i--;
                    }
                }

                // Update the tiles
                WorldMapCell wmc = this.GetWorldMapCell(this.GameState.Player.WorldPosition);
                wmc.UpdateTiles(gameTime);
            }
        }

        /// <summary>
        /// Returns the cell at the position's map key and cell X/Y, or null when the map or either
        /// coordinate is absent.
        /// </summary>
        public WorldMapCell GetWorldMapCell(WorldPosition position)
        {
            WorldMapCell cell = null;

            if (this.DoesWorldMapCellExist(position))
            {
                cell = this.WorldMaps.GetContent(position.WorldMapKey).Cells[position.WorldCellX][position.WorldCellY];
            }

            return cell;
        }

        public bool DoesWorldMapCellExist(WorldPosition position)
        {
            // Cells is indexed first by cell X, then by cell Y, so both levels are tested in that
            // order, and the checks stop at the first failure.
            if (this.WorldMaps.GetContent(position.WorldMapKey) != null
                && this.WorldMaps.GetContent(position.WorldMapKey).Cells.ContainsKey(position.WorldCellX)
                && this.WorldMaps.GetContent(position.WorldMapKey).Cells[position.WorldCellX].ContainsKey(position.WorldCellY)
            ) {
                return true;
            }
            return false;
        }
    }
}
