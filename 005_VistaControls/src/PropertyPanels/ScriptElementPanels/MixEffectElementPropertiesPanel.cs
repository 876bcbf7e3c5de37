/*
 * A WinForms property panel that edits one mix-effect element of the current view script.
 * pushToControls finds the element through the info object's index and ID and fills the name,
 * thumbnail, transition, size/position, slave-layer and mix-effect controls. Control events all
 * lead to setFromControls, which moves and resizes the element in the script, copies the control
 * values onto it and passes the script to onScriptEdited. The updating flag keeps those two paths
 * apart. Both paths return early until Startup has supplied the client.
 */
using Vista.Extensions;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.PropertyPanels.CommonControls;
using Vista.Extensions;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels.ScriptElementPanels
{
    public class MixEffectElementPropertiesPanel : PropertyPanelBase
    {
        #region Instance Variables

        /// <summary>
        /// Set to the revision of each script accepted in OnScriptChanged.
        /// </summary>
        protected int _lastScriptVersion;
        /// <summary>
        /// Cached view script: fetched lazily by Current and setFromControls, replaced in
        /// OnScriptChanged and cleared in Shutdown.
        /// </summary>
        protected ScriptFile _script = null;
        /// <summary>
        /// True while pushToControls writes into the controls, so change events raised by those
        /// writes make setFromControls return at once instead of writing half-loaded values back.
        /// </summary>
        bool updating;
        /// <summary>
        /// Frame-configuration flag refreshed on each pushToControls; UpdateGlobalSettings combines
        /// it with the override checkbox.
        /// </summary>
        protected bool _globalSettingsEnabled = false;

        private ZenrolioRadButton btnBrowse;
        private ZenrolioRadTextBox txtThumbnail;
        private ZenrolioRadLabel label1;
        private EffectTransitionOptions optionsEntrance;
        private EffectTransitionOptions optionsExit;
        private ZenrolioRadLabel lblName;
        private ZenrolioRadTextBox txtName;
        private ElementSizePosition sizePosition;
        private SlaveLayerConfigControl slaveLayer;
        private ZenrolioRadCheckBox _overrideGlobalSettings;
        private ZenrolioRadScrollablePanel ScrollableHostPanel;
        private ZenrolioRadCollapsiblePanel SlaveLayersColPanel;
        private ZenrolioRadCollapsiblePanel ExitOptionsColPanel;
        private ZenrolioRadCollapsiblePanel EntranceOptionsColPanel;
        private ZenrolioRadCollapsiblePanel SizeLocationColPanel;
        private ZenrolioRadCollapsiblePanel MixerElementColPanel;
        private ZenrolioRadCollapsiblePanel MixerOptionsColPanel;
        private ZenrolioRadLabel label2;
        private ZenrolioRadDropDownList cbMixEffect;
        private System.ComponentModel.IContainer components = null;

        #endregion

        public MixEffectElementPropertiesPanel() : base()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent because it needs the scroll panel's container to
            // exist.
            this.InitializePanelStartState(this.ScrollableHostPanel.PanelContainer);
        }

        /// <summary>
        /// Null when there is no client, the info object is not a ScriptElementBaseInfo, no script
        /// can be loaded, or the element at that index and ID is not an ElementMixEffect.
        /// </summary>
        public ElementMixEffect Current
        {
            get
            {
                var info = infoObject as ScriptElementBaseInfo;
                if (smc == null || info == null)
                    return null;
                if (_script == null)
                    _script = smc.GetViewScript(smc.CurrentAccessType);
                if (_script == null)
                    return null;
                return _script.GetElement(info.Index, info.ID) as ElementMixEffect;
            }
        }

        #region Constructor, Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._overrideGlobalSettings = new ZenrolioRadCheckBox();
            this.txtName = new ZenrolioRadTextBox();
            this.lblName = new ZenrolioRadLabel();
            this.label1 = new ZenrolioRadLabel();
            this.btnBrowse = new ZenrolioRadButton();
            this.txtThumbnail = new ZenrolioRadTextBox();
            this.sizePosition = new ElementSizePosition();
            this.optionsEntrance = new EffectTransitionOptions();
            this.optionsExit = new EffectTransitionOptions();
            this.slaveLayer = new SlaveLayerConfigControl();
            this.ScrollableHostPanel = new ZenrolioRadScrollablePanel();
            this.SlaveLayersColPanel = new ZenrolioRadCollapsiblePanel();
            this.ExitOptionsColPanel = new ZenrolioRadCollapsiblePanel();
            this.EntranceOptionsColPanel = new ZenrolioRadCollapsiblePanel();
            this.SizeLocationColPanel = new ZenrolioRadCollapsiblePanel();
            this.MixerOptionsColPanel = new ZenrolioRadCollapsiblePanel();
            this.label2 = new ZenrolioRadLabel();
            this.cbMixEffect = new ZenrolioRadDropDownList();
            this.MixerElementColPanel = new ZenrolioRadCollapsiblePanel();
            ((System.ComponentModel.ISupportInitialize)(this._overrideGlobalSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtThumbnail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).BeginInit();
            this.ScrollableHostPanel.PanelContainer.SuspendLayout();
            this.ScrollableHostPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SlaveLayersColPanel)).BeginInit();
            this.SlaveLayersColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExitOptionsColPanel)).BeginInit();
            this.ExitOptionsColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EntranceOptionsColPanel)).BeginInit();
            this.EntranceOptionsColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SizeLocationColPanel)).BeginInit();
            this.SizeLocationColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MixerOptionsColPanel)).BeginInit();
            this.MixerOptionsColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMixEffect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MixerElementColPanel)).BeginInit();
            this.MixerElementColPanel.PanelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _overrideGlobalSettings
            // 
            this._overrideGlobalSettings.BackColor = System.Drawing.Color.Transparent;
            this._overrideGlobalSettings.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this._overrideGlobalSettings.Location = new System.Drawing.Point(9, 88);
            this._overrideGlobalSettings.Name = "_overrideGlobalSettings";
            this._overrideGlobalSettings.Size = new System.Drawing.Size(136, 18);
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
            this.txtName.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.txtName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtName.Location = new System.Drawing.Point(52, 11);
            this.txtName.Name = "txtName";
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
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblName.Location = new System.Drawing.Point(9, 13);
            this.lblName.Name = "lblName";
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
            this.label1.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.label1.Location = new System.Drawing.Point(9, 41);
            this.label1.Name = "label1";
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
            this.txtThumbnail.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.txtThumbnail.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtThumbnail.Location = new System.Drawing.Point(68, 39);
            this.txtThumbnail.Name = "txtThumbnail";
            this.txtThumbnail.RootElement.UseDefaultDisabledPaint = false;
            this.txtThumbnail.Size = new System.Drawing.Size(161, 23);
            this.txtThumbnail.TabIndex = 2;
            this.txtThumbnail.ThemeName = "CustomDarkTheme";
            this.txtThumbnail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtThumbnail_KeyDown);
            this.txtThumbnail.Leave += new System.EventHandler(this.elementChanged);
            // 
            // sizePosition
            // 
            this.sizePosition.BackColor = System.Drawing.Color.Transparent;
            this.sizePosition.CueLength = 0;
            this.sizePosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizePosition.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.sizePosition.LayerCount = 1;
            this.sizePosition.Location = new System.Drawing.Point(0, 0);
            this.sizePosition.Name = "sizePosition";
            this.sizePosition.PixelSpaceID = -1;
            this.sizePosition.Size = new System.Drawing.Size(238, 124);
            this.sizePosition.StartCue = 0;
            this.sizePosition.StartLayer = 0;
            this.sizePosition.TabIndex = 0;
            this.sizePosition.SizePositionChanged += new System.EventHandler(this.sizePosChanged);
            // 
            // optionsEntrance
            // 
            this.optionsEntrance.BackColor = System.Drawing.Color.Transparent;
            this.optionsEntrance.Duration = 2;
            this.optionsEntrance.DurationEnabled = true;
            this.optionsEntrance.EffectType = SlideTransitionType.None;
            this.optionsEntrance.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.optionsEntrance.Location = new System.Drawing.Point(9, 9);
            this.optionsEntrance.Name = "optionsEntrance";
            this.optionsEntrance.ShowEffectList = true;
            this.optionsEntrance.Size = new System.Drawing.Size(178, 66);
            this.optionsEntrance.TabIndex = 0;
            this.optionsEntrance.TransitionOptionChanged += new System.EventHandler(this.elementChanged);
            // 
            // optionsExit
            // 
            this.optionsExit.BackColor = System.Drawing.Color.Transparent;
            this.optionsExit.Duration = 2;
            this.optionsExit.DurationEnabled = true;
            this.optionsExit.EffectType = SlideTransitionType.None;
            this.optionsExit.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.optionsExit.Location = new System.Drawing.Point(9, 8);
            this.optionsExit.Name = "optionsExit";
            this.optionsExit.ShowEffectList = true;
            this.optionsExit.Size = new System.Drawing.Size(178, 64);
            this.optionsExit.TabIndex = 0;
            this.optionsExit.TransitionOptionChanged += new System.EventHandler(this.elementChanged);
            // 
            // slaveLayer
            // 
            this.slaveLayer.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.slaveLayer.ContentName = "Source:";
            this.slaveLayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.slaveLayer.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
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
            this.ScrollableHostPanel.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.ScrollableHostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ScrollableHostPanel.Location = new System.Drawing.Point(0, 0);
            this.ScrollableHostPanel.Name = "ScrollableHostPanel";
            // 
            // ScrollableHostPanel.PanelContainer
            // 
            this.ScrollableHostPanel.PanelContainer.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.SlaveLayersColPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.ExitOptionsColPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.EntranceOptionsColPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.SizeLocationColPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.MixerOptionsColPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.MixerElementColPanel);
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
            this.SlaveLayersColPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.SlaveLayersColPanel.HeaderText = "Slave Layers";
            this.SlaveLayersColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
            this.SlaveLayersColPanel.Location = new System.Drawing.Point(0, 573);
            this.SlaveLayersColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.SlaveLayersColPanel.Name = "SlaveLayersColPanel";
            this.SlaveLayersColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 150, 238, 472);
            // 
            // SlaveLayersColPanel.PanelContainer
            // 
            this.SlaveLayersColPanel.PanelContainer.Controls.Add(this.slaveLayer);
            this.SlaveLayersColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.SlaveLayersColPanel.PanelContainer.Size = new System.Drawing.Size(238, 459);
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
            this.ExitOptionsColPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.ExitOptionsColPanel.HeaderText = "Exit Options";
            this.ExitOptionsColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
            this.ExitOptionsColPanel.Location = new System.Drawing.Point(0, 471);
            this.ExitOptionsColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.ExitOptionsColPanel.Name = "ExitOptionsColPanel";
            this.ExitOptionsColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 120, 238, 66);
            // 
            // ExitOptionsColPanel.PanelContainer
            // 
            this.ExitOptionsColPanel.PanelContainer.Controls.Add(this.optionsExit);
            this.ExitOptionsColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.ExitOptionsColPanel.PanelContainer.Size = new System.Drawing.Size(238, 72);
            this.ExitOptionsColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.ExitOptionsColPanel.RootElement.UseDefaultDisabledPaint = false;
            this.ExitOptionsColPanel.ShowHeaderLine = false;
            this.ExitOptionsColPanel.Size = new System.Drawing.Size(238, 102);
            this.ExitOptionsColPanel.TabIndex = 1;
            this.ExitOptionsColPanel.ThemeName = "CustomDarkTheme";
            // 
            // EntranceOptionsColPanel
            // 
            this.EntranceOptionsColPanel.AnimationFrames = 0;
            this.EntranceOptionsColPanel.AnimationInterval = 0;
            this.EntranceOptionsColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.EntranceOptionsColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.EntranceOptionsColPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.EntranceOptionsColPanel.HeaderText = "Entrance Options";
            this.EntranceOptionsColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
            this.EntranceOptionsColPanel.Location = new System.Drawing.Point(0, 366);
            this.EntranceOptionsColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.EntranceOptionsColPanel.Name = "EntranceOptionsColPanel";
            this.EntranceOptionsColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 90, 238, 66);
            // 
            // EntranceOptionsColPanel.PanelContainer
            // 
            this.EntranceOptionsColPanel.PanelContainer.Controls.Add(this.optionsEntrance);
            this.EntranceOptionsColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.EntranceOptionsColPanel.PanelContainer.Size = new System.Drawing.Size(238, 75);
            this.EntranceOptionsColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.EntranceOptionsColPanel.RootElement.UseDefaultDisabledPaint = false;
            this.EntranceOptionsColPanel.ShowHeaderLine = false;
            this.EntranceOptionsColPanel.Size = new System.Drawing.Size(238, 105);
            this.EntranceOptionsColPanel.TabIndex = 3;
            this.EntranceOptionsColPanel.ThemeName = "CustomDarkTheme";
            // 
            // SizeLocationColPanel
            // 
            this.SizeLocationColPanel.AnimationFrames = 0;
            this.SizeLocationColPanel.AnimationInterval = 0;
            this.SizeLocationColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SizeLocationColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.SizeLocationColPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.SizeLocationColPanel.HeaderText = "Size / Location";
            this.SizeLocationColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
            this.SizeLocationColPanel.Location = new System.Drawing.Point(0, 212);
            this.SizeLocationColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.SizeLocationColPanel.Name = "SizeLocationColPanel";
            this.SizeLocationColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 60, 238, 154);
            // 
            // SizeLocationColPanel.PanelContainer
            // 
            this.SizeLocationColPanel.PanelContainer.Controls.Add(this.sizePosition);
            this.SizeLocationColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.SizeLocationColPanel.PanelContainer.Size = new System.Drawing.Size(238, 124);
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
            this.MixerOptionsColPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.MixerOptionsColPanel.HeaderText = "Mix Effect Options";
            this.MixerOptionsColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
            this.MixerOptionsColPanel.Location = new System.Drawing.Point(0, 141);
            this.MixerOptionsColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.MixerOptionsColPanel.Name = "MixerOptionsColPanel";
            this.MixerOptionsColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 30, 238, 64);
            // 
            // MixerOptionsColPanel.PanelContainer
            // 
            this.MixerOptionsColPanel.PanelContainer.Controls.Add(this.label2);
            this.MixerOptionsColPanel.PanelContainer.Controls.Add(this.cbMixEffect);
            this.MixerOptionsColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.MixerOptionsColPanel.PanelContainer.Size = new System.Drawing.Size(238, 41);
            this.MixerOptionsColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.MixerOptionsColPanel.RootElement.UseDefaultDisabledPaint = false;
            this.MixerOptionsColPanel.ShowHeaderLine = false;
            this.MixerOptionsColPanel.Size = new System.Drawing.Size(238, 71);
            this.MixerOptionsColPanel.TabIndex = 1;
            this.MixerOptionsColPanel.Tag = "";
            this.MixerOptionsColPanel.ThemeName = "CustomDarkTheme";
            // 
            // label2
            // 
            this.label2.AutoSize = false;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.label2.Location = new System.Drawing.Point(3, 13);
            this.label2.Name = "label2";
            this.label2.RootElement.UseDefaultDisabledPaint = false;
            this.label2.Size = new System.Drawing.Size(67, 22);
            this.label2.TabIndex = 3;
            this.label2.Text = "Mix Effect:";
            this.label2.ThemeName = "CustomDarkTheme";
            // 
            // cbMixEffect
            // 
            this.cbMixEffect.AutoSize = false;
            this.cbMixEffect.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbMixEffect.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbMixEffect.Location = new System.Drawing.Point(71, 10);
            this.cbMixEffect.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbMixEffect.MaxLength = 65535;
            this.cbMixEffect.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbMixEffect.Name = "cbMixEffect";
            this.cbMixEffect.RootElement.UseDefaultDisabledPaint = false;
            this.cbMixEffect.Size = new System.Drawing.Size(141, 23);
            this.cbMixEffect.TabIndex = 1;
            this.cbMixEffect.ThemeName = "CustomDarkTheme";
            this.cbMixEffect.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.elementChanged);
            // 
            // MixerElementColPanel
            // 
            this.MixerElementColPanel.AnimationFrames = 0;
            this.MixerElementColPanel.AnimationInterval = 0;
            this.MixerElementColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MixerElementColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.MixerElementColPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.MixerElementColPanel.HeaderText = "Mix Effect Element";
            this.MixerElementColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
            this.MixerElementColPanel.Location = new System.Drawing.Point(0, 0);
            this.MixerElementColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.MixerElementColPanel.Name = "MixerElementColPanel";
            this.MixerElementColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 238, 141);
            // 
            // MixerElementColPanel.PanelContainer
            // 
            this.MixerElementColPanel.PanelContainer.Controls.Add(this._overrideGlobalSettings);
            this.MixerElementColPanel.PanelContainer.Controls.Add(this.lblName);
            this.MixerElementColPanel.PanelContainer.Controls.Add(this.txtName);
            this.MixerElementColPanel.PanelContainer.Controls.Add(this.txtThumbnail);
            this.MixerElementColPanel.PanelContainer.Controls.Add(this.btnBrowse);
            this.MixerElementColPanel.PanelContainer.Controls.Add(this.label1);
            this.MixerElementColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.MixerElementColPanel.PanelContainer.Size = new System.Drawing.Size(238, 111);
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
            ((Telerik.WinControls.UI.CollapsiblePanelHeaderElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1))).HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
            ((Telerik.WinControls.UI.CollapsiblePanelTextElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1).GetChildAt(1))).ImageLayout = System.Windows.Forms.ImageLayout.None;
            ((Telerik.WinControls.UI.CollapsiblePanelTextElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1).GetChildAt(1))).TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            ((Telerik.WinControls.UI.CollapsiblePanelTextElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1).GetChildAt(1))).ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            ((Telerik.WinControls.UI.CollapsiblePanelTextElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1).GetChildAt(1))).TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            ((Telerik.WinControls.UI.CollapsiblePanelTextElement)(this.MixerElementColPanel.GetChildAt(0).GetChildAt(1).GetChildAt(1))).Text = "Mix Effect Element";
            // 
            // MixEffectElementPropertiesPanel
            // 
            this.Controls.Add(this.ScrollableHostPanel);
            this.Name = "MixEffectElementPropertiesPanel";
            this.Size = new System.Drawing.Size(240, 1121);
            ((System.ComponentModel.ISupportInitialize)(this._overrideGlobalSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtThumbnail)).EndInit();
            this.ScrollableHostPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).EndInit();
            this.ScrollableHostPanel.ResumeLayout(false);
            this.SlaveLayersColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SlaveLayersColPanel)).EndInit();
            this.ExitOptionsColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ExitOptionsColPanel)).EndInit();
            this.EntranceOptionsColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EntranceOptionsColPanel)).EndInit();
            this.SizeLocationColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SizeLocationColPanel)).EndInit();
            this.MixerOptionsColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MixerOptionsColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbMixEffect)).EndInit();
            this.MixerElementColPanel.PanelContainer.ResumeLayout(false);
            this.MixerElementColPanel.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MixerElementColPanel)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region PropertyPanelBase implementation

        /// <summary>
        /// The size/position and slave-layer controls get the same client, because they work with
        /// it on their own.
        /// </summary>
        public override void Startup(SystemMgrClient smc)
        {
            base.Startup(smc);
            this.sizePosition.Startup(smc);
            this.slaveLayer.Startup(smc);
        }

        public override void Shutdown()
        {
            base.Shutdown();
            _script = null;
            this.sizePosition.Shutdown();
            this.slaveLayer.Shutdown();
        }

        #endregion

        #region Controls events, methods

        protected void pushToControls()
        {
            // Guards against re-entry from handlers fired while controls are being filled.
            if (this.updating)
                return;

            ElementMixEffect mix = this.Current;
            if (this.smc == null || mix == null)
            {
                // With nothing to edit, the whole scroll panel is disabled rather than cleared.
                this.ScrollableHostPanel.Enabled = false;
                return;
            }

            this.ScrollableHostPanel.Enabled = true;

            this.updating = true;

            _globalSettingsEnabled = smc.GetFrameConfiguration(smc.CurrentAccessType).EnableElementsGlobalSettings;
            this.txtName.Text = mix.Name;
            // Only the file name is shown; setFromControls rebuilds the full path under the image
            // folder.
            this.txtThumbnail.Text = Path.GetFileName(mix.ThumbNail);
            // image
            this.SetPanelHeaderImage(this.MixerElementColPanel, ThumbnailManager.GetThumbnail(mix.ThumbNail, true));
            this._overrideGlobalSettings.Checked = mix.OverrideGlobalSettings;
            this.optionsEntrance.Duration = mix.MixOnRate;
            this.optionsEntrance.EffectType = mix.OnEffectType;
            this.optionsExit.Duration = mix.MixOffRate;
            this.optionsExit.EffectType = mix.OffEffectType;
            this.sizePosition.PixelSpaceID = mix.PixelSpaceID;
            this.sizePosition.LayerCount = mix.NumLayers;
            this.sizePosition.StartLayer = mix.StartLayer;
            this.sizePosition.StartCue = mix.StartCue;
            this.sizePosition.CueLength = mix.NumCues;
            this.slaveLayer.SelectedElement = mix;
            // Load the mix effects
            this.cbMixEffect.Items.Clear();
            // Only effects of type Mix are listed. The entry whose key equals the element's
            // MixEffectID is selected; if no key matches, nothing is selected.
            var fx = this.smc.DrawingData?.MixEffects;
            if (fx != null)
            {
                foreach (var kv in fx)
                {
                    if (kv.Value.Type == MixEffectType.Mix)
                    {
                        this.cbMixEffect.Items.Add(new Telerik.WinControls.UI.RadListDataItem(kv.Value.Name, kv.Key));
                        if (kv.Key == mix.MixEffectID)
                        {
                            this.cbMixEffect.SelectedValue = kv.Key;
                        }
                    }
                }
            }

            // Called after the checkbox and _globalSettingsEnabled are set, since it reads both.
            this.UpdateGlobalSettings();
            this.updating = false;
        }

        protected void setFromControls()
        {
            if (this.updating || smc == null)
                return;

            // The script can still be null here if no OnScriptChanged has arrived; Current then
            // loads it itself.
            if (_script == null)
                _script = smc.GetViewScript(smc.CurrentAccessType);

            ElementMixEffect mix = this.Current;
            if (mix == null)
                return;

            // re-position the element within the script
            if (!moveResizeScriptElement(_script, mix, this.sizePosition.StartCue,
                this.sizePosition.StartLayer, this.sizePosition.CueLength,
                mix.NumLayers, this.systemLayerCount))
            {
                // The move passes the element's own NumLayers, so the editor's layer count never
                // changes it. When the helper returns false, the controls are reloaded from the
                // unchanged element, which drops the user's edits.
                pushToControls();
                return;
            }

            mix.OverrideGlobalSettings = this._overrideGlobalSettings.Checked;
            mix.OnEffectType = this.optionsEntrance.EffectType;
            mix.OffEffectType = this.optionsExit.EffectType;
            mix.MixOnRate = this.optionsEntrance.Duration;
            mix.MixOffRate = this.optionsExit.Duration;
            mix.PixelSpaceID = this.sizePosition.PixelSpaceID;
            mix.Name = this.txtName.Text;
            // An empty box stores an empty string; otherwise only the file name is kept and joined
            // to the image folder, e.g. "logo.png" becomes the image folder path plus "logo.png".
            mix.ThumbNail = this.txtThumbnail.Text.Length == 0 ? string.Empty :
                Path.Combine(smc.ImageFolder, Path.GetFileName(this.txtThumbnail.Text));
            // pushToControls gave the slave control this same element, so this reads back the
            // slaves it edited.
            mix.Slaves = this.slaveLayer.SelectedElement.Slaves;
            int mixerID;
            // With no selection the value is not an int, so the element keeps its current
            // MixEffectID.
            if (this.cbMixEffect.SelectedValue is int)
            {
                mixerID = (int)this.cbMixEffect.SelectedValue;
                mix.MixEffectID = mixerID;
            }
            // image
            this.SetPanelHeaderImage(this.MixerElementColPanel, ThumbnailManager.GetThumbnail(mix.ThumbNail, true));
            onScriptEdited(_script);
        }

        protected override void OnScriptChanged(object sender, ScriptFile script)
        {
            base.OnScriptChanged(sender, script);

            // A script with the same ID and revision as the cached one is ignored, so controls are
            // reloaded only for a new or changed script.
            if (script != null && (_script == null || !_script.HasTheSameIDAndRevision(script)))
            {
                this._lastScriptVersion = script.Revision;
                _script = script;
                this.pushToControls();
            }
        }

        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            this.pushToControls();
        }

        /// <summary>
        /// Shared handler for the text boxes, transition editors and slave-layer control; the
        /// overload below serves the drop-down's position-changed event.
        /// </summary>
        private void elementChanged(object sender, EventArgs e)
        {
            this.setFromControls();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            BrowseAndAddImage(applyBrowsedImage);
        }

        private void applyBrowsedImage(string file)
        {
            // Nothing happens for an empty result or for the name already shown, so no needless
            // write occurs.
            if (file.IsNotNullOrEmpty())
            {
                var name = Path.GetFileName(file);
                if (name != this.txtThumbnail.Text)
                {
                    this.txtThumbnail.Text = name;
                    this.elementChanged(this, EventArgs.Empty);
                }
            }
        }

        private void txtThumbnail_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape reverts the name or thumbnail box by reloading all controls from the element,
            // then gives focus back to the box.
            if (e.KeyCode == Keys.Escape)
            {
                pushToControls();
                ((Control)sender).Focus();
            }
        }

        private void sizePosChanged(object sender, EventArgs e)
        {
            this.elementChanged(sender, e);
            // After the write, the view script is run at the current view cue.
            if (smc != null)
                smc.RunViewScript(smc.CurrentAccessType, smc.ViewCue, true);
        }

        private void _overrideGlobalSettings_CheckedChanged(object sender, EventArgs e)
        {
            // Enables or disables the duration editors before the element is written.
            UpdateGlobalSettings();
            this.setFromControls();
        }

        protected void UpdateGlobalSettings()
        {
            // Durations are editable unless global settings are on and this element does not
            // override them; e.g. global on and unchecked gives false.
            bool enabled = !_globalSettingsEnabled || _overrideGlobalSettings.Checked;
            this.optionsEntrance.DurationEnabled = enabled;
            this.optionsExit.DurationEnabled = enabled;
        }

        private void elementChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            this.setFromControls();
        }

        #endregion
    }
}
