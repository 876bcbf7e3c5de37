using System;
using System.Windows.Forms;
using Vista.Controls.Generic;

namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
    /// <summary>
    /// Saves the recorded (and possibly edited) EDID block to a file.
    /// </summary>
    public class PanelSave : EdidManagerPanelBase
    {
        private readonly Label lblFile = new Label();
        private readonly TextBox txtFile = new TextBox();
        private readonly Button btnBrowse = new Button();

        public PanelSave()
        {
            lblHeader.Text = "Save EDID";
            lblBody.Text = "Choose the file to save the EDID information to.";

            lblFile.Text = "File:";
            lblFile.AutoSize = true;
            lblFile.Location = new System.Drawing.Point(25, 13);
            txtFile.Location = new System.Drawing.Point(63, 10);
            txtFile.Width = 210;
            btnBrowse.Text = "Browse...";
            btnBrowse.Location = new System.Drawing.Point(279, 9);
            pnlBody.Controls.AddRange(new Control[] { lblFile, txtFile, btnBrowse });

            txtFile.TextChanged += (s, e) => OnButtonStateChanged(EventArgs.Empty);
            btnBrowse.Click += (s, e) =>
            {
                string fileName = browseForEdidFile(DialogType.SaveDialog);
                if (fileName.Length > 0)
                    txtFile.Text = fileName;
            };
        }

        public override void LoadPanel()
        {
            txtFile.Text = State.SaveFileName;
        }

        public override void GetButtonState(WizardButtonState state)
        {
            state.Set(true, State.LoadedEdid != null && txtFile.Text.Trim().Length > 0, ButtonName.Cancel);
        }

        /// <summary>
        /// Writes the file; a failed write keeps the wizard here.
        /// </summary>
        public override void GetNextPanel(ref bool cancel, ref EdidPanel nextPanel)
        {
            State.SaveFileName = txtFile.Text.Trim();
            if (State.LoadedEdid == null || !State.LoadedEdid.Save(State.SaveFileName))
            {
                MessageBox.Show(this, "The EDID file could not be written.", "Save EDID", MessageBoxButtons.OK, MessageBoxIcon.Error);
                cancel = true;
                return;
            }
            nextPanel = EdidPanel.Finished;
        }
    }
}
