/*
 * A property panel for editing one four-channel output configuration. The working copy in current
 * is loaded from smc in OnDataObjectChanged and shown by pushToControls. Every control event goes
 * through value_Changed to setFromControls, which writes the controls back into current and
 * applies it to smc at once. The Editing flag keeps these two directions apart: while values are
 * being pushed, the control events they raise do not write back. A separate save-required bar is
 * shown while the applied config differs from the stored one. Save stores the applied config and
 * Cancel reapplies the stored one; the format list can temporarily take the place of all other
 * groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Vista.Controls.PropertyPanels.CommonControls;
using FenvoRix;
using SourceGrid2;
using System.Drawing;
using Vista.Controls.Forms;
using Janus.Windows.ExplorerBar;
using SourceLibrary;
using Vista.SystemManager;
using Vista.Diagnostics;

namespace Vista.Controls.PropertyPanels
{
    public partial class OutputDX4ConfigPanel: PropertyPanelBase
    {
        #region Member Variables
        
        /// <summary>
        /// The working copy the panel edits. It is replaced on each data reload and changed in
        /// place by setFromControls and formatList_ApplySelected before being applied.
        /// </summary>
        protected OutputConfigDX4 current = null;
        /// <summary>
        /// The configs of the outputs at OutputID - 1 and OutputID + 1. They are handed to the
        /// blend control and applied back only when a blend edit flags them as changed.
        /// </summary>
        protected OutputConfigBase previousOutput = null;
        protected OutputConfigBase nextOutput = null;

        #endregion

        #region Property Accessors

        public int OutputConfigID
        {
            // -1 means no output is selected. OnDataObjectChanged and the test pattern handlers
            // check for this value.
            get { if (infoObject != null) return infoObject.ID; return -1; }
        }

        /// <summary>
        /// The panel uses the same number both as the output ID and as the config ID in smc calls.
        /// </summary>
        public int OutputID { get { return OutputConfigID; } }

        public int TestPatternChannel
        {
            get
            {
                int ch;

                // The first checked radio button's Tag is parsed as the channel. The Tags are "0"
                // to "3", so the button labelled 1 gives channel 0.
                foreach (Control ctl in grpTestPatternChannel.Controls)
                {
                    if (ctl is RadioButton && ((RadioButton)ctl).Checked)
                    {
                        ch = Convert.ToInt32(ctl.Tag);
                        return ch;
                    }
                }

                return -1; // nothing found...
            }
        }

        protected bool FormatListVisible
        {
            get { return explorerBar.Groups["LoadFormat"].Visible; }
            set
            {
                // Only a real change rearranges the groups, so setting the current value again
                // does not re-expand or resize anything.
                if (FormatListVisible != value)
                {
                    // Showing the format list hides every other group, and hiding it shows them
                    // again. On hiding, General is also re-expanded.
                    foreach (ExplorerBarGroup group in explorerBar.Groups)
                    {
                        if (group.Key == "LoadFormat")
                        {
                            group.Visible = value;

                            if (value == true)
                            {
                                // For example, an explorer bar 1035 high gives the list a
                                // container of 935. At 200 or less the designer height of 252 is
                                // kept.
                                if (explorerBar.Height > 200)
                                { group.ContainerHeight = explorerBar.Height - 100; }
                                group.Expanded = true;
                            }
                        }
                        else
                        {
                            group.Visible = !value;
                            if (value == false && group.Key == "General") { group.Expanded = true; }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The two colours blinkTimer_Tick alternates between.
        /// </summary>
        private Color blinkColor1 = Color.Red;
        private Color blinkColor2 = Color.Black;

        #region Construction and Destruction

        public OutputDX4ConfigPanel()
            : base()
        {
            InitializeComponent();
            propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);
            try
            {
                // Editing is set so the SelectedValueChanged events raised by the assignments
                // below reach value_Changed but write nothing back.
                Editing = true;

                cbColorSpace.DataSource = Enum.GetValues(typeof(ColorSpace));
                cbColorSpace.SelectedValue = ColorSpace.RGB;

                cbSyncType.DataSource = Enum.GetValues(typeof(OutputSyncType));
                cbSyncType.SelectedValue = OutputSyncType.negHV;

                cbABPairMode.DataSource = Enum.GetValues(typeof(DX4OutputPairMode));
                cbCDPairMode.DataSource = Enum.GetValues(typeof(DX4OutputPairMode));
                cbABPairMode.SelectedValue = DX4OutputPairMode.Separate;
                cbCDPairMode.SelectedValue = DX4OutputPairMode.Separate;

                // Each item carries its RotationMode as the value, so setFromControls can cast
                // SelectedValue straight to RotationMode.
                cbRotation.Items.Clear();
                cbRotation.Items.Add("Off", RotationMode.Off);
                cbRotation.Items.Add("90 Degrees", RotationMode.Rotate90);
                cbRotation.Items.Add("180 Degrees", RotationMode.Rotate180);
                cbRotation.Items.Add("270 Degrees", RotationMode.Rotate270);

                cbRotation.SelectedIndex = 0;

            }
            finally
            {
                Editing = false;
            }
        }

        /// <summary>
        /// The grid edits a wrapper around current, so current already holds the change. It is
        /// applied, and then OnInfoBaseChanged reloads the panel from smc.
        /// </summary>
        void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (smc != null)
            {
                smc.ApplyOutputConfig(smc.CurrentAccessType, this.OutputConfigID, current);
                OnInfoBaseChanged();
            }
        }

        #endregion

        #region Infopacket Update

        protected override void explorerBar_Expanding(object sender, GroupCancelEventArgs e)
        {
            base.explorerBar_Expanding(sender, e);
        }


        /// <summary>
        /// Any info change is treated as a change of all data types, so the reload check in
        /// OnDataObjectChanged passes.
        /// </summary>
        protected override void OnInfoBaseChanged()
        {
            OnDataObjectChanged(this, DataObjectChangedEventArgs.All);
        }

        protected override void OnDataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            // A change notification is ignored while Editing is set, when no smc or output is
            // present, or when OutputConfigs is not among the change types.
            if (!Editing && smc != null && OutputID != -1 && ((e.ChangeTypes & DataTypes.OutputConfigs)) > 0)
            {
                current = smc.GetOutputConfigFromOutput(smc.CurrentAccessType, OutputID) as OutputConfigDX4;
                previousOutput = smc.GetOutputConfigFromOutput(smc.CurrentAccessType, OutputID - 1);
                nextOutput = smc.GetOutputConfigFromOutput(smc.CurrentAccessType, OutputID + 1);
                OutputConfigBase og = smc.GetOutputConfig(smc.CurrentAccessType, OutputID);
                // The save-required bar depends on Equals between the applied config and the
                // stored one returned by GetOutputConfig.
                saveRequired1.IsVisible = current != null && !current.Equals(og);
                pushToControls();
            }
        }

        #endregion

        #region Display Support

        /// <summary>
        /// Mirror mode on a pair disables that pair's start fields. The second output's HStart is
        /// enabled only in Separate mode. Any rotation other than Off shrinks the container to hide
        /// the 3 and 4 group and disables test pattern channels 3 and 4.
        /// </summary>
        private  void setEnabledPositionControls(OutputConfigDX4 config)
        {
            if (config == null) return;
            
            bool enableABOutputs = config.PairModeAB != DX4OutputPairMode.Mirror ;
            bool enableRotationOptions = config.RotationMode == RotationMode.Off;
            
            bool positionAB = config.PairModeAB != DX4OutputPairMode.Mirror;
            bool enableBH = positionAB && config.PairModeAB == DX4OutputPairMode.Separate;

            bool positionCD = config.PairModeCD != DX4OutputPairMode.Mirror;
            bool enableDH = positionCD && config.PairModeCD == DX4OutputPairMode.Separate;

            // With the designer layout, pnlPairAB spans 0 to 144 and pnlPairCD spans 144 to 266.
            // So the height is 266 with rotation off and 144 otherwise.
            explorerBarPositionContainer.Height = enableRotationOptions ? pnlPairCD.Bottom : pnlPairAB.Bottom;

            udOutput1HStart.Enabled = positionAB;
            udOutput2HStart.Enabled = enableBH;
            udOutput1VStart.Enabled = positionAB;
            udOutput3HStart.Enabled = positionCD; 
            udOutput4HStart.Enabled = enableDH;
            udOutput3VStart.Enabled = positionCD;

            rbTpg1.Enabled = enableABOutputs;
            rbTpg2.Enabled = enableABOutputs;
            rbTpg3.Enabled = enableRotationOptions;
            rbTpg4.Enabled = enableRotationOptions;
            // A checked channel that has just been disabled is moved back to channel 1, so
            // TestPatternChannel does not return a disabled channel.
            if (enableRotationOptions == false && (rbTpg3.Checked || rbTpg4.Checked))
            {
                rbTpg1.Checked = true;
            }
        }

        private void setTestPattern(OutputConfigDX4 config)
        {
            // Check if rotation is off or 180 (rotation mode 2)
            int width, height;
            // With 90 or 270 degree rotation the dimensions are swapped: HActive 1920 and VActive
            // 1080 give a pattern 1080 wide and 1920 high.
            if (config == null ||
                config.RotationMode == RotationMode.Off ||
                config.RotationMode == RotationMode.Rotate180)
            {
                width = config.HActive;
                height = config.VActive;
            }
            else  // These would be 90 or 270 degree, flip the height and width
            {
                width = config.VActive;
                height = config.HActive;
            }

            testPattern.SetSize(width, height);
            testPattern.SetSmallCircles(128, 128, 128);
        }

        protected void pushToControls()
        {
            if (Editing) return;

            try
            {
                Editing = true;

                // Returning here still runs the finally block, so Editing is cleared.
                if (current == null) return;

                // Each refresh of the controls closes the format list and restores the normal
                // groups.
                FormatListVisible = false;


                txtName.Text = current.Name;
                cbSyncType.SelectedValue = current.SyncType;
                cbColorSpace.SelectedValue = current.Colorspace;
                cbRotation.SelectedValue = current.RotationMode;
                cbABPairMode.SelectedValue = current.PairModeAB;
                cbCDPairMode.SelectedValue = current.PairModeCD;

                setEnabledPositionControls(current);

                udOutput1VStart.Value = current.OutputAStart.Y;
                udOutput1HStart.Value = current.OutputAStart.X;
                // Output 2's start is shown as an absolute position. For example, A.X 100 with
                // BHOffset 1920 shows 2020.
                udOutput2HStart.Value = current.OutputAStart.X + current.OutputBHOffset;
                udOutput3VStart.Value = current.OutputCStart.Y;
                udOutput3HStart.Value = current.OutputCStart.X;
                udOutput4HStart.Value = current.OutputCStart.X + current.OutputDHOffset;
                
                udBrightness.Value = current.Brightness;
                udContrast.Value = current.Contrast;
                udHue.Value = current.Hue;
                udSaturation.Value = current.Sat;
                udGamma.Value = current.Gamma;

                // The blend editor gets both neighbours. Its BlendChanged event reports which of
                // them it changed.
                outputBlendControl.SetBlendToControls(previousOutput, current, nextOutput);

                blackLevelEditor.CurrentOutput = current;
                
                setTestPattern(current);

                if (current == null)
                {
                    propertyGrid.SelectedObject = null;
                }
                else
                {
                    // The wrapper is built around current itself, so grid edits land in the same
                    // object that setFromControls applies.
                    propertyGrid.SelectedObject = new OutputConfigDX4PropertyWrapper(current);
                }
            }
            catch (Exception e)
            {
                // Failures are only traced. The controls may be left partly updated.
                TraceQueue.Trace("Exception in pushToControls: "+e.Message, TracingLevel.Error, this);
            }
            finally
            {
                Editing = false;
            }
        }

        #endregion

        #region Controls Events

        protected void setFromControls(bool applyPrevious, bool applyNext)
        {
            // Does nothing while pushToControls is running, so the value events its assignments
            // raise are not written back.
            if (smc == null || Editing == true) return;

            try
            {
                Editing = true;

                // exit conditions: no current or output selected...
                if (current == null) return;   // shouldn't happen, but JIC since we are editing...

                //put into current object
                current.Name = txtName.Text;
                current.SyncType = (OutputSyncType)cbSyncType.SelectedValue;
                current.Colorspace = (ColorSpace)cbColorSpace.SelectedValue;
                current.RotationMode = (RotationMode)cbRotation.SelectedValue;
                current.PairModeAB = (DX4OutputPairMode)cbABPairMode.SelectedValue;
                current.PairModeCD = (DX4OutputPairMode)cbCDPairMode.SelectedValue;


                // Runs before the position fields are read, so the enabled state follows the pair
                // modes just taken from the combos.
                setEnabledPositionControls(current);

                current.OutputAStart = new Point((int)udOutput1HStart.Value, (int)udOutput1VStart.Value);
                // The offset is derived back from the absolute fields: 2020 - 100 = 1920. If
                // HStart 2 is 50 and HStart 1 is 100, the offset of -50 is clamped to 0 below.
                current.OutputBHOffset = (int)udOutput2HStart.Value - (int)udOutput1HStart.Value;
                current.OutputCStart = new Point((int)udOutput3HStart.Value, (int)udOutput3VStart.Value);
                current.OutputDHOffset = (int)udOutput4HStart.Value - (int)udOutput3HStart.Value;

                current.Brightness = udBrightness.Value;
                current.Contrast = udContrast.Value;
                current.Hue = udHue.Value;
                current.Sat = udSaturation.Value;
                current.Gamma = udGamma.Value;

                // Check constraints before sending...
                if (current.OutputBHOffset < 0) { current.OutputBHOffset = 0; }
                if (current.OutputDHOffset < 0) { current.OutputDHOffset = 0; }

                // On every write, top and bottom blending are switched off for channels 0 to 3.
                // Only channels with no blend data are skipped.
                for (int i = 0; i < 4; i++)
                {
                    BlendData blend = current.GetBlendByChannelID(i);

                    if (blend != null)
                    {
                        blend.Top.BlendEnabled = false;
                        blend.Bottom.BlendEnabled = false;
                    }
                }

                // Ensure that the VActive setting is within the dual link DVI hardware license
                checkLicensing(current);

                // and apply to system
                smc.ApplyOutputConfig(smc.CurrentAccessType, OutputID, current);

                //apply to the surrounding outputs...
                if (applyPrevious && previousOutput != null)
                {
                    // The neighbours are applied only when the blend control reports it changed
                    // them.
                    smc.ApplyOutputConfig(smc.CurrentAccessType, this.OutputID-1, previousOutput);
                }

                if (applyNext && nextOutput != null)
                {
                    smc.ApplyOutputConfig(smc.CurrentAccessType, this.OutputID+1, nextOutput);
                }

                setTestPattern(current);

                // Any write marks the config as needing a save, without comparing it to the stored
                // config.
                saveRequired1.IsVisible = true;
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in setFromControls: " + e.Message, TracingLevel.Error, this);
            }

            finally
            {
                Editing = false;
            }

        }

        #endregion

        #region Event Handlers

        void value_Changed(object sender, EventArgs e)
        {
            // The prompt appears only when rotation leaves Off. Declining calls pushToControls,
            // which puts the combo back to current's unchanged rotation.
            if (sender == cbRotation)
            {
                RotationMode rot = (RotationMode)cbRotation.SelectedValue;
                if (current != null && rot != current.RotationMode &&
                    current.RotationMode == RotationMode.Off)
                {
                    string question = "Enabling rotation mode will disable two of the four DX4 outputs.\r\n\r\nAre you sure you want to continue?";
                    DialogResult res = SmartMessageBox.Show(this.ParentForm, question, "DX4 Rotation Mode",
                        RememberQuestion.DontShowAgain, MessageBoxIcon.Asterisk,
                        MessageBoxButtons.YesNo, "RotationModeWarning");

                    if (res != DialogResult.Yes)
                    {
                        pushToControls();
                        return;
                    }
                }
            }

            // The controls are re-read after writing so that derived state shows up. For example,
            // a clamped offset makes HStart 2 display equal to HStart 1.
            setFromControls(false, false);
            pushToControls();
        }

        /// <summary>
        /// The overload wired to BlendChanged. It passes on which neighbouring outputs the blend
        /// edit touched.
        /// </summary>
        void value_Changed(object sender, bool previousOutputChanged, bool nextOutputChanged)
        {
            setFromControls(previousOutputChanged, nextOutputChanged);
        }

        void blinkTimer_Tick(object sender, EventArgs e)
        {
            // The phase is read from saveRequired1's ForeColor. Each 1000 ms tick swaps that
            // colour and Save1's background between red and black.
            if (saveRequired1.IsVisible)
            {
                if (saveRequired1.StateStyles.FormatStyle.ForeColor == blinkColor1)
                {
                    this.Save1.StateStyles.FormatStyle.BackColor = blinkColor2;
                    this.Save1.StateStyles.FormatStyle.BackColorAlphaMode = Janus.Windows.UI.AlphaMode.UseAlpha;
                    this.saveRequired1.StateStyles.FormatStyle.ForeColor = blinkColor2;
                }
                else
                {
                    this.Save1.StateStyles.FormatStyle.BackColor = blinkColor1;
                    this.Save1.StateStyles.FormatStyle.BackColorAlphaMode = Janus.Windows.UI.AlphaMode.UseAlpha;
                    this.saveRequired1.StateStyles.FormatStyle.ForeColor = blinkColor1;
                }
            }
        }

        void cmdMgr_CommandClick(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            string key = e.Command.Key;

            // Save stores what is already applied to the output. The save-required bar is hidden
            // only after this call.
            if (key == "Save")
            {
                // Save the data from the controls and get the output template
                // Since the controls do not have a "Save" button like an input, all
                // changes should be saved in real time.  Therefore, a save button just means
                // that the current values (already in the OutputTemplate) should be stored.
                smc.SaveOutputAsConfig(smc.CurrentAccessType, OutputID, OutputConfigID);
                saveRequired1.IsVisible = false;
                return;
            }

            if (key == "Cancel")
            {
                // if "Cancel" is pressed, the stored config is reapplied to the output,
                // reverting all changes made.
                OutputConfigBase config = smc.GetOutputConfig(smc.CurrentAccessType, OutputID);
                // With no stored config, nothing is reapplied and the save-required bar stays
                // visible.
                if (config != null)
                {
                    smc.ApplyOutputConfig(smc.CurrentAccessType, OutputID, config);
                    saveRequired1.IsVisible = false;
                }
                return;
            }
        }

        void formatList_ApplySelected(object sender, EventArgs e)
        {
            // With no selection, nothing is applied and the list stays open.
            if (formatList.SelectedKey == null) return;

            try
            {
                //Get list out
                SortedList list = formatList.CurrentList;
                OutputConfigBase config = null;

                // format selected
                if (formatList.VesaFormatSelected)
                {
                    VesaFormat format = formatList.SelectedVesaFormat;
                    if (format != null)
                    {
                        // A VESA format is converted to a new config named after the format.
                        // Factory entries are cloned, and user entries are used as taken from the
                        // list.
                        config = format.ToOutputConfig();
                        config.Name = format.Name;
                    }
                }
                else if (formatList.SelectedKey != null)
                {
                    if (list is OutputConfigFactorySortedList)
                    {
                        FactoryOutputFormat key = (FactoryOutputFormat)formatList.SelectedKey;
                        config = (OutputConfigBase)(((OutputConfigFactorySortedList)list)[key].Clone());
                    }
                    else if (list is OutputConfigSortedList)
                    {
                        int key = (int)formatList.SelectedKey;
                        config = ((OutputConfigSortedList)list)[key];
                    }
                }

                // ok, did we get something...
                if (config != null)
                {
                    saveRequired1.IsVisible = true;
                    // The selected config is copied into current, then current's ID is restored,
                    // so the panel keeps editing the same config ID.
                    current.CopyFrom(config);
                    current.ID = infoObject.ID;

                    // put on enterprise...
                    smc.ApplyOutputConfig(smc.CurrentAccessType, OutputID, current);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception applying output config from selection: " + ex.Message, TracingLevel.Error, this); 
            }
            finally
            {
                // Always refreshes the controls, and that refresh also hides the format list when
                // current is set.
                pushToControls();
            }
        }

        void formatList_CancelSelected(object sender, EventArgs e)
        {
            FormatListVisible = false;
        }

        void btnLoadStandard_Click(object sender, EventArgs e)
        {
            // A new factory list is built on each click. User formats are fetched from smc
            // instead.
            OutputConfigFactorySortedList configs = new OutputConfigFactorySortedList();

            formatList.DisplayMode = FormatDisplayMode.FactoryFormats;
            formatList.SetList(configs);
            FormatListVisible = true;
        }

        void btnLoadUser_Click(object sender, EventArgs e)
        {
            if (smc != null)
            {
                OutputConfigSortedList configs = smc.GetUserOutputConfigs(smc.CurrentAccessType);
                formatList.DisplayMode = FormatDisplayMode.UserFormats;
                formatList.SetList(configs);
                FormatListVisible = true;
            }
        }

        
        #endregion

        #region Test Pattern


        private void testPattern_ClearTestPattern(object sender, EventArgs e)
        {
            // Both test pattern handlers act only when a channel is checked, an output is selected
            // and smc is present.
            int output = OutputID;
            int channel = TestPatternChannel;

            if (channel != -1 && output != -1 && smc != null)
                testPattern.ClearTestPatternOnDX4Output(smc, output, channel);
        }

        private void testPattern_LoadTestPattern(object sender, EventArgs e)
        {
            int output = OutputID;
            int channel = TestPatternChannel;

            if (channel != -1 && output != -1 && smc != null)
                testPattern.LoadTestPatternOnDX4Output(smc, output, channel);
        }
        #endregion
    }
}
