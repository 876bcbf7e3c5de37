namespace Vista.Controls.PropertyPanels
{
    partial class UserOptionsPropertyPanel
    {
        /// <summary>
        /// Builds the panel: a scrolling host of collapsible groups holding the option controls,
        /// with the full property grid of the user options last.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.visualStudio2012DarkTheme1 = new Telerik.WinControls.Themes.VisualStudio2012DarkTheme();
            this.radPanel2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel();
            this.radCollapsiblePanel6 = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbDefault = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.btnApplyDefault = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.radCollapsiblePanel7 = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
            this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udCmdKeyWidth = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.label4 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udCmdKeyHeight = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.chkCmdKeyMixers = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkCmdKeyRelative = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.uiGroupBox2 = new Janus.Windows.EditControls.UIGroupBox();
            this.label7 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udFuncKeyWidth = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.label6 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udFuncKeyHeight = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.radCollapsiblePanel8 = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.uiGroupBox3 = new Janus.Windows.EditControls.UIGroupBox();
            this.chkHideLockedLayers = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkHideSlaveLayers = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkAutoLinkSlaves = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.label5 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udKeyframeHSize = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.grpTestPattern = new Janus.Windows.EditControls.UIGroupBox();
            this.chkAlwaysSaveTestPatternToStillList = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.radCollapsiblePanel9 = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.gbScriptingGrid = new Janus.Windows.EditControls.UIGroupBox();
            this.cbScriptGridAutoFitColumns = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.zenrolioRadLabel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.upDownScriptMinColumnWidth = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.label3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbSimReposition = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.label8 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbSimOutputs = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.label9 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.chkAllowHardwareAcceleration = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.radCollapsiblePanel10 = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.grid = new Vista.Controls.ControlBaseClasses.ZenrolioRadPropertyGrid();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Name = "label1";
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Text = "Defaults:";
            // 
            // cbDefault
            // 
            this.cbDefault.Name = "cbDefault";
            this.cbDefault.Dock = System.Windows.Forms.DockStyle.Top;
            // 
            // btnApplyDefault
            // 
            this.btnApplyDefault.Name = "btnApplyDefault";
            this.btnApplyDefault.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnApplyDefault.Text = "Apply Defaults";
            this.btnApplyDefault.Click += new System.EventHandler(this.btnApplyDefault_Click);
            // 
            // radCollapsiblePanel6
            // 
            this.radCollapsiblePanel6.Name = "radCollapsiblePanel6";
            this.radCollapsiblePanel6.HeaderText = "Defaults";
            this.radCollapsiblePanel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.radCollapsiblePanel6.Height = 102;
            this.radCollapsiblePanel6.PanelContainer.Controls.Add(this.btnApplyDefault);
            this.radCollapsiblePanel6.PanelContainer.Controls.Add(this.cbDefault);
            this.radCollapsiblePanel6.PanelContainer.Controls.Add(this.label1);
            // 
            // label2
            // 
            this.label2.Name = "label2";
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Text = "Width:";
            // 
            // udCmdKeyWidth
            // 
            this.udCmdKeyWidth.Name = "udCmdKeyWidth";
            this.udCmdKeyWidth.Dock = System.Windows.Forms.DockStyle.Top;
            this.udCmdKeyWidth.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.udCmdKeyWidth.ValueChanged += new System.EventHandler(this.valueChanged);
            // 
            // label4
            // 
            this.label4.Name = "label4";
            this.label4.Dock = System.Windows.Forms.DockStyle.Top;
            this.label4.Text = "Height:";
            // 
            // udCmdKeyHeight
            // 
            this.udCmdKeyHeight.Name = "udCmdKeyHeight";
            this.udCmdKeyHeight.Dock = System.Windows.Forms.DockStyle.Top;
            this.udCmdKeyHeight.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.udCmdKeyHeight.ValueChanged += new System.EventHandler(this.valueChanged);
            // 
            // chkCmdKeyMixers
            // 
            this.chkCmdKeyMixers.Name = "chkCmdKeyMixers";
            this.chkCmdKeyMixers.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkCmdKeyMixers.Text = "Default to mixers";
            this.chkCmdKeyMixers.CheckStateChanged += new System.EventHandler(this.valueChanged);
            // 
            // chkCmdKeyRelative
            // 
            this.chkCmdKeyRelative.Name = "chkCmdKeyRelative";
            this.chkCmdKeyRelative.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkCmdKeyRelative.Text = "Default to relative";
            this.chkCmdKeyRelative.CheckStateChanged += new System.EventHandler(this.valueChanged);
            // 
            // uiGroupBox1
            // 
            this.uiGroupBox1.Name = "uiGroupBox1";
            this.uiGroupBox1.Text = "Command Keys";
            this.uiGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.uiGroupBox1.Height = 172;
            this.uiGroupBox1.Controls.Add(this.chkCmdKeyRelative);
            this.uiGroupBox1.Controls.Add(this.chkCmdKeyMixers);
            this.uiGroupBox1.Controls.Add(this.udCmdKeyHeight);
            this.uiGroupBox1.Controls.Add(this.label4);
            this.uiGroupBox1.Controls.Add(this.udCmdKeyWidth);
            this.uiGroupBox1.Controls.Add(this.label2);
            // 
            // label7
            // 
            this.label7.Name = "label7";
            this.label7.Dock = System.Windows.Forms.DockStyle.Top;
            this.label7.Text = "Width:";
            // 
            // udFuncKeyWidth
            // 
            this.udFuncKeyWidth.Name = "udFuncKeyWidth";
            this.udFuncKeyWidth.Dock = System.Windows.Forms.DockStyle.Top;
            this.udFuncKeyWidth.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.udFuncKeyWidth.ValueChanged += new System.EventHandler(this.valueChanged);
            // 
            // label6
            // 
            this.label6.Name = "label6";
            this.label6.Dock = System.Windows.Forms.DockStyle.Top;
            this.label6.Text = "Height:";
            // 
            // udFuncKeyHeight
            // 
            this.udFuncKeyHeight.Name = "udFuncKeyHeight";
            this.udFuncKeyHeight.Dock = System.Windows.Forms.DockStyle.Top;
            this.udFuncKeyHeight.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.udFuncKeyHeight.ValueChanged += new System.EventHandler(this.valueChanged);
            // 
            // uiGroupBox2
            // 
            this.uiGroupBox2.Name = "uiGroupBox2";
            this.uiGroupBox2.Text = "Function Keys";
            this.uiGroupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.uiGroupBox2.Height = 124;
            this.uiGroupBox2.Controls.Add(this.udFuncKeyHeight);
            this.uiGroupBox2.Controls.Add(this.label6);
            this.uiGroupBox2.Controls.Add(this.udFuncKeyWidth);
            this.uiGroupBox2.Controls.Add(this.label7);
            // 
            // radCollapsiblePanel7
            // 
            this.radCollapsiblePanel7.Name = "radCollapsiblePanel7";
            this.radCollapsiblePanel7.HeaderText = "Command and Function Keys";
            this.radCollapsiblePanel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.radCollapsiblePanel7.Height = 326;
            this.radCollapsiblePanel7.PanelContainer.Controls.Add(this.uiGroupBox2);
            this.radCollapsiblePanel7.PanelContainer.Controls.Add(this.uiGroupBox1);
            // 
            // chkHideLockedLayers
            // 
            this.chkHideLockedLayers.Name = "chkHideLockedLayers";
            this.chkHideLockedLayers.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkHideLockedLayers.Text = "Hide locked layers";
            this.chkHideLockedLayers.CheckStateChanged += new System.EventHandler(this.valueChanged);
            // 
            // chkHideSlaveLayers
            // 
            this.chkHideSlaveLayers.Name = "chkHideSlaveLayers";
            this.chkHideSlaveLayers.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkHideSlaveLayers.Text = "Hide slave layers";
            this.chkHideSlaveLayers.CheckStateChanged += new System.EventHandler(this.valueChanged);
            // 
            // chkAutoLinkSlaves
            // 
            this.chkAutoLinkSlaves.Name = "chkAutoLinkSlaves";
            this.chkAutoLinkSlaves.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkAutoLinkSlaves.Text = "Auto-link slave layers";
            this.chkAutoLinkSlaves.CheckStateChanged += new System.EventHandler(this.valueChanged);
            // 
            // label5
            // 
            this.label5.Name = "label5";
            this.label5.Dock = System.Windows.Forms.DockStyle.Top;
            this.label5.Text = "Keyframe default H size:";
            // 
            // udKeyframeHSize
            // 
            this.udKeyframeHSize.Name = "udKeyframeHSize";
            this.udKeyframeHSize.Dock = System.Windows.Forms.DockStyle.Top;
            this.udKeyframeHSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.udKeyframeHSize.ValueChanged += new System.EventHandler(this.valueChanged);
            // 
            // uiGroupBox3
            // 
            this.uiGroupBox3.Name = "uiGroupBox3";
            this.uiGroupBox3.Text = "Layers";
            this.uiGroupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.uiGroupBox3.Height = 148;
            this.uiGroupBox3.Controls.Add(this.udKeyframeHSize);
            this.uiGroupBox3.Controls.Add(this.label5);
            this.uiGroupBox3.Controls.Add(this.chkAutoLinkSlaves);
            this.uiGroupBox3.Controls.Add(this.chkHideSlaveLayers);
            this.uiGroupBox3.Controls.Add(this.chkHideLockedLayers);
            // 
            // chkAlwaysSaveTestPatternToStillList
            // 
            this.chkAlwaysSaveTestPatternToStillList.Name = "chkAlwaysSaveTestPatternToStillList";
            this.chkAlwaysSaveTestPatternToStillList.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkAlwaysSaveTestPatternToStillList.Text = "Always save test pattern to still list";
            this.chkAlwaysSaveTestPatternToStillList.CheckStateChanged += new System.EventHandler(this.valueChanged);
            // 
            // grpTestPattern
            // 
            this.grpTestPattern.Name = "grpTestPattern";
            this.grpTestPattern.Text = "Test Pattern";
            this.grpTestPattern.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpTestPattern.Height = 52;
            this.grpTestPattern.Controls.Add(this.chkAlwaysSaveTestPatternToStillList);
            // 
            // radCollapsiblePanel8
            // 
            this.radCollapsiblePanel8.Name = "radCollapsiblePanel8";
            this.radCollapsiblePanel8.HeaderText = "Layers and Simulator";
            this.radCollapsiblePanel8.Dock = System.Windows.Forms.DockStyle.Top;
            this.radCollapsiblePanel8.Height = 230;
            this.radCollapsiblePanel8.PanelContainer.Controls.Add(this.grpTestPattern);
            this.radCollapsiblePanel8.PanelContainer.Controls.Add(this.uiGroupBox3);
            // 
            // cbScriptGridAutoFitColumns
            // 
            this.cbScriptGridAutoFitColumns.Name = "cbScriptGridAutoFitColumns";
            this.cbScriptGridAutoFitColumns.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbScriptGridAutoFitColumns.Text = "Auto-fit columns to width";
            this.cbScriptGridAutoFitColumns.CheckStateChanged += new System.EventHandler(this.ScriptGridAutoFitColumnsCheckChanged);
            // 
            // zenrolioRadLabel1
            // 
            this.zenrolioRadLabel1.Name = "zenrolioRadLabel1";
            this.zenrolioRadLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.zenrolioRadLabel1.Text = "Minimum column width:";
            // 
            // upDownScriptMinColumnWidth
            // 
            this.upDownScriptMinColumnWidth.Name = "upDownScriptMinColumnWidth";
            this.upDownScriptMinColumnWidth.Dock = System.Windows.Forms.DockStyle.Top;
            this.upDownScriptMinColumnWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.upDownScriptMinColumnWidth.ValueChanged += new System.EventHandler(this.ScriptMinColumnWidthValueChanged);
            // 
            // gbScriptingGrid
            // 
            this.gbScriptingGrid.Name = "gbScriptingGrid";
            this.gbScriptingGrid.Text = "Scripting Grid";
            this.gbScriptingGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbScriptingGrid.Height = 100;
            this.gbScriptingGrid.Controls.Add(this.upDownScriptMinColumnWidth);
            this.gbScriptingGrid.Controls.Add(this.zenrolioRadLabel1);
            this.gbScriptingGrid.Controls.Add(this.cbScriptGridAutoFitColumns);
            // 
            // label3
            // 
            this.label3.Name = "label3";
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Text = "Reposition pixel spaces:";
            // 
            // cbSimReposition
            // 
            this.cbSimReposition.Name = "cbSimReposition";
            this.cbSimReposition.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbSimReposition.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.valueChanged);
            // 
            // label8
            // 
            this.label8.Name = "label8";
            this.label8.Dock = System.Windows.Forms.DockStyle.Top;
            this.label8.Text = "Show output overlays:";
            // 
            // cbSimOutputs
            // 
            this.cbSimOutputs.Name = "cbSimOutputs";
            this.cbSimOutputs.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbSimOutputs.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.valueChanged);
            // 
            // label9
            // 
            this.label9.Name = "label9";
            this.label9.Dock = System.Windows.Forms.DockStyle.Top;
            this.label9.Text = "Rendering:";
            // 
            // chkAllowHardwareAcceleration
            // 
            this.chkAllowHardwareAcceleration.Name = "chkAllowHardwareAcceleration";
            this.chkAllowHardwareAcceleration.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkAllowHardwareAcceleration.Text = "Allow hardware acceleration";
            this.chkAllowHardwareAcceleration.CheckStateChanged += new System.EventHandler(this.valueChanged);
            // 
            // radCollapsiblePanel9
            // 
            this.radCollapsiblePanel9.Name = "radCollapsiblePanel9";
            this.radCollapsiblePanel9.HeaderText = "Display";
            this.radCollapsiblePanel9.Dock = System.Windows.Forms.DockStyle.Top;
            this.radCollapsiblePanel9.Height = 274;
            this.radCollapsiblePanel9.PanelContainer.Controls.Add(this.chkAllowHardwareAcceleration);
            this.radCollapsiblePanel9.PanelContainer.Controls.Add(this.label9);
            this.radCollapsiblePanel9.PanelContainer.Controls.Add(this.cbSimOutputs);
            this.radCollapsiblePanel9.PanelContainer.Controls.Add(this.label8);
            this.radCollapsiblePanel9.PanelContainer.Controls.Add(this.cbSimReposition);
            this.radCollapsiblePanel9.PanelContainer.Controls.Add(this.label3);
            this.radCollapsiblePanel9.PanelContainer.Controls.Add(this.gbScriptingGrid);
            // 
            // grid
            // 
            this.grid.Name = "grid";
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // radCollapsiblePanel10
            // 
            this.radCollapsiblePanel10.Name = "radCollapsiblePanel10";
            this.radCollapsiblePanel10.HeaderText = "All Options";
            this.radCollapsiblePanel10.Dock = System.Windows.Forms.DockStyle.Top;
            this.radCollapsiblePanel10.Height = 300;
            this.radCollapsiblePanel10.PanelContainer.Controls.Add(this.grid);
            // 
            // radPanel2
            // 
            this.radPanel2.Name = "radPanel2";
            this.radPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPanel2.PanelContainer.Controls.Add(this.radCollapsiblePanel10);
            this.radPanel2.PanelContainer.Controls.Add(this.radCollapsiblePanel9);
            this.radPanel2.PanelContainer.Controls.Add(this.radCollapsiblePanel8);
            this.radPanel2.PanelContainer.Controls.Add(this.radCollapsiblePanel7);
            this.radPanel2.PanelContainer.Controls.Add(this.radCollapsiblePanel6);
            // 
            // UserOptionsPropertyPanel
            // 
            this.Controls.Add(this.radPanel2);
            this.Name = "UserOptionsPropertyPanel";
            this.Size = new System.Drawing.Size(260, 800);
            this.ResumeLayout(false);
        }
    }
}
