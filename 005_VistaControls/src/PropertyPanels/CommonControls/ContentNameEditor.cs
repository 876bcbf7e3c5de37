/*
 * Wraps a text box so that a name change is reported once per edit. Entering the box records the
 * starting text, and pressing Enter or leaving the box compares the text against it. The Text
 * property writes the box and resets that baseline, so values set by code never count as edits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    /// <summary>
    /// A caption and a one-line name box for the property panels. TextEditComplete is raised
    /// once the user has changed the name and then presses Enter or leaves the box; Escape puts
    /// back the name the box had when the edit began. ShowKarats shows a marker between the
    /// caption and the box.
    /// </summary>
    public class ContentNameEditor : UserControl
    {
        private readonly Label lblCaption = new Label();
        private readonly Label lblKarats = new Label();
        private readonly TextBox txtName = new TextBox();
        private string textAtEditStart = string.Empty;

        public event EventHandler TextEditComplete;

        public ContentNameEditor()
        {
            lblCaption.AutoSize = true;
            lblCaption.Dock = DockStyle.Left;
            lblCaption.TextAlign = ContentAlignment.MiddleLeft;
            lblKarats.AutoSize = true;
            lblKarats.Dock = DockStyle.Left;
            lblKarats.Text = "\u00BB";
            lblKarats.TextAlign = ContentAlignment.MiddleLeft;
            txtName.Dock = DockStyle.Fill;

            // Docked controls are laid out last added first, so the caption takes the left edge,
            // the marker follows it, and the box fills what remains.
            Controls.Add(txtName);
            Controls.Add(lblKarats);
            Controls.Add(lblCaption);

            txtName.Enter += (s, e) => textAtEditStart = txtName.Text;
            txtName.Leave += (s, e) => completeEdit();
            txtName.KeyDown += txtName_KeyDown;
            // TextChanged still fires on every keystroke, unlike TextEditComplete.
            txtName.TextChanged += (s, e) => OnTextChanged(e);
        }

        [Browsable(true)]
        public string Label
        {
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }

        [Browsable(true)]
        public bool ShowKarats
        {
            get { return lblKarats.Visible; }
            set { lblKarats.Visible = value; }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return txtName.Text; }
            set
            {
                txtName.Text = value ?? string.Empty;
                textAtEditStart = txtName.Text;
            }
        }

        public void SelectAll()
        {
            txtName.SelectAll();
        }

        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                completeEdit();
                // Stops the key from being passed on to the text box as a key press.
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Restoring the text raises no TextEditComplete, and because the text then equals
                // the baseline, a later Leave raises none either.
                txtName.Text = textAtEditStart;
                e.SuppressKeyPress = true;
            }
        }

        private void completeEdit()
        {
            // If the edit began at "Cam 1" and Enter is pressed at "Cam 2", the event fires and
            // the baseline becomes "Cam 2", so the Leave that follows raises nothing.
            if (txtName.Text == textAtEditStart)
                return;
            textAtEditStart = txtName.Text;
            TextEditComplete?.Invoke(this, EventArgs.Empty);
        }
    }
}
