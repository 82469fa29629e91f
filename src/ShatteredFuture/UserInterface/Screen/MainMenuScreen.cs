/*
 * Builds the title menu once, at construction. It holds a full-screen background panel, two title
 * labels, buttons to start, load or close, and a label listing the keys. ActivateScreen only
 * restarts the title music and resets the input timers, so the buttons and their selection persist
 * between visits. Update moves the selection with Up and Down and presses the selected control
 * with Space. A pressed Button raises OnClick from its own Update once its press delay has passed,
 * and that is when the NewGame, LoadGame or CloseGame handler runs.
 */
namespace ActionGame.UserInterface.Screen
{ 
    using System;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;

    using ActionGame.GameArtifacts.Factories;
    using ActionGame.GameArtifacts.Operators;
    using ActionGame.RawResources.Manager;
    using ActionGame.UserInterface.Control;
    using ActionGame.UserInterface.Core;

    /// <summary>
    /// Main menu screen.
    /// </summary>
    public class MainMenuScreen : Screen
    {
        /// <summary>
        /// The screen controller.
        /// </summary>
        private IScreenController screenController;

        /// <summary>
        /// The last movement input.
        /// </summary>
        private TimeSpan lastMovementInput;

        /// <summary>
        /// The last action input.
        /// </summary>
        private TimeSpan lastActionInput;  

        /// <summary>
        /// Initializes a new instance of the <see cref="MainMenuScreen"/> class.
        /// </summary>
        public MainMenuScreen(IScreenController screenController)
        {
            this.Controls = new ControlCollection();
            this.screenController = screenController;

            // Controls are built here rather than in ActivateScreen, so the layout uses the game
            // resolution known at construction.
            this.Init();
        }

        /// <summary>
        /// Gets the controls.
        /// </summary>
        /// <value>The controls.</value>
        public override ControlCollection Controls { get; }

        /// <summary>
        /// Activates the screen.
        /// </summary>
        public override void ActivateScreen()
        {
            // Any song already playing is stopped before the title theme starts. The theme is
            // recorded on the controller as the current background music.
            var themeSong = this.screenController.RawContentManager.SongRepository.GetContent("music\\title");

            if (MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Stop();
            }

            this.screenController.BackgroundMusic = themeSong;

            // Repeat is set before Play so the theme loops.
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(themeSong);

            // Both timers are seeded from the controller's last key time, so a key still held on
            // arrival waits out its throttle before it acts.
            this.lastMovementInput = this.screenController.LastKeyboardInputTime;
            this.lastActionInput = this.screenController.LastKeyboardInputTime;
        }

        /// <summary>
        /// Draw the specified spriteBatch and gameTime.
        /// </summary>
        /// <param name="spriteBatch">Sprite batch.</param>
        /// <param name="gameTime">Game time.</param>
        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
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
            // Up and Down cycle through the controls whose IsSelectable is true, wrapping at
            // either end. A held key repeats every 0.12 seconds.
            if ((gameTime.TotalGameTime - this.lastMovementInput).TotalSeconds >= .12)
            {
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

            if ((gameTime.TotalGameTime - this.lastActionInput).TotalSeconds >= .12)
            {
                // Space is handled only while some control is selected. IndexOfSelected gives a
                // position in the whole collection, which is why it can index Controls directly.
                if (Keyboard.GetState().IsKeyDown(Keys.Space) && this.Controls.IndexOfSelected() != -1)
                {
                    this.lastActionInput = gameTime.TotalGameTime;
                    // Stamping the controller's key time lets whichever screen the click opens
                    // start its throttles from this press.
                    this.screenController.LastKeyboardInputTime = gameTime.TotalGameTime;
                    // Press on a Button only starts its press state and sound. Button ignores a
                    // second press while one is active, and the click handler runs later from the
                    // control updates below.
                    this.Controls[this.Controls.IndexOfSelected()].Press(gameTime);
                }
            }

            // Each Button fires OnClick from its Update more than 0.4 seconds after its press.
            // Handlers that change screen or exit therefore run from inside this loop.
            foreach (var control in this.Controls)
            {
                control.Update(gameTime);
            }
        }

        /// <summary>
        /// Init this instance.
        /// </summary>
        private void Init()
        {
            var rawContentManager = this.screenController.RawContentManager;
            // Layout is in game pixels: buttons are 220 by 32, stacked 48 apart, starting 32 below
            // the vertical middle. With a 640 by 480 game the buttons sit at x 210 and at y 272,
            // 320 and 368.
            int buttonWidth = 220;
            int buttonHeight = 32; 
            int heightBetweenButtons = 48;
            int screenWidth = this.screenController.Resolution.GameWidth;
            int screenHeight = this.screenController.Resolution.GameHeight;
            int contentSpaceHeight = screenHeight / 2;

            // Added first so it is drawn behind everything else, since Draw follows collection
            // order.
            this.Controls.Add(new Panel()
            {
                Location = new Rectangle(0, 0, screenWidth, screenHeight),
                Texture = rawContentManager.TextureRepository.GetContent("textures\\ui\\title"),
            });

            this.Controls.Add(new Label()
            {
                Text = "Shattered",
                Location = new Rectangle((screenWidth - 400) / 2, 40, 460, 100),
                Font = rawContentManager.FontRepository.GetContent("fonts\\Title"),
            });

            this.Controls.Add(new Label()
            {
                Text = "Future",
                Location = new Rectangle((screenWidth - 260) / 2, 90, 460, 100),
                Font = rawContentManager.FontRepository.GetContent("fonts\\Title"),
            });

            // New Game starts selected, so Space works without an arrow key first. Its handler,
            // like the other buttons', is attached right after by casting the last added control,
            // which works only because that button is the last item.
            this.Controls.Add(new Button()
            {
                Text = "New Game",
                Location = new Rectangle((screenWidth - buttonWidth) / 2, contentSpaceHeight + buttonHeight, buttonWidth, buttonHeight),
                TextureNormal = rawContentManager.TextureRepository.GetContent("textures\\ui\\button"),
                TextureSelected = rawContentManager.TextureRepository.GetContent("textures\\ui\\button-select"),
                TexturePressed = rawContentManager.TextureRepository.GetContent("textures\\ui\\button-press"),
                Font = rawContentManager.FontRepository.GetContent("fonts\\Normal"),
                PressSound = rawContentManager.SoundEffectRepository.GetContent("soundeffects\\ui-button"),
                IsSelected = true,
            });
            ((Button)this.Controls[this.Controls.Count - 1]).OnClick += this.NewGame;

            this.Controls.Add(new Button()
            {
                Text = "Load Game",
                Location = new Rectangle((screenWidth - buttonWidth) / 2, contentSpaceHeight + buttonHeight + heightBetweenButtons, buttonWidth, buttonHeight),
                TextureNormal = rawContentManager.TextureRepository.GetContent("textures\\ui\\button"),
                TextureSelected = rawContentManager.TextureRepository.GetContent("textures\\ui\\button-select"),
                TexturePressed = rawContentManager.TextureRepository.GetContent("textures\\ui\\button-press"),
                PressSound = rawContentManager.SoundEffectRepository.GetContent("soundeffects\\ui-button"),
                Font = rawContentManager.FontRepository.GetContent("fonts\\Normal"),
            });
            ((Button)this.Controls[this.Controls.Count - 1]).OnClick += this.LoadGame;

            this.Controls.Add(new Button()
            {
                Text = "Close",
                Location = new Rectangle((screenWidth - buttonWidth) / 2, contentSpaceHeight + buttonHeight + (heightBetweenButtons * 2), buttonWidth, buttonHeight),
                TextureNormal = rawContentManager.TextureRepository.GetContent("textures\\ui\\button"),
                TextureSelected = rawContentManager.TextureRepository.GetContent("textures\\ui\\button-select"),
                TexturePressed = rawContentManager.TextureRepository.GetContent("textures\\ui\\button-press"),
                PressSound = rawContentManager.SoundEffectRepository.GetContent("soundeffects\\ui-button"),
                Font = rawContentManager.FontRepository.GetContent("fonts\\Normal"),
            });
            ((Button)this.Controls[this.Controls.Count - 1]).OnClick += this.CloseGame;

            // The key list sits at a fixed position, not one relative to the screen size.
            this.Controls.Add(new Label()
            {
                Font = rawContentManager.FontRepository.GetContent(FontType.UiControl),
                Text = "Controls\nWeapons = X, W\nInventory = Enter\nAccept = Space\nMenu = Escape\nToggle Fullscreen = ~",
                Location = new Rectangle(10, 300, 200, 200)
            });
        }

        /// <summary>
        /// Starts a new game.
        /// </summary>
        private void NewGame(object sender, GameEventArgs e)
        {
            // A fresh factory is built on each click from the controller's content managers. The
            // game data it creates replaces the controller's before the Game screen is shown.
            var gameDataFactory = new GameDataFactory(this.screenController.GameContentManager, this.screenController.RawContentManager);
        
            this.screenController.GameData = gameDataFactory.CreateNewGame(true);
            this.screenController.ChangeScreen(ScreenType.Game);
        }

        /// <summary>
        /// Loads the game.
        /// </summary>
        private void LoadGame(object sender, GameEventArgs e)
        {
            var gameDataFactory = new GameDataFactory(this.screenController.GameContentManager, this.screenController.RawContentManager);

            // Loading first builds game data with CreateNewGame(false), then lets the loader fill
            // it in. If Load reports failure, the data is replaced by the same call NewGame makes,
            // so the Game screen is shown either way.
            this.screenController.GameData = gameDataFactory.CreateNewGame(false);
            var gameStateLoader = new GameStateLoader(this.screenController.GameData);
            if (!gameStateLoader.Load())
            {
                this.screenController.GameData = gameDataFactory.CreateNewGame(true);
            }

            this.screenController.ChangeScreen(ScreenType.Game);
        }

        /// <summary>
        /// Closes the game.
        /// </summary>
        private void CloseGame(object sender, GameEventArgs e)
        {
            this.screenController.Exit();
        }
    }
}
