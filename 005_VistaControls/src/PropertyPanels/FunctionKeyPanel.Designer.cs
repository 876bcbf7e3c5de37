namespace Vista.Controls.PropertyPanels
{
    partial class FunctionKeyPanel
    {
        private void InitializeComponent()
        {
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem1 = new Telerik.WinControls.UI.ListViewDataItem("Line 1");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem2 = new Telerik.WinControls.UI.ListViewDataItem("Line 2");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem3 = new Telerik.WinControls.UI.ListViewDataItem("Line 3");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem4 = new Telerik.WinControls.UI.ListViewDataItem("Line 4");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem5 = new Telerik.WinControls.UI.ListViewDataItem("Line 5");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem6 = new Telerik.WinControls.UI.ListViewDataItem("Line 6");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem7 = new Telerik.WinControls.UI.ListViewDataItem("Line 7");
            Telerik.WinControls.UI.ListViewDataItem listViewDataItem8 = new Telerik.WinControls.UI.ListViewDataItem("Line 8");
            Telerik.WinControls.UI.ListViewDetailColumn listViewDetailColumn1 = new Telerik.WinControls.UI.ListViewDetailColumn("PatchOutput", "PatchOutput");
            Telerik.WinControls.UI.ListViewDetailColumn listViewDetailColumn2 = new Telerik.WinControls.UI.ListViewDetailColumn("Input", "Input");
            this.ScrollablePanelHost = new Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel();
            this.SelectOutputAuxColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.cbAuxSource = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.zenrolioRadLabel3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbOutputs = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.zenrolioRadLabel4 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.UseBackupColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.chbImmediateSwitch = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.lblBackupSource = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblBackupType = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.zenrolioRadLabel7 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.zenrolioRadLabel6 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.zenrolioRadLabel9 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbBackupSourceAction = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.zenrolioRadLabel5 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbBackupSourceList = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.MultiViewerPresetColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.cboPresetList = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.cboMultiviewerOutputList = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.zenrolioRadLabel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.zenrolioRadLabel2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.NetworkCommandColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.cbNetworkCommandType = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.label9 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.txtNetworkCommandCmd = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.label11 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udNetworkCommandPort = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.label10 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.txtNetworkCommandIP = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.label12 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.MixBackgroundColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.udBackgroundDuration = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.label8 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.ExternalScriptRecallColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.udCmdKeyScript = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.label5 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udCmdKeyCue = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.label7 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.txtCmdKeyIP = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.label6 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.SelectedDeviceColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.lstCheckDevices = new Telerik.WinControls.UI.RadCheckedListBox();
            this.btnDeviceSelectNone = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
            this.btnDeviceSelectAll = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
            this.AbsoluteRelativeColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.btnLayerSelectNone = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
            this.btnLayerSelectAll = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
            this.lstCheckAbsolute = new Telerik.WinControls.UI.RadCheckedListBox();
            this.rbRelative = new Vista.Controls.ControlBaseClasses.ZenrolioRadRadioButton();
            this.rbAbsolute = new Vista.Controls.ControlBaseClasses.ZenrolioRadRadioButton();
            this.DeviceFreezeColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.chkDeviceFreezeTop = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.cbDeviceFreezeAction = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.zenrolioRadLabel8 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.chkDeviceFreezeBottom = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.LayerFreezeColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.cbFreezeAction = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.SourceColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.cbSource = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.label4 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.PositionOffsetColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.udOffsetDuration = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label13 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udOffsetVertical = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.udOffsetHorizontal = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.SalvoColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.cbSalvoRouter = new Vista.Controls.PropertyPanels.CommonControls.AddEditRemoveRouter();
            this.lnkClearSalvos = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
            this.lvConnections = new Vista.Controls.ControlBaseClasses.ZenrolioRadListView();
            this.StillColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.txtStillImage = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.lblStillImage = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.btnBrowse = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.FunctionKeyColPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.txtName = new Vista.Controls.PropertyPanels.CommonControls.ContentNameEditor();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollablePanelHost)).BeginInit();
            this.ScrollablePanelHost.PanelContainer.SuspendLayout();
            this.ScrollablePanelHost.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SelectOutputAuxColPanel)).BeginInit();
            this.SelectOutputAuxColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbAuxSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbOutputs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UseBackupColPanel)).BeginInit();
            this.UseBackupColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chbImmediateSwitch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblBackupSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblBackupType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBackupSourceAction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBackupSourceList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MultiViewerPresetColPanel)).BeginInit();
            this.MultiViewerPresetColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboPresetList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboMultiviewerOutputList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NetworkCommandColPanel)).BeginInit();
            this.NetworkCommandColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbNetworkCommandType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNetworkCommandCmd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udNetworkCommandPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNetworkCommandIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MixBackgroundColPanel)).BeginInit();
            this.MixBackgroundColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udBackgroundDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExternalScriptRecallColPanel)).BeginInit();
            this.ExternalScriptRecallColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udCmdKeyScript)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCmdKeyCue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCmdKeyIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SelectedDeviceColPanel)).BeginInit();
            this.SelectedDeviceColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstCheckDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AbsoluteRelativeColPanel)).BeginInit();
            this.AbsoluteRelativeColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstCheckAbsolute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRelative)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbAbsolute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DeviceFreezeColPanel)).BeginInit();
            this.DeviceFreezeColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeviceFreezeTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDeviceFreezeAction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeviceFreezeBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayerFreezeColPanel)).BeginInit();
            this.LayerFreezeColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbFreezeAction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SourceColPanel)).BeginInit();
            this.SourceColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PositionOffsetColPanel)).BeginInit();
            this.PositionOffsetColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udOffsetDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOffsetVertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOffsetHorizontal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SalvoColPanel)).BeginInit();
            this.SalvoColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lvConnections)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StillColPanel)).BeginInit();
            this.StillColPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtStillImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblStillImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FunctionKeyColPanel)).BeginInit();
            this.FunctionKeyColPanel.PanelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // ScrollablePanelHost
            // 
            this.ScrollablePanelHost.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.ScrollablePanelHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ScrollablePanelHost.Location = new System.Drawing.Point(0, 0);
            this.ScrollablePanelHost.Name = "ScrollablePanelHost";
            // 
            // ScrollablePanelHost.PanelContainer
            // 
            this.ScrollablePanelHost.PanelContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.SelectOutputAuxColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.UseBackupColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.MultiViewerPresetColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.NetworkCommandColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.MixBackgroundColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.ExternalScriptRecallColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.SelectedDeviceColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.AbsoluteRelativeColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.DeviceFreezeColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.LayerFreezeColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.SourceColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.PositionOffsetColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.SalvoColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.StillColPanel);
            this.ScrollablePanelHost.PanelContainer.Controls.Add(this.FunctionKeyColPanel);
            this.ScrollablePanelHost.PanelContainer.Size = new System.Drawing.Size(241, 2795);
            this.ScrollablePanelHost.Size = new System.Drawing.Size(260, 2797);
            this.ScrollablePanelHost.TabIndex = 1;
            this.ScrollablePanelHost.ThemeName = "CustomDarkTheme";
            // 
            // SelectOutputAuxColPanel
            // 
            this.SelectOutputAuxColPanel.AnimationFrames = 0;
            this.SelectOutputAuxColPanel.AnimationInterval = 0;
            this.SelectOutputAuxColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SelectOutputAuxColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.SelectOutputAuxColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.SelectOutputAuxColPanel.HeaderText = "Select Output Aux";
            this.SelectOutputAuxColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.SelectOutputAuxColPanel.Location = new System.Drawing.Point(0, 2811);
            this.SelectOutputAuxColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.SelectOutputAuxColPanel.Name = "SelectOutputAuxColPanel";
            this.SelectOutputAuxColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 2765, 241, 221);
            // 
            // SelectOutputAuxColPanel.PanelContainer
            // 
            this.SelectOutputAuxColPanel.PanelContainer.Controls.Add(this.cbAuxSource);
            this.SelectOutputAuxColPanel.PanelContainer.Controls.Add(this.zenrolioRadLabel3);
            this.SelectOutputAuxColPanel.PanelContainer.Controls.Add(this.cbOutputs);
            this.SelectOutputAuxColPanel.PanelContainer.Controls.Add(this.zenrolioRadLabel4);
            this.SelectOutputAuxColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.SelectOutputAuxColPanel.PanelContainer.Size = new System.Drawing.Size(241, 82);
            ((Telerik.WinControls.RadElement)(this.SelectOutputAuxColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.SelectOutputAuxColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.SelectOutputAuxColPanel.ShowHeaderLine = false;
            this.SelectOutputAuxColPanel.Size = new System.Drawing.Size(241, 112);
            this.SelectOutputAuxColPanel.TabIndex = 14;
            this.SelectOutputAuxColPanel.ThemeName = "CustomDarkTheme";
            // 
            // cbAuxSource
            // 
            this.cbAuxSource.AutoSize = false;
            this.cbAuxSource.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbAuxSource.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbAuxSource.Location = new System.Drawing.Point(85, 44);
            this.cbAuxSource.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbAuxSource.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbAuxSource.Name = "cbAuxSource";
            ((Telerik.WinControls.RadItem)(this.cbAuxSource.RootElement)).UseDefaultDisabledPaint = false;
            this.cbAuxSource.Size = new System.Drawing.Size(135, 23);
            this.cbAuxSource.TabIndex = 3;
            this.cbAuxSource.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel3
            // 
            this.zenrolioRadLabel3.AutoSize = false;
            this.zenrolioRadLabel3.BackColor = System.Drawing.Color.Transparent;
            this.zenrolioRadLabel3.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel3.Location = new System.Drawing.Point(10, 18);
            this.zenrolioRadLabel3.Name = "zenrolioRadLabel3";
            ((Telerik.WinControls.RadItem)(this.zenrolioRadLabel3.RootElement)).UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel3.Size = new System.Drawing.Size(49, 18);
            this.zenrolioRadLabel3.TabIndex = 0;
            this.zenrolioRadLabel3.Text = "Output:";
            this.zenrolioRadLabel3.ThemeName = "CustomDarkTheme";
            // 
            // cbOutputs
            // 
            this.cbOutputs.AutoSize = false;
            this.cbOutputs.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbOutputs.Location = new System.Drawing.Point(85, 15);
            this.cbOutputs.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbOutputs.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbOutputs.Name = "cbOutputs";
            ((Telerik.WinControls.RadItem)(this.cbOutputs.RootElement)).UseDefaultDisabledPaint = false;
            this.cbOutputs.Size = new System.Drawing.Size(133, 23);
            this.cbOutputs.TabIndex = 2;
            this.cbOutputs.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel4
            // 
            this.zenrolioRadLabel4.AutoSize = false;
            this.zenrolioRadLabel4.BackColor = System.Drawing.Color.Transparent;
            this.zenrolioRadLabel4.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel4.Location = new System.Drawing.Point(10, 44);
            this.zenrolioRadLabel4.Name = "zenrolioRadLabel4";
            ((Telerik.WinControls.RadItem)(this.zenrolioRadLabel4.RootElement)).UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel4.Size = new System.Drawing.Size(64, 18);
            this.zenrolioRadLabel4.TabIndex = 1;
            this.zenrolioRadLabel4.Text = "Source:";
            this.zenrolioRadLabel4.ThemeName = "CustomDarkTheme";
            // 
            // UseBackupColPanel
            // 
            this.UseBackupColPanel.AnimationFrames = 0;
            this.UseBackupColPanel.AnimationInterval = 0;
            this.UseBackupColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.UseBackupColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.UseBackupColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.UseBackupColPanel.HeaderText = "Backup Source";
            this.UseBackupColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.UseBackupColPanel.Location = new System.Drawing.Point(0, 2606);
            this.UseBackupColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.UseBackupColPanel.Name = "UseBackupColPanel";
            this.UseBackupColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 426, 238, 134);
            // 
            // UseBackupColPanel.PanelContainer
            // 
            this.UseBackupColPanel.PanelContainer.Controls.Add(this.chbImmediateSwitch);
            this.UseBackupColPanel.PanelContainer.Controls.Add(this.lblBackupSource);
            this.UseBackupColPanel.PanelContainer.Controls.Add(this.lblBackupType);
            this.UseBackupColPanel.PanelContainer.Controls.Add(this.zenrolioRadLabel7);
            this.UseBackupColPanel.PanelContainer.Controls.Add(this.zenrolioRadLabel6);
            this.UseBackupColPanel.PanelContainer.Controls.Add(this.zenrolioRadLabel9);
            this.UseBackupColPanel.PanelContainer.Controls.Add(this.cbBackupSourceAction);
            this.UseBackupColPanel.PanelContainer.Controls.Add(this.zenrolioRadLabel5);
            this.UseBackupColPanel.PanelContainer.Controls.Add(this.cbBackupSourceList);
            this.UseBackupColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.UseBackupColPanel.PanelContainer.Size = new System.Drawing.Size(241, 175);
            ((Telerik.WinControls.RadElement)(this.UseBackupColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.UseBackupColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.UseBackupColPanel.ShowHeaderLine = false;
            this.UseBackupColPanel.Size = new System.Drawing.Size(241, 205);
            this.UseBackupColPanel.TabIndex = 15;
            this.UseBackupColPanel.ThemeName = "CustomDarkTheme";
            // 
            // chbImmediateSwitch
            // 
            this.chbImmediateSwitch.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chbImmediateSwitch.Location = new System.Drawing.Point(12, 76);
            this.chbImmediateSwitch.Name = "chbImmediateSwitch";
            this.chbImmediateSwitch.Size = new System.Drawing.Size(106, 19);
            this.chbImmediateSwitch.TabIndex = 2;
            this.chbImmediateSwitch.Text = "Immediate switch";
            this.chbImmediateSwitch.ThemeName = "CustomDarkTheme";
            this.chbImmediateSwitch.CheckStateChanged += new System.EventHandler(this.edit_Complete);
            // 
            // lblBackupSource
            // 
            this.lblBackupSource.AutoSize = false;
            this.lblBackupSource.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.lblBackupSource.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblBackupSource.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblBackupSource.Location = new System.Drawing.Point(95, 138);
            this.lblBackupSource.Name = "lblBackupSource";
            ((Telerik.WinControls.RadItem)(this.lblBackupSource.RootElement)).UseDefaultDisabledPaint = false;
            this.lblBackupSource.Size = new System.Drawing.Size(123, 23);
            this.lblBackupSource.TabIndex = 4;
            this.lblBackupSource.ThemeName = "CustomDarkTheme";
            // 
            // lblBackupType
            // 
            this.lblBackupType.AutoSize = false;
            this.lblBackupType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.lblBackupType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblBackupType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblBackupType.Location = new System.Drawing.Point(95, 107);
            this.lblBackupType.Name = "lblBackupType";
            ((Telerik.WinControls.RadItem)(this.lblBackupType.RootElement)).UseDefaultDisabledPaint = false;
            this.lblBackupType.Size = new System.Drawing.Size(123, 23);
            this.lblBackupType.TabIndex = 3;
            this.lblBackupType.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel7
            // 
            this.zenrolioRadLabel7.AutoSize = false;
            this.zenrolioRadLabel7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.zenrolioRadLabel7.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel7.Location = new System.Drawing.Point(7, 138);
            this.zenrolioRadLabel7.Name = "zenrolioRadLabel7";
            ((Telerik.WinControls.RadItem)(this.zenrolioRadLabel7.RootElement)).UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel7.Size = new System.Drawing.Size(80, 23);
            this.zenrolioRadLabel7.TabIndex = 8;
            this.zenrolioRadLabel7.Text = "Backup Source:";
            this.zenrolioRadLabel7.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel6
            // 
            this.zenrolioRadLabel6.AutoSize = false;
            this.zenrolioRadLabel6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.zenrolioRadLabel6.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel6.Location = new System.Drawing.Point(7, 107);
            this.zenrolioRadLabel6.Name = "zenrolioRadLabel6";
            ((Telerik.WinControls.RadItem)(this.zenrolioRadLabel6.RootElement)).UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel6.Size = new System.Drawing.Size(80, 23);
            this.zenrolioRadLabel6.TabIndex = 7;
            this.zenrolioRadLabel6.Text = "Backup Type:";
            this.zenrolioRadLabel6.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel9
            // 
            this.zenrolioRadLabel9.AutoSize = false;
            this.zenrolioRadLabel9.BackColor = System.Drawing.Color.Transparent;
            this.zenrolioRadLabel9.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel9.Location = new System.Drawing.Point(7, 49);
            this.zenrolioRadLabel9.Name = "zenrolioRadLabel9";
            ((Telerik.WinControls.RadItem)(this.zenrolioRadLabel9.RootElement)).UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel9.Size = new System.Drawing.Size(52, 18);
            this.zenrolioRadLabel9.TabIndex = 6;
            this.zenrolioRadLabel9.Text = "Action:";
            this.zenrolioRadLabel9.ThemeName = "CustomDarkTheme";
            // 
            // cbBackupSourceAction
            // 
            this.cbBackupSourceAction.AutoSize = false;
            this.cbBackupSourceAction.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbBackupSourceAction.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbBackupSourceAction.Location = new System.Drawing.Point(83, 44);
            this.cbBackupSourceAction.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbBackupSourceAction.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbBackupSourceAction.Name = "cbBackupSourceAction";
            ((Telerik.WinControls.RadItem)(this.cbBackupSourceAction.RootElement)).UseDefaultDisabledPaint = false;
            this.cbBackupSourceAction.Size = new System.Drawing.Size(135, 23);
            this.cbBackupSourceAction.TabIndex = 1;
            this.cbBackupSourceAction.ThemeName = "CustomDarkTheme";
            this.cbBackupSourceAction.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.edit_Complete);
            // 
            // zenrolioRadLabel5
            // 
            this.zenrolioRadLabel5.AutoSize = false;
            this.zenrolioRadLabel5.BackColor = System.Drawing.Color.Transparent;
            this.zenrolioRadLabel5.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel5.Location = new System.Drawing.Point(7, 14);
            this.zenrolioRadLabel5.Name = "zenrolioRadLabel5";
            ((Telerik.WinControls.RadItem)(this.zenrolioRadLabel5.RootElement)).UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel5.Size = new System.Drawing.Size(52, 18);
            this.zenrolioRadLabel5.TabIndex = 5;
            this.zenrolioRadLabel5.Text = "Source:";
            this.zenrolioRadLabel5.ThemeName = "CustomDarkTheme";
            // 
            // cbBackupSourceList
            // 
            this.cbBackupSourceList.AutoSize = false;
            this.cbBackupSourceList.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbBackupSourceList.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbBackupSourceList.Location = new System.Drawing.Point(83, 9);
            this.cbBackupSourceList.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbBackupSourceList.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbBackupSourceList.Name = "cbBackupSourceList";
            ((Telerik.WinControls.RadItem)(this.cbBackupSourceList.RootElement)).UseDefaultDisabledPaint = false;
            this.cbBackupSourceList.Size = new System.Drawing.Size(135, 23);
            this.cbBackupSourceList.TabIndex = 0;
            this.cbBackupSourceList.ThemeName = "CustomDarkTheme";
            // 
            // MultiViewerPresetColPanel
            // 
            this.MultiViewerPresetColPanel.AnimationFrames = 0;
            this.MultiViewerPresetColPanel.AnimationInterval = 0;
            this.MultiViewerPresetColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MultiViewerPresetColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.MultiViewerPresetColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.MultiViewerPresetColPanel.HeaderText = "MultiViewer Preset";
            this.MultiViewerPresetColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.MultiViewerPresetColPanel.Location = new System.Drawing.Point(0, 2502);
            this.MultiViewerPresetColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.MultiViewerPresetColPanel.Name = "MultiViewerPresetColPanel";
            this.MultiViewerPresetColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 426, 238, 134);
            // 
            // MultiViewerPresetColPanel.PanelContainer
            // 
            this.MultiViewerPresetColPanel.PanelContainer.Controls.Add(this.cboPresetList);
            this.MultiViewerPresetColPanel.PanelContainer.Controls.Add(this.cboMultiviewerOutputList);
            this.MultiViewerPresetColPanel.PanelContainer.Controls.Add(this.zenrolioRadLabel1);
            this.MultiViewerPresetColPanel.PanelContainer.Controls.Add(this.zenrolioRadLabel2);
            this.MultiViewerPresetColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.MultiViewerPresetColPanel.PanelContainer.Size = new System.Drawing.Size(241, 74);
            ((Telerik.WinControls.RadElement)(this.MultiViewerPresetColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.MultiViewerPresetColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.MultiViewerPresetColPanel.ShowHeaderLine = false;
            this.MultiViewerPresetColPanel.Size = new System.Drawing.Size(241, 104);
            this.MultiViewerPresetColPanel.TabIndex = 13;
            this.MultiViewerPresetColPanel.ThemeName = "CustomDarkTheme";
            // 
            // cboPresetList
            // 
            this.cboPresetList.AutoSize = false;
            this.cboPresetList.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cboPresetList.Location = new System.Drawing.Point(55, 39);
            this.cboPresetList.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cboPresetList.MinimumSize = new System.Drawing.Size(0, 23);
            this.cboPresetList.Name = "cboPresetList";
            ((Telerik.WinControls.RadItem)(this.cboPresetList.RootElement)).UseDefaultDisabledPaint = false;
            this.cboPresetList.Size = new System.Drawing.Size(163, 23);
            this.cboPresetList.TabIndex = 3;
            this.cboPresetList.ThemeName = "CustomDarkTheme";
            // 
            // cboMultiviewerOutputList
            // 
            this.cboMultiviewerOutputList.AutoSize = false;
            this.cboMultiviewerOutputList.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cboMultiviewerOutputList.Location = new System.Drawing.Point(55, 10);
            this.cboMultiviewerOutputList.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cboMultiviewerOutputList.MinimumSize = new System.Drawing.Size(0, 23);
            this.cboMultiviewerOutputList.Name = "cboMultiviewerOutputList";
            ((Telerik.WinControls.RadItem)(this.cboMultiviewerOutputList.RootElement)).UseDefaultDisabledPaint = false;
            this.cboMultiviewerOutputList.Size = new System.Drawing.Size(163, 23);
            this.cboMultiviewerOutputList.TabIndex = 2;
            this.cboMultiviewerOutputList.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel1
            // 
            this.zenrolioRadLabel1.AutoSize = false;
            this.zenrolioRadLabel1.BackColor = System.Drawing.Color.Transparent;
            this.zenrolioRadLabel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel1.Location = new System.Drawing.Point(7, 13);
            this.zenrolioRadLabel1.Name = "zenrolioRadLabel1";
            ((Telerik.WinControls.RadItem)(this.zenrolioRadLabel1.RootElement)).UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel1.Size = new System.Drawing.Size(41, 18);
            this.zenrolioRadLabel1.TabIndex = 0;
            this.zenrolioRadLabel1.Text = "Output:";
            this.zenrolioRadLabel1.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel2
            // 
            this.zenrolioRadLabel2.AutoSize = false;
            this.zenrolioRadLabel2.BackColor = System.Drawing.Color.Transparent;
            this.zenrolioRadLabel2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel2.Location = new System.Drawing.Point(7, 40);
            this.zenrolioRadLabel2.Name = "zenrolioRadLabel2";
            ((Telerik.WinControls.RadItem)(this.zenrolioRadLabel2.RootElement)).UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel2.Size = new System.Drawing.Size(41, 18);
            this.zenrolioRadLabel2.TabIndex = 1;
            this.zenrolioRadLabel2.Text = "Preset:";
            this.zenrolioRadLabel2.ThemeName = "CustomDarkTheme";
            // 
            // NetworkCommandColPanel
            // 
            this.NetworkCommandColPanel.AnimationFrames = 0;
            this.NetworkCommandColPanel.AnimationInterval = 0;
            this.NetworkCommandColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.NetworkCommandColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.NetworkCommandColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.NetworkCommandColPanel.HeaderText = "Network Command";
            this.NetworkCommandColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.NetworkCommandColPanel.Location = new System.Drawing.Point(0, 2333);
            this.NetworkCommandColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.NetworkCommandColPanel.Name = "NetworkCommandColPanel";
            this.NetworkCommandColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 396, 238, 169);
            // 
            // NetworkCommandColPanel.PanelContainer
            // 
            this.NetworkCommandColPanel.PanelContainer.Controls.Add(this.cbNetworkCommandType);
            this.NetworkCommandColPanel.PanelContainer.Controls.Add(this.label9);
            this.NetworkCommandColPanel.PanelContainer.Controls.Add(this.txtNetworkCommandCmd);
            this.NetworkCommandColPanel.PanelContainer.Controls.Add(this.label11);
            this.NetworkCommandColPanel.PanelContainer.Controls.Add(this.udNetworkCommandPort);
            this.NetworkCommandColPanel.PanelContainer.Controls.Add(this.label10);
            this.NetworkCommandColPanel.PanelContainer.Controls.Add(this.txtNetworkCommandIP);
            this.NetworkCommandColPanel.PanelContainer.Controls.Add(this.label12);
            this.NetworkCommandColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.NetworkCommandColPanel.PanelContainer.Size = new System.Drawing.Size(241, 139);
            ((Telerik.WinControls.RadElement)(this.NetworkCommandColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.NetworkCommandColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.NetworkCommandColPanel.ShowHeaderLine = false;
            this.NetworkCommandColPanel.Size = new System.Drawing.Size(241, 169);
            this.NetworkCommandColPanel.TabIndex = 12;
            this.NetworkCommandColPanel.ThemeName = "CustomDarkTheme";
            // 
            // cbNetworkCommandType
            // 
            this.cbNetworkCommandType.AutoSize = false;
            this.cbNetworkCommandType.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbNetworkCommandType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbNetworkCommandType.Location = new System.Drawing.Point(83, 64);
            this.cbNetworkCommandType.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbNetworkCommandType.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbNetworkCommandType.Name = "cbNetworkCommandType";
            ((Telerik.WinControls.RadItem)(this.cbNetworkCommandType.RootElement)).UseDefaultDisabledPaint = false;
            this.cbNetworkCommandType.Size = new System.Drawing.Size(136, 23);
            this.cbNetworkCommandType.TabIndex = 3;
            this.cbNetworkCommandType.ThemeName = "CustomDarkTheme";
            this.cbNetworkCommandType.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.edit_Complete);
            // 
            // label9
            // 
            this.label9.AutoSize = false;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label9.Location = new System.Drawing.Point(10, 12);
            this.label9.Name = "label9";
            ((Telerik.WinControls.RadItem)(this.label9.RootElement)).UseDefaultDisabledPaint = false;
            this.label9.Size = new System.Drawing.Size(61, 22);
            this.label9.TabIndex = 0;
            this.label9.Text = "Server IP:";
            this.label9.ThemeName = "CustomDarkTheme";
            // 
            // txtNetworkCommandCmd
            // 
            this.txtNetworkCommandCmd.AcceptsReturn = true;
            this.txtNetworkCommandCmd.AcceptsTab = true;
            this.txtNetworkCommandCmd.AutoSize = false;
            this.txtNetworkCommandCmd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtNetworkCommandCmd.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtNetworkCommandCmd.Location = new System.Drawing.Point(7, 109);
            this.txtNetworkCommandCmd.Name = "txtNetworkCommandCmd";
            ((Telerik.WinControls.RadItem)(this.txtNetworkCommandCmd.RootElement)).UseDefaultDisabledPaint = false;
            this.txtNetworkCommandCmd.Size = new System.Drawing.Size(210, 23);
            this.txtNetworkCommandCmd.TabIndex = 4;
            this.txtNetworkCommandCmd.Text = "Command Text Here";
            this.txtNetworkCommandCmd.ThemeName = "CustomDarkTheme";
            this.txtNetworkCommandCmd.Enter += new System.EventHandler(this.edit_Begin);
            this.txtNetworkCommandCmd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edit_keydown);
            this.txtNetworkCommandCmd.Leave += new System.EventHandler(this.edit_Complete);
            // 
            // label11
            // 
            this.label11.AutoSize = false;
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label11.Location = new System.Drawing.Point(4, 87);
            this.label11.Name = "label11";
            ((Telerik.WinControls.RadItem)(this.label11.RootElement)).UseDefaultDisabledPaint = false;
            this.label11.Size = new System.Drawing.Size(67, 22);
            this.label11.TabIndex = 0;
            this.label11.Text = "Command:";
            this.label11.ThemeName = "CustomDarkTheme";
            // 
            // udNetworkCommandPort
            // 
            this.udNetworkCommandPort.AutoSize = false;
            this.udNetworkCommandPort.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udNetworkCommandPort.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udNetworkCommandPort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udNetworkCommandPort.Location = new System.Drawing.Point(83, 38);
            this.udNetworkCommandPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udNetworkCommandPort.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udNetworkCommandPort.MinimumSize = new System.Drawing.Size(0, 24);
            this.udNetworkCommandPort.Name = "udNetworkCommandPort";
            this.udNetworkCommandPort.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            ((Telerik.WinControls.RadElement)(this.udNetworkCommandPort.RootElement)).MaxSize = new System.Drawing.Size(1000, 24);
            ((Telerik.WinControls.RadElement)(this.udNetworkCommandPort.RootElement)).MinSize = new System.Drawing.Size(0, 24);
            ((Telerik.WinControls.RadItem)(this.udNetworkCommandPort.RootElement)).UseDefaultDisabledPaint = false;
            this.udNetworkCommandPort.Size = new System.Drawing.Size(136, 24);
            this.udNetworkCommandPort.TabIndex = 2;
            this.udNetworkCommandPort.TabStop = false;
            this.udNetworkCommandPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udNetworkCommandPort.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udNetworkCommandPort.ThemeName = "CustomDarkTheme";
            this.udNetworkCommandPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udNetworkCommandPort.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // label10
            // 
            this.label10.AutoSize = false;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label10.Location = new System.Drawing.Point(10, 38);
            this.label10.Name = "label10";
            ((Telerik.WinControls.RadItem)(this.label10.RootElement)).UseDefaultDisabledPaint = false;
            this.label10.Size = new System.Drawing.Size(49, 22);
            this.label10.TabIndex = 0;
            this.label10.Text = "IP Port:";
            this.label10.ThemeName = "CustomDarkTheme";
            // 
            // txtNetworkCommandIP
            // 
            this.txtNetworkCommandIP.AcceptsReturn = true;
            this.txtNetworkCommandIP.AcceptsTab = true;
            this.txtNetworkCommandIP.AutoSize = false;
            this.txtNetworkCommandIP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtNetworkCommandIP.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtNetworkCommandIP.Location = new System.Drawing.Point(83, 12);
            this.txtNetworkCommandIP.Name = "txtNetworkCommandIP";
            ((Telerik.WinControls.RadItem)(this.txtNetworkCommandIP.RootElement)).UseDefaultDisabledPaint = false;
            this.txtNetworkCommandIP.Size = new System.Drawing.Size(136, 23);
            this.txtNetworkCommandIP.TabIndex = 1;
            this.txtNetworkCommandIP.Text = "172.16.1.1";
            this.txtNetworkCommandIP.ThemeName = "CustomDarkTheme";
            this.txtNetworkCommandIP.Enter += new System.EventHandler(this.edit_Begin);
            this.txtNetworkCommandIP.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edit_keydown);
            this.txtNetworkCommandIP.Leave += new System.EventHandler(this.edit_Complete);
            // 
            // label12
            // 
            this.label12.AutoSize = false;
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label12.Location = new System.Drawing.Point(10, 64);
            this.label12.Name = "label12";
            ((Telerik.WinControls.RadItem)(this.label12.RootElement)).UseDefaultDisabledPaint = false;
            this.label12.Size = new System.Drawing.Size(38, 22);
            this.label12.TabIndex = 0;
            this.label12.Text = "Type:";
            this.label12.ThemeName = "CustomDarkTheme";
            // 
            // MixBackgroundColPanel
            // 
            this.MixBackgroundColPanel.AnimationFrames = 0;
            this.MixBackgroundColPanel.AnimationInterval = 0;
            this.MixBackgroundColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MixBackgroundColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.MixBackgroundColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.MixBackgroundColPanel.HeaderText = "Mix Background";
            this.MixBackgroundColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.MixBackgroundColPanel.Location = new System.Drawing.Point(0, 2257);
            this.MixBackgroundColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.MixBackgroundColPanel.Name = "MixBackgroundColPanel";
            this.MixBackgroundColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 366, 238, 60);
            // 
            // MixBackgroundColPanel.PanelContainer
            // 
            this.MixBackgroundColPanel.PanelContainer.Controls.Add(this.udBackgroundDuration);
            this.MixBackgroundColPanel.PanelContainer.Controls.Add(this.label8);
            this.MixBackgroundColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.MixBackgroundColPanel.PanelContainer.Size = new System.Drawing.Size(241, 46);
            ((Telerik.WinControls.RadElement)(this.MixBackgroundColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.MixBackgroundColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.MixBackgroundColPanel.ShowHeaderLine = false;
            this.MixBackgroundColPanel.Size = new System.Drawing.Size(241, 76);
            this.MixBackgroundColPanel.TabIndex = 11;
            this.MixBackgroundColPanel.ThemeName = "CustomDarkTheme";
            // 
            // udBackgroundDuration
            // 
            this.udBackgroundDuration.AutoSize = false;
            this.udBackgroundDuration.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udBackgroundDuration.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udBackgroundDuration.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udBackgroundDuration.Location = new System.Drawing.Point(83, 9);
            this.udBackgroundDuration.Maximum = new decimal(new int[] {
            32768,
            0,
            0,
            0});
            this.udBackgroundDuration.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udBackgroundDuration.MinimumSize = new System.Drawing.Size(0, 24);
            this.udBackgroundDuration.Name = "udBackgroundDuration";
            this.udBackgroundDuration.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            ((Telerik.WinControls.RadElement)(this.udBackgroundDuration.RootElement)).MaxSize = new System.Drawing.Size(1000, 24);
            ((Telerik.WinControls.RadElement)(this.udBackgroundDuration.RootElement)).MinSize = new System.Drawing.Size(0, 24);
            ((Telerik.WinControls.RadItem)(this.udBackgroundDuration.RootElement)).UseDefaultDisabledPaint = false;
            this.udBackgroundDuration.Size = new System.Drawing.Size(136, 24);
            this.udBackgroundDuration.TabIndex = 1;
            this.udBackgroundDuration.TabStop = false;
            this.udBackgroundDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udBackgroundDuration.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udBackgroundDuration.ThemeName = "CustomDarkTheme";
            this.udBackgroundDuration.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udBackgroundDuration.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // label8
            // 
            this.label8.AutoSize = false;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label8.Location = new System.Drawing.Point(12, 10);
            this.label8.Name = "label8";
            ((Telerik.WinControls.RadItem)(this.label8.RootElement)).UseDefaultDisabledPaint = false;
            this.label8.Size = new System.Drawing.Size(59, 22);
            this.label8.TabIndex = 0;
            this.label8.Text = "Duration:";
            this.label8.ThemeName = "CustomDarkTheme";
            // 
            // ExternalScriptRecallColPanel
            // 
            this.ExternalScriptRecallColPanel.AnimationFrames = 0;
            this.ExternalScriptRecallColPanel.AnimationInterval = 0;
            this.ExternalScriptRecallColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ExternalScriptRecallColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.ExternalScriptRecallColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.ExternalScriptRecallColPanel.HeaderText = "External Script Recall";
            this.ExternalScriptRecallColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.ExternalScriptRecallColPanel.Location = new System.Drawing.Point(0, 2128);
            this.ExternalScriptRecallColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.ExternalScriptRecallColPanel.Name = "ExternalScriptRecallColPanel";
            this.ExternalScriptRecallColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 336, 238, 121);
            // 
            // ExternalScriptRecallColPanel.PanelContainer
            // 
            this.ExternalScriptRecallColPanel.PanelContainer.Controls.Add(this.udCmdKeyScript);
            this.ExternalScriptRecallColPanel.PanelContainer.Controls.Add(this.label5);
            this.ExternalScriptRecallColPanel.PanelContainer.Controls.Add(this.udCmdKeyCue);
            this.ExternalScriptRecallColPanel.PanelContainer.Controls.Add(this.label7);
            this.ExternalScriptRecallColPanel.PanelContainer.Controls.Add(this.txtCmdKeyIP);
            this.ExternalScriptRecallColPanel.PanelContainer.Controls.Add(this.label6);
            this.ExternalScriptRecallColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.ExternalScriptRecallColPanel.PanelContainer.Size = new System.Drawing.Size(241, 99);
            ((Telerik.WinControls.RadElement)(this.ExternalScriptRecallColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.ExternalScriptRecallColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.ExternalScriptRecallColPanel.ShowHeaderLine = false;
            this.ExternalScriptRecallColPanel.Size = new System.Drawing.Size(241, 129);
            this.ExternalScriptRecallColPanel.TabIndex = 10;
            this.ExternalScriptRecallColPanel.ThemeName = "CustomDarkTheme";
            // 
            // udCmdKeyScript
            // 
            this.udCmdKeyScript.AutoSize = false;
            this.udCmdKeyScript.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCmdKeyScript.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCmdKeyScript.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCmdKeyScript.Location = new System.Drawing.Point(83, 35);
            this.udCmdKeyScript.Maximum = new decimal(new int[] {
            32768,
            0,
            0,
            0});
            this.udCmdKeyScript.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udCmdKeyScript.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCmdKeyScript.Name = "udCmdKeyScript";
            this.udCmdKeyScript.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            ((Telerik.WinControls.RadElement)(this.udCmdKeyScript.RootElement)).MaxSize = new System.Drawing.Size(1000, 24);
            ((Telerik.WinControls.RadElement)(this.udCmdKeyScript.RootElement)).MinSize = new System.Drawing.Size(0, 24);
            ((Telerik.WinControls.RadItem)(this.udCmdKeyScript.RootElement)).UseDefaultDisabledPaint = false;
            this.udCmdKeyScript.Size = new System.Drawing.Size(136, 24);
            this.udCmdKeyScript.TabIndex = 2;
            this.udCmdKeyScript.TabStop = false;
            this.udCmdKeyScript.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCmdKeyScript.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCmdKeyScript.ThemeName = "CustomDarkTheme";
            this.udCmdKeyScript.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCmdKeyScript.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // label5
            // 
            this.label5.AutoSize = false;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label5.Location = new System.Drawing.Point(11, 10);
            this.label5.Name = "label5";
            ((Telerik.WinControls.RadItem)(this.label5.RootElement)).UseDefaultDisabledPaint = false;
            this.label5.Size = new System.Drawing.Size(61, 22);
            this.label5.TabIndex = 0;
            this.label5.Text = "Server IP:";
            this.label5.ThemeName = "CustomDarkTheme";
            // 
            // udCmdKeyCue
            // 
            this.udCmdKeyCue.AutoSize = false;
            this.udCmdKeyCue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCmdKeyCue.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCmdKeyCue.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udCmdKeyCue.Location = new System.Drawing.Point(83, 64);
            this.udCmdKeyCue.Maximum = new decimal(new int[] {
            32768,
            0,
            0,
            0});
            this.udCmdKeyCue.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udCmdKeyCue.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCmdKeyCue.Name = "udCmdKeyCue";
            this.udCmdKeyCue.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            ((Telerik.WinControls.RadElement)(this.udCmdKeyCue.RootElement)).MaxSize = new System.Drawing.Size(1000, 24);
            ((Telerik.WinControls.RadElement)(this.udCmdKeyCue.RootElement)).MinSize = new System.Drawing.Size(0, 24);
            ((Telerik.WinControls.RadItem)(this.udCmdKeyCue.RootElement)).UseDefaultDisabledPaint = false;
            this.udCmdKeyCue.Size = new System.Drawing.Size(136, 24);
            this.udCmdKeyCue.TabIndex = 3;
            this.udCmdKeyCue.TabStop = false;
            this.udCmdKeyCue.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCmdKeyCue.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udCmdKeyCue.ThemeName = "CustomDarkTheme";
            this.udCmdKeyCue.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCmdKeyCue.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // label7
            // 
            this.label7.AutoSize = false;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label7.Location = new System.Drawing.Point(11, 67);
            this.label7.Name = "label7";
            ((Telerik.WinControls.RadItem)(this.label7.RootElement)).UseDefaultDisabledPaint = false;
            this.label7.Size = new System.Drawing.Size(62, 22);
            this.label7.TabIndex = 0;
            this.label7.Text = "Script Cue:";
            this.label7.ThemeName = "CustomDarkTheme";
            // 
            // txtCmdKeyIP
            // 
            this.txtCmdKeyIP.AcceptsReturn = true;
            this.txtCmdKeyIP.AcceptsTab = true;
            this.txtCmdKeyIP.AutoSize = false;
            this.txtCmdKeyIP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtCmdKeyIP.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtCmdKeyIP.Location = new System.Drawing.Point(83, 7);
            this.txtCmdKeyIP.Name = "txtCmdKeyIP";
            ((Telerik.WinControls.RadItem)(this.txtCmdKeyIP.RootElement)).UseDefaultDisabledPaint = false;
            this.txtCmdKeyIP.Size = new System.Drawing.Size(136, 23);
            this.txtCmdKeyIP.TabIndex = 1;
            this.txtCmdKeyIP.Text = "172.16.1.1";
            this.txtCmdKeyIP.ThemeName = "CustomDarkTheme";
            this.txtCmdKeyIP.Enter += new System.EventHandler(this.edit_Begin);
            this.txtCmdKeyIP.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edit_keydown);
            this.txtCmdKeyIP.Leave += new System.EventHandler(this.edit_Complete);
            // 
            // label6
            // 
            this.label6.AutoSize = false;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label6.Location = new System.Drawing.Point(11, 39);
            this.label6.Name = "label6";
            ((Telerik.WinControls.RadItem)(this.label6.RootElement)).UseDefaultDisabledPaint = false;
            this.label6.Size = new System.Drawing.Size(59, 22);
            this.label6.TabIndex = 0;
            this.label6.Text = "Script ID:";
            this.label6.ThemeName = "CustomDarkTheme";
            // 
            // SelectedDeviceColPanel
            // 
            this.SelectedDeviceColPanel.AnimationFrames = 0;
            this.SelectedDeviceColPanel.AnimationInterval = 0;
            this.SelectedDeviceColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SelectedDeviceColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.SelectedDeviceColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.SelectedDeviceColPanel.HeaderText = "Selected Devices";
            this.SelectedDeviceColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.SelectedDeviceColPanel.Location = new System.Drawing.Point(0, 1805);
            this.SelectedDeviceColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.SelectedDeviceColPanel.Name = "SelectedDeviceColPanel";
            this.SelectedDeviceColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 306, 238, 185);
            // 
            // SelectedDeviceColPanel.PanelContainer
            // 
            this.SelectedDeviceColPanel.PanelContainer.Controls.Add(this.lstCheckDevices);
            this.SelectedDeviceColPanel.PanelContainer.Controls.Add(this.btnDeviceSelectNone);
            this.SelectedDeviceColPanel.PanelContainer.Controls.Add(this.btnDeviceSelectAll);
            this.SelectedDeviceColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.SelectedDeviceColPanel.PanelContainer.Size = new System.Drawing.Size(241, 293);
            ((Telerik.WinControls.RadElement)(this.SelectedDeviceColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.SelectedDeviceColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.SelectedDeviceColPanel.ShowHeaderLine = false;
            this.SelectedDeviceColPanel.Size = new System.Drawing.Size(241, 323);
            this.SelectedDeviceColPanel.TabIndex = 9;
            this.SelectedDeviceColPanel.ThemeName = "CustomDarkTheme";
            // 
            // lstCheckDevices
            // 
            this.lstCheckDevices.CheckOnClickMode = Telerik.WinControls.UI.CheckOnClickMode.FirstClick;
            this.lstCheckDevices.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            listViewDataItem1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            listViewDataItem1.Text = "Line 1";
            listViewDataItem2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            listViewDataItem2.Text = "Line 2";
            listViewDataItem3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            listViewDataItem3.Text = "Line 3";
            listViewDataItem4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            listViewDataItem4.Text = "Line 4";
            listViewDataItem5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            listViewDataItem5.Text = "Line 5";
            listViewDataItem6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            listViewDataItem6.Text = "Line 6";
            listViewDataItem7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            listViewDataItem7.Text = "Line 7";
            listViewDataItem8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            listViewDataItem8.Text = "Line 8";
            this.lstCheckDevices.Items.AddRange(new Telerik.WinControls.UI.ListViewDataItem[] {
            listViewDataItem1,
            listViewDataItem2,
            listViewDataItem3,
            listViewDataItem4,
            listViewDataItem5,
            listViewDataItem6,
            listViewDataItem7,
            listViewDataItem8});
            this.lstCheckDevices.Location = new System.Drawing.Point(3, 24);
            this.lstCheckDevices.MultiSelect = true;
            this.lstCheckDevices.Name = "lstCheckDevices";
            this.lstCheckDevices.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.lstCheckDevices.Size = new System.Drawing.Size(218, 263);
            this.lstCheckDevices.TabIndex = 0;
            this.lstCheckDevices.ThemeName = "CustomDarkTheme";
            this.lstCheckDevices.ItemCheckedChanged += new Telerik.WinControls.UI.ListViewItemEventHandler(this.lstCheckDevices_CheckedChanged);
            ((Telerik.WinControls.RadItem)((Telerik.WinControls.UI.RadListViewElement)(this.lstCheckDevices.GetChildAt(0)))).EnableBorderHighlight = false;
            ((Telerik.WinControls.RadElement)((Telerik.WinControls.UI.RadListViewElement)(this.lstCheckDevices.GetChildAt(0)))).Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            // 
            // btnDeviceSelectNone
            // 
            this.btnDeviceSelectNone.AutoSize = true;
            this.btnDeviceSelectNone.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnDeviceSelectNone.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
            this.btnDeviceSelectNone.Location = new System.Drawing.Point(155, 6);
            this.btnDeviceSelectNone.Name = "btnDeviceSelectNone";
            this.btnDeviceSelectNone.Size = new System.Drawing.Size(79, 20);
            this.btnDeviceSelectNone.TabIndex = 1;
            this.btnDeviceSelectNone.TabStop = true;
            this.btnDeviceSelectNone.Text = "Select None";
            this.btnDeviceSelectNone.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnDeviceSelectNone_Click);
            // 
            // btnDeviceSelectAll
            // 
            this.btnDeviceSelectAll.AutoSize = true;
            this.btnDeviceSelectAll.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnDeviceSelectAll.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
            this.btnDeviceSelectAll.Location = new System.Drawing.Point(97, 6);
            this.btnDeviceSelectAll.Name = "btnDeviceSelectAll";
            this.btnDeviceSelectAll.Size = new System.Drawing.Size(63, 20);
            this.btnDeviceSelectAll.TabIndex = 0;
            this.btnDeviceSelectAll.TabStop = true;
            this.btnDeviceSelectAll.Text = "Select All";
            this.btnDeviceSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnDeviceSelectAll_Click);
            // 
            // AbsoluteRelativeColPanel
            // 
            this.AbsoluteRelativeColPanel.AnimationFrames = 0;
            this.AbsoluteRelativeColPanel.AnimationInterval = 0;
            this.AbsoluteRelativeColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.AbsoluteRelativeColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.AbsoluteRelativeColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.AbsoluteRelativeColPanel.HeaderText = "Absolute / Relative";
            this.AbsoluteRelativeColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.AbsoluteRelativeColPanel.Location = new System.Drawing.Point(0, 1234);
            this.AbsoluteRelativeColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.AbsoluteRelativeColPanel.Name = "AbsoluteRelativeColPanel";
            this.AbsoluteRelativeColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 276, 238, 571);
            // 
            // AbsoluteRelativeColPanel.PanelContainer
            // 
            this.AbsoluteRelativeColPanel.PanelContainer.Controls.Add(this.btnLayerSelectNone);
            this.AbsoluteRelativeColPanel.PanelContainer.Controls.Add(this.btnLayerSelectAll);
            this.AbsoluteRelativeColPanel.PanelContainer.Controls.Add(this.lstCheckAbsolute);
            this.AbsoluteRelativeColPanel.PanelContainer.Controls.Add(this.rbRelative);
            this.AbsoluteRelativeColPanel.PanelContainer.Controls.Add(this.rbAbsolute);
            this.AbsoluteRelativeColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.AbsoluteRelativeColPanel.PanelContainer.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.AbsoluteRelativeColPanel.PanelContainer.Size = new System.Drawing.Size(241, 541);
            ((Telerik.WinControls.RadElement)(this.AbsoluteRelativeColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.AbsoluteRelativeColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.AbsoluteRelativeColPanel.ShowHeaderLine = false;
            this.AbsoluteRelativeColPanel.Size = new System.Drawing.Size(241, 571);
            this.AbsoluteRelativeColPanel.TabIndex = 8;
            this.AbsoluteRelativeColPanel.ThemeName = "CustomDarkTheme";
            // 
            // btnLayerSelectNone
            // 
            this.btnLayerSelectNone.AutoSize = true;
            this.btnLayerSelectNone.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnLayerSelectNone.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
            this.btnLayerSelectNone.Location = new System.Drawing.Point(158, 3);
            this.btnLayerSelectNone.Name = "btnLayerSelectNone";
            this.btnLayerSelectNone.Size = new System.Drawing.Size(79, 20);
            this.btnLayerSelectNone.TabIndex = 5;
            this.btnLayerSelectNone.TabStop = true;
            this.btnLayerSelectNone.Text = "Select None";
            this.btnLayerSelectNone.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnLayerSelectNone_Click);
            // 
            // btnLayerSelectAll
            // 
            this.btnLayerSelectAll.AutoSize = true;
            this.btnLayerSelectAll.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnLayerSelectAll.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
            this.btnLayerSelectAll.Location = new System.Drawing.Point(100, 3);
            this.btnLayerSelectAll.Name = "btnLayerSelectAll";
            this.btnLayerSelectAll.Size = new System.Drawing.Size(63, 20);
            this.btnLayerSelectAll.TabIndex = 4;
            this.btnLayerSelectAll.TabStop = true;
            this.btnLayerSelectAll.Text = "Select All";
            this.btnLayerSelectAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnLayerSelectAll_Click);
            // 
            // lstCheckAbsolute
            // 
            this.lstCheckAbsolute.CheckOnClickMode = Telerik.WinControls.UI.CheckOnClickMode.FirstClick;
            this.lstCheckAbsolute.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lstCheckAbsolute.Location = new System.Drawing.Point(0, 50);
            this.lstCheckAbsolute.MultiSelect = true;
            this.lstCheckAbsolute.Name = "lstCheckAbsolute";
            this.lstCheckAbsolute.SelectLastAddedItem = false;
            this.lstCheckAbsolute.Size = new System.Drawing.Size(218, 485);
            this.lstCheckAbsolute.TabIndex = 3;
            this.lstCheckAbsolute.ThemeName = "CustomDarkTheme";
            this.lstCheckAbsolute.ItemCheckedChanged += new Telerik.WinControls.UI.ListViewItemEventHandler(this.lstCheckAbsolute_CheckedChanged);
            // 
            // rbRelative
            // 
            this.rbRelative.BackColor = System.Drawing.Color.Transparent;
            this.rbRelative.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.rbRelative.Location = new System.Drawing.Point(0, 26);
            this.rbRelative.Name = "rbRelative";
            ((Telerik.WinControls.RadItem)(this.rbRelative.RootElement)).UseDefaultDisabledPaint = false;
            this.rbRelative.Size = new System.Drawing.Size(61, 19);
            this.rbRelative.TabIndex = 1;
            this.rbRelative.Text = "Relative";
            this.rbRelative.ThemeName = "CustomDarkTheme";
            this.rbRelative.CheckStateChanged += new System.EventHandler(this.check_changed);
            // 
            // rbAbsolute
            // 
            this.rbAbsolute.BackColor = System.Drawing.Color.Transparent;
            this.rbAbsolute.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.rbAbsolute.Location = new System.Drawing.Point(0, 5);
            this.rbAbsolute.Name = "rbAbsolute";
            ((Telerik.WinControls.RadItem)(this.rbAbsolute.RootElement)).UseDefaultDisabledPaint = false;
            this.rbAbsolute.Size = new System.Drawing.Size(65, 19);
            this.rbAbsolute.TabIndex = 2;
            this.rbAbsolute.Text = "Absolute";
            this.rbAbsolute.ThemeName = "CustomDarkTheme";
            this.rbAbsolute.CheckStateChanged += new System.EventHandler(this.check_changed);
            // 
            // DeviceFreezeColPanel
            // 
            this.DeviceFreezeColPanel.AnimationFrames = 0;
            this.DeviceFreezeColPanel.AnimationInterval = 0;
            this.DeviceFreezeColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.DeviceFreezeColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.DeviceFreezeColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.DeviceFreezeColPanel.HeaderText = "Device Freeze Options";
            this.DeviceFreezeColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.DeviceFreezeColPanel.Location = new System.Drawing.Point(0, 1120);
            this.DeviceFreezeColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.DeviceFreezeColPanel.Name = "DeviceFreezeColPanel";
            this.DeviceFreezeColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 246, 238, 108);
            // 
            // DeviceFreezeColPanel.PanelContainer
            // 
            this.DeviceFreezeColPanel.PanelContainer.Controls.Add(this.chkDeviceFreezeTop);
            this.DeviceFreezeColPanel.PanelContainer.Controls.Add(this.cbDeviceFreezeAction);
            this.DeviceFreezeColPanel.PanelContainer.Controls.Add(this.zenrolioRadLabel8);
            this.DeviceFreezeColPanel.PanelContainer.Controls.Add(this.chkDeviceFreezeBottom);
            this.DeviceFreezeColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.DeviceFreezeColPanel.PanelContainer.Size = new System.Drawing.Size(241, 84);
            ((Telerik.WinControls.RadElement)(this.DeviceFreezeColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.DeviceFreezeColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.DeviceFreezeColPanel.ShowHeaderLine = false;
            this.DeviceFreezeColPanel.Size = new System.Drawing.Size(241, 114);
            this.DeviceFreezeColPanel.TabIndex = 7;
            this.DeviceFreezeColPanel.ThemeName = "CustomDarkTheme";
            // 
            // chkDeviceFreezeTop
            // 
            this.chkDeviceFreezeTop.BackColor = System.Drawing.Color.Transparent;
            this.chkDeviceFreezeTop.CheckAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.chkDeviceFreezeTop.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkDeviceFreezeTop.Location = new System.Drawing.Point(80, 33);
            this.chkDeviceFreezeTop.Name = "chkDeviceFreezeTop";
            this.chkDeviceFreezeTop.Size = new System.Drawing.Size(138, 19);
            this.chkDeviceFreezeTop.TabIndex = 0;
            this.chkDeviceFreezeTop.Text = "Control Top / PGM Layer";
            this.chkDeviceFreezeTop.ThemeName = "CustomDarkTheme";
            this.chkDeviceFreezeTop.CheckStateChanged += new System.EventHandler(this.edit_Complete);
            // 
            // cbDeviceFreezeAction
            // 
            this.cbDeviceFreezeAction.AutoSize = false;
            this.cbDeviceFreezeAction.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbDeviceFreezeAction.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbDeviceFreezeAction.Location = new System.Drawing.Point(97, 4);
            this.cbDeviceFreezeAction.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbDeviceFreezeAction.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbDeviceFreezeAction.Name = "cbDeviceFreezeAction";
            ((Telerik.WinControls.RadItem)(this.cbDeviceFreezeAction.RootElement)).UseDefaultDisabledPaint = false;
            this.cbDeviceFreezeAction.Size = new System.Drawing.Size(121, 23);
            this.cbDeviceFreezeAction.TabIndex = 1;
            this.cbDeviceFreezeAction.ThemeName = "CustomDarkTheme";
            this.cbDeviceFreezeAction.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.edit_Complete);
            // 
            // zenrolioRadLabel8
            // 
            this.zenrolioRadLabel8.AutoSize = false;
            this.zenrolioRadLabel8.BackColor = System.Drawing.Color.Transparent;
            this.zenrolioRadLabel8.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.zenrolioRadLabel8.Location = new System.Drawing.Point(22, 8);
            this.zenrolioRadLabel8.Name = "zenrolioRadLabel8";
            ((Telerik.WinControls.RadItem)(this.zenrolioRadLabel8.RootElement)).UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel8.Size = new System.Drawing.Size(79, 22);
            this.zenrolioRadLabel8.TabIndex = 1;
            this.zenrolioRadLabel8.Text = "Freeze Action:";
            this.zenrolioRadLabel8.ThemeName = "CustomDarkTheme";
            // 
            // chkDeviceFreezeBottom
            // 
            this.chkDeviceFreezeBottom.BackColor = System.Drawing.Color.Transparent;
            this.chkDeviceFreezeBottom.CheckAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.chkDeviceFreezeBottom.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkDeviceFreezeBottom.Location = new System.Drawing.Point(65, 57);
            this.chkDeviceFreezeBottom.Name = "chkDeviceFreezeBottom";
            this.chkDeviceFreezeBottom.Size = new System.Drawing.Size(154, 19);
            this.chkDeviceFreezeBottom.TabIndex = 0;
            this.chkDeviceFreezeBottom.Text = "Control Bottom / PVW Layer";
            this.chkDeviceFreezeBottom.ThemeName = "CustomDarkTheme";
            this.chkDeviceFreezeBottom.CheckStateChanged += new System.EventHandler(this.edit_Complete);
            // 
            // LayerFreezeColPanel
            // 
            this.LayerFreezeColPanel.AnimationFrames = 0;
            this.LayerFreezeColPanel.AnimationInterval = 0;
            this.LayerFreezeColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LayerFreezeColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.LayerFreezeColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.LayerFreezeColPanel.HeaderText = "Layer Freeze Options";
            this.LayerFreezeColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.LayerFreezeColPanel.Location = new System.Drawing.Point(0, 1047);
            this.LayerFreezeColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.LayerFreezeColPanel.Name = "LayerFreezeColPanel";
            this.LayerFreezeColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 216, 238, 66);
            // 
            // LayerFreezeColPanel.PanelContainer
            // 
            this.LayerFreezeColPanel.PanelContainer.Controls.Add(this.cbFreezeAction);
            this.LayerFreezeColPanel.PanelContainer.Controls.Add(this.label1);
            this.LayerFreezeColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.LayerFreezeColPanel.PanelContainer.Size = new System.Drawing.Size(241, 43);
            ((Telerik.WinControls.RadElement)(this.LayerFreezeColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.LayerFreezeColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.LayerFreezeColPanel.ShowHeaderLine = false;
            this.LayerFreezeColPanel.Size = new System.Drawing.Size(241, 73);
            this.LayerFreezeColPanel.TabIndex = 6;
            this.LayerFreezeColPanel.ThemeName = "CustomDarkTheme";
            // 
            // cbFreezeAction
            // 
            this.cbFreezeAction.AutoSize = false;
            this.cbFreezeAction.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbFreezeAction.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbFreezeAction.Location = new System.Drawing.Point(95, 9);
            this.cbFreezeAction.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbFreezeAction.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbFreezeAction.Name = "cbFreezeAction";
            ((Telerik.WinControls.RadItem)(this.cbFreezeAction.RootElement)).UseDefaultDisabledPaint = false;
            this.cbFreezeAction.Size = new System.Drawing.Size(123, 23);
            this.cbFreezeAction.TabIndex = 1;
            this.cbFreezeAction.ThemeName = "CustomDarkTheme";
            this.cbFreezeAction.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.edit_Complete);
            // 
            // label1
            // 
            this.label1.AutoSize = false;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label1.Location = new System.Drawing.Point(20, 13);
            this.label1.Name = "label1";
            ((Telerik.WinControls.RadItem)(this.label1.RootElement)).UseDefaultDisabledPaint = false;
            this.label1.Size = new System.Drawing.Size(79, 22);
            this.label1.TabIndex = 1;
            this.label1.Text = "Freeze Action:";
            this.label1.ThemeName = "CustomDarkTheme";
            // 
            // SourceColPanel
            // 
            this.SourceColPanel.AnimationFrames = 0;
            this.SourceColPanel.AnimationInterval = 0;
            this.SourceColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SourceColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.SourceColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.SourceColPanel.HeaderText = "Source Options";
            this.SourceColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.SourceColPanel.Location = new System.Drawing.Point(0, 977);
            this.SourceColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.SourceColPanel.Name = "SourceColPanel";
            this.SourceColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 186, 238, 66);
            // 
            // SourceColPanel.PanelContainer
            // 
            this.SourceColPanel.PanelContainer.Controls.Add(this.cbSource);
            this.SourceColPanel.PanelContainer.Controls.Add(this.label4);
            this.SourceColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.SourceColPanel.PanelContainer.Size = new System.Drawing.Size(241, 40);
            ((Telerik.WinControls.RadElement)(this.SourceColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.SourceColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.SourceColPanel.ShowHeaderLine = false;
            this.SourceColPanel.Size = new System.Drawing.Size(241, 70);
            this.SourceColPanel.TabIndex = 5;
            this.SourceColPanel.ThemeName = "CustomDarkTheme";
            // 
            // cbSource
            // 
            this.cbSource.AutoSize = false;
            this.cbSource.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbSource.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbSource.Location = new System.Drawing.Point(68, 7);
            this.cbSource.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbSource.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbSource.Name = "cbSource";
            ((Telerik.WinControls.RadItem)(this.cbSource.RootElement)).UseDefaultDisabledPaint = false;
            this.cbSource.Size = new System.Drawing.Size(150, 23);
            this.cbSource.TabIndex = 1;
            this.cbSource.ThemeName = "CustomDarkTheme";
            this.cbSource.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.edit_Complete);
            // 
            // label4
            // 
            this.label4.AutoSize = false;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label4.Location = new System.Drawing.Point(20, 9);
            this.label4.Name = "label4";
            ((Telerik.WinControls.RadItem)(this.label4.RootElement)).UseDefaultDisabledPaint = false;
            this.label4.Size = new System.Drawing.Size(50, 22);
            this.label4.TabIndex = 0;
            this.label4.Text = "Source:";
            this.label4.ThemeName = "CustomDarkTheme";
            // 
            // PositionOffsetColPanel
            // 
            this.PositionOffsetColPanel.AnimationFrames = 0;
            this.PositionOffsetColPanel.AnimationInterval = 0;
            this.PositionOffsetColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.PositionOffsetColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.PositionOffsetColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.PositionOffsetColPanel.HeaderText = "Position Offset Options";
            this.PositionOffsetColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.PositionOffsetColPanel.Location = new System.Drawing.Point(0, 836);
            this.PositionOffsetColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.PositionOffsetColPanel.Name = "PositionOffsetColPanel";
            this.PositionOffsetColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 126, 238, 132);
            // 
            // PositionOffsetColPanel.PanelContainer
            // 
            this.PositionOffsetColPanel.PanelContainer.Controls.Add(this.udOffsetDuration);
            this.PositionOffsetColPanel.PanelContainer.Controls.Add(this.label2);
            this.PositionOffsetColPanel.PanelContainer.Controls.Add(this.label13);
            this.PositionOffsetColPanel.PanelContainer.Controls.Add(this.label3);
            this.PositionOffsetColPanel.PanelContainer.Controls.Add(this.udOffsetVertical);
            this.PositionOffsetColPanel.PanelContainer.Controls.Add(this.udOffsetHorizontal);
            this.PositionOffsetColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.PositionOffsetColPanel.PanelContainer.Size = new System.Drawing.Size(241, 111);
            ((Telerik.WinControls.RadElement)(this.PositionOffsetColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.PositionOffsetColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.PositionOffsetColPanel.ShowHeaderLine = false;
            this.PositionOffsetColPanel.Size = new System.Drawing.Size(241, 141);
            this.PositionOffsetColPanel.TabIndex = 3;
            this.PositionOffsetColPanel.ThemeName = "CustomDarkTheme";
            // 
            // udOffsetDuration
            // 
            this.udOffsetDuration.AutoSize = false;
            this.udOffsetDuration.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udOffsetDuration.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udOffsetDuration.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udOffsetDuration.Location = new System.Drawing.Point(112, 73);
            this.udOffsetDuration.Maximum = new decimal(new int[] {
            32768,
            0,
            0,
            0});
            this.udOffsetDuration.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udOffsetDuration.MinimumSize = new System.Drawing.Size(0, 24);
            this.udOffsetDuration.Name = "udOffsetDuration";
            this.udOffsetDuration.NullableValue = new decimal(new int[] {
            60,
            0,
            0,
            0});
            ((Telerik.WinControls.RadElement)(this.udOffsetDuration.RootElement)).MaxSize = new System.Drawing.Size(1000, 24);
            ((Telerik.WinControls.RadElement)(this.udOffsetDuration.RootElement)).MinSize = new System.Drawing.Size(0, 24);
            ((Telerik.WinControls.RadItem)(this.udOffsetDuration.RootElement)).UseDefaultDisabledPaint = false;
            this.udOffsetDuration.Size = new System.Drawing.Size(108, 24);
            this.udOffsetDuration.TabIndex = 4;
            this.udOffsetDuration.TabStop = false;
            this.udOffsetDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udOffsetDuration.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udOffsetDuration.ThemeName = "CustomDarkTheme";
            this.udOffsetDuration.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.udOffsetDuration.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // label2
            // 
            this.label2.AutoSize = false;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label2.Location = new System.Drawing.Point(11, 15);
            this.label2.Name = "label2";
            ((Telerik.WinControls.RadItem)(this.label2.RootElement)).UseDefaultDisabledPaint = false;
            this.label2.Size = new System.Drawing.Size(91, 22);
            this.label2.TabIndex = 0;
            this.label2.Text = "Vertical Offset:";
            this.label2.ThemeName = "CustomDarkTheme";
            // 
            // label13
            // 
            this.label13.AutoSize = false;
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label13.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label13.Location = new System.Drawing.Point(11, 74);
            this.label13.Name = "label13";
            ((Telerik.WinControls.RadItem)(this.label13.RootElement)).UseDefaultDisabledPaint = false;
            this.label13.Size = new System.Drawing.Size(59, 22);
            this.label13.TabIndex = 3;
            this.label13.Text = "Duration:";
            this.label13.ThemeName = "CustomDarkTheme";
            // 
            // label3
            // 
            this.label3.AutoSize = false;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label3.Location = new System.Drawing.Point(11, 45);
            this.label3.Name = "label3";
            ((Telerik.WinControls.RadItem)(this.label3.RootElement)).UseDefaultDisabledPaint = false;
            this.label3.Size = new System.Drawing.Size(94, 22);
            this.label3.TabIndex = 0;
            this.label3.Text = "Horizontal Offset:";
            this.label3.ThemeName = "CustomDarkTheme";
            // 
            // udOffsetVertical
            // 
            this.udOffsetVertical.AutoSize = false;
            this.udOffsetVertical.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udOffsetVertical.DecimalPlaces = 4;
            this.udOffsetVertical.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udOffsetVertical.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udOffsetVertical.Increment = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.udOffsetVertical.Location = new System.Drawing.Point(112, 14);
            this.udOffsetVertical.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.udOffsetVertical.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udOffsetVertical.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            -2147483648});
            this.udOffsetVertical.MinimumSize = new System.Drawing.Size(0, 24);
            this.udOffsetVertical.Name = "udOffsetVertical";
            this.udOffsetVertical.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            ((Telerik.WinControls.RadElement)(this.udOffsetVertical.RootElement)).MaxSize = new System.Drawing.Size(1000, 24);
            ((Telerik.WinControls.RadElement)(this.udOffsetVertical.RootElement)).MinSize = new System.Drawing.Size(0, 24);
            ((Telerik.WinControls.RadItem)(this.udOffsetVertical.RootElement)).UseDefaultDisabledPaint = false;
            this.udOffsetVertical.Size = new System.Drawing.Size(108, 24);
            this.udOffsetVertical.TabIndex = 1;
            this.udOffsetVertical.TabStop = false;
            this.udOffsetVertical.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udOffsetVertical.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udOffsetVertical.ThemeName = "CustomDarkTheme";
            this.udOffsetVertical.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udOffsetVertical.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // udOffsetHorizontal
            // 
            this.udOffsetHorizontal.AutoSize = false;
            this.udOffsetHorizontal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udOffsetHorizontal.DecimalPlaces = 4;
            this.udOffsetHorizontal.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udOffsetHorizontal.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udOffsetHorizontal.Increment = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.udOffsetHorizontal.Location = new System.Drawing.Point(112, 44);
            this.udOffsetHorizontal.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.udOffsetHorizontal.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udOffsetHorizontal.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            -2147483648});
            this.udOffsetHorizontal.MinimumSize = new System.Drawing.Size(0, 24);
            this.udOffsetHorizontal.Name = "udOffsetHorizontal";
            this.udOffsetHorizontal.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            ((Telerik.WinControls.RadElement)(this.udOffsetHorizontal.RootElement)).MaxSize = new System.Drawing.Size(1000, 24);
            ((Telerik.WinControls.RadElement)(this.udOffsetHorizontal.RootElement)).MinSize = new System.Drawing.Size(0, 24);
            ((Telerik.WinControls.RadItem)(this.udOffsetHorizontal.RootElement)).UseDefaultDisabledPaint = false;
            this.udOffsetHorizontal.Size = new System.Drawing.Size(108, 24);
            this.udOffsetHorizontal.TabIndex = 2;
            this.udOffsetHorizontal.TabStop = false;
            this.udOffsetHorizontal.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udOffsetHorizontal.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udOffsetHorizontal.ThemeName = "CustomDarkTheme";
            this.udOffsetHorizontal.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udOffsetHorizontal.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // SalvoColPanel
            // 
            this.SalvoColPanel.AnimationFrames = 0;
            this.SalvoColPanel.AnimationInterval = 0;
            this.SalvoColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SalvoColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.SalvoColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.SalvoColPanel.HeaderText = "Salvo Options";
            this.SalvoColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.SalvoColPanel.Location = new System.Drawing.Point(0, 182);
            this.SalvoColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.SalvoColPanel.Name = "SalvoColPanel";
            this.SalvoColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 96, 238, 654);
            // 
            // SalvoColPanel.PanelContainer
            // 
            this.SalvoColPanel.PanelContainer.Controls.Add(this.cbSalvoRouter);
            this.SalvoColPanel.PanelContainer.Controls.Add(this.lnkClearSalvos);
            this.SalvoColPanel.PanelContainer.Controls.Add(this.lvConnections);
            this.SalvoColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.SalvoColPanel.PanelContainer.Size = new System.Drawing.Size(241, 624);
            ((Telerik.WinControls.RadElement)(this.SalvoColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.SalvoColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.SalvoColPanel.ShowHeaderLine = false;
            this.SalvoColPanel.Size = new System.Drawing.Size(241, 654);
            this.SalvoColPanel.TabIndex = 2;
            this.SalvoColPanel.ThemeName = "CustomDarkTheme";
            // 
            // cbSalvoRouter
            // 
            this.cbSalvoRouter.AllowRemove = false;
            this.cbSalvoRouter.BackColor = System.Drawing.Color.Transparent;
            this.cbSalvoRouter.CurrentRouter = null;
            this.cbSalvoRouter.CurrentRouterID = -1;
            this.cbSalvoRouter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.cbSalvoRouter.Location = new System.Drawing.Point(10, 0);
            this.cbSalvoRouter.MaximumSize = new System.Drawing.Size(326, 48);
            this.cbSalvoRouter.MinimumSize = new System.Drawing.Size(0, 48);
            this.cbSalvoRouter.Name = "cbSalvoRouter";
            this.cbSalvoRouter.Padding = new System.Windows.Forms.Padding(0, 5, 5, 0);
            this.cbSalvoRouter.SelectedIndex = -1;
            this.cbSalvoRouter.Size = new System.Drawing.Size(214, 48);
            this.cbSalvoRouter.TabIndex = 0;
            this.cbSalvoRouter.UndefinedDisplayType = Vista.Controls.PropertyPanels.CommonControls.AddEditRemoveRouter.UndefinedDisplay.DirectToLayer;
            this.cbSalvoRouter.SelectedRouterChanged += new System.EventHandler(this.edit_Complete);
            this.cbSalvoRouter.PropertyInfoClicked += new PropertyInfoHandler(this.cbSalvoRouter_PropertyInfoClicked);
            // 
            // lnkClearSalvos
            // 
            this.lnkClearSalvos.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.lnkClearSalvos.AutoSize = true;
            this.lnkClearSalvos.BackColor = System.Drawing.Color.Transparent;
            this.lnkClearSalvos.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lnkClearSalvos.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
            this.lnkClearSalvos.Location = new System.Drawing.Point(152, 51);
            this.lnkClearSalvos.Name = "lnkClearSalvos";
            this.lnkClearSalvos.Size = new System.Drawing.Size(81, 20);
            this.lnkClearSalvos.TabIndex = 1;
            this.lnkClearSalvos.TabStop = true;
            this.lnkClearSalvos.Text = "Clear Salvos";
            this.lnkClearSalvos.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.lnkClearSalvos.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(104)))), ((int)(((byte)(142)))));
            this.lnkClearSalvos.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkClearSalvos_LinkClicked);
            // 
            // lvConnections
            // 
            listViewDetailColumn1.HeaderText = "PatchOutput";
            listViewDetailColumn1.Width = 80F;
            listViewDetailColumn2.HeaderText = "Input";
            listViewDetailColumn2.Width = 90F;
            this.lvConnections.Columns.AddRange(new Telerik.WinControls.UI.ListViewDetailColumn[] {
            listViewDetailColumn1,
            listViewDetailColumn2});
            this.lvConnections.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lvConnections.ItemSize = new System.Drawing.Size(200, 22);
            this.lvConnections.ItemSpacing = 1;
            this.lvConnections.Location = new System.Drawing.Point(0, 70);
            this.lvConnections.Name = "lvConnections";
            this.lvConnections.ShowGridLines = true;
            this.lvConnections.Size = new System.Drawing.Size(218, 548);
            this.lvConnections.TabIndex = 4;
            this.lvConnections.ThemeName = "CustomDarkTheme";
            this.lvConnections.ViewType = Telerik.WinControls.UI.ListViewType.DetailsView;
            this.lvConnections.ItemMouseUp += new Telerik.WinControls.UI.ListViewItemMouseEventHandler(this.lvConnections_ItemMouseUp);
            this.lvConnections.EditorRequired += new Telerik.WinControls.UI.ListViewItemEditorRequiredEventHandler(this.LvConnections_EditorRequired);
            this.lvConnections.EditorInitialized += new Telerik.WinControls.UI.ListViewItemEditorInitializedEventHandler(this.LvConnections_EditorInitialized);
            this.lvConnections.ItemEditing += new Telerik.WinControls.UI.ListViewItemEditingEventHandler(this.lvConnections_ItemEditing);
            this.lvConnections.Leave += new System.EventHandler(this.lvConnections_Leave);
            this.lvConnections.Resize += new System.EventHandler(this.lvConnections_Resize);
            // 
            // StillColPanel
            // 
            this.StillColPanel.AnimationFrames = 0;
            this.StillColPanel.AnimationInterval = 0;
            this.StillColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.StillColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.StillColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.StillColPanel.HeaderText = "Still Options";
            this.StillColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.StillColPanel.Location = new System.Drawing.Point(0, 77);
            this.StillColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.StillColPanel.Name = "StillColPanel";
            this.StillColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 66, 238, 105);
            // 
            // StillColPanel.PanelContainer
            // 
            this.StillColPanel.PanelContainer.Controls.Add(this.txtStillImage);
            this.StillColPanel.PanelContainer.Controls.Add(this.lblStillImage);
            this.StillColPanel.PanelContainer.Controls.Add(this.btnBrowse);
            this.StillColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.StillColPanel.PanelContainer.Size = new System.Drawing.Size(241, 75);
            ((Telerik.WinControls.RadElement)(this.StillColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.StillColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.StillColPanel.ShowHeaderLine = false;
            this.StillColPanel.Size = new System.Drawing.Size(241, 105);
            this.StillColPanel.TabIndex = 1;
            this.StillColPanel.ThemeName = "CustomDarkTheme";
            // 
            // txtStillImage
            // 
            this.txtStillImage.AcceptsReturn = true;
            this.txtStillImage.AcceptsTab = true;
            this.txtStillImage.AutoSize = false;
            this.txtStillImage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtStillImage.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtStillImage.Location = new System.Drawing.Point(55, 17);
            this.txtStillImage.Name = "txtStillImage";
            ((Telerik.WinControls.RadItem)(this.txtStillImage.RootElement)).UseDefaultDisabledPaint = false;
            this.txtStillImage.Size = new System.Drawing.Size(164, 23);
            this.txtStillImage.TabIndex = 1;
            this.txtStillImage.ThemeName = "CustomDarkTheme";
            this.txtStillImage.Enter += new System.EventHandler(this.edit_Begin);
            this.txtStillImage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edit_keydown);
            this.txtStillImage.Leave += new System.EventHandler(this.edit_Complete);
            // 
            // lblStillImage
            // 
            this.lblStillImage.AutoSize = false;
            this.lblStillImage.BackColor = System.Drawing.Color.Transparent;
            this.lblStillImage.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblStillImage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblStillImage.Location = new System.Drawing.Point(11, 17);
            this.lblStillImage.Name = "lblStillImage";
            ((Telerik.WinControls.RadItem)(this.lblStillImage.RootElement)).UseDefaultDisabledPaint = false;
            this.lblStillImage.Size = new System.Drawing.Size(45, 22);
            this.lblStillImage.TabIndex = 0;
            this.lblStillImage.Text = "Image:";
            this.lblStillImage.ThemeName = "CustomDarkTheme";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnBrowse.Location = new System.Drawing.Point(146, 46);
            this.btnBrowse.Name = "btnBrowse";
            ((Telerik.WinControls.RadItem)(this.btnBrowse.RootElement)).UseDefaultDisabledPaint = false;
            this.btnBrowse.Size = new System.Drawing.Size(73, 24);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.ThemeName = "CustomDarkTheme";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // FunctionKeyColPanel
            // 
            this.FunctionKeyColPanel.AnimationFrames = 0;
            this.FunctionKeyColPanel.AnimationInterval = 0;
            this.FunctionKeyColPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.FunctionKeyColPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.FunctionKeyColPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.FunctionKeyColPanel.HeaderText = "Function Key";
            this.FunctionKeyColPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.FunctionKeyColPanel.Location = new System.Drawing.Point(0, 0);
            this.FunctionKeyColPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.FunctionKeyColPanel.Name = "FunctionKeyColPanel";
            this.FunctionKeyColPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 238, 66);
            // 
            // FunctionKeyColPanel.PanelContainer
            // 
            this.FunctionKeyColPanel.PanelContainer.Controls.Add(this.txtName);
            this.FunctionKeyColPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.FunctionKeyColPanel.PanelContainer.Size = new System.Drawing.Size(241, 47);
            ((Telerik.WinControls.RadElement)(this.FunctionKeyColPanel.RootElement)).MinSize = new System.Drawing.Size(0, 30);
            ((Telerik.WinControls.RadItem)(this.FunctionKeyColPanel.RootElement)).UseDefaultDisabledPaint = false;
            this.FunctionKeyColPanel.ShowHeaderLine = false;
            this.FunctionKeyColPanel.Size = new System.Drawing.Size(241, 77);
            this.FunctionKeyColPanel.TabIndex = 0;
            this.FunctionKeyColPanel.ThemeName = "CustomDarkTheme";
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.AutoSize = true;
            this.txtName.BackColor = System.Drawing.Color.Transparent;
            this.txtName.Label = "Name:";
            this.txtName.Location = new System.Drawing.Point(10, 10);
            this.txtName.Margin = new System.Windows.Forms.Padding(0);
            this.txtName.MaximumSize = new System.Drawing.Size(300, 21);
            this.txtName.MinimumSize = new System.Drawing.Size(0, 22);
            this.txtName.Name = "txtName";
            this.txtName.ShowKarats = false;
            this.txtName.Size = new System.Drawing.Size(213, 22);
            this.txtName.TabIndex = 1;
            this.txtName.TextEditComplete += new System.EventHandler(this.edit_Complete);
            this.txtName.Enter += new System.EventHandler(this.edit_Begin);
            this.txtName.Leave += new System.EventHandler(this.edit_Complete);
            // 
            // FunctionKeyPanel
            // 
            this.Controls.Add(this.ScrollablePanelHost);
            this.Name = "FunctionKeyPanel";
            this.Size = new System.Drawing.Size(260, 2797);
            this.ScrollablePanelHost.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ScrollablePanelHost)).EndInit();
            this.ScrollablePanelHost.ResumeLayout(false);
            this.SelectOutputAuxColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SelectOutputAuxColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAuxSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbOutputs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel4)).EndInit();
            this.UseBackupColPanel.PanelContainer.ResumeLayout(false);
            this.UseBackupColPanel.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UseBackupColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbImmediateSwitch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblBackupSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblBackupType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBackupSourceAction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBackupSourceList)).EndInit();
            this.MultiViewerPresetColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MultiViewerPresetColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboPresetList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboMultiviewerOutputList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel2)).EndInit();
            this.NetworkCommandColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NetworkCommandColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbNetworkCommandType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNetworkCommandCmd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udNetworkCommandPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNetworkCommandIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).EndInit();
            this.MixBackgroundColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MixBackgroundColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udBackgroundDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
            this.ExternalScriptRecallColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ExternalScriptRecallColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCmdKeyScript)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCmdKeyCue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCmdKeyIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).EndInit();
            this.SelectedDeviceColPanel.PanelContainer.ResumeLayout(false);
            this.SelectedDeviceColPanel.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SelectedDeviceColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstCheckDevices)).EndInit();
            this.AbsoluteRelativeColPanel.PanelContainer.ResumeLayout(false);
            this.AbsoluteRelativeColPanel.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AbsoluteRelativeColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstCheckAbsolute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbRelative)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rbAbsolute)).EndInit();
            this.DeviceFreezeColPanel.PanelContainer.ResumeLayout(false);
            this.DeviceFreezeColPanel.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DeviceFreezeColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeviceFreezeTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDeviceFreezeAction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeviceFreezeBottom)).EndInit();
            this.LayerFreezeColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LayerFreezeColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFreezeAction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            this.SourceColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SourceColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
            this.PositionOffsetColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PositionOffsetColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOffsetDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOffsetVertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOffsetHorizontal)).EndInit();
            this.SalvoColPanel.PanelContainer.ResumeLayout(false);
            this.SalvoColPanel.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SalvoColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lvConnections)).EndInit();
            this.StillColPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.StillColPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStillImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblStillImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).EndInit();
            this.FunctionKeyColPanel.PanelContainer.ResumeLayout(false);
            this.FunctionKeyColPanel.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FunctionKeyColPanel)).EndInit();
            this.ResumeLayout(false);

        }

        #region Controls

        private ControlBaseClasses.ZenrolioRadScrollablePanel ScrollablePanelHost;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel FunctionKeyColPanel;
        private Vista.Controls.PropertyPanels.CommonControls.ContentNameEditor txtName;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel StillColPanel;
        private ControlBaseClasses.ZenrolioRadTextBox txtStillImage;
        private ControlBaseClasses.ZenrolioRadLabel lblStillImage;
        private ControlBaseClasses.ZenrolioRadButton btnBrowse;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel SalvoColPanel;
        private CommonControls.AddEditRemoveRouter cbSalvoRouter;
        private ControlBaseClasses.ZenrolioRadListView lvConnections;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel UseBackupColPanel;
        private ControlBaseClasses.ZenrolioRadCheckBox chbImmediateSwitch;
        private ControlBaseClasses.ZenrolioRadLabel lblBackupSource;
        private ControlBaseClasses.ZenrolioRadLabel lblBackupType;
        private ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel7;
        private ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel6;
        private ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel9;
        private ControlBaseClasses.ZenrolioRadDropDownList cbBackupSourceAction;
        private ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel5;
        private ControlBaseClasses.ZenrolioRadDropDownList cbBackupSourceList;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel MultiViewerPresetColPanel;
        private ControlBaseClasses.ZenrolioRadDropDownList cboPresetList;
        private ControlBaseClasses.ZenrolioRadDropDownList cboMultiviewerOutputList;
        private ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel1;
        private ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel2;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel NetworkCommandColPanel;
        private ControlBaseClasses.ZenrolioRadLabel label9;
        private ControlBaseClasses.ZenrolioRadTextBox txtNetworkCommandCmd;
        private ControlBaseClasses.ZenrolioRadLabel label11;
        private ControlBaseClasses.ZenrolioLinkLabel lnkClearSalvos;
        private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udNetworkCommandPort;
        private ControlBaseClasses.ZenrolioRadLabel label10;
        private ControlBaseClasses.ZenrolioRadTextBox txtNetworkCommandIP;
        private ControlBaseClasses.ZenrolioRadLabel label12;
        private ControlBaseClasses.ZenrolioRadDropDownList cbNetworkCommandType;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel MixBackgroundColPanel;
        private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udBackgroundDuration;
        private ControlBaseClasses.ZenrolioRadLabel label8;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel ExternalScriptRecallColPanel;
        private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udCmdKeyScript;
        private ControlBaseClasses.ZenrolioRadLabel label5;
        private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udCmdKeyCue;
        private ControlBaseClasses.ZenrolioRadLabel label7;
        private ControlBaseClasses.ZenrolioRadTextBox txtCmdKeyIP;
        private ControlBaseClasses.ZenrolioRadLabel label6;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel SelectedDeviceColPanel;
        private Telerik.WinControls.UI.RadCheckedListBox lstCheckDevices;
        private ControlBaseClasses.ZenrolioLinkLabel btnDeviceSelectNone;
        private ControlBaseClasses.ZenrolioLinkLabel btnDeviceSelectAll;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel AbsoluteRelativeColPanel;
        private ControlBaseClasses.ZenrolioLinkLabel btnLayerSelectNone;
        private ControlBaseClasses.ZenrolioLinkLabel btnLayerSelectAll;
        private Telerik.WinControls.UI.RadCheckedListBox lstCheckAbsolute;
        private ControlBaseClasses.ZenrolioRadRadioButton rbRelative;
        private ControlBaseClasses.ZenrolioRadRadioButton rbAbsolute;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel DeviceFreezeColPanel;
        private ControlBaseClasses.ZenrolioRadCheckBox chkDeviceFreezeTop;
        private ControlBaseClasses.ZenrolioRadDropDownList cbDeviceFreezeAction;
        private ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel8;
        private ControlBaseClasses.ZenrolioRadCheckBox chkDeviceFreezeBottom;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel LayerFreezeColPanel;
        private ControlBaseClasses.ZenrolioRadDropDownList cbFreezeAction;
        private ControlBaseClasses.ZenrolioRadLabel label1;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel SourceColPanel;
        private ControlBaseClasses.ZenrolioRadDropDownList cbSource;
        private ControlBaseClasses.ZenrolioRadLabel label4;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel PositionOffsetColPanel;
        private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udOffsetDuration;
        private ControlBaseClasses.ZenrolioRadLabel label2;
        private ControlBaseClasses.ZenrolioRadLabel label13;
        private ControlBaseClasses.ZenrolioRadLabel label3;
        private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udOffsetVertical;
        private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udOffsetHorizontal;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel SelectOutputAuxColPanel;
        private ControlBaseClasses.ZenrolioRadDropDownList cbAuxSource;
        private ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel3;
        private ControlBaseClasses.ZenrolioRadDropDownList cbOutputs;
        private ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel4;
        #endregion
    }
}
