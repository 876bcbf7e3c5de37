/*
 * Shows a name box and three count boxes for a frame model in a fixed-size dialog. It keeps the
 * ModelInfo it was given in a private field. The SelectedModel setter stores a new ModelInfo made
 * from the value and fills the fields, clamping counts to 0..1000. The getter builds another
 * ModelInfo from the stored one and overwrites only the name and the three counts from the fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoRix;

namespace Vista.Controls.ParallelConfiguration.MainPanels.Common
{
    /// <summary>
    /// Edits the hardware of a frame's model (name, layers, outputs, DX4 boards) for a custom
    /// frame. SelectedModel gives a copy built from the fields; the model enum and hardware type
    /// stay those of the model that was set.
    /// </summary>
    public class FrameDetailsDialog : Form
    {
        private readonly TextBox txtName = new TextBox();
        /// <summary>
        /// A Maximum of 1000 caps every count; Minimum stays at the NumericUpDown default of 0.
        /// </summary>
        private readonly NumericUpDown numLayers = new NumericUpDown() { Maximum = 1000 };
        private readonly NumericUpDown numUniOutputs = new NumericUpDown() { Maximum = 1000 };
        private readonly NumericUpDown numDX4Boards = new NumericUpDown() { Maximum = 1000 };
        private ModelInfo model = new ModelInfo();

        public FrameDetailsDialog()
        {
            Text = "Frame Details";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 160);

            // Rows start at y 10 and step by 28, so after four rows y is 122. The buttons then sit
            // at 127, inside the 160-pixel client height.
            int y = 10;
            foreach (var field in new[] {
                new { Label = "Name:", Control = (Control)txtName }, new { Label = "Layers:", Control = (Control)numLayers },
                new { Label = "Outputs:", Control = (Control)numUniOutputs }, new { Label = "DX4 boards:", Control = (Control)numDX4Boards } })
            {
                Controls.Add(new Label() { Text = field.Label, Location = new Point(10, y + 3), AutoSize = true });
                field.Control.Location = new Point(100, y);
                field.Control.Width = 150;
                Controls.Add(field.Control);
                y += 28;
            }

            Button btnOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(94, y + 5) };
            Button btnCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(175, y + 5) };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public ModelInfo SelectedModel
        {
            get
            {
                // Starting from the stored model keeps the properties the dialog does not show.
                ModelInfo selected = new ModelInfo(model);
                selected.Name = txtName.Text;
                selected.Layers = (int)numLayers.Value;
                selected.UniOutputs = (int)numUniOutputs.Value;
                selected.DX4Boards = (int)numDX4Boards.Value;
                return selected;
            }
            set
            {
                model = new ModelInfo(value);
                txtName.Text = model.Name;
                // Clamping is needed because assigning Value outside Minimum..Maximum throws
                // ArgumentOutOfRangeException. For example, 1500 layers shows as 1000 and -3 as 0,
                // and SelectedModel then returns the clamped numbers.
                numLayers.Value = Math.Min(numLayers.Maximum, Math.Max(0, model.Layers));
                numUniOutputs.Value = Math.Min(numUniOutputs.Maximum, Math.Max(0, model.UniOutputs));
                numDX4Boards.Value = Math.Min(numDX4Boards.Maximum, Math.Max(0, model.DX4Boards));
            }
        }
    }
}
