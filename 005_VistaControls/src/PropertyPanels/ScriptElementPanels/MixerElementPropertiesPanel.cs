/*
 * Edits the properties of one mixer element in the current view script. Data moves both ways:
 * pushToControls reads Current, which is looked up from the selected info object's index and ID,
 * and fills the child controls; control events go through elementChanged to setFromControls, which
 * writes the values back and reports the edit through onScriptEdited. The updating flag stops
 * those writes while the controls are being filled. Startup and Shutdown pass the client on to the
 * size/position and slave-layer child controls, and Shutdown also drops the cached script so the
 * next access fetches it again.
 */
using Vista.Controls.PropertyPanels.CommonControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vista.Extensions;
using Telerik.WinControls.UI;
using Vista.Extensions;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels.ScriptElementPanels
{
    public class MixerElementPropertiesPanel : PropertyPanelBase
    {
        public MixerElementPropertiesPanel()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so the scroll host's container and its sections
            // already exist.
            InitializePanelStartState(ScrollableHostPanel.PanelContainer);

            // Each entry pairs a label with a MixerAction value; pushToControls and
            // setFromControls select by value, so all four entries must be present.
            cbTransitionType.Items.Add(new RadListDataItem("Morph", MixerAction.Morph));
            cbTransitionType.Items.Add(new RadListDataItem("Mix", MixerAction.Mix));
            cbTransitionType.Items.Add(new RadListDataItem("Mix Thru Black", MixerAction.MixThruBlack));
            cbTransitionType.Items.Add(new RadListDataItem("True Mix", MixerAction.TrueMix));
        }

        /// <summary>
        /// Returns null when there is no client, when the info object is not a
        /// ScriptElementBaseInfo, when no view script is available, or when the element at that
        /// index and ID is not an ElementMixer.
        /// </summary>
        public ElementMixer Current
        {
            get
            {
                ScriptElementBaseInfo info = infoObject as ScriptElementBaseInfo;
                if (smc == null || info == null) return null;
                if (_script == null) _script = smc.GetViewScript(smc.CurrentAccessType);
                return _script == null ? null : _script.GetElement(info.Index, info.ID) as ElementMixer;
            }
        }

        /// <summary>
        /// Revision of the script last accepted by OnScriptChanged.
        /// </summary>
        protected int _lastScriptVersion;
        protected ScriptFile _script;
        /// <summary>
        /// True while pushToControls fills the controls, so the change events raised by that
        /// filling do not call setFromControls and write half-loaded values back.
        /// </summary>
        private bool updating = false;
        /// <summary>
        /// Copy of the frame configuration's global-settings flag, refreshed on each pushToControls
        /// and read by UpdateGlobalSettings.
        /// </summary>
        protected bool _globalSettingsEnabled = false;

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

        public override void Startup(SystemMgrClient smc)
        {
            base.Startup(smc);
            sizePosition.Startup(smc);
            slaveLayer.Startup(smc);
        }

        public override void Shutdown()
        {
            base.Shutdown();
            _script = null;
            sizePosition.Shutdown();
            slaveLayer.Shutdown();
        }

        protected void pushToControls()
        {
            if (updating) return;

            ElementMixer e = Current;
            if (smc == null || e == null)
            {
                // With no element to show, the whole panel is disabled so nothing can be edited.
                ScrollableHostPanel.Enabled = false;
                return;
            }

            ScrollableHostPanel.Enabled = true;

            updating = true;

            // Read before the controls are filled, because UpdateGlobalSettings at the end depends
            // on it.
            _globalSettingsEnabled = smc.GetFrameConfiguration(smc.CurrentAccessType).EnableElementsGlobalSettings;

            txtName.Text = e.Name;
            txtThumbnail.Text  = System.IO.Path.GetFileName(e.ThumbNail);

            SetPanelHeaderImage(MixerElementColPanel, ThumbnailManager.GetThumbnail(e.ThumbNail, true));

            _overrideGlobalSettings.Checked = e.OverrideGlobalSettings;
            optionsEntrance.Duration = e.MixOnRate;
            optionsEntrance.EffectType = e.OnEffectType;
            optionsExit.Duration = e.MixOffRate;
            optionsExit.EffectType = e.OffEffectType;

            sizePosition.PixelSpaceID = e.PixelSpaceID;
            sizePosition.LayerCount = e.NumLayers;
            sizePosition.StartLayer = e.StartLayer;
            sizePosition.StartCue = e.StartCue;
            sizePosition.CueLength = e.NumCues;

            slaveLayer.SelectedElement = e;

            // Two flags map to four choices: Morph and ThruBlack both true gives TrueMix, Morph
            // alone gives Morph, ThruBlack alone gives MixThruBlack, neither gives Mix.
            if (e.Morph && e.ThruBlack) cbTransitionType.SelectedValue = MixerAction.TrueMix;
            else if (e.Morph) cbTransitionType.SelectedValue = MixerAction.Morph;
            else if (e.ThruBlack) cbTransitionType.SelectedValue = MixerAction.MixThruBlack;
            else cbTransitionType.SelectedValue = MixerAction.Mix;

            UpdateGlobalSettings();
            updating = false;
        }

        protected void setFromControls()
        {
            if (updating || smc == null) return;
            if (_script == null) _script = smc.GetViewScript(smc.CurrentAccessType);
            ElementMixer e = Current;
            if (e == null) return;
            //move the element if required (it could be out of bounds of the actual CIC)
            if (!moveResizeScriptElement(_script, e, sizePosition.StartCue, sizePosition.StartLayer, sizePosition.CueLength,
                e.NumLayers, systemLayerCount)) { pushToControls(); return; }

            // Reached only after moveResizeScriptElement accepted the new start cue, start layer
            // and cue length, with the element's own layer count passed unchanged. On refusal,
            // pushToControls reloaded the controls from the element and nothing below ran.
            e.OverrideGlobalSettings = _overrideGlobalSettings.Checked;
            e.OnEffectType = optionsEntrance.EffectType;
            e.OffEffectType = optionsExit.EffectType;
            e.MixOnRate = optionsEntrance.Duration;
            e.MixOffRate = optionsExit.Duration;

            e.PixelSpaceID = sizePosition.PixelSpaceID;

            e.Name = txtName.Text;
            // Only the file name is kept and joined to the client's image folder, so typing
            // pics\a.png stores ImageFolder\a.png; empty text stores an empty string.
            e.ThumbNail = (txtThumbnail.Text.Length == 0) ? string.Empty : System.IO.Path.Combine(smc.ImageFolder, System.IO.Path.GetFileName(txtThumbnail.Text));
            // The slave control was handed this same element in pushToControls; its Slaves are
            // copied back here.
            e.Slaves = slaveLayer.SelectedElement.Slaves;

            // With no selection, Morph and ThruBlack keep their current values.
            if (cbTransitionType.SelectedValue != null)
            {
                // Reverse of the flag mapping in pushToControls, so a round trip keeps the same
                // transition.
                if ((MixerAction)cbTransitionType.SelectedValue == MixerAction.TrueMix)
                {
                    e.Morph = true;
                    e.ThruBlack = true;
                }
                else if ((MixerAction)cbTransitionType.SelectedValue == MixerAction.Morph)
                {
                    e.Morph = true;
                    e.ThruBlack = false;
                }
                else if ((MixerAction)cbTransitionType.SelectedValue == MixerAction.MixThruBlack)
                {
                    e.Morph = false;
                    e.ThruBlack = true;
                }
                else
                {
                    e.Morph = false;
                    e.ThruBlack = false;
                }
            }

            // The header image is refreshed for the possibly new thumbnail, and onScriptEdited is
            // called last so it sees every written field.
            SetPanelHeaderImage(MixerElementColPanel, ThumbnailManager.GetThumbnail(e.ThumbNail, true));
            onScriptEdited(_script);
        }

        #region stuff
        private IContainer components = null;
        private ControlBaseClasses.ZenrolioRadButton btnBrowse;
        private ControlBaseClasses.ZenrolioRadTextBox txtThumbnail;
        private ControlBaseClasses.ZenrolioRadLabel label1;
        private EffectTransitionOptions optionsEntrance;
        private EffectTransitionOptions optionsExit;
        private ControlBaseClasses.ZenrolioRadLabel lblName;
        private ControlBaseClasses.ZenrolioRadTextBox txtName;
        private ElementSizePosition sizePosition;
        private ControlBaseClasses.ZenrolioRadDropDownList cbTransitionType;
        private ControlBaseClasses.ZenrolioRadLabel label2;
        private SlaveLayerConfigControl slaveLayer;
        private ControlBaseClasses.ZenrolioRadCheckBox _overrideGlobalSettings;
        private ControlBaseClasses.ZenrolioRadScrollablePanel ScrollableHostPanel;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel SlaveLayersColPanel;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel ExitOptionsColPanel;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel EntranceOptionsColPanel;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel SizeLocationColPanel;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel MixerOptionsColPanel;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel MixerElementColPanel;

        /// <summary>
        /// Stacks six collapsible sections in the scroll host and wires the Leave, selection,
        /// option and slave events that all lead to setFromControls.
        /// </summary>
        private void InitializeComponent()
        {
            this._overrideGlobalSettings = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.txtName = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.lblName = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.btnBrowse = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.txtThumbnail = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbTransitionType = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.sizePosition = new Vista.Controls.PropertyPanels.CommonControls.ElementSizePosition();
            this.optionsEntrance = new Vista.Controls.PropertyPanels.CommonControls.EffectTransitionOptions();
            this.optionsExit = new Vista.Controls.PropertyPanels.CommonControls.EffectTransitionOptions();
            this.slaveLayer = new Vista.Controls.PropertyPanels.CommonControls.SlaveLayerConfigControl();
            this.ScrollableHostPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel();
            this.SlaveLayersColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.ExitOptionsColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.EntranceOptionsColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.SizeLocationColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.MixerOptionsColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.MixerElementColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            ((System.ComponentModel.ISupportInitialize)(this._overrideGlobalSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtThumbnail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbTransitionType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).BeginInit();
            this.ScrollableHostPanel.PanelContainer.SuspendLayout();
            this.ScrollableHostPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SlaveLayersColPanel)).BeginInit();
            this.SlaveLayersColPanel.PanelContainer.SuspendLayout();
            this.SlaveLayersColPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExitOptionsColPanel)).BeginInit();
            this.ExitOptionsColPanel.PanelContainer.SuspendLayout();
            this.ExitOptionsColPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EntranceOptionsColPanel)).BeginInit();
            this.EntranceOptionsColPanel.PanelContainer.SuspendLayout();
            this.EntranceOptionsColPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SizeLocationColPanel)).BeginInit();
            this.SizeLocationColPanel.PanelContainer.SuspendLayout();
            this.SizeLocationColPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MixerOptionsColPanel)).BeginInit();
            this.MixerOptionsColPanel.PanelContainer.SuspendLayout();
            this.MixerOptionsColPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MixerElementColPanel)).BeginInit();
            this.MixerElementColPanel.PanelContainer.SuspendLayout();
            this.MixerElementColPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _overrideGlobalSettings
            // 
            this._overrideGlobalSettings.BackColor = System.Drawing.Color.Transparent;
            this._overrideGlobalSettings.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this._overrideGlobalSettings.Location = new System.Drawing.Point(9, 88);
            this._overrideGlobalSettings.Name = "_overrideGlobalSettings";
            this._overrideGlobalSettings.Size = new System.Drawing.Size(134, 19);
            this._overrideGlobalSettings.TabIndex = 11;
            this._overrideGlobalSettings.Text = "Override global settings";
            this._overrideGlobalSettings.ThemeName = "CustomDarkTheme";
            this._overrideGlobalSettings.CheckStateChanged += new System.EventHandler(this._overrideGlobalSettings_CheckedChanged);
            // 
            // txtName
            // 
            this.txtName.AcceptsReturn = true;
            this.txtName.AcceptsTab = true;
            this.txtName.AutoSize = false;
            this.txtName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtName.Location = new System.Drawing.Point(52, 11);
            this.txtName.Name = "txtName";
            // 
            // 
            // 
            this.txtName.RootElement.UseDefaultDisabledPaint = false;
            this.txtName.Size = new System.Drawing.Size(177, 23);
            this.txtName.TabIndex = 1;
            this.txtName.ThemeName = "CustomDarkTheme";
            this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtThumbnail_KeyDown);
            this.txtName.Leave += new System.EventHandler(this.elementChanged);
            // 
            // lblName
            // 
            this.lblName.AutoSize = false;
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblName.Location = new System.Drawing.Point(9, 13);
            this.lblName.Name = "lblName";
            // 
            // 
            // 
            this.lblName.RootElement.UseDefaultDisabledPaint = false;
            this.lblName.Size = new System.Drawing.Size(43, 22);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            this.lblName.ThemeName = "CustomDarkTheme";
            // 
            // label1
            // 
            this.label1.AutoSize = false;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label1.Location = new System.Drawing.Point(9, 41);
            this.label1.Name = "label1";
            // 
            // 
            // 
            this.label1.RootElement.UseDefaultDisabledPaint = false;
            this.label1.Size = new System.Drawing.Size(59, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "FileName:";
            this.label1.ThemeName = "CustomDarkTheme";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnBrowse.Location = new System.Drawing.Point(165, 67);
            this.btnBrowse.Name = "btnBrowse";
            // 
            // 
            // 
            this.btnBrowse.RootElement.UseDefaultDisabledPaint = false;
            this.btnBrowse.Size = new System.Drawing.Size(64, 23);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.ThemeName = "CustomDarkTheme";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtThumbnail
            // 
            this.txtThumbnail.AcceptsReturn = true;
            this.txtThumbnail.AcceptsTab = true;
            this.txtThumbnail.AutoSize = false;
            this.txtThumbnail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtThumbnail.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtThumbnail.Location = new System.Drawing.Point(68, 39);
            this.txtThumbnail.Name = "txtThumbnail";
            // 
            // 
            // 
            this.txtThumbnail.RootElement.UseDefaultDisabledPaint = false;
            this.txtThumbnail.Size = new System.Drawing.Size(161, 23);
            this.txtThumbnail.TabIndex = 2;
            this.txtThumbnail.ThemeName = "CustomDarkTheme";
            this.txtThumbnail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtThumbnail_KeyDown);
            this.txtThumbnail.Leave += new System.EventHandler(this.elementChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = false;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label2.Location = new System.Drawing.Point(3, 13);
            this.label2.Name = "label2";
            // 
            // 
            // 
            this.label2.RootElement.UseDefaultDisabledPaint = false;
            this.label2.Size = new System.Drawing.Size(67, 22);
            this.label2.TabIndex = 3;
            this.label2.Text = "Transition:";
            this.label2.ThemeName = "CustomDarkTheme";
            // 
            // cbTransitionType
            // 
            this.cbTransitionType.AutoSize = false;
            this.cbTransitionType.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbTransitionType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbTransitionType.Location = new System.Drawing.Point(71, 10);
            this.cbTransitionType.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbTransitionType.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbTransitionType.Name = "cbTransitionType";
            // 
            // 
            // 
            this.cbTransitionType.RootElement.UseDefaultDisabledPaint = false;
            this.cbTransitionType.Size = new System.Drawing.Size(141, 23);
            this.cbTransitionType.TabIndex = 1;
            this.cbTransitionType.ThemeName = "CustomDarkTheme";
            this.cbTransitionType.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.elementChanged);
            // 
            // sizePosition
            // 
            this.sizePosition.BackColor = System.Drawing.Color.Transparent;
            this.sizePosition.CueLength = 0;
            this.sizePosition.CueLengthVisible = true;
            this.sizePosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizePosition.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.sizePosition.LayerCount = 1;
            this.sizePosition.Location = new System.Drawing.Point(0, 0);
            this.sizePosition.Name = "sizePosition";
            this.sizePosition.PixelSpaceID = -1;
            this.sizePosition.Size = new System.Drawing.Size(238, 124);
            this.sizePosition.StartCue = 0;
            this.sizePosition.StartLayer = 2;
            this.sizePosition.TabIndex = 0;
            this.sizePosition.SizePositionChanged += new System.EventHandler(this.sizePosChanged);
            // 
            // optionsEntrance
            // 
            this.optionsEntrance.BackColor = System.Drawing.Color.Transparent;
            this.optionsEntrance.Duration = 2;
            this.optionsEntrance.DurationEnabled = true;
            this.optionsEntrance.EffectType = ((Vista.SystemManager.Net.SlideTransitionType)(0));
            this.optionsEntrance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.optionsEntrance.Location = new System.Drawing.Point(9, 9);
            this.optionsEntrance.Name = "optionsEntrance";
            this.optionsEntrance.ShowEffectList = false;
            this.optionsEntrance.Size = new System.Drawing.Size(178, 30);
            this.optionsEntrance.TabIndex = 0;
            this.optionsEntrance.TransitionOptionChanged += new System.EventHandler(this.elementChanged);
            // 
            // optionsExit
            // 
            this.optionsExit.BackColor = System.Drawing.Color.Transparent;
            this.optionsExit.Duration = 2;
            this.optionsExit.DurationEnabled = true;
            this.optionsExit.EffectType = ((Vista.SystemManager.Net.SlideTransitionType)(0));
            this.optionsExit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.optionsExit.Location = new System.Drawing.Point(9, 8);
            this.optionsExit.Name = "optionsExit";
            this.optionsExit.ShowEffectList = false;
            this.optionsExit.Size = new System.Drawing.Size(178, 30);
            this.optionsExit.TabIndex = 0;
            this.optionsExit.TransitionOptionChanged += new System.EventHandler(this.elementChanged);
            // 
            // slaveLayer
            // 
            this.slaveLayer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.slaveLayer.ContentName = "Source:";
            this.slaveLayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.slaveLayer.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.slaveLayer.Location = new System.Drawing.Point(0, 0);
            this.slaveLayer.Margin = new System.Windows.Forms.Padding(6);
            this.slaveLayer.Name = "slaveLayer";
            this.slaveLayer.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.slaveLayer.Size = new System.Drawing.Size(238, 459);
            this.slaveLayer.TabIndex = 0;
            this.slaveLayer.ElementChanged += new System.EventHandler(this.elementChanged);
            // 
            // ScrollableHostPanel
            // 
            this.ScrollableHostPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.ScrollableHostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ScrollableHostPanel.Location = new System.Drawing.Point(0, 0);
            this.ScrollableHostPanel.Name = "ScrollableHostPanel";
            // 
            // ScrollableHostPanel.PanelContainer
            // 
            this.ScrollableHostPanel.PanelContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.SlaveLayersColPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.ExitOptionsColPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.EntranceOptionsColPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.SizeLocationColPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.MixerOptionsColPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.MixerElementColPanel);
            // 
            // 
            // 
            this.ScrollableHostPanel.PanelContainer.Size = new System.Drawing.Size(238, 1119);
            this.ScrollableHostPanel.Size = new System.Drawing.Size(240, 1121);
            this.ScrollableHostPanel.TabIndex = 1;
            this.ScrollableHostPanel.ThemeName = "CustomDarkTheme";
            // 
            // SlaveLayersColPanel
            // 
            this.SlaveLayersColPanel.AnimationFrames = 0;
            this.SlaveLayersColPanel.AnimationInterval = 0;
            this.SlaveLayersColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SlaveLayersColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.SlaveLayersColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.SlaveLayersColPanel.HeaderText = "Slave Layers";
            this.SlaveLayersColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.SlaveLayersColPanel.Location = new System.Drawing.Point(0, 512);
            this.SlaveLayersColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.SlaveLayersColPanel.Name = "SlaveLayersColPanel";
            // 
            // 
            // 
            this.SlaveLayersColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 150, 238, 472);
            this.SlaveLayersColPanel.PanelContainer.Controls.Add(this.slaveLayer);
            this.SlaveLayersColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.SlaveLayersColPanel.PanelContainer.Size = new System.Drawing.Size(238, 459);
            // 
            // 
            // 
            this.SlaveLayersColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.SlaveLayersColPanel.RootElement.UseDefaultDisabledPaint = false;
            this.SlaveLayersColPanel.ShowHeaderLine = false;
            this.SlaveLayersColPanel.Size = new System.Drawing.Size(238, 489);
            this.SlaveLayersColPanel.TabIndex = 4;
            this.SlaveLayersColPanel.ThemeName = "CustomDarkTheme";
            // 
            // ExitOptionsColPanel
            // 
            this.ExitOptionsColPanel.AnimationFrames = 0;
            this.ExitOptionsColPanel.AnimationInterval = 0;
            this.ExitOptionsColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ExitOptionsColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.ExitOptionsColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.ExitOptionsColPanel.HeaderText = "Exit Options";
            this.ExitOptionsColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.ExitOptionsColPanel.Location = new System.Drawing.Point(0, 440);
            this.ExitOptionsColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.ExitOptionsColPanel.Name = "ExitOptionsColPanel";
            // 
            // 
            // 
            this.ExitOptionsColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 120, 238, 66);
            this.ExitOptionsColPanel.PanelContainer.Controls.Add(this.optionsExit);
            this.ExitOptionsColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.ExitOptionsColPanel.PanelContainer.Size = new System.Drawing.Size(238, 42);
            // 
            // 
            // 
            this.ExitOptionsColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.ExitOptionsColPanel.RootElement.UseDefaultDisabledPaint = false;
            this.ExitOptionsColPanel.ShowHeaderLine = false;
            this.ExitOptionsColPanel.Size = new System.Drawing.Size(238, 72);
            this.ExitOptionsColPanel.TabIndex = 1;
            this.ExitOptionsColPanel.ThemeName = "CustomDarkTheme";
            // 
            // EntranceOptionsColPanel
            // 
            this.EntranceOptionsColPanel.AnimationFrames = 0;
            this.EntranceOptionsColPanel.AnimationInterval = 0;
            this.EntranceOptionsColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.EntranceOptionsColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.EntranceOptionsColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.EntranceOptionsColPanel.HeaderText = "Entrance Options";
            this.EntranceOptionsColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.EntranceOptionsColPanel.Location = new System.Drawing.Point(0, 366);
            this.EntranceOptionsColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.EntranceOptionsColPanel.Name = "EntranceOptionsColPanel";
            // 
            // 
            // 
            this.EntranceOptionsColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 90, 238, 66);
            this.EntranceOptionsColPanel.PanelContainer.Controls.Add(this.optionsEntrance);
            this.EntranceOptionsColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.EntranceOptionsColPanel.PanelContainer.Size = new System.Drawing.Size(238, 44);
            // 
            // 
            // 
            this.EntranceOptionsColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.EntranceOptionsColPanel.RootElement.UseDefaultDisabledPaint = false;
            this.EntranceOptionsColPanel.ShowHeaderLine = false;
            this.EntranceOptionsColPanel.Size = new System.Drawing.Size(238, 74);
            this.EntranceOptionsColPanel.TabIndex = 3;
            this.EntranceOptionsColPanel.ThemeName = "CustomDarkTheme";
            // 
            // SizeLocationColPanel
            // 
            this.SizeLocationColPanel.AnimationFrames = 0;
            this.SizeLocationColPanel.AnimationInterval = 0;
            this.SizeLocationColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SizeLocationColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.SizeLocationColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.SizeLocationColPanel.HeaderText = "Size / Location";
            this.SizeLocationColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.SizeLocationColPanel.Location = new System.Drawing.Point(0, 212);
            this.SizeLocationColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.SizeLocationColPanel.Name = "SizeLocationColPanel";
            // 
            // 
            // 
            this.SizeLocationColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 60, 238, 154);
            this.SizeLocationColPanel.PanelContainer.Controls.Add(this.sizePosition);
            this.SizeLocationColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.SizeLocationColPanel.PanelContainer.Size = new System.Drawing.Size(238, 124);
            // 
            // 
            // 
            this.SizeLocationColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.SizeLocationColPanel.RootElement.UseDefaultDisabledPaint = false;
            this.SizeLocationColPanel.ShowHeaderLine = false;
            this.SizeLocationColPanel.Size = new System.Drawing.Size(238, 154);
            this.SizeLocationColPanel.TabIndex = 2;
            this.SizeLocationColPanel.ThemeName = "CustomDarkTheme";
            // 
            // MixerOptionsColPanel
            // 
            this.MixerOptionsColPanel.AnimationFrames = 0;
            this.MixerOptionsColPanel.AnimationInterval = 0;
            this.MixerOptionsColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MixerOptionsColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.MixerOptionsColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.MixerOptionsColPanel.HeaderText = "Mixer Options";
            this.MixerOptionsColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.MixerOptionsColPanel.Location = new System.Drawing.Point(0, 141);
            this.MixerOptionsColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.MixerOptionsColPanel.Name = "MixerOptionsColPanel";
            // 
            // 
            // 
            this.MixerOptionsColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 30, 238, 64);
            this.MixerOptionsColPanel.PanelContainer.Controls.Add(this.label2);
            this.MixerOptionsColPanel.PanelContainer.Controls.Add(this.cbTransitionType);
            this.MixerOptionsColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.MixerOptionsColPanel.PanelContainer.Size = new System.Drawing.Size(238, 41);
            // 
            // 
            // 
            this.MixerOptionsColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.MixerOptionsColPanel.RootElement.UseDefaultDisabledPaint = false;
            this.MixerOptionsColPanel.ShowHeaderLine = false;
            this.MixerOptionsColPanel.Size = new System.Drawing.Size(238, 71);
            this.MixerOptionsColPanel.TabIndex = 1;
            this.MixerOptionsColPanel.Tag = "";
            this.MixerOptionsColPanel.ThemeName = "CustomDarkTheme";
            // 
            // MixerElementColPanel
            // 
            this.MixerElementColPanel.AnimationFrames = 0;
            this.MixerElementColPanel.AnimationInterval = 0;
            this.MixerElementColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MixerElementColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.MixerElementColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.MixerElementColPanel.HeaderText = "Mixer Element";
            this.MixerElementColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.MixerElementColPanel.Location = new System.Drawing.Point(0, 0);
            this.MixerElementColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.MixerElementColPanel.Name = "MixerElementColPanel";
            // 
            // 
            // 
            this.MixerElementColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 238, 141);
            this.MixerElementColPanel.PanelContainer.Controls.Add(this._overrideGlobalSettings);
            this.MixerElementColPanel.PanelContainer.Controls.Add(this.lblName);
            this.MixerElementColPanel.PanelContainer.Controls.Add(this.txtName);
            this.MixerElementColPanel.PanelContainer.Controls.Add(this.txtThumbnail);
            this.MixerElementColPanel.PanelContainer.Controls.Add(this.btnBrowse);
            this.MixerElementColPanel.PanelContainer.Controls.Add(this.label1);
            this.MixerElementColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            // 
            // 
            // 
            this.MixerElementColPanel.PanelContainer.Size = new System.Drawing.Size(238, 111);
            // 
            // 
            // 
            this.MixerElementColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.MixerElementColPanel.RootElement.UseDefaultDisabledPaint = false;
            this.MixerElementColPanel.ShowHeaderLine = false;
            this.MixerElementColPanel.Size = new System.Drawing.Size(238, 141);
            this.MixerElementColPanel.TabIndex = 0;
            this.MixerElementColPanel.ThemeName = "CustomDarkTheme";
            ((Telerik.WinControls.UI.RadCollapsiblePanelElement)(this.MixerElementColPanel.GetChildAt(0))).IsExpanded = true;
            ((Telerik.WinControls.UI.RadCollapsiblePanelElement)(this.MixerElementColPanel.GetChildAt(0))).AnimationInterval = 0;
            ((Telerik.WinControls.UI.RadCollapsiblePanelElement)(this.MixerElementColPanel.GetChildAt(0))).AnimationFrames = 0;
            ((Telerik.WinControls.UI.CollapsiblePanelHeaderElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1))).ShowHeaderLine = false;
            ((Telerik.WinControls.UI.CollapsiblePanelHeaderElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1))).HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            ((Telerik.WinControls.UI.LightVisualElement)((Telerik.WinControls.UI.CollapsiblePanelTextElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1).GetChildAt(1)))).ImageLayout = System.Windows.Forms.ImageLayout.None;
            ((Telerik.WinControls.UI.LightVisualElement)((Telerik.WinControls.UI.CollapsiblePanelTextElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1).GetChildAt(1)))).TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            ((Telerik.WinControls.UI.LightVisualElement)((Telerik.WinControls.UI.CollapsiblePanelTextElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1).GetChildAt(1)))).ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            ((Telerik.WinControls.UI.LightVisualElement)((Telerik.WinControls.UI.CollapsiblePanelTextElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1).GetChildAt(1)))).TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            ((Telerik.WinControls.RadItem)((Telerik.WinControls.UI.CollapsiblePanelTextElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1).GetChildAt(1)))).Text = "Mixer Element";
            // 
            // MixerElementPropertiesPanel
            // 
            this.Controls.Add(this.ScrollableHostPanel);
            this.Name = "MixerElementPropertiesPanel";
            this.Size = new System.Drawing.Size(240, 1121);
            ((System.ComponentModel.ISupportInitialize)(this._overrideGlobalSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtThumbnail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbTransitionType)).EndInit();
            this.ScrollableHostPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).EndInit();
            this.ScrollableHostPanel.ResumeLayout(false);
            this.SlaveLayersColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SlaveLayersColPanel)).EndInit();
            this.SlaveLayersColPanel.ResumeLayout(false);
            this.ExitOptionsColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ExitOptionsColPanel)).EndInit();
            this.ExitOptionsColPanel.ResumeLayout(false);
            this.EntranceOptionsColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EntranceOptionsColPanel)).EndInit();
            this.EntranceOptionsColPanel.ResumeLayout(false);
            this.SizeLocationColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SizeLocationColPanel)).EndInit();
            this.SizeLocationColPanel.ResumeLayout(false);
            this.MixerOptionsColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MixerOptionsColPanel)).EndInit();
            this.MixerOptionsColPanel.ResumeLayout(false);
            this.MixerElementColPanel.PanelContainer.ResumeLayout(false);
            this.MixerElementColPanel.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MixerElementColPanel)).EndInit();
            this.MixerElementColPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Shared handler for text-box Leave, transition selection, entrance and exit option
        /// changes, and slave-layer changes.
        /// </summary>
        private void elementChanged(object sender, EventArgs e)
        {
            setFromControls();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The name is compared with the current text, and a write happens only when it
            // differs, so choosing the same image makes no edit.
            BrowseAndAddImage(file =>
            {
                if (file.IsNotNullOrEmpty())
                {
                    string txt = System.IO.Path.GetFileName(file);
                    if (txt != txtThumbnail.Text)
                    {
                        txtThumbnail.Text = txt;
                        elementChanged(this, EventArgs.Empty);
                    }
                }
            });
        }

        /// <summary>
        /// Wired to both the name and the thumbnail boxes: Escape reloads every control from the
        /// stored element, discarding unsaved typing, then keeps focus in the box.
        /// </summary>
        private void txtThumbnail_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                pushToControls();
                ((Control)sender).Focus();
            }
        }

        protected override void OnScriptChanged(object sender, ScriptFile script)
        {
            base.OnScriptChanged(sender, script);

            // A null script is ignored and the cached one is kept; the controls reload only when
            // the ID or revision differs from the cached script.
            if (script != null && (_script == null || !_script.HasTheSameIDAndRevision(script)))
            {
                _lastScriptVersion = script.Revision;
                _script = script;
                pushToControls();
            }
        }

        /// <summary>
        /// A new selection means a different element, so the controls reload from it.
        /// </summary>
        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            pushToControls();
        }

        private void sizePosChanged(object sender, EventArgs e)
        {
            elementChanged(sender, e);
            // After the write, the view script is run again at the current view cue so the new
            // size or position shows.
            if (smc != null) smc.RunViewScript(smc.CurrentAccessType, smc.ViewCue, true);
        }

        private void _overrideGlobalSettings_CheckedChanged(object sender, EventArgs e)
        {
            // Duration enabling is updated first so it matches the new checkbox state before the
            // value is written.
            UpdateGlobalSettings();
            setFromControls();
        }

        protected void UpdateGlobalSettings()
        {
            // Durations stay editable when global settings are off or the override is checked; for
            // example, global settings on and override unchecked disables both.
            var enabled = !_globalSettingsEnabled || _overrideGlobalSettings.Checked;
            optionsEntrance.DurationEnabled = enabled;
            optionsExit.DurationEnabled = enabled;
        }

        #endregion
    }


}
