using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.ExplorerBar;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.PropertyPanels
{
    partial class FrameSettingsPanel
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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

        #region Component Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.ExplorerBar.ExplorerBarGroup applySettings = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarItem applyBarItem1 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarItem cancelBarItem1 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            Janus.Windows.ExplorerBar.ExplorerBarGroup globalSettings = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup2 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup externalControl = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup startupOptions = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup serialControl = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup sourceMaster = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup sr208 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup1 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrameSettingsPanel));
            this.explorerBarContainerControl1 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.cbTemperatureDisplay = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.zenrolioRadLabel3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.txtName = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.label18 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.chkEnableHdcp = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkAlwaysSwitchRouter = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkUseMulticast = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkCompressData = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkRealTime = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.chkApplyHwStatusData = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.cbSyncSource = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.lblSyncSource = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.explorerBarContainerControl8 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this._elementMixOffRate = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.zenrolioRadLabel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this._elementMixOnRate = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.zenrolioRadLabel2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this._elementsGlobalSettings = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.lnkScriptDefaults = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
            this.cbScriptMotion = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.label17 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbScriptSpeed = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.label16 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.explorerBarContainerControl3 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.txtUdpPort = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.explorerBarContainerControl2 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.udCommandKeyCue = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.cbCommandKey = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.cbBasicPreset = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.chkLoadBackgrounds = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.label4 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label5 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.explorerBarContainerControl4 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.label19 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.udTcpControlPort = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.cbStopBits = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.cbParity = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.cbBaud = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.label10 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbOdeticsCommandKeyPage = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.cbSerialProtocol = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.label9 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.cbSerialPort = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
            this.label8 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblOdeticsCommandKeyPage = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label6 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label7 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.explorerBarContainerControl6 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.btnSourceMasterDefaults = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.panel2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.txtSRMSlaveIP = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.label13 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.panel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.txtSRMMasterIP = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.label12 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.explorerBarContainerControl7 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.btnSR208Defaults = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.panel3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.txt208SlaveIP = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.label14 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.panel4 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.txt208MasterIP = new Vista.Controls.ControlBaseClasses.ZenrolioRadTextBox();
            this.label15 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.explorerBarContainerControl9 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.propertyGrid = new Telerik.WinControls.UI.RadPropertyGrid();
            this.explorerBar = new Vista.Controls.ControlBaseClasses.ZenrolioUiExplorerBar();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.customDarkTheme1 = new Vista.Controls.Themes.CustomDarkTheme();
            this.explorerBarContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbTemperatureDisplay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnableHdcp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAlwaysSwitchRouter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseMulticast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCompressData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRealTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplyHwStatusData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSyncSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSyncSource)).BeginInit();
            this.explorerBarContainerControl8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._elementMixOffRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._elementMixOnRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._elementsGlobalSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbScriptMotion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbScriptSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label16)).BeginInit();
            this.explorerBarContainerControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            this.explorerBarContainerControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udCommandKeyCue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbCommandKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBasicPreset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLoadBackgrounds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
            this.explorerBarContainerControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udTcpControlPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbStopBits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbParity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBaud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbOdeticsCommandKeyPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSerialProtocol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSerialPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOdeticsCommandKeyPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).BeginInit();
            this.explorerBarContainerControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSourceMasterDefaults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel2)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSRMSlaveIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSRMMasterIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).BeginInit();
            this.explorerBarContainerControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSR208Defaults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel3)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt208SlaveIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel4)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt208MasterIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label15)).BeginInit();
            this.explorerBarContainerControl9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).BeginInit();
            this.explorerBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // explorerBarContainerControl1
            // 
            this.explorerBarContainerControl1.Controls.Add(this.cbTemperatureDisplay);
            this.explorerBarContainerControl1.Controls.Add(this.zenrolioRadLabel3);
            this.explorerBarContainerControl1.Controls.Add(this.txtName);
            this.explorerBarContainerControl1.Controls.Add(this.label18);
            this.explorerBarContainerControl1.Controls.Add(this.chkEnableHdcp);
            this.explorerBarContainerControl1.Controls.Add(this.chkAlwaysSwitchRouter);
            this.explorerBarContainerControl1.Controls.Add(this.chkUseMulticast);
            this.explorerBarContainerControl1.Controls.Add(this.chkCompressData);
            this.explorerBarContainerControl1.Controls.Add(this.chkRealTime);
            this.explorerBarContainerControl1.Controls.Add(this.chkApplyHwStatusData);
            this.explorerBarContainerControl1.Controls.Add(this.cbSyncSource);
            this.explorerBarContainerControl1.Controls.Add(this.lblSyncSource);
            this.explorerBarContainerControl1.Location = new System.Drawing.Point(7, 135);
            this.explorerBarContainerControl1.Name = "explorerBarContainerControl1";
            this.explorerBarContainerControl1.Size = new System.Drawing.Size(274, 213);
            this.explorerBarContainerControl1.TabIndex = 1;
            // 
            // cbTemperatureDisplay
            // 
            this.cbTemperatureDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTemperatureDisplay.AutoSize = false;
            this.cbTemperatureDisplay.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbTemperatureDisplay.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbTemperatureDisplay.Location = new System.Drawing.Point(123, 184);
            this.cbTemperatureDisplay.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbTemperatureDisplay.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbTemperatureDisplay.Name = "cbTemperatureDisplay";
            // 
            // 
            // 
            this.cbTemperatureDisplay.RootElement.UseDefaultDisabledPaint = false;
            this.cbTemperatureDisplay.Size = new System.Drawing.Size(145, 23);
            this.cbTemperatureDisplay.TabIndex = 10;
            this.cbTemperatureDisplay.ThemeName = "CustomDarkTheme";
            // 
            // zenrolioRadLabel3
            // 
            this.zenrolioRadLabel3.AutoSize = false;
            this.zenrolioRadLabel3.BackColor = global::System.Drawing.Color.Transparent;
            this.zenrolioRadLabel3.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel3.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.zenrolioRadLabel3.Location = new System.Drawing.Point(13, 184);
            this.zenrolioRadLabel3.Name = "zenrolioRadLabel3";
            // 
            // 
            // 
            this.zenrolioRadLabel3.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel3.Size = new System.Drawing.Size(139, 22);
            this.zenrolioRadLabel3.TabIndex = 21;
            this.zenrolioRadLabel3.Text = "Temperature Display:";
            this.zenrolioRadLabel3.ThemeName = "CustomDarkTheme";
            // 
            // txtName
            // 
            this.txtName.AcceptsReturn = true;
            this.txtName.AcceptsTab = true;
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.AutoSize = false;
            this.txtName.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.txtName.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtName.Location = new global::System.Drawing.Point(67, 3);
            this.txtName.MaxLength = 15;
            this.txtName.Name = "txtName";
            // 
            // 
            // 
            this.txtName.RootElement.UseDefaultDisabledPaint = false;
            this.txtName.Size = new global::System.Drawing.Size(201, 23);
            this.txtName.TabIndex = 0;
            this.txtName.ThemeName = "CustomDarkTheme";
            // 
            // label18
            // 
            this.label18.AutoSize = false;
            this.label18.BackColor = global::System.Drawing.Color.Transparent;
            this.label18.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label18.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label18.Location = new global::System.Drawing.Point(6, 5);
            this.label18.Name = "label18";
            // 
            // 
            // 
            this.label18.RootElement.UseDefaultDisabledPaint = false;
            this.label18.Size = new global::System.Drawing.Size(43, 22);
            this.label18.TabIndex = 20;
            this.label18.Text = "Name:";
            this.label18.ThemeName = "CustomDarkTheme";
            // 
            // chkEnableHdcp
            // 
            this.chkEnableHdcp.BackColor = global::System.Drawing.Color.Transparent;
            this.chkEnableHdcp.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkEnableHdcp.Location = new global::System.Drawing.Point(6, 139);
            this.chkEnableHdcp.Name = "chkEnableHdcp";
            this.chkEnableHdcp.Size = new System.Drawing.Size(86, 18);
            this.chkEnableHdcp.TabIndex = 8;
            this.chkEnableHdcp.Text = "Enable HDCP";
            this.chkEnableHdcp.ThemeName = "CustomDarkTheme";
            this.chkEnableHdcp.CheckStateChanged += new System.EventHandler(this.chkEnableHdcp_CheckedChanged);
            // 
            // chkAlwaysSwitchRouter
            // 
            this.chkAlwaysSwitchRouter.BackColor = global::System.Drawing.Color.Transparent;
            this.chkAlwaysSwitchRouter.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkAlwaysSwitchRouter.Location = new global::System.Drawing.Point(6, 119);
            this.chkAlwaysSwitchRouter.Name = "chkAlwaysSwitchRouter";
            this.chkAlwaysSwitchRouter.Size = new System.Drawing.Size(150, 18);
            this.chkAlwaysSwitchRouter.TabIndex = 7;
            this.chkAlwaysSwitchRouter.Text = "Switch Known Crosspoints";
            this.chkAlwaysSwitchRouter.ThemeName = "CustomDarkTheme";
            // 
            // chkUseMulticast
            // 
            this.chkUseMulticast.BackColor = global::System.Drawing.Color.Transparent;
            this.chkUseMulticast.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkUseMulticast.Location = new global::System.Drawing.Point(6, 99);
            this.chkUseMulticast.Name = "chkUseMulticast";
            this.chkUseMulticast.Size = new System.Drawing.Size(88, 18);
            this.chkUseMulticast.TabIndex = 5;
            this.chkUseMulticast.Text = "Use Multicast";
            this.chkUseMulticast.ThemeName = "CustomDarkTheme";
            // 
            // chkCompressData
            // 
            this.chkCompressData.BackColor = global::System.Drawing.Color.Transparent;
            this.chkCompressData.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkCompressData.Location = new global::System.Drawing.Point(6, 80);
            this.chkCompressData.Name = "chkCompressData";
            this.chkCompressData.Size = new System.Drawing.Size(138, 18);
            this.chkCompressData.TabIndex = 4;
            this.chkCompressData.Text = "Compress Network Data";
            this.chkCompressData.ThemeName = "CustomDarkTheme";
            // 
            // chkRealTime
            // 
            this.chkRealTime.BackColor = global::System.Drawing.Color.Transparent;
            this.chkRealTime.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkRealTime.Location = new global::System.Drawing.Point(6, 61);
            this.chkRealTime.Name = "chkRealTime";
            this.chkRealTime.Size = new System.Drawing.Size(123, 18);
            this.chkRealTime.TabIndex = 3;
            this.chkRealTime.Text = "Real-Time Protection";
            this.chkRealTime.ThemeName = "CustomDarkTheme";
            // 
            // chkApplyHwStatusData
            // 
            this.chkApplyHwStatusData.BackColor = global::System.Drawing.Color.Transparent;
            this.chkApplyHwStatusData.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkApplyHwStatusData.Location = new global::System.Drawing.Point(6, 159);
            this.chkApplyHwStatusData.Name = "chkApplyHwStatusData";
            this.chkApplyHwStatusData.Size = new System.Drawing.Size(181, 18);
            this.chkApplyHwStatusData.TabIndex = 3;
            this.chkApplyHwStatusData.Text = "Apply Status Data from Hardware";
            this.chkApplyHwStatusData.ThemeName = "CustomDarkTheme";
            // 
            // cbSyncSource
            // 
            this.cbSyncSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSyncSource.AutoSize = false;
            this.cbSyncSource.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbSyncSource.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbSyncSource.Location = new System.Drawing.Point(82, 32);
            this.cbSyncSource.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbSyncSource.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbSyncSource.Name = "cbSyncSource";
            // 
            // 
            // 
            this.cbSyncSource.RootElement.UseDefaultDisabledPaint = false;
            this.cbSyncSource.Size = new System.Drawing.Size(186, 23);
            this.cbSyncSource.TabIndex = 3;
            this.cbSyncSource.ThemeName = "CustomDarkTheme";
            // 
            // lblSyncSource
            // 
            this.lblSyncSource.AutoSize = false;
            this.lblSyncSource.BackColor = global::System.Drawing.Color.Transparent;
            this.lblSyncSource.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblSyncSource.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblSyncSource.Location = new global::System.Drawing.Point(6, 32);
            this.lblSyncSource.Name = "lblSyncSource";
            // 
            // 
            // 
            this.lblSyncSource.RootElement.UseDefaultDisabledPaint = false;
            this.lblSyncSource.Size = new global::System.Drawing.Size(71, 22);
            this.lblSyncSource.TabIndex = 23;
            this.lblSyncSource.Text = "Sync Source:";
            this.lblSyncSource.ThemeName = "CustomDarkTheme";
            // 
            // explorerBarContainerControl8
            // 
            this.explorerBarContainerControl8.Controls.Add(this._elementMixOffRate);
            this.explorerBarContainerControl8.Controls.Add(this.zenrolioRadLabel1);
            this.explorerBarContainerControl8.Controls.Add(this._elementMixOnRate);
            this.explorerBarContainerControl8.Controls.Add(this.zenrolioRadLabel2);
            this.explorerBarContainerControl8.Controls.Add(this._elementsGlobalSettings);
            this.explorerBarContainerControl8.Controls.Add(this.lnkScriptDefaults);
            this.explorerBarContainerControl8.Controls.Add(this.cbScriptMotion);
            this.explorerBarContainerControl8.Controls.Add(this.label17);
            this.explorerBarContainerControl8.Controls.Add(this.cbScriptSpeed);
            this.explorerBarContainerControl8.Controls.Add(this.label16);
            this.explorerBarContainerControl8.Location = new System.Drawing.Point(7, 392);
            this.explorerBarContainerControl8.Name = "explorerBarContainerControl8";
            this.explorerBarContainerControl8.Size = new System.Drawing.Size(274, 158);
            this.explorerBarContainerControl8.TabIndex = 13;
            // 
            // _elementMixOffRate
            // 
            this._elementMixOffRate.AutoSize = false;
            this._elementMixOffRate.BackColor = global::System.Drawing.Color.FromArgb(30, 30, 30);
            this._elementMixOffRate.Enabled = false;
            this._elementMixOffRate.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this._elementMixOffRate.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this._elementMixOffRate.Location = new System.Drawing.Point(112, 131);
            this._elementMixOffRate.Maximum = new decimal(new int[] {
                            65535,
                            0,
                            0,
                            0});
            this._elementMixOffRate.MaximumSize = new System.Drawing.Size(1000, 24);
            this._elementMixOffRate.Minimum = new decimal(new int[] {
                            2,
                            0,
                            0,
                            0});
            this._elementMixOffRate.MinimumSize = new System.Drawing.Size(0, 24);
            this._elementMixOffRate.Name = "_elementMixOffRate";
            this._elementMixOffRate.NullableValue = new decimal?(new decimal(new int[] {
                            60,
                            0,
                            0,
                            0}));
            this._elementMixOffRate.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this._elementMixOffRate.RootElement.MinSize = new System.Drawing.Size(0, 24);
            // 
            // 
            // 
            this._elementMixOffRate.RootElement.UseDefaultDisabledPaint = false;
            this._elementMixOffRate.Size = new System.Drawing.Size(111, 24);
            this._elementMixOffRate.TabIndex = 6;
            this._elementMixOffRate.TabStop = false;
            this._elementMixOffRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._elementMixOffRate.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this._elementMixOffRate.ThemeName = "CustomDarkTheme";
            this._elementMixOffRate.Value = new decimal(new int[] {
                            60,
                            0,
                            0,
                            0});
            // 
            // zenrolioRadLabel1
            // 
            this.zenrolioRadLabel1.AutoSize = false;
            this.zenrolioRadLabel1.BackColor = global::System.Drawing.Color.Transparent;
            this.zenrolioRadLabel1.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel1.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.zenrolioRadLabel1.Location = new System.Drawing.Point(27, 133);
            this.zenrolioRadLabel1.Name = "zenrolioRadLabel1";
            // 
            // 
            // 
            this.zenrolioRadLabel1.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel1.Size = new System.Drawing.Size(83, 22);
            this.zenrolioRadLabel1.TabIndex = 27;
            this.zenrolioRadLabel1.Text = "Exit Duration:";
            this.zenrolioRadLabel1.ThemeName = "CustomDarkTheme";
            // 
            // _elementMixOnRate
            // 
            this._elementMixOnRate.AutoSize = false;
            this._elementMixOnRate.BackColor = global::System.Drawing.Color.FromArgb(30, 30, 30);
            this._elementMixOnRate.Enabled = false;
            this._elementMixOnRate.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this._elementMixOnRate.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this._elementMixOnRate.Location = new System.Drawing.Point(112, 105);
            this._elementMixOnRate.Maximum = new decimal(new int[] {
                            65535,
                            0,
                            0,
                            0});
            this._elementMixOnRate.MaximumSize = new System.Drawing.Size(1000, 24);
            this._elementMixOnRate.Minimum = new decimal(new int[] {
                            2,
                            0,
                            0,
                            0});
            this._elementMixOnRate.MinimumSize = new System.Drawing.Size(0, 24);
            this._elementMixOnRate.Name = "_elementMixOnRate";
            this._elementMixOnRate.NullableValue = new decimal?(new decimal(new int[] {
                            60,
                            0,
                            0,
                            0}));
            this._elementMixOnRate.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this._elementMixOnRate.RootElement.MinSize = new System.Drawing.Size(0, 24);
            // 
            // 
            // 
            this._elementMixOnRate.RootElement.UseDefaultDisabledPaint = false;
            this._elementMixOnRate.Size = new System.Drawing.Size(111, 24);
            this._elementMixOnRate.TabIndex = 5;
            this._elementMixOnRate.TabStop = false;
            this._elementMixOnRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this._elementMixOnRate.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this._elementMixOnRate.ThemeName = "CustomDarkTheme";
            this._elementMixOnRate.Value = new decimal(new int[] {
                            60,
                            0,
                            0,
                            0});
            // 
            // zenrolioRadLabel2
            // 
            this.zenrolioRadLabel2.AutoSize = false;
            this.zenrolioRadLabel2.BackColor = global::System.Drawing.Color.Transparent;
            this.zenrolioRadLabel2.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel2.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.zenrolioRadLabel2.Location = new System.Drawing.Point(6, 105);
            this.zenrolioRadLabel2.Name = "zenrolioRadLabel2";
            // 
            // 
            // 
            this.zenrolioRadLabel2.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel2.Size = new System.Drawing.Size(111, 22);
            this.zenrolioRadLabel2.TabIndex = 26;
            this.zenrolioRadLabel2.Text = "Entrance Duration:";
            this.zenrolioRadLabel2.ThemeName = "CustomDarkTheme";
            // 
            // _elementsGlobalSettings
            // 
            this._elementsGlobalSettings.BackColor = global::System.Drawing.Color.Transparent;
            this._elementsGlobalSettings.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this._elementsGlobalSettings.Location = new System.Drawing.Point(6, 81);
            this._elementsGlobalSettings.Name = "_elementsGlobalSettings";
            this._elementsGlobalSettings.Size = new System.Drawing.Size(176, 18);
            this._elementsGlobalSettings.TabIndex = 23;
            this._elementsGlobalSettings.Text = "Enable element\'s global settings";
            this._elementsGlobalSettings.ThemeName = "CustomDarkTheme";
            this._elementsGlobalSettings.CheckStateChanged += new System.EventHandler(this._elementsGlobalSettings_CheckStateChanged);
            // 
            // lnkScriptDefaults
            // 
            this.lnkScriptDefaults.ActiveLinkColor = global::System.Drawing.Color.FromArgb(255, 50, 50);
            this.lnkScriptDefaults.BackColor = global::System.Drawing.Color.Transparent;
            this.lnkScriptDefaults.Dock = DockStyle.Top;
            this.lnkScriptDefaults.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lnkScriptDefaults.LinkColor = global::System.Drawing.Color.FromArgb(10, 179, 255);
            this.lnkScriptDefaults.Location = new global::System.Drawing.Point(0, 0);
            this.lnkScriptDefaults.Name = "lnkScriptDefaults";
            this.lnkScriptDefaults.Size = new global::System.Drawing.Size(274, 18);
            this.lnkScriptDefaults.TabIndex = 2;
            this.lnkScriptDefaults.TabStop = true;
            this.lnkScriptDefaults.Text = "Set Defaults";
            this.lnkScriptDefaults.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            this.lnkScriptDefaults.VisitedLinkColor = global::System.Drawing.Color.FromArgb(20, 104, 142);
            this.lnkScriptDefaults.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkScriptDefaults_LinkClicked);
            // 
            // cbScriptMotion
            // 
            this.cbScriptMotion.AutoSize = false;
            this.cbScriptMotion.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbScriptMotion.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbScriptMotion.Location = new System.Drawing.Point(112, 51);
            this.cbScriptMotion.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbScriptMotion.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbScriptMotion.Name = "cbScriptMotion";
            // 
            // 
            // 
            this.cbScriptMotion.RootElement.UseDefaultDisabledPaint = false;
            this.cbScriptMotion.Size = new System.Drawing.Size(80, 23);
            this.cbScriptMotion.TabIndex = 4;
            this.cbScriptMotion.ThemeName = "CustomDarkTheme";
            // 
            // label17
            // 
            this.label17.AutoSize = false;
            this.label17.BackColor = global::System.Drawing.Color.Transparent;
            this.label17.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label17.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label17.Location = new global::System.Drawing.Point(2, 51);
            this.label17.Name = "label17";
            // 
            // 
            // 
            this.label17.RootElement.UseDefaultDisabledPaint = false;
            this.label17.Size = new System.Drawing.Size(143, 22);
            this.label17.TabIndex = 0;
            this.label17.Text = "Motion Transform:";
            this.label17.ThemeName = "CustomDarkTheme";
            // 
            // cbScriptSpeed
            // 
            this.cbScriptSpeed.AutoSize = false;
            this.cbScriptSpeed.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbScriptSpeed.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbScriptSpeed.Location = new System.Drawing.Point(112, 21);
            this.cbScriptSpeed.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbScriptSpeed.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbScriptSpeed.Name = "cbScriptSpeed";
            // 
            // 
            // 
            this.cbScriptSpeed.RootElement.UseDefaultDisabledPaint = false;
            this.cbScriptSpeed.Size = new System.Drawing.Size(80, 23);
            this.cbScriptSpeed.TabIndex = 3;
            this.cbScriptSpeed.ThemeName = "CustomDarkTheme";
            // 
            // label16
            // 
            this.label16.AutoSize = false;
            this.label16.BackColor = global::System.Drawing.Color.Transparent;
            this.label16.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label16.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label16.Location = new global::System.Drawing.Point(2, 21);
            this.label16.Name = "label16";
            // 
            // 
            // 
            this.label16.RootElement.UseDefaultDisabledPaint = false;
            this.label16.Size = new System.Drawing.Size(139, 22);
            this.label16.TabIndex = 0;
            this.label16.Text = "Speed Transform:";
            this.label16.ThemeName = "CustomDarkTheme";
            // 
            // explorerBarContainerControl3
            // 
            this.explorerBarContainerControl3.Controls.Add(this.txtUdpPort);
            this.explorerBarContainerControl3.Controls.Add(this.label2);
            this.explorerBarContainerControl3.Location = new System.Drawing.Point(9, 203);
            this.explorerBarContainerControl3.Name = "explorerBarContainerControl3";
            this.explorerBarContainerControl3.Size = new System.Drawing.Size(174, 37);
            this.explorerBarContainerControl3.TabIndex = 3;
            // 
            // txtUdpPort
            // 
            this.txtUdpPort.FormatMask = Janus.Windows.GridEX.NumericEditFormatMask.Custom;
            this.txtUdpPort.Location = new System.Drawing.Point(80, 8);
            this.txtUdpPort.MaxLength = 5;
            this.txtUdpPort.Name = "txtUdpPort";
            this.txtUdpPort.Size = new System.Drawing.Size(88, 20);
            this.txtUdpPort.TabIndex = 1;
            this.txtUdpPort.Text = "0";
            this.txtUdpPort.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.txtUdpPort.Value = 0;
            this.txtUdpPort.ValueType = Janus.Windows.GridEX.NumericEditValueType.Int32;
            // 
            // label2
            // 
            this.label2.AutoSize = false;
            this.label2.BackColor = global::System.Drawing.Color.Transparent;
            this.label2.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label2.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label2.Location = new global::System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            // 
            // 
            // 
            this.label2.RootElement.UseDefaultDisabledPaint = false;
            this.label2.Size = new System.Drawing.Size(64, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "UDP Port:";
            this.label2.ThemeName = "CustomDarkTheme";
            // 
            // explorerBarContainerControl2
            // 
            this.explorerBarContainerControl2.Controls.Add(this.udCommandKeyCue);
            this.explorerBarContainerControl2.Controls.Add(this.cbCommandKey);
            this.explorerBarContainerControl2.Controls.Add(this.cbBasicPreset);
            this.explorerBarContainerControl2.Controls.Add(this.chkLoadBackgrounds);
            this.explorerBarContainerControl2.Controls.Add(this.label4);
            this.explorerBarContainerControl2.Controls.Add(this.label5);
            this.explorerBarContainerControl2.Controls.Add(this.label3);
            this.explorerBarContainerControl2.Location = new System.Drawing.Point(7, 594);
            this.explorerBarContainerControl2.Name = "explorerBarContainerControl2";
            this.explorerBarContainerControl2.Size = new System.Drawing.Size(274, 176);
            this.explorerBarContainerControl2.TabIndex = 2;
            // 
            // udCommandKeyCue
            // 
            this.udCommandKeyCue.AutoSize = false;
            this.udCommandKeyCue.BackColor = global::System.Drawing.Color.FromArgb(30, 30, 30);
            this.udCommandKeyCue.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udCommandKeyCue.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.udCommandKeyCue.Location = new System.Drawing.Point(83, 139);
            this.udCommandKeyCue.Maximum = new decimal(new int[] {
                            65536,
                            0,
                            0,
                            0});
            this.udCommandKeyCue.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udCommandKeyCue.MinimumSize = new System.Drawing.Size(0, 24);
            this.udCommandKeyCue.Name = "udCommandKeyCue";
            this.udCommandKeyCue.NullableValue = new decimal?(new decimal(new int[] {
                            1,
                            0,
                            0,
                            0}));
            this.udCommandKeyCue.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udCommandKeyCue.RootElement.MinSize = new System.Drawing.Size(0, 24);
            // 
            // 
            // 
            this.udCommandKeyCue.RootElement.UseDefaultDisabledPaint = false;
            this.udCommandKeyCue.Size = new System.Drawing.Size(141, 24);
            this.udCommandKeyCue.TabIndex = 7;
            this.udCommandKeyCue.TabStop = false;
            this.udCommandKeyCue.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udCommandKeyCue.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.udCommandKeyCue.ThemeName = "CustomDarkTheme";
            this.udCommandKeyCue.Value = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            // 
            // cbCommandKey
            // 
            this.cbCommandKey.AutoSize = false;
            this.cbCommandKey.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbCommandKey.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbCommandKey.Location = new System.Drawing.Point(9, 109);
            this.cbCommandKey.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbCommandKey.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbCommandKey.Name = "cbCommandKey";
            // 
            // 
            // 
            this.cbCommandKey.RootElement.UseDefaultDisabledPaint = false;
            this.cbCommandKey.Size = new System.Drawing.Size(215, 23);
            this.cbCommandKey.TabIndex = 6;
            this.cbCommandKey.ThemeName = "CustomDarkTheme";
            this.cbCommandKey.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.cbCommandKey_SelectedIndexChanged);
            // 
            // cbBasicPreset
            // 
            this.cbBasicPreset.AutoSize = false;
            this.cbBasicPreset.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbBasicPreset.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbBasicPreset.Location = new System.Drawing.Point(9, 59);
            this.cbBasicPreset.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbBasicPreset.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbBasicPreset.Name = "cbBasicPreset";
            // 
            // 
            // 
            this.cbBasicPreset.RootElement.UseDefaultDisabledPaint = false;
            this.cbBasicPreset.Size = new System.Drawing.Size(215, 23);
            this.cbBasicPreset.TabIndex = 5;
            this.cbBasicPreset.ThemeName = "CustomDarkTheme";
            // 
            // chkLoadBackgrounds
            // 
            this.chkLoadBackgrounds.BackColor = global::System.Drawing.Color.Transparent;
            this.chkLoadBackgrounds.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.chkLoadBackgrounds.Location = new global::System.Drawing.Point(8, 4);
            this.chkLoadBackgrounds.Name = "chkLoadBackgrounds";
            this.chkLoadBackgrounds.Size = new System.Drawing.Size(112, 18);
            this.chkLoadBackgrounds.TabIndex = 0;
            this.chkLoadBackgrounds.Text = "Load Backgrounds";
            this.chkLoadBackgrounds.ThemeName = "CustomDarkTheme";
            this.chkLoadBackgrounds.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = false;
            this.label4.BackColor = global::System.Drawing.Color.Transparent;
            this.label4.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label4.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label4.Location = new global::System.Drawing.Point(9, 89);
            this.label4.Name = "label4";
            // 
            // 
            // 
            this.label4.RootElement.UseDefaultDisabledPaint = false;
            this.label4.Size = new System.Drawing.Size(122, 22);
            this.label4.TabIndex = 0;
            this.label4.Text = "Load Command Key:";
            this.label4.ThemeName = "CustomDarkTheme";
            // 
            // label5
            // 
            this.label5.AutoSize = false;
            this.label5.BackColor = global::System.Drawing.Color.Transparent;
            this.label5.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label5.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label5.Location = new global::System.Drawing.Point(20, 140);
            this.label5.Name = "label5";
            // 
            // 
            // 
            this.label5.RootElement.UseDefaultDisabledPaint = false;
            this.label5.Size = new System.Drawing.Size(47, 22);
            this.label5.TabIndex = 0;
            this.label5.Text = "Cue ID:";
            this.label5.ThemeName = "CustomDarkTheme";
            // 
            // label3
            // 
            this.label3.AutoSize = false;
            this.label3.BackColor = global::System.Drawing.Color.Transparent;
            this.label3.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label3.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label3.Location = new global::System.Drawing.Point(9, 38);
            this.label3.Name = "label3";
            // 
            // 
            // 
            this.label3.RootElement.UseDefaultDisabledPaint = false;
            this.label3.Size = new System.Drawing.Size(111, 22);
            this.label3.TabIndex = 4;
            this.label3.Text = "Load Basic Preset:";
            this.label3.ThemeName = "CustomDarkTheme";
            // 
            // explorerBarContainerControl4
            // 
            this.explorerBarContainerControl4.Controls.Add(this.label19);
            this.explorerBarContainerControl4.Controls.Add(this.udTcpControlPort);
            this.explorerBarContainerControl4.Controls.Add(this.cbStopBits);
            this.explorerBarContainerControl4.Controls.Add(this.cbParity);
            this.explorerBarContainerControl4.Controls.Add(this.cbBaud);
            this.explorerBarContainerControl4.Controls.Add(this.label10);
            this.explorerBarContainerControl4.Controls.Add(this.cbOdeticsCommandKeyPage);
            this.explorerBarContainerControl4.Controls.Add(this.cbSerialProtocol);
            this.explorerBarContainerControl4.Controls.Add(this.label9);
            this.explorerBarContainerControl4.Controls.Add(this.cbSerialPort);
            this.explorerBarContainerControl4.Controls.Add(this.label8);
            this.explorerBarContainerControl4.Controls.Add(this.lblOdeticsCommandKeyPage);
            this.explorerBarContainerControl4.Controls.Add(this.label6);
            this.explorerBarContainerControl4.Controls.Add(this.label7);
            this.explorerBarContainerControl4.Location = new System.Drawing.Point(7, 814);
            this.explorerBarContainerControl4.Name = "explorerBarContainerControl4";
            this.explorerBarContainerControl4.Size = new System.Drawing.Size(274, 230);
            this.explorerBarContainerControl4.TabIndex = 5;
            // 
            // label19
            // 
            this.label19.AutoSize = false;
            this.label19.BackColor = global::System.Drawing.Color.Transparent;
            this.label19.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label19.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label19.Location = new global::System.Drawing.Point(8, 150);
            this.label19.Name = "label19";
            // 
            // 
            // 
            this.label19.RootElement.UseDefaultDisabledPaint = false;
            this.label19.Size = new System.Drawing.Size(60, 22);
            this.label19.TabIndex = 7;
            this.label19.Text = "TCP Port:";
            this.label19.ThemeName = "CustomDarkTheme";
            // 
            // udTcpControlPort
            // 
            this.udTcpControlPort.AutoSize = false;
            this.udTcpControlPort.BackColor = global::System.Drawing.Color.FromArgb(30, 30, 30);
            this.udTcpControlPort.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.udTcpControlPort.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.udTcpControlPort.Location = new System.Drawing.Point(82, 148);
            this.udTcpControlPort.Maximum = new decimal(new int[] {
                            65535,
                            0,
                            0,
                            0});
            this.udTcpControlPort.MaximumSize = new System.Drawing.Size(1000, 24);
            this.udTcpControlPort.Minimum = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            this.udTcpControlPort.MinimumSize = new System.Drawing.Size(0, 24);
            this.udTcpControlPort.Name = "udTcpControlPort";
            this.udTcpControlPort.NullableValue = new decimal?(new decimal(new int[] {
                            1,
                            0,
                            0,
                            0}));
            this.udTcpControlPort.RootElement.MaxSize = new System.Drawing.Size(1000, 24);
            this.udTcpControlPort.RootElement.MinSize = new System.Drawing.Size(0, 24);
            // 
            // 
            // 
            this.udTcpControlPort.RootElement.UseDefaultDisabledPaint = false;
            this.udTcpControlPort.Size = new System.Drawing.Size(138, 24);
            this.udTcpControlPort.TabIndex = 5;
            this.udTcpControlPort.TabStop = false;
            this.udTcpControlPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udTcpControlPort.TextBoxBackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.udTcpControlPort.ThemeName = "CustomDarkTheme";
            this.udTcpControlPort.Value = new decimal(new int[] {
                            1,
                            0,
                            0,
                            0});
            // 
            // cbStopBits
            // 
            this.cbStopBits.AutoSize = false;
            this.cbStopBits.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbStopBits.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbStopBits.Location = new System.Drawing.Point(82, 114);
            this.cbStopBits.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbStopBits.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbStopBits.Name = "cbStopBits";
            // 
            // 
            // 
            this.cbStopBits.RootElement.UseDefaultDisabledPaint = false;
            this.cbStopBits.Size = new System.Drawing.Size(138, 23);
            this.cbStopBits.TabIndex = 4;
            this.cbStopBits.ThemeName = "CustomDarkTheme";
            this.cbStopBits.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.cbCommandKey_SelectedIndexChanged);
            // 
            // cbParity
            // 
            this.cbParity.AutoSize = false;
            this.cbParity.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbParity.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbParity.Location = new System.Drawing.Point(82, 86);
            this.cbParity.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbParity.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbParity.Name = "cbParity";
            // 
            // 
            // 
            this.cbParity.RootElement.UseDefaultDisabledPaint = false;
            this.cbParity.Size = new System.Drawing.Size(138, 23);
            this.cbParity.TabIndex = 3;
            this.cbParity.ThemeName = "CustomDarkTheme";
            this.cbParity.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.cbCommandKey_SelectedIndexChanged);
            // 
            // cbBaud
            // 
            this.cbBaud.AutoSize = false;
            this.cbBaud.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbBaud.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbBaud.Location = new System.Drawing.Point(82, 58);
            this.cbBaud.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbBaud.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbBaud.Name = "cbBaud";
            // 
            // 
            // 
            this.cbBaud.RootElement.UseDefaultDisabledPaint = false;
            this.cbBaud.Size = new System.Drawing.Size(138, 23);
            this.cbBaud.TabIndex = 2;
            this.cbBaud.ThemeName = "CustomDarkTheme";
            this.cbBaud.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.cbCommandKey_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = false;
            this.label10.BackColor = global::System.Drawing.Color.Transparent;
            this.label10.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label10.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label10.Location = new global::System.Drawing.Point(8, 114);
            this.label10.Name = "label10";
            // 
            // 
            // 
            this.label10.RootElement.UseDefaultDisabledPaint = false;
            this.label10.Size = new System.Drawing.Size(62, 22);
            this.label10.TabIndex = 0;
            this.label10.Text = "Stop Bits:";
            this.label10.ThemeName = "CustomDarkTheme";
            // 
            // cbOdeticsCommandKeyPage
            // 
            this.cbOdeticsCommandKeyPage.AutoSize = false;
            this.cbOdeticsCommandKeyPage.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbOdeticsCommandKeyPage.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbOdeticsCommandKeyPage.Location = new System.Drawing.Point(8, 199);
            this.cbOdeticsCommandKeyPage.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbOdeticsCommandKeyPage.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbOdeticsCommandKeyPage.Name = "cbOdeticsCommandKeyPage";
            // 
            // 
            // 
            this.cbOdeticsCommandKeyPage.RootElement.UseDefaultDisabledPaint = false;
            this.cbOdeticsCommandKeyPage.Size = new System.Drawing.Size(212, 23);
            this.cbOdeticsCommandKeyPage.TabIndex = 6;
            this.cbOdeticsCommandKeyPage.ThemeName = "CustomDarkTheme";
            this.cbOdeticsCommandKeyPage.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.cbSerialProtocol_SelectedIndexChanged);
            // 
            // cbSerialProtocol
            // 
            this.cbSerialProtocol.AutoSize = false;
            this.cbSerialProtocol.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbSerialProtocol.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbSerialProtocol.Location = new System.Drawing.Point(82, 2);
            this.cbSerialProtocol.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbSerialProtocol.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbSerialProtocol.Name = "cbSerialProtocol";
            // 
            // 
            // 
            this.cbSerialProtocol.RootElement.UseDefaultDisabledPaint = false;
            this.cbSerialProtocol.Size = new System.Drawing.Size(138, 23);
            this.cbSerialProtocol.TabIndex = 0;
            this.cbSerialProtocol.ThemeName = "CustomDarkTheme";
            this.cbSerialProtocol.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.cbSerialProtocol_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = false;
            this.label9.BackColor = global::System.Drawing.Color.Transparent;
            this.label9.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label9.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label9.Location = new global::System.Drawing.Point(8, 88);
            this.label9.Name = "label9";
            // 
            // 
            // 
            this.label9.RootElement.UseDefaultDisabledPaint = false;
            this.label9.Size = new System.Drawing.Size(44, 22);
            this.label9.TabIndex = 0;
            this.label9.Text = "Parity:";
            this.label9.ThemeName = "CustomDarkTheme";
            // 
            // cbSerialPort
            // 
            this.cbSerialPort.AutoSize = false;
            this.cbSerialPort.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cbSerialPort.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbSerialPort.Location = new System.Drawing.Point(82, 30);
            this.cbSerialPort.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbSerialPort.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbSerialPort.Name = "cbSerialPort";
            // 
            // 
            // 
            this.cbSerialPort.RootElement.UseDefaultDisabledPaint = false;
            this.cbSerialPort.Size = new System.Drawing.Size(138, 23);
            this.cbSerialPort.TabIndex = 1;
            this.cbSerialPort.ThemeName = "CustomDarkTheme";
            this.cbSerialPort.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.cbSerialPort_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = false;
            this.label8.BackColor = global::System.Drawing.Color.Transparent;
            this.label8.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label8.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label8.Location = new global::System.Drawing.Point(8, 62);
            this.label8.Name = "label8";
            // 
            // 
            // 
            this.label8.RootElement.UseDefaultDisabledPaint = false;
            this.label8.Size = new System.Drawing.Size(68, 22);
            this.label8.TabIndex = 0;
            this.label8.Text = "Baud Rate:";
            this.label8.ThemeName = "CustomDarkTheme";
            // 
            // lblOdeticsCommandKeyPage
            // 
            this.lblOdeticsCommandKeyPage.AutoSize = false;
            this.lblOdeticsCommandKeyPage.BackColor = global::System.Drawing.Color.Transparent;
            this.lblOdeticsCommandKeyPage.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblOdeticsCommandKeyPage.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblOdeticsCommandKeyPage.Location = new global::System.Drawing.Point(8, 178);
            this.lblOdeticsCommandKeyPage.Name = "lblOdeticsCommandKeyPage";
            // 
            // 
            // 
            this.lblOdeticsCommandKeyPage.RootElement.UseDefaultDisabledPaint = false;
            this.lblOdeticsCommandKeyPage.Size = new System.Drawing.Size(197, 22);
            this.lblOdeticsCommandKeyPage.TabIndex = 0;
            this.lblOdeticsCommandKeyPage.Text = "Odetics CommandKey Page:";
            this.lblOdeticsCommandKeyPage.ThemeName = "CustomDarkTheme";
            // 
            // label6
            // 
            this.label6.AutoSize = false;
            this.label6.BackColor = global::System.Drawing.Color.Transparent;
            this.label6.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label6.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label6.Location = new global::System.Drawing.Point(8, 30);
            this.label6.Name = "label6";
            // 
            // 
            // 
            this.label6.RootElement.UseDefaultDisabledPaint = false;
            this.label6.Size = new System.Drawing.Size(69, 22);
            this.label6.TabIndex = 0;
            this.label6.Text = "Serial Port:";
            this.label6.ThemeName = "CustomDarkTheme";
            // 
            // label7
            // 
            this.label7.AutoSize = false;
            this.label7.BackColor = global::System.Drawing.Color.Transparent;
            this.label7.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label7.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label7.Location = new global::System.Drawing.Point(8, 2);
            this.label7.Name = "label7";
            // 
            // 
            // 
            this.label7.RootElement.UseDefaultDisabledPaint = false;
            this.label7.Size = new System.Drawing.Size(58, 22);
            this.label7.TabIndex = 0;
            this.label7.Text = "Protocol:";
            this.label7.ThemeName = "CustomDarkTheme";
            // 
            // explorerBarContainerControl6
            // 
            this.explorerBarContainerControl6.Controls.Add(this.btnSourceMasterDefaults);
            this.explorerBarContainerControl6.Controls.Add(this.panel2);
            this.explorerBarContainerControl6.Controls.Add(this.panel1);
            this.explorerBarContainerControl6.Location = new System.Drawing.Point(7, 1088);
            this.explorerBarContainerControl6.Name = "explorerBarContainerControl6";
            this.explorerBarContainerControl6.Size = new System.Drawing.Size(274, 94);
            this.explorerBarContainerControl6.TabIndex = 9;
            // 
            // btnSourceMasterDefaults
            // 
            this.btnSourceMasterDefaults.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSourceMasterDefaults.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnSourceMasterDefaults.Location = new System.Drawing.Point(158, 68);
            this.btnSourceMasterDefaults.Name = "btnSourceMasterDefaults";
            // 
            // 
            // 
            this.btnSourceMasterDefaults.RootElement.UseDefaultDisabledPaint = false;
            this.btnSourceMasterDefaults.Size = new System.Drawing.Size(86, 23);
            this.btnSourceMasterDefaults.TabIndex = 3;
            this.btnSourceMasterDefaults.Text = "Set Defaults";
            this.btnSourceMasterDefaults.ThemeName = "CustomDarkTheme";
            this.btnSourceMasterDefaults.Click += new System.EventHandler(this.btnSourceMasterDefaults_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = global::System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.txtSRMSlaveIP);
            this.panel2.Controls.Add(this.label13);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.panel2.Location = new System.Drawing.Point(0, 32);
            this.panel2.Name = "panel2";
            // 
            // 
            // 
            this.panel2.RootElement.UseDefaultDisabledPaint = false;
            this.panel2.Size = new System.Drawing.Size(274, 32);
            this.panel2.TabIndex = 2;
            this.panel2.ThemeName = "CustomDarkTheme";
            // 
            // txtSRMSlaveIP
            // 
            this.txtSRMSlaveIP.AcceptsReturn = true;
            this.txtSRMSlaveIP.AcceptsTab = true;
            this.txtSRMSlaveIP.AutoSize = false;
            this.txtSRMSlaveIP.BackColor = global::System.Drawing.Color.FromArgb(30, 30, 30);
            this.txtSRMSlaveIP.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtSRMSlaveIP.Location = new global::System.Drawing.Point(62, 4);
            this.txtSRMSlaveIP.Name = "txtSRMSlaveIP";
            // 
            // 
            // 
            this.txtSRMSlaveIP.RootElement.UseDefaultDisabledPaint = false;
            this.txtSRMSlaveIP.Size = new global::System.Drawing.Size(161, 23);
            this.txtSRMSlaveIP.TabIndex = 1;
            this.txtSRMSlaveIP.ThemeName = "CustomDarkTheme";
            this.txtSRMSlaveIP.Leave += new System.EventHandler(this.ipAddressTextbox_Leave);
            // 
            // label13
            // 
            this.label13.AutoSize = false;
            this.label13.BackColor = global::System.Drawing.Color.Transparent;
            this.label13.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label13.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label13.Location = new global::System.Drawing.Point(2, 4);
            this.label13.Name = "label13";
            // 
            // 
            // 
            this.label13.RootElement.UseDefaultDisabledPaint = false;
            this.label13.Size = new System.Drawing.Size(64, 24);
            this.label13.TabIndex = 0;
            this.label13.Text = "Slave IP:";
            this.label13.ThemeName = "CustomDarkTheme";
            // 
            // panel1
            // 
            this.panel1.BackColor = global::System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.txtSRMMasterIP);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            // 
            // 
            // 
            this.panel1.RootElement.UseDefaultDisabledPaint = false;
            this.panel1.Size = new System.Drawing.Size(274, 32);
            this.panel1.TabIndex = 1;
            this.panel1.ThemeName = "CustomDarkTheme";
            // 
            // txtSRMMasterIP
            // 
            this.txtSRMMasterIP.AcceptsReturn = true;
            this.txtSRMMasterIP.AcceptsTab = true;
            this.txtSRMMasterIP.AutoSize = false;
            this.txtSRMMasterIP.BackColor = global::System.Drawing.Color.FromArgb(30, 30, 30);
            this.txtSRMMasterIP.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txtSRMMasterIP.Location = new global::System.Drawing.Point(62, 4);
            this.txtSRMMasterIP.Name = "txtSRMMasterIP";
            // 
            // 
            // 
            this.txtSRMMasterIP.RootElement.UseDefaultDisabledPaint = false;
            this.txtSRMMasterIP.Size = new global::System.Drawing.Size(161, 23);
            this.txtSRMMasterIP.TabIndex = 1;
            this.txtSRMMasterIP.ThemeName = "CustomDarkTheme";
            this.txtSRMMasterIP.Leave += new System.EventHandler(this.ipAddressTextbox_Leave);
            // 
            // label12
            // 
            this.label12.AutoSize = false;
            this.label12.BackColor = global::System.Drawing.Color.Transparent;
            this.label12.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label12.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label12.Location = new global::System.Drawing.Point(1, 5);
            this.label12.Name = "label12";
            // 
            // 
            // 
            this.label12.RootElement.UseDefaultDisabledPaint = false;
            this.label12.Size = new System.Drawing.Size(64, 24);
            this.label12.TabIndex = 0;
            this.label12.Text = "Master IP:";
            this.label12.ThemeName = "CustomDarkTheme";
            // 
            // explorerBarContainerControl7
            // 
            this.explorerBarContainerControl7.Controls.Add(this.btnSR208Defaults);
            this.explorerBarContainerControl7.Controls.Add(this.panel3);
            this.explorerBarContainerControl7.Controls.Add(this.panel4);
            this.explorerBarContainerControl7.Location = new System.Drawing.Point(7, 1226);
            this.explorerBarContainerControl7.Name = "explorerBarContainerControl7";
            this.explorerBarContainerControl7.Size = new System.Drawing.Size(274, 94);
            this.explorerBarContainerControl7.TabIndex = 11;
            // 
            // btnSR208Defaults
            // 
            this.btnSR208Defaults.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSR208Defaults.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnSR208Defaults.Location = new System.Drawing.Point(156, 68);
            this.btnSR208Defaults.Name = "btnSR208Defaults";
            // 
            // 
            // 
            this.btnSR208Defaults.RootElement.UseDefaultDisabledPaint = false;
            this.btnSR208Defaults.Size = new System.Drawing.Size(88, 23);
            this.btnSR208Defaults.TabIndex = 6;
            this.btnSR208Defaults.Text = "Set Defaults";
            this.btnSR208Defaults.ThemeName = "CustomDarkTheme";
            this.btnSR208Defaults.Click += new System.EventHandler(this.btnSR208Defaults_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = global::System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.txt208SlaveIP);
            this.panel3.Controls.Add(this.label14);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.panel3.Location = new System.Drawing.Point(0, 32);
            this.panel3.Name = "panel3";
            // 
            // 
            // 
            this.panel3.RootElement.UseDefaultDisabledPaint = false;
            this.panel3.Size = new System.Drawing.Size(274, 32);
            this.panel3.TabIndex = 5;
            this.panel3.ThemeName = "CustomDarkTheme";
            // 
            // txt208SlaveIP
            // 
            this.txt208SlaveIP.AcceptsReturn = true;
            this.txt208SlaveIP.AcceptsTab = true;
            this.txt208SlaveIP.AutoSize = false;
            this.txt208SlaveIP.BackColor = global::System.Drawing.Color.FromArgb(30, 30, 30);
            this.txt208SlaveIP.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txt208SlaveIP.Location = new global::System.Drawing.Point(62, 4);
            this.txt208SlaveIP.Name = "txt208SlaveIP";
            // 
            // 
            // 
            this.txt208SlaveIP.RootElement.UseDefaultDisabledPaint = false;
            this.txt208SlaveIP.Size = new global::System.Drawing.Size(161, 23);
            this.txt208SlaveIP.TabIndex = 1;
            this.txt208SlaveIP.ThemeName = "CustomDarkTheme";
            this.txt208SlaveIP.Leave += new System.EventHandler(this.ipAddressTextbox_Leave);
            // 
            // label14
            // 
            this.label14.AutoSize = false;
            this.label14.BackColor = global::System.Drawing.Color.Transparent;
            this.label14.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label14.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label14.Location = new global::System.Drawing.Point(1, 6);
            this.label14.Name = "label14";
            // 
            // 
            // 
            this.label14.RootElement.UseDefaultDisabledPaint = false;
            this.label14.Size = new System.Drawing.Size(64, 24);
            this.label14.TabIndex = 0;
            this.label14.Text = "Slave IP:";
            this.label14.ThemeName = "CustomDarkTheme";
            // 
            // panel4
            // 
            this.panel4.BackColor = global::System.Drawing.Color.Transparent;
            this.panel4.Controls.Add(this.txt208MasterIP);
            this.panel4.Controls.Add(this.label15);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            // 
            // 
            // 
            this.panel4.RootElement.UseDefaultDisabledPaint = false;
            this.panel4.Size = new System.Drawing.Size(274, 32);
            this.panel4.TabIndex = 4;
            this.panel4.ThemeName = "CustomDarkTheme";
            // 
            // txt208MasterIP
            // 
            this.txt208MasterIP.AcceptsReturn = true;
            this.txt208MasterIP.AcceptsTab = true;
            this.txt208MasterIP.AutoSize = false;
            this.txt208MasterIP.BackColor = global::System.Drawing.Color.FromArgb(30, 30, 30);
            this.txt208MasterIP.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.txt208MasterIP.Location = new global::System.Drawing.Point(62, 4);
            this.txt208MasterIP.Name = "txt208MasterIP";
            // 
            // 
            // 
            this.txt208MasterIP.RootElement.UseDefaultDisabledPaint = false;
            this.txt208MasterIP.Size = new global::System.Drawing.Size(161, 23);
            this.txt208MasterIP.TabIndex = 1;
            this.txt208MasterIP.ThemeName = "CustomDarkTheme";
            this.txt208MasterIP.Leave += new System.EventHandler(this.ipAddressTextbox_Leave);
            // 
            // label15
            // 
            this.label15.AutoSize = false;
            this.label15.BackColor = global::System.Drawing.Color.Transparent;
            this.label15.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label15.ForeColor = global::System.Drawing.Color.FromArgb(224, 224, 224);
            this.label15.Location = new global::System.Drawing.Point(1, 6);
            this.label15.Name = "label15";
            // 
            // 
            // 
            this.label15.RootElement.UseDefaultDisabledPaint = false;
            this.label15.Size = new System.Drawing.Size(64, 24);
            this.label15.TabIndex = 0;
            this.label15.Text = "Master IP:";
            this.label15.ThemeName = "CustomDarkTheme";
            // 
            // explorerBarContainerControl9
            // 
            this.explorerBarContainerControl9.Controls.Add(this.propertyGrid);
            this.explorerBarContainerControl9.Location = new System.Drawing.Point(7, 1344);
            this.explorerBarContainerControl9.Name = "explorerBarContainerControl9";
            this.explorerBarContainerControl9.Size = new System.Drawing.Size(274, 199);
            this.explorerBarContainerControl9.TabIndex = 14;
            // 
            // propertyGrid
            // 
            this.propertyGrid.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.CategorizedAlphabetical;
            // 
            // 
            // 
            this.propertyGrid.RootElement.ControlBounds = new System.Drawing.Rectangle(0, 0, 300, 450);
            this.propertyGrid.Size = new System.Drawing.Size(274, 199);
            this.propertyGrid.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.propertyGrid.TabIndex = 1;
            this.propertyGrid.ThemeName = "CustomDarkTheme";
            // 
            // explorerBar
            // 
            this.explorerBar.BackgroundFormatStyle.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.explorerBar.BackgroundFormatStyle.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.explorerBar.BorderStyle = Janus.Windows.ExplorerBar.BorderStyle.None;
            this.explorerBar.Controls.Add(this.explorerBarContainerControl1);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl2);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl3);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl4);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl6);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl7);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl8);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl9);
            this.explorerBar.Dock = DockStyle.Fill;
            this.explorerBar.Font = new global::System.Drawing.Font("Roboto Condensed", 8.75F);
            applySettings.Expandable = false;
            applyBarItem1.ImageIndex = 0;
            applyBarItem1.Key = "applyNow";
            applyBarItem1.Text = "Apply Settings Now";
            cancelBarItem1.ImageIndex = 1;
            cancelBarItem1.Key = "cancelChanges";
            cancelBarItem1.Text = "Cancel Changes";
            applySettings.Items.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarItem[] {
            applyBarItem1,
            cancelBarItem1});
            applySettings.Key = "applySettings";
            applySettings.Text = "Apply Settings";
            globalSettings.Container = true;
            globalSettings.ContainerControl = this.explorerBarContainerControl1;
            globalSettings.ContainerHeight = 214;
            globalSettings.Expandable = false;
            globalSettings.Key = "globalSettings";
            globalSettings.Text = "Global Settings";
            explorerBarGroup2.Container = true;
            explorerBarGroup2.ContainerControl = this.explorerBarContainerControl8;
            explorerBarGroup2.ContainerHeight = 159;
            explorerBarGroup2.Expandable = false;
            explorerBarGroup2.Key = "scriptEngine";
            explorerBarGroup2.Text = "Scripting Engine";
            externalControl.Container = true;
            externalControl.ContainerControl = this.explorerBarContainerControl3;
            externalControl.ContainerHeight = 38;
            externalControl.Expandable = false;
            externalControl.Key = "externalControl";
            externalControl.Text = "External Control";
            externalControl.Visible = false;
            startupOptions.Container = true;
            startupOptions.ContainerControl = this.explorerBarContainerControl2;
            startupOptions.ContainerHeight = 177;
            startupOptions.Expandable = false;
            startupOptions.Key = "startupOptions";
            startupOptions.Text = "Startup Options";
            serialControl.Container = true;
            serialControl.ContainerControl = this.explorerBarContainerControl4;
            serialControl.ContainerHeight = 231;
            serialControl.Expandable = false;
            serialControl.Key = "serialControl";
            serialControl.Text = "External Control";
            sourceMaster.Container = true;
            sourceMaster.ContainerControl = this.explorerBarContainerControl6;
            sourceMaster.ContainerHeight = 95;
            sourceMaster.Key = "sourceMaster";
            sourceMaster.Text = "SourceMaster";
            sr208.Container = true;
            sr208.ContainerControl = this.explorerBarContainerControl7;
            sr208.ContainerHeight = 95;
            sr208.Key = "sr208";
            sr208.Text = "SR-208";
            explorerBarGroup1.Container = true;
            explorerBarGroup1.ContainerControl = this.explorerBarContainerControl9;
            explorerBarGroup1.ContainerHeight = 200;
            explorerBarGroup1.Expanded = false;
            explorerBarGroup1.Key = "advancedOptions";
            explorerBarGroup1.Text = "Advanced";
            this.explorerBar.Groups.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarGroup[] {
            applySettings,
            globalSettings,
            explorerBarGroup2,
            externalControl,
            startupOptions,
            serialControl,
            sourceMaster,
            sr208,
            explorerBarGroup1});
            this.explorerBar.GroupsStateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.explorerBar.GroupsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.explorerBar.ImageList = this.imageList1;
            this.explorerBar.ItemsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.explorerBar.ItemsStateStyles.HotFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.explorerBar.ItemsStateStyles.HotFormatStyle.ForeColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.explorerBar.Location = new System.Drawing.Point(0, 0);
            this.explorerBar.Name = "explorerBar";
            this.explorerBar.Size = new System.Drawing.Size(288, 1978);
            this.explorerBar.TabIndex = 0;
            this.explorerBar.Text = "explorerBar1";
            this.explorerBar.ThemedAreas = Janus.Windows.ExplorerBar.ThemedArea.None;
            this.explorerBar.ItemClick += new Janus.Windows.ExplorerBar.ItemEventHandler(this.explorerBar_ItemClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "accept_16x16.png");
            this.imageList1.Images.SetKeyName(1, "discard_16x16.png");
            // 
            // FrameSettingsPanel
            // 
            this.Controls.Add(this.explorerBar);
            this.Name = "FrameSettingsPanel";
            this.Size = new System.Drawing.Size(288, 1978);
            this.explorerBarContainerControl1.ResumeLayout(false);
            this.explorerBarContainerControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbTemperatureDisplay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnableHdcp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAlwaysSwitchRouter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseMulticast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCompressData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRealTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkApplyHwStatusData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSyncSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSyncSource)).EndInit();
            this.explorerBarContainerControl8.ResumeLayout(false);
            this.explorerBarContainerControl8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._elementMixOffRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._elementMixOnRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._elementsGlobalSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbScriptMotion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbScriptSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label16)).EndInit();
            this.explorerBarContainerControl3.ResumeLayout(false);
            this.explorerBarContainerControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            this.explorerBarContainerControl2.ResumeLayout(false);
            this.explorerBarContainerControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udCommandKeyCue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbCommandKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBasicPreset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkLoadBackgrounds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
            this.explorerBarContainerControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.label19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udTcpControlPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbStopBits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbParity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBaud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbOdeticsCommandKeyPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSerialProtocol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSerialPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOdeticsCommandKeyPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label7)).EndInit();
            this.explorerBarContainerControl6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnSourceMasterDefaults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel2)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtSRMSlaveIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtSRMMasterIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label12)).EndInit();
            this.explorerBarContainerControl7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnSR208Defaults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel3)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txt208SlaveIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel4)).EndInit();
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txt208MasterIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label15)).EndInit();
            this.explorerBarContainerControl9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).EndInit();
            this.explorerBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Handles the ItemClick of the explorerBar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Janus.Windows.ExplorerBar.ItemEventArgs"/> instance containing the event data.</param>
        private void explorerBar_ItemClick(object sender, ItemEventArgs e)
        {
            switch (e.Item.Key)
            {
                case "applyNow":
                    setFromControls();
                    break;
                case "cancelChanges":
                    pushToControls();
                    break;
            }
        }
        /// <summary>
        /// Handles the SelectedIndexChanged event of the cbCommandKey control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Telerik.WinControls.UI.Data.PositionChangedEventArgs"/> instance containing the event data.</param>
        private void cbCommandKey_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (cbCommandKey.SelectedValue != null && (int)cbCommandKey.SelectedValue != -1)
                udCommandKeyCue.Enabled = true;
            else
                udCommandKeyCue.Enabled = false;
        }

        private void cbSerialPort_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            bool b;
            if (cbSerialPort.SelectedValue == null || (Vista.SystemManager.ExternalControlPort)cbSerialPort.SelectedValue == Vista.SystemManager.ExternalControlPort.None)
                b = false;
            else
                b = true;

            foreach (System.Windows.Forms.Control c in explorerBarContainerControl4.Controls)
            {
                if (c is Telerik.WinControls.UI.RadDropDownList && c != cbSerialPort && c != cbSerialProtocol && c != cbOdeticsCommandKeyPage  && c != lblOdeticsCommandKeyPage)
                    c.Enabled = b;
            }
        }
        private void cbSerialProtocol_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            bool b;
            if (cbSerialProtocol.SelectedValue != null && (Vista.SystemManager.ExternalControlProtocol)cbSerialProtocol.SelectedValue == Vista.SystemManager.ExternalControlProtocol.Odetics)
                b = true;
            else
                b = false;

            cbOdeticsCommandKeyPage.Enabled = b;
            lblOdeticsCommandKeyPage.Enabled = b;
        }
        /// <summary>
        /// Handles the Click event of the btnSourceMasterDefaults control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnSourceMasterDefaults_Click(object sender, System.EventArgs e)
        {
            txtSRMMasterIP.Text = "172.16.3.1";
            txtSRMSlaveIP.Text = "172.16.3.2";
        }
        /// <summary>
        /// Handles the Click event of the btnSR208Defaults control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnSR208Defaults_Click(object sender, System.EventArgs e)
        {
            txt208MasterIP.Text = "172.16.1.253";
            txt208SlaveIP.Text = "172.16.1.254";
        }
        /// <summary>
        /// Handles the Leave event of the ipAddressTextbox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ipAddressTextbox_Leave(object sender, System.EventArgs e)
        {
            Telerik.WinControls.UI.RadTextBox tb = sender as Telerik.WinControls.UI.RadTextBox;
            if (tb != null)
            {
                System.Net.IPAddress validatedAddress;
                if (!System.Net.IPAddress.TryParse(tb.Text, out validatedAddress))
                {
                    DefaultMessageBox.Show(this, "The IP address entered isn't valid.  Re-enter the desired IP address.", "Invalid IP Supplied", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ensureValidIPAddresses(true);
                    tb.SelectAll();
                    tb.Focus();
                }
            }
        }

        private bool ensureValidIPAddress(Telerik.WinControls.UI.RadTextBox textBox, string defaultIP, bool setDefault)
        {
            System.Net.IPAddress validatedAddress;
            if (System.Net.IPAddress.TryParse(textBox.Text, out validatedAddress))
            {
                return true;
            }
            else
            {
                if (setDefault)
                {
                    textBox.Text = defaultIP;
                }
                return false;
            }
        }
        /// <summary>
        /// Handles the click event of the lnkScriptDefaults control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void lnkScriptDefaults_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FenvoRix.Effect defaultEffect = new FenvoRix.Effect();
            cbScriptMotion.SelectedValue = defaultEffect.MotionType;
            cbScriptSpeed.SelectedValue = defaultEffect.SpeedType;
        }
        /// <summary>
        /// Handles the CheckedChanged event of the chkEnableHdcp control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void chkEnableHdcp_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkEnableHdcp.Checked == true && !this.Editing)
            {
                string message = "Note:  While enabled, only outputs connected to devices supporting High-bandwidth Digital Content Protection (HDCP) will be enabled.  All other outputs will be disabled.";
                message += string.Format("\r\n\r\nAre you sure you want to enable HDCP?");

                DialogResult result = Vista.Controls.Forms.SmartMessageBox.Show(
                    this.ParentForm,
                    message,
                    "Confirmation Required",
                    Vista.Controls.Forms.RememberQuestion.DontAskAgain,
                    MessageBoxIcon.Question,
                    MessageBoxButtons.YesNo,
                    "FrameSettings_HDCPModeEnable");

                if (result != DialogResult.Yes)
                    chkEnableHdcp.Checked = false;
            }
        }

        /// <summary>
        /// Handles check state changed event of the element mixing settings
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _elementsGlobalSettings_CheckStateChanged(object sender, System.EventArgs e)
        {
            _elementMixOnRate.Enabled = _elementMixOffRate.Enabled = _elementsGlobalSettings.Checked;
        }
        #endregion

        private ZenrolioRadDropDownList cbTemperatureDisplay;
        private ZenrolioRadLabel zenrolioRadLabel3;
        private ZenrolioRadTextBox txtName;
        private ZenrolioRadLabel label18;
        private ZenrolioRadCheckBox chkEnableHdcp;
        private ZenrolioRadCheckBox _elementsGlobalSettings;
        private ZenrolioRadLabel lblSyncSource;
        private ZenrolioRadLabel zenrolioRadLabel1;
        private ZenrolioRadLabel zenrolioRadLabel2;
        private ZenrolioRadCheckBox chkAlwaysSwitchRouter;
        private ZenrolioRadCheckBox chkApplyHwStatusData;
        private ZenrolioLinkLabel lnkScriptDefaults;
        private ZenrolioRadCheckBox chkCompressData;
        private ZenrolioRadCheckBox chkRealTime;
        private ZenrolioRadCheckBox chkUseMulticast;
        private ExplorerBarContainerControl explorerBarContainerControl1;
        private ExplorerBarContainerControl explorerBarContainerControl8;
        private ZenrolioSpinEditorValueWrapper _elementMixOffRate;
        private ZenrolioSpinEditorValueWrapper _elementMixOnRate;
        private ZenrolioRadDropDownList cbScriptMotion;
        private ZenrolioRadLabel label17;
        private ZenrolioRadDropDownList cbScriptSpeed;
        private ZenrolioRadLabel label16;
        private ZenrolioRadDropDownList cbSyncSource;
        private ExplorerBarContainerControl explorerBarContainerControl4;
        private ZenrolioRadDropDownList cbSerialProtocol;
        private ZenrolioRadDropDownList cbSerialPort;
        private ZenrolioRadDropDownList cbStopBits;
        private ZenrolioRadDropDownList cbParity;
        private ZenrolioRadDropDownList cbBaud;
        private ZenrolioRadLabel label10;
        private ZenrolioRadLabel label9;
        private ZenrolioRadLabel label8;
        private ZenrolioRadLabel label6;
        private ZenrolioRadLabel lblOdeticsCommandKeyPage;
        private ZenrolioRadDropDownList cbOdeticsCommandKeyPage;
        private ExplorerBarContainerControl explorerBarContainerControl6;
        private ZenrolioRadPanel panel2;
        private ZenrolioRadTextBox txtSRMSlaveIP;
        private ZenrolioRadLabel label13;
        private ZenrolioRadPanel panel1;
        private ZenrolioRadTextBox txtSRMMasterIP;
        private ZenrolioRadLabel label12;
        private ZenrolioRadButton btnSourceMasterDefaults;
        private ExplorerBarContainerControl explorerBarContainerControl7;
        private ZenrolioRadButton btnSR208Defaults;
        private ZenrolioRadPanel panel4;
        private ZenrolioRadTextBox txt208MasterIP;
        private ZenrolioRadLabel label15;
        private ExplorerBarContainerControl explorerBarContainerControl9;
        private ZenrolioUiExplorerBar explorerBar;
        private ExplorerBarContainerControl explorerBarContainerControl2;
        private ZenrolioRadCheckBox chkLoadBackgrounds;
        private ZenrolioRadLabel label2;
        private ExplorerBarContainerControl explorerBarContainerControl3;
        private Janus.Windows.GridEX.EditControls.NumericEditBox txtUdpPort;
        private System.Windows.Forms.ImageList imageList1;
        private ZenrolioRadLabel label3;
        private ZenrolioRadDropDownList cbBasicPreset;
        private ZenrolioRadLabel label4;
        private ZenrolioRadDropDownList cbCommandKey;
        private ZenrolioSpinEditorValueWrapper udCommandKeyCue;
        private ZenrolioRadLabel label5;
        private System.Windows.Forms.ToolTip toolTip;
        private Telerik.WinControls.UI.RadPropertyGrid propertyGrid;
        private ZenrolioRadLabel label7;
        private ZenrolioRadPanel panel3;
        private ZenrolioRadTextBox txt208SlaveIP;
        private ZenrolioRadLabel label14;
        private ZenrolioRadLabel label19;
        private ZenrolioSpinEditorValueWrapper udTcpControlPort;
        private Vista.Controls.Themes.CustomDarkTheme customDarkTheme1;
    }
}
