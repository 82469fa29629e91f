/*
 * Hosts one GameEngine for all tests in the "Game" collection on a dedicated worker thread, which
 * drains a queue of actions. Run queues an action, blocks until it finishes and rethrows any
 * exception on the caller, so the engine is created, updated, drawn and disposed on that one
 * thread. The static helpers build times and place objects on tiles. The other helpers reach
 * GameEngine's private screen fields by reflection and render a screen into a pixel array. Engine
 * state carries over from one test to the next, so tests start from NewGame rather than assuming a
 * clean engine.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using ActionGame;
using ActionGame.GameArtifacts.Factories;
using ActionGame.GameArtifacts.Models.Characters;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameArtifacts.Models.Items;
using ActionGame.GameArtifacts.Operators;
using ActionGame.GameResources.Models;
using ActionGame.UserInterface.Control;
using ActionGame.UserInterface.Screen;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ShatteredFuture.Tests
{
    /// <summary>
    /// One real GameEngine, run for one frame on a thread of its own: every call that touches it goes through Run,
    /// so the OpenGL context is always used from the thread that made it.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        /// <summary>
        /// Actions queued by Run, consumed in order by the worker thread.
        /// </summary>
        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private readonly Thread thread;

        public GameEngine Engine { get; private set; }

        public Screen.ScreenType StartScreen { get; private set; }

        public Microsoft.Xna.Framework.Media.Song StartMusic { get; private set; }

        public GameFixture()
        {
            thread = new Thread(() =>
            {
                // Blocks while waiting for work and ends only after Dispose calls CompleteAdding.
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.Start();
            Run(() =>
            {
                Engine = new GameEngine();
                Engine.RunOneFrame();
                // Captured straight after the first frame, because later tests change the active
                // screen and the music.
                StartScreen = ActiveScreen;
                StartMusic = Engine.BackgroundMusic;
            });
        }

        /// <summary>
        /// The caller waits for the action and gets its exception rethrown with the original stack
        /// trace. Calling Run from inside a queued action would wait forever, since the only thread
        /// that could run the new action is the one that is waiting.
        /// </summary>
        public void Run(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public static GameTime At(double seconds)
        {
            // Total game time is the given number of seconds and elapsed time is one sixtieth of a
            // second, so At(1.2) means 1.2 s into the game.
            return new GameTime(TimeSpan.FromSeconds(seconds), TimeSpan.FromSeconds(1.0 / 60));
        }

        public GameData NewGame()
        {
            Engine.GameData = new GameDataFactory(Engine.GameContentManager, Engine.RawContentManager).CreateNewGame(true);
            return Engine.GameData;
        }

        public Item Item(int key)
        {
            return new Item(Engine.GameContentManager.ItemDefinitionRepository.GetContent(key), Engine.RawContentManager);
        }

        public static void PlaceAt(IMoveableObject moveable, int tileX, int tileY)
        {
            moveable.WorldPosition.PositionX = tileX * TileSet.DRAW_WIDTH;
            // Y gets one extra tile height, the same as the (tileY + 1) row used by Enter.
            moveable.WorldPosition.PositionY = tileY * TileSet.DRAW_HEIGHT + TileSet.DRAW_HEIGHT;
        }

        /// <summary>Moves the player to a cell the way a door or cell edge does, and activates that cell.</summary>
        public static void Enter(GameData gameData, int map, int cellX, int cellY, int tileX, int tileY)
        {
            var position = new WorldPosition { WorldMapKey = map, WorldCellX = cellX, WorldCellY = cellY, PositionX = tileX * TileSet.DRAW_WIDTH, PositionY = (tileY + 1) * TileSet.DRAW_HEIGHT };
            new ObjectTransporter(gameData.GameState.Player, gameData).Transport(position);
            new WorldMapCellActivator(gameData).ActivateWorldMapCell(gameData.GetWorldMapCell(position), position);
        }

        public Screen GetScreen(Screen.ScreenType screenType)
        {
            // Reads GameEngine's private fields by name; if either field is renamed, GetField
            // returns null and these helpers throw.
            var screens = (IDictionary<Screen.ScreenType, Screen>)typeof(GameEngine).GetField("screens", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Engine);
            return screens[screenType];
        }

        public Screen.ScreenType ActiveScreen
        {
            get { return (Screen.ScreenType)typeof(GameEngine).GetField("activeScreen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Engine); }
        }

        public static Button FindButton(Screen screen, string text)
        {
            // Single throws unless exactly one button carries the text.
            return screen.Controls.OfType<Button>().Single(b => b.Text == text);
        }

        /// <summary>What Space does on a selected button: press it, then the screen's update 0.4 s later runs its action.</summary>
        public static void Click(Screen screen, string text, double at)
        {
            FindButton(screen, text).Press(At(at));
            // Updating half a second after the press lets the button's delayed action run.
            screen.Update(At(at + 0.5));
        }

        /// <summary>Draws a screen into a 704x384 picture, as GameEngine.Draw does at scale 1.</summary>
        public Color[] Draw(Screen screen)
        {
            GraphicsDevice device = Engine.GraphicsDevice;
            using (var target = new RenderTarget2D(device, 704, 384))
            {
                // The device is cleared and drawn into the target, then set back to the back
                // buffer before GetData; pixels come out row by row, at index y * 704 + x.
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                Engine.SpriteBatch.Begin(samplerState: SamplerState.PointClamp);
                screen.Draw(Engine.SpriteBatch, At(1));
                Engine.SpriteBatch.End();
                device.SetRenderTarget(null);
                var pixels = new Color[704 * 384];
                target.GetData(pixels);
                return pixels;
            }
        }

        public void Dispose()
        {
            // The engine is disposed on its own thread first; then CompleteAdding ends the worker
            // loop and Join waits for it to finish.
            Run(() => Engine.Dispose());
            work.CompleteAdding();
            thread.Join();
        }
    }

    /// <summary>
    /// Every class marked [Collection("Game")] shares one GameFixture, and xUnit runs those classes
    /// one at a time rather than in parallel.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
