#region Using Directives

using System;

#endregion

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// Represents an executable script
    /// </summary>
    public class PopUpScript
    {
        /// <summary>
        /// Name of the script
        /// </summary>
        public string Name;
        /// <summary>
        /// Index of the script
        /// </summary>
        public int Index;

        /// <summary>
        /// Construct a new object
        /// </summary>
        /// <param name="name"></param>
        /// <param name="index"></param>
        public PopUpScript(string name, int index)
        {
            // Both values are stored as given, with no check for a null name or a negative index.
            this.Name = name;
            this.Index = index;
        }
    }
}
