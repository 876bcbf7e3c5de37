/*
 * Edits one input array element of the current view script through a scrolling set of collapsible
 * sections. pushToControls copies the element into the controls, and setFromControls moves or
 * resizes the element from the controls, writes the other fields back, calls onScriptEdited and
 * then reloads the controls. Both methods run on the UI thread and share the Editing flag, so
 * control events raised while the panel fills itself do not write back into the element. The
 * script is cached in _script and reset by Shutdown and OnScriptChanged. A repair button shrinks
 * or moves an element that reaches past the frame's layer count.
 */
using System;
using System.Windows.Forms;
using Vista.Extensions;
using Vista.Diagnostics;
using Vista.Extensions;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;
using Common = FenvoRix;

namespace Vista.Controls.PropertyPanels.ScriptElementPanels
{
	public class InputArrayElementPanel : PropertyPanelBase
	{
		/// <summary>
		/// Revision of the last script taken in by OnScriptChanged.
		/// </summary>
		protected int _lastScriptVersion;
		/// <summary>
		/// Cached view script. Current and setFromControls fetch it when it is null,
		/// OnScriptChanged replaces it, and Shutdown clears it.
		/// </summary>
		protected ScriptFile _script;
		/// <summary>
		/// Frame-level flag copied in pushToControls and read by UpdateGlobalSettings.
		/// </summary>
		protected bool _globalSettingsEnabled;

		private CommonControls.EffectTransitionOptions optionsEntrance;
		private CommonControls.EffectTransitionOptions optionsExit;
		private CommonControls.ElementSizePosition sizePosition;
		private ControlBaseClasses.ZenrolioRadTextBox txtName;
		private ControlBaseClasses.ZenrolioRadLabel lblName;
		private ControlBaseClasses.ZenrolioRadLabel label1;
		private ControlBaseClasses.ZenrolioRadButton btnBrowse;
		private ControlBaseClasses.ZenrolioRadTextBox txtThumbnail;
		private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udLayerCount;
		private ControlBaseClasses.ZenrolioRadLabel label2;
		private CommonControls.SlaveLayerConfigControl slaveLayer;
		private ControlBaseClasses.ZenrolioRadPageView uiTabDimensions;
		private ControlBaseClasses.ZenrolioRadPageViewPage tabNormal;
		private ControlBaseClasses.ZenrolioRadPageViewPage tabInvalid;
		private ControlBaseClasses.ZenrolioRadPanel panel1;
		private ControlBaseClasses.ZenrolioRadButton btnResetDimensions;
		private ControlBaseClasses.ZenrolioRadCheckBox _overrideGlobalSettings;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel InputArrayColPanel;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel SizeLocationColPanel;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel EntranceOptionsColPanel;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel ExitOptionsColPanel;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel SlaveLayersColPanel;
		private ControlBaseClasses.ZenrolioRadScrollablePanel ScrollableHostPanel;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructs the Input Array Element panel.
		/// </summary>
		public InputArrayElementPanel()
		{
			InitializeComponent();
			// Runs after InitializeComponent, because ScrollableHostPanel and its container only
			// exist once that has run.
			InitializePanelStartState(ScrollableHostPanel.PanelContainer);
		}

		/// <summary>
		/// Provides direct access to the element being configured.
		/// </summary>
		public ElementInputArray Current
		{
			get
			{
				// Returns null when there is no client link or the selection is not a
				// ScriptElementBaseInfo. The element is looked up by Index and ID, which
				// btnResetDimensions_Click sets to the start cue and start layer.
				ScriptElementBaseInfo selectedInfo = infoObject as ScriptElementBaseInfo;
				if (smc == null || selectedInfo == null)
					return null;

				if (_script == null)
					_script = smc.GetViewScript(smc.CurrentAccessType);

				return _script?.GetElement(selectedInfo.Index, selectedInfo.ID) as ElementInputArray;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
		/// Establishes our client link to the System Manager Server.
		/// </summary>
		/// <param name="smc">Our system manager client link.</param>
		public override void Startup(SystemMgrClient smc)
		{
			base.Startup(smc);
			// The child controls get the same client so they can query the server themselves.
			sizePosition.Startup(smc);
			slaveLayer.Startup(smc);
		}

		/// <summary>
		/// Terminates our client link to the System Manager Server.
		/// </summary>
		public override void Shutdown()
		{
			base.Shutdown();
			// Dropping the cache makes the next Current or setFromControls fetch the script again.
			_script = null;
			sizePosition.Shutdown();
			slaveLayer.Shutdown();
		}

		/// <summary>
		/// Respond to CommonObject data being changed.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">Event arguments.</param>
		protected override void OnDataObjectChanged(object sender, Vista.SystemManager.DataObjectChangedEventArgs e)
		{
			base.OnDataObjectChanged(sender, e);
			pushToControls();
		}

		protected void pushToControls()
		{
			// Before the control handle exists, Created is false and the method runs on the
			// calling thread.
			if (InvokeRequired && Created)
			{
				Invoke(new MethodInvoker(pushToControls));
				return;
			}
			// Setting control values below raises ValueChanged and Leave handlers that call
			// setFromControls; with Editing set, those calls return immediately.
			if (Editing) return;

			try
			{
				Editing = true;
				var element = Current;
				if (smc == null || element == null)
				{
					return;
				}

				int layerCount = smc.GetLayerCount(smc.CurrentAccessType);

				// With StartLayer 3, NumLayers 4 and layerCount 6, 3 + 4 = 7 > 6, so the Invalid
				// page with the repair button is shown.
				if (element.StartLayer + element.NumLayers > layerCount)
					uiTabDimensions.SelectedPage = tabInvalid;
				else uiTabDimensions.SelectedPage = tabNormal;

				_globalSettingsEnabled = smc.GetFrameConfiguration(smc.CurrentAccessType).EnableElementsGlobalSettings;

				txtName.Text = element.Name;
				// Only the file name is shown; setFromControls rebuilds the full path under
				// smc.ImageFolder.
				txtThumbnail.Text = System.IO.Path.GetFileName(element.ThumbNail);
				SetPanelHeaderImage(InputArrayColPanel, ThumbnailManager.GetThumbnail(element.ThumbNail, true));

				_overrideGlobalSettings.Checked = element.OverrideGlobalSettings;
				optionsEntrance.Duration = element.MixOnRate;
				optionsEntrance.EffectType = element.OnEffectType;
				optionsExit.Duration = element.MixOffRate;
				optionsExit.EffectType = element.OffEffectType;


				slaveLayer.SelectedElement = element;

				// The maximum is the number of layers from the start layer up. With layerCount 10
				// and StartLayer 3, the maximum is 7.
				udLayerCount.Maximum = layerCount - element.StartLayer;
				udLayerCount.Value = element.NumLayers;

				sizePosition.PixelSpaceID = element.PixelSpaceID;
				sizePosition.StartLayer = element.StartLayer;
				sizePosition.StartCue = element.StartCue;
				sizePosition.CueLength = element.NumCues;
				sizePosition.LayerCount = element.NumLayers;

				// Runs last because it reads both _globalSettingsEnabled and the checkbox, which
				// are set above.
				UpdateGlobalSettings();
			}
			catch (Exception e)
			{
				// Failures are only logged; finally clears Editing so later updates are not
				// blocked.
				TraceQueue.Warn(this, "Failed to update Source Element properties: " + e.Message);
			}
			finally
			{
				Editing = false;
			}
		}

		protected void setFromControls()
		{
			if (InvokeRequired && Created)
			{
				Invoke(new MethodInvoker(setFromControls));
				return;
			}
			// A pending fill, or no client link, means there is nothing to write.
			if (Editing || smc == null)
				return;

			try
			{
				Editing = true;
				if (_script == null)
					_script = smc.GetViewScript(smc.CurrentAccessType);

				if (_script == null)
					return;

				var element = Current;
				// If the move or resize is refused, the control edits are dropped by reloading
				// from the element. Editing is cleared first so the Editing guard in
				// pushToControls does not stop the reload.
				if (!moveResizeScriptElement(_script, element,
                    sizePosition.StartCue, sizePosition.StartLayer,
					sizePosition.CueLength, (int) udLayerCount.Value, systemLayerCount))
				{
					Editing = false;
					pushToControls();
					return;
				}

				// copy the first content to all content cells
				var numLayers = (ushort)udLayerCount.Value;
				// Only indexes missing from Sources and KeyFrames are filled. Existing cells keep
				// their values, and entries past the new layer count are not removed. Key frames
				// are built with new KeyFrame(kf), while the content cell is added as the same
				// reference as cell 0.
				var content = element.Sources[0];
				var kf = element.KeyFrames[0];
				// With numLayers 4 and Sources holding keys 0 and 1, keys 2 and 3 are added.
				for (int i = 0; i < numLayers; i++)
				{
					if (!element.Sources.ContainsKey(i))
						element.Sources.Add(i, content);

					if (!element.KeyFrames.ContainsKey(i))
						element.KeyFrames.Add(i, new Common.KeyFrame(kf));
				}

				element.OverrideGlobalSettings = _overrideGlobalSettings.Checked;
				element.OnEffectType = optionsEntrance.EffectType;
				element.OffEffectType = optionsExit.EffectType;
				element.MixOnRate = optionsEntrance.Duration;
				element.MixOffRate = optionsExit.Duration;

				element.Name = txtName.Text;
				element.PixelSpaceID = sizePosition.PixelSpaceID;
				// An empty box gives an empty path. Otherwise any directory part typed by the user
				// is stripped and the name is rooted in smc.ImageFolder.
				element.ThumbNail = txtThumbnail.Text.Length == 0 
					? string.Empty 
					: System.IO.Path.Combine(smc.ImageFolder, System.IO.Path.GetFileName(txtThumbnail.Text));
				// The spinner's designer maximum of 65535 keeps this cast to ushort in range.
				element.NumLayers = numLayers;
				// slaveLayer was given this element in pushToControls, so its Slaves come back
				// from that control.
				element.Slaves = slaveLayer.SelectedElement.Slaves;

				SetPanelHeaderImage(InputArrayColPanel, ThumbnailManager.GetThumbnail(element.ThumbNail, true));
				// After this publishes the edit, finally reloads the controls so they show the
				// values as stored.
				onScriptEdited(_script);
			}
			catch (Exception e)
			{
				TraceQueue.Warn(this, "Exception setting from controls: " + e.Message);
			}
			finally
			{
				Editing = false;
				pushToControls();
			}
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Telerik.WinControls.Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._overrideGlobalSettings = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.txtName = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
			this.lblName = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.btnBrowse = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
			this.txtThumbnail = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
			this.uiTabDimensions = new Vista.Controls.ControlBaseClasses.ZenrolioRadPageView();
			this.tabNormal = new Vista.Controls.ControlBaseClasses.ZenrolioRadPageViewPage();
			this.sizePosition = new Vista.Controls.PropertyPanels.CommonControls.ElementSizePosition();
			this.panel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
			this.udLayerCount = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
			this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.tabInvalid = new Vista.Controls.ControlBaseClasses.ZenrolioRadPageViewPage();
			this.btnResetDimensions = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
			this.optionsEntrance = new Vista.Controls.PropertyPanels.CommonControls.EffectTransitionOptions();
			this.optionsExit = new Vista.Controls.PropertyPanels.CommonControls.EffectTransitionOptions();
			this.slaveLayer = new Vista.Controls.PropertyPanels.CommonControls.SlaveLayerConfigControl();
			this.InputArrayColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.SizeLocationColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.EntranceOptionsColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.ExitOptionsColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.SlaveLayersColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.ScrollableHostPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel();
			((System.ComponentModel.ISupportInitialize)(this._overrideGlobalSettings)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtThumbnail)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uiTabDimensions)).BeginInit();
			this.uiTabDimensions.SuspendLayout();
			this.tabNormal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udLayerCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
			this.tabInvalid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnResetDimensions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.InputArrayColPanel)).BeginInit();
			this.InputArrayColPanel.PanelContainer.SuspendLayout();
			this.InputArrayColPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SizeLocationColPanel)).BeginInit();
			this.SizeLocationColPanel.PanelContainer.SuspendLayout();
			this.SizeLocationColPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.EntranceOptionsColPanel)).BeginInit();
			this.EntranceOptionsColPanel.PanelContainer.SuspendLayout();
			this.EntranceOptionsColPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ExitOptionsColPanel)).BeginInit();
			this.ExitOptionsColPanel.PanelContainer.SuspendLayout();
			this.ExitOptionsColPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SlaveLayersColPanel)).BeginInit();
			this.SlaveLayersColPanel.PanelContainer.SuspendLayout();
			this.SlaveLayersColPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).BeginInit();
			this.ScrollableHostPanel.PanelContainer.SuspendLayout();
			this.ScrollableHostPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _overrideGlobalSettings
			// 
			this._overrideGlobalSettings.BackColor = System.Drawing.Color.Transparent;
			this._overrideGlobalSettings.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this._overrideGlobalSettings.Location = new System.Drawing.Point(13, 92);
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
			this.txtName.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			this.txtName.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.txtName.Location = new System.Drawing.Point(61, 9);
			this.txtName.Name = "txtName";
			this.txtName.RootElement.UseDefaultDisabledPaint = false;
			this.txtName.Size = new System.Drawing.Size(172, 23);
			this.txtName.TabIndex = 6;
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
			this.lblName.Location = new System.Drawing.Point(13, 11);
			this.lblName.Name = "lblName";
			this.lblName.RootElement.UseDefaultDisabledPaint = false;
			this.lblName.Size = new System.Drawing.Size(43, 22);
			this.lblName.TabIndex = 5;
			this.lblName.Text = "Name:";
			this.lblName.ThemeName = "CustomDarkTheme";
			// 
			// label1
			// 
			this.label1.AutoSize = false;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label1.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.label1.Location = new System.Drawing.Point(13, 39);
			this.label1.Name = "label1";
			this.label1.RootElement.UseDefaultDisabledPaint = false;
			this.label1.Size = new System.Drawing.Size(64, 22);
			this.label1.TabIndex = 4;
			this.label1.Text = "FileName:";
			this.label1.ThemeName = "CustomDarkTheme";
			// 
			// btnBrowse
			// 
			this.btnBrowse.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.btnBrowse.Location = new System.Drawing.Point(164, 65);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.RootElement.UseDefaultDisabledPaint = false;
			this.btnBrowse.Size = new System.Drawing.Size(67, 23);
			this.btnBrowse.TabIndex = 8;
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
			this.txtThumbnail.Location = new System.Drawing.Point(77, 37);
			this.txtThumbnail.Name = "txtThumbnail";
			this.txtThumbnail.RootElement.UseDefaultDisabledPaint = false;
			this.txtThumbnail.Size = new System.Drawing.Size(156, 23);
			this.txtThumbnail.TabIndex = 7;
			this.txtThumbnail.ThemeName = "CustomDarkTheme";
			this.txtThumbnail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtThumbnail_KeyDown);
			this.txtThumbnail.Leave += new System.EventHandler(this.elementChanged);
			// 
			// uiTabDimensions
			// 
			this.uiTabDimensions.Controls.Add(this.tabNormal);
			this.uiTabDimensions.Controls.Add(this.tabInvalid);
			this.uiTabDimensions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uiTabDimensions.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.uiTabDimensions.Location = new System.Drawing.Point(0, 0);
			this.uiTabDimensions.Name = "uiTabDimensions";
			this.uiTabDimensions.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.uiTabDimensions.SelectedPage = this.tabNormal;
			this.uiTabDimensions.Size = new System.Drawing.Size(221, 206);
			this.uiTabDimensions.TabIndex = 3;
			this.uiTabDimensions.ThemeName = "CustomDarkTheme";
			((Telerik.WinControls.UI.RadPageViewStripElement)(this.uiTabDimensions.GetChildAt(0))).StripButtons = ((Telerik.WinControls.UI.StripViewButtons)(-1));
			((Telerik.WinControls.UI.RadPageViewStripElement)(this.uiTabDimensions.GetChildAt(0))).ShowItemCloseButton = false;
			((Telerik.WinControls.UI.RadPageViewStripElement)(this.uiTabDimensions.GetChildAt(0))).Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			// 
			// tabNormal
			// 
			this.tabNormal.Controls.Add(this.sizePosition);
			this.tabNormal.Controls.Add(this.panel1);
			this.tabNormal.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.tabNormal.ItemSize = new System.Drawing.SizeF(47F, 25F);
			this.tabNormal.Location = new System.Drawing.Point(5, 39);
			this.tabNormal.Name = "tabNormal";
			this.tabNormal.Size = new System.Drawing.Size(211, 162);
			this.tabNormal.TabStop = true;
			this.tabNormal.Text = "Normal";
			// 
			// sizePosition
			// 
			this.sizePosition.BackColor = System.Drawing.Color.Transparent;
			this.sizePosition.CueLength = 0;
			this.sizePosition.CueLengthVisible = true;
			this.sizePosition.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sizePosition.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.sizePosition.LayerCount = 1;
			this.sizePosition.Location = new System.Drawing.Point(0, 34);
			this.sizePosition.Name = "sizePosition";
			this.sizePosition.PixelSpaceID = -1;
			this.sizePosition.Size = new System.Drawing.Size(211, 128);
			this.sizePosition.StartCue = 0;
			this.sizePosition.StartLayer = 2;
			this.sizePosition.TabIndex = 2;
			this.sizePosition.SizePositionChanged += new System.EventHandler(this.sizePosChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.udLayerCount);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.RootElement.UseDefaultDisabledPaint = false;
			this.panel1.Size = new System.Drawing.Size(211, 34);
			this.panel1.TabIndex = 3;
			this.panel1.ThemeName = "CustomDarkTheme";
			// 
			// udLayerCount
			// 
			this.udLayerCount.AutoSize = false;
			this.udLayerCount.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			this.udLayerCount.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.udLayerCount.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.udLayerCount.Location = new System.Drawing.Point(75, 10);
			this.udLayerCount.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.udLayerCount.MaximumSize = new System.Drawing.Size(1000, 24);
			this.udLayerCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udLayerCount.MinimumSize = new System.Drawing.Size(0, 24);
			this.udLayerCount.Name = "udLayerCount";
			this.udLayerCount.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udLayerCount.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
			this.udLayerCount.RootElement.MinSize = new System.Drawing.Size(0, 24);
			this.udLayerCount.RootElement.UseDefaultDisabledPaint = false;
			this.udLayerCount.Size = new System.Drawing.Size(128, 24);
			this.udLayerCount.TabIndex = 1;
			this.udLayerCount.TabStop = false;
			this.udLayerCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.udLayerCount.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
			this.udLayerCount.ThemeName = "CustomDarkTheme";
			this.udLayerCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udLayerCount.ValueChanged += new System.EventHandler(this.elementChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = false;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label2.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.label2.Location = new System.Drawing.Point(2, 13);
			this.label2.Name = "label2";
			this.label2.RootElement.UseDefaultDisabledPaint = false;
			this.label2.Size = new System.Drawing.Size(48, 22);
			this.label2.TabIndex = 2;
			this.label2.Text = "Layers:";
			this.label2.ThemeName = "CustomDarkTheme";
			// 
			// tabInvalid
			// 
			this.tabInvalid.Controls.Add(this.btnResetDimensions);
			this.tabInvalid.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.tabInvalid.ItemSize = new System.Drawing.SizeF(43F, 25F);
			this.tabInvalid.Location = new System.Drawing.Point(5, 31);
			this.tabInvalid.Name = "tabInvalid";
			this.tabInvalid.Size = new System.Drawing.Size(211, 126);
			this.tabInvalid.TabStop = true;
			this.tabInvalid.Text = "Invalid";
			// 
			// btnResetDimensions
			// 
			this.btnResetDimensions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.btnResetDimensions.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.btnResetDimensions.Location = new System.Drawing.Point(2, 3);
			this.btnResetDimensions.Name = "btnResetDimensions";
			this.btnResetDimensions.RootElement.UseDefaultDisabledPaint = false;
			this.btnResetDimensions.Size = new System.Drawing.Size(225, 120);
			this.btnResetDimensions.TabIndex = 0;
			this.btnResetDimensions.Text = "Element dimensions are invalid.  Click here to repair element.";
			this.btnResetDimensions.TextWrap = true;
			this.btnResetDimensions.ThemeName = "CustomDarkTheme";
			this.btnResetDimensions.Click += new System.EventHandler(this.btnResetDimensions_Click);
			// 
			// optionsEntrance
			// 
			this.optionsEntrance.BackColor = System.Drawing.Color.Transparent;
			this.optionsEntrance.Duration = 2;
			this.optionsEntrance.DurationEnabled = true;
			this.optionsEntrance.EffectType = Vista.SystemManager.Net.SlideTransitionType.Cut;
			this.optionsEntrance.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.optionsEntrance.Location = new System.Drawing.Point(7, 11);
			this.optionsEntrance.Name = "optionsEntrance";
			this.optionsEntrance.ShowEffectList = false;
			this.optionsEntrance.Size = new System.Drawing.Size(185, 31);
			this.optionsEntrance.TabIndex = 0;
			this.optionsEntrance.TransitionOptionChanged += new System.EventHandler(this.elementChanged);
			// 
			// optionsExit
			// 
			this.optionsExit.BackColor = System.Drawing.Color.Transparent;
			this.optionsExit.Duration = 2;
			this.optionsExit.DurationEnabled = true;
			this.optionsExit.EffectType = Vista.SystemManager.Net.SlideTransitionType.Cut;
			this.optionsExit.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.optionsExit.Location = new System.Drawing.Point(5, 10);
			this.optionsExit.Name = "optionsExit";
			this.optionsExit.ShowEffectList = false;
			this.optionsExit.Size = new System.Drawing.Size(185, 31);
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
			this.slaveLayer.Size = new System.Drawing.Size(221, 517);
			this.slaveLayer.TabIndex = 0;
			this.slaveLayer.ElementChanged += new System.EventHandler(this.elementChanged);
			// 
			// InputArrayColPanel
			// 
			this.InputArrayColPanel.AnimationFrames = 0;
			this.InputArrayColPanel.AnimationInterval = 0;
			this.InputArrayColPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.InputArrayColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
			this.InputArrayColPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.InputArrayColPanel.HeaderText = "Input Array Element";
			this.InputArrayColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.InputArrayColPanel.Location = new System.Drawing.Point(0, 0);
			this.InputArrayColPanel.MinimumSize = new System.Drawing.Size(0, 30);
			this.InputArrayColPanel.Name = "InputArrayColPanel";
			this.InputArrayColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 238, 30);
			// 
			// InputArrayColPanel.PanelContainer
			// 
			this.InputArrayColPanel.PanelContainer.Controls.Add(this._overrideGlobalSettings);
			this.InputArrayColPanel.PanelContainer.Controls.Add(this.lblName);
			this.InputArrayColPanel.PanelContainer.Controls.Add(this.txtName);
			this.InputArrayColPanel.PanelContainer.Controls.Add(this.txtThumbnail);
			this.InputArrayColPanel.PanelContainer.Controls.Add(this.btnBrowse);
			this.InputArrayColPanel.PanelContainer.Controls.Add(this.label1);
			this.InputArrayColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.InputArrayColPanel.PanelContainer.Size = new System.Drawing.Size(221, 128);
			this.InputArrayColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
			this.InputArrayColPanel.RootElement.UseDefaultDisabledPaint = false;
			this.InputArrayColPanel.ShowHeaderLine = false;
			this.InputArrayColPanel.Size = new System.Drawing.Size(221, 158);
			this.InputArrayColPanel.TabIndex = 1;
			this.InputArrayColPanel.Tag = "Input Array Element";
			this.InputArrayColPanel.ThemeName = "CustomDarkTheme";
			// 
			// SizeLocationColPanel
			// 
			this.SizeLocationColPanel.AnimationFrames = 0;
			this.SizeLocationColPanel.AnimationInterval = 0;
			this.SizeLocationColPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.SizeLocationColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
			this.SizeLocationColPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.SizeLocationColPanel.HeaderText = "Size / Location";
			this.SizeLocationColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.SizeLocationColPanel.Location = new System.Drawing.Point(0, 158);
			this.SizeLocationColPanel.MinimumSize = new System.Drawing.Size(0, 30);
			this.SizeLocationColPanel.Name = "SizeLocationColPanel";
			this.SizeLocationColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 143, 238, 191);
			// 
			// SizeLocationColPanel.PanelContainer
			// 
			this.SizeLocationColPanel.PanelContainer.Controls.Add(this.uiTabDimensions);
			this.SizeLocationColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.SizeLocationColPanel.PanelContainer.Size = new System.Drawing.Size(221, 206);
			this.SizeLocationColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
			this.SizeLocationColPanel.RootElement.UseDefaultDisabledPaint = false;
			this.SizeLocationColPanel.ShowHeaderLine = false;
			this.SizeLocationColPanel.Size = new System.Drawing.Size(221, 225);
			this.SizeLocationColPanel.TabIndex = 2;
			this.SizeLocationColPanel.ThemeName = "CustomDarkTheme";
			// 
			// EntranceOptionsColPanel
			// 
			this.EntranceOptionsColPanel.AnimationFrames = 0;
			this.EntranceOptionsColPanel.AnimationInterval = 0;
			this.EntranceOptionsColPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.EntranceOptionsColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
			this.EntranceOptionsColPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.EntranceOptionsColPanel.HeaderText = "Entrance Options";
			this.EntranceOptionsColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.EntranceOptionsColPanel.Location = new System.Drawing.Point(0, 383);
			this.EntranceOptionsColPanel.MinimumSize = new System.Drawing.Size(0, 30);
			this.EntranceOptionsColPanel.Name = "EntranceOptionsColPanel";
			this.EntranceOptionsColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 173, 238, 77);
			// 
			// EntranceOptionsColPanel.PanelContainer
			// 
			this.EntranceOptionsColPanel.PanelContainer.Controls.Add(this.optionsEntrance);
			this.EntranceOptionsColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.EntranceOptionsColPanel.PanelContainer.Size = new System.Drawing.Size(221, 48);
			this.EntranceOptionsColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
			this.EntranceOptionsColPanel.RootElement.UseDefaultDisabledPaint = false;
			this.EntranceOptionsColPanel.ShowHeaderLine = false;
			this.EntranceOptionsColPanel.Size = new System.Drawing.Size(221, 78);
			this.EntranceOptionsColPanel.TabIndex = 2;
			this.EntranceOptionsColPanel.Tag = "Entrance Options";
			this.EntranceOptionsColPanel.ThemeName = "CustomDarkTheme";
			// 
			// ExitOptionsColPanel
			// 
			this.ExitOptionsColPanel.AnimationFrames = 0;
			this.ExitOptionsColPanel.AnimationInterval = 0;
			this.ExitOptionsColPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ExitOptionsColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
			this.ExitOptionsColPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.ExitOptionsColPanel.HeaderText = "Exit Options";
			this.ExitOptionsColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.ExitOptionsColPanel.Location = new System.Drawing.Point(0, 461);
			this.ExitOptionsColPanel.MinimumSize = new System.Drawing.Size(0, 30);
			this.ExitOptionsColPanel.Name = "ExitOptionsColPanel";
			this.ExitOptionsColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 203, 238, 79);
			// 
			// ExitOptionsColPanel.PanelContainer
			// 
			this.ExitOptionsColPanel.PanelContainer.Controls.Add(this.optionsExit);
			this.ExitOptionsColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.ExitOptionsColPanel.PanelContainer.Size = new System.Drawing.Size(221, 49);
			this.ExitOptionsColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
			this.ExitOptionsColPanel.RootElement.UseDefaultDisabledPaint = false;
			this.ExitOptionsColPanel.ShowHeaderLine = false;
			this.ExitOptionsColPanel.Size = new System.Drawing.Size(221, 79);
			this.ExitOptionsColPanel.TabIndex = 3;
			this.ExitOptionsColPanel.Tag = "Exit Options";
			this.ExitOptionsColPanel.ThemeName = "CustomDarkTheme";
			// 
			// SlaveLayersColPanel
			// 
			this.SlaveLayersColPanel.AnimationFrames = 0;
			this.SlaveLayersColPanel.AnimationInterval = 0;
			this.SlaveLayersColPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.SlaveLayersColPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
			this.SlaveLayersColPanel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.SlaveLayersColPanel.HeaderText = "Slave Layers";
			this.SlaveLayersColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.SlaveLayersColPanel.Location = new System.Drawing.Point(0, 540);
			this.SlaveLayersColPanel.MinimumSize = new System.Drawing.Size(0, 30);
			this.SlaveLayersColPanel.Name = "SlaveLayersColPanel";
			this.SlaveLayersColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 233, 238, 547);
			// 
			// SlaveLayersColPanel.PanelContainer
			// 
			this.SlaveLayersColPanel.PanelContainer.Controls.Add(this.slaveLayer);
			this.SlaveLayersColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.SlaveLayersColPanel.PanelContainer.Size = new System.Drawing.Size(221, 517);
			this.SlaveLayersColPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
			this.SlaveLayersColPanel.RootElement.UseDefaultDisabledPaint = false;
			this.SlaveLayersColPanel.ShowHeaderLine = false;
			this.SlaveLayersColPanel.Size = new System.Drawing.Size(221, 547);
			this.SlaveLayersColPanel.TabIndex = 4;
			this.SlaveLayersColPanel.ThemeName = "CustomDarkTheme";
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
			this.ScrollableHostPanel.PanelContainer.Controls.Add(this.InputArrayColPanel);
			this.ScrollableHostPanel.PanelContainer.Size = new System.Drawing.Size(221, 882);
			this.ScrollableHostPanel.Size = new System.Drawing.Size(240, 884);
			this.ScrollableHostPanel.TabIndex = 5;
			this.ScrollableHostPanel.ThemeName = "CustomDarkTheme";
			// 
			// InputArrayElementPanel
			// 
			this.Controls.Add(this.ScrollableHostPanel);
			this.Name = "InputArrayElementPanel";
			this.Size = new System.Drawing.Size(240, 884);
			((System.ComponentModel.ISupportInitialize)(this._overrideGlobalSettings)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtThumbnail)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uiTabDimensions)).EndInit();
			this.uiTabDimensions.ResumeLayout(false);
			this.tabNormal.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.udLayerCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
			this.tabInvalid.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.btnResetDimensions)).EndInit();
			this.InputArrayColPanel.PanelContainer.ResumeLayout(false);
			this.InputArrayColPanel.PanelContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.InputArrayColPanel)).EndInit();
			this.InputArrayColPanel.ResumeLayout(false);
			this.SizeLocationColPanel.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.SizeLocationColPanel)).EndInit();
			this.SizeLocationColPanel.ResumeLayout(false);
			this.EntranceOptionsColPanel.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.EntranceOptionsColPanel)).EndInit();
			this.EntranceOptionsColPanel.ResumeLayout(false);
			this.ExitOptionsColPanel.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ExitOptionsColPanel)).EndInit();
			this.ExitOptionsColPanel.ResumeLayout(false);
			this.SlaveLayersColPanel.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.SlaveLayersColPanel)).EndInit();
			this.SlaveLayersColPanel.ResumeLayout(false);
			this.ScrollableHostPanel.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).EndInit();
			this.ScrollableHostPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shared by the text box Leave events, the layer spinner, both transition option controls
		/// and the slave layer control.
		/// </summary>
		private void elementChanged(object sender, EventArgs e)
		{
			setFromControls();
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			// Writes only when the chosen file name differs from the current text, so picking the
			// same image makes no edit.
			BrowseAndAddImage(file => {
				if (file.IsNotNullOrEmpty())
				{
					string fileName = System.IO.Path.GetFileName(file);
					if (fileName != txtThumbnail.Text)
					{
						txtThumbnail.Text = fileName;
						setFromControls();
					}
				}
			});
		}

		private void txtThumbnail_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape discards the typed text by reloading from the element, and Return commits it.
			// Both then refocus and select the text. txtName also uses this handler.
			if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Return)
			{
				if (e.KeyCode == Keys.Escape)
					pushToControls();
				else if (e.KeyCode == Keys.Return)
					setFromControls();

                if (sender is ControlBaseClasses.ZenrolioRadTextBox box)
                {
                    box.Focus();
                    box.SelectAll();
                }
			}
		}

		protected override void OnScriptChanged(object sender, ScriptFile script)
		{
			base.OnScriptChanged(sender, script);
			// A script with the same ID and revision as the cached one leaves the controls
			// untouched. Only a new or changed script replaces the cache and refills the panel.
			if (script != null && (_script == null || !_script.HasTheSameIDAndRevision(script)))
			{
				_lastScriptVersion = script.Revision;
				_script = script;
				pushToControls();
			}
		}

		protected override void OnInfoBaseChanged()
		{
			base.OnInfoBaseChanged();
			// A new selection means Current may point at a different element, so the controls are
			// refilled.
			pushToControls();
		}

		#region Change events

		private void sizePosChanged(object sender, EventArgs e)
		{
			elementChanged(sender, e);
			// Re-runs the view script at the current view cue after the size or position is
			// written.
			if (smc != null)
				smc.RunViewScript(smc.CurrentAccessType, smc.ViewCue, true);
		}

		private void slaveLayer_RequestedHeightChanged(object sender, EventArgs e)
		{

		}

		#endregion

		private void btnResetDimensions_Click(object sender, EventArgs e)
		{
			var element = Current;
			if (element == null)
				return;

			// Too tall?  Single-frame?  Reduce layers
			int layerCount = smc.GetLayerCount(smc.CurrentAccessType);
			// With layerCount 6, StartLayer 2 and NumLayers 6, layers drop to 5, then 4, where 2 +
			// 4 = 6 fits. The layer count is never reduced below 2; after that the element is
			// moved down one layer at a time.
			while (element.StartLayer + element.NumLayers > layerCount)
			{
				if (element.NumLayers > 2)
					element.NumLayers--;
				// on top?  Move down
				else if (element.StartLayer > 0 && _script.BusinessLogicCanMove(0, -1, layerCount, element))
					element.StartLayer--;
				else
				{
					// Still isn't fitting.  Give up.
					DefaultMessageBox.Show(this,
						"Unable to reset dimensions to repair input array.  Delete the element and re-create it to repair.",
						"Unable to repair",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// StartLayer or NumLayers may already have been changed in memory when the
					// loop gives up here.
					return;
				}
			}

			// Apply, update UI, and select
			onScriptEdited(this, _script);
			// The selection is pointed at the element's new start cue and layer so Current finds
			// it again, and OnPropertyInfoClicked reselects it.
			var selectedInfo = infoObject as ScriptElementBaseInfo;
			if (selectedInfo != null)
			{
				selectedInfo.Index = element.StartCue;
				selectedInfo.ID = element.StartLayer;
				OnPropertyInfoClicked(selectedInfo);
			}
		}

		private void _overrideGlobalSettings_CheckedChanged(object sender, EventArgs e)
		{
			// Updates the duration controls' enabled state before the checkbox value is written to
			// the element.
			UpdateGlobalSettings();
			setFromControls();
		}
		protected void UpdateGlobalSettings()
		{
			// Durations are editable when global settings are off for the frame or the element
			// overrides them. With global settings on and no override, both are disabled.
			bool enableGlobal = !_globalSettingsEnabled || _overrideGlobalSettings.Checked;
			optionsEntrance.DurationEnabled = enableGlobal;
			optionsExit.DurationEnabled = enableGlobal;
		}
	}
}
