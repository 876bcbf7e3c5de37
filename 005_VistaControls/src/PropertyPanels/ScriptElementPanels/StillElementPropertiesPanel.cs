/*
 * Edits one still-image element of the current view script through stacked collapsible sections:
 * file choice, size and location, entrance and exit effects, and slave layers. pushToControls
 * copies the element found through infoObject into the controls while the Editing flag is set.
 * Change events from the controls call setFromControls, which writes their values back to that
 * element and reports the edit with onScriptEdited. Startup and Shutdown pass on to the nested
 * size and slave-layer controls, and Shutdown drops the cached script so the next read fetches it
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vista.Net;
using FenvoRix;
using Vista.Diagnostics;
using Telerik.WinControls.UI;
using System.IO;
using Vista.Extensions;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels.ScriptElementPanels
{
  public class StillElementPropertiesPanel : PropertyPanelBase
  {
    /// <summary>
    /// Cached view script. Current and setFromControls fetch it lazily from smc, OnScriptChanged
    /// replaces it when the ID or revision differs, and Shutdown clears it.
    /// </summary>
    protected Vista.SystemManager.ScriptFile _script;
    /// <summary>
    /// Revision of the last script accepted in OnScriptChanged; the shown code only writes it.
    /// </summary>
    protected int _lastScriptVersion;
    /// <summary>
    /// Copy of the frame configuration's EnableElementsGlobalSettings, taken in pushToControls and
    /// read by UpdateGlobalSettings.
    /// </summary>
    protected bool _globalSettingsEnabled;

    private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label1;
    private Vista.Controls.PropertyPanels.CommonControls.EffectTransitionOptions optionsEntrance;
    private Vista.Controls.PropertyPanels.CommonControls.EffectTransitionOptions optionsExit;
    private Vista.Controls.PropertyPanels.CommonControls.ElementSizePosition sizePosition;
    private Vista.Controls.PropertyPanels.CommonControls.SlaveLayerConfigControl slaveLayer;
    private Vista.Controls.PropertyPanels.CommonControls.SlaveLayerConfigControl slaveLayerConfigControl1;
    private Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList cbFileName;
    private Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox _overrideGlobalSettings;
    private Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel ScrollableHostPanel;
    private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel SlaveLayersColPanel;
    private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel ExitOptionsColPanel;
    private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel EntranceOptionsColPanel;
    private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel SizeLocationColPanel;
    private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel StillElementColPanel;

    private System.ComponentModel.IContainer components = null;


    public StillElementPropertiesPanel() 
    {
      InitializeComponent();
      InitializePanelStartState(ScrollableHostPanel.PanelContainer);
      // Must come after InitializeComponent, which sets this label to "File:".
      slaveLayer.ContentName = "Image:";
    }

    #region Public and Protected Properties

    /// <summary>
    /// Returns null when there is no client, infoObject is not a ScriptElementBaseInfo, no view
    /// script is found, or the element at the info's Index and ID is not an ElementStill.
    /// </summary>
    public Vista.SystemManager.ElementStill Current
    {
      get
      {
        ScriptElementBaseInfo theInfo = infoObject as ScriptElementBaseInfo;
        if (smc == null || theInfo == null) return null;
        if (_script == null) _script = smc.GetViewScript(smc.CurrentAccessType);
        return _script == null ? null : _script.GetElement(theInfo.Index, theInfo.ID) as Vista.SystemManager.ElementStill;
      }
    }
    
    #endregion

    #region Dispose Overrides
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
    #endregion

    #region Public Methods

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
    #endregion

    #region Protected Methods
    /// <summary>
    /// Flags are tested bitwise, so one event can refresh both lists. The panel then always pushes
    /// to the controls while a client is present.
    /// </summary>
    protected override void OnDataObjectChanged(object sender, DataObjectChangedEventArgs e)
    {
      base.OnDataObjectChanged(sender, e);

      if (smc != null)
      {
        if ((e.ChangeTypes & DataTypes.Stills) > 0)
        {
          System.Collections.SortedList iLogo = smc.GetRegisterList(smc.CurrentAccessType, RegTypes.Still);
          if (iLogo != null)
          {
            List<string> fileList = new List<string>();
            // Register names reduced to bare file names, without duplicates; for example
            // "a\logo.png" and "b\logo.png" give one "logo.png".
            foreach (Register rec in iLogo.Values)
            {
              if (!String.IsNullOrEmpty(rec.Name))
              {
                string fileName = System.IO.Path.GetFileName(rec.Name);
                if (!fileList.Contains(fileName)) fileList.Add(fileName);
              }
            }
            slaveLayer.ContentList = fileList;
          }
        }
        if ((e.ChangeTypes & DataTypes.PixelSpaces) > 0)
        {
          slaveLayer.PixelSpaceList = smc.GetPixelSpaces(smc.CurrentAccessType);
        }
        pushToControls();
      }
    }

    /// <summary>
    /// Editing stays true while the controls are filled, so change events raised by that filling
    /// return early in setFromControls and write nothing back. The finally block clears it even
    /// after an early return or an exception, and exceptions are only logged as warnings.
    /// </summary>
    protected void pushToControls()
    {
      if (Editing) return;
      try
      {
        Editing = true;
        Vista.SystemManager.ElementStill element = Current;
        if (smc == null || element == null)
        {
          ScrollableHostPanel.Enabled = false;
          return;
        }

        cbFileName.Items.Clear();
        // Entry with an empty value. It is kept first so it can serve as the fallback selection.
        RadListDataItem ri = new RadListDataItem("<None>", string.Empty);
        cbFileName.Items.Add(ri);
        System.Collections.SortedList iLogo = smc.GetRegisterList(smc.CurrentAccessType, RegTypes.Still);
        if (iLogo != null)
        {
          foreach (Register rec in iLogo.Values) cbFileName.Items.Add(new RadListDataItem(rec.Name, rec.Name));
        }

        // The list values are register names, and a picked entry is stored in Element.FileName as
        // that whole name, folder part included, so the whole name is matched first. Element.FileName
        // may also hold a full path, so the file-name part is matched next; an unmatched non-empty
        // name is shown as typed text so it is not lost.
        string fileName = System.IO.Path.GetFileName(element.FileName);
        if (cbFileName.Items.Any(x => x.Value.ToString() == element.FileName))
          cbFileName.SelectedItem = cbFileName.Items.First(x => x.Value.ToString() == element.FileName);
        else if (cbFileName.Items.Any((x => x.Value.ToString() == fileName)))
          cbFileName.SelectedItem = cbFileName.Items.FirstOrDefault(x => x.Value.ToString() == fileName);
        else if (!String.IsNullOrEmpty(fileName))
          cbFileName.Text = fileName;
        else cbFileName.SelectedItem = ri;

        ScrollableHostPanel.Enabled = true;

        _globalSettingsEnabled = smc.GetFrameConfiguration(smc.CurrentAccessType).EnableElementsGlobalSettings;

        SetPanelHeaderImage(StillElementColPanel, ThumbnailManager.GetThumbnail(element.FileName, true));
        _overrideGlobalSettings.Checked = element.OverrideGlobalSettings;
        optionsEntrance.Duration = element.MixOnRate;
        optionsEntrance.EffectType = element.OnEffectType;
        optionsExit.Duration = element.MixOffRate;
        optionsExit.EffectType = element.OffEffectType;

        // Hands over the element itself; setFromControls later reads Slaves back from
        // slaveLayer.SelectedElement.
        slaveLayer.SelectedElement = element;

        sizePosition.PixelSpaceID = element.PixelSpaceID;
        sizePosition.StartLayer = element.StartLayer;
        sizePosition.StartCue = element.StartCue;
        sizePosition.CueLength = element.NumCues;
        sizePosition.LayerCount = element.NumLayers;

        // Runs last because it needs both _globalSettingsEnabled and the checkbox state set above.
        UpdateGlobalSettings();
      }
      catch (Exception ex) { TraceQueue.Warn(this, "Exception updating Still Element Properties: " + ex.Message); }
      finally { Editing = false; }
    }
    
    /// <summary>
    /// Position and size are applied first, using the control's cue and layer values but the
    /// element's own layer count. If moveResizeScriptElement refuses the move, pushToControls
    /// restores the controls from the element and no other field is written.
    /// </summary>
    protected void setFromControls()
    {
      if (Editing || smc == null) return;
      if (_script == null) _script = smc.GetViewScript(smc.CurrentAccessType);
      if (_script == null) return;

      Vista.SystemManager.ElementStill element = Current;

      if (!moveResizeScriptElement(_script, element, sizePosition.StartCue, sizePosition.StartLayer, sizePosition.CueLength, element.NumLayers, systemLayerCount))
      {
        pushToControls();
        return;
      }

      // Any selected value that is not a string counts as no file.
      string file = cbFileName.SelectedValue is string ? cbFileName.SelectedValue.ToString() : String.Empty;

      element.OverrideGlobalSettings = _overrideGlobalSettings.Checked;
      element.OnEffectType = optionsEntrance.EffectType;
      element.OffEffectType = optionsExit.EffectType;
      element.MixOnRate = optionsEntrance.Duration;
      element.MixOffRate = optionsExit.Duration;
      element.FileName = file;
      element.PixelSpaceID = sizePosition.PixelSpaceID;
      // The thumbnail is the image folder plus the bare file name; for example "set1\logo.png"
      // with folder F gives F\logo.png. It is empty when no file is chosen.
      element.ThumbNail = String.IsNullOrEmpty(file) ? String.Empty : Path.Combine(smc.ImageFolder, Path.GetFileName((string)cbFileName.SelectedValue));
      element.Slaves = slaveLayer.SelectedElement.Slaves;

      SetPanelHeaderImage(StillElementColPanel, ThumbnailManager.GetThumbnail(element.FileName, true));

      onScriptEdited(_script);
    }

    #endregion

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._overrideGlobalSettings = new Controls.ControlBaseClasses.ZenrolioRadCheckBox();
      this.cbFileName = new Controls.ControlBaseClasses.ZenrolioRadDropDownList();
      this.label1 = new Controls.ControlBaseClasses.ZenrolioRadLabel();
      this.sizePosition = new Controls.PropertyPanels.CommonControls.ElementSizePosition();
      this.optionsEntrance = new Controls.PropertyPanels.CommonControls.EffectTransitionOptions();
      this.optionsExit = new Controls.PropertyPanels.CommonControls.EffectTransitionOptions();
      this.slaveLayer = new Controls.PropertyPanels.CommonControls.SlaveLayerConfigControl();
      this.slaveLayerConfigControl1 = new Controls.PropertyPanels.CommonControls.SlaveLayerConfigControl();
      this.ScrollableHostPanel = new Controls.ControlBaseClasses.ZenrolioRadScrollablePanel();
      this.SlaveLayersColPanel = new Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
      this.ExitOptionsColPanel = new Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
      this.EntranceOptionsColPanel = new Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
      this.SizeLocationColPanel = new Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
      this.StillElementColPanel = new Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
      ((System.ComponentModel.ISupportInitialize)(this._overrideGlobalSettings)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbFileName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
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
      ((System.ComponentModel.ISupportInitialize)(this.StillElementColPanel)).BeginInit();
      this.StillElementColPanel.PanelContainer.SuspendLayout();
      this.StillElementColPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _overrideGlobalSettings
      // 
      this._overrideGlobalSettings.BackColor = System.Drawing.Color.Transparent;
      this._overrideGlobalSettings.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
      this._overrideGlobalSettings.Location = new System.Drawing.Point(40, 42);
      this._overrideGlobalSettings.Name = "_overrideGlobalSettings";
      this._overrideGlobalSettings.Size = new System.Drawing.Size(134, 19);
      this._overrideGlobalSettings.TabIndex = 11;
      this._overrideGlobalSettings.Text = "Override global settings";
      ((Telerik.WinControls.UI.RadToggleButtonElement)(this._overrideGlobalSettings.GetChildAt(0))).Text = "Override global settings";
      ((Telerik.WinControls.UI.RadToggleButtonElement)(this._overrideGlobalSettings.GetChildAt(0))).StretchVertically = false;
      ((Telerik.WinControls.UI.RadToggleButtonElement)(this._overrideGlobalSettings.GetChildAt(0))).MinSize = new System.Drawing.Size(0, 59);
      ((Telerik.WinControls.UI.RadToggleButtonElement)(this._overrideGlobalSettings.GetChildAt(0))).ButtonElement.ToggleButtonIndicatorElement.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
      this._overrideGlobalSettings.ThemeName = "CustomDarkTheme";
      this._overrideGlobalSettings.CheckStateChanged += new System.EventHandler(this._overrideGlobalSettings_CheckedChanged);
      // 
      // cbFileName
      // 
      this.cbFileName.AutoSize = false;
      this.cbFileName.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
      this.cbFileName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
      this.cbFileName.Location = new System.Drawing.Point(40, 9);
      this.cbFileName.MaximumSize = new System.Drawing.Size(1000, 23);
      this.cbFileName.MinimumSize = new System.Drawing.Size(0, 23);
      this.cbFileName.Name = "cbFileName";
      this.cbFileName.RootElement.MaxSize = new System.Drawing.Size(1000, 23);
      this.cbFileName.RootElement.MinSize = new System.Drawing.Size(0, 23);
      this.cbFileName.RootElement.UseDefaultDisabledPaint = false;
      this.cbFileName.Size = new System.Drawing.Size(173, 23);
      this.cbFileName.TabIndex = 1;
      this.cbFileName.ThemeName = "CustomDarkTheme";
      this.cbFileName.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.elementChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = false;
      this.label1.BackColor = System.Drawing.Color.Transparent;
      this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
      this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.label1.Location = new System.Drawing.Point(3, 12);
      this.label1.Name = "label1";
      this.label1.RootElement.UseDefaultDisabledPaint = false;
      this.label1.Size = new System.Drawing.Size(31, 22);
      this.label1.TabIndex = 0;
      this.label1.Text = "File:";
      this.label1.ThemeName = "CustomDarkTheme";
      // 
      // sizePosition
      // 
      this.sizePosition.BackColor = System.Drawing.Color.Transparent;
      this.sizePosition.CueLength = 0;
      this.sizePosition.CueLengthVisible = false;
      this.sizePosition.Dock = System.Windows.Forms.DockStyle.Fill;
      this.sizePosition.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.sizePosition.LayerCount = 1;
      this.sizePosition.Location = new System.Drawing.Point(0, 0);
      this.sizePosition.Name = "sizePosition";
      this.sizePosition.PixelSpaceID = -1;
      this.sizePosition.Size = new System.Drawing.Size(238, 105);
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
      this.optionsEntrance.EffectType = Vista.SystemManager.Net.SlideTransitionType.Cut;
      this.optionsEntrance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.optionsEntrance.Location = new System.Drawing.Point(3, 10);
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
      this.optionsExit.EffectType = Vista.SystemManager.Net.SlideTransitionType.Cut;
      this.optionsExit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.optionsExit.Location = new System.Drawing.Point(3, 9);
      this.optionsExit.Name = "optionsExit";
      this.optionsExit.ShowEffectList = false;
      this.optionsExit.Size = new System.Drawing.Size(178, 30);
      this.optionsExit.TabIndex = 0;
      this.optionsExit.TransitionOptionChanged += new System.EventHandler(this.elementChanged);
      // 
      // slaveLayer
      // 
      this.slaveLayer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
      this.slaveLayer.ContentName = "File:";
      this.slaveLayer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.slaveLayer.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.slaveLayer.Location = new System.Drawing.Point(0, 0);
      this.slaveLayer.Name = "slaveLayer";
      this.slaveLayer.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
      this.slaveLayer.Size = new System.Drawing.Size(238, 457);
      this.slaveLayer.TabIndex = 0;
      this.slaveLayer.ElementChanged += new System.EventHandler(this.elementChanged);
      // 
      // slaveLayerConfigControl1
      // 
      this.slaveLayerConfigControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
      this.slaveLayerConfigControl1.ContentName = "Source:";
      this.slaveLayerConfigControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.slaveLayerConfigControl1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.slaveLayerConfigControl1.Location = new System.Drawing.Point(0, 0);
      this.slaveLayerConfigControl1.Name = "slaveLayerConfigControl1";
      this.slaveLayerConfigControl1.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
      this.slaveLayerConfigControl1.Size = new System.Drawing.Size(174, 290);
      this.slaveLayerConfigControl1.TabIndex = 0;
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
      this.ScrollableHostPanel.PanelContainer.Controls.Add(this.SlaveLayersColPanel);
      this.ScrollableHostPanel.PanelContainer.Controls.Add(this.ExitOptionsColPanel);
      this.ScrollableHostPanel.PanelContainer.Controls.Add(this.EntranceOptionsColPanel);
      this.ScrollableHostPanel.PanelContainer.Controls.Add(this.SizeLocationColPanel);
      this.ScrollableHostPanel.PanelContainer.Controls.Add(this.StillElementColPanel);
      this.ScrollableHostPanel.PanelContainer.Size = new System.Drawing.Size(238, 876);
      this.ScrollableHostPanel.Size = new System.Drawing.Size(240, 878);
      this.ScrollableHostPanel.TabIndex = 1;
      this.ScrollableHostPanel.Text = "zenrolioRadScrollablePanel1";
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
      this.SlaveLayersColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
      this.SlaveLayersColPanel.Location = new System.Drawing.Point(0, 375);
      this.SlaveLayersColPanel.MinimumSize = new System.Drawing.Size(0, 18);
      this.SlaveLayersColPanel.Name = "SlaveLayersColPanel";
      this.SlaveLayersColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 350, 467);
      this.SlaveLayersColPanel.PanelContainer.Controls.Add(this.slaveLayer);
      this.SlaveLayersColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
      this.SlaveLayersColPanel.PanelContainer.Size = new System.Drawing.Size(238, 457);
      this.SlaveLayersColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
      this.SlaveLayersColPanel.ShowHeaderLine = false;
      this.SlaveLayersColPanel.Size = new System.Drawing.Size(238, 486);
      this.SlaveLayersColPanel.TabIndex = 4;
      this.SlaveLayersColPanel.Text = "Slave Layers";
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
      this.ExitOptionsColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
      this.ExitOptionsColPanel.Location = new System.Drawing.Point(0, 301);
      this.ExitOptionsColPanel.MinimumSize = new System.Drawing.Size(0, 18);
      this.ExitOptionsColPanel.Name = "ExitOptionsColPanel";
      this.ExitOptionsColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 350, 91);
      this.ExitOptionsColPanel.PanelContainer.Controls.Add(this.optionsExit);
      this.ExitOptionsColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
      this.ExitOptionsColPanel.PanelContainer.Size = new System.Drawing.Size(238, 46);
      this.ExitOptionsColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
      this.ExitOptionsColPanel.ShowHeaderLine = false;
      this.ExitOptionsColPanel.Size = new System.Drawing.Size(238, 74);
      this.ExitOptionsColPanel.TabIndex = 3;
      this.ExitOptionsColPanel.Text = "Exit Options";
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
      this.EntranceOptionsColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
      this.EntranceOptionsColPanel.Location = new System.Drawing.Point(0, 225);
      this.EntranceOptionsColPanel.MinimumSize = new System.Drawing.Size(0, 18);
      this.EntranceOptionsColPanel.Name = "EntranceOptionsColPanel";
      this.EntranceOptionsColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 350, 91);
      this.EntranceOptionsColPanel.PanelContainer.Controls.Add(this.optionsEntrance);
      this.EntranceOptionsColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
      this.EntranceOptionsColPanel.PanelContainer.Size = new System.Drawing.Size(238, 47);
      this.EntranceOptionsColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
      this.EntranceOptionsColPanel.ShowHeaderLine = false;
      this.EntranceOptionsColPanel.Size = new System.Drawing.Size(238, 76);
      this.EntranceOptionsColPanel.TabIndex = 2;
      this.EntranceOptionsColPanel.Text = "Entrance Options";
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
      this.SizeLocationColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
      this.SizeLocationColPanel.Location = new System.Drawing.Point(0, 91);
      this.SizeLocationColPanel.MinimumSize = new System.Drawing.Size(0, 18);
      this.SizeLocationColPanel.Name = "SizeLocationColPanel";
      this.SizeLocationColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 350, 134);
      this.SizeLocationColPanel.PanelContainer.Controls.Add(this.sizePosition);
      this.SizeLocationColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
      this.SizeLocationColPanel.PanelContainer.Size = new System.Drawing.Size(238, 105);
      this.SizeLocationColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
      this.SizeLocationColPanel.ShowHeaderLine = false;
      this.SizeLocationColPanel.Size = new System.Drawing.Size(238, 134);
      this.SizeLocationColPanel.TabIndex = 1;
      this.SizeLocationColPanel.Text = "Size / Location";
      this.SizeLocationColPanel.ThemeName = "CustomDarkTheme";
      // 
      // StillElementColPanel
      // 
      this.StillElementColPanel.AnimationFrames = 0;
      this.StillElementColPanel.AnimationInterval = 0;
      this.StillElementColPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.StillElementColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
      this.StillElementColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.StillElementColPanel.HeaderText = "Still Element";
      this.StillElementColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Center;
      this.StillElementColPanel.Location = new System.Drawing.Point(0, 0);
      this.StillElementColPanel.MinimumSize = new System.Drawing.Size(0, 18);
      this.StillElementColPanel.Name = "StillElementColPanel";
      this.StillElementColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 350, 91);
      this.StillElementColPanel.PanelContainer.Controls.Add(this._overrideGlobalSettings);
      this.StillElementColPanel.PanelContainer.Controls.Add(this.label1);
      this.StillElementColPanel.PanelContainer.Controls.Add(this.cbFileName);
      this.StillElementColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
      this.StillElementColPanel.PanelContainer.Size = new System.Drawing.Size(238, 62);
      this.StillElementColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
      this.StillElementColPanel.ShowHeaderLine = false;
      this.StillElementColPanel.Size = new System.Drawing.Size(238, 91);
      this.StillElementColPanel.TabIndex = 0;
      this.StillElementColPanel.Text = "Still Element";
      this.StillElementColPanel.ThemeName = "CustomDarkTheme";
      // 
      // StillElementPropertiesPanel
      // 
      this.Controls.Add(this.ScrollableHostPanel);
      this.Name = "StillElementPropertiesPanel";
      this.Size = new System.Drawing.Size(240, 878);
      ((System.ComponentModel.ISupportInitialize)(this._overrideGlobalSettings)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbFileName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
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
      this.StillElementColPanel.PanelContainer.ResumeLayout(false);
      this.StillElementColPanel.PanelContainer.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.StillElementColPanel)).EndInit();
      this.StillElementColPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    private void elementChanged(object sender, EventArgs e)
    {
      setFromControls();
    }

    /// <summary>
    /// Same work as the EventHandler overload, with the drop-down's selection-change argument type.
    /// </summary>
    private void elementChanged(object sender, SelectedIndexChangedEventArgs e)
    {
      setFromControls();
    }

    protected override void OnScriptChanged(object sender, Vista.SystemManager.ScriptFile script)
    {
      base.OnScriptChanged(sender, script);

      // A script with the same ID and revision as the cached one is ignored, so resending it does
      // not refill the controls.
      if (script != null && (_script == null || !_script.HasTheSameIDAndRevision(script)))
      {
        _lastScriptVersion = script.Revision;
        _script = script;
        pushToControls();
      }

    }

    /// <summary>
    /// Treats a new info object as a change of every data type, so the lists and controls are
    /// rebuilt for the new element.
    /// </summary>
    protected override void OnInfoBaseChanged()
    {
      base.OnInfoBaseChanged();

      OnDataObjectChanged(this, DataObjectChangedEventArgs.All);
    }

    private void sizePosChanged(object sender, EventArgs e)
    {
      elementChanged(sender, e);
      // Runs after the element is written, so rerunning the view script at the current view cue
      // uses the new position.
      if (smc != null) smc.RunViewScript(smc.CurrentAccessType, smc.ViewCue, true);
    }

    private void _overrideGlobalSettings_CheckedChanged(object sender, EventArgs e)
    {
      // Enables or disables the duration fields before setFromControls reads them.
      UpdateGlobalSettings();
      setFromControls();
    }

    protected void UpdateGlobalSettings()
    {
      // Durations are editable unless global settings are on and not overridden. Global on with
      // override unchecked gives false; with override checked it gives true; global off gives true
      // either way.
      bool enabled = !_globalSettingsEnabled || _overrideGlobalSettings.Checked;
      optionsEntrance.DurationEnabled = enabled;
      optionsExit.DurationEnabled = enabled;
    }
  }
}
