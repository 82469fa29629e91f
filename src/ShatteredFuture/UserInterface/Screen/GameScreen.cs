/*
 * Runs the main gameplay screen, which hosts one full-size GameViewer control and turns keyboard
 * input into game operations on the controller's shared game data. Each frame, Update first checks
 * whether the player's health has reached zero and, if so, switches to the game-over screen.
 * Otherwise Space advances an active plot or triggers characters activated by command. When no
 * plot is running, Escape opens the game menu, Enter opens the inventory, the arrow keys move the
 * player, and X or W use the items in the first two inventory slots. Each move is followed by
 * touch activation and a plot step, so walking can start a plot, which freezes movement until it
 * ends. Screen-changing keys share the controller's last-input time with other screens, while
 * movement and item use keep their own timers.
 */
using System;
using ActionGame.GameArtifacts.Operators;
using ActionGame.GameArtifacts.Operators.Items;
using ActionGame.UserInterface.Control;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ActionGame.UserInterface.Screen
{
    public class GameScreen : Screen
    {
        private IScreenController screenController;

        private GameViewer gameViewer;

        /// <summary>
        /// Game time of the last player step; zero until the first Update seeds it.
        /// </summary>
        private TimeSpan lastMoveInputTime;

        /// <summary>
        /// Game time of the last X/W item use, which is limited to one every 0.2 s.
        /// </summary>
        private TimeSpan lastActionInputTime;

        public override ControlCollection Controls { get; }

        public GameScreen(IScreenController screenController)
        {
            this.Controls = new ControlCollection();

            this.screenController = screenController;

            this.Init();
        }

        public override void ActivateScreen()
        {
            // The viewer takes the controller's game data each time the screen is activated, so
            // data loaded or replaced while another screen was showing is picked up here.
            this.gameViewer.GameData = this.screenController.GameData;
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            foreach (IControl control in this.Controls)
            {
                control.Draw(spriteBatch, gameTime);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // TimeSpan.Zero marks an unset timer. Seeding it with the current time makes the first
            // step and the first item use wait their interval from the first frame.
            if (this.lastMoveInputTime == TimeSpan.Zero)
            {
                this.lastMoveInputTime = gameTime.TotalGameTime;
            }

            if (this.lastActionInputTime == TimeSpan.Zero)
            {
                this.lastActionInputTime = gameTime.TotalGameTime;
            }

            // Checked before any input. The early return skips both input handling and control
            // updates for this frame.
            if (this.gameViewer.GameData.GameState.Player.CharacterStats.Health <= 0)
            {
                this.screenController.ChangeScreen(ScreenType.GameOver);
                return;
            }

            // Space takes priority: while it is held, none of the keys below are read. Its 0.25 s
            // throttle is measured against the shared time, which the menu screens also set, so a
            // Space that pressed a menu button isn't replayed here.
            if (Keyboard.GetState().IsKeyDown(Keys.Space))
            {
                if ((gameTime.TotalGameTime - this.screenController.LastKeyboardInputTime).TotalSeconds > 0.25)
                {
                    // During a plot, Space only steps the plot. Otherwise it first activates
                    // characters that respond to Command and then takes a plot step, which that
                    // activation may have started.
                    if (this.screenController.GameData.GameState.IsPlotActive())
                    {
                        this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;

                        PlotRunner plotRunner = new PlotRunner(this.screenController.GameData);
                        plotRunner.GoToNextItem();
                    }
                    else
                    {
                        this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;

                        new NonPlayerCharacterActivator(this.screenController.GameData).ActivateNonPlayerCharacter(GameResources.Models.NonPlayerCharacterDefinition.Activation.Command);

                        PlotRunner plotRunner = new PlotRunner(this.screenController.GameData);
                        plotRunner.GoToNextItem();
                    }
                }
            }
            else if (!this.screenController.GameData.GameState.IsPlotActive())
            {
                // Reached only when Space is up and no plot is active. Escape is tested before
                // Enter, and either one blocks movement and item use for this frame.
                if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                {
                    if ((gameTime.TotalGameTime - this.screenController.LastKeyboardInputTime).TotalSeconds > 0.25)
                    {
                        this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;
                        this.screenController.ChangeScreen(ScreenType.GameMenu);
                    }
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Enter))
                {
                    if ((gameTime.TotalGameTime - this.screenController.LastKeyboardInputTime).TotalSeconds > 0.25)
                    {
                        this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;
                        this.screenController.ChangeScreen(ScreenType.Inventory);
                    }
                }
                else
                {
                    // The 0.01 s gap is shorter than the spacing of 60 updates per second (about
                    // 0.0167 s), so at that rate the player can step every frame a direction key
                    // is held.
                    if ((gameTime.TotalGameTime - this.lastMoveInputTime).TotalSeconds > 0.01)
                    {
                        // Up beats Down and Left beats Right. A vertical and a horizontal key held
                        // together give two moves in one frame, each with its own touch activation
                        // and plot step.
                        if (Keyboard.GetState().IsKeyDown(Keys.Up))
                        {
                            new ObjectMover(this.screenController.GameData.GameState.Player).Move(ObjectMover.Direction.Up);
                            new NonPlayerCharacterActivator(this.screenController.GameData).ActivateNonPlayerCharacter(GameResources.Models.NonPlayerCharacterDefinition.Activation.Touch);
                            new PlotRunner(this.screenController.GameData).GoToNextItem();

                            this.lastMoveInputTime = gameTime.TotalGameTime;
                        }
                        else if (Keyboard.GetState().IsKeyDown(Keys.Down))
                        {
                            new ObjectMover(this.screenController.GameData.GameState.Player).Move(ObjectMover.Direction.Down);
                            new NonPlayerCharacterActivator(this.screenController.GameData).ActivateNonPlayerCharacter(GameResources.Models.NonPlayerCharacterDefinition.Activation.Touch);
                            new PlotRunner(this.screenController.GameData).GoToNextItem();

                            this.lastMoveInputTime = gameTime.TotalGameTime;
                        }

                        if (Keyboard.GetState().IsKeyDown(Keys.Left))
                        {
                            new ObjectMover(this.screenController.GameData.GameState.Player).Move(ObjectMover.Direction.Left);
                            new NonPlayerCharacterActivator(this.screenController.GameData).ActivateNonPlayerCharacter(GameResources.Models.NonPlayerCharacterDefinition.Activation.Touch);
                            new PlotRunner(this.screenController.GameData).GoToNextItem();

                            this.lastMoveInputTime = gameTime.TotalGameTime;
                        }
                        else if (Keyboard.GetState().IsKeyDown(Keys.Right))
                        {
                            new ObjectMover(this.screenController.GameData.GameState.Player).Move(ObjectMover.Direction.Right);
                            new NonPlayerCharacterActivator(this.screenController.GameData).ActivateNonPlayerCharacter(GameResources.Models.NonPlayerCharacterDefinition.Activation.Touch);
                            new PlotRunner(this.screenController.GameData).GoToNextItem();

                            this.lastMoveInputTime = gameTime.TotalGameTime;
                        }
                    }

                    // X and W are tested independently, so holding both uses both slots in one
                    // frame. Each key also sets the shared time, which holds off Space, Escape and
                    // Enter for 0.25 s even when its slot is empty.
                    if ((gameTime.TotalGameTime - this.lastActionInputTime).TotalSeconds > 0.2)
                    {
                        if (Keyboard.GetState().IsKeyDown(Keys.X))
                        {
                            this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;
                            this.lastActionInputTime = gameTime.TotalGameTime;

                            if (this.screenController.GameData?.GameState?.Player?.Inventory?.Slot1 is GameArtifacts.Models.Items.InventorySlot slot1)
                            {
                                // A null Quantity passes this check and stays null after the
                                // decrement through lifted nullable arithmetic, so such an item is
                                // never used up. A quantity of 3 becomes 2, and 0 blocks further
                                // use.
                                if (slot1.Item != null && (slot1.Quantity > 0 || slot1.Quantity == null))
                                {
                                    new InventoryItemUser(this.screenController.RawContentManager, this.screenController.GameData, this.screenController.GameData.GameState.Player).UseItem(slot1.Item);

                                    slot1.Quantity = slot1.Quantity - 1;
                                }
                            }
                        }

                        if (Keyboard.GetState().IsKeyDown(Keys.W))
                        {
                            this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;
                            this.lastActionInputTime = gameTime.TotalGameTime;

                            if (this.screenController.GameData?.GameState?.Player?.Inventory?.Slot2 is GameArtifacts.Models.Items.InventorySlot slot2)
                            {
                                // Same rule as slot 1: a null quantity means unlimited use, and
                                // zero blocks it.
                                if (slot2.Item != null && (slot2.Quantity > 0 || slot2.Quantity == null))
                                {
                                    new InventoryItemUser(this.screenController.RawContentManager, this.screenController.GameData, this.screenController.GameData.GameState.Player).UseItem(slot2.Item);

                                    slot2.Quantity = slot2.Quantity - 1;
                                }
                            }
                        }
                    }
                }
            }

            foreach (IControl control in this.Controls)
            {
                control.Update(gameTime);
            }
        }

        private void Init()
        {
            // The viewer spans the whole game resolution and is the only control, so the Draw and
            // update loops over Controls reach just this viewer.
            this.gameViewer = new GameViewer(this.screenController.Resolution, this.screenController.RawContentManager, this.screenController)
            {
                Location = new Rectangle(0, 0, this.screenController.Resolution.GameWidth, this.screenController.Resolution.GameHeight),
            };

            this.Controls.Add(this.gameViewer);
        }
    }
}
