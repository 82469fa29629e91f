/*
 * Runs the game-over screen. On activation it replaces the background music with a looping
 * game-over track and seeds its input timers. It then shows a title above Main Menu and Exit
 * buttons. Up/Down change the selection and Space presses the selected button, each throttled to
 * once per 0.12 s, and there is no Escape shortcut. Main Menu clears the controller's game data
 * before switching screens, while Exit ends the program through the controller.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ActionGame.RawResources.Manager;
using ActionGame.UserInterface.Control;

namespace ActionGame.UserInterface.Screen
{
    public class GameOverScreen : Screen
    {
        private IScreenController screenController;
        private Label saveResult;
        private System.TimeSpan lastMovementInput;
        private System.TimeSpan lastActionInput;

        public override ControlCollection Controls { get; }

        public GameOverScreen(IScreenController screenController)
        {
            this.Controls = new ControlCollection();

            this.screenController = screenController;
            this.saveResult = null;

            this.Init();
        }

        public override void ActivateScreen()
        {
            // The song is fetched first. Anything already playing is stopped, the new track is
            // recorded on the controller as the background music, and it is then played on repeat.
            Song bgm = this.screenController.RawContentManager.SongRepository.GetContent("music\\gameover");
            if (MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Stop();
            }
            this.screenController.BackgroundMusic = bgm;
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(bgm);

            // Both timers start from the controller's shared last-input time, so a key another
            // screen recorded under 0.12 s ago is still held back here.
            this.lastMovementInput = this.screenController.LastKeyboardInputTime;
            this.lastActionInput = this.screenController.LastKeyboardInputTime;
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            foreach (IControl control in this.Controls)
            {
                control.Draw(spriteBatch, gameTime);
            }

            if (this.saveResult != null)
            {
                this.saveResult.Draw(spriteBatch, gameTime);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Holding Up or Down moves the selection at most once per 0.12 s, and Up wins when
            // both are held.
            if ((gameTime.TotalGameTime - this.lastMovementInput).TotalSeconds >= 0.12)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Up))
                {
                    this.lastMovementInput = gameTime.TotalGameTime;
                    this.Controls.SelectPrev();
                }
                else if (Keyboard.GetState().IsKeyDown(Keys.Down))
                {
                    this.lastMovementInput = gameTime.TotalGameTime;
                    this.Controls.SelectNext();
                }
            }

            if ((gameTime.TotalGameTime - this.lastActionInput).TotalSeconds >= 0.12)
            {
                // Space counts only while a control is selected. The shared time is set as well,
                // so the next screen's own throttle counts from this press.
                if (Keyboard.GetState().IsKeyDown(Keys.Space) && this.Controls.IndexOfSelected() != -1)
                {
                    this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;
                    this.lastActionInput = gameTime.TotalGameTime;
                    this.Controls[this.Controls.IndexOfSelected()].Press(gameTime);
                }
            }

            foreach (IControl control in this.Controls)
            {
                control.Update(gameTime);
            }
        }

        private void Init()
        {
            IRawContentManager contentManager = this.screenController.RawContentManager;

            // Buttons are 220 by 32 and centred horizontally. Main Menu's top is ButtonYGap above
            // the vertical midpoint and Exit sits ButtonDistance lower; for a 600-high game they
            // are at 292 and 340.
            const int ButtonWidth = 220;
            const int ButtonHeight = 32;
            const int ButtonYGap = 8;
            const int ButtonDistance = 48;
            int WindowWidth = this.screenController.Resolution.GameWidth;
            int WindowHeight = this.screenController.Resolution.GameHeight;
            const int TitlePosY = 50;

            Control.Panel background = new Control.Panel
                                       {
                                           Location = new Rectangle(0, 0, WindowWidth, WindowHeight),
                                           Texture = contentManager.TextureRepository.GetContent("textures\\ui\\gameover-bg"),
                                       };

            // The title sits a fixed 50 pixels from the top and uses the larger Title font.
            Control.Label title = new Control.Label
                                      {
                                          Text = "Game Over",
                                          Location = new Rectangle((WindowWidth - 370) / 2, TitlePosY, 460, 100),
                                          Font = contentManager.FontRepository.GetContent("fonts\\Title"),
                                      };

            // Half the window height, used as the vertical anchor for both buttons.
            int bottomHalfHeight = WindowHeight / 2;

            // Starts selected, so Space pressed without navigating returns to the main menu.
            Control.Button mainMenu = new Control.Button
                                   {
                                       Text = "Main Menu",
                                       Location = new Rectangle((WindowWidth - ButtonWidth) / 2, bottomHalfHeight - ButtonYGap, ButtonWidth, ButtonHeight),
                                       TextureNormal = contentManager.TextureRepository.GetContent("textures\\ui\\button"),
                                       TextureSelected = contentManager.TextureRepository.GetContent("textures\\ui\\button-select"),
                                       TexturePressed = contentManager.TextureRepository.GetContent("textures\\ui\\button-press"),
                                       Font = contentManager.FontRepository.GetContent("fonts\\Normal"),
                                       PressSound = contentManager.SoundEffectRepository.GetContent("soundeffects\\ui-button"),
                                       IsSelected = true,
                                   };
            mainMenu.OnClick += MainMenu;

            Control.Button closeButton = new Control.Button
                                            {
                                                Text = "Exit",
                                                Location = new Rectangle((WindowWidth - ButtonWidth) / 2, bottomHalfHeight - ButtonYGap + ButtonDistance, ButtonWidth, ButtonHeight),
                                                TextureNormal = contentManager.TextureRepository.GetContent("textures\\ui\\button"),
                                                TextureSelected = contentManager.TextureRepository.GetContent("textures\\ui\\button-select"),
                                                TexturePressed = contentManager.TextureRepository.GetContent("textures\\ui\\button-press"),
                                                PressSound = contentManager.SoundEffectRepository.GetContent("soundeffects\\ui-button"),
                                                Font = contentManager.FontRepository.GetContent("fonts\\Normal"),
                                            };
            closeButton.OnClick += CloseGame;

            this.Controls.Add(background);
            this.Controls.Add(title);
            this.Controls.Add(mainMenu);
            this.Controls.Add(closeButton);
        }

        private void CloseGame(object sender, GameEventArgs e)
        {
            this.screenController.Exit();
        }

        private void MainMenu(object sender, GameEventArgs e)
        {
            // Dropping the game data discards the finished run before the main menu appears.
            this.screenController.GameData = null;
            this.screenController.ChangeScreen(ScreenType.MainMenu);
        }
    }
}
