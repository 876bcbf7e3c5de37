using System;
using System.Drawing;
using System.Windows.Forms;

namespace Calrevel.Spyder.Server
{
    /// <summary>
    /// Asks which USB bus to open when a frame has more than one: the index runs from 0 to
    /// Maximum, and the dialog answers OK with the chosen Value or Cancel.
    /// </summary>
    public class SelectDeviceIndexForm : Form
    {
        private readonly NumericUpDown index = new NumericUpDown();

        public SelectDeviceIndexForm()
        {
            Text = "Select Device";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(230, 80);

            Label label = new Label { Text = "Device index:", Location = new Point(12, 14), AutoSize = true };
            index.Location = new Point(110, 12);
            index.Width = 100;
            index.Minimum = 0;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(54, 46) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(135, 46) };
            Controls.AddRange(new Control[] { label, index, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public int Maximum
        {
            get { return (int)index.Maximum; }
            set { index.Maximum = value; }
        }

        public int Value
        {
            get { return (int)index.Value; }
            set { index.Value = value; }
        }
    }
}
