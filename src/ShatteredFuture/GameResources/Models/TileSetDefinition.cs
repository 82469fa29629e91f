/*
 * Plain settable data with no behaviour; AnimationSequence is not created here, so it stays null
 * unless whoever fills the object sets it.
 */
using System.Collections.Generic;

namespace ActionGame.GameResources.Models
{
    public class TileSetDefinition
    {
        public int Key { get; set; }
        public int TextureKey { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Passable { get; set; }
        public IList<int> AnimationSequence { get; set; }
    }
}
