using System.Drawing;
using System.Windows.Forms;
using Vista.Controls.PropertyPanels.CommonControls;

namespace Vista.Controls.Generic
{
    /// <summary>
    /// Asks for one line of text, such as a name: the form's Text is the question, UserInput the
    /// answer (set it first to offer a default). OK or Enter accepts, Cancel or Escape does not.
    /// </summary>
    public class DialogInput : Form
    {
        private readonly ContentNameEditor txtInput = new ContentNameEditor();

        public DialogInput()
        {
            Text = "Enter Name";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 75);

            txtInput.Location = new Point(12, 12);
            txtInput.Size = new Size(276, 22);
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 42) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 42) };
            Controls.AddRange(new Control[] { txtInput, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>The text entered.</summary>
        public string UserInput
        {
            get { return txtInput.Text; }
            set { txtInput.Text = value; }
        }

        /// <summary>Shows the marker before the input box.</summary>
        public bool ShowKarats
        {
            get { return txtInput.ShowKarats; }
            set { txtInput.ShowKarats = value; }
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            txtInput.Focus();
            txtInput.SelectAll();
        }
    }
}
