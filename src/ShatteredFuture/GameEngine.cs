/*
 * Runs the MonoGame loop for a game drawn at a fixed 704x384 game size and scaled to the real
 * window. The constructor sets up the window and graphics, and base.Initialize calls LoadContent,
 * which builds the raw and game content managers before the screens exist. Initialize then creates
 * one screen per screen type and activates the main menu. Each frame, Update may toggle full
 * screen and then forwards to the active screen. Draw runs that screen inside one sprite batch
 * that uses the Resolution transformation matrix, which is refreshed from the window size after
 * toggles, resizes and content loading.
 */
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameResources.Manager;
using ActionGame.RawResources.Manager;
using ActionGame.UserInterface.Core;
using ActionGame.UserInterface.Screen;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;

namespace ActionGame
{
    public class GameEngine : Game, IScreenController
    {
        public IResolution Resolution { get; }

        public SpriteBatch SpriteBatch { get; private set; }

        public IRawContentManager RawContentManager { get; private set; }

        public IGameContentManager GameContentManager { get; private set; }

        public GameData GameData { get; set; }

        public Song BackgroundMusic { get; set; }

        public TimeSpan LastKeyboardInputTime { get; set; }

        private GraphicsDeviceManager graphics;
        private IDictionary<Screen.ScreenType, Screen> screens;

        private Screen.ScreenType activeScreen;

        private TimeSpan lastResolutionInputTime;
        private bool fullScreen;

        public GameEngine()
        {
            fullScreen = false;
            Content.RootDirectory = "Content/bin";
            Window.Title = "Shattered Future";

            MediaPlayer.Volume = 0.05f;
            SoundEffect.MasterVolume = 0.05f;


            // A fixed time step makes Update run at a steady rate, so the gameTime timings used
            // below advance evenly.
            IsFixedTimeStep = true;
            Window.AllowUserResizing = true;

            graphics = new GraphicsDeviceManager(this);
            //Built-in pixel perfect rendering
            Resolution = new Resolution(graphics)
            {
                GameWidth = 704,
                GameHeight = 384
            };
            SetupGraphics();

            // The resize handler is attached only after the first SetupGraphics call, so the
            // initial back buffer setup does not route through it.
            Window.ClientSizeChanged += Window_ClientSizeChanged;

        }

        private void SetupGraphics()
        {
            graphics.IsFullScreen = fullScreen;
            if (fullScreen)
            {
                // In full screen the back buffer is 1280x720, and Resolution scales the 704x384
                // game area to fit it.
                graphics.PreferredBackBufferWidth = 1280;
                graphics.PreferredBackBufferHeight = 720;
            }
            else
            {
                graphics.PreferredBackBufferWidth = 704;
                graphics.PreferredBackBufferHeight = 384;
            }
            graphics.ApplyChanges();
        }

        private void Window_ClientSizeChanged(object sender, EventArgs e)
        {
            ChangeResolution();
        }

        protected override void Initialize()
        {
            // base.Initialize calls LoadContent, so the content managers and SpriteBatch are ready
            // when the screens are constructed.
            base.Initialize();
            this.screens = new Dictionary<Screen.ScreenType, Screen>
            {
                { Screen.ScreenType.MainMenu, new MainMenuScreen(this) },
                { Screen.ScreenType.Game, new GameScreen(this) },
                { Screen.ScreenType.GameMenu, new GameMenuScreen(this) },
                { Screen.ScreenType.Inventory, new InventoryScreen(this) },
                { Screen.ScreenType.GameOver, new GameOverScreen(this) }
            };
            this.ChangeScreen(Screen.ScreenType.MainMenu);
        }

        protected override void LoadContent()
        {
            this.SpriteBatch = new SpriteBatch(this.GraphicsDevice);

            // These timestamps only measure how long each content manager takes to build, for the
            // console output.
            DateTime raw_start = DateTime.Now;
            this.RawContentManager = new DefaultRawContentManager(this.Content);
            DateTime raw_end = DateTime.Now;

            this.GameContentManager = new DefaultGameContentManager(this.RawContentManager);

            DateTime game_end = DateTime.Now;
            Console.WriteLine("GameEngine.LoadContent - Completed");
            Console.WriteLine($"Raw  {(raw_end - raw_start).TotalSeconds}");
            Console.WriteLine($"Game {(game_end - raw_end).TotalSeconds}");

            // Syncs Resolution with the current client size once the graphics device is ready.
            ChangeResolution();
        }
        protected override void UnloadContent()
        {
            base.UnloadContent();

        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // On the first update the timer is seeded, so holding tilde in the first second does
            // not toggle full screen.
            if (this.lastResolutionInputTime == TimeSpan.Zero)
            {
                this.lastResolutionInputTime = gameTime.TotalGameTime;
            }

            if (Keyboard.GetState().IsKeyDown(Keys.OemTilde))
            {
                TimeSpan elapsedResolutionInputTime = gameTime.TotalGameTime - this.lastResolutionInputTime;
                // Holding tilde toggles at most once per second. For example, a toggle at 5.0s
                // blocks further toggles until after 6.0s.
                if (elapsedResolutionInputTime.TotalSeconds > 1)
                {
                    // The handler is detached so the size changes made by SetupGraphics do not
                    // trigger it, and ChangeResolution is called once explicitly instead.
                    Window.ClientSizeChanged -= Window_ClientSizeChanged;

                    this.fullScreen = !this.fullScreen;
                    this.SetupGraphics();
                    this.ChangeResolution();

                    Window.ClientSizeChanged += Window_ClientSizeChanged;

                    this.lastResolutionInputTime = gameTime.TotalGameTime;
                    // This also records the press in the shared keyboard timestamp.
                    this.LastKeyboardInputTime = gameTime.TotalGameTime;
                }
            }

            // The indexer throws if the active type has no entry in the screens dictionary.
            this.screens[this.activeScreen].Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            GraphicsDevice.Clear(Color.Black);

            // PointClamp keeps scaled pixel art sharp, and the matrix converts game coordinates to
            // window coordinates.
            this.SpriteBatch.Begin(
            samplerState: SamplerState.PointClamp,
            transformMatrix: this.Resolution.TransformationMatrix);

            this.screens[this.activeScreen].Draw(this.SpriteBatch, gameTime);

            this.SpriteBatch.End();
        }

        private void ChangeResolution()
        {
            if (this.Resolution != null)
            {
                this.Resolution.ActualWidth = Window.ClientBounds.Width;
                this.Resolution.ActualHeight = Window.ClientBounds.Height;
                this.Resolution.Update();
            }
        }

        public void ChangeScreen(Screen.ScreenType screenType)
        {
            this.activeScreen = screenType;
            // ActivateScreen runs on every switch, including a switch back to a screen that was
            // used before.
            this.screens[this.activeScreen].ActivateScreen();
        }

        /// <summary>
        /// This lets screens quit the game through IScreenController without needing a reference to
        /// Game.
        /// </summary>
        void IScreenController.Exit()
        {
            this.Exit();
        }

    }
}
