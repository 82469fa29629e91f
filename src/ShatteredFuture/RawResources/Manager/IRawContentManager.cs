/*
 * Gives access to the repositories for textures, fonts, songs and sound effects, so callers fetch
 * every loaded asset through one object and share its cached instance.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace ActionGame.RawResources.Manager
{
    public interface IRawContentManager
    {
        RawContentRepository<Texture2D> TextureRepository { get; }
        FontRepository FontRepository { get; }
        RawContentRepository<Song> SongRepository { get; }
        RawContentRepository<SoundEffect> SoundEffectRepository { get; }
    }
}
