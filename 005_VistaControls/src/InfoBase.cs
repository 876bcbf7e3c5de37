using System;

namespace Vista.Controls
{
    /// <summary>
    /// What a control hands to the others when the user picks an item: a name, the item's index
    /// (its row or place in a list) and its ID in the system data. The two-value constructor uses
    /// the one number for both. Thumbnail and InfoString are the picture and the second line that
    /// the grids draw for the item.
    /// </summary>
    [Serializable]
    public class InfoBase
    {
        protected string name;
        protected int index;
        protected int id;
        protected string thumbnail = string.Empty;
        protected string infoString = string.Empty;

        public InfoBase(string name, int index) : this(name, index, index)
        {
        }

        public InfoBase(string name, int index, int id)
        {
            this.name = name;
            this.index = index;
            this.id = id;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public string Thumbnail
        {
            get { return thumbnail; }
            set { thumbnail = value; }
        }

        public string InfoString
        {
            get { return infoString; }
            set { infoString = value; }
        }
    }
}
