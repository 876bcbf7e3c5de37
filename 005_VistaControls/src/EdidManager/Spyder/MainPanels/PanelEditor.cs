/*
 * Lets the user edit the loaded EDID in a wizard step: its established-timing flags, two standard
 * timings and the custom detailed timing block in slot 0. LoadPanel copies values from
 * State.LoadedEdid into the controls. setFromControls writes the checkboxes and standard-timing
 * fields back and recomputes the checksum. GetNextPanel runs that write-back and then picks the
 * next panel from State.MainOperation. The established-timing list is tied to the data by
 * reflection: each item's text is a property name, and the same name is used to write the value
 * back.
 */
using System;
using System.Windows.Forms;
using FenvoRix;
using EdidAspectRatio = FenvoRix.EdidData.EdidAspectRatio;
using EdidEstablishedTimings = FenvoRix.EdidData.EdidEstablishedTimings;
using EdidStandardTimingDescription = FenvoRix.EdidData.EdidStandardTimingDescription;
using EdidDetailedTimingDescription = FenvoRix.EdidData.EdidDetailedTimingDescription;

namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
    public partial class PanelEditor : EdidManagerPanelBase
    {
        /// <summary>
        /// Fills both aspect-ratio combos from every EdidAspectRatio member, keeping the enum value
        /// as the item value. The text drops "AR_" and turns underscores into spaces, so a member
        /// named AR_16_9 would be listed as "16 9".
        /// </summary>
        public PanelEditor()
        {
            InitializeComponent();

            //Turn off showing the tabs
            this.tabControlCustom.ShowTabs = false;

            string name;
            foreach (EdidAspectRatio value in Enum.GetValues(typeof(EdidAspectRatio)))
            {
                name = value.ToString().Replace("AR_", string.Empty);
                name = name.Replace("_"," ");
                cbUser1AspectRatio.Items.Add(name, value);
                cbUser2AspectRatio.Items.Add(name, value);
            }
        }

        public override void LoadPanel(){

            // Re-enabled on every load, because an earlier load with no EDID disabled the tabs.
            this.tabControl.Enabled = true;

            EdidData accessor = State.LoadedEdid;
            if (accessor == null)
            {
                this.tabControl.Enabled = false;
                MessageBox.Show(ParentForm,"Unable to load values because no EDID data is loaded.", "Unable to load", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //Load the checkbox for established timings
            EdidEstablishedTimings established = accessor.EstablishedTimings;
            // Only Boolean properties become checklist items, each named after its property and
            // checked to match its value, in the order GetProperties returns them. All other
            // properties are skipped.
            System.Reflection.PropertyInfo[] establishedTimings = established.GetType().GetProperties();
            bool value;
            this.chkEstablishedTimings.Items.Clear();
            foreach (System.Reflection.PropertyInfo prop in establishedTimings)
            {
                if (prop.PropertyType == typeof(Boolean))
                {
                    value = (bool)prop.GetValue(established,null);
                    this.chkEstablishedTimings.Items.Add(prop.Name, value);    
                }
            }

            //Handle the standard timing
            EdidStandardTimingDescription standardTimingOne = accessor.StandardTimings.StandardTiming1;
            // setControl is used so a value outside a control's range (HActive above 2048, refresh
            // above 120, or below 0) shows a warning instead of throwing out of LoadPanel.
            setControl(this.udUser1HActive, standardTimingOne.HActive);
            setControl(this.udUser1Refresh, standardTimingOne.RefreshRate);
            // The combo matches the enum value stored as each item's value in the constructor.
            this.cbUser1AspectRatio.SelectedValue = standardTimingOne.AspectRatio;

            EdidStandardTimingDescription standardTimingTwo = accessor.StandardTimings.StandardTiming2;
            setControl(this.udUser2HActive, standardTimingTwo.HActive);
            setControl(this.udUser2Refresh, standardTimingTwo.RefreshRate);
            this.cbUser2AspectRatio.SelectedValue = standardTimingTwo.AspectRatio;

            //Handle the custom descriptor block
            EdidDetailedTimingDescription customTimingBlock = accessor.GetDescriptionBlock(0) as EdidDetailedTimingDescription;
            // The 'as' cast gives null both when block 0 is missing and when it is not a detailed
            // timing, and either case shows the Not Set page with the reset link.
            if(customTimingBlock == null){
                //Custom timing block is not set, or is invalid
                this.tabControlCustom.SelectedTab = this.tabCustomNotSet;
                return;
            }

            this.propertyGridCustom.SelectedObject = customTimingBlock;
            this.tabControlCustom.SelectedTab = this.tabCustomDetails;

        }

        protected bool setFromControls()
        {
            try
            {
                EdidData accessor = State.LoadedEdid;
                if (accessor == null)
                {
                    return false;
                }

                //Set the established timing (checkboxes)
                EdidEstablishedTimings established = accessor.EstablishedTimings;
                System.Type type = established.GetType();

                int count = chkEstablishedTimings.Items.Count;
                for (int i = 0; i < count; i++)
                {
                    // The item text is the property name, so GetProperty(name) finds the same
                    // property LoadPanel read.
                    string name = chkEstablishedTimings.Items[i].ToString();
                    bool value = chkEstablishedTimings.CheckedIndices.Contains(i);
                    type.GetProperty(name).SetValue(established, value, null);
                }

                //Handle the standard timing
                EdidStandardTimingDescription timingOne = accessor.StandardTimings.StandardTiming1;
                // The (int) cast drops any fraction, so a refresh rate of 59.94 from the
                // two-decimal control is stored as 59.
                timingOne.HActive = (int)udUser1HActive.Value;
                timingOne.AspectRatio = (EdidAspectRatio)this.cbUser1AspectRatio.SelectedValue;
                timingOne.RefreshRate = (int)udUser1Refresh.Value;

                EdidStandardTimingDescription timingTwo = accessor.StandardTimings.StandardTiming2;
                timingTwo.HActive = (int)udUser2HActive.Value;
                timingTwo.AspectRatio = (EdidAspectRatio)this.cbUser2AspectRatio.SelectedValue;
                timingTwo.RefreshRate = (int)udUser2Refresh.Value;

                // Runs after every field write so the checksum covers the changed values.
                accessor.UpdateChecksum();

                return true;
            }
            catch (Exception ex)
            {
                // Any failure during the write-back ends here and returns false, which makes
                // GetNextPanel set cancel.
                MessageBox.Show(this.ParentForm, "Exception setting EDID from controls: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        protected void setControl(NumericUpDown control, decimal value)
        {
            try
            {
                control.Value = value;
            }
            catch (Exception ex)
            {
                string message = String.Format("Error setting control {0}: {1}.\r\n\r\nManually set the value in this control before proceeding",
                    control.Name,ex.Message);
                // Every control shares the same remember key, "errorLoadingEdidDetails".
                Vista.Controls.Forms.SmartMessageBox.Show(this.ParentForm,
                    message,
                    "Error",
                    Vista.Controls.Forms.RememberQuestion.DontShowAgain,
                    MessageBoxIcon.Warning,
                    MessageBoxButtons.OK,
                    "errorLoadingEdidDetails");
            }
        }

        public override void GetNextPanel(ref bool cancel, ref EdidPanel nextPanel)
        {
            // A failed write-back sets cancel, but nextPanel is still assigned below.
            if (!this.setFromControls())
            {
                cancel = true;
            }

            if (State.MainOperation == EdidOperation.RecordEdid)
            {
                nextPanel = EdidPanel.Save;
            }
            else if (State.MainOperation == EdidOperation.ProgramEdid)
            {
                nextPanel = EdidPanel.Program;
            }
            else if (State.MainOperation == EdidOperation.VerifyEdid)
            {
                // Verify goes to the same Program panel as Program.
                nextPanel = EdidPanel.Program;
            }
            else
            {
                //Unknown operation
                cancel = true;
            }
        }

        public override void GetButtonState(Vista.Controls.Generic.WizardButtonState state)
        {
            // Next is enabled even with no EDID loaded; setFromControls then returns false and
            // GetNextPanel cancels the step.
            state.NextEnabled = true;
        }

        private void lnkResetCustomTimingBlock_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Writes the factory-default block into slot 0, then reloads so the inner tabs and
                // property grid show the new block.
                State.LoadedEdid.SetDescriptionBlock(FenvoRix.SpyderEdidData.FactoryDefault, 0);
                this.LoadPanel();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this.ParentForm,
                    "Exception writing new timing block: " + ex.Message,
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}
