/*
 * Radio-button picker with one button per InputConnector value, laid out in two columns. Clicking
 * a button sets Connector, whose setter checks the matching button and unchecks the rest.
 * ConnectorChanged is raised only when the value actually changes. Startup and Shutdown do
 * nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using FenvoRix;
using Vista.SystemManager.Net;

namespace Vista.Controls.PropertyPanels.CommonControls
{
    public class ConnectorType : UserControl,IControl
    {
        private InputConnector connector;

        private Container components;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputConnector Connector
        {
            get { return connector; }
            set
            {
                if (value != connector)
                {
                    connector = value;
                    // Every child is cast to UIRadioButton, which holds only while
                    // createConnectorList is the only code that adds controls.
                    foreach (UIRadioButton buttons in Controls)
                    {
                        // Tag holds the boxed enum value, so Object.Equals compares it by value
                        // with the new connector.
                        if (Object.Equals(buttons.Tag, value))
                            buttons.Checked = true;
                        else
                            buttons.Checked = false;
                    }
                    if (ConnectorChanged != null)
                        ConnectorChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler ConnectorChanged;
        public ConnectorType()
        {
            InitializeComponent();
            createConnectorList();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            this.Name = "ConnectorType";
            this.Size = new System.Drawing.Size(192, 72);
        }


        #endregion

        private void radio_Click(object sender, EventArgs e)
        {
            UIRadioButton buttons = (UIRadioButton)sender;
            if (buttons.Tag != null)
                Connector = (InputConnector)System.Enum.Parse(typeof(InputConnector), buttons.Tag.ToString(), true);
        }

        public void Startup(SystemMgrClient smc) { /* intentionally nothing */ }
        public void Shutdown() { /* intentionally nothing */ }
        #region ConnectorList

        public void createConnectorList()
        {
            // Saves the current selection before the buttons are rebuilt. In the constructor this
            // is the field's default, the enum value zero.
            InputConnector selected = Connector;
            Controls.Clear();
            InputConnector[] inputs = (InputConnector[])(Enum.GetValues(typeof(InputConnector)));
            int yLocation = 0;
            SuspendLayout();
            for (int i = 0; i < inputs.Length; i++)
            {
                int xLocation = 5;
                // Each column is half the client width. With the designer width of 192, buttons
                // are 91 wide, left ones sit at x=5 and right ones at x=101.
                int width = ClientRectangle.Width / 2;
                InputConnector value = inputs[i];
                string formattedName = (inputs[i]).ToString();
                // Only the label changes; Tag still carries HD15.
                if (formattedName == "HD15")
                    formattedName = "Analog";
                UIRadioButton button = new UIRadioButton();
                button.Width = width - 5;
                button.Text = formattedName;
                button.Tag = value;
                button.Checked = Object.Equals(selected, value);
                button.Click += new EventHandler(radio_Click);
                // Even indexes go to the left column and odd to the right; the row moves down only
                // after a right-hand button, so two buttons share each row.
                if (i % 2 == 0)
                {
                    button.Location = new Point(xLocation, yLocation);
                    button.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                }
                else
                {
                    button.Location = new Point(width + 5, yLocation);
                    button.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                    yLocation += button.Height;
                }
                Controls.Add(button);
            }
            // Passing false applies the layout change without forcing an immediate layout pass.
            ResumeLayout(false);
        }

        #endregion
    }
}
