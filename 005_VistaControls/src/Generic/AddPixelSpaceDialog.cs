using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoRix;
using Vista.SystemManager.Net;

namespace Vista.Controls.Generic
{
    /// <summary>
    /// Adds a pixel space: its name and its rectangle in the system's pixel coordinates. OK adds
    /// it under the lowest free pixel space ID; Cancel adds nothing.
    /// </summary>
    public class AddPixelSpaceDialog : Form
    {
        private readonly SystemMgrClient smc;
        private readonly TextBox txtName = new TextBox();
        private readonly NumericUpDown numX = newNumber(-32768, 32767, 0);
        private readonly NumericUpDown numY = newNumber(-32768, 32767, 0);
        private readonly NumericUpDown numWidth = newNumber(1, 32767, 1920);
        private readonly NumericUpDown numHeight = newNumber(1, 32767, 1080);

        public AddPixelSpaceDialog(SystemMgrClient smc)
        {
            this.smc = smc;

            Text = "Add PixelSpace";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 190);

            txtName.Text = "PixelSpace";
            addRow("Name", txtName, 0);
            addRow("X", numX, 1);
            addRow("Y", numY, 2);
            addRow("Width", numWidth, 3);
            addRow("Height", numHeight, 4);

            Button btnOk = new Button { Text = "OK", Location = new Point(92, 155) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(173, 155) };
            btnOk.Click += (s, e) => { if (AddPixelSpace()) { DialogResult = DialogResult.OK; Close(); } };
            Controls.AddRange(new Control[] { btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>The pixel space the dialog describes, with ID -1 until it is added.</summary>
        public PixelSpace PixelSpace
        {
            get
            {
                return new PixelSpace(-1, txtName.Text.Trim(),
                    new Rectangle((int)numX.Value, (int)numY.Value, (int)numWidth.Value, (int)numHeight.Value));
            }
        }

        /// <summary>
        /// Adds the pixel space on the server. A blank name, or no connection object, adds
        /// nothing and returns false.
        /// </summary>
        public bool AddPixelSpace()
        {
            PixelSpace ps = PixelSpace;
            if (smc == null || ps.Name.Length == 0)
                return false;

            PixelSpaceSortedList existing = smc.GetPixelSpaces(smc.CurrentAccessType);
            int id = 0;
            while (existing != null && existing.ContainsKey(id))
                id++;

            smc.AddPixelSpace(smc.CurrentAccessType, id, ps);
            return true;
        }

        private void addRow(string label, Control control, int row)
        {
            int y = 12 + row * 27;
            Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
            control.Location = new Point(80, y);
            control.Size = new Size(168, 22);
            Controls.Add(control);
        }

        private static NumericUpDown newNumber(int min, int max, int value)
        {
            return new NumericUpDown { Minimum = min, Maximum = max, Value = value };
        }
    }
}
