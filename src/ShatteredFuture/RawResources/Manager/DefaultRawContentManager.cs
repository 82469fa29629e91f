/*
 * Builds the four content repositories from one ContentManager, giving each a loader that runs
 * lazily the first time a name is requested. Fonts go through the content pipeline by name. The
 * others are read straight from files under the content root, with paths built by GetFilename. The
 * texture and song repositories also read a csv key file while being constructed, so those files
 * must exist at that point; sound effects and fonts get no key file and can only be reached by
 * name.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace ActionGame.RawResources.Manager
{
    /// <summary>
    /// Fonts are built by the content pipeline; textures (png), sound effects (wav) and music (ogg) are read as files under the content root.
    /// </summary>
    public class DefaultRawContentManager : IRawContentManager
    {
        public RawContentRepository<Texture2D> TextureRepository { get; private set; }
        public FontRepository FontRepository { get; private set; }
        public RawContentRepository<Song> SongRepository { get; private set; }
        public RawContentRepository<SoundEffect> SoundEffectRepository { get; private set; }

        private readonly string rootDirectory;

        public DefaultRawContentManager(ContentManager contentManager)
        {
            rootDirectory = contentManager.RootDirectory;
            GraphicsDevice graphicsDevice = ((IGraphicsDeviceService)contentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;

            TextureRepository = new RawContentRepository<Texture2D>(name => Texture2D.FromFile(graphicsDevice, GetFilename(name, ".png")), GetFilename("textures", ".csv"));
            FontRepository = new FontRepository(name => contentManager.Load<SpriteFont>(name));
            SongRepository = new RawContentRepository<Song>(name => Song.FromUri(name, new Uri(GetFilename(name, ".ogg"), UriKind.Relative)), GetFilename("songs", ".csv"));
            SoundEffectRepository = new RawContentRepository<SoundEffect>(name => SoundEffect.FromFile(GetFilename(name, ".wav")), null);
        }

        /// <summary>
        /// Turns a content name into a path: "music\\title" with ".ogg" becomes the root joined
        /// with music/title.ogg, so names written with backslashes still work as file paths.
        /// </summary>
        private string GetFilename(string name, string extension)
        {
            return Path.Combine(rootDirectory, name.Replace('\\', '/') + extension);
        }
    }
}
