/*
 * Holds one tile's texture and passability, and optionally animates it by cycling through other
 * tile sets. Frames are looked up by key in the repository passed to the constructor, so an
 * animated tile owns no frame textures itself. Update advances the frame and GetActiveTexture
 * reads it, and callers decide how often Update runs.
 */
using System.Collections.Generic;
using ActionGame.GameResources.Repository;
using Microsoft.Xna.Framework.Graphics;

namespace ActionGame.GameResources.Models
{
    public class TileSet
    {
        /// <summary>
        /// Pixel size of one tile on screen; WorldMapCell multiplies tile counts by these to get a
        /// cell's size in pixels.
        /// </summary>
        public static readonly int DRAW_WIDTH = 32;
        public static readonly int DRAW_HEIGHT = 32;
        private readonly IGameContentRepository<TileSet> tileSetRepository;

        private int activeFrame;
        public int Key { get; set; }
        public Texture2D Texture { get; set; }
        public bool Passable { get; set; }
        public IList<int> AnimationSequence { get; set; }

        public TileSet(IGameContentRepository<TileSet> tileSetRepository)
        {
            activeFrame = 0;
            this.tileSetRepository = tileSetRepository;
        }

        public Texture2D GetActiveTexture()
        {
            // An empty sequence means the tile is static and its own texture is used.
            if (AnimationSequence.Count == 0)
            {
                return Texture;
            }
            else
            {
                // Sequence entries are keys of other tile sets, so with a sequence of [3, 4] and
                // activeFrame 1 the texture of tile set 4 is returned.
                TileSet tileSet = tileSetRepository.GetContent(AnimationSequence[activeFrame]);

                return tileSet.Texture;
            }
        }

        public void Update()
        {
            if (AnimationSequence.Count == 0)
            {
                return;
            }

            // Wraps back to the first frame, so with two frames the index goes 0, 1, 0, 1.
            activeFrame++;
            if (activeFrame >= AnimationSequence.Count)
            {
                activeFrame = 0;
            }
        }
    }
}
