/*
 * Loads the treatment for the selected info object from the system manager client, shows its name
 * and its recall-option flags in controls, and writes user edits back. OnInfoBaseChanged fetches
 * the treatment and calls pushToControls, which raises Editing so the change events it triggers do
 * not write back. User edits reach setFromControls through treatment_Changed. It builds an edited
 * copy and sends it with AddTreatment only if it differs from current. The Select All and Select
 * None links toggle every checkbox in the recall-options container.
 */
using System;
using System.Windows.Forms;

using Vista.Diagnostics;

using FenvoRix;
using Vista.Controls;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.PropertyPanels.CommonControls;
using Vista.Net;
using Vista.SystemManager.Net;

namespace Vista.Controls.PropertyPanels
{
	public class TreatmentPropertyPanel : PropertyPanelBase
	{
		private Telerik.WinControls.Themes.VisualStudio2012DarkTheme visualStudio2012DarkTheme1;

		/// <summary>
		/// Last treatment loaded or sent. It stays null until OnInfoBaseChanged finds one, and
		/// while it is null, pushing and saving both do nothing.
		/// </summary>
		private Treatment current;

		private ZenrolioLinkLabel lnkSelectNone;
		private ZenrolioLinkLabel lbSelectAll;
		private ZenrolioRadCollapsiblePanel TreatmentPanel;
		private ZenrolioRadCollapsiblePanel RecallOptionsPanel;
		private ZenrolioRadCheckBox chkTransparency;
		private ZenrolioRadCheckBox chkPosition;
        private ZenrolioRadCheckBox chkBorder;
        private ZenrolioRadCheckBox chkShadow;
        private ZenrolioRadCheckBox chkClone;
        private ZenrolioRadCheckBox chkCrop;
        private ContentNameEditor txtName;
        private ZenrolioRadCheckBox chkAROffset;
        private ZenrolioRadCheckBox chkZoomPan;
        private ZenrolioRadCheckBox chkSize;
        private ZenrolioRadCheckBox chkDuration;
		private System.ComponentModel.IContainer components = null;

		public TreatmentPropertyPanel()
		{
			InitializeComponent();
			InitializePanelStartState(this);
		}

        public override void Startup(SystemMgrClient smc)
        {
            base.Startup(smc);
        }

		protected override void OnInfoBaseChanged()
		{
			TreatmentInfo treatmentInfo = infoObject as TreatmentInfo;
			// If smc is null or the info object is not a TreatmentInfo, the panel keeps its
			// previous treatment and controls.
			if (smc == null || treatmentInfo == null)
				return;
			current = smc.GetTreatment(smc.CurrentAccessType, treatmentInfo.ID);
			
            pushToControls();
		}

        private void pushToControls()
        {
            if (current == null)
                return;

        	try
			{
				// Assigning the controls below fires CheckStateChanged and TextEditComplete. With
				// Editing raised, setFromControls ignores those events, and finally lowers it
				// again even after an exception.
				Editing = true;
            
				TreatmentPanel.HeaderText = string.Format("Treatment (ID: {0})", current.ID);
				txtName.Text = current.Name;
				chkBorder.Checked = current.BorderActive;
				chkClone.Checked = current.CloneActive;
				chkCrop.Checked = current.CropActive;
				chkPosition.Checked = current.PositionActive;
				chkSize.Checked = current.SizeActive;
				chkShadow.Checked = current.ShadowActive;
				chkAROffset.Checked = current.AspectRatioActive;
				chkZoomPan.Checked = current.ZoomPanActive;
				chkDuration.Checked = current.DurationActive;
				chkTransparency.Checked = current.TransparencyActive;
        	}
			catch (Exception ex)
			{
				TraceQueue.Warn(this, "Exception pushing treatment data to controls: " + ex.Message);
			}
			finally
			{
				Editing = false;
			}
        }

        private void setFromControls()
        {
            if (smc == null || current == null || Editing)
                return;

        	// The copy constructor carries over every field not replaced here, including ID, from
        	// current. Only the name and the ten flags come from the controls.
        	var edited = new Treatment(current)
        	{
        		Name = txtName.Text,
        		BorderActive = chkBorder.Checked,
        		CloneActive = chkClone.Checked,
        		CropActive = chkCrop.Checked,
        		PositionActive = chkPosition.Checked,
        		SizeActive = chkSize.Checked,
        		ShadowActive = chkShadow.Checked,
        		AspectRatioActive = chkAROffset.Checked,
        		ZoomPanActive = chkZoomPan.Checked,
        		DurationActive = chkDuration.Checked,
        		TransparencyActive = chkTransparency.Checked,
        	};

            // Equals decides whether anything changed, so re-completing the same name sends
            // nothing.
            if (current.Equals(edited))
                return;

			// current is replaced before the send, so the next comparison uses the edited values.
			current = edited;
            smc.AddTreatment(smc.CurrentAccessType, edited.ID, edited);
        }

        private void treatment_Changed(object sender, EventArgs e) => setFromControls();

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

        private void InitializeComponent()
        {
			this.txtName = new Vista.Controls.PropertyPanels.CommonControls.ContentNameEditor();
			this.chkSize = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkDuration = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkZoomPan = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkPosition = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkBorder = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkShadow = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkClone = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkCrop = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.chkAROffset = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			this.visualStudio2012DarkTheme1 = new Telerik.WinControls.Themes.VisualStudio2012DarkTheme();
			this.TreatmentPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.RecallOptionsPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.lnkSelectNone = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
			this.lbSelectAll = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
			this.chkTransparency = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
			((System.ComponentModel.ISupportInitialize)(this.chkSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkDuration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkZoomPan)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPosition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkBorder)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShadow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkClone)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCrop)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAROffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TreatmentPanel)).BeginInit();
			this.TreatmentPanel.PanelContainer.SuspendLayout();
			this.TreatmentPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.RecallOptionsPanel)).BeginInit();
			this.RecallOptionsPanel.PanelContainer.SuspendLayout();
			this.RecallOptionsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkTransparency)).BeginInit();
			this.SuspendLayout();
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.BackColor = System.Drawing.Color.Transparent;
			this.txtName.Label = "Name:";
			this.txtName.Location = new System.Drawing.Point(15, 7);
			this.txtName.Margin = new System.Windows.Forms.Padding(0);
			this.txtName.MaximumSize = new System.Drawing.Size(300, 21);
			this.txtName.MinimumSize = new System.Drawing.Size(0, 22);
			this.txtName.Name = "txtName";
			this.txtName.ShowKarats = true;
			this.txtName.Size = new System.Drawing.Size(217, 22);
			this.txtName.TabIndex = 1;
			this.txtName.TextEditComplete += new System.EventHandler(this.treatment_Changed);
			// 
			// chkSize
			// 
			this.chkSize.BackColor = System.Drawing.Color.Transparent;
			this.chkSize.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkSize.Location = new System.Drawing.Point(15, 51);
			this.chkSize.Name = "chkSize";
			this.chkSize.Size = new System.Drawing.Size(43, 18);
			this.chkSize.TabIndex = 3;
			this.chkSize.Text = "Size";
			this.chkSize.ThemeName = "CustomDarkTheme";
			this.chkSize.CheckStateChanged += new System.EventHandler(this.treatment_Changed);
			((Telerik.WinControls.UI.RadCheckBoxElement)(this.chkSize.GetChildAt(0))).Text = "Size";
			((Telerik.WinControls.VisualElement)(this.chkSize.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(1))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			((Telerik.WinControls.VisualElement)(this.chkSize.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(2))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			// 
			// chkDuration
			// 
			this.chkDuration.BackColor = System.Drawing.Color.Transparent;
			this.chkDuration.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkDuration.Location = new System.Drawing.Point(15, 227);
			this.chkDuration.Name = "chkDuration";
			this.chkDuration.Size = new System.Drawing.Size(63, 18);
			this.chkDuration.TabIndex = 11;
			this.chkDuration.Text = "Duration";
			this.chkDuration.ThemeName = "CustomDarkTheme";
			this.chkDuration.CheckStateChanged += new System.EventHandler(this.treatment_Changed);
			((Telerik.WinControls.UI.RadCheckBoxElement)(this.chkDuration.GetChildAt(0))).Text = "Duration";
			((Telerik.WinControls.VisualElement)(this.chkDuration.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(1))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			((Telerik.WinControls.VisualElement)(this.chkDuration.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(2))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			// 
			// chkZoomPan
			// 
			this.chkZoomPan.BackColor = System.Drawing.Color.Transparent;
			this.chkZoomPan.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkZoomPan.Location = new System.Drawing.Point(15, 205);
			this.chkZoomPan.Name = "chkZoomPan";
			this.chkZoomPan.Size = new System.Drawing.Size(91, 18);
			this.chkZoomPan.TabIndex = 10;
			this.chkZoomPan.Text = "Pan and Zoom";
			this.chkZoomPan.ThemeName = "CustomDarkTheme";
			this.chkZoomPan.CheckStateChanged += new System.EventHandler(this.treatment_Changed);
			((Telerik.WinControls.UI.RadCheckBoxElement)(this.chkZoomPan.GetChildAt(0))).Text = "Pan and Zoom";
			((Telerik.WinControls.VisualElement)(this.chkZoomPan.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(1))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			((Telerik.WinControls.VisualElement)(this.chkZoomPan.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(2))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			// 
			// chkPosition
			// 
			this.chkPosition.BackColor = System.Drawing.Color.Transparent;
			this.chkPosition.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkPosition.Location = new System.Drawing.Point(15, 73);
			this.chkPosition.Name = "chkPosition";
			this.chkPosition.Size = new System.Drawing.Size(61, 18);
			this.chkPosition.TabIndex = 4;
			this.chkPosition.Text = "Position";
			this.chkPosition.ThemeName = "CustomDarkTheme";
			this.chkPosition.CheckStateChanged += new System.EventHandler(this.treatment_Changed);
			((Telerik.WinControls.UI.RadCheckBoxElement)(this.chkPosition.GetChildAt(0))).Text = "Position";
			((Telerik.WinControls.VisualElement)(this.chkPosition.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(1))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			((Telerik.WinControls.VisualElement)(this.chkPosition.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(2))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			// 
			// chkBorder
			// 
			this.chkBorder.BackColor = System.Drawing.Color.Transparent;
			this.chkBorder.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkBorder.Location = new System.Drawing.Point(15, 95);
			this.chkBorder.Name = "chkBorder";
			this.chkBorder.Size = new System.Drawing.Size(95, 18);
			this.chkBorder.TabIndex = 5;
			this.chkBorder.Text = "Border Settings";
			this.chkBorder.ThemeName = "CustomDarkTheme";
			this.chkBorder.CheckStateChanged += new System.EventHandler(this.treatment_Changed);
			((Telerik.WinControls.UI.RadCheckBoxElement)(this.chkBorder.GetChildAt(0))).Text = "Border Settings";
			((Telerik.WinControls.VisualElement)(this.chkBorder.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(1))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			((Telerik.WinControls.VisualElement)(this.chkBorder.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(2))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			// 
			// chkShadow
			// 
			this.chkShadow.BackColor = System.Drawing.Color.Transparent;
			this.chkShadow.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkShadow.Location = new System.Drawing.Point(15, 117);
			this.chkShadow.Name = "chkShadow";
			this.chkShadow.Size = new System.Drawing.Size(102, 18);
			this.chkShadow.TabIndex = 6;
			this.chkShadow.Text = "Shadow Settings";
			this.chkShadow.ThemeName = "CustomDarkTheme";
			this.chkShadow.CheckStateChanged += new System.EventHandler(this.treatment_Changed);
			((Telerik.WinControls.UI.RadCheckBoxElement)(this.chkShadow.GetChildAt(0))).Text = "Shadow Settings";
			((Telerik.WinControls.VisualElement)(this.chkShadow.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(1))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			((Telerik.WinControls.VisualElement)(this.chkShadow.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(2))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			// 
			// chkClone
			// 
			this.chkClone.BackColor = System.Drawing.Color.Transparent;
			this.chkClone.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkClone.Location = new System.Drawing.Point(15, 139);
			this.chkClone.Name = "chkClone";
			this.chkClone.Size = new System.Drawing.Size(91, 18);
			this.chkClone.TabIndex = 7;
			this.chkClone.Text = "Clone Settings";
			this.chkClone.ThemeName = "CustomDarkTheme";
			this.chkClone.CheckStateChanged += new System.EventHandler(this.treatment_Changed);
			((Telerik.WinControls.UI.RadCheckBoxElement)(this.chkClone.GetChildAt(0))).Text = "Clone Settings";
			((Telerik.WinControls.VisualElement)(this.chkClone.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(1))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			((Telerik.WinControls.VisualElement)(this.chkClone.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(2))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			// 
			// chkCrop
			// 
			this.chkCrop.BackColor = System.Drawing.Color.Transparent;
			this.chkCrop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkCrop.Location = new System.Drawing.Point(15, 161);
			this.chkCrop.Name = "chkCrop";
			this.chkCrop.Size = new System.Drawing.Size(86, 18);
			this.chkCrop.TabIndex = 8;
			this.chkCrop.Text = "Crop Settings";
			this.chkCrop.ThemeName = "CustomDarkTheme";
			this.chkCrop.CheckStateChanged += new System.EventHandler(this.treatment_Changed);
			((Telerik.WinControls.UI.RadCheckBoxElement)(this.chkCrop.GetChildAt(0))).Text = "Crop Settings";
			((Telerik.WinControls.VisualElement)(this.chkCrop.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(1))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			((Telerik.WinControls.VisualElement)(this.chkCrop.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(2))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			// 
			// chkAROffset
			// 
			this.chkAROffset.BackColor = System.Drawing.Color.Transparent;
			this.chkAROffset.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkAROffset.Location = new System.Drawing.Point(15, 183);
			this.chkAROffset.Name = "chkAROffset";
			this.chkAROffset.Size = new System.Drawing.Size(114, 18);
			this.chkAROffset.TabIndex = 9;
			this.chkAROffset.Text = "Aspect Ratio Offset";
			this.chkAROffset.ThemeName = "CustomDarkTheme";
			this.chkAROffset.CheckStateChanged += new System.EventHandler(this.treatment_Changed);
			((Telerik.WinControls.UI.RadCheckBoxElement)(this.chkAROffset.GetChildAt(0))).Text = "Aspect Ratio Offset";
			((Telerik.WinControls.VisualElement)(this.chkAROffset.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(1))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			((Telerik.WinControls.VisualElement)(this.chkAROffset.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(2))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			// 
			// TreatmentPanel
			// 
			this.TreatmentPanel.AnimationFrames = 0;
			this.TreatmentPanel.AnimationInterval = 0;
			this.TreatmentPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.Slide;
			this.TreatmentPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.TreatmentPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
			this.TreatmentPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.TreatmentPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.TreatmentPanel.Location = new System.Drawing.Point(0, 0);
			this.TreatmentPanel.MinimumSize = new System.Drawing.Size(0, 30);
			this.TreatmentPanel.Name = "TreatmentPanel";
			// 
			// TreatmentPanel.PanelContainer
			// 
			this.TreatmentPanel.PanelContainer.Controls.Add(this.txtName);
			this.TreatmentPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.TreatmentPanel.PanelContainer.Size = new System.Drawing.Size(240, 41);
			this.TreatmentPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 446, 75);
			this.TreatmentPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.TreatmentPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
			this.TreatmentPanel.RootElement.UseDefaultDisabledPaint = false;
			this.TreatmentPanel.ShowHeaderLine = false;
			this.TreatmentPanel.Size = new System.Drawing.Size(240, 71);
			this.TreatmentPanel.TabIndex = 1;
			this.TreatmentPanel.ThemeName = "CustomDarkTheme";
			// 
			// RecallOptionsPanel
			// 
			this.RecallOptionsPanel.AnimationFrames = 0;
			this.RecallOptionsPanel.AnimationInterval = 0;
			this.RecallOptionsPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.Slide;
			this.RecallOptionsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.RecallOptionsPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
			this.RecallOptionsPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.RecallOptionsPanel.HeaderText = "Recall Options";
			this.RecallOptionsPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.RecallOptionsPanel.Location = new System.Drawing.Point(0, 71);
			this.RecallOptionsPanel.MinimumSize = new System.Drawing.Size(0, 30);
			this.RecallOptionsPanel.Name = "RecallOptionsPanel";
			// 
			// RecallOptionsPanel.PanelContainer
			// 
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.lnkSelectNone);
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.lbSelectAll);
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.chkTransparency);
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.chkSize);
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.chkDuration);
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.chkAROffset);
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.chkZoomPan);
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.chkCrop);
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.chkPosition);
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.chkClone);
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.chkBorder);
			this.RecallOptionsPanel.PanelContainer.Controls.Add(this.chkShadow);
			this.RecallOptionsPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.RecallOptionsPanel.PanelContainer.Size = new System.Drawing.Size(240, 269);
			this.RecallOptionsPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 75, 446, 258);
			this.RecallOptionsPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.RecallOptionsPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
			this.RecallOptionsPanel.RootElement.UseDefaultDisabledPaint = false;
			this.RecallOptionsPanel.ShowHeaderLine = false;
			this.RecallOptionsPanel.Size = new System.Drawing.Size(240, 299);
			this.RecallOptionsPanel.TabIndex = 2;
			this.RecallOptionsPanel.ThemeName = "CustomDarkTheme";
			// 
			// lnkSelectNone
			// 
			this.lnkSelectNone.AutoSize = true;
			this.lnkSelectNone.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.lnkSelectNone.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
			this.lnkSelectNone.Location = new System.Drawing.Point(12, 10);
			this.lnkSelectNone.Name = "lnkSelectNone";
			this.lnkSelectNone.Size = new System.Drawing.Size(63, 16);
			this.lnkSelectNone.TabIndex = 1;
			this.lnkSelectNone.TabStop = true;
			this.lnkSelectNone.Text = "Select None";
			this.lnkSelectNone.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(LnkSelectNone_LinkClicked);
			// 
			// lbSelectAll
			// 
			this.lbSelectAll.AutoSize = true;
			this.lbSelectAll.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.lbSelectAll.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
			this.lbSelectAll.Location = new System.Drawing.Point(81, 10);
			this.lbSelectAll.Name = "lbSelectAll";
			this.lbSelectAll.Size = new System.Drawing.Size(52, 16);
			this.lbSelectAll.TabIndex = 2;
			this.lbSelectAll.TabStop = true;
			this.lbSelectAll.Text = "Select All";
			this.lbSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(LbSelectAll_LinkClicked);
			// 
			// chkTransparency
			// 
			this.chkTransparency.BackColor = System.Drawing.Color.Transparent;
			this.chkTransparency.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.chkTransparency.Location = new System.Drawing.Point(15, 249);
			this.chkTransparency.Name = "chkTransparency";
			this.chkTransparency.Size = new System.Drawing.Size(87, 18);
			this.chkTransparency.TabIndex = 12;
			this.chkTransparency.Text = "Transparency";
			this.chkTransparency.ThemeName = "CustomDarkTheme";
			this.chkTransparency.CheckStateChanged += new System.EventHandler(this.treatment_Changed);
			((Telerik.WinControls.UI.RadCheckBoxElement)(this.chkTransparency.GetChildAt(0))).Text = "Transparency";
			((Telerik.WinControls.VisualElement)(this.chkTransparency.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(1))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			((Telerik.WinControls.VisualElement)(this.chkTransparency.GetChildAt(0).GetChildAt(1).GetChildAt(1).GetChildAt(2))).ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			// 
			// TreatmentPropertyPanel
			// 
			this.Controls.Add(this.RecallOptionsPanel);
			this.Controls.Add(this.TreatmentPanel);
			this.Name = "TreatmentPropertyPanel";
			this.Size = new System.Drawing.Size(240, 400);
			((System.ComponentModel.ISupportInitialize)(this.chkSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkDuration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkZoomPan)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkPosition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkBorder)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShadow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkClone)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCrop)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkAROffset)).EndInit();
			this.TreatmentPanel.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.TreatmentPanel)).EndInit();
			this.TreatmentPanel.ResumeLayout(false);
			this.RecallOptionsPanel.PanelContainer.ResumeLayout(false);
			this.RecallOptionsPanel.PanelContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.RecallOptionsPanel)).EndInit();
			this.RecallOptionsPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chkTransparency)).EndInit();
			this.ResumeLayout(false);
		}

		private void LnkSelectNone_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SetAllRecallOptions(false);
		}

		private void LbSelectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SetAllRecallOptions(true);
		}

		private void SetAllRecallOptions(bool isChecked)
		{
			// Every ZenrolioRadCheckBox sharing chkAROffset's container is toggled, so a checkbox
			// added there joins select-all and select-none automatically. The type check skips the
			// two link labels.
			Control recallOptions = chkAROffset.Parent;
			foreach (Control c in recallOptions.Controls)
			{
				ZenrolioRadCheckBox checkbox = c as ZenrolioRadCheckBox;
				// Each checkbox whose state changes raises its own CheckStateChanged. Select All
				// can therefore send several AddTreatment calls in turn, each adding one more
				// flag.
				if (checkbox != null)
					checkbox.Checked = isChecked;
			}
		}
    }
}
