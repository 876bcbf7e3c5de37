#region Using Directives

using System;
using System.Windows.Forms;
using System.Drawing;

#endregion

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// A line entry as understood by the V64 tester ICE
    /// </summary>
    public class ScriptLineEntry
    {
        /// <summary>
        /// The type of line (eg Debug)
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// The RegMap Name, if applicable
        /// </summary>
        public string RegMap { get; set; }
        /// <summary>
        /// The frame number (slot) on which to update, if applicable.
        /// </summary>
        public int? Frame { get; set; }
        /// <summary>
        /// The port number on which to update, if applicable.
        /// </summary>
        public int? Port { get; set; }
        /// <summary>
        /// The name of the item
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The value of the item
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The actual list item added to the list
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// The background color to make this line
        /// </summary>
        public Color? Background { get; set; }
        /// <summary>
        /// The forecolor to make this line
        /// </summary>
        public Color? Foreground { get; set; }

        /// <summary>
        /// Converts the line into a ListViewItem object
        /// </summary>
        /// <returns></returns>
        public ListViewItem ToListViewItem()
        {
            // Fills the new item through the same routine that refreshes existing rows, so both
            // keep one column layout.
            ListViewItem lvi = new System.Windows.Forms.ListViewItem();

            this.UpdateListViewItem(lvi);

            return lvi;
        }
        /// <summary>
        /// Re-initializes the insides of the item to match this object
        /// </summary>
        /// <param name="item"></param>
        public void UpdateListViewItem(ListViewItem item)
        {
            // Pads to six sub-items so indexes 0 to 5 below exist. A new item already has one
            // sub-item for its text, so five are added. Extra sub-items are left untouched.
            while (item.SubItems.Count < 6)
                item.SubItems.Add(string.Empty);

            // Sub-item 0 is the item's own text, so Type shows in the first column.
            item.SubItems[0].Text = this.Type;
            item.SubItems[1].Text = this.RegMap;
            // A missing frame or port shows as an empty cell, not as zero.
            item.SubItems[2].Text = !this.Frame.HasValue ? string.Empty : this.Frame.ToString();
            item.SubItems[3].Text = !this.Port.HasValue ? string.Empty : this.Port.ToString();
            item.SubItems[4].Text = this.Name;
            item.SubItems[5].Text = this.Value == null ? string.Empty : this.Value.ToString();

            item.Tag = this.Tag;

            // Colours are applied only when set. Reusing an item for a line with no colour keeps
            // the colour of the previous line.
            if (this.Background != null && this.Background.HasValue)
                item.BackColor = (Color)this.Background;
            if (this.Foreground != null && this.Foreground.HasValue)
                item.ForeColor = (Color)this.Foreground;
        }
    }
}
