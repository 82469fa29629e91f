/*
 * Reads tile set definitions from a CSV file when constructed, but builds each tile texture only
 * on first request. A definition gives a source texture key, a pixel rectangle, passability and an
 * animation sequence. GetContent returns a cached TileSet if one exists. Otherwise it cuts the
 * rectangle out of the source texture, caches the result and returns it; unknown keys return null.
 * GetKeys lists every defined key, built or not.
 */
using System.Collections.Generic;
using System.IO;
using ActionGame.GameResources.Manager;
using ActionGame.GameResources.Models;
using ActionGame.RawResources.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ActionGame.GameResources.Repository
{
    class FileTileSetRepository : IGameContentRepository<TileSet>
    {
        private IDictionary<int, TileSet> ContentByKey { get; set; }
        private IList<int> Keys { get; set; }

        /// <summary>
        /// Parsed rows waiting to be built; an entry stays here after its TileSet is cached.
        /// </summary>
        private IDictionary<int, TileSetDefinition> DefinitionsByKey { get; set; }
        private readonly IRawContentManager rawContentManager;

        public FileTileSetRepository(IRawContentManager rawContentManager, string filename)
        {
            this.rawContentManager = rawContentManager;
            ContentByKey = new Dictionary<int, TileSet>();
            DefinitionsByKey = new Dictionary<int, TileSetDefinition>();
            Keys = new List<int>();

            Load(filename);
        }

        public TileSet GetContent(int key)
        {
            TileSet tileSet = null;

            if (ContentByKey.ContainsKey(key))
            {
                tileSet = ContentByKey[key];
            }
            else if (DefinitionsByKey.ContainsKey(key))
            {
                // The first request builds and caches the tile set, so later requests take the
                // branch above.
                tileSet = LoadDefinition(DefinitionsByKey[key]);
            }

            return tileSet;
        }

        public IList<int> GetKeys()
        {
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
            TileSetDefinition tileSetDefinition = new TileSetDefinition();

            tileSetDefinition.Key = int.Parse(lineContents[0]);
            tileSetDefinition.TextureKey = int.Parse(lineContents[1]);
            tileSetDefinition.X = int.Parse(lineContents[2]);
            tileSetDefinition.Y = int.Parse(lineContents[3]);
            tileSetDefinition.Width = int.Parse(lineContents[4]);
            tileSetDefinition.Height = int.Parse(lineContents[5]);            
            tileSetDefinition.Passable = bool.Parse(lineContents[6]);
            // The sequence column holds integers separated by pipes, so 3|4|5 becomes [3, 4, 5],
            // and an empty column gives an empty list.
            if (!lineContents[7].Equals(""))
            {
                tileSetDefinition.AnimationSequence = new List<int>(System.Array.ConvertAll<string, int>(lineContents[7].Split('|'), int.Parse));
            } 
            else
            {
                tileSetDefinition.AnimationSequence = new List<int>();
            }

            DefinitionsByKey.Add(tileSetDefinition.Key, tileSetDefinition);
            Keys.Add(tileSetDefinition.Key);
        }

        /// <summary>
        /// Copies the definition's rectangle from the source texture into a new texture of the same
        /// size. For example, a 32 by 32 rectangle at (32, 0) copies 1024 colours.
        /// </summary>
        private TileSet LoadDefinition(TileSetDefinition definition)
        { 
            TileSet tileSet = null;
            Texture2D rawTexture = rawContentManager.TextureRepository.GetContent(definition.TextureKey);

            Texture2D texture = new Texture2D(rawTexture.GraphicsDevice, definition.Width, definition.Height);
            Rectangle destRectangle = new Rectangle(definition.X, definition.Y, definition.Width, definition.Height);
            Color[] data = new Color[definition.Width * definition.Height];

            rawTexture.GetData(0, destRectangle, data, 0, data.Length);
            texture.SetData(data);

            // The tile set keeps a reference to this repository and shares the definition's
            // AnimationSequence list rather than a copy.
            tileSet = new TileSet(this)
            {
                Key = definition.Key,
                Texture = texture,
                Passable = definition.Passable,
                AnimationSequence = definition.AnimationSequence
            };

            // Only reached for keys not yet in ContentByKey, so Add never meets a duplicate here.
            ContentByKey.Add(tileSet.Key, tileSet);

            return tileSet;
        }
    }
}
