/*
 * Runs the pause menu shown during a game. It builds a background panel and four stacked buttons
 * (Resume, Save, Main Menu and Exit), moves the selection with Up/Down and presses the selected
 * button with Space, while Escape acts as Resume. Each button's OnClick is wired to a private
 * handler. Those handlers ask the screen controller to switch screens or end the program, or they
 * write the current game state and show the outcome as a label. Key handling is throttled by two
 * timestamps, one for selection movement and one for actions, and both are seeded from the
 * controller's shared last-input time when the screen is activated.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ActionGame.RawResources.Manager;
using ActionGame.UserInterface.Control;
using ActionGame.GameArtifacts.Operators;

namespace ActionGame.UserInterface.Screen
{
    public class GameMenuScreen : Screen
    {
        private IScreenController screenController;

        /// <summary>
        /// Outcome message from the most recent Save press, or null until one happens; Draw paints
        /// it only when set. No method here clears it, so it stays on this screen instance after a
        /// save.
        /// </summary>
        private Label saveResult;

        /// <summary>
        /// Game time of the last Up/Down step. Update allows another step only 0.12 s or more after
        /// it.
        /// </summary>
        private System.TimeSpan lastMovementInput;

        /// <summary>
        /// Game time of the last Space/Escape action. It is kept apart from the movement timer, so
        /// navigating doesn't delay a press and a press doesn't delay navigating.
        /// </summary>
        private System.TimeSpan lastActionInput;

        public override ControlCollection Controls { get; }

        public GameMenuScreen(IScreenController screenController)
        {
            this.Controls = new ControlCollection();

            this.screenController = screenController;
            this.saveResult = null;

            this.Init();
        }

        public override void ActivateScreen()
        {
            // Seeding both timers from the shared time means a key recorded there less than 0.12 s
            // ago is still held back here. An example is the Escape that GameScreen records just
            // before switching to this menu, so a held Escape cannot resume within the first 0.12
            // s.
            this.lastMovementInput = this.screenController.LastKeyboardInputTime;
            this.lastActionInput = this.screenController.LastKeyboardInputTime;
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            foreach (IControl control in this.Controls)
            {
                control.Draw(spriteBatch, gameTime);
            }

            // Drawn after the controls so the message sits on top of the background panel.
            if (this.saveResult != null)
            {
                this.saveResult.Draw(spriteBatch, gameTime);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Example: with the last step at 10.00 s, Up held at 10.05 s is ignored and at 10.12 s
            // moves the selection, so holding the key steps about eight times a second.
            if ((gameTime.TotalGameTime - this.lastMovementInput).TotalSeconds >= 0.12)
            {
                // Up is tested first, so holding Up and Down together only moves up.
                if (Keyboard.GetState().IsKeyDown(Keys.Up))
                {
                    this.Controls.SelectPrev();

                    this.lastMovementInput = gameTime.TotalGameTime;
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Down))
                {
                    this.Controls.SelectNext();

                    this.lastMovementInput = gameTime.TotalGameTime;
                }
            }

            if ((gameTime.TotalGameTime - this.lastActionInput).TotalSeconds >= 0.12)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Space))
                {
                    // -1 means nothing is selected; in that case Space does nothing and no timer
                    // is touched.
                    if (this.Controls.IndexOfSelected() != -1)
                    {
                        // Setting the shared time means GameScreen, which waits 0.25 s past it
                        // before reading Space or Escape, won't act on this same key once the menu
                        // gives way to the game.
                        this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;
                        this.lastActionInput = gameTime.TotalGameTime;

                        this.Controls[this.Controls.IndexOfSelected()].Press(gameTime);
                    }
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                {
                    // Escape skips the selection and resumes directly. Recording the time keeps
                    // GameScreen from taking the same held Escape as a request to reopen this
                    // menu.
                    this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;
                    this.lastActionInput = gameTime.TotalGameTime;

                    this.ResumeGame(null, null);
                }
            }

            // Controls are updated every frame, after the input handling, whether or not a key was
            // handled.
            foreach (IControl control in this.Controls)
            {
                control.Update(gameTime);
            }
        }

        private void Init()
        {
            IRawContentManager contentManager = this.screenController.RawContentManager;

            // All buttons share one size and are centred horizontally, each ButtonYGap below the
            // previous, giving tops at 92, 140, 188 and 236. For an 800-wide game the left edge is
            // (800 - 220) / 2 = 290.
            const int ButtonWidth = 220;
            const int ButtonHeight = 32;
            const int ButtonStartPosY = 92;
            const int ButtonYGap = 48;
            // Read once at construction; the layout keeps these values for the life of the screen.
            int WindowWidth = this.screenController.Resolution.GameWidth;
            int WindowHeight = this.screenController.Resolution.GameHeight;

            Control.Panel background = new Control.Panel
                                 {
                                     Location = new Rectangle(0, 0, WindowWidth, WindowHeight),
                                     Texture = contentManager.TextureRepository.GetContent("textures\\ui\\gamemenu-bg"),
                                 };

            // Only Resume starts with IsSelected set, so it is the button Space presses until
            // Up/Down moves the selection.
            Control.Button resumeButton = new Control.Button
                                         {
                                             Text = "Resume",
                                             Location = new Rectangle((WindowWidth - ButtonWidth) / 2, ButtonStartPosY, ButtonWidth, ButtonHeight),
                                             TextureNormal = contentManager.TextureRepository.GetContent("textures\\ui\\button"),
                                             TextureSelected = contentManager.TextureRepository.GetContent("textures\\ui\\button-select"),
                                             TexturePressed = contentManager.TextureRepository.GetContent("textures\\ui\\button-press"),
                                             Font = contentManager.FontRepository.GetContent("fonts\\Normal"),
                                             PressSound = contentManager.SoundEffectRepository.GetContent("soundeffects\\ui-button"),
                                             IsSelected = true,
                                         };
            resumeButton.OnClick += ResumeGame;

            Control.Button saveButton = new Control.Button
                                            {
                                                Text = "Save",
                                                Location = new Rectangle((WindowWidth - ButtonWidth) / 2, ButtonStartPosY + ButtonYGap, ButtonWidth, ButtonHeight),
                                                TextureNormal = contentManager.TextureRepository.GetContent("textures\\ui\\button"),
                                                TextureSelected = contentManager.TextureRepository.GetContent("textures\\ui\\button-select"),
                                                TexturePressed = contentManager.TextureRepository.GetContent("textures\\ui\\button-press"),
                                                PressSound = contentManager.SoundEffectRepository.GetContent("soundeffects\\ui-button"),
                                                Font = contentManager.FontRepository.GetContent("fonts\\Normal"),
                                            };
            saveButton.OnClick += SaveGame;

            Control.Button menuButton = new Control.Button
                                           {
                                               Text = "Main Menu",
                                               Location = new Rectangle((WindowWidth - ButtonWidth) / 2, ButtonStartPosY + (ButtonYGap * 2), ButtonWidth, ButtonHeight),
                                               TextureNormal = contentManager.TextureRepository.GetContent("textures\\ui\\button"),
                                               TextureSelected = contentManager.TextureRepository.GetContent("textures\\ui\\button-select"),
                                               TexturePressed = contentManager.TextureRepository.GetContent("textures\\ui\\button-press"),
                                               PressSound = contentManager.SoundEffectRepository.GetContent("soundeffects\\ui-button"),
                                               Font = contentManager.FontRepository.GetContent("fonts\\Normal"),
                                           };
            menuButton.OnClick += MainMenu;

            Control.Button exitButton = new Control.Button
                                            {
                                                Text = "Exit",
                                                Location = new Rectangle((WindowWidth - ButtonWidth) / 2, ButtonStartPosY + (ButtonYGap * 3), ButtonWidth, ButtonHeight),
                                                TextureNormal = contentManager.TextureRepository.GetContent("textures\\ui\\button"),
                                                TextureSelected = contentManager.TextureRepository.GetContent("textures\\ui\\button-select"),
                                                TexturePressed = contentManager.TextureRepository.GetContent("textures\\ui\\button-press"),
                                                PressSound = contentManager.SoundEffectRepository.GetContent("soundeffects\\ui-button"),
                                                Font = contentManager.FontRepository.GetContent("fonts\\Normal"),
                                            };
            exitButton.OnClick += CloseGame;

            this.Controls.Add(background);
            this.Controls.Add(resumeButton);
            this.Controls.Add(saveButton);
            this.Controls.Add(menuButton);
            this.Controls.Add(exitButton);
        }

        private void SaveGame(object sender, GameEventArgs e)
        {
            // Saves the state held in the controller's current game data; Save's bool result picks
            // the message below.
            GameStateSaver gameStateSaver = new GameStateSaver(this.screenController.GameData.GameState);
            bool saveResult = gameStateSaver.Save();

            Label saveResultLabel = new Label();
            saveResultLabel.Font = this.screenController.RawContentManager.FontRepository.GetContent("fonts\\Small");
            if (saveResult)
            {
                saveResultLabel.Text = "Saved Successfully";
            }
            else
            {
                saveResultLabel.Text = "Save Failed";
            }
            // A fixed pixel rectangle, not derived from the resolution the way the buttons are.
            saveResultLabel.Location = new Rectangle(404, 360, 300, 24);

            // Replaces any earlier message, so only the latest outcome is shown.
            this.saveResult = saveResultLabel;
        }

        private void MainMenu(object sender, GameEventArgs e)
        {
            // Clearing the game data before switching discards the running game. GameScreen reads
            // the player through this data, so it must be set again before the game screen is
            // shown.
            this.screenController.GameData = null;
            this.screenController.ChangeScreen(ScreenType.MainMenu);
        }

        private void ResumeGame(object sender, GameEventArgs e)
        {
            // Also used by the Escape key with a null sender and args; neither argument is read.
            this.screenController.ChangeScreen(ScreenType.Game);
        }

        private void CloseGame(object sender, GameEventArgs e)
        {
            this.screenController.Exit();
        }
    }
}
