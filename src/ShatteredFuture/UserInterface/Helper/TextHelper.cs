/*
 * Wraps a string into lines that fit a pixel width. It inserts line breaks between space-separated
 * words and estimates how many characters fit from the font's average character width.
 */
namespace ActionGame.UserInterface.Helper
{ 
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// Text helper.
    /// </summary>
    public class TextHelper
    {      

        /// <summary>
        /// Gets the cropped text.
        /// </summary>
        /// <returns>The cropped text.</returns>
        /// <param name="raw">Raw.</param>
        /// <param name="font">Font.</param>
        /// <param name="maxWidth">Max width.</param>
        public static string GetCroppedText(string raw, SpriteFont font, int maxWidth)
        {
            // Null or empty input yields an empty string rather than null.
            if (raw == null || raw.Equals(string.Empty))
            {
                return string.Empty;
            }

            string cropped = raw;
            var measure = font.MeasureString(raw);

            // Text that already fits is returned unchanged, with no trailing space added.
            if ((int)measure.X > maxWidth)
            {
                // Example: a 300-pixel measure over 30 characters gives 10 pixels each, so a
                // maxWidth of 120 allows 12 characters per line.
                var width = measure.X / raw.Length;
                var maxCharCount = (int)(maxWidth / width);
                string[] splitString = raw.Split(' ');

                cropped = string.Empty;

                var charCount = 0;
                for (int i = 0; i < splitString.Length; i++)
                {
                    // Each appended word adds its length plus one for its trailing space, and the
                    // break goes before the word that would pass the limit.
                    if (charCount + splitString[i].Length > maxCharCount)
                    {
                        cropped += "\n";
                        charCount = 0;
                    }

                    cropped += splitString[i] + " ";
                    charCount += splitString[i].Length + 1;
                }
            }

            return cropped;
        }
    }
}
