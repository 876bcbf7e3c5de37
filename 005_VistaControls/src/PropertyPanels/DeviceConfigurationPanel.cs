/*
 * Shows one control device's name, type, layer assignment and transition mode in a property panel,
 * and writes user edits back to it. The device list and the drawing's keyframes are fetched lazily
 * from smc and cached; device-data change notifications and a new infoObject reload the cache and
 * call pushToControls. Every edit control is wired to device_Changed, which calls setFromControls.
 * That method writes the whole device through smc.SetDevice, then pushes it back to the controls.
 * The updating flag stops control events raised during a push from writing back, and Editing stops
 * pushes from running during a write.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Vista.Diagnostics;

using FenvoRix;
using Vista.Controls.PropertyPanels.CommonControls;
using Vista.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// Device Configuration Panel.
    /// </summary>
    public class DeviceConfigurationPanel : PropertyPanelBase
    {
        /// <summary>
        /// ID of the device being displayed.
        /// <para />
        /// A derived class may override to determine which device is associated with it.
        /// </summary>
        protected int deviceID
        {
            // Yields -1 when no infoObject is set, which is not a key in the device list, so the
            // device lookup comes back null.
            get { return infoObject == null ? -1 : infoObject.Index; }
        }

        /// <summary>
        /// Drawing data. 
        /// </summary>
        private DrawingData data = null;
        /// <summary>
        /// Number of layers in drawing.
        /// </summary>
        protected int layerCount
        {
            get
            {
                // The drawing data is fetched once and then reused; only OnDrawingDataUpdate
                // replaces it. With no smc the null-conditional leaves it null.
                if (data == null)
                    data = smc?.GetDrawingData(smc.CurrentAccessType);

                // A missing drawing counts as zero layers, which makes the range checks in
                // setFromControls fall back to their clamped values.
                return (data == null) ? 0 : data.DrawingKeyFrames.Count;
            }
        }

        /// <summary>
        /// Devices cache.
        /// </summary>
        private System.Collections.SortedList controlDevices = null;

        /// <summary>
        /// True while the controls are being loaded from the device.
        /// </summary>
        private bool updating;

        /// <summary>
        /// Device being edited.
        /// </summary>
        protected ControlDevice device
        {
            get
            {
                int index = deviceID;

                // The device list is loaded on first use and is replaced only in
                // OnDataObjectChanged.
                if (controlDevices == null && smc != null)
                    controlDevices = smc.GetDevices(smc.CurrentAccessType);
                
                // The non-generic SortedList indexer returns null for a key it does not hold, so
                // an unknown deviceID yields null rather than throwing.
                return (controlDevices == null) ? null : (ControlDevice)controlDevices[index];
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DeviceConfigurationPanel()
        {
            InitializeComponent();

            // Each item's value is a MixerAction; pushToControls and setFromControls translate it
            // to and from the device's MorphEnabled and ThruBlack flags.
            this.cbTransitionType.Items.Add(new Telerik.WinControls.UI.RadListDataItem("Morph", MixerAction.Morph));
            this.cbTransitionType.Items.Add(new Telerik.WinControls.UI.RadListDataItem("Mix", MixerAction.Mix));
            this.cbTransitionType.Items.Add(new Telerik.WinControls.UI.RadListDataItem("Mix Thru Black", MixerAction.MixThruBlack));
            this.cbTransitionType.Items.Add(new Telerik.WinControls.UI.RadListDataItem("True Mix", MixerAction.TrueMix));

            // Adds one entry per enum value, with readable text for three of them and the enum
            // name for the rest; each item's value is the DeviceTypes member that setFromControls
            // assigns.
            foreach (DeviceTypes type in Enum.GetValues(typeof(DeviceTypes)))
            {
                string text;
                if (type == DeviceTypes.DLYR)
                    text = "Dual Layer";
                else if (type == DeviceTypes.LYR)
                    text = "Single Layer";
                else if (type == DeviceTypes.MIXR)
                    text = "Mixer";
                else
                    text = type.ToString();

                this.cbType.Items.Add(new Telerik.WinControls.UI.RadListDataItem(text, type));
            }
        }

        /// <summary>
        /// Rebuilds the layer list from the keyframe count and the device's type. If the previously
        /// selected value is still offered it stays selected; otherwise the first entry is
        /// selected.
        /// </summary>
        protected void updateLayersComboBox()
        {
            if (data == null && this.smc != null)
                data = this.smc.GetDrawingData(this.smc.CurrentAccessType);

            if (data == null)
                return;

            ControlDevice device = this.device;
            if (device == null)
                return;

            // Captured before Clear, which drops the current selection.
            int oldSelectedValue = (this.cbLayers.SelectedItem == null) ? -1 : (int)this.cbLayers.SelectedItem.Value;
            int count = data.DrawingKeyFrames.Count;

            this.cbLayers.Items.Clear();
            if (device.Type == DeviceTypes.LYR)
            {
                // Each keyframe past the two background layers becomes one entry. With 5
                // keyframes the items are "Layer 1".."Layer 3" with values 2, 3, 4.
                for (int i = 0; i < count - 2; i++)
                {
                    Telerik.WinControls.UI.RadListDataItem item = new Telerik.WinControls.UI.RadListDataItem(string.Format("Layer {0}", i + 1), i + 2);
                    this.cbLayers.Items.Add(item);

                    // Items are added in loop order, so index i is the item just added.
                    if (i + 2 == oldSelectedValue)
                        this.cbLayers.SelectedIndex = i;
                }
            }
            else
            {
                // The keyframes include the two background layers (IDs 0 and 1), so the layers a
                // device can use are IDs 2 to count - 1, and only adjacent pairs of them are
                // offered: count - 3 entries. With 5 keyframes the items are "Layers 1 and 2"
                // (value 2) and "Layers 2 and 3" (value 3). With 3 keyframes or fewer the list
                // stays empty.
                for (int i = 0; i < count - 3; i++)
                {
                    int layer1 = i + 1;
                    int layer2 = layer1 + 1;
                    Telerik.WinControls.UI.RadListDataItem item = new Telerik.WinControls.UI.RadListDataItem(string.Format("Layers {0} and {1}", layer1, layer2), i + 2);
                    this.cbLayers.Items.Add(item);

                    if (i + 2 == oldSelectedValue)
                        this.cbLayers.SelectedItem = item;
                }
            }

            // With 4 keyframes and a single-layer device, an old value of 5 is no longer offered,
            // so "Layer 1" (value 2) is selected.
            if (this.cbLayers.SelectedItem == null && this.cbLayers.Items.Count > 0)
                this.cbLayers.SelectedIndex = 0;
        }


        /// <summary>
        /// This method executes when this object is disposed.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release
        /// only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles the data update event with drawing data.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        protected override void OnDrawingDataUpdate(object sender, DrawingData e)
        {
            // Only the cache is replaced; the layer list is rebuilt on the next push or write.
            data = e;
        }

        /// <summary>
        /// Handles the data update event with table collections.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments.</param>
        protected override void OnDataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            // Changes that do not include device data leave the panel untouched, so the check
            // below is always true when reached.
            if (smc == null || (e.ChangeTypes & DataTypes.Devices) == 0)
                return;

            if ((e.ChangeTypes & DataTypes.Devices) > 0)
            {
                // Reloads the device cache before pushing, so edits made elsewhere replace this
                // panel's view.
                controlDevices = smc.GetDevices(smc.CurrentAccessType);
                pushToControls();
            }
        }


        /// <summary>
        /// Handles a change to the infoObject property. 
        /// </summary>
        protected override void OnInfoBaseChanged()
        {
            // A new infoObject changes deviceID, so the device refresh path is rerun as if all
            // data had changed.
            OnDataObjectChanged(this, DataObjectChangedEventArgs.All);
        }


        /// <summary>
        /// Pushes the device values to the dialog controls.
        /// </summary>
        protected void pushToControls()
        {
            // While a write is in progress, pushes are skipped; setFromControls runs one itself
            // after clearing Editing.
            if (smc == null || Editing)
                return;

            #region Push

            try
            {
                // Setting control values below raises their change events. This flag makes
                // setFromControls return at once for those events, so a push never writes back.
                updating = true;

                ControlDevice device = this.device;
                if (device == null)
                {
                    // Disabling the panel covers the case where no infoObject is set (deviceID -1)
                    // or the device list lacks the index.
                    Enabled = false;
                    return;
                }

                Enabled = true;

                updateLayersComboBox();
                txtName.Text = device.Name;
                // Both flags map to TrueMix, morph alone to Morph, through-black alone to
                // MixThruBlack, and neither to Mix; setFromControls applies the reverse mapping.
                if (device.MorphEnabled && device.ThruBlack)
                    cbTransitionType.SelectedValue = MixerAction.TrueMix;
                else if (device.MorphEnabled)
                    cbTransitionType.SelectedValue = MixerAction.Morph;
                else if (device.ThruBlack)
                    cbTransitionType.SelectedValue = MixerAction.MixThruBlack;
                else
                    cbTransitionType.SelectedValue = MixerAction.Mix;

                bool found = false;
                int layerKFindex;

                // Item values in the layer list are the top layer for single-layer devices and the
                // lower index of the pair for the others. For example, TopLayer 4 with BotLayer 3
                // gives 3, which selects "Layers 2 and 3".
                if (device.Type == DeviceTypes.LYR)
                    layerKFindex = device.TopLayer;
                else
                    layerKFindex = device.TopLayer < device.BotLayer ? device.TopLayer : device.BotLayer;

                foreach (Telerik.WinControls.UI.RadListDataItem item in cbLayers.Items)
                {
                    if ((int)item.Value == layerKFindex)
                    {
                        cbLayers.SelectedItem = item;
                        found = true;
                        break;
                    }
                }

                // A layer outside the offered entries leaves the box showing blank text.
                if (!found)
                    cbLayers.Text = string.Empty;

                found = false;
                foreach (Telerik.WinControls.UI.RadListDataItem item in cbType.Items)
                {
                    if ((DeviceTypes)item.Value == device.Type)
                    {
                        cbType.SelectedItem = item;
                        found = true;
                        break;
                    }
                }

                if (!found)
                    cbLayers.Text = string.Empty;


            }
            catch (Exception ex)
            {
                // Failures are only logged; the finally block still clears updating so later edits
                // are not ignored.
                TraceQueue.Warn(this, "Exception pushing to controls: " + ex.Message);
            }
            finally
            {
                updating = false;
            }
            #endregion
        }

        /// <summary>
        /// Loads the controls from the dialog controls.
        /// </summary>
        protected void setFromControls()
        {
            // Returns during a push (updating), during its own write (Editing), or without a
            // system manager.
            if (updating || Editing || smc == null)
                return;

            #region Set
            try
            {
                // Blocks pushes, including any triggered while the device is being saved, until
                // the finally block.
                Editing = true;

                ControlDevice device = this.device;
                if (device == null)
                {
                    TraceQueue.Warn(this, "Unable to set new device properties:  Unable to retrieve existing device.");
                    return;
                }

                device.Name = txtName.Text;
                if (cbType.SelectedItem != null)
                {
                    // The type is applied before the layers so that the layer mapping below
                    // follows the type just chosen.
                    device.Type = (DeviceTypes)cbType.SelectedItem.Value;
                }

                if (cbLayers.SelectedItem != null)
                {
                    int layer = (int)cbLayers.SelectedItem.Value;

                    // A single-layer device takes the selected keyframe as its top layer and the
                    // one below it as its bottom; value 3 gives TopLayer 3 and BotLayer 2.
                    if (device.Type == DeviceTypes.LYR)
                    {
                        device.TopLayer = layer;
                        if (layer >= 2)
                            device.BotLayer = layer - 1;
                        else
                            device.BotLayer = layer;
                    }
                    else
                    {
                        // A pair device takes the selected value as its bottom layer and the next
                        // keyframe as its top; value 3 gives BotLayer 3 and TopLayer 4.
                        device.BotLayer = layer;
                        device.TopLayer = layer + 1;

                        // Any index past the last keyframe moves the pair to the two highest
                        // keyframes; with layerCount 5 that is TopLayer 4 and BotLayer 3.
                        if (device.BotLayer >= layerCount || device.TopLayer >= layerCount)
                        {
                            device.TopLayer = layerCount - 1;
                            device.BotLayer = layerCount - 2;
                        }
                        else if (device.BotLayer < 0 || device.TopLayer < 0)
                        {
                            // Negative indices fall back to the pair formed by keyframes 0 and 1.
                            device.BotLayer = 0;
                            device.TopLayer = 1;
                        }
                    }
                }

                if (cbTransitionType.SelectedValue != null)
                {
                    if ((MixerAction)cbTransitionType.SelectedValue == MixerAction.TrueMix)
                    {
                        device.MorphEnabled = true;
                        device.ThruBlack = true;
                    }
                    else if ((MixerAction)cbTransitionType.SelectedValue == MixerAction.Morph)
                    {
                        device.MorphEnabled = true;
                        device.ThruBlack = false;
                    }
                    else if ((MixerAction)cbTransitionType.SelectedValue == MixerAction.MixThruBlack)
                    {
                        device.MorphEnabled = false;
                        device.ThruBlack = true;
                    }
                    else
                    {
                        device.MorphEnabled = false;
                        device.ThruBlack = false;
                    }
                }

                // The whole device, not only the changed field, is saved under the index it was
                // read from.
                smc.SetDevice(smc.CurrentAccessType, deviceID, device);

                // Rebuilt here because a type change alters which entries the layer list offers.
                // Its selection events return early because Editing is still set.
                updateLayersComboBox();
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, "Exception setting from controls: " + ex.Message);
            }
            finally
            {
                Editing = false;
                // Refills every control from the saved device once Editing is cleared, so the
                // clamped layers and the chosen type show up at once.
                pushToControls();
            }
            #endregion
        }

        #region Designer stuff:  Not to be modified.
        /// <summary>
        /// Holds designer-created components; Dispose releases it when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Vista.Controls.PropertyPanels.CommonControls.ContentNameEditor txtName;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbType;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblType;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblLayers;
        /// <summary>
        /// Item values are keyframe indices of 2 or more, built by updateLayersComboBox.
        /// </summary>
        private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbLayers;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label2;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbTransitionType;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel radCollapsiblePanel1;

        /// <summary>
        /// Lays out the labels and the four edit controls inside the collapsible panel. It wires
        /// the three drop-downs' SelectedIndexChanged events and the name editor's TextEditComplete
        /// event to device_Changed.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbTransitionType = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.lblType = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbType = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.txtName = new Vista.Controls.PropertyPanels.CommonControls.ContentNameEditor();
            this.lblLayers = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbLayers = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.radCollapsiblePanel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbTransitionType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLayers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLayers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radCollapsiblePanel1)).BeginInit();
            this.radCollapsiblePanel1.PanelContainer.SuspendLayout();
            this.radCollapsiblePanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = false;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label2.Location = new System.Drawing.Point(6, 108);
            this.label2.Name = "label2";
            this.label2.RootElement.UseDefaultDisabledPaint = false;
            this.label2.Size = new System.Drawing.Size(67, 22);
            this.label2.TabIndex = 5;
            this.label2.Text = "Transition:";
            this.label2.ThemeName = "CustomDarkTheme";
            // 
            // cbTransitionType
            // 
            this.cbTransitionType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cbTransitionType.AutoSize = false;
            this.cbTransitionType.DropDownAnimationEnabled = false;
            this.cbTransitionType.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbTransitionType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbTransitionType.Location = new System.Drawing.Point(73, 105);
            this.cbTransitionType.Name = "cbTransitionType";
            this.cbTransitionType.RootElement.UseDefaultDisabledPaint = false;
            this.cbTransitionType.Size = new System.Drawing.Size(147, 23);
            this.cbTransitionType.TabIndex = 4;
            this.cbTransitionType.ThemeName = "CustomDarkTheme";
            this.cbTransitionType.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.device_Changed);
            // 
            // lblType
            // 
            this.lblType.AutoSize = false;
            this.lblType.BackColor = System.Drawing.Color.Transparent;
            this.lblType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblType.Location = new System.Drawing.Point(12, 49);
            this.lblType.Name = "lblType";
            this.lblType.RootElement.UseDefaultDisabledPaint = false;
            this.lblType.Size = new System.Drawing.Size(38, 22);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "Type:";
            this.lblType.ThemeName = "CustomDarkTheme";
            // 
            // cbType
            // 
            this.cbType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cbType.AutoSize = false;
            this.cbType.DropDownAnimationEnabled = false;
            this.cbType.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbType.Location = new System.Drawing.Point(73, 40);
            this.cbType.Name = "cbType";
            this.cbType.RootElement.UseDefaultDisabledPaint = false;
            this.cbType.Size = new System.Drawing.Size(147, 23);
            this.cbType.TabIndex = 2;
            this.cbType.ThemeName = "CustomDarkTheme";
            this.cbType.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.device_Changed);
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtName.BackColor = System.Drawing.Color.Transparent;
            this.txtName.Label = "Name:";
            this.txtName.Location = new System.Drawing.Point(6, 7);
            this.txtName.Margin = new System.Windows.Forms.Padding(0);
            this.txtName.MaximumSize = new System.Drawing.Size(300, 21);
            this.txtName.MinimumSize = new System.Drawing.Size(0, 22);
            this.txtName.Name = "txtName";
            this.txtName.ShowKarats = false;
            this.txtName.Size = new System.Drawing.Size(216, 22);
            this.txtName.TabIndex = 1;
            this.txtName.TextEditComplete += new System.EventHandler(this.device_Changed);
            // 
            // lblLayers
            // 
            this.lblLayers.AutoSize = false;
            this.lblLayers.BackColor = System.Drawing.Color.Transparent;
            this.lblLayers.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblLayers.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblLayers.Location = new System.Drawing.Point(12, 75);
            this.lblLayers.Name = "lblLayers";
            this.lblLayers.RootElement.UseDefaultDisabledPaint = false;
            this.lblLayers.Size = new System.Drawing.Size(48, 22);
            this.lblLayers.TabIndex = 0;
            this.lblLayers.Text = "Layers:";
            this.lblLayers.ThemeName = "CustomDarkTheme";
            // 
            // cbLayers
            // 
            this.cbLayers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cbLayers.AutoSize = false;
            this.cbLayers.DropDownAnimationEnabled = false;
            this.cbLayers.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbLayers.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbLayers.Location = new System.Drawing.Point(73, 73);
            this.cbLayers.Name = "cbLayers";
            this.cbLayers.RootElement.UseDefaultDisabledPaint = false;
            this.cbLayers.Size = new System.Drawing.Size(147, 23);
            this.cbLayers.TabIndex = 3;
            this.cbLayers.ThemeName = "CustomDarkTheme";
            this.cbLayers.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.device_Changed);
            // 
            // radCollapsiblePanel1
            // 
            this.radCollapsiblePanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.radCollapsiblePanel1.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.radCollapsiblePanel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.radCollapsiblePanel1.HeaderText = "Devices";
            this.radCollapsiblePanel1.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Right;
            this.radCollapsiblePanel1.Location = new System.Drawing.Point(0, 0);
            this.radCollapsiblePanel1.MinimumSize = new System.Drawing.Size(0, 0);
            this.radCollapsiblePanel1.Name = "radCollapsiblePanel1";
            // 
            // radCollapsiblePanel1.OwnerBoundsCache
            // 
            this.radCollapsiblePanel1.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 509, 277);
            this.radCollapsiblePanel1.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            // 
            // radCollapsiblePanel1.PanelContainer
            // 
            this.radCollapsiblePanel1.PanelContainer.Controls.Add(this.label2);
            this.radCollapsiblePanel1.PanelContainer.Controls.Add(this.cbType);
            this.radCollapsiblePanel1.PanelContainer.Controls.Add(this.cbTransitionType);
            this.radCollapsiblePanel1.PanelContainer.Controls.Add(this.cbLayers);
            this.radCollapsiblePanel1.PanelContainer.Controls.Add(this.lblType);
            this.radCollapsiblePanel1.PanelContainer.Controls.Add(this.lblLayers);
            this.radCollapsiblePanel1.PanelContainer.Controls.Add(this.txtName);
            this.radCollapsiblePanel1.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.radCollapsiblePanel1.PanelContainer.Size = new System.Drawing.Size(240, 194);
            this.radCollapsiblePanel1.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.radCollapsiblePanel1.RootElement.UseDefaultDisabledPaint = false;
            this.radCollapsiblePanel1.ShowHeaderLine = false;
            this.radCollapsiblePanel1.Size = new System.Drawing.Size(240, 218);
            this.radCollapsiblePanel1.TabIndex = 1;
            this.radCollapsiblePanel1.Text = "radCollapsiblePanel1";
            this.radCollapsiblePanel1.ThemeName = "CustomDarkTheme";
            // 
            // DeviceConfigurationPanel
            // 
            this.Controls.Add(this.radCollapsiblePanel1);
            this.Name = "DeviceConfigurationPanel";
            this.Size = new System.Drawing.Size(240, 496);
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbTransitionType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLayers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLayers)).EndInit();
            this.radCollapsiblePanel1.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radCollapsiblePanel1)).EndInit();
            this.radCollapsiblePanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// The handler shared by all four edit controls. Every edit saves the full device through
        /// setFromControls, whatever field changed.
        /// </summary>
        private void device_Changed(object sender, EventArgs e)
        {
            setFromControls();
        }
        #endregion
    }
}
