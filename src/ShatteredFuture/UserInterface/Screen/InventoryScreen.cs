/*
 * Shows the player's inventory as a two-column grid of item controls. Beside it are the HUD, a
 * minimap, the player's stats, and descriptions of the selected item and of Slot1 and Slot2.
 * ActivateScreen rebuilds every control from the current game state each time the screen is shown.
 * Update polls the keyboard to move the selection, swap the selected item into Slot1 or Slot2, or
 * leave the screen. selectedIndex indexes both inventoryItems and the inventory's InventorySlots
 * list, which are built in the same order and kept in step, and it is -1 when there are no slots.
 */
namespace ActionGame.UserInterface.Screen
{
    using System;
    using System.Collections.Generic;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    using ActionGame.GameArtifacts.Models.Items;
    using ActionGame.GameResources.Models;
    using ActionGame.UserInterface.Control;

    /// <summary>
    /// Inventory screen.
    /// </summary>
    public class InventoryScreen : Screen
    {
        /// <summary>
        /// The player hud.
        /// </summary>
        private PlayerHud playerHud;

        /// <summary>
        /// The selected item description label.
        /// </summary>
        private Label selectedItemDescriptionLabel;

        /// <summary>
        /// The slot 1 item description label.
        /// </summary>
        private Label slot1ItemDescriptionLabel;

        /// <summary>
        /// The slot 2 item description label.
        /// </summary>
        private Label slot2ItemDescriptionLabel;

        /// <summary>
        /// The player stats label.
        /// </summary>
        private Label playerStatsLabel;

        /// <summary>
        /// The mini map viewer.
        /// </summary>
        private MiniMapViewer miniMapViewer;

        /// <summary>
        /// The inventory items.
        /// </summary>
        private List<InventoryItem> inventoryItems;

        /// <summary>
        /// The screen controller.
        /// </summary>
        private IScreenController screenController;

        /// <summary>
        /// The selected index.
        /// </summary>
        private int selectedIndex;

        /// <summary>
        /// The inventory.
        /// </summary>
        private Inventory inventory;

        /// <summary>
        /// The last movement input.
        /// </summary>
        private TimeSpan lastMovementInput;

        /// <summary>
        /// The last action input.
        /// </summary>
        private TimeSpan lastActionInput;

        /// <summary>
        /// The last set input.
        /// </summary>
        private TimeSpan lastSetInput;

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryScreen"/> class.
        /// </summary>
        /// <param name="screenController">Screen controller.</param>
        public InventoryScreen(IScreenController screenController)
        {
            // The collection is created once; ActivateScreen clears and refills it rather than
            // replacing it, since Controls has no setter.
            this.Controls = new ControlCollection();
            this.inventoryItems = new List<InventoryItem>();
            this.screenController = screenController;
            this.inventory = null;
            // -1 means no selection until ActivateScreen picks one.
            this.selectedIndex = -1;
        }

        /// <summary>
        /// Gets the controls.
        /// </summary>
        /// <value>ControlCollection.</value>
        public override ControlCollection Controls { get; }

        /// <summary>
        /// Activates the screen.
        /// </summary>
        public override void ActivateScreen()
        {
            // Clearing both lists first stops repeated activations from stacking controls. The
            // item controls live in both inventoryItems and Controls; inventoryItems is the one
            // looked up by selectedIndex.
            this.Controls.Clear();
            this.inventoryItems.Clear();
            // The inventory is read from the game state on every activation, so a newly created or
            // loaded game is picked up.
            this.inventory = this.screenController.GameData.GameState.Player.Inventory;

            // The HUD spans the full game width at the top, one tile drawing height tall.
            this.playerHud = new PlayerHud(
                this.screenController.RawContentManager, 
                0, 
                0, 
                this.screenController.Resolution.GameWidth, 
                TileSet.DRAW_HEIGHT);
            this.playerHud.Player = this.screenController.GameData.GameState.Player;
            this.Controls.Add(this.playerHud);

            this.selectedItemDescriptionLabel = new Label()
            {
                Font = this.screenController.RawContentManager.FontRepository.GetContent("fonts\\Normal"),
                Location = new Rectangle(475, 60, 200, 75),
                CropTextToFitWidth = true,
                Text = string.Empty
            };
            this.Controls.Add(this.selectedItemDescriptionLabel);

            this.slot1ItemDescriptionLabel = new Label()
            {
                Font = this.screenController.RawContentManager.FontRepository.GetContent("fonts\\Normal"),
                Location = new Rectangle(475, 175, 200, 88),
                CropTextToFitWidth = true,
                Text = string.Empty
            };
            this.Controls.Add(this.slot1ItemDescriptionLabel);

            this.slot2ItemDescriptionLabel = new Label()
            {
                Font = this.screenController.RawContentManager.FontRepository.GetContent("fonts\\Normal"),
                Location = new Rectangle(475, 265, 200, 88),
                CropTextToFitWidth = true,
                Text = string.Empty
            };
            this.Controls.Add(this.slot2ItemDescriptionLabel);

            this.playerStatsLabel = new Label()
            {
                Font = this.screenController.RawContentManager.FontRepository.GetContent("fonts\\Normal"),
                Location = new Rectangle(320, 175, 110, 185),
                Text = string.Empty
            };
            this.Controls.Add(this.playerStatsLabel);

            this.miniMapViewer = new MiniMapViewer()
            {
                Location = new Rectangle(320, 56, 112, 75),
                BackgroundTexture = this.screenController.RawContentManager.TextureRepository.GetContent("textures\\ui\\mapViewer-bg"),
                ActiveCellTexture = this.screenController.RawContentManager.TextureRepository.GetContent("textures\\ui\\mapViewer-activeCell"),
                CellTexture = this.screenController.RawContentManager.TextureRepository.GetContent("textures\\ui\\mapViewer-cell"),
                WorldMap = this.screenController.GameData.WorldMaps.GetContent(
                    this.screenController.GameData.GameState.Player.WorldPosition.WorldMapKey),
                Player = this.screenController.GameData.GameState.Player,
            };
            this.Controls.Add(this.miniMapViewer);

            // Lays slots out in two columns, with rows 48 pixels apart. For example, slot 3 gets x
            // = 30 + 1*150 = 180 and y = 64 + 1*48 = 112. Because the grid is two wide, Up and
            // Down in Update move by 2.
            for (var i = 0; i < this.inventory.InventorySlots.Count; i++)
            {
                var inventorySlot = this.inventory.InventorySlots[i];
                var x = 30 + ((i % 2) * 150);
                var y = 64 + ((i / 2) * 48);

                var inventoryItem = new InventoryItem(this.screenController.RawContentManager, x, y)
                {
                    InventorySlot = inventorySlot
                };

                this.inventoryItems.Add(inventoryItem);
                this.Controls.Add(inventoryItem);
            }

            // The first item is highlighted when any slot exists. Otherwise selectedIndex stays
            // -1, which SetSlot1 and SetSlot2 treat as nothing to act on.
            if (this.inventory.InventorySlots.Count == 0)
            {
                this.selectedIndex = -1;
            }
            else
            {
                this.selectedIndex = 0;
                this.inventoryItems[this.selectedIndex].IsSelected = true;
            }

            // Labels are filled only after selectedIndex is set, since UpdateItemLabels reads it.
            this.UpdateItemLabels();
            this.UpdateCharacterStatsLabel();

            // All three timers are seeded from the controller's last recorded key press, so each
            // throttle in Update waits from that press. This keeps a key that is still held from
            // being handled again on arrival.
            this.lastMovementInput = this.screenController.LastKeyboardInputTime;
            this.lastActionInput = this.screenController.LastKeyboardInputTime;
            this.lastSetInput = this.screenController.LastKeyboardInputTime;
        }

        /// <summary>
        /// Draw the specified spriteBatch and gameTime.
        /// </summary>
        /// <param name="spriteBatch">Sprite batch.</param>
        /// <param name="gameTime">Game time.</param>
        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // The background is fetched from the repository each frame and stretched over the
            // whole game area. The controls are then drawn on top in collection order.
            var backgroundTexture = this.screenController.RawContentManager.TextureRepository.GetContent("textures\\ui\\inventory-background");

            spriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, this.screenController.Resolution.GameWidth, this.screenController.Resolution.GameHeight), Color.White);

            foreach (var control in this.Controls)
            {
                control.Draw(spriteBatch, gameTime);
            }
        }

        /// <summary>
        /// Update the specified gameTime.
        /// </summary>
        /// <param name="gameTime">Game time.</param>
        public override void Update(GameTime gameTime)
        {
            // Each input group has its own timer. Holding a key repeats movement every 0.12
            // seconds, and only the first held key in the if/else chain counts.
            if ((gameTime.TotalGameTime - this.lastMovementInput).TotalSeconds >= .12)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Up))
                {
                    // Offsets of -2 and 2 move one row in the two-column grid; -1 and 1 move one
                    // cell.
                    this.MoveSelectedItem(-2);
                    this.lastMovementInput = gameTime.TotalGameTime;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Down))
                {
                    this.MoveSelectedItem(2);
                    this.lastMovementInput = gameTime.TotalGameTime;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Left))
                {
                    this.MoveSelectedItem(-1);
                    this.lastMovementInput = gameTime.TotalGameTime;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Right))
                {
                    this.MoveSelectedItem(1);
                    this.lastMovementInput = gameTime.TotalGameTime;
                }
            }

            // Slot keys have their own timer, separate from movement, so a move and a swap can
            // happen in the same frame.
            if ((gameTime.TotalGameTime - this.lastSetInput).TotalSeconds >= .12)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.X))
                {
                    this.SetSlot1();
                    this.lastSetInput = gameTime.TotalGameTime;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.W))
                {
                    this.SetSlot2();
                    this.lastSetInput = gameTime.TotalGameTime;
                }
            }

            // Leaving the screen is throttled to once every 0.25 seconds.
            if ((gameTime.TotalGameTime - this.lastActionInput).TotalSeconds >= .25)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Enter))
                {
                    // The controller's key time is stamped before the screen changes, so the next
                    // screen's timers start from this press.
                    this.lastActionInput = gameTime.TotalGameTime;
                    this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;
                    this.screenController.ChangeScreen(ScreenType.Game);
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                {
                    // Escape opens the game menu, with the same stamping as Enter.
                    this.lastActionInput = gameTime.TotalGameTime;
                    this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;
                    this.screenController.ChangeScreen(ScreenType.GameMenu);
                }
            }

            // Controls are updated after input handling, so they see this frame's selection and
            // slot changes.
            foreach (var control in this.Controls)
            {
                control.Update(gameTime);
            }
        }

        /// <summary>
        /// Moves the selected item.
        /// </summary>
        /// <param name="indexOffset">Index offset.</param>
        private void MoveSelectedItem(int indexOffset)
        {
            // Wrapping adds or subtracts the slot count once. With 5 slots, moving -2 from index 0
            // gives -2 and then 3; moving 1 from index 4 gives 5 and then 0.
            var oldIndex = this.selectedIndex;

            this.selectedIndex += indexOffset;
            if (this.selectedIndex >= this.inventory.InventorySlots.Count)
            {
                this.selectedIndex = this.selectedIndex - this.inventory.InventorySlots.Count;
            }
            else if (this.selectedIndex < 0)
            {
                this.selectedIndex = this.inventory.InventorySlots.Count + this.selectedIndex;
            }

            // One wrap can still land out of range when the step exceeds the count. With 1 slot
            // and a step of 2, for example, the index goes to 2 and then 1. The old index is then
            // kept and nothing changes.
            if (this.selectedIndex >= this.inventory.InventorySlots.Count || this.selectedIndex < 0)
            {
                this.selectedIndex = oldIndex;
                return;
            }

            if (oldIndex < 0 || this.selectedIndex < 0)
            {
                return;
            }

            if (this.inventoryItems.Count == 0)
            {
                return;
            }

            // The old item is unhighlighted before the new one is highlighted. When a wrap lands
            // on the same index, as with 2 slots and a step of 2 (0, 2, then 0), the item stays
            // selected.
            this.inventoryItems[oldIndex].IsSelected = false;
            this.inventoryItems[this.selectedIndex].IsSelected = true;

            // Only the description labels change on a move; the stats label keeps the text set at
            // activation.
            this.UpdateItemLabels();
        }

        /// <summary>
        /// Updates the character stats label.
        /// </summary>
        private void UpdateCharacterStatsLabel()
        {
            // Builds a fixed block: each stat name on its own line, its value on the next, then a
            // blank line. Health is shown as current/maximum, for example 7/10 under HP:.
            string characterStats = string.Empty;
            var stats = this.screenController.GameData.GameState.Player.CharacterStats;

            characterStats += "HP:";
            characterStats += "\n";
            characterStats += stats.Health.ToString() + "/" + stats.MaximumHealth.ToString();
            characterStats += "\n";
            characterStats += "\n";
            characterStats += "Atk:";
            characterStats += "\n";
            characterStats += stats.Attack.ToString();
            characterStats += "\n";
            characterStats += "\n";
            characterStats += "Def:";
            characterStats += "\n";
            characterStats += stats.Defence.ToString();
            characterStats += "\n";

            this.playerStatsLabel.Text = characterStats;
        }

        /// <summary>
        /// Updates the item labels.
        /// </summary>
        private void UpdateItemLabels()
        {
            // The selected description is looked up through inventoryItems. A null slot or item
            // gives a null description through the null-conditional chain.
            if (this.selectedIndex >= 0 && this.selectedIndex < this.inventory.InventorySlots.Count)
            {
                this.selectedItemDescriptionLabel.Text = this.inventoryItems[this.selectedIndex].InventorySlot?.Item?.Description;
            }
            else
            {
                this.selectedItemDescriptionLabel.Text = string.Empty;
            }

            // Slot labels read the inventory from the game state. Each description is prefixed
            // with the key that sets that slot: X for Slot1, W for Slot2.
            var currentInventory = this.screenController.GameData.GameState.Player.Inventory;

            if (currentInventory.Slot1 != null)
            {
                this.slot1ItemDescriptionLabel.Text = "X:\n" + currentInventory.Slot1.Item.Description;
            }
            else
            {
                this.slot1ItemDescriptionLabel.Text = string.Empty;
            }

            if (currentInventory.Slot2 != null)
            {
                this.slot2ItemDescriptionLabel.Text = "W:\n" + currentInventory.Slot2.Item.Description;
            }
            else
            {
                this.slot2ItemDescriptionLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// Swaps the selected item into slot 1.
        /// </summary>
        private void SetSlot1()
        {
            InventorySlot slotToSet = null;
            InventorySlot oldSlot = null;

            // A negative index means there are no slots, so there is nothing to swap.
            if (this.selectedIndex < 0)
            {
                return;
            }

            // The selected grid slot swaps with Slot1. The previous Slot1 value, which may be
            // null, goes into the grid position, and the selected slot becomes Slot1.
            slotToSet = this.inventoryItems[this.selectedIndex].InventorySlot;

            oldSlot = this.screenController.GameData.GameState.Player.Inventory.Slot1;
            // The inventory list and the item control are both updated, so selectedIndex keeps
            // pointing at matching entries in each.
            this.screenController.GameData.GameState.Player.Inventory.InventorySlots[this.selectedIndex] = oldSlot;
            this.screenController.GameData.GameState.Player.Inventory.Slot1 = slotToSet;
            this.inventoryItems[this.selectedIndex].InventorySlot = oldSlot;

            // Pressing X twice swaps back: the second call moves the first call's Slot1 value back
            // into place, restoring the original arrangement.
            this.UpdateItemLabels();
        }

        /// <summary>
        /// Swaps the selected item into slot 2.
        /// </summary>
        private void SetSlot2()
        {
            InventorySlot slotToSet = null;
            InventorySlot oldSlot = null;

            // Mirrors SetSlot1 for Slot2, reached with the W key, with the same swap-back
            // behaviour on a repeated press.
            if (this.selectedIndex < 0)
            {
                return;
            }

            slotToSet = this.inventoryItems[this.selectedIndex].InventorySlot;

            oldSlot = this.screenController.GameData.GameState.Player.Inventory.Slot2;
            this.screenController.GameData.GameState.Player.Inventory.InventorySlots[this.selectedIndex] = oldSlot;
            this.screenController.GameData.GameState.Player.Inventory.Slot2 = slotToSet;
            this.inventoryItems[this.selectedIndex].InventorySlot = oldSlot;

            this.UpdateItemLabels();
        }
    }
}
