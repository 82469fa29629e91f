/*
 * Services shared by screens and controls: the sprite batch, content managers, resolution, current
 * game data, the playing background song and the last keyboard input time, plus calls to exit or
 * switch screens. GameViewer reads and writes BackgroundMusic to decide when to change tracks.
 */
using System;
using ActionGame.GameArtifacts.Models.Game;
using ActionGame.GameResources.Manager;
using ActionGame.RawResources.Manager;
using ActionGame.UserInterface.Core;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace ActionGame.UserInterface.Screen
{
    public interface IScreenController
    {
        SpriteBatch SpriteBatch { get; }
        IRawContentManager RawContentManager { get; }
        IGameContentManager GameContentManager { get; }
        IResolution Resolution { get; }
        GameData GameData { get; set; }

        Song BackgroundMusic { get; set; }

        TimeSpan LastKeyboardInputTime { get; set; }

        void Exit();

        void ChangeScreen(Screen.ScreenType screenType);

    }
}
