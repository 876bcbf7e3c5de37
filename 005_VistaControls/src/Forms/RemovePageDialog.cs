using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Vista.Controls.Forms
{
    /// <summary>
    /// Asked before a page that still holds keys is removed: remove the keys with it, or move
    /// them to one of MoveToPages (page ID to page name). OK gives the choice in Options and, for
    /// a move, the page in SelectedMoveToPage.
    /// </summary>
    public class RemovePageDialog : Form
    {
        private readonly RadioButton rbRemove;
        private readonly RadioButton rbMove;
        private readonly ComboBox cbPages;
        private readonly Button btnOK;
        private readonly Button btnCancel;
        private SortedList moveToPages = new SortedList();

        public RemovePageDialog()
        {
            Text = "Remove Page";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 130);

            var label = new Label { Text = "This page holds keys.", Location = new Point(12, 10), AutoSize = true };
            rbRemove = new RadioButton { Text = "Remove the keys with the page", Location = new Point(12, 32), AutoSize = true, Checked = true };
            rbMove = new RadioButton { Text = "Move the keys to page:", Location = new Point(12, 58), AutoSize = true };
            cbPages = new ComboBox { Location = new Point(160, 56), Width = 128, DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false };
            btnOK = new Button { Text = "OK", Location = new Point(132, 96), DialogResult = DialogResult.OK };
            btnCancel = new Button { Text = "Cancel", Location = new Point(213, 96), DialogResult = DialogResult.Cancel };

            rbMove.CheckedChanged += (s, e) => cbPages.Enabled = rbMove.Checked;
            // A move needs a page to move to; with none to offer only removal is possible.
            btnOK.Click += (s, e) =>
            {
                if (rbMove.Checked && cbPages.SelectedIndex < 0)
                    DialogResult = DialogResult.None;
            };

            Controls.AddRange(new Control[] { label, rbRemove, rbMove, cbPages, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Pages the keys may be moved to, page ID to page name, in the order they are offered.
        /// </summary>
        public SortedList MoveToPages
        {
            get { return moveToPages; }
            set
            {
                moveToPages = value ?? new SortedList();
                cbPages.Items.Clear();
                foreach (DictionaryEntry page in moveToPages)
                    cbPages.Items.Add(page.Value);
                if (cbPages.Items.Count > 0)
                    cbPages.SelectedIndex = 0;
                rbMove.Enabled = cbPages.Items.Count > 0;
            }
        }

        public RemoveOptions Options => rbMove.Checked ? RemoveOptions.MoveToPage : RemoveOptions.Remove;

        /// <summary>ID of the page chosen to move the keys to, or -1 when none is chosen.</summary>
        public int SelectedMoveToPage => cbPages.SelectedIndex < 0 ? -1 : (int)moveToPages.GetKey(cbPages.SelectedIndex);
    }
}
