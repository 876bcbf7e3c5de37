/*
 * Provides a panel for creating sources from a name, a router (or a direct-to-layer choice), a
 * 1-based input number and optional stereo sync settings. Startup passes the system manager client
 * to the child controls and refreshes the connector type and the stereo group. Drawing data
 * updates fill the router list and pick index 1 once. Clicking "Create Source Now" checks the
 * name, then adds an input config, a register and the source. It then moves the input spinner
 * forward, wrapping to the next internal crosspoint router where possible, and proposes a new
 * name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoRix;
using Vista.Extensions;
using System.Linq;
using Vista.Controls.Forms;
using Vista.Extensions;
using Janus.Windows.ExplorerBar;
using Vista.Net;
using InputStereoMode = FenvoRix.InputStereoMode;
using StereoMode = Vista.Controls.PropertyPanels.CommonControls.StereoMode;
using RouterData = Vista.Peripherals.Routers.RouterData;
using Source = FenvoRix.Source;
using FenvoRix;
using Vista.SystemManager.Net;
using Vista.SystemManager;
using Vista.Peripherals.Routers;

namespace Vista.Controls.PropertyPanels
{
    // Add a new source.
    public partial class NewSourcePanel : PropertyPanelBase, IControlClientDataObjectChangedConsumer, IControl, IControlDrawingDataUpdateConsumer
    {
        #region constants

        private const int CONFIG_LOAD_WAIT = 2000;

        #endregion constants

        #region member variables

        /// <summary>
        /// Register slot for the next created source. It is set from infoObject.Index (0 when there
        /// is none) and incremented after each register write.
        /// </summary>
        protected int registerId;

        /// <summary>
        /// Format list whose Smart4K60 entry is turned into the input config for every new source.
        /// </summary>
        VideoFormatSortedList factoryFormats = new VideoFormatSortedList();
        private InputConfig loadedConfig;

        /// <summary>
        /// Latch so only the first drawing data update that shows more than one router entry
        /// selects index 1; later updates keep the user's choice.
        /// </summary>
        private bool initialRouterAssigned = false;

        private Vista.Controls.ControlBaseClasses.ZenrolioUiExplorerBar explorerBar1;
        private ExplorerBarGroup explorerBarGroup1;
        private ExplorerBarGroup explorerBarGroup2;
        private ExplorerBarGroup stereoOptionsExplorerBarGroup;
        private ExplorerBarGroup explorerBarGroup5;
        private ExplorerBarItem explorerBarItem2;
        private ExplorerBarContainerControl explorerBarContainerControl1;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label2;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbConnectorType;
        private Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper udRouterInput;
        private ExplorerBarContainerControl explorerBarContainerControl3;
        private System.Windows.Forms.ImageList icons;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblInput;
        private PropertyPanels.CommonControls.ContentNameEditor txtName;
        private PropertyPanels.CommonControls.AddEditRemoveRouter cbRouter;
        private ExplorerBarContainerControl explorerBarContainerStereo;
        private PropertyPanels.CommonControls.StereoModeControl _stereoModeControl;

        private int layerID = -1;
        private bool _isVirtual;
        private MixerBus bus = MixerBus.Preview;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region constructors

        /// <summary>
        /// Fills the connector list with every InputConnector value, shown by its description and
        /// keyed by the enum value. The list is then disabled, and UpdateControlsState sets its
        /// value from the master frame.
        /// </summary>
        public NewSourcePanel()
        {
            InitializeComponent();
            foreach (InputConnector v in Enum.GetValues(typeof (InputConnector)))
                cbConnectorType.Items.Add(
                    new Telerik.WinControls.UI.RadListDataItem(v.GetDescription(), v));

            cbConnectorType.SelectedIndex = 0;
            cbConnectorType.Enabled = false;
        }

        #endregion constructors

        #region protected methods

        /// <summary>
        /// Returns -1 when there is no info object, whereas the registerId field falls back to 0.
        /// </summary>
        protected int registerID
        {
            get { return infoObject == null ? -1 : infoObject.Index; }
        }

        /// <summary>
        /// Proposes a name, captures the register slot, and re-runs the router handler so the label
        /// and the spinner maximum match the current router.
        /// </summary>
        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();

            txtName.Text = generateUniqueName();
            txtName.Focus();

            registerId = infoObject == null ? 0 : infoObject.Index;

            cbRouter_SelectedIndexChanged(this, EventArgs.Empty);
        }

        #endregion protected methods

        #region private methods

        /// <summary>
        /// Starts from the current text, or "Source 1" when empty, and compares it
        /// case-insensitively against the source list keys. On each clash it tries "Source 1",
        /// "Source 2", and so on. Example: text "Cam" with "Cam" and "Source 1" taken gives "Source
        /// 1", which clashes, then returns "Source 2".
        /// </summary>
        private string generateUniqueName()
        {
            SourceSortedList sources = smc.GetSources(smc.CurrentAccessType);

            string srcName = txtName.Text.Length > 0 ? txtName.Text : "Source 1";
            bool found;
            int index = 0;

            do
            {
                found = false;
                foreach (string s in sources.Keys)
                {
                    if (string.Compare(srcName, s, true) == 0)
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    index++;
                    srcName = "Source " + index;
                }
            } while (found);

            return srcName;
        }

        #endregion private methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.explorerBarGroup1 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            this.explorerBarGroup2 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            this.stereoOptionsExplorerBarGroup = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            this.explorerBarGroup5 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            this.explorerBarItem2 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewSourcePanel));
            this.explorerBarContainerControl1 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.txtName = new PropertyPanels.CommonControls.ContentNameEditor();
            this.cbConnectorType = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.explorerBarContainerControl3 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.cbRouter = new PropertyPanels.CommonControls.AddEditRemoveRouter();
            this.udRouterInput = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.lblInput = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.explorerBarContainerStereo = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this._stereoModeControl = new PropertyPanels.CommonControls.StereoModeControl();
            this.explorerBar1 = new Vista.Controls.ControlBaseClasses.ZenrolioUiExplorerBar();
            this.icons = new System.Windows.Forms.ImageList(this.components);
            this.explorerBarContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbConnectorType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            this.explorerBarContainerControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udRouterInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblInput)).BeginInit();
            this.explorerBarContainerStereo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar1)).BeginInit();
            this.explorerBar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // explorerBarContainerControl1
            // 
            this.explorerBarContainerControl1.Controls.Add(this.txtName);
            this.explorerBarContainerControl1.Controls.Add(this.cbConnectorType);
            this.explorerBarContainerControl1.Controls.Add(this.label2);
            this.explorerBarContainerControl1.Location = new System.Drawing.Point(7, 31);
            this.explorerBarContainerControl1.Name = "explorerBarContainerControl1";
            this.explorerBarContainerControl1.Size = new System.Drawing.Size(226, 76);
            this.explorerBarContainerControl1.TabIndex = 1;
            // 
            // txtName
            // 
            this.txtName.BackColor = System.Drawing.Color.Transparent;
            this.txtName.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.txtName.Label = "Name:";
            this.txtName.Location = new System.Drawing.Point(2, 12);
            this.txtName.Margin = new System.Windows.Forms.Padding(0);
            this.txtName.MaximumSize = new System.Drawing.Size(300, 21);
            this.txtName.MinimumSize = new System.Drawing.Size(0, 24);
            this.txtName.Name = "txtName";
            this.txtName.ShowKarats = false;
            this.txtName.Size = new System.Drawing.Size(216, 24);
            this.txtName.TabIndex = 1;
            // 
            // cbConnectorType
            // 
            this.cbConnectorType.AutoSize = false;
            this.cbConnectorType.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbConnectorType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbConnectorType.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.cbConnectorType.Location = new System.Drawing.Point(72, 43);
            this.cbConnectorType.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbConnectorType.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbConnectorType.Name = "cbConnectorType";
            this.cbConnectorType.RootElement.UseDefaultDisabledPaint = false;
            this.cbConnectorType.Size = new System.Drawing.Size(145, 23);
            this.cbConnectorType.TabIndex = 2;
            this.cbConnectorType.ThemeName = "CustomDarkTheme";
            // 
            // label2
            // 
            this.label2.AutoSize = false;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.label2.Location = new System.Drawing.Point(3, 46);
            this.label2.Name = "label2";
            this.label2.RootElement.UseDefaultDisabledPaint = false;
            this.label2.Size = new System.Drawing.Size(64, 22);
            this.label2.TabIndex = 0;
            this.label2.Text = "Input Type:";
            this.label2.ThemeName = "CustomDarkTheme";
            // 
            // explorerBarContainerControl3
            // 
            this.explorerBarContainerControl3.Controls.Add(this.cbRouter);
            this.explorerBarContainerControl3.Controls.Add(this.udRouterInput);
            this.explorerBarContainerControl3.Controls.Add(this.lblInput);
            this.explorerBarContainerControl3.Location = new System.Drawing.Point(7, 143);
            this.explorerBarContainerControl3.Name = "explorerBarContainerControl3";
            this.explorerBarContainerControl3.Size = new System.Drawing.Size(226, 83);
            this.explorerBarContainerControl3.TabIndex = 3;
            // 
            // cbRouter
            // 
            this.cbRouter.AllowRemove = true;
            this.cbRouter.BackColor = System.Drawing.Color.Transparent;
            this.cbRouter.CurrentRouter = null;
            this.cbRouter.CurrentRouterID = -1;
            this.cbRouter.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.cbRouter.Location = new System.Drawing.Point(0, 4);
            this.cbRouter.MaximumSize = new System.Drawing.Size(326, 48);
            this.cbRouter.MinimumSize = new System.Drawing.Size(0, 48);
            this.cbRouter.Name = "cbRouter";
            this.cbRouter.SelectedIndex = -1;
            this.cbRouter.Size = new System.Drawing.Size(220, 48);
            this.cbRouter.TabIndex = 1;
            this.cbRouter.UndefinedDisplayType = PropertyPanels.CommonControls.AddEditRemoveRouter.UndefinedDisplay.DirectToLayer;
            this.cbRouter.SelectedRouterChanged += new System.EventHandler(this.cbRouter_SelectedIndexChanged);
            this.cbRouter.PropertyInfoClicked += new PropertyInfoHandler(this.OnPropertyInfoClicked);
            // 
            // udRouterInput
            // 
            this.udRouterInput.AutoSize = false;
            this.udRouterInput.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.udRouterInput.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udRouterInput.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.udRouterInput.Location = new System.Drawing.Point(59, 54);
            this.udRouterInput.Maximum = new decimal(new int[] {
            96,
            0,
            0,
            0});
            this.udRouterInput.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udRouterInput.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udRouterInput.MinimumSize = new System.Drawing.Size(0, 24);
            this.udRouterInput.Name = "udRouterInput";
            this.udRouterInput.NullableValue = ((decimal?)(new decimal(new int[] {
            1,
            0,
            0,
            0})));
            this.udRouterInput.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udRouterInput.RootElement.MinSize = new System.Drawing.Size(0, 24);
            this.udRouterInput.RootElement.UseDefaultDisabledPaint = false;
            this.udRouterInput.Size = new System.Drawing.Size(161, 24);
            this.udRouterInput.TabIndex = 2;
            this.udRouterInput.TabStop = false;
            this.udRouterInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udRouterInput.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.udRouterInput.ThemeName = "CustomDarkTheme";
            this.udRouterInput.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udRouterInput.ValueChanged += new System.EventHandler(this.UdRouterInput_ValueChanged);
            // 
            // lblInput
            // 
            this.lblInput.AutoSize = false;
            this.lblInput.BackColor = System.Drawing.Color.Transparent;
            this.lblInput.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblInput.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblInput.Location = new System.Drawing.Point(8, 55);
            this.lblInput.Name = "lblInput";
            this.lblInput.RootElement.UseDefaultDisabledPaint = false;
            this.lblInput.Size = new System.Drawing.Size(40, 22);
            this.lblInput.TabIndex = 0;
            this.lblInput.Text = "Input:";
            this.lblInput.ThemeName = "CustomDarkTheme";
            // 
            // explorerBarContainerStereo
            // 
            this.explorerBarContainerStereo.Controls.Add(this._stereoModeControl);
            this.explorerBarContainerStereo.Location = new System.Drawing.Point(7, 262);
            this.explorerBarContainerStereo.Name = "explorerBarContainerStereo";
            this.explorerBarContainerStereo.Size = new System.Drawing.Size(226, 147);
            this.explorerBarContainerStereo.TabIndex = 5;
            // 
            // _stereoModeControl
            // 
            this._stereoModeControl.BackColor = System.Drawing.Color.Transparent;
            this._stereoModeControl.Location = new System.Drawing.Point(3, 14);
            this._stereoModeControl.Name = "_stereoModeControl";
            this._stereoModeControl.Size = new System.Drawing.Size(220, 133);
            this._stereoModeControl.TabIndex = 0;
            this._stereoModeControl.DataChanged += new System.EventHandler(this.StereoModeControl_DataChanged);
            this._stereoModeControl.PropertyInfoClicked += new PropertyInfoHandler(this.OnPropertyInfoClicked);
            // 
            // explorerBar1
            // 
            this.explorerBar1.BackgroundFormatStyle.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.explorerBar1.BackgroundFormatStyle.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.explorerBar1.BorderStyle = Janus.Windows.ExplorerBar.BorderStyle.NoBorders;
            this.explorerBar1.Controls.Add(this.explorerBarContainerControl1);
            this.explorerBar1.Controls.Add(this.explorerBarContainerControl3);
            this.explorerBar1.Controls.Add(this.explorerBarContainerStereo);
            this.explorerBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.explorerBar1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.explorerBarGroup1.Container = true;
            this.explorerBarGroup1.ContainerControl = this.explorerBarContainerControl1;
            this.explorerBarGroup1.ContainerHeight = 77;
            this.explorerBarGroup1.Expandable = false;
            this.explorerBarGroup1.Key = "grpGeneral";
            this.explorerBarGroup1.Text = "General";
            this.explorerBarGroup2.Container = true;
            this.explorerBarGroup2.ContainerControl = this.explorerBarContainerControl3;
            this.explorerBarGroup2.ContainerHeight = 84;
            this.explorerBarGroup2.Expandable = false;
            this.explorerBarGroup2.Key = "grpRouter";
            this.explorerBarGroup2.Text = "Router";
            this.stereoOptionsExplorerBarGroup.Container = true;
            this.stereoOptionsExplorerBarGroup.ContainerControl = this.explorerBarContainerStereo;
            this.stereoOptionsExplorerBarGroup.ContainerHeight = 148;
            this.stereoOptionsExplorerBarGroup.Expandable = false;
            this.stereoOptionsExplorerBarGroup.Key = "grpStereo";
            this.stereoOptionsExplorerBarGroup.Text = "Stereo Options";
            this.explorerBarGroup5.Expandable = false;
            this.explorerBarItem2.Key = "createAndAdd";
            this.explorerBarItem2.Text = "Create Source Now";
            this.explorerBarGroup5.Items.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarItem[] {
            this.explorerBarItem2});
            this.explorerBarGroup5.Key = "grpApply";
            this.explorerBarGroup5.Text = "Add Source(s)";
            this.explorerBar1.Groups.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarGroup[] {
            this.explorerBarGroup1,
            this.explorerBarGroup2,
            this.stereoOptionsExplorerBarGroup,
            this.explorerBarGroup5});
            this.explorerBar1.GroupsStateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.explorerBar1.GroupsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.explorerBar1.ImageList = this.icons;
            this.explorerBar1.ItemsStateStyles.FormatStyle.FontSize = 9F;
            this.explorerBar1.ItemsStateStyles.FormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.explorerBar1.ItemsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(10, 179, 255);
            this.explorerBar1.ItemsStateStyles.HotFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.explorerBar1.ItemsStateStyles.PressedFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.explorerBar1.ItemsStateStyles.PressedFormatStyle.ForeColor = System.Drawing.Color.FromArgb(255, 50, 50);
            this.explorerBar1.Location = new System.Drawing.Point(0, 0);
            this.explorerBar1.Name = "explorerBar1";
            this.explorerBar1.Size = new System.Drawing.Size(240, 696);
            this.explorerBar1.TabIndex = 0;
            this.explorerBar1.Text = "explorerBar1";
            this.explorerBar1.ThemedAreas = Janus.Windows.ExplorerBar.ThemedArea.None;
            this.explorerBar1.ItemClick += new Janus.Windows.ExplorerBar.ItemEventHandler(this.explorerBar1_ItemClick);
            // 
            // icons
            // 
            this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("icons.ImageStream")));
            this.icons.TransparentColor = System.Drawing.Color.Transparent;
            this.icons.Images.SetKeyName(0, "application_enterprise.png");
            this.icons.Images.SetKeyName(1, "application_enterprise_add.png");
            // 
            // NewSourcePanel
            // 
            this.Controls.Add(this.explorerBar1);
            this.Name = "NewSourcePanel";
            this.Size = new System.Drawing.Size(240, 696);
            this.explorerBarContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbConnectorType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            this.explorerBarContainerControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udRouterInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblInput)).EndInit();
            this.explorerBarContainerStereo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar1)).EndInit();
            this.explorerBar1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Keeps the stereo sync input one above the main input, capped at the spinner maximum: 5
        /// of 96 gives 6, and 96 gives 96. Stereo modes are refreshed because IsStereoActiveEnabled
        /// depends on whether the input is odd.
        /// </summary>
        private void UdRouterInput_ValueChanged(object sender, EventArgs e)
        {
            _stereoModeControl.RouterInput = (int)Math.Min(udRouterInput.Value + 1, udRouterInput.Maximum);
            _stereoModeControl.UpdateStereoModes(IsStereoActiveEnabled);
        }

        #endregion

        /// <summary>
        /// Unlike generateUniqueName, this compares against Source.Name rather than the list keys,
        /// ignoring case. On a clash it warns, selects the text and returns false so creation
        /// stops.
        /// </summary>
        private bool ensureUniqueName()
        {
            string source = txtName.Text;
            SourceSortedList sources = smc.GetSources(smc.CurrentAccessType);
            foreach (Source s in sources)
            {
                if (string.Compare(s.Name, source, true) == 0)
                {
                    string msg =
                        string.Format("The defined source list already contains an entry named {0}.\r\n\r\n" +
                                      "Please select a different source name.", source);
                    DefaultMessageBox.Show(this, msg, "Unable to Create",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    txtName.SelectAll();
                    txtName.Focus();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles only the "createAndAdd" item. After a source is created, the spinner moves
        /// forward so repeated clicks create sources on consecutive inputs.
        /// </summary>
        private void explorerBar1_ItemClick(object sender, ItemEventArgs e)
        {
            if (e.Item.Key != "createAndAdd") return;
            if (!ensureUniqueName()) return;

            try
            {
                Source s = addNewSourceFromControls();
                if (s == null) return;

                // Example: input 3 of 16 becomes 4.
                if (udRouterInput.Value < udRouterInput.Maximum)
                {
                    udRouterInput.Value++;
                }
                else
                {
                    // wrap around to the next router, first input.
                    DrawingData dd = smc.DrawingData;
                    // Wrapping happens only when the current router is an internal crosspoint and
                    // the router with the next ID exists and is also one. Otherwise the spinner
                    // stays at its maximum.
                    if (dd != null && cbRouter.CurrentRouter?.RouterType == "Internal_Crosspoint")
                    {
                        DrawingDataRouter drouter = dd.GetRouter(cbRouter.CurrentRouterID + 1);
                        if (drouter?.RouterType == "Internal_Crosspoint")
                        {
                            cbRouter.CurrentRouterID = drouter.ID;
                            udRouterInput.Value = udRouterInput.Minimum;
                        }
                    }
                }

                txtName.Text = generateUniqueName();
                txtName.Focus();
            }
            catch (Exception xcptn)
            {
                // The failure is traced and shown through SmartMessageBox under the key
                // "newSourceConfigModeFailure", which lets the user hide later repeats.
                string msg = "Failed to create new source.\r\n\r\n" +
                             "Details: " + xcptn.Message;
                Vista.Diagnostics.TraceQueue.Warn(this, msg);
                SmartMessageBox.Show(
                    this,
                    msg,
                    "Unable to configure",
                    RememberQuestion.DontShowAgain, MessageBoxIcon.Warning,
                    MessageBoxButtons.OK,
                    "newSourceConfigModeFailure");
            }
        }

        /// <summary>
        /// Returns null, creating nothing, when no connector is selected. The spinner is 1-based
        /// and the stored input is 0-based, so spinner value 1 becomes RouterInput 0.
        /// </summary>
        private Source addNewSourceFromControls()
        {
            if (cbConnectorType.SelectedValue == null) return null;

            Source s = new Source();
            s.Name = txtName.Text;
            s.RouterID = cbRouter.CurrentRouterID;
            s.RouterInput = (int)udRouterInput.Value - 1;

            InputConnector t = (InputConnector)cbConnectorType.SelectedValue;

            InputConfig inputConfig = factoryFormats[VideoFormatType.Smart4K60].ToInputConfig(t);
            inputConfig.Name = s.Name;

            InputConfigSortedList configCollection =
            smc.GetInputConfigs(smc.CurrentAccessType);

            #region handle stereo

            // Stereo data is written only with the stereoscopic license. The sync input is also
            // stored 0-based. Stereo modes other than SideBySide and TopBottom leave the config's
            // stereo mode as ToInputConfig produced it.
            if (GlobalSettings.License.StereoScopic)
            {
                s.StereoSyncRouterID = _stereoModeControl.RouterID;
                s.StereoSyncRouterInput = _stereoModeControl.RouterInput - 1;

                switch (_stereoModeControl.StereoMode)
                {
                    case StereoMode.SideBySide:
                        inputConfig.StereoMode = InputStereoMode.SideBySide;
                        break;
                    case StereoMode.TopBottom:
                        inputConfig.StereoMode =
                            InputStereoMode.TopBottom;
                        break;

                    default:
                        break;
                }
            }

            #endregion handle stereo

            // The config goes into the local collection under key -1 and is sent to the server.
            // The source takes its InputConfigID from the config only after both calls.
            configCollection.Add(-1, inputConfig);
            smc.AddInputConfig(smc.CurrentAccessType, inputConfig);
            s.InputConfigID = inputConfig.ID;

            Register r = new Register(RegTypes.Source, -1, s.Name);
            // Writes the register at the current slot with Overwrite and then advances registerId,
            // so the next source uses the following slot.
            smc.SetRegister(smc.CurrentAccessType, RegTypes.Source, registerId++, r, RegisterSetOptions.Overwrite);

            smc.AddSource(smc.CurrentAccessType, s);

            return s;
        }

        /// <summary>
        /// Returns early without a client or drawing data. The connector follows the master frame,
        /// and the stereo group shows only when drawing stereo is not Off and the license allows
        /// stereoscopic use.
        /// </summary>
        private void UpdateControlsState()
        {

            if (smc == null)
                return;

            _isVirtual = smc.IsVirtualServer(smc.CurrentAccessType);
            if (smc.DrawingData == null)
                return;
            var masterFrame = smc.DrawingData.GetMasterFrameModelInfo();
            cbConnectorType.SelectedValue = masterFrame.Connector;
            stereoOptionsExplorerBarGroup.Visible = smc.DrawingData.StereoMode != PixelSpaceStereoMode.Off && GlobalSettings.License.StereoScopic;
        }

        /// <summary>
        /// Only a full change (ChangeTypes equal to All) triggers a refresh; narrower changes are
        /// ignored.
        /// </summary>
        public void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {

            if (e.ChangeTypes == DataTypes.All)
            {
                UpdateControlsState();
            }
        }

        /// <summary>
        /// No router, or router ID -1, means direct to layer: the label reads "Layer:" and the
        /// maximum is the number of drawing key frames. A real router sets the maximum to its input
        /// count and, under the stereo license, points the stereo control at that router with the
        /// input one above the current one, capped at the router's input count.
        /// </summary>
        private void cbRouter_SelectedIndexChanged(object sender, EventArgs e)
        {
            RouterData router = cbRouter.CurrentRouter;
            if (router == null || router.ID == -1)
            {
                lblInput.Text = "Layer:";
                if (smc != null && smc.DrawingData != null)
                    udRouterInput.Maximum = smc.DrawingData.DrawingKeyFrames.Count;
            }
            else
            {
                lblInput.Text = "Input:";
                udRouterInput.Maximum = router.Inputs;

                if (GlobalSettings.License.StereoScopic)
                {
                    _stereoModeControl.RouterID = router.ID;
                    _stereoModeControl.RouterInput = Math.Min((int)udRouterInput.Value + 1, router.Inputs);
                    _stereoModeControl.UpdateStereoModes(IsStereoActiveEnabled);
                }
            }
        }

        /// <summary>
        /// True for any router that is not an X20 internal crosspoint. Otherwise true only for odd
        /// inputs: on such a crosspoint, input 3 gives true and input 4 gives false.
        /// </summary>
        bool IsStereoActiveEnabled
        {
            get
            {
                var currentRouter = cbRouter.CurrentRouter;
                return (currentRouter != null && !currentRouter.IsX20InternalCrosspoint())
                    || (int)udRouterInput.Value%2 != 0;
            }
        }

        /// <summary>
        /// Ignores null data and forwards the update to the router and stereo controls before
        /// applying the one-time selection of index 1.
        /// </summary>
        public void OnDrawingDataUpdate(DrawingData data)
        {
            if (data == null) return;

            cbRouter.OnDrawingDataUpdate(data);
            _stereoModeControl.OnDrawingDataUpdate(data);

            if (!initialRouterAssigned && cbRouter.Count > 1)
            {
                initialRouterAssigned = true;
                cbRouter.SelectedIndex = 1;
            }
        }

        private void OnPropertyInfoClicked(object sender, InfoBase info)
        {
            OnPropertyInfoClicked(info);
        }

        /// <summary>
        /// Starts the base panel, then both child controls with the same client, and finally
        /// refreshes the connector and stereo group from the client.
        /// </summary>
        public override void Startup(SystemMgrClient smc)
        {
            base.Startup(smc);
            cbRouter.Startup(smc);
            _stereoModeControl.Startup(smc);

            UpdateControlsState();
        }

        public override void Shutdown()
        {
            base.Shutdown();
            cbRouter.Shutdown();
            _stereoModeControl.Shutdown();
        }

        /// <summary>
        /// Resizes the stereo container so its height ends at the stereo control's bottom edge
        /// after the control changes.
        /// </summary>
        private void StereoModeControl_DataChanged(object sender, EventArgs e)
        {
            explorerBarContainerStereo.Height = _stereoModeControl.Bottom;
        }
    }
}
