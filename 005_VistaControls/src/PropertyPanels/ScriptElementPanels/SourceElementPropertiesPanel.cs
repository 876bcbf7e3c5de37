/*
 * Edits one source element of the current view script through grouped, collapsible controls. Data
 * comes in through OnDataObjectChanged, OnInfoBaseChanged and OnScriptChanged: updateDataLists
 * refills the source dropdown and the slave-layer lists, then pushToControls loads the element's
 * values. Control events go to elementChanged, which calls setFromControls; that method moves or
 * resizes the element, copies the fields back and calls onScriptEdited. All three methods share
 * the inherited Editing flag, so a call made while another is running returns without doing
 * anything. Each of them returns early while smc is null, so nothing loads or saves until Startup
 * supplies a client.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vista.Diagnostics;
using Vista.Extensions;
using FenvoRix;
using Vista.Extensions;
using Vista.Net;
using System.Windows.Forms;
using System.IO;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.PropertyPanels.CommonControls;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels.ScriptElementPanels
{
    public class SourceElementPropertiesPanel : PropertyPanelBase
    {
        /// <summary>
        /// Revision of the last script that OnScriptChanged accepted.
        /// </summary>
        protected int _lastScriptVersion;
        /// <summary>
        /// Cached view script. Current and setFromControls fetch it on first use, OnScriptChanged
        /// replaces it when the ID or revision differs, and Shutdown clears it.
        /// </summary>
        protected ScriptFile _script;
        /// <summary>
        /// Copied from the frame configuration in pushToControls and read by UpdateGlobalSettings.
        /// </summary>
        protected bool _globalSettingsEnabled;

        private EffectTransitionOptions optionsEntrance;
        private EffectTransitionOptions optionsExit;
        private ZenrolioRadDropDownList cbSourceList;
        private ElementSizePosition sizePosition;
        private ZenrolioRadTextBox txtName;
        private ZenrolioRadLabel lblName;
        private ZenrolioRadLabel label1;
        private ZenrolioRadButton btnBrowse;
        private ZenrolioRadTextBox txtThumbnail;
        private ZenrolioRadLabel label2;
        private SlaveLayerConfigControl slaveLayer;
        private ZenrolioRadCheckBox _overrideGlobalSettings;
        private ZenrolioRadScrollablePanel ScrollableHostPanel;
        private ZenrolioRadCollapsiblePanel SlaveLayersColPanel;
        private ZenrolioRadCollapsiblePanel ExitOptionsColPanel;
        private ZenrolioRadCollapsiblePanel EntranceOptionsColPanel;
        private ZenrolioRadCollapsiblePanel SizeLocationColPanel;
        private ZenrolioRadCollapsiblePanel SourceOptionsColPanel;
        private ZenrolioRadCollapsiblePanel SourceElementColPanel;

        private IContainer components = null;

        #region Constructor
        public SourceElementPropertiesPanel()
        {
            InitializeComponent();
            InitializePanelStartState(ScrollableHostPanel.PanelContainer);
            slaveLayer.ContentName = "Source:";
        }
        #endregion

        #region Properties
        protected List<int> layers = new List<int>();

        /// <summary>
        /// Finds the element by the info object's Index and ID in the cached script. It yields null
        /// when there is no client, the info object is not a ScriptElementBaseInfo, no script can
        /// be fetched, or the element is not an ElementSource.
        /// </summary>
        public Vista.SystemManager.ElementSource Current
        {
            get
            {
                ScriptElementBaseInfo info = infoObject as ScriptElementBaseInfo;
                if (smc == null || info == null) { return null; }
                if (_script == null) { _script = smc.GetViewScript(smc.CurrentAccessType); }
                return _script == null ? null : _script.GetElement(info.Index, info.ID) as Vista.SystemManager.ElementSource;
               
            }
        }
        #endregion

        #region Methods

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
        /// Child controls are started with the same client as the panel.
        /// </summary>
        public override void Startup(SystemMgrClient smc)
        {
            base.Startup(smc);

            sizePosition.Startup(smc);
            slaveLayer.Startup(smc);
        }

        /// <summary>
        /// Clearing _script makes the next use of Current fetch the script again.
        /// </summary>
        public override void Shutdown()
        {
            base.Shutdown();
            _script = null;
            sizePosition.Shutdown();
            slaveLayer.Shutdown();
        }

        /// <summary>
        /// The lists are rebuilt before the values are pushed, so the dropdown already holds the
        /// element's source when pushToControls searches for it.
        /// </summary>
        protected override void OnDataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            base.OnDataObjectChanged(sender, e);
            updateDataLists(e.ChangeTypes);
            pushToControls();
        }

        protected void pushToControls()
        {
            // Marshals the call to the UI thread. Before the handle is created, the method runs on
            // the calling thread.
            if (InvokeRequired && Created)
            {
                Invoke((MethodInvoker)pushToControls);
            }
            else
            {
                if (Editing) { return; }

                try
                {
                    // Assigning values below fires change events that reach setFromControls. With
                    // Editing set, those calls return at once and do not write half-loaded values
                    // back to the element.
                    Editing = true;

                    Vista.SystemManager.ElementSource element = this.Current;

                    if (smc == null || element == null)
                    {
                        // Disabling the host panel disables every group at once while nothing is
                        // selected.
                        ScrollableHostPanel.Enabled = false;
                        return;
                    }

                    ScrollableHostPanel.Enabled = true;

                    _globalSettingsEnabled = smc.GetFrameConfiguration(smc.CurrentAccessType).EnableElementsGlobalSettings;

                    txtName.Text = element.Name;
                    // Only the file name is shown. setFromControls joins it back onto
                    // smc.ImageFolder, so "pics/logo.png" displays as "logo.png".
                    txtThumbnail.Text = Path.GetFileName(element.ThumbNail);
                    SetPanelHeaderImage(SourceElementColPanel, ThumbnailManager.GetThumbnail(element.ThumbNail, true));
                    _overrideGlobalSettings.Checked = element.OverrideGlobalSettings;

                    // Items are matched by display text. An unregistered or empty source falls
                    // back to index 0, which is the "<None>" entry.
                    bool found = false;
                    foreach (RadListDataItem item in cbSourceList.Items)
                    {
                        if (item.Text == element.Source)
                        {
                            cbSourceList.SelectedItem = item;
                            found = true;
                            break;
                        }
                    }
                    if (!found) { cbSourceList.SelectedIndex = 0; }

                    optionsEntrance.Duration = element.MixOnRate;
                    optionsEntrance.EffectType = element.OnEffectType;
                    optionsExit.Duration = element.MixOffRate;
                    optionsExit.EffectType = element.OffEffectType;

                    sizePosition.PixelSpaceID = element.PixelSpaceID;
                    sizePosition.StartLayer = element.StartLayer;
                    sizePosition.StartCue = element.StartCue;
                    sizePosition.CueLength = element.NumCues;
                    sizePosition.LayerCount = element.NumLayers;

                    slaveLayer.SelectedElement = element;

                    // Runs last because it needs both _globalSettingsEnabled and the checkbox
                    // state loaded above.
                    UpdateGlobalSettings();
                }
                catch (Exception ex)
                {
                    // Failures are only logged, and the finally block still clears Editing.
                    TraceQueue.Warn(this, "Failed to update Source Element properties: " + ex.Message);
                }
                finally
                {
                    Editing = false;
                }
            }
        }

        protected void setFromControls()
        {
            if (InvokeRequired && Created)
            {
                Invoke((MethodInvoker)setFromControls);
            }
            else
            {
                if (Editing || smc == null) { return; }

                try
                {
                    Editing = true;

                    if (_script == null) { _script = smc.GetViewScript(smc.CurrentAccessType); }
                    if (_script == null) { return; }

                    Vista.SystemManager.ElementSource element = this.Current;

                    // The new cue and layer come from sizePosition, but the layer count is taken
                    // from the element itself. If the move is refused, Editing is cleared early so
                    // pushToControls can restore the controls to the element's real values.
                    if (!moveResizeScriptElement(_script, element, sizePosition.StartCue, sizePosition.StartLayer, sizePosition.CueLength, element.NumLayers, systemLayerCount))
                    {
                        Editing = false;
                        pushToControls();
                        return; 
                    }

                    element.OverrideGlobalSettings = _overrideGlobalSettings.Checked;
                
                    element.OnEffectType = optionsEntrance.EffectType;
                    element.OffEffectType = optionsExit.EffectType;
                    element.MixOnRate = optionsEntrance.Duration;
                    element.MixOffRate = optionsExit.Duration;
                
                    element.Name = txtName.Text;
                    element.PixelSpaceID = sizePosition.PixelSpaceID;
                    // No selection is stored as an empty string, which is also the value of the
                    // "<None>" entry.
                    element.Source = (cbSourceList.SelectedItem == null ? string.Empty : cbSourceList.SelectedItem.Text);
                
                    // Empty text clears the thumbnail. Otherwise any folder typed by the user is
                    // dropped, so "x/a.png" is stored as a.png under smc.ImageFolder.
                    element.ThumbNail = (txtThumbnail.Text.Length == 0 ? string.Empty : Path.Combine(smc.ImageFolder,Path.GetFileName(txtThumbnail.Text)));
                    // Copies the slave list that slaveLayer edits on its own reference to the
                    // element.
                    element.Slaves = slaveLayer.SelectedElement.Slaves;

                    SetPanelHeaderImage(SourceElementColPanel, ThumbnailManager.GetThumbnail(element.ThumbNail, true));
                    // Reports the change to the base panel after every field has been written.
                    onScriptEdited(_script);
                }
                catch (Exception ex)
                {
                    TraceQueue.Warn(this, "Exception setting from controls: " + ex.Message);
                }
                finally
                {
                    Editing = false;
                }
            }
        }

        /// <summary>
        /// Each DataTypes flag that is set triggers a rebuild of its own list, so DataTypes.All
        /// rebuilds both lists.
        /// </summary>
        private void updateDataLists(DataTypes updateTypes)
        {
            if (smc == null) { return; }

            if (Editing) { return; }

            try
            {
                Editing = true;

                if ((updateTypes & DataTypes.PixelSpaces) > 0)
                {
                    slaveLayer.PixelSpaceList = smc.GetPixelSpaces(smc.CurrentAccessType);
                }

                if ((updateTypes & DataTypes.Sources) > 0)
                {
                    // The previous value is kept so the same source can be selected again after
                    // the rebuild.
                    object lastSource = cbSourceList.SelectedValue;
                    cbSourceList.Items.Clear();
                    // The "<None>" entry always comes first, which makes index 0 the fallback in
                    // pushToControls.
                    cbSourceList.Items.Add(new RadListDataItem("<None>", string.Empty));

                    // Names are added in the order of the SortedList values, so the dropdown
                    // follows the list's key order.
                    System.Collections.SortedList regList = smc.GetRegisterList(smc.CurrentAccessType, RegTypes.Source);
                    List<string> nameList = new List<string>();
                    if (regList != null)
                    {
                        foreach (Register reg in regList.Values)
                        {
                            nameList.Add(reg.Name);
                            cbSourceList.Items.Add(new RadListDataItem(reg.Name, reg.Name));
                        }
                    }

                    slaveLayer.ContentList = nameList;

                    // If the previous source is gone, the "<None>" item, the one with an empty
                    // value, is selected.
                    RadListDataItem item = cbSourceList.Items.FirstOrDefault(x => x.Value == lastSource);
                    RadListDataItem item2 = cbSourceList.Items.FirstOrDefault(x => x.Value.ToString() == string.Empty);
                    cbSourceList.SelectedItem = item != null? item:item2;

                }
            }
            catch(Exception ex)
            {
                TraceQueue.Warn(this, "Exception updating source list: " + ex.Message);
            }
            finally
            {
                Editing = false;
            }
        }

        #endregion

        /// <summary>
        /// Layout and wiring for the panel. Both text boxes commit on Leave and share one key
        /// handler, the dropdown commits on a selection change, and the child controls raise events
        /// that also end in setFromControls.
        /// </summary>
        private void InitializeComponent()
        {
            _overrideGlobalSettings = new ZenrolioRadCheckBox();
            txtName = new ZenrolioRadTextBox();
            lblName = new ZenrolioRadLabel();
            label1 = new ZenrolioRadLabel();
            btnBrowse = new ZenrolioRadButton();
            txtThumbnail = new ZenrolioRadTextBox();
            cbSourceList = new ZenrolioRadDropDownList();
            label2 = new ZenrolioRadLabel();
            sizePosition = new ElementSizePosition();
            optionsEntrance = new EffectTransitionOptions();
            optionsExit = new EffectTransitionOptions();
            slaveLayer = new SlaveLayerConfigControl();
            ScrollableHostPanel = new ZenrolioRadScrollablePanel();
            SlaveLayersColPanel = new ZenrolioRadCollapsiblePanel();
            ExitOptionsColPanel = new ZenrolioRadCollapsiblePanel();
            EntranceOptionsColPanel = new ZenrolioRadCollapsiblePanel();
            SizeLocationColPanel = new ZenrolioRadCollapsiblePanel();
            SourceOptionsColPanel = new ZenrolioRadCollapsiblePanel();
            SourceElementColPanel = new ZenrolioRadCollapsiblePanel();
            ((ISupportInitialize)_overrideGlobalSettings).BeginInit();
            ((ISupportInitialize)txtName).BeginInit();
            ((ISupportInitialize)lblName).BeginInit();
            ((ISupportInitialize)label1).BeginInit();
            ((ISupportInitialize)btnBrowse).BeginInit();
            ((ISupportInitialize)txtThumbnail).BeginInit();
            ((ISupportInitialize)cbSourceList).BeginInit();
            ((ISupportInitialize)label2).BeginInit();
            ((ISupportInitialize)ScrollableHostPanel).BeginInit();
            ScrollableHostPanel.PanelContainer.SuspendLayout();
            ScrollableHostPanel.SuspendLayout();
            ((ISupportInitialize)SlaveLayersColPanel).BeginInit();
            SlaveLayersColPanel.PanelContainer.SuspendLayout();
            SlaveLayersColPanel.SuspendLayout();
            ((ISupportInitialize)ExitOptionsColPanel).BeginInit();
            ExitOptionsColPanel.PanelContainer.SuspendLayout();
            ExitOptionsColPanel.SuspendLayout();
            ((ISupportInitialize)EntranceOptionsColPanel).BeginInit();
            EntranceOptionsColPanel.PanelContainer.SuspendLayout();
            EntranceOptionsColPanel.SuspendLayout();
            ((ISupportInitialize)SizeLocationColPanel).BeginInit();
            SizeLocationColPanel.PanelContainer.SuspendLayout();
            SizeLocationColPanel.SuspendLayout();
            ((ISupportInitialize)SourceOptionsColPanel).BeginInit();
            SourceOptionsColPanel.PanelContainer.SuspendLayout();
            SourceOptionsColPanel.SuspendLayout();
            ((ISupportInitialize)SourceElementColPanel).BeginInit();
            SourceElementColPanel.PanelContainer.SuspendLayout();
            SourceElementColPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _overrideGlobalSettings
            // 
            _overrideGlobalSettings.BackColor = Color.Transparent;
            _overrideGlobalSettings.Font = new Font("Roboto Condensed", 8.75F);
            _overrideGlobalSettings.Location = new Point(10, 102);
            _overrideGlobalSettings.Name = "_overrideGlobalSettings";
            _overrideGlobalSettings.Size = new Size(134, 19);
            _overrideGlobalSettings.TabIndex = 11;
            _overrideGlobalSettings.Text = "Override global settings";
            _overrideGlobalSettings.ThemeName = "CustomDarkTheme";
            _overrideGlobalSettings.CheckStateChanged += new EventHandler(_overrideGlobalSettings_CheckedChanged);
            // 
            // txtName
            // 
            txtName.AcceptsReturn = true;
            txtName.AcceptsTab = true;
            txtName.AutoSize = false;
            txtName.BackColor = Color.FromArgb(30, 30, 30);
            txtName.Font = new Font("Roboto Condensed", 8.75F);
            txtName.Location = new Point(63, 16);
            txtName.Name = "txtName";
            txtName.RootElement.UseDefaultDisabledPaint = false;
            txtName.Size = new Size(166, 23);
            txtName.TabIndex = 6;
            txtName.ThemeName = "CustomDarkTheme";
            txtName.KeyDown += new KeyEventHandler(txtThumbnail_KeyDown);
            txtName.Leave += new EventHandler(elementChanged);
            // 
            // lblName
            // 
            lblName.AutoSize = false;
            lblName.BackColor = Color.Transparent;
            lblName.Font = new Font("Roboto Condensed", 8.75F);
            lblName.ForeColor = Color.FromArgb(224, 224, 224);
            lblName.Location = new Point(7, 19);
            lblName.Name = "lblName";
            lblName.RootElement.UseDefaultDisabledPaint = false;
            lblName.Size = new Size(43, 22);
            lblName.TabIndex = 5;
            lblName.Text = "Name:";
            lblName.ThemeName = "CustomDarkTheme";
            // 
            // label1
            // 
            label1.AutoSize = false;
            label1.BackColor = Color.Transparent;
            label1.Font = new Font("Roboto Condensed", 8.75F);
            label1.ForeColor = Color.FromArgb(224, 224, 224);
            label1.Location = new Point(7, 48);
            label1.Name = "label1";
            label1.RootElement.UseDefaultDisabledPaint = false;
            label1.Size = new Size(54, 22);
            label1.TabIndex = 4;
            label1.Text = "FileName:";
            label1.ThemeName = "CustomDarkTheme";
            // 
            // btnBrowse
            // 
            btnBrowse.Font = new Font("Roboto Condensed", 8.75F);
            btnBrowse.Location = new Point(146, 73);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.RootElement.UseDefaultDisabledPaint = false;
            btnBrowse.Size = new Size(83, 23);
            btnBrowse.TabIndex = 8;
            btnBrowse.Text = "Browse...";
            btnBrowse.ThemeName = "CustomDarkTheme";
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            // 
            // txtThumbnail
            // 
            txtThumbnail.AcceptsReturn = true;
            txtThumbnail.AcceptsTab = true;
            txtThumbnail.AutoSize = false;
            txtThumbnail.BackColor = Color.FromArgb(30, 30, 30);
            txtThumbnail.Font = new Font("Roboto Condensed", 8.75F);
            txtThumbnail.Location = new Point(78, 45);
            txtThumbnail.Name = "txtThumbnail";
            txtThumbnail.RootElement.UseDefaultDisabledPaint = false;
            txtThumbnail.Size = new Size(151, 23);
            txtThumbnail.TabIndex = 7;
            txtThumbnail.ThemeName = "CustomDarkTheme";
            txtThumbnail.KeyDown += new KeyEventHandler(txtThumbnail_KeyDown);
            txtThumbnail.Leave += new EventHandler(elementChanged);
            // 
            // cbSourceList
            // 
            cbSourceList.AutoSize = false;
            cbSourceList.DropDownStyle = RadDropDownStyle.DropDownList;
            cbSourceList.Font = new Font("Roboto Condensed", 8.75F);
            cbSourceList.Location = new Point(10, 32);
            cbSourceList.MaximumSize = new Size(1000, 23);
            cbSourceList.MinimumSize = new Size(0, 23);
            cbSourceList.Name = "cbSourceList";
            cbSourceList.RootElement.MaxSize = new Size(1000, 23);
            cbSourceList.RootElement.MinSize = new Size(0, 23);
            cbSourceList.RootElement.UseDefaultDisabledPaint = false;
            cbSourceList.Size = new Size(219, 23);
            cbSourceList.TabIndex = 1;
            cbSourceList.ThemeName = "CustomDarkTheme";
            cbSourceList.SelectedIndexChanged += new PositionChangedEventHandler(elementChanged);
            // 
            // label2
            // 
            label2.AutoSize = false;
            label2.BackColor = Color.Transparent;
            label2.Font = new Font("Roboto Condensed", 8.75F);
            label2.ForeColor = Color.FromArgb(224, 224, 224);
            label2.Location = new Point(7, 10);
            label2.Name = "label2";
            label2.RootElement.UseDefaultDisabledPaint = false;
            label2.Size = new Size(50, 22);
            label2.TabIndex = 4;
            label2.Text = "Source:";
            label2.ThemeName = "CustomDarkTheme";
            // 
            // sizePosition
            // 
            sizePosition.BackColor = Color.Transparent;
            sizePosition.CueLength = 0;
            sizePosition.CueLengthVisible = true;
            sizePosition.Dock = DockStyle.Fill;
            sizePosition.ForeColor = Color.FromArgb(224, 224, 224);
            sizePosition.LayerCount = 1;
            sizePosition.Location = new Point(0, 0);
            sizePosition.Name = "sizePosition";
            sizePosition.PixelSpaceID = -1;
            sizePosition.Size = new Size(238, 129);
            sizePosition.StartCue = 0;
            sizePosition.StartLayer = 2;
            sizePosition.TabIndex = 0;
            sizePosition.SizePositionChanged += new EventHandler(sizePosChanged);
            // 
            // optionsEntrance
            // 
            optionsEntrance.BackColor = Color.Transparent;
            optionsEntrance.Duration = 2;
            optionsEntrance.DurationEnabled = true;
            optionsEntrance.EffectType = default(SlideTransitionType);
            optionsEntrance.ForeColor = Color.FromArgb(224, 224, 224);
            optionsEntrance.Location = new Point(3, 11);
            optionsEntrance.Name = "optionsEntrance";
            optionsEntrance.ShowEffectList = true;
            optionsEntrance.Size = new Size(226, 53);
            optionsEntrance.TabIndex = 0;
            optionsEntrance.TransitionOptionChanged += new EventHandler(elementChanged);
            // 
            // optionsExit
            // 
            optionsExit.BackColor = Color.Transparent;
            optionsExit.Duration = 2;
            optionsExit.DurationEnabled = true;
            optionsExit.EffectType = default(SlideTransitionType);
            optionsExit.ForeColor = Color.FromArgb(224, 224, 224);
            optionsExit.Location = new Point(3, 11);
            optionsExit.Name = "optionsExit";
            optionsExit.ShowEffectList = true;
            optionsExit.Size = new Size(226, 53);
            optionsExit.TabIndex = 0;
            optionsExit.TransitionOptionChanged += new EventHandler(elementChanged);
            // 
            // slaveLayer
            // 
            slaveLayer.BackColor = Color.FromArgb(30, 30, 30);
            slaveLayer.ContentName = "Source:";
            slaveLayer.Dock = DockStyle.Fill;
            slaveLayer.ForeColor = Color.FromArgb(224, 224, 224);
            slaveLayer.Location = new Point(0, 0);
            slaveLayer.Name = "slaveLayer";
            slaveLayer.Padding = new Padding(0, 8, 0, 0);
            slaveLayer.Size = new Size(238, 454);
            slaveLayer.TabIndex = 0;
            slaveLayer.ElementChanged += new EventHandler(elementChanged);
            // 
            // ScrollableHostPanel
            // 
            ScrollableHostPanel.BackColor = Color.FromArgb(30, 30, 30);
            ScrollableHostPanel.Dock = DockStyle.Fill;
            ScrollableHostPanel.Location = new Point(0, 0);
            ScrollableHostPanel.Name = "ScrollableHostPanel";
            ScrollableHostPanel.PanelContainer.Controls.Add(SlaveLayersColPanel);
            ScrollableHostPanel.PanelContainer.Controls.Add(ExitOptionsColPanel);
            ScrollableHostPanel.PanelContainer.Controls.Add(EntranceOptionsColPanel);
            ScrollableHostPanel.PanelContainer.Controls.Add(SizeLocationColPanel);
            ScrollableHostPanel.PanelContainer.Controls.Add(SourceOptionsColPanel);
            ScrollableHostPanel.PanelContainer.Controls.Add(SourceElementColPanel);
            ScrollableHostPanel.PanelContainer.Size = new Size(238, 1139);
            ScrollableHostPanel.Size = new Size(240, 1141);
            ScrollableHostPanel.TabIndex = 1;
            // 
            // SlaveLayersColPanel
            // 
            SlaveLayersColPanel.AnimationFrames = 0;
            SlaveLayersColPanel.AnimationInterval = 0;
            SlaveLayersColPanel.Dock = DockStyle.Top;
            SlaveLayersColPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            SlaveLayersColPanel.ForeColor = Color.FromArgb(224, 224, 224);
            SlaveLayersColPanel.HeaderText = "Slave Layers";
            SlaveLayersColPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Center;
            SlaveLayersColPanel.Location = new Point(0, 621);
            SlaveLayersColPanel.MinimumSize = new Size(0, 18);
            SlaveLayersColPanel.Name = "SlaveLayersColPanel";
            SlaveLayersColPanel.OwnerBoundsCache = new Rectangle(0, 150, 238, 483);
            SlaveLayersColPanel.PanelContainer.Controls.Add(slaveLayer);
            SlaveLayersColPanel.PanelContainer.Location = new Point(0, 0);
            SlaveLayersColPanel.PanelContainer.Size = new Size(238, 454);
            SlaveLayersColPanel.RootElement.MinSize = new Size(0, 30);
            SlaveLayersColPanel.ShowHeaderLine = false;
            SlaveLayersColPanel.Size = new Size(238, 483);
            SlaveLayersColPanel.TabIndex = 5;
            SlaveLayersColPanel.Text = "Slave Layers";
            SlaveLayersColPanel.ThemeName = "CustomDarkTheme";
            // 
            // ExitOptionsColPanel
            // 
            ExitOptionsColPanel.AnimationFrames = 0;
            ExitOptionsColPanel.AnimationInterval = 0;
            ExitOptionsColPanel.Dock = DockStyle.Top;
            ExitOptionsColPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            ExitOptionsColPanel.ForeColor = Color.FromArgb(224, 224, 224);
            ExitOptionsColPanel.HeaderText = "Exit Options";
            ExitOptionsColPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Center;
            ExitOptionsColPanel.Location = new Point(0, 520);
            ExitOptionsColPanel.MinimumSize = new Size(0, 18);
            ExitOptionsColPanel.Name = "ExitOptionsColPanel";
            ExitOptionsColPanel.OwnerBoundsCache = new Rectangle(0, 120, 238, 95);
            ExitOptionsColPanel.PanelContainer.Controls.Add(optionsExit);
            ExitOptionsColPanel.PanelContainer.Location = new Point(0, 0);
            ExitOptionsColPanel.PanelContainer.Size = new Size(238, 72);
            ExitOptionsColPanel.RootElement.MinSize = new Size(0, 30);
            ExitOptionsColPanel.ShowHeaderLine = false;
            ExitOptionsColPanel.Size = new Size(238, 101);
            ExitOptionsColPanel.TabIndex = 4;
            ExitOptionsColPanel.Text = "Exit Options";
            ExitOptionsColPanel.ThemeName = "CustomDarkTheme";
            // 
            // EntranceOptionsColPanel
            // 
            EntranceOptionsColPanel.AnimationFrames = 0;
            EntranceOptionsColPanel.AnimationInterval = 0;
            EntranceOptionsColPanel.Dock = DockStyle.Top;
            EntranceOptionsColPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            EntranceOptionsColPanel.ForeColor = Color.FromArgb(224, 224, 224);
            EntranceOptionsColPanel.HeaderText = "Entrance Options";
            EntranceOptionsColPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Center;
            EntranceOptionsColPanel.Location = new Point(0, 418);
            EntranceOptionsColPanel.MinimumSize = new Size(0, 18);
            EntranceOptionsColPanel.Name = "EntranceOptionsColPanel";
            EntranceOptionsColPanel.OwnerBoundsCache = new Rectangle(0, 90, 238, 95);
            EntranceOptionsColPanel.PanelContainer.Controls.Add(optionsEntrance);
            EntranceOptionsColPanel.PanelContainer.Location = new Point(0, 0);
            EntranceOptionsColPanel.PanelContainer.Size = new Size(238, 73);
            EntranceOptionsColPanel.RootElement.MinSize = new Size(0, 30);
            EntranceOptionsColPanel.ShowHeaderLine = false;
            EntranceOptionsColPanel.Size = new Size(238, 102);
            EntranceOptionsColPanel.TabIndex = 3;
            EntranceOptionsColPanel.Text = "Entrance Options";
            EntranceOptionsColPanel.ThemeName = "CustomDarkTheme";
            // 
            // SizeLocationColPanel
            // 
            SizeLocationColPanel.AnimationFrames = 0;
            SizeLocationColPanel.AnimationInterval = 0;
            SizeLocationColPanel.Dock = DockStyle.Top;
            SizeLocationColPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            SizeLocationColPanel.ForeColor = Color.FromArgb(224, 224, 224);
            SizeLocationColPanel.HeaderText = "Size / Location";
            SizeLocationColPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Center;
            SizeLocationColPanel.Location = new Point(0, 260);
            SizeLocationColPanel.MinimumSize = new Size(0, 18);
            SizeLocationColPanel.Name = "SizeLocationColPanel";
            SizeLocationColPanel.OwnerBoundsCache = new Rectangle(0, 60, 238, 158);
            SizeLocationColPanel.PanelContainer.Controls.Add(sizePosition);
            SizeLocationColPanel.PanelContainer.Location = new Point(0, 0);
            SizeLocationColPanel.PanelContainer.Size = new Size(238, 129);
            SizeLocationColPanel.RootElement.MinSize = new Size(0, 30);
            SizeLocationColPanel.ShowHeaderLine = false;
            SizeLocationColPanel.Size = new Size(238, 158);
            SizeLocationColPanel.TabIndex = 2;
            SizeLocationColPanel.Text = "Size / Location";
            SizeLocationColPanel.ThemeName = "CustomDarkTheme";
            // 
            // SourceOptionsColPanel
            // 
            SourceOptionsColPanel.AnimationFrames = 0;
            SourceOptionsColPanel.AnimationInterval = 0;
            SourceOptionsColPanel.Dock = DockStyle.Top;
            SourceOptionsColPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            SourceOptionsColPanel.ForeColor = Color.FromArgb(224, 224, 224);
            SourceOptionsColPanel.HeaderText = "Source Options";
            SourceOptionsColPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Center;
            SourceOptionsColPanel.Location = new Point(0, 165);
            SourceOptionsColPanel.MinimumSize = new Size(0, 18);
            SourceOptionsColPanel.Name = "SourceOptionsColPanel";
            SourceOptionsColPanel.OwnerBoundsCache = new Rectangle(0, 30, 238, 95);
            SourceOptionsColPanel.PanelContainer.Controls.Add(cbSourceList);
            SourceOptionsColPanel.PanelContainer.Controls.Add(label2);
            SourceOptionsColPanel.PanelContainer.Location = new Point(0, 0);
            SourceOptionsColPanel.PanelContainer.Size = new Size(238, 66);
            SourceOptionsColPanel.RootElement.MinSize = new Size(0, 30);
            SourceOptionsColPanel.ShowHeaderLine = false;
            SourceOptionsColPanel.Size = new Size(238, 95);
            SourceOptionsColPanel.TabIndex = 1;
            SourceOptionsColPanel.Text = "Source Options";
            SourceOptionsColPanel.ThemeName = "CustomDarkTheme";
            // 
            // SourceElementColPanel
            // 
            SourceElementColPanel.AnimationFrames = 0;
            SourceElementColPanel.AnimationInterval = 0;
            SourceElementColPanel.Dock = DockStyle.Top;
            SourceElementColPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            SourceElementColPanel.ForeColor = Color.FromArgb(224, 224, 224);
            SourceElementColPanel.HeaderText = "Source Element";
            SourceElementColPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Center;
            SourceElementColPanel.Location = new Point(0, 0);
            SourceElementColPanel.MinimumSize = new Size(0, 18);
            SourceElementColPanel.Name = "SourceElementColPanel";
            SourceElementColPanel.OwnerBoundsCache = new Rectangle(0, 0, 238, 165);
            SourceElementColPanel.PanelContainer.Controls.Add(_overrideGlobalSettings);
            SourceElementColPanel.PanelContainer.Controls.Add(txtName);
            SourceElementColPanel.PanelContainer.Controls.Add(txtThumbnail);
            SourceElementColPanel.PanelContainer.Controls.Add(btnBrowse);
            SourceElementColPanel.PanelContainer.Controls.Add(label1);
            SourceElementColPanel.PanelContainer.Controls.Add(lblName);
            SourceElementColPanel.PanelContainer.Location = new Point(0, 0);
            SourceElementColPanel.PanelContainer.Size = new Size(238, 136);
            SourceElementColPanel.RootElement.MinSize = new Size(0, 30);
            SourceElementColPanel.ShowHeaderLine = false;
            SourceElementColPanel.Size = new Size(238, 165);
            SourceElementColPanel.TabIndex = 0;
            SourceElementColPanel.Text = "Source Element";
            SourceElementColPanel.ThemeName = "CustomDarkTheme";
            // 
            // SourceElementPropertiesPanel
            // 
            this.Controls.Add(ScrollableHostPanel);
            this.Name = "SourceElementPropertiesPanel";
            this.Size = new Size(240, 1141);
            ((ISupportInitialize)_overrideGlobalSettings).EndInit();
            ((ISupportInitialize)txtName).EndInit();
            ((ISupportInitialize)lblName).EndInit();
            ((ISupportInitialize)label1).EndInit();
            ((ISupportInitialize)btnBrowse).EndInit();
            ((ISupportInitialize)txtThumbnail).EndInit();
            ((ISupportInitialize)cbSourceList).EndInit();
            ((ISupportInitialize)label2).EndInit();
            ScrollableHostPanel.PanelContainer.ResumeLayout(false);
            ((ISupportInitialize)ScrollableHostPanel).EndInit();
            ScrollableHostPanel.ResumeLayout(false);
            SlaveLayersColPanel.PanelContainer.ResumeLayout(false);
            ((ISupportInitialize)SlaveLayersColPanel).EndInit();
            SlaveLayersColPanel.ResumeLayout(false);
            ExitOptionsColPanel.PanelContainer.ResumeLayout(false);
            ((ISupportInitialize)ExitOptionsColPanel).EndInit();
            ExitOptionsColPanel.ResumeLayout(false);
            EntranceOptionsColPanel.PanelContainer.ResumeLayout(false);
            ((ISupportInitialize)EntranceOptionsColPanel).EndInit();
            EntranceOptionsColPanel.ResumeLayout(false);
            SizeLocationColPanel.PanelContainer.ResumeLayout(false);
            ((ISupportInitialize)SizeLocationColPanel).EndInit();
            SizeLocationColPanel.ResumeLayout(false);
            SourceOptionsColPanel.PanelContainer.ResumeLayout(false);
            ((ISupportInitialize)SourceOptionsColPanel).EndInit();
            SourceOptionsColPanel.ResumeLayout(false);
            SourceElementColPanel.PanelContainer.ResumeLayout(false);
            SourceElementColPanel.PanelContainer.PerformLayout();
            ((ISupportInitialize)SourceElementColPanel).EndInit();
            SourceElementColPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Commits every control to the element. The overload below exists because the dropdown's
        /// selection event uses a PositionChangedEventHandler.
        /// </summary>
        private void elementChanged(object sender, EventArgs e)
        {
            setFromControls();
        }

        private void elementChanged(object sender, PositionChangedEventArgs e)
        {
            setFromControls();
        }

        /// <summary>
        /// The callback runs only for a non-empty file. It saves only when the chosen file name
        /// differs from the one shown, so picking the same image does nothing.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            BrowseAndAddImage(file => {
                if (file.IsNotNullOrEmpty())
                {
                    string fileName = Path.GetFileName(file);
                    if (fileName != txtThumbnail.Text)
                    {
                        txtThumbnail.Text = fileName;
                        setFromControls();
                    }
                }
            });
        }

        /// <summary>
        /// Used by both the name and thumbnail boxes. Escape reloads the element's values, Return
        /// saves them, and the box then keeps focus with its text selected.
        /// </summary>
        private void txtThumbnail_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return)
            {
                if (e.KeyCode == Keys.Escape)
                    pushToControls();
                else if (e.KeyCode == Keys.Return)
                    setFromControls();

                ZenrolioRadTextBox txtb = sender as ZenrolioRadTextBox;
                if (txtb == null) { return; }
                txtb.Focus();
                txtb.SelectAll();
            }
        }

        /// <summary>
        /// A null script, or one with the same ID and revision as the cached script, is ignored, so
        /// the controls are not reloaded for it.
        /// </summary>
        protected override void OnScriptChanged(object sender, ScriptFile script)
        {
            base.OnScriptChanged(sender, script);
            if (script != null && (_script == null || !_script.HasTheSameIDAndRevision(script)))
            {
                _lastScriptVersion = script.Revision;
                _script = script;
                pushToControls();
            }
        }

        /// <summary>
        /// A new info object can point to a different element, so every list is rebuilt before the
        /// values are loaded.
        /// </summary>
        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            updateDataLists(DataTypes.All);
            pushToControls();
        }

        /// <summary>
        /// After the change is written, the view script runs again at smc.ViewCue.
        /// </summary>
        private void sizePosChanged(object sender, EventArgs e)
        {
            elementChanged(sender, e);
            if (smc != null)
                smc.RunViewScript(smc.CurrentAccessType, smc.ViewCue, true);
        }

        /// <summary>
        /// The duration controls are enabled or disabled first, then the checkbox value is saved.
        /// </summary>
        private void _overrideGlobalSettings_CheckedChanged(object sender, EventArgs e)
        {
            UpdateGlobalSettings();
            setFromControls();
        }

        /// <summary>
        /// If global settings are off, durations stay editable. If they are on, durations are
        /// editable only when the element overrides them, so on and not overridden disables both.
        /// </summary>
        protected void UpdateGlobalSettings()
        {
            var en = !_globalSettingsEnabled || _overrideGlobalSettings.Checked;
            optionsEntrance.DurationEnabled = en;
            optionsExit.DurationEnabled = en;
        }

        private void explorerBar_ItemClick(object sender, Janus.Windows.ExplorerBar.ItemEventArgs e)
        {

        }
    }
}
