using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.EditControls;
using FenvoRix;
using Vista.SystemManager;



namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
    /// <summary>
    /// Panel for programming an EDID block into a Spyder Input
    /// </summary>
    public partial class PanelProgram : EdidManagerPanelBase
    {
        /// <summary>
        /// Set in the finally block of btnStart_Click, so Next becomes enabled after any attempt,
        /// whether it succeeded, failed or returned early.
        /// </summary>
        private bool programCompleted;

        /// <summary>
        /// Create a new instance of this class
        /// </summary>
        public PanelProgram()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Performs work select during panel load
        /// </summary>
        public override void LoadPanel()
        {
            if (State.MainOperation == EdidOperation.VerifyEdid)
            {
                lblHeader.Text = "Verify EDID data";
                btnStart.Text = "Verify";
            }
            else if (State.MainOperation == EdidOperation.ProgramEdid)
            {
                lblHeader.Text = "Program EDID into Spyder Inputs";
                btnStart.Text = "Start";
            }

            // Setup the output dropdown
            cbOutput.DataSource = getOutputDesriptions();

            // Re-select the last used output, if possible
            if (cbOutput.Items.Contains(State.Output))
            {
                cbOutput.SelectedValue = State.Output;
            }
            else if (cbOutput.Items.Count > 0)
            {
                cbOutput.SelectedIndex = 0;
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                // True if this task should onnly verify the EDID block and not program anything
                bool verify = State.MainOperation == EdidOperation.VerifyEdid;

                // Set before any check so that every early return or exception leaves the error
                // flag raised; it is cleared only at the very end of a fully successful run.
                State.Errors = true; // Models an error if you click back

                resetSteps(); // Reset the step displays

                EdidData data = State.LoadedEdid;

                if (cbOutput.SelectedItem == null)
                {
                    MessageBox.Show(ParentForm, "Please select an output before continuing.", "Unable to " + btnStart.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (data == null)
                {
                    MessageBox.Show(ParentForm, "No EDID data loaded.  Please go back and load load an EDID source.", "Unable to " + btnStart.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }


                // Check the EDID data for validity and correct it if possible
                if (!data.IsValidEdidData)
                {
                    string msg = "The loaded EDID data appears to be invalid, this data is most likely corrupt.  Would you like to re-generate the EDID checksum and proceed?";

                    DialogResult res = MessageBox.Show(this, msg, "EDID Data Invalid", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                    if (res == DialogResult.Yes)
                    {
                        // Only the checksum is recomputed; if the data is still invalid afterwards
                        // the rest of the block is bad and the operation stops.
                        data.UpdateChecksum();

                        if (!data.IsValidEdidData)
                        {
                            MessageBox.Show(this, "Failed to write valid checksum", "Unable to " + btnStart.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }



                // Format the EDID data for use as a Spyder input
                SpyderEdidData.SetSpyderDescriptionBlock(data);

                // Make sure we were able to format the EDID data properly
                if (!data.IsValidEdidData)
                {
                    string msg = "Error formatting loaded EDID data.  Please restart the Spyder EDID manager and try again.";
                    MessageBox.Show(this, msg, "Error Formatting Data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }


                // Determine the Spyder output that the caller wants to use                 
                OutputDescription outputDesc = (OutputDescription)cbOutput.SelectedValue;


                // Display the program/verify steps
                pnlEdidOutside.Visible = true;
                // Forces an immediate repaint because the steps below run synchronously on the UI
                // thread and the panel would otherwise stay hidden until the handler returns.
                pnlEdidOutside.Refresh();



                // Begin step one: Check connection to target Spyder output
                step1.CurrentStep = CurrentStep.Run;

                // Read back EDID data from the target Spyder output
                if (!State.SkipConnectionCheck)
                {
                    // Stays null for any output type other than DX4 or Universal, so such outputs
                    // are reported as a failed connection.
                    EdidData spyderData = null;

                    if (outputDesc.Type == OutputModuleType.SpyderDX4)
                        spyderData = smc.ReadEdidOnDX4Output(smc.CurrentAccessType, outputDesc.OutputID, outputDesc.ChannelID);
                    else if (outputDesc.Type == OutputModuleType.SpyderUniversal)
                        spyderData = smc.ReadEdidOnOutput(smc.CurrentAccessType, outputDesc.OutputID);

                    // Check to see if we read any EDID data at all
                    if (spyderData == null)
                    {
                        string msg = string.Format("Connection check failed. Ensure that the DVI connection on {0} is connected to a Spyder input, and then try again.", outputDesc.ToString());
                        MessageBox.Show(this.ParentForm, msg, "Connection Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        step1.CurrentStep = CurrentStep.Warning;
                        return;
                    }

                    // Make sure the EDID data is the same as a Spyder Monitor Descriptor, meaning that it is connected to a Spyder Input
                    bool isSpyder = SpyderEdidData.IsSpyderMonitorDescriptor(spyderData);

                    if (!isSpyder)
                    {
                        string msg = string.Format("{0} appears to be connected to a display device, not a Spyder input.  Ensure the Spyder DVI output is connected to a Spyder input, and then try again.", outputDesc.ToString());
                        MessageBox.Show(this.ParentForm, msg, "Invalid Connection", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        step1.CurrentStep = CurrentStep.Warning;
                        return;
                    }
                }



                // Step one succeeded
                step1.CurrentStep = CurrentStep.OK;


                // Writing step is skipped if verifying
                if (verify)
                {
                    // In verify mode nothing is written; the step is shown as OK with "Not Run" so
                    // step three compares against whatever the input already holds.
                    step2.CurrentStep = CurrentStep.OK;
                    step2.CurrentText = "Not Run";
                }
                else
                {
                    // Begin step two: Program Spyder Input with loaded EDID data
                    step2.CurrentStep = CurrentStep.Run;
                    // Write failures get their own handler so step two is marked Warning before
                    // the message; the outer handler never updates the step displays.
                    try { 
                        // No write happens for other output types, and step two is still marked
                        // OK.
                        if (outputDesc.Type == OutputModuleType.SpyderDX4)
                            smc.WriteEdidOnDX4Output(smc.CurrentAccessType, outputDesc.OutputID, outputDesc.ChannelID, data);
                        else if (outputDesc.Type == OutputModuleType.SpyderUniversal)
                            smc.WriteEdidOnOutput(smc.CurrentAccessType, outputDesc.OutputID, data);
                        
                        step2.CurrentStep = CurrentStep.OK;
                    } 
                    catch(Exception exception)
                    {
                        step2.CurrentStep = CurrentStep.Warning;
                                               
                        string msg = "Exception encountered while programming input.  Please restart the EDID manager and try again.\r\n\r\nException Details:\r\n" + exception.Message;
                        MessageBox.Show(this.ParentForm, msg, "Failed to Program", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        
                        return;                        
                    }
                    
                }



                // Begin step three: Verify programming by reading back the EDID data
                step3.CurrentStep = CurrentStep.Run;

                // Read-back uses the same output and channel as the connection check, so it sees
                // the data the input now presents.
                EdidData readBackData = null;

                if (outputDesc.Type == OutputModuleType.SpyderDX4)
                    readBackData = smc.ReadEdidOnDX4Output(smc.CurrentAccessType, outputDesc.OutputID, outputDesc.ChannelID);
                else if (outputDesc.Type == OutputModuleType.SpyderUniversal)
                    readBackData = smc.ReadEdidOnOutput(smc.CurrentAccessType, outputDesc.OutputID);

                if (readBackData == null)
                {
                    step3.CurrentStep = CurrentStep.Warning;

                    string msg = string.Format("Failed to read EDID data from {0}.  Please try programming again.", outputDesc.ToString());
                    MessageBox.Show(this.ParentForm, msg, "Verification Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                // Make sure the loaded EDID is the same as the EDID read back from the Spyder Input
                if (!data.Equals(readBackData))
                {
                    step3.CurrentStep = CurrentStep.Warning;

                    string msg = "The loaded EDID data did not match the EDID data read back from the Spyder input.";
                    MessageBox.Show(this.ParentForm, msg, "Verification Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                step3.CurrentStep = CurrentStep.OK;


                // All done                
                MessageBox.Show(this.ParentForm, "Operation completed successfully", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);

                State.Errors = false; // Remove back-warning
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Exception encountered:\r\n\r\n" + ex.Message, "Errors encountered", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every exit path, including validation failures, so the wizard buttons
                // refresh after each click.
                programCompleted = true;

                // Notify sibling controls that the next btn state changed
                OnButtonStateChanged(EventArgs.Empty);
            }
        }



        /// <summary>
        /// Get the next panel in the workflow
        /// </summary>
        /// <param name="cancel">true if the caller should cancel wizard navigation</param>
        /// <param name="nextPanel">an enum value uniquely describing the next panel in the wizard</param>
        public override void GetNextPanel(ref bool cancel, ref EdidPanel nextPanel)
        {
            // Always done
            nextPanel = EdidPanel.Finished;
        }

        /// <summary>
        /// Reset the progress step display to stopped
        /// </summary>
        private void resetSteps()
        {
            step1.CurrentStep = CurrentStep.Stop;
            step2.CurrentStep = CurrentStep.Stop;
            step3.CurrentStep = CurrentStep.Stop;
        }

        /// <summary>
        /// Get the button state for the wizard control
        /// </summary>
        /// <param name="state">State of the buttons on the enclosing wizard control</param>
        public override void GetButtonState(Generic.WizardButtonState state)
        {
            state.BackEnabled = true;
            // Next stays disabled until Start has been clicked at least once on this panel
            // instance.
            state.NextEnabled = programCompleted;
        }

        /// <summary>
        /// Resource name of the control for the panel image
        /// </summary>
        /// <returns>Resource name of the control for the panel image</returns>
        protected override string getPanelImageResourceName()
        {
            // Null when nothing is selected, which yields no image.
            OutputDescription desc = cbOutput.SelectedValue as OutputDescription;

            if (desc == null)
                return null;

            string imagePattern = "Vista.Controls.EdidManager.Spyder.Images.";


            if (desc.Type == OutputModuleType.SpyderUniversal)
            {
                imagePattern += "ProgramUniversal.png";
            }
            else if (desc.Type == OutputModuleType.SpyderDX4)
            {
                // DX4 channels 0 to 3 map to images A to D; any other channel, including -1,
                // leaves only the folder prefix in the returned name.
                if (desc.ChannelID == 0)
                    imagePattern += "ProgramDX4A.png";
                else if (desc.ChannelID == 1)
                    imagePattern += "ProgramDX4B.png";
                else if (desc.ChannelID == 2)
                    imagePattern += "ProgramDX4C.png";
                else if (desc.ChannelID == 3)
                    imagePattern += "ProgramDX4D.png";
            }
            else
            {
                // Output types other than Universal and DX4 have no image.
                imagePattern = null;
            }


            return imagePattern;
        }



        // Signal panel image must be changed
        private void cbOutput_SelectedItemChanged(object sender, EventArgs e)
        {
            // The image name depends on the selected output type and channel, so it must be
            // rebuilt on every selection change.
            OnPanelImageChanged(EventArgs.Empty);
        }
    }


    /// <summary>
    /// Description of an available output on a system
    /// </summary>
    public class OutputDescription
    {
        /// <summary>
        /// ID of the output that this object describes
        /// </summary>
        public int OutputID;
        /// <summary>
        /// Type of the output that this object describes
        /// </summary>
        public OutputModuleType Type;
        /// <summary>
        /// Channel of the output that this object describes, -1 if the output type
        /// does not support channels
        /// </summary>
        public int ChannelID;
        
        
        
        /// <summary>
        /// Default ctor
        /// </summary>
        public OutputDescription()
        {
        }

        /// <summary>
        /// Create a new instance of this class based on the given output
        /// </summary>
        /// <param name="output">The output that this class will describe</param>
        public OutputDescription(DrawingOutput output) : this(output, -1)
        {
        }

        /// <summary>
        /// Create a new instance of this class based on the given output
        /// </summary>
        /// <param name="output">The output that this class will describe</param>
        /// <param name="channelID">The channel on the output to use</param>
        public OutputDescription(DrawingOutput output, int channelID)
        {
            // ChannelID is -1 when built through the one-argument constructor.
            this.ChannelID = channelID;
            this.OutputID = output.ID;
            this.Type = output.OutputType;
        }


        /// <summary>
        /// Get the human-readable name of the output (usable in an list control)
        /// </summary>
        /// <returns>Human readable output name</returns>
        public override string ToString()
        {
            if (Type == OutputModuleType.SpyderDX4)
            {
                // IDs are zero-based and shown one-based, e.g. OutputID 2, ChannelID 0 gives
                // "Output 3 - Channel 1".
                return string.Format("Output {0} - Channel {1}", OutputID + 1, ChannelID + 1);
            }
            else
            {
                return string.Format("Output {0}", OutputID + 1);
            }
        }

        /// <summary>
        /// Determine whether two object instances are the same
        /// </summary>
        /// <param name="obj">The object to compre against</param>
        /// <returns>True if both objects are the same</returns>
        public override bool Equals(object obj)
        {
            // Equality covers Type, OutputID and ChannelID; LoadPanel's Items.Contains relies on
            // this to reselect an equal description built afresh.
            OutputDescription operand = obj as OutputDescription;

            if (operand == null)
                return false;
                        
            if (operand.Type != this.Type)
                return false;
            if (operand.OutputID != this.OutputID)
                return false;
            if (operand.ChannelID != this.ChannelID)
                return false;            


            return true;
        }

        /// <summary>
        /// Get an object hash code for this object
        /// </summary>
        /// <returns>This classes object hash code</returns>
        public override int GetHashCode()
        {
            // This returns the reference-based hash, so two equal descriptions can hash
            // differently; hash-keyed collections will not treat them as the same key.
            return base.GetHashCode();
        }
    }
}
