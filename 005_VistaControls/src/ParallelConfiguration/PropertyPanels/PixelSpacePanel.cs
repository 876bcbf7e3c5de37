/*
 * Edits one pixel-space setup stored in the shared Spyder configuration, found by the ID of the
 * info object the base class supplies. pushToControls copies the stored setup into the controls,
 * and setFromControls reads every control back, writes the whole setup through Current, then
 * pushes again so the display matches what was stored. The Editing flag guards both, so control
 * events raised while the panel itself sets values do not write back. Two radio buttons choose
 * between a factory format list and a VESA format built from entered timing values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.ExplorerBar;
using Vista.Controls.Generic;
using Vista.Controls.PropertyPanels;
using FenvoRix;
using Vista.Extensions;

namespace Vista.Controls.ParallelConfiguration.PropertyPanels
{
    public partial class PixelSpacePanel : PropertyPanelBase
    {
        static OutputConfigFactorySortedList formatList = new OutputConfigFactorySortedList();
        
        public PixelSpacePanel() : base()
        {
            InitializeComponent();
            // The tab strip is hidden so the visible page changes only when the radio buttons
            // switch it.
            tabs.ShowTabs = false;
            // rbOutputFactory starts checked, so this call selects the factory page and sets the
            // container height; if no setup is found, setFromControls returns without writing.
            formatType_CheckChanged(rbOutputFactory, EventArgs.Empty);
            
            cbOutputFormat.Items.Clear();
            OutputConfigBase item;
            // Only formats present in FactoryOutputList are listed, in enum order; each item's
            // value is the config object itself, which pushToControls later selects by.
            foreach (FactoryOutputFormat format in Enum.GetValues(typeof(FactoryOutputFormat)))
            {
                if (Configuration.FactoryOutputList.ContainsKey(format))
                {
                    item = Configuration.FactoryOutputList[format];
                    cbOutputFormat.Items.Add(item.Name, item);
                }
            }
            
            foreach( InputConnector ic in Enum.GetValues(typeof(InputConnector)) )
            {
                cbOutputConnector.Items.Add(ic.ToString(), ic);    
            }

            cbOutputRotation.Items.Clear();
            cbOutputRotation.Items.Add("Off", RotationMode.Off );
            cbOutputRotation.Items.Add("90 Degrees", RotationMode.Rotate90 );
            cbOutputRotation.Items.Add("180 Degrees", RotationMode.Rotate180 );
            cbOutputRotation.Items.Add("270 Degrees", RotationMode.Rotate270 );
            // default = no rotation.
            cbOutputRotation.SelectedValue = RotationMode.Off;
        }
        
        private PixelSpaceInfo Info
        {
            get { return infoObject as PixelSpaceInfo; }
        }
        
        /// <summary>
        /// Returns null when there is no info object, no config, no setup table or no entry for the
        /// ID. The setter replaces the entry for that ID and writes the config back with
        /// SetSpyderConfig.
        /// </summary>
        private PixelSpaceSetup Current
        {
            get
            {
                PixelSpaceInfo info = Info;
                if (info != null)
                {
                    var config = Configuration.GetSpyderConfig();
                    if (config != null && config.PixelSpaceSetups != null)
                    {
                        if (config.PixelSpaceSetups.ContainsKey(info.ID)) { return config.PixelSpaceSetups[info.ID]; }
                        return null;
                    }
                }
                return null;
            }
            set
            {
                PixelSpaceInfo info = Info;
                if (info != null)
                {
                    var config = Configuration.GetSpyderConfig();
                    if (config != null && config.PixelSpaceSetups != null)
                    {
                        // Removing any existing entry first keeps the ID unique when Add runs.
                        if(config.PixelSpaceSetups.ContainsKey(info.ID))     
                            config.PixelSpaceSetups.Remove(info.ID);
                        
                        config.PixelSpaceSetups.Add(info.ID, value);
                        Configuration.SetSpyderConfig(config);
                    }
                }
            }
        }

        private Boolean IsWidescreen
        {
            get
            {
                var ps = Current;
                if (ps != null)
                {
                    if (ps.HorizontalOutputCount > 1 || ps.VerticalOutputCount > 1) { return true; }
                }
                return false;
            }
        }

        /// <summary>
        /// A new info object means a different setup, so the controls are refilled.
        /// </summary>
        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            pushToControls();
        }

        protected void pushToControls()
        {
            // Skips reentry while the panel is already moving values between setup and controls.
            if (Editing) { return; }
            try
            {
                Editing = true;
                PixelSpaceSetup ps = Current;
                // Returning here still runs the finally block, which clears Editing.
                if (ps == null) { return; }
                txtName.Text = ps.Name;
                udHorzOutputCount.Value = ps.HorizontalOutputCount;
                udHorzOverlap.Value = ps.HorizontalBlendSize;
                udVertOutputCount.Value = ps.VerticalOutputCount;
                udVertOverlap.Value = ps.VerticalBlendSize;
                
                cbOutputFormat.SelectedValue = ps.OutputFormat;
                udInputsRequired.Value = ps.RequiredLayers;

                cbOutputConnector.SelectedValue = ps.DefaultConnectorType;
                cbOutputRotation.SelectedValue = ps.Rotation;
                
                // The VESA fields are filled from the stored format whether it came from the
                // factory list or from VESA values.
                if (ps.OutputFormat != null)
                {
                    udVesaHActive.Value = ps.OutputFormat.HActive;
                    udVesaVActive.Value = ps.OutputFormat.VActive;
                    udVesaRefresh.Value = (decimal)ps.OutputFormat.RefreshRate.GetRefreshRate();
                    chkInterlaced.Checked = ps.OutputFormat.IsInterlaced;
                    lblDualLink.Visible = ps.OutputFormat.IsDualLinkBandwidth();
                }
                
                // Overlap is editable only with more than one output on that axis: a horizontal
                // count of 1 disables the horizontal overlap box.
                udHorzOverlap.Enabled = ps.HorizontalOutputCount > 1;
                udVertOverlap.Enabled = ps.VerticalOutputCount > 1;
            }
            finally { Editing = false; }
        }

        /// <summary>
        /// Shared handler for every editing control; it rewrites all fields, not just the one that
        /// changed.
        /// </summary>
        protected void setFromControls(object sender, EventArgs e)
        {
            if (Editing) { return; }
            try
            {
                Editing = true;
                PixelSpaceSetup ps = Current;
                if (ps == null) { return; }
                
                // The factory path stores the selected list object; the VESA path generates a
                // format from HActive, VActive, interlace, refresh and reduced blanking, converts
                // it and copies its name.
                if (rbOutputFactory.Checked) { ps.OutputFormat = ((OutputConfigBase)cbOutputFormat.SelectedValue); }
                else
                {
                    VesaFormat vf = VesaFormats.GenerateVesaFormat((int)udVesaHActive.Value, 
                                                                            (int)udVesaVActive.Value, 
                                                                            chkInterlaced.Checked, 
                                                                            (float)udVesaRefresh.Value,
                                                                            chkVesaReduceBlanking.Checked);
                    ps.OutputFormat = vf.ToOutputConfig();
                    ps.OutputFormat.Name = vf.Name;
                }
                ps.Name = txtName.Text;
                ps.RequiredLayers = udInputsRequired.Value;
                ps.DefaultConnectorType = (InputConnector)cbOutputConnector.SelectedValue;
                ps.Rotation = (RotationMode)cbOutputRotation.SelectedValue;
                ps.HorizontalOutputCount = udHorzOutputCount.Value;
                // A single output on an axis forces that blend size to 0: count 1 with overlap 512
                // stores 0, while count 3 keeps 512.
                ps.HorizontalBlendSize = ps.HorizontalOutputCount <= 1 ? 0 : udHorzOverlap.Value;
                ps.VerticalOutputCount = udVertOutputCount.Value;
                ps.VerticalBlendSize = ps.VerticalOutputCount <= 1 ? 0 : udVertOverlap.Value;

                // Assigning through the setter stores the edited setup back into the
                // configuration.
                Current = ps;
            }
            finally
            {
                Editing = false;
                // Editing is cleared first because pushToControls returns at once while it is set;
                // the push then shows the stored values, such as a zeroed, disabled overlap.
                pushToControls();//resolve display
            }
        }
        
        /// <summary>
        /// Deletes this setup's entry from the configuration if present, then raises the base
        /// class's property-info click with null either way.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            PixelSpaceInfo info = Info;
            if (info != null)
            {
                var config = Configuration.GetSpyderConfig();
                if (config != null && config.PixelSpaceSetups != null && config.PixelSpaceSetups.ContainsKey(info.ID) )
                {
                    config.PixelSpaceSetups.Remove(info.ID);
                    Configuration.SetSpyderConfig(config);
                }
            }
            OnPropertyInfoClicked(null);
        }
        
        private void formatType_CheckChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // CheckedChanged fires on both buttons when the choice changes; only the newly checked
            // one passes this test, so the work runs once per switch.
            if (rb != null && rb.Checked)
            {
                if (rb == rbOutputFactory)
                {
                    tabs.SelectedTab = tabFactory;
                    explorerBarOutputResolutionContainer.Height = 171;
                }
                else if (rb == rbVesa)
                {
                    tabs.SelectedTab = tabVesa;
                    explorerBarOutputResolutionContainer.Height = 239;
                }
                // Storing right away makes switching the format source change the setup's output
                // format without any other edit.
                setFromControls(sender, e);
            }
        }
    }
}
