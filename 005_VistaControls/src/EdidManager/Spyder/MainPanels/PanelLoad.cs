using System;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls.Generic;

namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
    /// <summary>
    /// Chooses the EDID block to program or verify: the Spyder factory default or one loaded from
    /// a file. Optionally the block is shown in the editor before it is used.
    /// </summary>
    public class PanelLoad : EdidManagerPanelBase
    {
        private readonly RadioButton rbFactory = new RadioButton();
        private readonly RadioButton rbFile = new RadioButton();
        private readonly TextBox txtFile = new TextBox();
        private readonly Button btnBrowse = new Button();
        private readonly CheckBox chkEdit = new CheckBox();

        public PanelLoad()
        {
            lblHeader.Text = "Load EDID";
            lblBody.Text = "Choose the EDID information to use: the Spyder factory default, or EDID previously saved to a file.";

            rbFactory.Text = "Spyder factory default EDID";
            rbFactory.AutoSize = true;
            rbFactory.Checked = true;
            rbFactory.Location = new System.Drawing.Point(45, 10);
            rbFile.Text = "EDID from a file:";
            rbFile.AutoSize = true;
            rbFile.Location = new System.Drawing.Point(45, 34);
            txtFile.Location = new System.Drawing.Point(63, 58);
            txtFile.Width = 210;
            btnBrowse.Text = "Browse...";
            btnBrowse.Location = new System.Drawing.Point(279, 57);
            chkEdit.Text = "Show the EDID editor before continuing";
            chkEdit.AutoSize = true;
            chkEdit.Location = new System.Drawing.Point(45, 94);
            pnlBody.Controls.AddRange(new Control[] { rbFactory, rbFile, txtFile, btnBrowse, chkEdit });

            rbFactory.CheckedChanged += (s, e) => OnButtonStateChanged(EventArgs.Empty);
            txtFile.TextChanged += (s, e) => OnButtonStateChanged(EventArgs.Empty);
            btnBrowse.Click += btnBrowse_Click;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            string fileName = browseForEdidFile(DialogType.LoadDialog);
            if (fileName.Length > 0)
            {
                txtFile.Text = fileName;
                rbFile.Checked = true;
            }
        }

        public override void LoadPanel()
        {
            chkEdit.Checked = State.ShowEDIDEditor;
        }

        public override void GetButtonState(WizardButtonState state)
        {
            state.Set(true, rbFactory.Checked || txtFile.Text.Trim().Length > 0, ButtonName.Cancel);
        }

        /// <summary>
        /// Loads the chosen block into State; a file that cannot be read keeps the wizard here.
        /// </summary>
        public override void GetNextPanel(ref bool cancel, ref EdidPanel nextPanel)
        {
            if (rbFactory.Checked)
            {
                State.LoadedEdid = SpyderEdidData.FactoryDefault;
            }
            else
            {
                EdidData data = new EdidData();
                if (!data.Load(txtFile.Text.Trim()))
                {
                    MessageBox.Show(this, "The EDID file could not be read.", "Load EDID", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    cancel = true;
                    return;
                }
                State.LoadedEdid = data;
            }

            State.ShowEDIDEditor = chkEdit.Checked;
            nextPanel = State.ShowEDIDEditor ? EdidPanel.Edit : EdidPanel.Program;
        }
    }
}
