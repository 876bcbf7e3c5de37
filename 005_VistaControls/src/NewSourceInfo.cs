using System;

namespace Vista.Controls
{
    /// <summary>
    /// Asks for a new source to be made at the given row of the source list.
    /// </summary>
    [Serializable]
    public class NewSourceInfo : InfoBase
    {
        public NewSourceInfo(int row) : base(String.Empty, row)
        {
        }
    }
}
