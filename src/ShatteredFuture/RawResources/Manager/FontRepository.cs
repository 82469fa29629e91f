/*
 * A font repository with no key file that adds a lookup by FontType: the enum name is appended to
 * fonts\\, so UiControl loads fonts\\UiControl.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace ActionGame.RawResources.Manager
{
    public class FontRepository : RawContentRepository<SpriteFont>
    {
        public FontRepository(Func<string, SpriteFont> load) : base(load, null)
        {
        }

        public SpriteFont GetContent(FontType fontType)
        {
            return GetContent("fonts\\" + fontType);
        }
    }
}
