/*
 * Lets the user pick an output, read the EDID of the display connected to it, and store the result
 * in the shared wizard State. LoadPanel fills the drop-down list and restores the earlier choice.
 * The Read Now handler reads through smc, shows progress and the outcome in step1, and always
 * raises a button-state change so GetButtonState can reflect whether a read succeeded. Changing
 * the selection raises an image change, and getPanelImageResourceName picks the picture for the
 * selected output. GetNextPanel then routes to editing, programming or saving, depending on State.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Vista.SystemManager;
using FenvoRix;
using static FenvoRix.EdidData;

namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
    public partial class PanelRecord : EdidManagerPanelBase
    {
        public PanelRecord()
        {
            InitializeComponent();
        }

        public override void LoadPanel()
        {
            // The earlier State.Output is reselected only if the list contains an item equal to
            // it; otherwise the first item is chosen, and an empty list leaves nothing selected.
            cbOutput.DataSource = getOutputDesriptions();

            if (cbOutput.Items.Contains(State.Output))
            {
                cbOutput.SelectedItem = State.Output;
            }
            else
            {
                if (cbOutput.Items.Count > 0)
                    cbOutput.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Set only by a successful read on this panel and cleared at the start of each read, so a
        /// LoadedEdid left over from elsewhere does not satisfy GetButtonState by itself.
        /// </summary>
        private bool edidRecorded;

        public override void GetButtonState(Vista.Controls.Generic.WizardButtonState state)
        {
            state.Set(true, State.LoadedEdid != null && edidRecorded, Vista.Controls.Generic.ButtonName.Cancel);
        }

        public override void GetNextPanel(ref bool cancel, ref EdidPanel nextPanel)
        {
            // ShowEDIDEditor takes priority over MainOperation; any operation other than
            // ProgramEdid leads to Save.
            if (State.ShowEDIDEditor)
            {
                nextPanel = EdidPanel.Edit;
            }
            else if (State.MainOperation == EdidOperation.ProgramEdid)
            {
                nextPanel = EdidPanel.Program;
            }
            else
            {
                nextPanel = EdidPanel.Save;
            }
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            // Cleared first so that a read that fails or never runs (no smc or no selection)
            // leaves the flag false; the button-state event at the end fires in every case.
            edidRecorded = false;

            if (smc != null)
            {
                OutputDescription outputDescription = cbOutput.SelectedItem as OutputDescription;
                if (outputDescription != null)
                {
                    step1.CurrentText = "Reading EDID on " + outputDescription.ToString();
                    step1.CurrentStep = CurrentStep.Run;   
                    pnlEdidOutside.Visible = true;

                    // DX4 outputs carry several channels, so the read also needs ChannelID.
                    if (outputDescription.Type == OutputModuleType.SpyderDX4)
                    {
                        State.LoadedEdid=smc.ReadEdidOnDX4Output(smc.CurrentAccessType, outputDescription.OutputID, outputDescription.ChannelID);
                    }
                    else
                    {
                        State.LoadedEdid = smc.ReadEdidOnOutput(smc.CurrentAccessType, outputDescription.OutputID);
                    }
                    if (State.LoadedEdid != null)
                    {
                        edidRecorded = true;
                        step1.CurrentStep = CurrentStep.OK;
                        step1.CurrentText = "Successfully read EDID data";

                        // Scans the first four descriptor blocks, and the first block tagged as a
                        // name replaces the success text; if there is none, the generic success
                        // text stays.
                        for (int i = 0; i < 4; i++)
                        {
                            EdidMonitorDescriptor desc = State.LoadedEdid.GetDescriptionBlock(i) as EdidMonitorDescriptor;
                            if (desc != null)
                            {
                                if (desc.DataTagType == EdidDataTagtype.Name)
                                {
                                    step1.CurrentText = "Success - Monitor Name: " + desc.DataString;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        step1.CurrentStep = CurrentStep.Warning;
                        step1.CurrentText = "Failed to read EDID data";
                    }
                }
            }
            OnButtonStateChanged(EventArgs.Empty);
        }

        private void cbOutput_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnPanelImageChanged(EventArgs.Empty);
        }

        
        protected override string getPanelImageResourceName()
        {
            OutputDescription outputDescription = cbOutput.SelectedItem as OutputDescription;

            if (outputDescription == null)
                return null;

            string imageName = "Vista.Controls.EdidManager.Spyder.Images.";

            if (outputDescription.Type == OutputModuleType.SpyderUniversal)
            {
                imageName += "LearnUniversal.png";
            }
            else if (outputDescription.Type == OutputModuleType.SpyderDX4)
            {
                // Channels 0 to 3 map to images A to D.
                if (outputDescription.ChannelID == 0)
                    imageName += "LearnDX4A.png";
                else if (outputDescription.ChannelID == 1)
                    imageName += "LearnDX4B.png";
                else if (outputDescription.ChannelID == 2)
                {
                    imageName += "LearnDX4C.png";
                }
                else if (outputDescription.ChannelID == 3)
                    imageName += "LearnDX4D.png";
            }
            else
            {
                // Output types other than Universal and DX4 return null, so no image is shown.
                imageName = null;
            }

            return imageName;
        }
    }
}
