namespace Vista.Controls.PropertyPanels
{
	partial class RouterConfigurationPanel
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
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
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.udInputs = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
			this.label4 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.cbRouterType = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
			this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.txtName = new Janus.Windows.GridEX.EditControls.EditBox();
			this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.label5 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.udOutputs = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
			this.connectorType = new Vista.Controls.PropertyPanels.CommonControls.ConnectorType();
			this.label10 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.label9 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.udLevelCount = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
			this.udLevel = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
			this.label3 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.udPort = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
			this.cbTransportType = new Vista.Controls.ControlBaseClasses.ZenrolioRadDropDownList();
			this.label6 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.txtIPAddress = new Janus.Windows.GridEX.EditControls.EditBox();
			this.label7 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.label8 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.udSpyderPort = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
			this.uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
			this.lblQueryResultMain = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.imgQueryResults = new System.Windows.Forms.PictureBox();
			this.lblQueryResultsSub = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.btnQuery = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
			this.lblSerialStopBits = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.label14 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.lblSerialParity = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.label12 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.lblSerialBaud = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.label11 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.visualStudio2012DarkTheme1 = new Telerik.WinControls.Themes.VisualStudio2012DarkTheme();
			this.RouterPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.ConnectorPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.zenrolioRadLabel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.ControlLevelPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.ConnectionPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.AdditionalInformationPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.QueryRouterPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.SerialSettingsPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			this.zenrolioRadScrollablePanel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel();
			this.btnResetDefaults = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
			((System.ComponentModel.ISupportInitialize)(this.udInputs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbRouterType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udOutputs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label10)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label9)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udLevelCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udLevel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbTransportType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label8)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udSpyderPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).BeginInit();
			this.uiGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lblQueryResultMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgQueryResults)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblQueryResultsSub)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnQuery)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSerialStopBits)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label14)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSerialParity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label12)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSerialBaud)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.label11)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RouterPanel)).BeginInit();
			this.RouterPanel.PanelContainer.SuspendLayout();
			this.RouterPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ConnectorPanel)).BeginInit();
			this.ConnectorPanel.PanelContainer.SuspendLayout();
			this.ConnectorPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ControlLevelPanel)).BeginInit();
			this.ControlLevelPanel.PanelContainer.SuspendLayout();
			this.ControlLevelPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ConnectionPanel)).BeginInit();
			this.ConnectionPanel.PanelContainer.SuspendLayout();
			this.ConnectionPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.AdditionalInformationPanel)).BeginInit();
			this.AdditionalInformationPanel.PanelContainer.SuspendLayout();
			this.AdditionalInformationPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.QueryRouterPanel)).BeginInit();
			this.QueryRouterPanel.PanelContainer.SuspendLayout();
			this.QueryRouterPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SerialSettingsPanel)).BeginInit();
			this.SerialSettingsPanel.PanelContainer.SuspendLayout();
			this.SerialSettingsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.zenrolioRadScrollablePanel1)).BeginInit();
			this.zenrolioRadScrollablePanel1.PanelContainer.SuspendLayout();
			this.zenrolioRadScrollablePanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnResetDefaults)).BeginInit();
			this.SuspendLayout();
			// 
			// udInputs
			// 
			this.udInputs.AutoSize = false;
			this.udInputs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.udInputs.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.udInputs.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.udInputs.Location = new System.Drawing.Point(81, 65);
			this.udInputs.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
			this.udInputs.MaximumSize = new System.Drawing.Size( 1000, 24);
			this.udInputs.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.udInputs.MinimumSize = new System.Drawing.Size( 0, 24);
			this.udInputs.Name = "udInputs";
			this.udInputs.NullableValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.udInputs.RootElement.MaxSize = new System.Drawing.Size( 1000, 24);
			this.udInputs.RootElement.MinSize = new System.Drawing.Size( 0, 24);
			this.udInputs.RootElement.UseDefaultDisabledPaint = false;
			this.udInputs.Size = new System.Drawing.Size(152, 24);
			this.udInputs.TabIndex = 3;
			this.udInputs.TabStop = false;
			this.udInputs.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.udInputs.TextBoxBackColor = System.Drawing.Color.Empty;
			this.udInputs.ThemeName = "CustomDarkTheme";
			this.udInputs.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.udInputs.ValueChanged += new System.EventHandler(this.router_changed);
			// 
			// label4
			// 
			this.label4.AutoSize = false;
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label4.Location = new System.Drawing.Point(6, 96);
			this.label4.Name = "label4";
			this.label4.RootElement.UseDefaultDisabledPaint = false;
			this.label4.Size = new System.Drawing.Size(51, 22);
			this.label4.TabIndex = 0;
			this.label4.Text = "Outputs";
			this.label4.ThemeName = "CustomDarkTheme";
			// 
			// cbRouterType
			// 
			this.cbRouterType.AutoSize = false;
			this.cbRouterType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.cbRouterType.DropDownAnimationEnabled = false;
			this.cbRouterType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.cbRouterType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.cbRouterType.Location = new System.Drawing.Point(81, 39);
			this.cbRouterType.MaximumSize = new System.Drawing.Size( 1000, 23);
			this.cbRouterType.MinimumSize = new System.Drawing.Size( 0, 23);
			this.cbRouterType.Name = "cbRouterType";
			this.cbRouterType.RootElement.UseDefaultDisabledPaint = false;
			this.cbRouterType.Size = new System.Drawing.Size(152, 23);
			this.cbRouterType.TabIndex = 2;
			this.cbRouterType.ThemeName = "CustomDarkTheme";
			this.cbRouterType.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.router_changed);
			this.cbRouterType.Enter += new System.EventHandler(this.router_beginEdit);
			// 
			// label1
			// 
			this.label1.AutoSize = false;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label1.Location = new System.Drawing.Point(6, 14);
			this.label1.Name = "label1";
			this.label1.RootElement.UseDefaultDisabledPaint = false;
			this.label1.Size = new System.Drawing.Size(40, 22);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name";
			this.label1.ThemeName = "CustomDarkTheme";
			// 
			// txtName
			// 
			this.txtName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.txtName.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
			this.txtName.ControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
			this.txtName.ControlThemedAreas = Janus.Windows.GridEX.ControlThemedAreas.None;
			this.txtName.FlatBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			this.txtName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.txtName.Location = new System.Drawing.Point(52, 13);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(181, 22);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "New Router";
			this.txtName.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
			this.txtName.Enter += new System.EventHandler(this.router_beginEdit);
			this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_keydown);
			this.txtName.Leave += new System.EventHandler(this.router_changed);
			// 
			// label2
			// 
			this.label2.AutoSize = false;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label2.Location = new System.Drawing.Point(6, 42);
			this.label2.Name = "label2";
			this.label2.RootElement.UseDefaultDisabledPaint = false;
			this.label2.Size = new System.Drawing.Size(34, 22);
			this.label2.TabIndex = 0;
			this.label2.Text = "Type";
			this.label2.ThemeName = "CustomDarkTheme";
			// 
			// label5
			// 
			this.label5.AutoSize = false;
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label5.Location = new System.Drawing.Point(6, 68);
			this.label5.Name = "label5";
			this.label5.RootElement.UseDefaultDisabledPaint = false;
			this.label5.Size = new System.Drawing.Size(42, 22);
			this.label5.TabIndex = 0;
			this.label5.Text = "Inputs";
			this.label5.ThemeName = "CustomDarkTheme";
			// 
			// udOutputs
			// 
			this.udOutputs.AutoSize = false;
			this.udOutputs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.udOutputs.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.udOutputs.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.udOutputs.Location = new System.Drawing.Point(81, 93);
			this.udOutputs.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
			this.udOutputs.MaximumSize = new System.Drawing.Size( 1000, 24);
			this.udOutputs.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udOutputs.MinimumSize = new System.Drawing.Size( 0, 24);
			this.udOutputs.Name = "udOutputs";
			this.udOutputs.NullableValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.udOutputs.RootElement.MaxSize = new System.Drawing.Size( 1000, 24);
			this.udOutputs.RootElement.MinSize = new System.Drawing.Size( 0, 24);
			this.udOutputs.RootElement.UseDefaultDisabledPaint = false;
			this.udOutputs.Size = new System.Drawing.Size(152, 24);
			this.udOutputs.TabIndex = 4;
			this.udOutputs.TabStop = false;
			this.udOutputs.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.udOutputs.TextBoxBackColor = System.Drawing.Color.Empty;
			this.udOutputs.ThemeName = "CustomDarkTheme";
			this.udOutputs.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.udOutputs.ValueChanged += new System.EventHandler(this.router_changed);
			// 
			// connectorType
			// 
			this.connectorType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.connectorType.Location = new System.Drawing.Point(81, 11);
			this.connectorType.Name = "connectorType";
			this.connectorType.Size = new System.Drawing.Size(152, 26);
			this.connectorType.TabIndex = 0;
			this.connectorType.ConnectorChanged += new System.EventHandler(this.router_changed);
			// 
			// label10
			// 
			this.label10.AutoSize = false;
			this.label10.BackColor = System.Drawing.Color.Transparent;
			this.label10.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label10.Location = new System.Drawing.Point(6, 42);
			this.label10.Name = "label10";
			this.label10.RootElement.UseDefaultDisabledPaint = false;
			this.label10.Size = new System.Drawing.Size(71, 22);
			this.label10.TabIndex = 3;
			this.label10.Text = "Level Count";
			this.label10.ThemeName = "CustomDarkTheme";
			// 
			// label9
			// 
			this.label9.AutoSize = false;
			this.label9.BackColor = System.Drawing.Color.Transparent;
			this.label9.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label9.Location = new System.Drawing.Point(6, 16);
			this.label9.Name = "label9";
			this.label9.RootElement.UseDefaultDisabledPaint = false;
			this.label9.Size = new System.Drawing.Size(39, 22);
			this.label9.TabIndex = 3;
			this.label9.Text = "Level";
			this.label9.ThemeName = "CustomDarkTheme";
			// 
			// udLevelCount
			// 
			this.udLevelCount.AutoSize = false;
			this.udLevelCount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.udLevelCount.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.udLevelCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.udLevelCount.Location = new System.Drawing.Point(81, 40);
			this.udLevelCount.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
			this.udLevelCount.MaximumSize = new System.Drawing.Size( 1000, 24);
			this.udLevelCount.MinimumSize = new System.Drawing.Size( 0, 24);
			this.udLevelCount.Name = "udLevelCount";
			this.udLevelCount.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udLevelCount.RootElement.MaxSize = new System.Drawing.Size( 1000, 24);
			this.udLevelCount.RootElement.MinSize = new System.Drawing.Size( 0, 24);
			this.udLevelCount.RootElement.UseDefaultDisabledPaint = false;
			this.udLevelCount.Size = new System.Drawing.Size(152, 24);
			this.udLevelCount.TabIndex = 4;
			this.udLevelCount.TabStop = false;
			this.udLevelCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.udLevelCount.TextBoxBackColor = System.Drawing.Color.Empty;
			this.udLevelCount.ThemeName = "CustomDarkTheme";
			this.udLevelCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udLevelCount.ValueChanged += new System.EventHandler(this.router_changed);
			// 
			// udLevel
			// 
			this.udLevel.AutoSize = false;
			this.udLevel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.udLevel.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.udLevel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.udLevel.Location = new System.Drawing.Point(81, 12);
			this.udLevel.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
			this.udLevel.MaximumSize = new System.Drawing.Size( 1000, 24);
			this.udLevel.MinimumSize = new System.Drawing.Size( 0, 24);
			this.udLevel.Name = "udLevel";
			this.udLevel.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udLevel.RootElement.MaxSize = new System.Drawing.Size( 1000, 24);
			this.udLevel.RootElement.MinSize = new System.Drawing.Size( 0, 24);
			this.udLevel.RootElement.UseDefaultDisabledPaint = false;
			this.udLevel.Size = new System.Drawing.Size(152, 24);
			this.udLevel.TabIndex = 4;
			this.udLevel.TabStop = false;
			this.udLevel.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.udLevel.TextBoxBackColor = System.Drawing.Color.Empty;
			this.udLevel.ThemeName = "CustomDarkTheme";
			this.udLevel.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udLevel.ValueChanged += new System.EventHandler(this.router_changed);
			// 
			// label3
			// 
			this.label3.AutoSize = false;
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label3.Location = new System.Drawing.Point(6, 42);
			this.label3.Name = "label3";
			this.label3.RootElement.UseDefaultDisabledPaint = false;
			this.label3.Size = new System.Drawing.Size(45, 22);
			this.label3.TabIndex = 0;
			this.label3.Text = "Port";
			this.label3.ThemeName = "CustomDarkTheme";
			// 
			// udPort
			// 
			this.udPort.AutoSize = false;
			this.udPort.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.udPort.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.udPort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.udPort.Location = new System.Drawing.Point(79, 40);
			this.udPort.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
			this.udPort.MaximumSize = new System.Drawing.Size( 1000, 24);
			this.udPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udPort.MinimumSize = new System.Drawing.Size( 0, 24);
			this.udPort.Name = "udPort";
			this.udPort.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udPort.RootElement.MaxSize = new System.Drawing.Size( 1000, 24);
			this.udPort.RootElement.MinSize = new System.Drawing.Size( 0, 24);
			this.udPort.RootElement.UseDefaultDisabledPaint = false;
			this.udPort.Size = new System.Drawing.Size(154, 24);
			this.udPort.TabIndex = 2;
			this.udPort.TabStop = false;
			this.udPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.udPort.TextBoxBackColor = System.Drawing.Color.Empty;
			this.udPort.ThemeName = "CustomDarkTheme";
			this.udPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udPort.ValueChanged += new System.EventHandler(this.router_changed);
			// 
			// cbTransportType
			// 
			this.cbTransportType.AutoSize = false;
			this.cbTransportType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.cbTransportType.DropDownAnimationEnabled = false;
			this.cbTransportType.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.cbTransportType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.cbTransportType.Location = new System.Drawing.Point(79, 12);
			this.cbTransportType.MaximumSize = new System.Drawing.Size( 1000, 23);
			this.cbTransportType.MinimumSize = new System.Drawing.Size( 0, 23);
			this.cbTransportType.Name = "cbTransportType";
			this.cbTransportType.RootElement.UseDefaultDisabledPaint = false;
			this.cbTransportType.Size = new System.Drawing.Size(154, 23);
			this.cbTransportType.TabIndex = 1;
			this.cbTransportType.ThemeName = "CustomDarkTheme";
			this.cbTransportType.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.router_changed);
			// 
			// label6
			// 
			this.label6.AutoSize = false;
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label6.Location = new System.Drawing.Point(6, 17);
			this.label6.Name = "label6";
			this.label6.RootElement.UseDefaultDisabledPaint = false;
			this.label6.Size = new System.Drawing.Size(66, 22);
			this.label6.TabIndex = 0;
			this.label6.Text = "Connection";
			this.label6.ThemeName = "CustomDarkTheme";
			// 
			// txtIPAddress
			// 
			this.txtIPAddress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.txtIPAddress.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
			this.txtIPAddress.ControlThemedAreas = Janus.Windows.GridEX.ControlThemedAreas.None;
			this.txtIPAddress.FlatBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			this.txtIPAddress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.txtIPAddress.Location = new System.Drawing.Point(113, 11);
			this.txtIPAddress.Name = "txtIPAddress";
			this.txtIPAddress.Size = new System.Drawing.Size(120, 22);
			this.txtIPAddress.TabIndex = 2;
			this.txtIPAddress.Text = "172.16.1.225";
			this.txtIPAddress.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
			this.txtIPAddress.Enter += new System.EventHandler(this.router_beginEdit);
			this.txtIPAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textbox_keydown);
			this.txtIPAddress.Leave += new System.EventHandler(this.router_changed);
			// 
			// label7
			// 
			this.label7.AutoSize = false;
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label7.Location = new System.Drawing.Point(6, 11);
			this.label7.Name = "label7";
			this.label7.RootElement.UseDefaultDisabledPaint = false;
			this.label7.Size = new System.Drawing.Size(73, 22);
			this.label7.TabIndex = 0;
			this.label7.Text = "IP Address:";
			this.label7.ThemeName = "CustomDarkTheme";
			// 
			// label8
			// 
			this.label8.AutoSize = false;
			this.label8.BackColor = System.Drawing.Color.Transparent;
			this.label8.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label8.Location = new System.Drawing.Point(6, 39);
			this.label8.Name = "label8";
			this.label8.RootElement.UseDefaultDisabledPaint = false;
			this.label8.Size = new System.Drawing.Size(101, 22);
			this.label8.TabIndex = 0;
			this.label8.Text = "Remote Router ID:";
			this.label8.ThemeName = "CustomDarkTheme";
			// 
			// udSpyderPort
			// 
			this.udSpyderPort.AutoSize = false;
			this.udSpyderPort.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.udSpyderPort.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.udSpyderPort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.udSpyderPort.Location = new System.Drawing.Point(113, 37);
			this.udSpyderPort.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.udSpyderPort.MaximumSize = new System.Drawing.Size( 1000, 24);
			this.udSpyderPort.MinimumSize = new System.Drawing.Size( 0, 24);
			this.udSpyderPort.Name = "udSpyderPort";
			this.udSpyderPort.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udSpyderPort.RootElement.MaxSize = new System.Drawing.Size( 1000, 24);
			this.udSpyderPort.RootElement.MinSize = new System.Drawing.Size( 0, 24);
			this.udSpyderPort.RootElement.UseDefaultDisabledPaint = false;
			this.udSpyderPort.Size = new System.Drawing.Size(120, 24);
			this.udSpyderPort.TabIndex = 1;
			this.udSpyderPort.TabStop = false;
			this.udSpyderPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.udSpyderPort.TextBoxBackColor = System.Drawing.Color.Empty;
			this.udSpyderPort.ThemeName = "CustomDarkTheme";
			this.udSpyderPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udSpyderPort.ValueChanged += new System.EventHandler(this.router_changed);
			// 
			// uiGroupBox1
			// 
			this.uiGroupBox1.BackColor = System.Drawing.Color.Transparent;
			this.uiGroupBox1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
			this.uiGroupBox1.Controls.Add(this.lblQueryResultMain);
			this.uiGroupBox1.Controls.Add(this.imgQueryResults);
			this.uiGroupBox1.Controls.Add(this.lblQueryResultsSub);
			this.uiGroupBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.uiGroupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.uiGroupBox1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.uiGroupBox1.Location = new System.Drawing.Point(0, 39);
			this.uiGroupBox1.Name = "uiGroupBox1";
			this.uiGroupBox1.Size = new System.Drawing.Size(238, 98);
			this.uiGroupBox1.TabIndex = 1;
			this.uiGroupBox1.Text = "Results";
			this.uiGroupBox1.UseThemes = false;
			// 
			// lblQueryResultMain
			// 
			this.lblQueryResultMain.AutoSize = false;
			this.lblQueryResultMain.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.lblQueryResultMain.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.lblQueryResultMain.Location = new System.Drawing.Point(55, 23);
			this.lblQueryResultMain.Name = "lblQueryResultMain";
			this.lblQueryResultMain.RootElement.UseDefaultDisabledPaint = false;
			this.lblQueryResultMain.Size = new System.Drawing.Size(157, 22);
			this.lblQueryResultMain.TabIndex = 1;
			this.lblQueryResultMain.Text = "Waiting...";
			this.lblQueryResultMain.ThemeName = "CustomDarkTheme";
			// 
			// imgQueryResults
			// 
			this.imgQueryResults.BackColor = System.Drawing.Color.Transparent;
			this.imgQueryResults.Location = new System.Drawing.Point(14, 20);
			this.imgQueryResults.Name = "imgQueryResults";
			this.imgQueryResults.Size = new System.Drawing.Size(24, 24);
			this.imgQueryResults.TabIndex = 0;
			this.imgQueryResults.TabStop = false;
			// 
			// lblQueryResultsSub
			// 
			this.lblQueryResultsSub.AutoSize = false;
			this.lblQueryResultsSub.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblQueryResultsSub.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.lblQueryResultsSub.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.lblQueryResultsSub.Location = new System.Drawing.Point(3, 57);
			this.lblQueryResultsSub.Name = "lblQueryResultsSub";
			this.lblQueryResultsSub.RootElement.UseDefaultDisabledPaint = false;
			this.lblQueryResultsSub.Size = new System.Drawing.Size(232, 38);
			this.lblQueryResultsSub.TabIndex = 1;
			this.lblQueryResultsSub.Text = "Press \'Query Now\' to test router connectivity";
			this.lblQueryResultsSub.ThemeName = "CustomDarkTheme";
			// 
			// btnQuery
			// 
			this.btnQuery.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.btnQuery.Location = new System.Drawing.Point(151, 9);
			this.btnQuery.Name = "btnQuery";
			this.btnQuery.RootElement.UseDefaultDisabledPaint = false;
			this.btnQuery.Size = new System.Drawing.Size(82, 23);
			this.btnQuery.TabIndex = 0;
			this.btnQuery.Text = "Query Now";
			this.btnQuery.ThemeName = "CustomDarkTheme";
			this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
			// 
			// lblSerialStopBits
			// 
			this.lblSerialStopBits.AutoSize = false;
			this.lblSerialStopBits.BackColor = System.Drawing.Color.Transparent;
			this.lblSerialStopBits.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.lblSerialStopBits.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.lblSerialStopBits.Location = new System.Drawing.Point(81, 60);
			this.lblSerialStopBits.Name = "lblSerialStopBits";
			this.lblSerialStopBits.RootElement.UseDefaultDisabledPaint = false;
			this.lblSerialStopBits.Size = new System.Drawing.Size(100, 22);
			this.lblSerialStopBits.TabIndex = 1;
			this.lblSerialStopBits.Text = "Unknown";
			this.lblSerialStopBits.ThemeName = "CustomDarkTheme";
			// 
			// label14
			// 
			this.label14.AutoSize = false;
			this.label14.BackColor = System.Drawing.Color.Transparent;
			this.label14.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label14.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label14.Location = new System.Drawing.Point(10, 59);
			this.label14.Name = "label14";
			this.label14.RootElement.UseDefaultDisabledPaint = false;
			this.label14.Size = new System.Drawing.Size(60, 22);
			this.label14.TabIndex = 0;
			this.label14.Text = "Stop Bits:";
			this.label14.ThemeName = "CustomDarkTheme";
			// 
			// lblSerialParity
			// 
			this.lblSerialParity.AutoSize = false;
			this.lblSerialParity.BackColor = System.Drawing.Color.Transparent;
			this.lblSerialParity.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.lblSerialParity.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.lblSerialParity.Location = new System.Drawing.Point(81, 37);
			this.lblSerialParity.Name = "lblSerialParity";
			this.lblSerialParity.RootElement.UseDefaultDisabledPaint = false;
			this.lblSerialParity.Size = new System.Drawing.Size(100, 22);
			this.lblSerialParity.TabIndex = 1;
			this.lblSerialParity.Text = "Unknown";
			this.lblSerialParity.ThemeName = "CustomDarkTheme";
			// 
			// label12
			// 
			this.label12.AutoSize = false;
			this.label12.BackColor = System.Drawing.Color.Transparent;
			this.label12.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label12.Location = new System.Drawing.Point(10, 36);
			this.label12.Name = "label12";
			this.label12.RootElement.UseDefaultDisabledPaint = false;
			this.label12.Size = new System.Drawing.Size(60, 22);
			this.label12.TabIndex = 0;
			this.label12.Text = "Parity:";
			this.label12.ThemeName = "CustomDarkTheme";
			// 
			// lblSerialBaud
			// 
			this.lblSerialBaud.AutoSize = false;
			this.lblSerialBaud.BackColor = System.Drawing.Color.Transparent;
			this.lblSerialBaud.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.lblSerialBaud.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.lblSerialBaud.Location = new System.Drawing.Point(81, 14);
			this.lblSerialBaud.Name = "lblSerialBaud";
			this.lblSerialBaud.RootElement.UseDefaultDisabledPaint = false;
			this.lblSerialBaud.Size = new System.Drawing.Size(100, 22);
			this.lblSerialBaud.TabIndex = 1;
			this.lblSerialBaud.Text = "Unknown";
			this.lblSerialBaud.ThemeName = "CustomDarkTheme";
			// 
			// label11
			// 
			this.label11.AutoSize = false;
			this.label11.BackColor = System.Drawing.Color.Transparent;
			this.label11.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.label11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.label11.Location = new System.Drawing.Point(10, 13);
			this.label11.Name = "label11";
			this.label11.RootElement.UseDefaultDisabledPaint = false;
			this.label11.Size = new System.Drawing.Size(60, 22);
			this.label11.TabIndex = 0;
			this.label11.Text = "Baud Rate:";
			this.label11.ThemeName = "CustomDarkTheme";
			// 
			// RouterPanel
			// 
			this.RouterPanel.AnimationFrames = 0;
			this.RouterPanel.AnimationInterval = 0;
			this.RouterPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.ImageResize;
			this.RouterPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.RouterPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.RouterPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.RouterPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.RouterPanel.Location = new System.Drawing.Point(0, 0);
			this.RouterPanel.MinimumSize = new System.Drawing.Size( 0, 30);
			this.RouterPanel.Name = "RouterPanel";
			this.RouterPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 238, 152);
			this.RouterPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			// 
			// RouterPanel.PanelContainer
			// 
			this.RouterPanel.PanelContainer.Controls.Add(this.udInputs);
			this.RouterPanel.PanelContainer.Controls.Add(this.udOutputs);
			this.RouterPanel.PanelContainer.Controls.Add(this.cbRouterType);
			this.RouterPanel.PanelContainer.Controls.Add(this.txtName);
			this.RouterPanel.PanelContainer.Controls.Add(this.label1);
			this.RouterPanel.PanelContainer.Controls.Add(this.label4);
			this.RouterPanel.PanelContainer.Controls.Add(this.label5);
			this.RouterPanel.PanelContainer.Controls.Add(this.label2);
			this.RouterPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.RouterPanel.PanelContainer.Size = new System.Drawing.Size(238, 122);
			this.RouterPanel.RootElement.MinSize = new System.Drawing.Size( 0, 30);
			this.RouterPanel.RootElement.UseDefaultDisabledPaint = false;
			this.RouterPanel.ShowHeaderLine = false;
			this.RouterPanel.Size = new System.Drawing.Size(238, 152);
			this.RouterPanel.TabIndex = 1;
			this.RouterPanel.ThemeName = "CustomDarkTheme";
			// 
			// ConnectorPanel
			// 
			this.ConnectorPanel.AnimationFrames = 0;
			this.ConnectorPanel.AnimationInterval = 0;
			this.ConnectorPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.ImageResize;
			this.ConnectorPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ConnectorPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.ConnectorPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.ConnectorPanel.HeaderText = "Connector";
			this.ConnectorPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.ConnectorPanel.Location = new System.Drawing.Point(0, 152);
			this.ConnectorPanel.MinimumSize = new System.Drawing.Size( 0, 30);
			this.ConnectorPanel.Name = "ConnectorPanel";
			this.ConnectorPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 152, 238, 68);
			this.ConnectorPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			// 
			// ConnectorPanel.PanelContainer
			// 
			this.ConnectorPanel.PanelContainer.Controls.Add(this.zenrolioRadLabel1);
			this.ConnectorPanel.PanelContainer.Controls.Add(this.connectorType);
			this.ConnectorPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.ConnectorPanel.PanelContainer.Size = new System.Drawing.Size(238, 43);
			this.ConnectorPanel.RootElement.MinSize = new System.Drawing.Size( 0, 30);
			this.ConnectorPanel.RootElement.UseDefaultDisabledPaint = false;
			this.ConnectorPanel.ShowHeaderLine = false;
			this.ConnectorPanel.Size = new System.Drawing.Size(238, 73);
			this.ConnectorPanel.TabIndex = 2;
			this.ConnectorPanel.ThemeName = "CustomDarkTheme";
			// 
			// zenrolioRadLabel1
			// 
			this.zenrolioRadLabel1.AutoSize = false;
			this.zenrolioRadLabel1.BackColor = System.Drawing.Color.Transparent;
			this.zenrolioRadLabel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.zenrolioRadLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.zenrolioRadLabel1.Location = new System.Drawing.Point(6, 13);
			this.zenrolioRadLabel1.Name = "zenrolioRadLabel1";
			this.zenrolioRadLabel1.RootElement.UseDefaultDisabledPaint = false;
			this.zenrolioRadLabel1.Size = new System.Drawing.Size(66, 22);
			this.zenrolioRadLabel1.TabIndex = 1;
			this.zenrolioRadLabel1.Text = "Connector";
			this.zenrolioRadLabel1.ThemeName = "CustomDarkTheme";
			// 
			// ControlLevelPanel
			// 
			this.ControlLevelPanel.AnimationFrames = 0;
			this.ControlLevelPanel.AnimationInterval = 0;
			this.ControlLevelPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.ImageResize;
			this.ControlLevelPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ControlLevelPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.ControlLevelPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.ControlLevelPanel.HeaderText = "Level";
			this.ControlLevelPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.ControlLevelPanel.Location = new System.Drawing.Point(0, 225);
			this.ControlLevelPanel.MinimumSize = new System.Drawing.Size( 0, 30);
			this.ControlLevelPanel.Name = "ControlLevelPanel";
			this.ControlLevelPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 220, 238, 102);
			this.ControlLevelPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			// 
			// ControlLevelPanel.PanelContainer
			// 
			this.ControlLevelPanel.PanelContainer.Controls.Add(this.udLevel);
			this.ControlLevelPanel.PanelContainer.Controls.Add(this.udLevelCount);
			this.ControlLevelPanel.PanelContainer.Controls.Add(this.label10);
			this.ControlLevelPanel.PanelContainer.Controls.Add(this.label9);
			this.ControlLevelPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.ControlLevelPanel.PanelContainer.Size = new System.Drawing.Size(238, 72);
			this.ControlLevelPanel.RootElement.MinSize = new System.Drawing.Size( 0, 30);
			this.ControlLevelPanel.RootElement.UseDefaultDisabledPaint = false;
			this.ControlLevelPanel.ShowHeaderLine = false;
			this.ControlLevelPanel.Size = new System.Drawing.Size(238, 102);
			this.ControlLevelPanel.TabIndex = 3;
			this.ControlLevelPanel.ThemeName = "CustomDarkTheme";
			// 
			// ConnectionPanel
			// 
			this.ConnectionPanel.AnimationFrames = 0;
			this.ConnectionPanel.AnimationInterval = 0;
			this.ConnectionPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.ImageResize;
			this.ConnectionPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ConnectionPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.ConnectionPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.ConnectionPanel.HeaderText = "Connection";
			this.ConnectionPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.ConnectionPanel.Location = new System.Drawing.Point(0, 327);
			this.ConnectionPanel.MinimumSize = new System.Drawing.Size( 0, 30);
			this.ConnectionPanel.Name = "ConnectionPanel";
			this.ConnectionPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 322, 238, 101);
			this.ConnectionPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			// 
			// ConnectionPanel.PanelContainer
			// 
			this.ConnectionPanel.PanelContainer.Controls.Add(this.udPort);
			this.ConnectionPanel.PanelContainer.Controls.Add(this.cbTransportType);
			this.ConnectionPanel.PanelContainer.Controls.Add(this.label3);
			this.ConnectionPanel.PanelContainer.Controls.Add(this.label6);
			this.ConnectionPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.ConnectionPanel.PanelContainer.Size = new System.Drawing.Size(238, 73);
			this.ConnectionPanel.RootElement.MinSize = new System.Drawing.Size( 0, 30);
			this.ConnectionPanel.RootElement.UseDefaultDisabledPaint = false;
			this.ConnectionPanel.ShowHeaderLine = false;
			this.ConnectionPanel.Size = new System.Drawing.Size(238, 103);
			this.ConnectionPanel.TabIndex = 4;
			this.ConnectionPanel.ThemeName = "CustomDarkTheme";
			// 
			// AdditionalInformationPanel
			// 
			this.AdditionalInformationPanel.AnimationFrames = 0;
			this.AdditionalInformationPanel.AnimationInterval = 0;
			this.AdditionalInformationPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.ImageResize;
			this.AdditionalInformationPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.AdditionalInformationPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.AdditionalInformationPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.AdditionalInformationPanel.HeaderText = "Additional Information";
			this.AdditionalInformationPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.AdditionalInformationPanel.Location = new System.Drawing.Point(0, 430);
			this.AdditionalInformationPanel.MinimumSize = new System.Drawing.Size( 0, 30);
			this.AdditionalInformationPanel.Name = "AdditionalInformationPanel";
			this.AdditionalInformationPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 423, 238, 95);
			this.AdditionalInformationPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			// 
			// AdditionalInformationPanel.PanelContainer
			// 
			this.AdditionalInformationPanel.PanelContainer.Controls.Add(this.btnResetDefaults);
			this.AdditionalInformationPanel.PanelContainer.Controls.Add(this.txtIPAddress);
			this.AdditionalInformationPanel.PanelContainer.Controls.Add(this.udSpyderPort);
			this.AdditionalInformationPanel.PanelContainer.Controls.Add(this.label7);
			this.AdditionalInformationPanel.PanelContainer.Controls.Add(this.label8);
			this.AdditionalInformationPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.AdditionalInformationPanel.PanelContainer.Size = new System.Drawing.Size(238, 101);
			this.AdditionalInformationPanel.RootElement.MinSize = new System.Drawing.Size( 0, 30);
			this.AdditionalInformationPanel.RootElement.UseDefaultDisabledPaint = false;
			this.AdditionalInformationPanel.ShowHeaderLine = false;
			this.AdditionalInformationPanel.Size = new System.Drawing.Size(238, 130);
			this.AdditionalInformationPanel.TabIndex = 5;
			this.AdditionalInformationPanel.ThemeName = "CustomDarkTheme";
			// 
			// QueryRouterPanel
			// 
			this.QueryRouterPanel.AnimationFrames = 0;
			this.QueryRouterPanel.AnimationInterval = 0;
			this.QueryRouterPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.ImageResize;
			this.QueryRouterPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.QueryRouterPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.QueryRouterPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.QueryRouterPanel.HeaderText = "Query Router";
			this.QueryRouterPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.QueryRouterPanel.Location = new System.Drawing.Point(0, 560);
			this.QueryRouterPanel.MinimumSize = new System.Drawing.Size( 0, 30);
			this.QueryRouterPanel.Name = "QueryRouterPanel";
			this.QueryRouterPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 453, 238, 156);
			this.QueryRouterPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			// 
			// QueryRouterPanel.PanelContainer
			// 
			this.QueryRouterPanel.PanelContainer.Controls.Add(this.uiGroupBox1);
			this.QueryRouterPanel.PanelContainer.Controls.Add(this.btnQuery);
			this.QueryRouterPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.QueryRouterPanel.PanelContainer.Size = new System.Drawing.Size(238, 137);
			this.QueryRouterPanel.RootElement.MinSize = new System.Drawing.Size( 0, 30);
			this.QueryRouterPanel.RootElement.UseDefaultDisabledPaint = false;
			this.QueryRouterPanel.ShowHeaderLine = false;
			this.QueryRouterPanel.Size = new System.Drawing.Size(238, 167);
			this.QueryRouterPanel.TabIndex = 6;
			this.QueryRouterPanel.ThemeName = "CustomDarkTheme";
			// 
			// SerialSettingsPanel
			// 
			this.SerialSettingsPanel.AnimationFrames = 0;
			this.SerialSettingsPanel.AnimationInterval = 0;
			this.SerialSettingsPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.ImageResize;
			this.SerialSettingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.SerialSettingsPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.SerialSettingsPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.SerialSettingsPanel.HeaderText = "Rates";
			this.SerialSettingsPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			this.SerialSettingsPanel.IsExpanded = false;
			this.SerialSettingsPanel.Location = new System.Drawing.Point(0, 727);
			this.SerialSettingsPanel.MinimumSize = new System.Drawing.Size( 0, 30);
			this.SerialSettingsPanel.Name = "SerialSettingsPanel";
			this.SerialSettingsPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 727, 238, 119);
			this.SerialSettingsPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			// 
			// SerialSettingsPanel.PanelContainer
			// 
			this.SerialSettingsPanel.PanelContainer.Controls.Add(this.lblSerialStopBits);
			this.SerialSettingsPanel.PanelContainer.Controls.Add(this.label11);
			this.SerialSettingsPanel.PanelContainer.Controls.Add(this.label14);
			this.SerialSettingsPanel.PanelContainer.Controls.Add(this.lblSerialBaud);
			this.SerialSettingsPanel.PanelContainer.Controls.Add(this.lblSerialParity);
			this.SerialSettingsPanel.PanelContainer.Controls.Add(this.label12);
			this.SerialSettingsPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
			this.SerialSettingsPanel.PanelContainer.Size = new System.Drawing.Size(0, 0);
			this.SerialSettingsPanel.RootElement.MinSize = new System.Drawing.Size( 0, 30);
			this.SerialSettingsPanel.RootElement.UseDefaultDisabledPaint = false;
			this.SerialSettingsPanel.ShowHeaderLine = false;
			this.SerialSettingsPanel.Size = new System.Drawing.Size(238, 30);
			this.SerialSettingsPanel.TabIndex = 7;
			this.SerialSettingsPanel.ThemeName = "CustomDarkTheme";
			// 
			// zenrolioRadScrollablePanel1
			// 
			this.zenrolioRadScrollablePanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.zenrolioRadScrollablePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.zenrolioRadScrollablePanel1.Location = new System.Drawing.Point(0, 0);
			this.zenrolioRadScrollablePanel1.Name = "zenrolioRadScrollablePanel1";
			// 
			// zenrolioRadScrollablePanel1.PanelContainer
			// 
			this.zenrolioRadScrollablePanel1.PanelContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
			this.zenrolioRadScrollablePanel1.PanelContainer.Controls.Add(this.SerialSettingsPanel);
			this.zenrolioRadScrollablePanel1.PanelContainer.Controls.Add(this.QueryRouterPanel);
			this.zenrolioRadScrollablePanel1.PanelContainer.Controls.Add(this.AdditionalInformationPanel);
			this.zenrolioRadScrollablePanel1.PanelContainer.Controls.Add(this.ConnectionPanel);
			this.zenrolioRadScrollablePanel1.PanelContainer.Controls.Add(this.ControlLevelPanel);
			this.zenrolioRadScrollablePanel1.PanelContainer.Controls.Add(this.ConnectorPanel);
			this.zenrolioRadScrollablePanel1.PanelContainer.Controls.Add(this.RouterPanel);
			this.zenrolioRadScrollablePanel1.PanelContainer.Size = new System.Drawing.Size(238, 813);
			this.zenrolioRadScrollablePanel1.Size = new System.Drawing.Size(240, 815);
			this.zenrolioRadScrollablePanel1.TabIndex = 8;
			this.zenrolioRadScrollablePanel1.ThemeName = "CustomDarkTheme";
			// 
			// btnResetDefaults
			// 
			this.btnResetDefaults.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
			this.btnResetDefaults.Location = new System.Drawing.Point(151, 67);
			this.btnResetDefaults.Name = "btnResetDefaults";
			this.btnResetDefaults.RootElement.UseDefaultDisabledPaint = false;
			this.btnResetDefaults.Size = new System.Drawing.Size(82, 23);
			this.btnResetDefaults.TabIndex = 3;
			this.btnResetDefaults.Text = "Reset Defaults";
			this.btnResetDefaults.ThemeName = "CustomDarkTheme";
			this.btnResetDefaults.Click += new System.EventHandler(this.btnResetDefaults_Click);
			// 
			// RouterConfigurationPanel
			// 
			this.Controls.Add(this.zenrolioRadScrollablePanel1);
			this.Name = "RouterConfigurationPanel";
			this.Size = new System.Drawing.Size(240, 815);
			((System.ComponentModel.ISupportInitialize)(this.udInputs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbRouterType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udOutputs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label10)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label9)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udLevelCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udLevel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbTransportType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label8)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udSpyderPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).EndInit();
			this.uiGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lblQueryResultMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgQueryResults)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblQueryResultsSub)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnQuery)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSerialStopBits)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label14)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSerialParity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label12)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblSerialBaud)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.label11)).EndInit();
			this.RouterPanel.PanelContainer.ResumeLayout(false);
			this.RouterPanel.PanelContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.RouterPanel)).EndInit();
			this.RouterPanel.ResumeLayout(false);
			this.ConnectorPanel.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ConnectorPanel)).EndInit();
			this.ConnectorPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.zenrolioRadLabel1)).EndInit();
			this.ControlLevelPanel.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ControlLevelPanel)).EndInit();
			this.ControlLevelPanel.ResumeLayout(false);
			this.ConnectionPanel.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ConnectionPanel)).EndInit();
			this.ConnectionPanel.ResumeLayout(false);
			this.AdditionalInformationPanel.PanelContainer.ResumeLayout(false);
			this.AdditionalInformationPanel.PanelContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.AdditionalInformationPanel)).EndInit();
			this.AdditionalInformationPanel.ResumeLayout(false);
			this.QueryRouterPanel.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.QueryRouterPanel)).EndInit();
			this.QueryRouterPanel.ResumeLayout(false);
			this.SerialSettingsPanel.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.SerialSettingsPanel)).EndInit();
			this.SerialSettingsPanel.ResumeLayout(false);
			this.zenrolioRadScrollablePanel1.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.zenrolioRadScrollablePanel1)).EndInit();
			this.zenrolioRadScrollablePanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.btnResetDefaults)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
		private Vista.Controls.PropertyPanels.CommonControls.ConnectorType connectorType;
		private Janus.Windows.GridEX.EditControls.EditBox txtName;
		private ControlBaseClasses.ZenrolioRadLabel label1;
		private ControlBaseClasses.ZenrolioRadLabel label2;
		private ControlBaseClasses.ZenrolioRadDropDownList cbRouterType;
		private ControlBaseClasses.ZenrolioRadLabel label3;
		private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udPort;
		private ControlBaseClasses.ZenrolioRadLabel label4;
		private ControlBaseClasses.ZenrolioRadLabel label5;
		private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udInputs;
		private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udOutputs;
		private ControlBaseClasses.ZenrolioRadLabel label6;
		private ControlBaseClasses.ZenrolioRadButton btnQuery;
		private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
		private System.Windows.Forms.PictureBox imgQueryResults;
		private ControlBaseClasses.ZenrolioRadLabel lblQueryResultMain;
		private ControlBaseClasses.ZenrolioRadLabel lblQueryResultsSub;
		private Janus.Windows.GridEX.EditControls.EditBox txtIPAddress;
		private ControlBaseClasses.ZenrolioRadLabel label7;
		private ControlBaseClasses.ZenrolioRadLabel label8;
		private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udSpyderPort;
		private ControlBaseClasses.ZenrolioRadLabel label9;
		private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udLevel;
		private ControlBaseClasses.ZenrolioRadLabel label10;
		private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udLevelCount;
		private ControlBaseClasses.ZenrolioRadLabel lblSerialStopBits;
		private ControlBaseClasses.ZenrolioRadLabel label14;
		private ControlBaseClasses.ZenrolioRadLabel lblSerialParity;
		private ControlBaseClasses.ZenrolioRadLabel label12;
		private ControlBaseClasses.ZenrolioRadLabel lblSerialBaud;
		private ControlBaseClasses.ZenrolioRadLabel label11;
		private ControlBaseClasses.ZenrolioRadDropDownList cbTransportType;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel RouterPanel;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel ConnectorPanel;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel ControlLevelPanel;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel ConnectionPanel;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel AdditionalInformationPanel;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel QueryRouterPanel;
		private ControlBaseClasses.ZenrolioRadCollapsiblePanel SerialSettingsPanel;
		private ControlBaseClasses.ZenrolioRadScrollablePanel zenrolioRadScrollablePanel1;
		private ControlBaseClasses.ZenrolioRadLabel zenrolioRadLabel1;
		private ControlBaseClasses.ZenrolioRadButton btnResetDefaults;
		private Telerik.WinControls.Themes.VisualStudio2012DarkTheme visualStudio2012DarkTheme1;

	}
}
