/*
 * Keeps a character grid as one flat string of Width·Height characters, where a cell sits at index
 * row·Width+col. Both constructors and Startup rerun Clear after any size change, so the string is
 * refilled with spaces. InsertText lengthens the string, while OverwriteText keeps its length.
 */
using System.Collections.Generic;

namespace Vista.Controller.Modules
{
    public class CharDisplay
    {
        public int Width = 40;
        public int Height = 2;
        public string DisplayText = string.Empty;

        #region Construction

        public CharDisplay()
        {
            Clear();
        }

        public CharDisplay(int width, int height)
        {
            Width = width;
            Height = height;
            Clear();
        }

        #endregion

        public void Startup(int width, int height)
        {
            Width = width;
            Height = height;
            Clear();
        }

        #region Methods

        public void Clear()
        {
            DisplayText = new string(' ', Width * Height);
        }

        public void InsertText(int row, int col, string val)
        {
            DisplayText = DisplayText.Insert(row * Width + col, val);
        }

        #endregion

        // Text snippet needs to be the same size as the overwrite text
        public void OverwriteText(int row, int startPos, string val)
        {
            int start = val.Length;

            try
            {
                // Removing val.Length characters and inserting val keeps the length unchanged; for
                // example, row 1, startPos 3 and Width 40 write at index 43. A position past the
                // end throws, the exception is swallowed, and the text stays as it was.
                string removed = DisplayText.Remove(startPos + row * Width, start);
                DisplayText = removed.Insert(startPos + row * Width, val);
            }
            catch { }
        }
    }

}
