/*
 * Loads character sets from a CSV file when constructed and keeps them by key. Each row gives a
 * set key and a texture key. The sheet for that texture is fetched from the raw content manager,
 * and SetFrame copies sixteen 32 by 48 cells into separate frame textures. GetContent serves the
 * finished sets and returns null for unknown keys. GetKeys lists the keys in file order.
 */
using System.Collections.Generic;
using System.IO;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Color = Microsoft.Xna.Framework.Color;

namespace ActionGame.GameResources.Repository
{
    public class FileCharacterSetRepository : IGameContentRepository<CharacterSet>
    {
        private IDictionary<int, CharacterSet> ContentByKey { get; set; }
        private IList<int> Keys { get; set; }

        private readonly IRawContentManager rawContentManager; 

        public FileCharacterSetRepository(IRawContentManager rawContentManager, string filename)
        {
            this.rawContentManager = rawContentManager;

            ContentByKey = new Dictionary<int, CharacterSet>();
            Keys = new List<int>();

            Load(filename);
        }

        public CharacterSet GetContent(int key)
        {
            CharacterSet characterSet = null;

            if (ContentByKey.ContainsKey(key))
            {
                characterSet = ContentByKey[key];
            }

            return characterSet;
        }

        public IList<int> GetKeys()
        {
            // Returns the live list, so a caller's changes to it show up in the repository.
            return Keys;
        }

        private void Load(string filename)
        {
            string line = null;
            string[] split = null;

            using StreamReader reader = new StreamReader(File.OpenRead(filename));

            //Jump past the header
            reader.ReadLine();

            while ((line = reader.ReadLine()) != null)
            {
                split = line.Split(',');

                // A blank line splits into one empty field, so this skips blank rows and rows
                // without a key.
                if (split[0].Equals(""))
                {
                    continue;
                }

                this.LoadContent(split);
            }

            reader.Close();
        }

        private void LoadContent(string[] lineContents)
        {
            CharacterSet characterSet = null;

            characterSet = new CharacterSet()
            {
                Key = int.Parse(lineContents[0])
            };
            
            Texture2D rawTexture = rawContentManager.TextureRepository.GetContent(int.Parse(lineContents[1]));

            // Each direction uses sheet columns 0, 1, 0, 2 in turn, so its third frame repeats its
            // first cell. Rows run up, down, left, right, so the sheet must be at least 96 by 192
            // pixels for every cell to lie inside it.
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Up, 0, 0);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Up_1, 1, 0);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Up_2, 0, 0);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Up_3, 2, 0);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Down, 0, 1);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Down_1, 1, 1);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Down_2, 0, 1);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Down_3, 2, 1);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Left, 0, 2);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Left_1, 1, 2);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Left_2, 0, 2);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Left_3, 2, 2);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Right, 0, 3);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Right_1, 1, 3);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Right_2, 0, 3);
            SetFrame(characterSet, rawTexture, CharacterSet.Frame.Right_3, 2, 3);

            // Dictionary.Add throws on a duplicate key. Because it runs before Keys.Add, the key
            // list is left unchanged when that happens.
            ContentByKey.Add(characterSet.Key, characterSet);
            Keys.Add(characterSet.Key);
        }

        /// <summary>
        /// The rectangle selects the source cell on the sheet. For example, Left_3 at column 2, row
        /// 2 reads the 32 by 48 area starting at pixel (64, 96). The pixels go into a new texture
        /// on the same graphics device, so each frame is its own texture even when cells repeat.
        /// </summary>
        private void SetFrame(CharacterSet characterSet, Texture2D rawTexture, CharacterSet.Frame frame, int x, int y)
        {
            int width = CharacterSet.DRAW_WIDTH;
            int height = CharacterSet.DRAW_HEIGHT;
            Texture2D texture = new Texture2D(rawTexture.GraphicsDevice, width, height);
            Color[] data = new Color[width * height];
            Rectangle destRectangle = new Rectangle();

            destRectangle = new Rectangle(
                x * width,
                y * height,
                width,
                height);

            rawTexture.GetData(0, destRectangle, data, 0, data.Length);
            texture.SetData(data);

            characterSet.FrameTextures.Add(frame, texture);
        }
    }
}
