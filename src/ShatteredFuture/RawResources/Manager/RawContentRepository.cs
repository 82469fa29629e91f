/*
 * Caches loaded content by name. The first GetContent for a name calls the supplied loader, and
 * later calls return the same instance. An integer key is turned into a name through the map read
 * from the key file in the constructor, so keyed and named lookups of the same asset share one
 * cached object.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ActionGame.RawResources.Manager
{
    /// <summary>
    /// Loads each asset once by its content name; integer keys name assets through a Key,Name csv file.
    /// </summary>
    public class RawContentRepository<T>
    {
        private readonly Func<string, T> load;
        private IDictionary<string, T> ContentByName { get; set; }
        private IDictionary<int, string> NamesByKey { get; set; }

        public RawContentRepository(Func<string, T> load, string keyFilename)
        {
            this.load = load;
            ContentByName = new Dictionary<string, T>();
            NamesByKey = new Dictionary<int, string>();

            if (keyFilename != null)
            {
                LoadKeys(keyFilename);
            }
        }

        /// <summary>
        /// Names are compared exactly, so "music\\title" and "music/title" would each be loaded and
        /// cached separately; if load throws, nothing is cached and the next call tries again.
        /// </summary>
        public T GetContent(string name)
        {
            if (!ContentByName.ContainsKey(name))
            {
                ContentByName.Add(name, load(name));
            }

            return ContentByName[name];
        }

        public T GetContent(int key)
        {
            // A key absent from the key file throws KeyNotFoundException, and so does every key
            // when no key file was given.
            return GetContent(NamesByKey[key]);
        }

        /// <summary>
        /// Skips lines whose first field is empty. Every other line needs an integer key and a name
        /// after the first comma, and a repeated key makes Add throw.
        /// </summary>
        private void LoadKeys(string filename)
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

                NamesByKey.Add(int.Parse(split[0]), split[1]);
            }

            reader.Close();
        }
    }
}
