using System;

namespace Vista.Controls
{
    /// <summary>
    /// A still image: its name, the file that is its thumbnail and an info line.
    /// </summary>
    [Serializable]
    public class StillInfo : InfoBase
    {
        public StillInfo(string name, string file, string info) : base(name, -1)
        {
            thumbnail = file;
            infoString = info;
        }
    }
}
