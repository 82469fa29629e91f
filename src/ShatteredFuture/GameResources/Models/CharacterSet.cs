/*
 * Holds one character's sprite frames, keyed by direction and step, and tracks which frame is
 * shown. SetDirection turns a movement vector into a facing frame. GetDirection turns any frame
 * back into a unit vector. CurrentTexture looks up the texture for the current frame, so
 * FrameTextures must be filled before it is read.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionGame.GameResources.Models
{
    public class CharacterSet
    {
        public int Key { get; set; }
        public Dictionary<Frame, Texture2D> FrameTextures { get; private set; }
        public Frame CurrentFrame { get; set; }

        /// <summary>
        /// Pixel size of one frame; FileCharacterSetRepository cuts sheet cells of exactly this
        /// size.
        /// </summary>
        public static readonly int DRAW_WIDTH = 32;
        public static readonly int DRAW_HEIGHT = 48;

        public CharacterSet()
        {
            // New sets face down, so a copy also starts facing down whatever frame the source
            // shows.
            this.CurrentFrame = Frame.Down;
            this.FrameTextures = new Dictionary<Frame, Texture2D>();
        }

        public Texture2D CurrentTexture
        {
            get
            {
                // Throws KeyNotFoundException if the current frame has no texture in the
                // dictionary.
                return this.FrameTextures[CurrentFrame];
            }
        }

        /// <summary>
        /// The copy shares the same FrameTextures dictionary instance as the source, so a texture
        /// added to one appears in both, while CurrentFrame is independent.
        /// </summary>
        public CharacterSet Copy()
        {
            return new CharacterSet()
            {
                Key = this.Key,
                FrameTextures = this.FrameTextures
            };
        }

        /// <summary>
        /// Only components exactly equal to 1 or -1 change the frame. Y is checked after X, so (1,
        /// 1) ends as Down, and (0.5, 0) or (0, 0) leave the frame unchanged.
        /// </summary>
        public void SetDirection(Vector2 direction)
        {
            if (direction.X == 1)
            {
                CurrentFrame = Frame.Right;
            }
            else if (direction.X == -1)
            {
                CurrentFrame = Frame.Left;
            }

            if (direction.Y == 1)
            {
                CurrentFrame = Frame.Down;
            }
            else if (direction.Y == -1)
            {
                CurrentFrame = Frame.Up;
            }
        }

        public Vector2 GetDirection()
        {
            float x = 0;
            float y = 0;

            // Every frame of a direction, steps included, maps to the same unit vector; a Frame
            // value outside the enum returns (0, 0).
            if(CurrentFrame == Frame.Up || 
                CurrentFrame == Frame.Up_1 || 
                CurrentFrame == Frame.Up_2 || 
                CurrentFrame == Frame.Up_3)
            {
                x = 0;
                y = -1;
            }
            else if (CurrentFrame == Frame.Down ||
                CurrentFrame == Frame.Down_1 ||
                CurrentFrame == Frame.Down_2 ||
                CurrentFrame == Frame.Down_3)
            {
                x = 0;
                y = 1;
            }
            else if (CurrentFrame == Frame.Left ||
                CurrentFrame == Frame.Left_1 ||
                CurrentFrame == Frame.Left_2 ||
                CurrentFrame == Frame.Left_3)
            {
                x = -1;
                y = 0;
            }
            else if (CurrentFrame == Frame.Right ||
                CurrentFrame == Frame.Right_1 ||
                CurrentFrame == Frame.Right_2 ||
                CurrentFrame == Frame.Right_3)
            {
                x = 1;
                y = 0;
            }

            return new Vector2(x, y);
        }

        public enum Frame
        {
            Up, Up_1, Up_2, Up_3,
            Down, Down_1, Down_2, Down_3,
            Left, Left_1, Left_2, Left_3,
            Right, Right_1, Right_2, Right_3
        }

    }
}
