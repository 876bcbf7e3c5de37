/*
 * Shows and edits the properties of the selected source or mixer layer as a stack of collapsible
 * sections inside one scrolling host: source, input configuration, key frame, border/shadow, test
 * pattern, format list and an advanced grid. Selection changes and data-object events both lead to
 * OnInfoBaseChanged, which reloads drawing data, takes a Clone of the current source, resolves the
 * input config, and then calls pushToControls and SetUpPanels. User edits go the other way:
 * child-control events send changes to the client for the current access type, bus and layer, then
 * read them back into the editors. The Editing flag is held during each push in either direction,
 * so change events that the controls raise while being filled are ignored. Startup calls Shutdown
 * first, so a repeated start never attaches border or test-pattern handlers twice.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls;
using Vista.Extensions;
using Vista.Diagnostics;
using Janus.Windows.UI.CommandBars;
using Prism.Events;
using Telerik.WinControls.UI;
using FenvoRix;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.Forms;
using Vista.Controls.Generic;
using Vista.Controls.PropertyPanels;
using Vista.Controls.PropertyPanels.CommonControls;
using Vista.Extensions;
using Vista.IO;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// Panel for displaying Layer Properties
    /// </summary>
    public class LayerPropertiesPanel : PropertyPanelBase, IControlInputConfigEventConsumer
    {
        #region Private Properties

        /// <summary>
        /// Stays true until the ApplicationLoadedEvent subscribed in the constructor fires. While
        /// it is true, OnInfoBaseChanged does nothing and input-config edits from the control are
        /// not written back.
        /// </summary>
        private bool _isApplicationStillLoading = true;

        #endregion Private Properties

        #region Private Variable/Object

        /// <summary>
        /// Set by the two load-format handlers. It is true for factory formats, so the layer's
        /// existing connector is kept when a format is applied, and false for user configs, which
        /// carry their own connector.
        /// </summary>
        private bool persistConnectorType;
        private bool persistLastConfigName;
        private string lastConfigName;

        /// <summary>
        /// Last drawing data received by OnDrawingDataUpdate, or fetched on demand by
        /// GetSourceName. LayerID, LayerInConfigMode, IsLayerLocked and ActiveMixerBus read it, so
        /// they report no layer or an unknown bus until data arrives.
        /// </summary>
        private DrawingData drawingData;
        /// <summary>
        /// Key frame of the selected layer from the latest drawing update. Section setup and the
        /// hardware model lookup read its frozen flag, layer index and frame model.
        /// </summary>
        private DrawingKeyFrame currentKeyframe;
        /// <summary>
        /// Result of Clone on the client's source. Edits made in this panel reach the client only
        /// through EditSource.
        /// </summary>
        private Source currentSource;
        /// <summary>
        /// Input configuration shown in the input, advanced and key-frame editors. For a layer it
        /// comes from the layer's live input; otherwise it comes from the client's config list,
        /// looked up by the source's InputConfigID.
        /// </summary>
        private InputConfig currentInput;

        #endregion Private Variable/Object

        #region Protected Properties

        /// <summary>
        /// Returns true if a layer selection is currently active.
        /// </summary>
        protected bool IsEditingLayer => LayerID != -1 && !LayerInConfigMode;

        /// <summary>
        /// Returns true if the selection mode is Config.  In config mode, key
        /// frame properties are not accessible.
        /// </summary>
        protected bool LayerInConfigMode
        {
            // Returns true only when a layer ID exists and both the current source name and that
            // layer ID match the config source and config layer recorded in the drawing data. With
            // no source or no data it is false.
            get
            {
                // Read once, because each access to LayerID re-evaluates the info object and the
                // drawing data.
                int layerID = LayerID;
                if (layerID != -1 && currentSource != null && drawingData != null)
                {
                    string sourceName = currentSource.Name;
                    if (sourceName == drawingData.ConfigSource && drawingData.ConfigLayer == layerID)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// If the current tree node represents a layer, returns its ID. Otherwise
        /// returns -1.
        /// </summary>
        protected int LayerID
        {
            // A LayerSelectionInfo yields its own ID. A SourceInfo yields the config layer only
            // while that source is the one being configured, so a source in config mode behaves
            // like a selected layer. Example: with config source A on config layer 3, selecting
            // source A gives 3 and any other source gives -1.
            get
            {
                if (infoObject is LayerSelectionInfo)
                {
                    LayerSelectionInfo info = infoObject as LayerSelectionInfo;
                    return info.LayerID;
                }
                else if (infoObject is SourceInfo)
                {
                    if (currentSource != null && drawingData != null && drawingData.ConfigLayer != -1 && drawingData.ConfigSource == currentSource.Name)
                        return drawingData.ConfigLayer;
                }
                return -1;
            }
        }

        /// <summary>
        /// Returns true if the currently selected layer is locked.
        /// </summary>
        protected bool IsLayerLocked =>
            drawingData?.GetDrawingKeyFrame(MixerBus.Unknown, LayerID)?.IsLocked ?? false;

        /// <summary>
        /// Returns the mixer bus containing the active layer, if any.  If the config button is
        /// active, returns the config bus.  If no layer is active, returns an unknown bus.
        /// </summary>
        protected MixerBus ActiveMixerBus
        {
            // A selected layer reports its own bus. A source that is the current config source
            // maps to Program, which matches the config-layer ID that LayerID returns for it.
            // Anything else is Unknown.
            get
            {
                LayerSelectionInfo info = infoObject as LayerSelectionInfo;
                if (info != null)
                    return info.Bus;
                else if ((currentSource != null) &&
                    (currentSource.Name == drawingData?.ConfigSource))
                    return MixerBus.Program;
                return MixerBus.Unknown;
            }
        }

        /// <summary>
        /// Returns the current input configuration or -1 if it is unknown.
        /// </summary>
        protected int InputConfigID
        {
            get
            {
                // Returns -1 both when no source is selected and when the source has no config
                // assigned. The key-frame link handler treats -1 on an existing source as
                // AutoSync.
                return (currentSource == null) ? -1 : currentSource.InputConfigID;
            }
            set
            {
                // Writes go only to the local clone. With no source the value is dropped.
                if (currentSource != null)
                    currentSource.InputConfigID = value;
            }
        }

        /// <summary>
        /// Returns the same Source value as used in DrawingData.Layers[x].
        /// </summary>
        protected string GetSourceName()
        {
            // For a selected source, the info object's own name is the source name.
            if (infoObject is SourceInfo)
                return infoObject?.Name ?? string.Empty;

            LayerSelectionInfo info = infoObject as LayerSelectionInfo;
            if ((info != null) && (LayerID != -1))
            {
                // The name cached on the selection info wins. sourceEditor_SourceChanged updates
                // it when the user renames the source.
                if (info.Source.IsNotNullOrEmpty())
                    return info.Source;

                // Drawing data is fetched here if no update has arrived yet, so a name can be
                // resolved right after a selection.
                drawingData ??= smc?.GetDrawingData(smc.CurrentAccessType);

                DrawingKeyFrame kf = drawingData?.GetDrawingKeyFrame(info.Bus, LayerID);
                // A layer showing a still has no live source, so its key frame's Source is ignored
                // and the result stays empty.
                if ((kf != null) && !kf.IsStillLoaded)
                    return kf.Source;
            }
            return string.Empty;
        }

        /// <summary>
        /// Delegates to the input-config control so that its Save state and this panel always
        /// agree. True means the layer's live input differs from the stored config it came from.
        /// </summary>
        protected bool SaveRequired
        {
            get => inputConfigControl.SaveRequired;
            set => inputConfigControl.SaveRequired = value;
        }

        #endregion Protected Properties

        #region Component Designer generated code

        /// <summary>
        /// Designer container that owns non-visual components such as the tooltip. It is released
        /// in Dispose.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(LayerPropertiesPanel));
            this.LayerIsLockedPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.lnkUnlockLayer = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
            this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.sourceEditor = new Vista.Controls.PropertyPanels.CommonControls.SourceEditor();
            this.inputConfigControl = new Vista.Controls.PropertyPanels.CommonControls.InputConfigControl();
            this.keyFrameEditor = new Vista.Controls.PropertyPanels.CommonControls.KeyFrameEditor();
            this.testPattern = new Vista.Controls.PropertyPanels.TestPatternControl();
            this.formatList = new Vista.Controls.PropertyPanels.CommonControls.FormatList();
            this.propertyGrid = new Telerik.WinControls.UI.RadPropertyGrid();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cmdCancel1 = new Janus.Windows.UI.CommandBars.UICommand("cmdCancel");
            this.cmdLaodUser1 = new Janus.Windows.UI.CommandBars.UICommand("cmdLaodUser");
            this.cmdCancel = new Janus.Windows.UI.CommandBars.UICommand("cmdCancel");
            this.cmdLaodUser = new Janus.Windows.UI.CommandBars.UICommand("cmdLaodUser");
            this.SourcesPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.InputConfigPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.ControlsContainer = new Telerik.WinControls.UI.CollapsiblePanelControlsContainer();
            this.KeyFramePanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.BorderShadowPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.borderShadowElementHost = new System.Windows.Forms.Integration.ElementHost();
            this.TestPatternPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.LoadFormatsPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.AdvancedPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.ScrollableHostPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel();
            this.visualStudio2012DarkTheme1 = new Telerik.WinControls.Themes.VisualStudio2012DarkTheme();
            ((System.ComponentModel.ISupportInitialize)(this.LayerIsLockedPanel)).BeginInit();
            this.LayerIsLockedPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SourcesPanel)).BeginInit();
            this.SourcesPanel.PanelContainer.SuspendLayout();
            this.SourcesPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InputConfigPanel)).BeginInit();
            this.InputConfigPanel.PanelContainer.SuspendLayout();
            this.InputConfigPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ControlsContainer)).BeginInit();
            this.ControlsContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.KeyFramePanel)).BeginInit();
            this.KeyFramePanel.PanelContainer.SuspendLayout();
            this.KeyFramePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BorderShadowPanel)).BeginInit();
            this.BorderShadowPanel.PanelContainer.SuspendLayout();
            this.BorderShadowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TestPatternPanel)).BeginInit();
            this.TestPatternPanel.PanelContainer.SuspendLayout();
            this.TestPatternPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LoadFormatsPanel)).BeginInit();
            this.LoadFormatsPanel.PanelContainer.SuspendLayout();
            this.LoadFormatsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdvancedPanel)).BeginInit();
            this.AdvancedPanel.PanelContainer.SuspendLayout();
            this.AdvancedPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).BeginInit();
            this.ScrollableHostPanel.PanelContainer.SuspendLayout();
            this.ScrollableHostPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // LayerIsLockedPanel
            // 
            this.LayerIsLockedPanel.BackColor = Color.Transparent;
            this.LayerIsLockedPanel.Controls.Add(this.lnkUnlockLayer);
            this.LayerIsLockedPanel.Controls.Add(this.label1);
            this.LayerIsLockedPanel.Dock = DockStyle.Top;
            this.LayerIsLockedPanel.Font = new Font(MainApplicationFont.MainFont.FontFamily, 10.75F);
            this.LayerIsLockedPanel.Location = new Point(0, 0);
            this.LayerIsLockedPanel.Name = "LayerIsLockedPanel";
            this.LayerIsLockedPanel.RootElement.UseDefaultDisabledPaint = false;
            this.LayerIsLockedPanel.Size = new Size(229, 109);
            this.LayerIsLockedPanel.TabIndex = 0;
            this.LayerIsLockedPanel.ThemeName = "CustomDarkTheme";
            this.LayerIsLockedPanel.Visible = false;
            // 
            // lnkUnlockLayer
            // 
            this.lnkUnlockLayer.ActiveLinkColor = Color.FromArgb(255, 50, 50);
            this.lnkUnlockLayer.AutoSize = true;
            this.lnkUnlockLayer.BackColor = Color.Transparent;
            this.lnkUnlockLayer.Font = new Font(MainApplicationFont.MainFont.FontFamily, 10.75F);
            this.lnkUnlockLayer.LinkColor = Color.FromArgb(10, 179, 255);
            this.lnkUnlockLayer.Location = new Point(10, 79);
            this.lnkUnlockLayer.Name = "lnkUnlockLayer";
            this.lnkUnlockLayer.Size = new Size(85, 20);
            this.lnkUnlockLayer.TabIndex = 2;
            this.lnkUnlockLayer.TabStop = true;
            this.lnkUnlockLayer.Text = "Unlock Layer";
            this.lnkUnlockLayer.TextAlign = ContentAlignment.TopRight;
            this.lnkUnlockLayer.VisitedLinkColor = Color.FromArgb(20, 104, 142);
            this.lnkUnlockLayer.LinkClicked += this.LnkUnlockLayer_LinkClicked;
            // 
            // label1
            // 
            this.label1.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.label1.AutoSize = false;
            this.label1.Font = new Font(MainApplicationFont.MainFont.FontFamily, 10.75F);
            this.label1.ForeColor = Color.FromArgb(224, 224, 224);
            this.label1.Location = new Point(14, 11);
            this.label1.Name = "label1";
            this.label1.RootElement.UseDefaultDisabledPaint = false;
            this.label1.Size = new Size(215, 65);
            this.label1.TabIndex = 0;
            this.label1.Text = "This layer is currently locked, adjustments to this layer are unavailable.";
            this.label1.TextAlignment = ContentAlignment.TopLeft;
            this.label1.ThemeName = "CustomDarkTheme";
            // 
            // sourceEditor
            // 
            this.sourceEditor.AutoSize = true;
            this.sourceEditor.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.sourceEditor.BackColor = Color.Transparent;
            this.sourceEditor.Dock = DockStyle.Fill;
            this.sourceEditor.ForeColor = Color.FromArgb(224, 224, 224);
            this.sourceEditor.Location = new Point(0, 0);
            this.sourceEditor.Name = "sourceEditor";
            this.sourceEditor.Size = new Size(229, 388);
            this.sourceEditor.TabIndex = 0;
            this.sourceEditor.BrowseThumbnailClicked += this.sourceEditor1_BrowseThumbnailClicked;
            this.sourceEditor.CaptureThumbnailClicked += this.sourceEditor_CaptureThumbnailClicked;
            this.sourceEditor.SourceChanged += this.sourceEditor_SourceChanged;
            this.sourceEditor.PropertyInfoClicked += this.OnPropertyInfoClicked;
            // 
            // inputConfigControl
            // 
            this.inputConfigControl.BackColor = Color.FromArgb(30, 30, 30);
            this.inputConfigControl.Dock = DockStyle.Top;
            this.inputConfigControl.ForeColor = Color.FromArgb(224, 224, 224);
            this.inputConfigControl.Location = new Point(0, 0);
            this.inputConfigControl.Name = "inputConfigControl";
            this.inputConfigControl.Padding = new Padding(0, 8, 0, 0);
            this.inputConfigControl.SaveRequired = true;
            this.inputConfigControl.Size = new Size(229, 550);
            this.inputConfigControl.TabIndex = 0;
            // 
            // keyFrameEditor
            // 
            this.keyFrameEditor.BackColor = Color.FromArgb(30, 30, 30);
            this.keyFrameEditor.Dock = DockStyle.Fill;
            this.keyFrameEditor.ForeColor = Color.FromArgb(224, 224, 224);
            this.keyFrameEditor.Location = new Point(0, 0);
            this.keyFrameEditor.Name = "keyFrameEditor";
            this.keyFrameEditor.Padding = new Padding(0, 8, 0, 0);
            this.keyFrameEditor.Size = new Size(0, 0);
            this.keyFrameEditor.TabIndex = 0;
            this.keyFrameEditor.KeyFrameChanged += this.keyFrameControl_Event;
            this.keyFrameEditor.InputConfigLinkClicked += this.keyFrameEditor_InputConfigLinkClicked;
            // 
            // testPattern
            // 
            this.testPattern.BackColor = Color.Transparent;
            this.testPattern.Dock = DockStyle.Fill;
            this.testPattern.Location = new Point(0, 0);
            this.testPattern.Name = "testPattern";
            this.testPattern.Padding = new Padding(0, 6, 0, 0);
            this.testPattern.Size = new Size(0, 0);
            this.testPattern.TabIndex = 0;
            // 
            // formatList
            // 
            this.formatList.BackColor = Color.FromArgb(30, 30, 30);
            this.formatList.DisplayMode = FormatDisplayMode.FactoryFormats;
            this.formatList.Dock = DockStyle.Fill;
            this.formatList.HardwareType = HardwareType.Virtual;
            this.formatList.IOType = FormatIOType.Input;
            this.formatList.Location = new Point(0, 0);
            this.formatList.Name = "formatList";
            this.formatList.Size = new Size(0, 0);
            this.formatList.TabIndex = 0;
            this.formatList.ApplySelected += this.formatList_Apply;
            this.formatList.CancelSelected += this.formatList_Cancel;
            // 
            // propertyGrid
            // 
            this.propertyGrid.BackColor = SystemColors.ControlLightLight;
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.Location = new Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
            this.propertyGrid.RootElement.ControlBounds = new Rectangle(0, 0, 200, 300);
            this.propertyGrid.Size = new Size(0, 0);
            this.propertyGrid.SortOrder = SortOrder.Ascending;
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.ThemeName = "CustomDarkTheme";
            this.propertyGrid.CreateItemElement += this.PropertyGridOnCreateItemElement;
            this.propertyGrid.PropertyValueChanged += this.propertyGrid_PropertyValueChanged;
            // 
            // cmdCancel1
            // 
            this.cmdCancel1.Key = "cmdCancel";
            this.cmdCancel1.Name = "cmdCancel1";
            this.cmdCancel1.Tag = "Cancel";
            // 
            // cmdLaodUser1
            // 
            this.cmdLaodUser1.Key = "cmdLaodUser";
            this.cmdLaodUser1.Name = "cmdLaodUser1";
            this.cmdLaodUser1.TagString = "LoadUser";
            // 
            // cmdCancel
            // 
            this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
            this.cmdCancel.Key = "cmdCancel";
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Tag = "Cancel";
            this.cmdCancel.ToolTipText = "Cancel";
            // 
            // cmdLaodUser
            // 
            this.cmdLaodUser.Image = ((System.Drawing.Image)(resources.GetObject("cmdLaodUser.Image")));
            this.cmdLaodUser.Key = "cmdLaodUser";
            this.cmdLaodUser.Name = "cmdLaodUser";
            this.cmdLaodUser.Tag = "LoadUser";
            this.cmdLaodUser.ToolTipText = "Load User";
            // 
            // SourcesPanel
            // 
            this.SourcesPanel.AnimationFrames = 0;
            this.SourcesPanel.AnimationInterval = 0;
            this.SourcesPanel.Dock = DockStyle.Top;
            this.SourcesPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            this.SourcesPanel.ForeColor = Color.FromArgb(224, 224, 224);
            this.SourcesPanel.HeaderText = "Source";
            this.SourcesPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Left;
            this.SourcesPanel.Location = new Point(0, 109);
            this.SourcesPanel.Name = "SourcesPanel";
            this.SourcesPanel.OwnerBoundsCache = new Rectangle(0, 0, 229, 464);
            this.SourcesPanel.Padding = new Padding(0, 8, 0, 0);
            // 
            // SourcesPanel.PanelContainer
            // 
            this.SourcesPanel.PanelContainer.Controls.Add(this.sourceEditor);
            this.SourcesPanel.PanelContainer.Font = new Font("Roboto Condensed", 8.75F);
            this.SourcesPanel.PanelContainer.Location = new Point(0, 0);
            this.SourcesPanel.PanelContainer.Size = new Size(229, 388);
            this.SourcesPanel.RootElement.MinSize = new Size(0, 0);
            this.SourcesPanel.RootElement.UseDefaultDisabledPaint = false;
            this.SourcesPanel.ShowHeaderLine = false;
            this.SourcesPanel.Size = new Size(229, 418);
            this.SourcesPanel.TabIndex = 1;
            this.SourcesPanel.ThemeName = "CustomDarkTheme";
            // 
            // InputConfigPanel
            // 
            this.InputConfigPanel.AnimationFrames = 0;
            this.InputConfigPanel.AnimationInterval = 0;
            this.InputConfigPanel.Dock = DockStyle.Top;
            this.InputConfigPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            this.InputConfigPanel.ForeColor = Color.FromArgb(224, 224, 224);
            this.InputConfigPanel.HeaderText = "Input Configuration";
            this.InputConfigPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Left;
            this.InputConfigPanel.Location = new Point(0, 527);
            this.InputConfigPanel.Name = "InputConfigPanel";
            this.InputConfigPanel.OwnerBoundsCache = new Rectangle(0, 30, 229, 550);
            this.InputConfigPanel.Padding = new Padding(0, 8, 0, 0);
            // 
            // InputConfigPanel.PanelContainer
            // 
            this.InputConfigPanel.PanelContainer.Controls.Add(this.inputConfigControl);
            this.InputConfigPanel.PanelContainer.Font = new Font("Roboto Condensed", 8.75F);
            this.InputConfigPanel.PanelContainer.Location = new Point(0, 0);
            this.InputConfigPanel.PanelContainer.Size = new Size(229, 550);
            this.InputConfigPanel.RootElement.MinSize = new Size(0, 0);
            this.InputConfigPanel.RootElement.UseDefaultDisabledPaint = false;
            this.InputConfigPanel.ShowHeaderLine = false;
            this.InputConfigPanel.Size = new Size(229, 580);
            this.InputConfigPanel.TabIndex = 2;
            this.InputConfigPanel.ThemeName = "CustomDarkTheme";
            // 
            // ControlsContainer
            // 
            this.ControlsContainer.BackColor = Color.FromArgb(30, 30, 30);
            this.ControlsContainer.Location = new Point(0, 13);
            this.ControlsContainer.Margin = new Padding(0, 5, 0, 0);
            this.ControlsContainer.Name = "ControlsContainer";
            this.ControlsContainer.Padding = new Padding(0);
            this.ControlsContainer.Size = new Size(8, 187);
            this.ControlsContainer.TabIndex = 0;
            // 
            // KeyFramePanel
            // 
            this.KeyFramePanel.AnimationFrames = 0;
            this.KeyFramePanel.AnimationInterval = 0;
            this.KeyFramePanel.Dock = DockStyle.Top;
            this.KeyFramePanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            this.KeyFramePanel.ForeColor = Color.FromArgb(224, 224, 224);
            this.KeyFramePanel.HeaderText = "Key Frame";
            this.KeyFramePanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Left;
            this.KeyFramePanel.IsExpanded = false;
            this.KeyFramePanel.Location = new Point(0, 1347);
            this.KeyFramePanel.Name = "KeyFramePanel";
            this.KeyFramePanel.OwnerBoundsCache = new Rectangle(0, 1347, 229, 768);
            this.KeyFramePanel.Padding = new Padding(0, 8, 0, 0);
            // 
            // KeyFramePanel.PanelContainer
            // 
            this.KeyFramePanel.PanelContainer.Controls.Add(this.keyFrameEditor);
            this.KeyFramePanel.PanelContainer.Font = new Font("Roboto Condensed", 8.75F);
            this.KeyFramePanel.PanelContainer.Location = new Point(0, 0);
            this.KeyFramePanel.PanelContainer.Size = new Size(0, 0);
            this.KeyFramePanel.RootElement.MinSize = new Size(0, 0);
            this.KeyFramePanel.RootElement.UseDefaultDisabledPaint = false;
            this.KeyFramePanel.ShowHeaderLine = false;
            this.KeyFramePanel.Size = new Size(229, 30);
            this.KeyFramePanel.TabIndex = 3;
            this.KeyFramePanel.ThemeName = "CustomDarkTheme";
            // 
            // BorderShadowPanel
            // 
            this.BorderShadowPanel.AnimationFrames = 0;
            this.BorderShadowPanel.AnimationInterval = 0;
            this.BorderShadowPanel.Dock = DockStyle.Top;
            this.BorderShadowPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            this.BorderShadowPanel.ForeColor = Color.FromArgb(224, 224, 224);
            this.BorderShadowPanel.HeaderText = "Border / Shadow";
            this.BorderShadowPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Left;
            this.BorderShadowPanel.IsExpanded = false;
            this.BorderShadowPanel.Location = new Point(0, 1377);
            this.BorderShadowPanel.Name = "BorderShadowPanel";
            this.BorderShadowPanel.OwnerBoundsCache = new Rectangle(0, 1377, 229, 768);
            this.BorderShadowPanel.Padding = new Padding(0, 8, 0, 0);
            // 
            // BorderShadowPanel.PanelContainer
            // 
            this.BorderShadowPanel.PanelContainer.AutoScroll = false;
            this.BorderShadowPanel.PanelContainer.Controls.Add(this.borderShadowElementHost);
            this.BorderShadowPanel.PanelContainer.Font = new Font("Roboto Condensed", 8.75F);
            this.BorderShadowPanel.PanelContainer.Location = new Point(0, 0);
            this.BorderShadowPanel.PanelContainer.Size = new Size(0, 0);
            this.BorderShadowPanel.RootElement.MinSize = new Size(0, 0);
            this.BorderShadowPanel.RootElement.UseDefaultDisabledPaint = false;
            this.BorderShadowPanel.ShowHeaderLine = false;
            this.BorderShadowPanel.Size = new Size(229, 30);
            this.BorderShadowPanel.TabIndex = 4;
            this.BorderShadowPanel.ThemeName = "CustomDarkTheme";
            // 
            // borderShadowElementHost
            // 
            this.borderShadowElementHost.BackColor = Color.FromArgb(30, 30, 30);
            this.borderShadowElementHost.Dock = DockStyle.Fill;
            this.borderShadowElementHost.Location = new Point(0, 0);
            this.borderShadowElementHost.Name = "borderShadowElementHost";
            this.borderShadowElementHost.Size = new Size(0, 0);
            this.borderShadowElementHost.TabIndex = 0;
            this.borderShadowElementHost.Child = null;
            // 
            // TestPatternPanel
            // 
            this.TestPatternPanel.AnimationFrames = 0;
            this.TestPatternPanel.AnimationInterval = 0;
            this.TestPatternPanel.Dock = DockStyle.Top;
            this.TestPatternPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            this.TestPatternPanel.ForeColor = Color.FromArgb(224, 224, 224);
            this.TestPatternPanel.HeaderText = "Test Pattern Generator";
            this.TestPatternPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Left;
            this.TestPatternPanel.IsExpanded = false;
            this.TestPatternPanel.Location = new Point(0, 1407);
            this.TestPatternPanel.Name = "TestPatternPanel";
            this.TestPatternPanel.OwnerBoundsCache = new Rectangle(0, 1407, 229, 420);
            this.TestPatternPanel.Padding = new Padding(0, 8, 0, 0);
            // 
            // TestPatternPanel.PanelContainer
            // 
            this.TestPatternPanel.PanelContainer.Controls.Add(this.testPattern);
            this.TestPatternPanel.PanelContainer.Font = new Font("Roboto Condensed", 8.75F);
            this.TestPatternPanel.PanelContainer.Location = new Point(0, 0);
            this.TestPatternPanel.PanelContainer.Size = new Size(0, 0);
            this.TestPatternPanel.RootElement.MinSize = new Size(0, 0);
            this.TestPatternPanel.RootElement.UseDefaultDisabledPaint = false;
            this.TestPatternPanel.ShowHeaderLine = false;
            this.TestPatternPanel.Size = new Size(229, 30);
            this.TestPatternPanel.TabIndex = 5;
            this.TestPatternPanel.ThemeName = "CustomDarkTheme";
            // 
            // LoadFormatsPanel
            // 
            this.LoadFormatsPanel.AnimationFrames = 0;
            this.LoadFormatsPanel.AnimationInterval = 0;
            this.LoadFormatsPanel.Dock = DockStyle.Top;
            this.LoadFormatsPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            this.LoadFormatsPanel.ForeColor = Color.FromArgb(224, 224, 224);
            this.LoadFormatsPanel.HeaderText = "Load Formats";
            this.LoadFormatsPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Left;
            this.LoadFormatsPanel.IsExpanded = false;
            this.LoadFormatsPanel.Location = new Point(0, 1467);
            this.LoadFormatsPanel.Name = "LoadFormatsPanel";
            this.LoadFormatsPanel.OwnerBoundsCache = new Rectangle(0, 1467, 229, 586);
            this.LoadFormatsPanel.Padding = new Padding(0, 8, 0, 0);
            // 
            // LoadFormatsPanel.PanelContainer
            // 
            this.LoadFormatsPanel.PanelContainer.Controls.Add(this.formatList);
            this.LoadFormatsPanel.PanelContainer.Font = new Font("Roboto Condensed", 8.75F);
            this.LoadFormatsPanel.PanelContainer.Location = new Point(0, 0);
            this.LoadFormatsPanel.PanelContainer.Size = new Size(0, 0);
            this.LoadFormatsPanel.RootElement.MinSize = new Size(0, 0);
            this.LoadFormatsPanel.RootElement.UseDefaultDisabledPaint = false;
            this.LoadFormatsPanel.ShowHeaderLine = false;
            this.LoadFormatsPanel.Size = new Size(229, 30);
            this.LoadFormatsPanel.TabIndex = 7;
            this.LoadFormatsPanel.ThemeName = "CustomDarkTheme";
            // 
            // AdvancedPanel
            // 
            this.AdvancedPanel.AnimationFrames = 0;
            this.AdvancedPanel.AnimationInterval = 0;
            this.AdvancedPanel.Dock = DockStyle.Top;
            this.AdvancedPanel.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold);
            this.AdvancedPanel.ForeColor = Color.FromArgb(224, 224, 224);
            this.AdvancedPanel.HeaderText = "Advanced";
            this.AdvancedPanel.HorizontalHeaderAlignment = RadHorizontalAlignment.Left;
            this.AdvancedPanel.IsExpanded = false;
            this.AdvancedPanel.Location = new Point(0, 1437);
            this.AdvancedPanel.Name = "AdvancedPanel";
            this.AdvancedPanel.OwnerBoundsCache = new Rectangle(0, 1437, 229, 2500);
            // 
            // AdvancedPanel.PanelContainer
            // 
            this.AdvancedPanel.PanelContainer.Controls.Add(this.propertyGrid);
            this.AdvancedPanel.PanelContainer.Font = new Font("Roboto Condensed", 8.75F);
            this.AdvancedPanel.PanelContainer.Location = new Point(0, 0);
            this.AdvancedPanel.PanelContainer.Size = new Size(0, 0);
            this.AdvancedPanel.RootElement.UseDefaultDisabledPaint = false;
            this.AdvancedPanel.ShowHeaderLine = false;
            this.AdvancedPanel.Size = new Size(229, 30);
            this.AdvancedPanel.TabIndex = 6;
            this.AdvancedPanel.ThemeName = "CustomDarkTheme";
            // 
            // ScrollableHostPanel
            // 
            this.ScrollableHostPanel.BackColor = Color.FromArgb(30, 30, 30);
            this.ScrollableHostPanel.Dock = DockStyle.Fill;
            this.ScrollableHostPanel.Location = new Point(0, 0);
            this.ScrollableHostPanel.Name = "ScrollableHostPanel";
            // 
            // ScrollableHostPanel.PanelContainer
            // 
            this.ScrollableHostPanel.PanelContainer.BackColor = Color.FromArgb(31, 31, 31);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.LoadFormatsPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.AdvancedPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.TestPatternPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.BorderShadowPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.KeyFramePanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.InputConfigPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.SourcesPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.LayerIsLockedPanel);
            this.ScrollableHostPanel.PanelContainer.ForeColor = Color.FromArgb(224, 224, 224);
            this.ScrollableHostPanel.PanelContainer.Size = new Size(229, 827);
            this.ScrollableHostPanel.RootElement.ShouldPaint = true;
            this.ScrollableHostPanel.Size = new Size(248, 829);
            this.ScrollableHostPanel.TabIndex = 8;
            this.ScrollableHostPanel.ThemeName = "CustomDarkTheme";
            this.ScrollableHostPanel.GetChildAt(0).Padding = new Padding(1);
            this.ScrollableHostPanel.GetChildAt(0).ShouldPaint = true;
            this.ScrollableHostPanel.GetChildAt(0).GetChildAt(1).ShouldPaint = false;
            // 
            // LayerPropertiesPanel
            // 
            this.BackColor = Color.FromArgb(30, 30, 30);
            this.Controls.Add(this.ScrollableHostPanel);
            this.Name = "LayerPropertiesPanel";
            this.Size = new Size(248, 829);
            ((System.ComponentModel.ISupportInitialize)(this.LayerIsLockedPanel)).EndInit();
            this.LayerIsLockedPanel.ResumeLayout(false);
            this.LayerIsLockedPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).EndInit();
            this.SourcesPanel.PanelContainer.ResumeLayout(false);
            this.SourcesPanel.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SourcesPanel)).EndInit();
            this.SourcesPanel.ResumeLayout(false);
            this.InputConfigPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.InputConfigPanel)).EndInit();
            this.InputConfigPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ControlsContainer)).EndInit();
            this.ControlsContainer.ResumeLayout(false);
            this.KeyFramePanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.KeyFramePanel)).EndInit();
            this.KeyFramePanel.ResumeLayout(false);
            this.BorderShadowPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BorderShadowPanel)).EndInit();
            this.BorderShadowPanel.ResumeLayout(false);
            this.TestPatternPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TestPatternPanel)).EndInit();
            this.TestPatternPanel.ResumeLayout(false);
            this.LoadFormatsPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LoadFormatsPanel)).EndInit();
            this.LoadFormatsPanel.ResumeLayout(false);
            this.AdvancedPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AdvancedPanel)).EndInit();
            this.AdvancedPanel.ResumeLayout(false);
            this.ScrollableHostPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).EndInit();
            this.ScrollableHostPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code

        #region Constructors

        /// <summary>
        /// The event aggregator is used only to learn when the application has finished loading.
        /// Until then the panel does not react to selection changes.
        /// </summary>
        public LayerPropertiesPanel(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<ApplicationLoadedEvent>().Subscribe(o => _isApplicationStillLoading = false);
            // The border editor is created in code rather than by the designer, and is hosted in
            // the element host after layout. Startup subscribes to its events, so it must exist
            // first.
            borderEditor = new BorderShadowEditor();
            InitializeComponent();
            // without this, during initial visible and enabled of controls, graphics is refreshed 3 times slowing down the initial layer panel load
            foreach (Control childControl in ScrollableHostPanel.PanelContainer.Controls)
            {
                // just getting the handle is enough to force creation and prevents additional paints/suspends during visible and enabled event
                var dontCare = childControl.Handle;
            }
            // Runs after the handles are forced, so the base class sees every section with its
            // handle already created.
            InitializePanelStartState(ScrollableHostPanel.PanelContainer);
            // Input-config events are attached once here for the panel's lifetime. Startup and
            // Shutdown, by contrast, attach and detach the test-pattern and border events.
            WireUpInputConfigControl();

            borderShadowElementHost.Child = borderEditor;
        }
        private void WireUpInputConfigControl()
        {
            inputConfigControl.LoadUserClicked += this.inputConfigControl_LoadUserClicked;
            inputConfigControl.LoadStandardClicked += this.inputConfigControl_LoadStandardClicked;
            inputConfigControl.SaveClicked += this.inputConfigControl_SaveClicked;
            inputConfigControl.CancelClicked += this.inputConfigControl_CancelClicked;
            inputConfigControl.HotPlugClicked += this.inputConfigControl_HotPlugClicked;
            inputConfigControl.InputResetClicked += this.inputConfigControl_InputResetClicked;
            inputConfigControl.InputConfigChanged += this.inputConfigControl_InputConfigChanged;
            inputConfigControl.ConfigModeClicked += this.inputConfigControl_ConfigModeClicked;
        }
        /// <summary>
        /// Attaches the test-pattern handlers and starts the control with the current client.
        /// WireDownWithTestPattern undoes both and runs from Shutdown, which Startup always calls
        /// first.
        /// </summary>
        private void WireUpWithTestPattern()
        {
            testPattern.LoadTestPattern += testPattern_LoadTestPattern;
            testPattern.ClearTestPattern += testPattern_ClearTestPattern;
            testPattern.SaveTestPattern += testPattern_SaveTestPattern;
            testPattern.RequestDataObjectChangedForFileAddedEvent += TestPatternOnRequestDataObjectChangedForStillAddedEvent;

            testPattern.Startup(smc);
        }
        private void WireDownWithTestPattern()
        {
            testPattern.LoadTestPattern -= testPattern_LoadTestPattern;
            testPattern.ClearTestPattern -= testPattern_ClearTestPattern;
            testPattern.SaveTestPattern -= testPattern_SaveTestPattern;
            testPattern.RequestDataObjectChangedForFileAddedEvent -= TestPatternOnRequestDataObjectChangedForStillAddedEvent;
            testPattern.Shutdown();
        }
        /// <summary>
        /// Raised when the test-pattern control adds a file. A refresh is broadcast only when the
        /// control asks for one.
        /// </summary>
        private void TestPatternOnRequestDataObjectChangedForStillAddedEvent(object sender, FileAddedEventArgs e)
        {
            if (e.RequestRefresh)
                RequestDataObjectChangedBasedOnAccessType();
        }

        /// <summary>
        /// Raises a data-changed notification for the Stills data type on the local system manager.
        /// </summary>
        private void RequestDataObjectChangedBasedOnAccessType() => smc.localSystemMgr.PerformDataObjectChanged(DataTypes.Stills);

        #endregion Constructors

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Protected EventHandling Methods

        /// <summary>
        /// Ignores null updates. Otherwise it keeps the data and refreshes the source editor; for a
        /// selected layer it then updates the lock view, the border editor and the key-frame editor
        /// from that layer's key frame.
        /// </summary>
        protected override void OnDrawingDataUpdate(object sender, DrawingData e)
        {
            if (e == null)
                return;

            base.OnDrawingDataUpdate(sender, e);

            drawingData = e;
            sourceEditor.LayerCount = e.DrawingKeyFrames.Count;
            sourceEditor.OnDrawingDataUpdate(e);

            // With no layer there is no key frame to show; the source editor has already been
            // refreshed.
            if (LayerID == -1)
                return;

            // Section visibility is rebuilt only when the lock notice and the lock state disagree,
            // which happens when the layer has just been locked or unlocked. An ordinary update
            // skips the rebuild.
            if ((LayerIsLockedPanel.Visible && !IsLayerLocked) || (!LayerIsLockedPanel.Visible && IsLayerLocked))
                SetupVisiblePanelsOnDataChange();

            var kf = e.GetDrawingKeyFrame(ActiveMixerBus, LayerID);
            if (kf == null)
                return;

            currentKeyframe = kf;
            if (BorderShadowPanel.Visible)
            {
                // If the key frame is not drawing-applicable, the border section is collapsed and
                // disabled but left visible, so it keeps its place in the stack.
                if (kf.IsDrawingApplicable)
                {
                    BorderShadowPanel.Enabled = true;
                    borderEditor.Update(kf);
                }
                else
                {
                    BorderShadowPanel.IsExpanded = false;
                    BorderShadowPanel.Enabled = false;
                }
            }
            // Aspect ratio and stereo mode come from the key frame when a still is loaded or no
            // input config is known, and from the input config otherwise. Example: a still on the
            // layer forces stereo Off even if the input config is stereo.
            keyFrameEditor.PushToControls(kf.KeyFrame, (kf.IsStillLoaded || (currentInput == null)) ? kf.AspectRatio : currentInput.AspectRatio, e.GetPixelSpace(kf.PixelSpaceID), (kf.IsStillLoaded || (currentInput == null)) ? InputStereoMode.Off : currentInput.StereoMode);
            inputConfigControl.UpdateInputStatus(kf.InputConnectionDetected);
        }

        #endregion Protected EventHandling Methods

        #region Private Update Methods

        /// <summary>
        /// Before the selection changes, an unfinished key-frame edit is completed and sent through
        /// the same path as a normal key-frame change, so it is not lost.
        /// </summary>
        protected override void OnInfoBaseChanging(InfoBase info)
        {
            base.OnInfoBaseChanging(info);
            if (keyFrameEditor.editing)
            {
                keyFrameEditor.FinishUp();
                keyFrameControl_Event(this, EventArgs.Empty);
            }
        }

        protected override void OnInfoBaseChanged()
        {
            // Skipped while the panel is pushing its own edits, while nothing is selected, and
            // until the application has loaded. That makes this the single reload path for
            // selection and data changes.
            if (smc != null && !Editing && infoObject != null && !_isApplicationStillLoading)
            {
                try
                {
                    // Drawing data is refreshed first because GetSourceName, LayerID and
                    // ActiveMixerBus all read it.
                    OnDrawingDataUpdate(this, smc.GetDrawingData(smc.CurrentAccessType));
                    InputConfigSortedList configs = smc.GetInputConfigs(smc.CurrentAccessType);
                    sourceEditor.UpdateTreatmentList();
                    sourceEditor.UpdateInputConfigList(configs);
                    formatList.GetAndUpdateLocalHardwareType(smc);

                    string sourceName = GetSourceName();
                    if (!string.IsNullOrEmpty(sourceName))
                    {
                        // If the client does not know the source, currentSource becomes null,
                        // which later hides the source section.
                        currentSource = smc.GetSource(smc.CurrentAccessType, sourceName)?.Clone();
                        if (currentSource != null)
                        {
                            // A config ID missing from the client's list is reset to -1 on the
                            // clone only, so the panel treats the source as having no stored
                            // config.
                            if ((configs == null) || !configs.ContainsKey(currentSource.InputConfigID))
                                InputConfigID = -1;

                            var maxSize = smc.GetInputMaxHActive(smc.CurrentAccessType, sourceName);
                            inputConfigControl.SetCurrentSource(currentSource.RouterInput, maxSize);
                        }
                    }
                    else
                        currentSource = null;

                    // This is the layer's live input config, as opposed to the stored config that
                    // the source points to.
                    var currentLayerInput = (LayerID == -1) ? null : smc.GetInputConfigFromLayer(smc.CurrentAccessType, ActiveMixerBus, LayerID);
                    // For a layer with a known config, the live input is compared with the stored
                    // one to decide whether Save is needed. The ID is copied over first so it does
                    // not count as a difference. Example: stored config 5 and a live config that
                    // differs only in ID gives SaveRequired false.
                    if ((InputConfigID != -1) && (configs != null) && (LayerID != -1))
                    {
                        currentInput = currentLayerInput?.Clone();
                        InputConfig origConfig = configs[InputConfigID];

                        // If either side is missing, saving is offered.
                        if (currentLayerInput == null || origConfig == null)
                            SaveRequired = true;
                        else
                        {
                            currentLayerInput.ID = InputConfigID;
                            SaveRequired = !origConfig.Equals(currentLayerInput);
                        }
                    }
                    else if (currentSource != null)
                        currentInput = smc.GetInputConfig(smc.CurrentAccessType, currentSource.InputConfigID);

                    else
                        currentInput = null;

                    // Editors are filled before the sections are arranged, because SetUpPanels
                    // checks which sections are visible and expanded.
                    pushToControls();
                    SetUpPanels();

                    // The test-pattern generator follows the input's stereo mode. With no input
                    // config it keeps its previous setting.
                    if (currentInput != null)
                        testPattern.SetStereoscopicMode(currentInput.GetStereoMode() != default(StereoMode));
                }
                catch (Exception ex)
                {
                    // Failures are traced and the panel keeps whatever it already showed.
                    TraceQueue.Warn(this, $"Exception updating Layer Config Property Panel: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Picks the visible sections for one of three states. With no layer, only the source
        /// section is shown, expanded. With a locked layer, only the lock notice and unlock link
        /// are shown. With an editable layer, the sections depend on the input config and config
        /// mode. The format list is always hidden here, which is how its Cancel and Apply return to
        /// the normal view.
        /// </summary>
        protected void SetupVisiblePanelsOnDataChange()
        {
            LoadFormatsPanel.Visible = false;
            if (LayerID == -1)
            {
                AdvancedPanel.Visible = false;
                BorderShadowPanel.Visible = false;
                KeyFramePanel.Visible = false;
                InputConfigPanel.Visible = false;
                LayerIsLockedPanel.Visible = false;
                TestPatternPanel.Visible = false;
                SourcesPanel.Visible = true;
                SourcesPanel.IsExpanded = true;
            }
            else if (IsLayerLocked)
            {
                AdvancedPanel.Visible = false;
                TestPatternPanel.Visible = false;
                BorderShadowPanel.Visible = false;
                KeyFramePanel.Visible = false;
                InputConfigPanel.Visible = false;
                SourcesPanel.Visible = false;
                LayerIsLockedPanel.Visible = true;
            }
            else
            {
                // The input and advanced sections need a config in the control, a source config
                // ID, and a key frame that is absent or not frozen.
                bool showInputConfig = inputConfigControl.HasInputConfig &&
                    (InputConfigID != -1) && ((currentKeyframe == null) || !currentKeyframe.IsFrozen);

                AdvancedPanel.Visible = showInputConfig;
                // While an input config is being edited directly, or this layer is in config mode,
                // the drawing-related sections are hidden. The input section opens unless the
                // advanced grid is already open.
                if ((showInputConfig && (infoObject is SpyderInputConfigInfo)) || LayerInConfigMode)
                {
                    BorderShadowPanel.Visible = false;
                    KeyFramePanel.Visible = false;
                    TestPatternPanel.Visible = false;

                    if (!AdvancedPanel.IsExpanded)
                        InputConfigPanel.IsExpanded = true;
                }
                else
                {
                    BorderShadowPanel.Visible = true;
                    KeyFramePanel.Visible = true;
                    // Model of the frame that owns the layer. A placeholder Unknown model is used
                    // when there is no key frame.
                    ModelInfo frameModel = GetFrameModelInfoForCurrentLayer();
                    // Bitmap test patterns take priority. Otherwise any hardware generators the
                    // model reports are offered, and with neither the section is hidden.
                    if (frameModel.HasCapability(ModelCapability.BitmapTestPattern))
                    {
                        testPattern.SetBitmapTPG();
                        TestPatternPanel.Visible = true;
                    }
                    else
                    {
                        var hardwareGenerators = frameModel.SupportedHardwareTPG;
                        if (!hardwareGenerators.IsNullOrEmpty())
                        {
                            testPattern.SetHardwareTPG(hardwareGenerators);
                            TestPatternPanel.Visible = true;
                        }
                        else
                            TestPatternPanel.Visible = false;
                    }

                    // The key-frame size limit depends on the frame model and on the layer's index
                    // within it.
                    keyFrameEditor.SetMaximumKeyFrameSize(frameModel.GetLayerMaximumSize(currentKeyframe.LayerIndex));
                }

                InputConfigPanel.Visible = showInputConfig;
                // The source section is shown only when a source was resolved.
                SourcesPanel.Visible = (currentSource != null);
                LayerIsLockedPanel.Visible = false;
            }
        }

        private void SetUpPanels()
        {
            if (currentSource != null)
                SetSourcePanelHeaderImage();
            SetThePanelsToExpandOrCollapse();
        }
        /// <summary>
        /// With no source, the key-frame section is opened and the source section closed. With a
        /// source, the source section is expanded only when no visible section is already open, so
        /// a section the user opened stays open.
        /// </summary>
        private void SetThePanelsToExpandOrCollapse()
        {
            if (AnyPanelsOpen())
            {
                if (currentSource == null)
                {
                    KeyFramePanel.IsExpanded = true;
                    SourcesPanel.IsExpanded = false;
                }
            }
            else
            {
                if (currentSource == null)
                {
                    KeyFramePanel.IsExpanded = true;
                    SourcesPanel.IsExpanded = false;
                }
                else
                    SourcesPanel.IsExpanded = true;
            }
        }
        private void SetSourcePanelHeaderImage()
        {
            // Capture needs a live layer, so the capture button is off when a plain source is
            // selected.
            SetPanelHeaderImage(SourcesPanel, ThumbnailManager.GetThumbnail(currentSource.Thumbnail));
            sourceEditor.CaptureButtonEnabled = LayerID != -1;
        }
        /// <summary>
        /// Only collapsible sections that are both visible and expanded are counted. The lock
        /// notice is a plain panel and is never counted.
        /// </summary>
        private bool AnyPanelsOpen() => ScrollableHostPanel.PanelContainer.Controls.OfType<ZenrolioRadCollapsiblePanel>().Any(x => x.IsExpanded && x.Visible);

        #endregion Private Update Methods

        #region Protected Data Model Support Methods

        /// <summary>
        /// Any data-object change reloads the whole panel through the same path as a selection
        /// change. That path is skipped while Editing is set, so the panel's own writes do not
        /// trigger a reload mid-edit.
        /// </summary>
        protected override void OnDataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            base.OnDataObjectChanged(sender, e);
            OnInfoBaseChanged();
        }

        #endregion Protected Data Model Support Methods

        #region Overriden InfoPanel Methods

        public override void OnHiding()
        {
            if (SaveRequired && (infoObject is LayerSelectionInfo))
            {
                bool changeLayerStill = false;
                var data = drawingData;
                if (data != null)
                {
                    foreach (DrawingKeyFrame item in data.DrawingKeyFrames.Values)
                    {
                        if (item.LayerID == LayerID)
                        {
                            changeLayerStill = item.ElementType == ElementType.Still;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when an input config has been applied to a layer. Only the currently selected
        /// layer reloads its input from the client and refreshes the editors.
        /// </summary>
        public void OnInputConfigApplied(int layerID)
        {
            if (layerID == LayerID)
            {
                currentInput = smc.GetInputConfigFromLayer(smc.CurrentAccessType, ActiveMixerBus, layerID);
                pushToControls();
            }
        }

        public override void Startup(SystemMgrClient smc)
        {
            // Shutdown runs first, so starting again with a new client detaches the old handlers
            // and stops the old test-pattern session before new ones are attached.
            Shutdown();

            base.Startup(smc);
            sourceEditor.Startup(smc);
            inputConfigControl.Startup(smc);
            WireUpWithTestPattern();

            // Border editor properties events
            borderEditor.KeyFrameChanged += this.borderEditor_KeyFrameChanged;
            borderEditor.BorderTextureFileSelectRequested += this.borderEditor_BorderTextureFileSelectRequested;
            borderEditor.BorderShapeFileSelectRequested += this.borderEditor_BorderShapeFileSelectRequested;
        }

        public override void Shutdown()
        {
            // Detaches the border and test-pattern handlers and stops the source editor.
            // Input-config handlers stay attached for the panel's lifetime.
            if (borderEditor != null)
            {
                borderEditor.BorderShapeFileSelectRequested -= this.borderEditor_BorderShapeFileSelectRequested;
                borderEditor.BorderTextureFileSelectRequested -= this.borderEditor_BorderTextureFileSelectRequested;
                borderEditor.KeyFrameChanged -= this.borderEditor_KeyFrameChanged;
            }
            if (testPattern != null)
                WireDownWithTestPattern();
            sourceEditor.Shutdown();
            base.Shutdown();
        }

        #endregion Overriden InfoPanel Methods

        #region Private Data Transfer Methods

        /// <summary>
        /// Hides advanced-grid rows the hardware cannot use. Stereo rows need a stereo pixel space
        /// and a stereoscopic license, Levels needs colour effects, and keyer rows need chroma
        /// keying. Capabilities are read from frame 0 only, and if there is no frame 0 those rows
        /// are hidden. All other rows keep their visibility.
        /// </summary>
        private void PropertyGridOnCreateItemElement(object sender, CreatePropertyGridItemElementEventArgs e)
        {
            smc.DrawingData.Frames.TryGetValue(0, out DrawingFrame frame);
            foreach (PropertyGridItem item in e.Item.GridItems)
            {
                switch (item.Name)
                {
                    case "StereoMode":
                    case "StereoFirstEye":
                    case "StereoInvertEyes":
                    case "AutoResetStereoSignal":
                    case "GenerateStereoSyncWhenMissing":
                    case "StereoElevation":
                        item.Visible = smc.DrawingData.StereoMode != PixelSpaceStereoMode.Off && GlobalSettings.License.StereoScopic;
                        break;
                    case "Levels":
                        item.Visible = frame?.HasCapability(ModelCapability.ColorEffects) ?? false;
                        break;
                    case "KeyerMode":
                    case "KeyColor":
                    case "KeyRedWindow":
                    case "KeyGreenWindow":
                    case "KeyBlueWindow":
                    case "KeyColorGain":
                    case "KeyGain":
                    case "KeyClip":
                        item.Visible = frame?.HasCapability(ModelCapability.ChromaKeying) ?? false;
                        break;
                }
            }
        }

        /// <summary>
        /// Copies the current source and input into the editors while Editing is held, so the
        /// change events raised while filling are ignored by the write-back handlers. Editors the
        /// user is typing in are skipped so their content is not overwritten. It ends by
        /// recomputing section visibility.
        /// </summary>
        private void pushToControls()
        {
            if (smc == null)
                return;

            try
            {
                Editing = true;
                if (!sourceEditor.UserUpdating)
                {
                    sourceEditor.LayerID = LayerID;
                    // The editor receives its own Clone, which sourceEditor_SourceChanged later
                    // compares against currentSource to detect real edits.
                    sourceEditor.Source = currentSource?.Clone();
                    sourceEditor.StereoMode = currentInput?.GetStereoMode() ?? default(StereoMode);
                }
                // The wrapper is given currentInput itself, which
                // propertyGrid_PropertyValueChanged later applies. With no input or no layer the
                // grid is emptied.
                propertyGrid.SelectedObject = (currentInput == null || LayerID == -1) ? null : new LayerPanelPropertyWrapper(currentInput, currentSource);

                if (!inputConfigControl.UserUpdating)
                    inputConfigControl.InputConfig = currentInput;
                SetupVisiblePanelsOnDataChange();
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, $"Exception updating layer panel: {ex.Message}");
            }
            finally
            {
                // Cleared in finally, so a failed push does not leave the panel ignoring all later
                // events.
                Editing = false;
            }
        }

        /// <summary>
        /// Writes the editor's source to the client under its current name, adopts it as
        /// currentSource, and pushes again so every editor agrees. It returns at once while Editing
        /// is set, which blocks re-entry from events raised during a push.
        /// </summary>
        private void setSourceFromControls()
        {
            if (smc == null || Editing)
                return;

            try
            {
                Editing = true;
                if (sourceEditor.Source != null)
                {
                    smc.EditSource(smc.CurrentAccessType, sourceEditor.Source.Name, sourceEditor.Source.Clone());
                    currentSource = sourceEditor.Source;
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, $"Exception setting source from controls: {ex.Message}");
            }
            finally
            {
                Editing = false;
                pushToControls();
            }
        }

        /// <summary>
        /// Applies the config from the input-config editor. If stereo is turned on or off for a
        /// source that has a stored config, the config is added to the list and the source is
        /// reselected onto the layer. Other changes are applied live to the layer, and SaveRequired
        /// is set by comparing with the stored config. Without a layer, the config is only added to
        /// the list.
        /// </summary>
        private void setInputConfigFromControls()
        {
            if (smc == null || Editing)
                return;

            try
            {
                Editing = true;
                sourceEditor.StereoMode = inputConfigControl.StereoMode;

                InputConfig newInput = inputConfigControl.InputConfig;
                // True when stereo goes from Off to any other mode, or from another mode to Off.
                // Example: Off to a stereo mode gives true; a change between two non-Off modes
                // gives false.
                bool assignNewConfig = (currentInput?.StereoMode == InputStereoMode.Off)
                    && (newInput?.StereoMode != InputStereoMode.Off)
                    || (currentInput?.StereoMode != InputStereoMode.Off
                        && newInput?.StereoMode == InputStereoMode.Off);

                currentInput = newInput;
                // Nothing is sent when the editor has no config or the source has no config ID.
                if ((currentInput != null) && (InputConfigID != -1))
                {
                    if (LayerID != -1)
                    {
                        if (assignNewConfig && currentSource != null && currentSource.InputConfigID != -1)
                        {
                            smc.AddInputConfig(smc.CurrentAccessType, currentInput);
                            smc.SelectSources(smc.CurrentAccessType, currentSource.Name, ActiveMixerBus, LayerID);
                        }
                        else
                        {
                            smc.ApplyInputConfig(smc.CurrentAccessType, ActiveMixerBus, LayerID, currentInput);
                            SaveRequired = !currentInput.Equals(smc.GetInputConfig(smc.CurrentAccessType, InputConfigID));
                        }
                    }
                    else
                        smc.AddInputConfig(smc.CurrentAccessType, currentInput);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, $"Exception setting source from controls: {ex.Message}");
            }
            finally
            {
                Editing = false;
                pushToControls();
            }
        }

        private void sourceEditor_SourceChanged(object sender, EventArgs e)
        {
            // Stereo options are copied to the input control on every change, even during a push.
            // The remaining steps run only for user edits that actually change the source.
            inputConfigControl.UpdateStereoModes(sourceEditor.IsStereoActiveEnabled);
            inputConfigControl.StereoMode = sourceEditor.StereoMode;

            if (smc != null && currentSource != null && !Editing)
            {
                try
                {
                    Source newSource = sourceEditor.Source;
                    if (currentSource.Equals(newSource))
                        return;

                    Editing = true;
                    // The old name comes from the selection rather than from the edited source,
                    // because EditSource must find the entry under the name the client already
                    // knows.
                    string beforeEditName = GetSourceName();
                    string afterEditName = newSource.Name;

                    // source name changed
                    if (string.Compare(afterEditName, beforeEditName, true) != 0)
                    {
                        // verify there are no source name collisions
                        SourceSortedList sources = smc.GetSources(smc.CurrentAccessType);
                        // Names are compared without regard to case, so a rename that only changes
                        // the case of this source's own name skips this check.
                        foreach (Source item in sources)
                        {
                            // if name does match
                            if (string.Compare(item.Name, afterEditName, true) == 0)
                            {
                                string message = $"The current source list already contains an entry named {afterEditName}.\r\n\r\nPlease select a different source name.";
                                // notify the user of the name-collision
                                DefaultMessageBox.Show(this, message, "Specified Name Already in Use", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                // set source back to original name
                                currentSource.Name = beforeEditName;
                                // reflect the change in the UI
                                pushToControls();
                                // Focus returns to the name field. The return exits through
                                // finally, so the trailing refresh below is skipped.
                                sourceEditor.SelectSourceName();
                                return;
                            }
                        }
                    }

                    // The client edits the entry under its old name. The selection info is then
                    // renamed so that GetSourceName resolves the new name next time.
                    smc.EditSource(smc.CurrentAccessType, beforeEditName, newSource.Clone());
                    currentSource = newSource;
                    SourceInfo sourceInfo = infoObject as SourceInfo;
                    if (sourceInfo != null)
                        sourceInfo.Name = afterEditName;
                    else
                    {
                        LayerSelectionInfo layerInfo = infoObject as LayerSelectionInfo;
                        if (layerInfo != null)
                            layerInfo.Source = afterEditName;
                    }

                    // A renamed source on a layer with a config is selected onto that layer again
                    // under its new name.
                    if ((LayerID != -1) && (newSource != null))
                    {
                        if (InputConfigID != -1)
                            smc.SelectSources(smc.CurrentAccessType, afterEditName, ActiveMixerBus, LayerID);
                    }
                }
                catch (Exception ex)
                {
                    TraceQueue.Warn(this, $"Exception updating source: {ex.Message}");
                }
                finally
                {
                    Editing = false;
                }

                pushToControls();
            }
        }

        /// <summary>
        /// Only the file name, not the full path, is stored on the border key frame.
        /// </summary>
        private void borderEditor_BorderTextureFileSelectRequested(object sender, EventArgs e)
        {
            BrowseAndAddImage(file =>
            {
                if (file.IsNotNullOrEmpty())
                    borderEditor.KeyFrame.BorderTextureFile = Path.GetFileName(file);
            });
        }

        private void borderEditor_BorderShapeFileSelectRequested(object sender, EventArgs e)
        {
            // Shape files are chosen with their own dialog type and added to the image store
            // before the file name is set.
            string fileName = OpenSaveDialog.OpenFile(ParentForm, FileType.Shape);
            if (fileName.IsNotNullOrEmpty())
            {
                AddFileToImages(fileName, addedFile =>
                {
                    if (addedFile.IsNotNullOrEmpty())
                        borderEditor.KeyFrame.BorderShapeFile = Path.GetFileName(addedFile);
                });
            }
        }

        /// <summary>
        /// While sliders are being dragged the key frame is sent without updating the element. The
        /// change that follows the drag updates it.
        /// </summary>
        private void keyFrameControl_Event(object sender, EventArgs e)
        {
            applyKeyframe(keyFrameEditor.KeyFrame, !keyFrameEditor.EditingSliders);
        }

        private void borderEditor_KeyFrameChanged(object sender, bool updateElement)
        {
            applyKeyframe(borderEditor.KeyFrame, updateElement);
        }

        /// <summary>
        /// Key frames go to the selected layer on the active bus. Nothing is sent when there is no
        /// layer or no key frame.
        /// </summary>
        private void applyKeyframe(KeyFrame newKf, bool updateElement)
        {
            if ((LayerID != -1) && (newKf != null))
                smc.ApplyKeyFrame(smc.CurrentAccessType, ActiveMixerBus, LayerID, newKf, updateElement);
        }

        private void inputConfigControl_HotPlugClicked(object sender, EventArgs e)
        {
            //send command to layer
            if (smc != null)
            {
                // Hot-plug is asserted only on a selected layer on the active bus.
                if (LayerID != -1)
                {
                    smc.AsserInputHotPlug(smc.CurrentAccessType, ActiveMixerBus, LayerID);
                }
            }
        }

        private void inputConfigControl_InputResetClicked(object sender, EventArgs e)
        {
            if ((smc != null) && (LayerID != -1))
            {
                smc.ResetInput(smc.CurrentAccessType, ActiveMixerBus, LayerID);
            }
        }

        /// <summary>
        /// Changes the control raises while the application is still loading are not written back.
        /// </summary>
        private void inputConfigControl_InputConfigChanged(object sender, EventArgs e)
        {
            if (!_isApplicationStillLoading)
                setInputConfigFromControls();
        }
        /// <summary>
        /// The thumbnail name is set on the editor's source, the source is saved, and then the file
        /// is ensured on the server and registered as a still.
        /// </summary>
        private void sourceEditor1_BrowseThumbnailClicked(object sender, EventArgs e)
        {
            if (sourceEditor.Source != null)
            {
                BrowseAndAddImage(file =>
                {
                    if (file.IsNotNullOrEmpty())
                    {
                        var src = sourceEditor.Source;
                        src.Thumbnail = Path.GetFileName(file);
                        sourceEditor.Source = src;
                        setSourceFromControls();
                        smc.EnsureStillAtServer(ref file);
                        smc.AddStillRegister(smc.CurrentAccessType, file);
                    }
                });
            }
        }

        private void OnPropertyInfoClicked(object sender, InfoBase info)
        {
            OnPropertyInfoClicked(info);
        }

        /// <summary>
        /// Makes the format list the only visible section by matching each child's Name.
        /// SetupVisiblePanelsOnDataChange restores the normal set on Cancel or Apply.
        /// </summary>
        private void showFormatTable(SortedList configs, FormatDisplayMode mode)
        {
            formatList.DisplayMode = mode;
            formatList.SetList(configs);

            foreach (var c in ScrollableHostPanel.PanelContainer.Controls)
                ((Control)c).Visible = ((Control)c).Name.Equals("LoadFormatsPanel", StringComparison.InvariantCultureIgnoreCase);
            LoadFormatsPanel.IsExpanded = true;
        }

        private void formatList_Cancel(object sender, EventArgs e)
        {
            SetupVisiblePanelsOnDataChange();
        }

        /// <summary>
        /// Builds a config from the chosen entry. A VESA format converts directly and takes its own
        /// name; a factory video format converts using the layer's current connector; a user config
        /// is used as it is. The Clone is applied to the layer and marked as needing a save. The
        /// normal sections come back even if nothing was chosen.
        /// </summary>
        private void formatList_Apply(object sender, EventArgs e)
        {
            if (smc == null || LayerID == -1)
                return;
            InputConnector connectorType = currentInput?.Connector ?? InputConnector.Unknown;
            InputConfig newConfig = null;
            if (formatList.VesaFormatSelected)
            {
                var vesaFormat = formatList.SelectedVesaFormat;
                if (vesaFormat != null)
                {
                    newConfig = vesaFormat.ToInputConfig();
                    newConfig.Name = vesaFormat.Name;
                }
            }
            else if (formatList.SelectedKey != null && formatList.CurrentList != null)
            {
                int key = (int)formatList.SelectedKey;
                if (formatList.CurrentList.ContainsKey(key))
                {
                    object container = formatList.CurrentList[key];

                    VideoFormat videoFormat = container as VideoFormat;
                    if (videoFormat != null)
                        newConfig = videoFormat.ToInputConfig(connectorType);
                    else
                    {
                        InputConfig config = container as InputConfig;
                        if (config != null)
                            newConfig = config;
                    }
                }
            }
            if (newConfig != null)
            {
                currentInput = newConfig.Clone();
                // Factory formats keep the layer's connector, while user configs keep the
                // connector stored with them.
                if (persistConnectorType)
                    currentInput.Connector = connectorType;
                smc.ApplyInputConfig(smc.CurrentAccessType, ActiveMixerBus, LayerID, currentInput);
                pushToControls();
                SaveRequired = true;
            }

            SetupVisiblePanelsOnDataChange();
        }

        /// <summary>
        /// Stores the layer's live input under the source's config ID and refreshes the config list
        /// in the source editor. It needs a layer and a source that has a config ID.
        /// </summary>
        private void inputConfigControl_SaveClicked(object sender, EventArgs e)
        {
            if (smc == null || LayerID == -1 || sourceEditor.Source.InputConfigID == -1)
                return;

            smc.SaveInputAsConfig(smc.CurrentAccessType, LayerID, InputConfigID);
            sourceEditor.UpdateInputConfigList();
            SaveRequired = false;
        }

        /// <summary>
        /// Reverts the layer to its stored config by applying a Clone of it. If the stored config
        /// cannot be read, it only traces a warning.
        /// </summary>
        private void inputConfigControl_CancelClicked(object sender, EventArgs e)
        {
            if (smc == null || InputConfigID == -1 || LayerID == -1)
                return;

            InputConfig currInputConfig = smc.GetInputConfig(smc.CurrentAccessType, InputConfigID);
            if (currInputConfig == null)
            {
                TraceQueue.Warn(this, "Unable to retrieve origonal config from input.  Cancel operation failed.");
            }
            else
            {
                currentInput = currInputConfig.Clone();
                smc.ApplyInputConfig(smc.CurrentAccessType, ActiveMixerBus, LayerID, currentInput);
                pushToControls();
                SaveRequired = false;
            }
        }

        /// <summary>
        /// Lists the factory formats keyed by ID. SortedList.Add throws if two formats share an ID.
        /// </summary>
        private void inputConfigControl_LoadStandardClicked(object sender, EventArgs e)
        {
            if (smc == null)
                return;

            SortedList configsList = new SortedList();

            VideoFormatSortedList vidConfigs = smc.GetFactoryFormats(smc.CurrentAccessType);
            if (vidConfigs != null)
            {
                foreach (VideoFormat item in vidConfigs)
                    configsList.Add(item.ID, item);
            }

            persistConnectorType = true;
            showFormatTable(configsList, FormatDisplayMode.FactoryFormats);
        }

        /// <summary>
        /// Lists the user's stored input configs keyed by ID. Clearing the flag makes an applied
        /// config keep its own connector.
        /// </summary>
        private void inputConfigControl_LoadUserClicked(object sender, EventArgs e)
        {
            persistConnectorType = false;

            SortedList configsList = new SortedList();

            InputConfigSortedList configs = smc.GetInputConfigs(smc.CurrentAccessType);
            if (configs != null)
            {
                foreach (InputConfig item in configs)
                    configsList.Add(item.ID, item);
            }

            showFormatTable(configsList, FormatDisplayMode.UserFormats);
        }

        /// <summary>
        /// Raised after the grid changes a row. The whole current input is applied to the layer and
        /// a save is offered.
        /// </summary>
        private void propertyGrid_PropertyValueChanged(object s, PropertyGridItemValueChangedEventArgs e)
        {
            if (smc != null && LayerID != -1)
            {
                smc.ApplyInputConfig(smc.CurrentAccessType, ActiveMixerBus, LayerID, currentInput);
                SaveRequired = true;
                pushToControls();
            }
        }

        /// <summary>
        /// Toggles config mode. If already configuring, it exits; otherwise it asks the client to
        /// configure the selected source and shows the client's failure details on error.
        /// </summary>
        private void inputConfigControl_ConfigModeClicked(object sender, EventArgs e)
        {
            if (smc == null)
                return;

            bool isCurrentlyConfiguring = smc.ConfigHelperIsInConfigMode(smc.CurrentAccessType);
            if (isCurrentlyConfiguring)
            {
                smc.ConfigHelperExitConfigSource(smc.CurrentAccessType);
            }
            else
            {
                bool success = smc.ConfigHelperConfigSourceMode(smc.CurrentAccessType, GetSourceName(), out int configLayerID, out int configOutputID, out string details);
                if (!success)
                {
                    string errMsg = "Failed to enter configuration mode.\r\n\r\nDetails:\r\n" + details;
                    SmartMessageBox.Show(this, errMsg, "Unable to configure", RememberQuestion.DontShowAgain, MessageBoxIcon.Warning, MessageBoxButtons.OK, "configModeError");
                }
            }
        }

        /// <summary>
        /// The capture target is a JPEG in the image folder, named from an ASCII form of the source
        /// name.
        /// </summary>
        private void sourceEditor_CaptureThumbnailClicked(object sender, EventArgs e)
        {
            // Get file name
            string tempFile = "Thumb-" + FileSystemHelper.GetAsciiFileName(sourceEditor.Source.Name) + ".jpg";

            // Capture input
            BusyDialog.Show(this, inputCaptureAsync, "Capturing Input...", 8, Path.Combine(smc.ImageFolder, tempFile));
        }

        /// <summary>
        /// Runs as the busy dialog's work. It captures the layer to the file, makes sure the file
        /// exists locally or can be fetched, and then returns to the control's thread through
        /// Invoke to set the thumbnail, save the source and register the still.
        /// </summary>
        private void inputCaptureAsync(object state)
        {
            try
            {
                string fileName = (string)state;
                if (smc.CaptureLayerToThumbnail(smc.CurrentAccessType, ActiveMixerBus, LayerID, fileName))
                {
                    if (smc.CurrentAccessType == AccessType.Gpi)
                    {
                        FileSystemHelper.DeleteFile(fileName);
                    }
                    // Wait for ALL sub systems to recieve data object changed event. (500ms is a guess)
                    Thread.Sleep(500);
                    smc.EnsureStillAtServer(ref fileName);
                    // The thumbnail is applied only while a source is still selected and the file
                    // is present locally or can be fetched from the client.
                    if (currentSource != null && sourceEditor.Source != null &&
                        (File.Exists(fileName) || smc.GetFile(fileName, fileName)))
                    {
                        Invoke(new Action(() =>
                        {
                            var src = sourceEditor.Source;
                            src.Thumbnail = Path.GetFileName(fileName);
                            sourceEditor.Source = src;
                            setSourceFromControls();
                            smc.AddStillRegister(smc.CurrentAccessType, fileName);
                            OnPropertyInfoClicked(infoObject);
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are traced with the exception, and the source keeps its previous
                // thumbnail.
                TraceQueue.Warn(this, ex, $"Exception capturing thumbnail: {ex.Message}");
            }
        }

        private void LnkUnlockLayer_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Unlocking goes through the client. The panel switches back when a later drawing
            // update shows the layer unlocked.
            smc?.SetLayerLock(smc.CurrentAccessType, LayerID, false);
        }

        private void keyFrameEditor_InputConfigLinkClicked(object sender, EventArgs e)
        {
            // Check if we have an input config first
            if (currentInput == null)
            {
                string msg = "Input configuration is unavailable. ";
                // A source whose config ID is -1 is reported as AutoSync. With no source, the
                // message says no source is assigned.
                if ((currentSource != null) && (currentSource.InputConfigID == -1))
                    msg += "Input configuration for current source is set to AutoSync.";
                else
                    msg += "No source is currently assigned to the layer.";

                SmartMessageBox.Show(this, msg, "Unable to Configure Input", RememberQuestion.DontShowAgain,
                    MessageBoxIcon.Warning, MessageBoxButtons.OK, "KeyframeARUnableToShowConfig");
            }
            else
            {
                // Make sure input config is expanded
                if (!InputConfigPanel.IsExpanded)
                    InputConfigPanel.IsExpanded = true;

                // Scroll down to Input Config panel
                ScrollableHostPanel.PanelContainer.VerticalScroll.Value += InputConfigPanel.Top;
            }
        }
        #endregion Private Data Transfer Methods

        #region Private Support Methods

        /// <summary>
        /// Bitmap patterns apply to the selected layer. Otherwise the pattern targets the physical
        /// input that GetCurrentInputId finds, and nothing happens if none is found.
        /// </summary>
        private void testPattern_ClearTestPattern()
        {
            if (smc == null)
                return;

            if (IsEditingLayer && testPattern.IsBitmapTPG)
                smc.ClearTestPatternOnLayer(smc.CurrentAccessType, ActiveMixerBus, LayerID);
            else
            {
                int inputId = GetCurrentInputId();
                if (inputId > -1)
                    smc.ClearTestPatternOnInput(smc.CurrentAccessType, inputId);
            }
        }

        /// <summary>
        /// Load sends the pattern live, with the user's always-save setting and no file name. Save
        /// passes the chosen file name instead.
        /// </summary>
        private void testPattern_LoadTestPattern()
        {
            if (smc == null)
                return;

            if (IsEditingLayer && testPattern.IsBitmapTPG)
                smc.GenerateTestPatternForLayer(smc.CurrentAccessType, testPattern.GetTestPatternData(), ActiveMixerBus, LayerID, true, GlobalSettings.User.AlwaysSaveTestPatternToStillList, null);
            else
            {
                int inputId = GetCurrentInputId();
                if (inputId > -1)
                    smc.GenerateTestPatternForInput(smc.CurrentAccessType, testPattern.GetTestPatternData(), inputId, true, GlobalSettings.User.AlwaysSaveTestPatternToStillList, null);
            }
        }

        private void testPattern_SaveTestPattern(string fileName)
        {
            // Saving needs both a client and a file name.
            if (smc == null || fileName.IsNullOrEmpty())
                return;

            if (IsEditingLayer && testPattern.IsBitmapTPG)
                smc.GenerateTestPatternForLayer(smc.CurrentAccessType, testPattern.GetTestPatternData(), ActiveMixerBus, LayerID, false, true, fileName);
            else
            {
                int inputId = GetCurrentInputId();
                if (inputId > -1)
                    smc.GenerateTestPatternForInput(smc.CurrentAccessType, testPattern.GetTestPatternData(), inputId, false, true, fileName);
            }
        }

        /// <summary>
        /// For a layer, returns the key frame's current input. Otherwise it uses the source's
        /// router: a negative router ID means the router input is already an input ID; an
        /// internal-crosspoint router maps the router input as a position in that control level's
        /// input IDs; any other router gives -1. Example: router input 2 with input IDs 10, 11, 12
        /// gives 12.
        /// </summary>
        private int GetCurrentInputId()
        {
            if (IsEditingLayer)
                return currentKeyframe?.CurrentInputID ?? -1;
            else
            {
                int routerId = -1, routerInput = -1;
                if (infoObject is SourceInfo src)
                {
                    routerId = src.RouterID;
                    routerInput = src.RouterInput;
                }
                else if (currentSource != null)
                {
                    routerId = currentSource.RouterID;
                    routerInput = currentSource.RouterInput;
                }
                else
                    return -1;
                if (routerId < 0)
                    return routerInput;
                else
                {
                    var router = drawingData.Routers[routerId];
                    if (router?.IsX20InternalCrosspoint() ?? false)
                    {
                        var inputIds = drawingData.GetInputIDs(router.ControlLevel);
                        // A position outside the list falls through to -1.
                        if (inputIds.WithinCount(routerInput))
                            return inputIds[routerInput];
                    }
                    return -1;
                }
            }
        }

        /// <summary>
        /// Falls back to a placeholder Unknown model when there is no key frame or the lookup finds
        /// none, so callers always get a model.
        /// </summary>
        private ModelInfo GetFrameModelInfoForCurrentLayer()
        {
            var keyFrame = currentKeyframe;
            return (keyFrame == null ? null : SpyderModel.GetByEnum(keyFrame.FrameConfig.Model)) ??
                   new ModelInfo(SpyderModels.Unknown, "None", 0, 0, 0);
        }

        /// <summary>
        /// Looks for the frame whose input IDs include the current input and returns that frame's
        /// model. The placeholder Unknown model is returned when no input is found or no frame
        /// matches.
        /// </summary>
        private ModelInfo GetFrameModelInfoForCurrentInput()
        {
            var id = GetCurrentInputId();
            if (id > -1)
            {
                foreach (var frame in drawingData.Frames.Values)
                {
                    if (drawingData.GetInputIDs(frame.FrameID).Contains(id))
                        return SpyderModel.GetByEnum(frame.Model);
                }
            }
            return new ModelInfo(SpyderModels.Unknown, "None", 0, 0, 0);
        }
        #endregion Private Support Methods

        #region Private Data
        private CollapsiblePanelControlsContainer ControlsContainer;
        private ZenrolioRadCollapsiblePanel InputConfigPanel;
        private ZenrolioRadCollapsiblePanel KeyFramePanel;
        private ZenrolioRadCollapsiblePanel BorderShadowPanel;
        private ZenrolioRadCollapsiblePanel TestPatternPanel;
        private ToolTip toolTip1;
        private ZenrolioRadCollapsiblePanel SourcesPanel;
        private ZenrolioRadPanel LayerIsLockedPanel;
        private ZenrolioRadLabel label1;
        private ZenrolioLinkLabel lnkUnlockLayer;
        private ZenrolioRadScrollablePanel ScrollableHostPanel;
        private ZenrolioRadCollapsiblePanel LoadFormatsPanel;
        private ZenrolioRadCollapsiblePanel AdvancedPanel;
        private RadPropertyGrid propertyGrid;
        private Janus.Windows.UI.CommandBars.UICommand cmdCancel1;
        private Janus.Windows.UI.CommandBars.UICommand cmdLaodUser1;
        private Janus.Windows.UI.CommandBars.UICommand cmdCancel;
        private Janus.Windows.UI.CommandBars.UICommand cmdLaodUser;
        private InputConfigControl inputConfigControl;
        private KeyFrameEditor keyFrameEditor;
        private SourceEditor sourceEditor;
        private System.Windows.Forms.Integration.ElementHost borderShadowElementHost;
        /// <summary>
        /// Not set by the designer. It is created in the constructor, hosted in
        /// borderShadowElementHost, and its events are wired by Startup and Shutdown.
        /// </summary>
        private BorderShadowEditor borderEditor;
        private TestPatternControl testPattern;
        private FormatList formatList;
        private Telerik.WinControls.Themes.VisualStudio2012DarkTheme visualStudio2012DarkTheme1;
        #endregion
    }
}
