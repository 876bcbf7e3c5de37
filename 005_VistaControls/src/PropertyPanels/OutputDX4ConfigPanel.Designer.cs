namespace Vista.Controls.PropertyPanels
{
    partial class OutputDX4ConfigPanel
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup5 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup6 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup7 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup1 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup2 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup3 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup8 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup4 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputDX4ConfigPanel));
            this.explorerBarContainerControl2 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.txtName = new Vista.Controls.PropertyPanels.CommonControls.ContentNameEditor();
            this.btnLoadStandard = new Janus.Windows.EditControls.UIButton();
            this.cbRotation = new Janus.Windows.EditControls.UIComboBox();
            this.cbSyncType = new Janus.Windows.EditControls.UIComboBox();
            this.cbColorSpace = new Janus.Windows.EditControls.UIComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblSyncType = new System.Windows.Forms.Label();
            this.lblColorSpace = new System.Windows.Forms.Label();
            this.btnLoadUser = new Janus.Windows.EditControls.UIButton();
            this.explorerBarPositionContainer = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.pnlPairCD = new System.Windows.Forms.Panel();
            this.groupPairCD = new System.Windows.Forms.GroupBox();
            this.udOutput3VStart = new Vista.Controls.Generic.UpDownControl();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbCDPairMode = new Janus.Windows.EditControls.UIComboBox();
            this.udOutput4HStart = new Vista.Controls.Generic.UpDownControl();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.udOutput3HStart = new Vista.Controls.Generic.UpDownControl();
            this.pnlPairAB = new System.Windows.Forms.Panel();
            this.groupPairAB = new System.Windows.Forms.GroupBox();
            this.udOutput1VStart = new Vista.Controls.Generic.UpDownControl();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.udOutput2HStart = new Vista.Controls.Generic.UpDownControl();
            this.cbABPairMode = new Janus.Windows.EditControls.UIComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.udOutput1HStart = new Vista.Controls.Generic.UpDownControl();
            this.explorerBarContainerControl4 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.udGamma = new Vista.Controls.PropertyPanels.CommonControls.ZenrolioTrackBarUpDownSelector();
            this.udSaturation = new Vista.Controls.PropertyPanels.CommonControls.ZenrolioTrackBarUpDownSelector();
            this.udHue = new Vista.Controls.PropertyPanels.CommonControls.ZenrolioTrackBarUpDownSelector();
            this.udContrast = new Vista.Controls.PropertyPanels.CommonControls.ZenrolioTrackBarUpDownSelector();
            this.udBrightness = new Vista.Controls.PropertyPanels.CommonControls.ZenrolioTrackBarUpDownSelector();
            this.explorerBarContainerControl1 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.outputBlendControl = new Vista.Controls.PropertyPanels.CommonControls.OutputBlendControl();
            this.explorerBarContainerControl8 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.blackLevelEditor = new Vista.Controls.PropertyPanels.CommonControls.BlackLevelEditor();
            this.explorerBarContainerControl3 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.testPattern = new Vista.Controls.PropertyPanels.TestPattern();
            this.panel3 = new System.Windows.Forms.Panel();
            this.grpTestPatternChannel = new System.Windows.Forms.GroupBox();
            this.rbTpg4 = new System.Windows.Forms.RadioButton();
            this.rbTpg3 = new System.Windows.Forms.RadioButton();
            this.rbTpg2 = new System.Windows.Forms.RadioButton();
            this.rbTpg1 = new System.Windows.Forms.RadioButton();
            this.explorerBarContainerControl6 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.explorerBarContainerControl7 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.formatList = new Vista.Controls.PropertyPanels.CommonControls.FormatList();
            this.explorerBar = new Janus.Windows.ExplorerBar.ExplorerBar();
            this.cmdMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.Save1 = new Janus.Windows.UI.CommandBars.UICommand("Save");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.Cancel1 = new Janus.Windows.UI.CommandBars.UICommand("Cancel");
            this.cmdBarSaveRequired = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.saveRequired1 = new Janus.Windows.UI.CommandBars.UICommand("saveRequired");
            this.Save = new Janus.Windows.UI.CommandBars.UICommand("Save");
            this.Cancel = new Janus.Windows.UI.CommandBars.UICommand("Cancel");
            this.saveRequired = new Janus.Windows.UI.CommandBars.UICommand("saveRequired");
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.blinkTimer = new System.Windows.Forms.Timer(this.components);
            this.explorerBarContainerControl2.SuspendLayout();
            this.explorerBarPositionContainer.SuspendLayout();
            this.pnlPairCD.SuspendLayout();
            this.groupPairCD.SuspendLayout();
            this.pnlPairAB.SuspendLayout();
            this.groupPairAB.SuspendLayout();
            this.explorerBarContainerControl4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.explorerBarContainerControl1.SuspendLayout();
            this.explorerBarContainerControl8.SuspendLayout();
            this.explorerBarContainerControl3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.grpTestPatternChannel.SuspendLayout();
            this.explorerBarContainerControl6.SuspendLayout();
            this.explorerBarContainerControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).BeginInit();
            this.explorerBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdBarSaveRequired)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // explorerBarContainerControl2
            // 
            this.explorerBarContainerControl2.Controls.Add(this.txtName);
            this.explorerBarContainerControl2.Controls.Add(this.btnLoadStandard);
            this.explorerBarContainerControl2.Controls.Add(this.cbRotation);
            this.explorerBarContainerControl2.Controls.Add(this.cbSyncType);
            this.explorerBarContainerControl2.Controls.Add(this.cbColorSpace);
            this.explorerBarContainerControl2.Controls.Add(this.label4);
            this.explorerBarContainerControl2.Controls.Add(this.lblSyncType);
            this.explorerBarContainerControl2.Controls.Add(this.lblColorSpace);
            this.explorerBarContainerControl2.Controls.Add(this.btnLoadUser);
            this.explorerBarContainerControl2.Location = new System.Drawing.Point(8, 31);
            this.explorerBarContainerControl2.Name = "explorerBarContainerControl2";
            this.explorerBarContainerControl2.Size = new System.Drawing.Size(187, 166);
            this.explorerBarContainerControl2.TabIndex = 3;
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.BackColor = System.Drawing.Color.Transparent;
            this.txtName.Label = "Name:";
            this.txtName.Location = new System.Drawing.Point(2, 9);
            this.txtName.Name = "txtName";
            this.txtName.ShowKarats = false;
            this.txtName.Size = new System.Drawing.Size(181, 22);
            this.txtName.TabIndex = 1;
            this.txtName.TextChanged += new System.EventHandler(this.value_Changed);
            // 
            // btnLoadStandard
            // 
            this.btnLoadStandard.Location = new System.Drawing.Point(3, 43);
            this.btnLoadStandard.Name = "btnLoadStandard";
            this.btnLoadStandard.Size = new System.Drawing.Size(85, 23);
            this.btnLoadStandard.TabIndex = 2;
            this.btnLoadStandard.Text = "Load Standard";
            this.btnLoadStandard.Click += new System.EventHandler(this.btnLoadStandard_Click);
            // 
            // cbRotation
            // 
            this.cbRotation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbRotation.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cbRotation.Location = new System.Drawing.Point(78, 134);
            this.cbRotation.Name = "cbRotation";
            this.cbRotation.Size = new System.Drawing.Size(106, 20);
            this.cbRotation.TabIndex = 5;
            this.cbRotation.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.cbRotation.SelectedValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // cbSyncType
            // 
            this.cbSyncType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSyncType.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cbSyncType.Location = new System.Drawing.Point(78, 106);
            this.cbSyncType.Name = "cbSyncType";
            this.cbSyncType.Size = new System.Drawing.Size(106, 20);
            this.cbSyncType.TabIndex = 5;
            this.cbSyncType.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.cbSyncType.SelectedValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // cbColorSpace
            // 
            this.cbColorSpace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbColorSpace.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cbColorSpace.Location = new System.Drawing.Point(78, 78);
            this.cbColorSpace.Name = "cbColorSpace";
            this.cbColorSpace.Size = new System.Drawing.Size(106, 20);
            this.cbColorSpace.TabIndex = 4;
            this.cbColorSpace.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.cbColorSpace.SelectedValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(8, 134);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 20);
            this.label4.TabIndex = 0;
            this.label4.Text = "Rotation";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSyncType
            // 
            this.lblSyncType.BackColor = System.Drawing.Color.Transparent;
            this.lblSyncType.Location = new System.Drawing.Point(8, 106);
            this.lblSyncType.Name = "lblSyncType";
            this.lblSyncType.Size = new System.Drawing.Size(70, 20);
            this.lblSyncType.TabIndex = 0;
            this.lblSyncType.Text = "Sync Type";
            this.lblSyncType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblColorSpace
            // 
            this.lblColorSpace.BackColor = System.Drawing.Color.Transparent;
            this.lblColorSpace.Location = new System.Drawing.Point(8, 78);
            this.lblColorSpace.Name = "lblColorSpace";
            this.lblColorSpace.Size = new System.Drawing.Size(70, 20);
            this.lblColorSpace.TabIndex = 0;
            this.lblColorSpace.Text = "Color Space";
            this.lblColorSpace.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnLoadUser
            // 
            this.btnLoadUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoadUser.Location = new System.Drawing.Point(104, 43);
            this.btnLoadUser.Name = "btnLoadUser";
            this.btnLoadUser.Size = new System.Drawing.Size(80, 23);
            this.btnLoadUser.TabIndex = 3;
            this.btnLoadUser.Text = "Load User";
            this.btnLoadUser.Click += new System.EventHandler(this.btnLoadUser_Click);
            // 
            // explorerBarPositionContainer
            // 
            this.explorerBarPositionContainer.Controls.Add(this.pnlPairCD);
            this.explorerBarPositionContainer.Controls.Add(this.pnlPairAB);
            this.explorerBarPositionContainer.Location = new System.Drawing.Point(8, 232);
            this.explorerBarPositionContainer.Name = "explorerBarPositionContainer";
            this.explorerBarPositionContainer.Size = new System.Drawing.Size(187, 266);
            this.explorerBarPositionContainer.TabIndex = 8;
            // 
            // pnlPairCD
            // 
            this.pnlPairCD.Controls.Add(this.groupPairCD);
            this.pnlPairCD.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlPairCD.Location = new System.Drawing.Point(0, 144);
            this.pnlPairCD.Name = "pnlPairCD";
            this.pnlPairCD.Padding = new System.Windows.Forms.Padding(3);
            this.pnlPairCD.Size = new System.Drawing.Size(187, 122);
            this.pnlPairCD.TabIndex = 2;
            // 
            // groupPairCD
            // 
            this.groupPairCD.BackColor = System.Drawing.Color.Transparent;
            this.groupPairCD.Controls.Add(this.udOutput3VStart);
            this.groupPairCD.Controls.Add(this.label5);
            this.groupPairCD.Controls.Add(this.label1);
            this.groupPairCD.Controls.Add(this.cbCDPairMode);
            this.groupPairCD.Controls.Add(this.udOutput4HStart);
            this.groupPairCD.Controls.Add(this.label2);
            this.groupPairCD.Controls.Add(this.label3);
            this.groupPairCD.Controls.Add(this.udOutput3HStart);
            this.groupPairCD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPairCD.Location = new System.Drawing.Point(3, 3);
            this.groupPairCD.Name = "groupPairCD";
            this.groupPairCD.Size = new System.Drawing.Size(181, 116);
            this.groupPairCD.TabIndex = 2;
            this.groupPairCD.TabStop = false;
            this.groupPairCD.Text = "Outputs 3 && 4";
            // 
            // udOutput3VStart
            // 
            this.udOutput3VStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.udOutput3VStart.BackColor = System.Drawing.Color.Transparent;
            this.udOutput3VStart.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udOutput3VStart.Location = new System.Drawing.Point(77, 90);
            this.udOutput3VStart.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.udOutput3VStart.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput3VStart.Name = "udOutput3VStart";
            this.udOutput3VStart.Size = new System.Drawing.Size(98, 20);
            this.udOutput3VStart.TabIndex = 4;
            this.udOutput3VStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udOutput3VStart.TextBoxBackColor = System.Drawing.SystemColors.Window;
            this.udOutput3VStart.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput3VStart.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(10, 14);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(58, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "Pair Mode";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(10, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "HStart 3";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbCDPairMode
            // 
            this.cbCDPairMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbCDPairMode.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cbCDPairMode.Location = new System.Drawing.Point(77, 15);
            this.cbCDPairMode.Name = "cbCDPairMode";
            this.cbCDPairMode.Size = new System.Drawing.Size(98, 20);
            this.cbCDPairMode.TabIndex = 1;
            this.cbCDPairMode.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.cbCDPairMode.SelectedValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // udOutput4HStart
            // 
            this.udOutput4HStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.udOutput4HStart.BackColor = System.Drawing.Color.Transparent;
            this.udOutput4HStart.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udOutput4HStart.Location = new System.Drawing.Point(77, 66);
            this.udOutput4HStart.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.udOutput4HStart.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput4HStart.Name = "udOutput4HStart";
            this.udOutput4HStart.Size = new System.Drawing.Size(98, 20);
            this.udOutput4HStart.TabIndex = 3;
            this.udOutput4HStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udOutput4HStart.TextBoxBackColor = System.Drawing.SystemColors.Window;
            this.udOutput4HStart.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput4HStart.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(10, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 17);
            this.label2.TabIndex = 0;
            this.label2.Text = "HStart 4";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(10, 90);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 20);
            this.label3.TabIndex = 0;
            this.label3.Text = "VStart";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udOutput3HStart
            // 
            this.udOutput3HStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.udOutput3HStart.BackColor = System.Drawing.Color.Transparent;
            this.udOutput3HStart.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udOutput3HStart.Location = new System.Drawing.Point(77, 41);
            this.udOutput3HStart.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.udOutput3HStart.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput3HStart.Name = "udOutput3HStart";
            this.udOutput3HStart.Size = new System.Drawing.Size(98, 20);
            this.udOutput3HStart.TabIndex = 2;
            this.udOutput3HStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udOutput3HStart.TextBoxBackColor = System.Drawing.SystemColors.Window;
            this.udOutput3HStart.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput3HStart.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // pnlPairAB
            // 
            this.pnlPairAB.BackColor = System.Drawing.SystemColors.Window;
            this.pnlPairAB.Controls.Add(this.groupPairAB);
            this.pnlPairAB.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlPairAB.Location = new System.Drawing.Point(0, 0);
            this.pnlPairAB.Name = "pnlPairAB";
            this.pnlPairAB.Padding = new System.Windows.Forms.Padding(3, 10, 3, 10);
            this.pnlPairAB.Size = new System.Drawing.Size(187, 144);
            this.pnlPairAB.TabIndex = 1;
            // 
            // groupPairAB
            // 
            this.groupPairAB.BackColor = System.Drawing.Color.Transparent;
            this.groupPairAB.Controls.Add(this.udOutput1VStart);
            this.groupPairAB.Controls.Add(this.label6);
            this.groupPairAB.Controls.Add(this.label7);
            this.groupPairAB.Controls.Add(this.udOutput2HStart);
            this.groupPairAB.Controls.Add(this.cbABPairMode);
            this.groupPairAB.Controls.Add(this.label8);
            this.groupPairAB.Controls.Add(this.label9);
            this.groupPairAB.Controls.Add(this.udOutput1HStart);
            this.groupPairAB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPairAB.Location = new System.Drawing.Point(3, 10);
            this.groupPairAB.Name = "groupPairAB";
            this.groupPairAB.Size = new System.Drawing.Size(181, 124);
            this.groupPairAB.TabIndex = 1;
            this.groupPairAB.TabStop = false;
            this.groupPairAB.Text = "Outputs 1 && 2";
            // 
            // udOutput1VStart
            // 
            this.udOutput1VStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.udOutput1VStart.BackColor = System.Drawing.Color.Transparent;
            this.udOutput1VStart.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udOutput1VStart.Location = new System.Drawing.Point(77, 94);
            this.udOutput1VStart.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.udOutput1VStart.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput1VStart.Name = "udOutput1VStart";
            this.udOutput1VStart.Size = new System.Drawing.Size(98, 20);
            this.udOutput1VStart.TabIndex = 4;
            this.udOutput1VStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udOutput1VStart.TextBoxBackColor = System.Drawing.SystemColors.Window;
            this.udOutput1VStart.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput1VStart.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(10, 18);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(58, 23);
            this.label6.TabIndex = 0;
            this.label6.Text = "Pair Mode";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(10, 45);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(58, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "HStart 1";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udOutput2HStart
            // 
            this.udOutput2HStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.udOutput2HStart.BackColor = System.Drawing.Color.Transparent;
            this.udOutput2HStart.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udOutput2HStart.Location = new System.Drawing.Point(77, 70);
            this.udOutput2HStart.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.udOutput2HStart.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput2HStart.Name = "udOutput2HStart";
            this.udOutput2HStart.Size = new System.Drawing.Size(98, 20);
            this.udOutput2HStart.TabIndex = 3;
            this.udOutput2HStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udOutput2HStart.TextBoxBackColor = System.Drawing.SystemColors.Window;
            this.udOutput2HStart.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput2HStart.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // cbABPairMode
            // 
            this.cbABPairMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbABPairMode.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cbABPairMode.Location = new System.Drawing.Point(77, 19);
            this.cbABPairMode.Name = "cbABPairMode";
            this.cbABPairMode.Size = new System.Drawing.Size(98, 20);
            this.cbABPairMode.TabIndex = 1;
            this.cbABPairMode.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.cbABPairMode.SelectedValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Location = new System.Drawing.Point(10, 72);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(58, 17);
            this.label8.TabIndex = 0;
            this.label8.Text = "HStart 2";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Location = new System.Drawing.Point(10, 94);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(58, 20);
            this.label9.TabIndex = 0;
            this.label9.Text = "VStart";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udOutput1HStart
            // 
            this.udOutput1HStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.udOutput1HStart.BackColor = System.Drawing.Color.Transparent;
            this.udOutput1HStart.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udOutput1HStart.Location = new System.Drawing.Point(77, 45);
            this.udOutput1HStart.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.udOutput1HStart.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput1HStart.Name = "udOutput1HStart";
            this.udOutput1HStart.Size = new System.Drawing.Size(98, 20);
            this.udOutput1HStart.TabIndex = 2;
            this.udOutput1HStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udOutput1HStart.TextBoxBackColor = System.Drawing.SystemColors.Window;
            this.udOutput1HStart.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOutput1HStart.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // explorerBarContainerControl4
            // 
            this.explorerBarContainerControl4.BackColor = System.Drawing.SystemColors.Window;
            this.explorerBarContainerControl4.Controls.Add(this.panel1);
            this.explorerBarContainerControl4.Location = new System.Drawing.Point(9, 267);
            this.explorerBarContainerControl4.Name = "explorerBarContainerControl4";
            this.explorerBarContainerControl4.Size = new System.Drawing.Size(185, 214);
            this.explorerBarContainerControl4.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.udGamma);
            this.panel1.Controls.Add(this.udSaturation);
            this.panel1.Controls.Add(this.udHue);
            this.panel1.Controls.Add(this.udContrast);
            this.panel1.Controls.Add(this.udBrightness);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(185, 214);
            this.panel1.TabIndex = 0;
            // 
            // udGamma
            // 
            this.udGamma.DecimalPlaces = 3;
            this.udGamma.Dock = System.Windows.Forms.DockStyle.Top;
            this.udGamma.Increment = 1F;
            this.udGamma.LabelText = "Gamma";
            this.udGamma.Location = new System.Drawing.Point(0, 168);
            this.udGamma.Maximum = 5F;
            this.udGamma.Minimum = 0F;
            this.udGamma.MinimumSize = new System.Drawing.Size(174, 35);
            this.udGamma.Name = "udGamma";
            this.udGamma.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.udGamma.Size = new System.Drawing.Size(185, 42);
            this.udGamma.TabIndex = 5;
            this.udGamma.Value = 1F;
            this.udGamma.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // udSaturation
            // 
            this.udSaturation.DecimalPlaces = 3;
            this.udSaturation.Dock = System.Windows.Forms.DockStyle.Top;
            this.udSaturation.Increment = 1F;
            this.udSaturation.LabelText = "Saturation";
            this.udSaturation.Location = new System.Drawing.Point(0, 126);
            this.udSaturation.Maximum = 1F;
            this.udSaturation.Minimum = 0F;
            this.udSaturation.MinimumSize = new System.Drawing.Size(174, 35);
            this.udSaturation.Name = "udSaturation";
            this.udSaturation.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.udSaturation.Size = new System.Drawing.Size(185, 42);
            this.udSaturation.TabIndex = 4;
            this.udSaturation.Value = 1F;
            this.udSaturation.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // udHue
            // 
            this.udHue.DecimalPlaces = 0;
            this.udHue.Dock = System.Windows.Forms.DockStyle.Top;
            this.udHue.Increment = 1F;
            this.udHue.LabelText = "Hue";
            this.udHue.Location = new System.Drawing.Point(0, 84);
            this.udHue.Maximum = 180F;
            this.udHue.Minimum = -180F;
            this.udHue.MinimumSize = new System.Drawing.Size(174, 35);
            this.udHue.Name = "udHue";
            this.udHue.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.udHue.Size = new System.Drawing.Size(185, 42);
            this.udHue.TabIndex = 3;
            this.udHue.Value = 1F;
            this.udHue.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // udContrast
            // 
            this.udContrast.DecimalPlaces = 3;
            this.udContrast.Dock = System.Windows.Forms.DockStyle.Top;
            this.udContrast.Increment = 1F;
            this.udContrast.LabelText = "Contrast";
            this.udContrast.Location = new System.Drawing.Point(0, 42);
            this.udContrast.Maximum = 2.5F;
            this.udContrast.Minimum = 0F;
            this.udContrast.MinimumSize = new System.Drawing.Size(174, 35);
            this.udContrast.Name = "udContrast";
            this.udContrast.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.udContrast.Size = new System.Drawing.Size(185, 42);
            this.udContrast.TabIndex = 2;
            this.udContrast.Value = 1F;
            this.udContrast.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // udBrightness
            // 
            this.udBrightness.DecimalPlaces = 3;
            this.udBrightness.Dock = System.Windows.Forms.DockStyle.Top;
            this.udBrightness.Increment = 1F;
            this.udBrightness.LabelText = "Brightness";
            this.udBrightness.Location = new System.Drawing.Point(0, 0);
            this.udBrightness.Maximum = 2F;
            this.udBrightness.Minimum = 0F;
            this.udBrightness.MinimumSize = new System.Drawing.Size(174, 35);
            this.udBrightness.Name = "udBrightness";
            this.udBrightness.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.udBrightness.Size = new System.Drawing.Size(185, 42);
            this.udBrightness.TabIndex = 1;
            this.udBrightness.Value = 1F;
            this.udBrightness.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // explorerBarContainerControl1
            // 
            this.explorerBarContainerControl1.Controls.Add(this.outputBlendControl);
            this.explorerBarContainerControl1.Location = new System.Drawing.Point(9, 272);
            this.explorerBarContainerControl1.Name = "explorerBarContainerControl1";
            this.explorerBarContainerControl1.Size = new System.Drawing.Size(185, 462);
            this.explorerBarContainerControl1.TabIndex = 2;
            // 
            // outputBlendControl
            // 
            this.outputBlendControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outputBlendControl.Location = new System.Drawing.Point(0, 0);
            this.outputBlendControl.MinimumSize = new System.Drawing.Size(182, 407);
            this.outputBlendControl.Name = "outputBlendControl";
            this.outputBlendControl.Size = new System.Drawing.Size(185, 462);
            this.outputBlendControl.TabIndex = 0;
            this.outputBlendControl.BlendChanged += new Vista.Controls.PropertyPanels.CommonControls.BlendChangedHandler(this.value_Changed);
            // 
            // explorerBarContainerControl8
            // 
            this.explorerBarContainerControl8.AutoSize = true;
            this.explorerBarContainerControl8.Controls.Add(this.blackLevelEditor);
            this.explorerBarContainerControl8.Location = new System.Drawing.Point(9, 335);
            this.explorerBarContainerControl8.Name = "explorerBarContainerControl8";
            this.explorerBarContainerControl8.Size = new System.Drawing.Size(185, 434);
            this.explorerBarContainerControl8.TabIndex = 13;
            // 
            // blackLevelEditor
            // 
            this.blackLevelEditor.AutoSize = true;
            this.blackLevelEditor.CurrentOutput = null;
            this.blackLevelEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blackLevelEditor.Location = new System.Drawing.Point(0, 0);
            this.blackLevelEditor.MinimumSize = new System.Drawing.Size(177, 0);
            this.blackLevelEditor.Name = "blackLevelEditor";
            this.blackLevelEditor.SelectedDX4Channel = 0;
            this.blackLevelEditor.ShowDX4Channels = true;
            this.blackLevelEditor.Size = new System.Drawing.Size(185, 434);
            this.blackLevelEditor.TabIndex = 0;
            this.blackLevelEditor.ValueChanged += new System.EventHandler(this.value_Changed);
            // 
            // explorerBarContainerControl3
            // 
            this.explorerBarContainerControl3.Controls.Add(this.panel2);
            this.explorerBarContainerControl3.Location = new System.Drawing.Point(9, 335);
            this.explorerBarContainerControl3.Name = "explorerBarContainerControl3";
            this.explorerBarContainerControl3.Size = new System.Drawing.Size(185, 422);
            this.explorerBarContainerControl3.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.testPattern);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(185, 422);
            this.panel2.TabIndex = 1;
            // 
            // testPattern
            // 
            this.testPattern.Dock = System.Windows.Forms.DockStyle.Fill;
            this.testPattern.Location = new System.Drawing.Point(0, 50);
            this.testPattern.Name = "testPattern";
            this.testPattern.Size = new System.Drawing.Size(185, 372);
            this.testPattern.TabIndex = 1;
            this.testPattern.ClearTestPattern += new System.EventHandler(this.testPattern_ClearTestPattern);
            this.testPattern.LoadTestPattern += new System.EventHandler(this.testPattern_LoadTestPattern);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.grpTestPatternChannel);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(1, 1, 1, 10);
            this.panel3.Size = new System.Drawing.Size(185, 50);
            this.panel3.TabIndex = 0;
            // 
            // grpTestPatternChannel
            // 
            this.grpTestPatternChannel.Controls.Add(this.rbTpg4);
            this.grpTestPatternChannel.Controls.Add(this.rbTpg3);
            this.grpTestPatternChannel.Controls.Add(this.rbTpg2);
            this.grpTestPatternChannel.Controls.Add(this.rbTpg1);
            this.grpTestPatternChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpTestPatternChannel.Location = new System.Drawing.Point(1, 1);
            this.grpTestPatternChannel.Name = "grpTestPatternChannel";
            this.grpTestPatternChannel.Size = new System.Drawing.Size(183, 39);
            this.grpTestPatternChannel.TabIndex = 0;
            this.grpTestPatternChannel.TabStop = false;
            this.grpTestPatternChannel.Text = "Output Channel";
            // 
            // rbTpg4
            // 
            this.rbTpg4.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.rbTpg4.AutoSize = true;
            this.rbTpg4.Location = new System.Drawing.Point(130, 19);
            this.rbTpg4.Name = "rbTpg4";
            this.rbTpg4.Size = new System.Drawing.Size(31, 17);
            this.rbTpg4.TabIndex = 0;
            this.rbTpg4.Tag = "3";
            this.rbTpg4.Text = "4";
            this.rbTpg4.UseVisualStyleBackColor = true;
            // 
            // rbTpg3
            // 
            this.rbTpg3.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.rbTpg3.AutoSize = true;
            this.rbTpg3.Location = new System.Drawing.Point(93, 19);
            this.rbTpg3.Name = "rbTpg3";
            this.rbTpg3.Size = new System.Drawing.Size(31, 17);
            this.rbTpg3.TabIndex = 0;
            this.rbTpg3.Tag = "2";
            this.rbTpg3.Text = "3";
            this.rbTpg3.UseVisualStyleBackColor = true;
            // 
            // rbTpg2
            // 
            this.rbTpg2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.rbTpg2.AutoSize = true;
            this.rbTpg2.Location = new System.Drawing.Point(56, 19);
            this.rbTpg2.Name = "rbTpg2";
            this.rbTpg2.Size = new System.Drawing.Size(31, 17);
            this.rbTpg2.TabIndex = 0;
            this.rbTpg2.Tag = "1";
            this.rbTpg2.Text = "2";
            this.rbTpg2.UseVisualStyleBackColor = true;
            // 
            // rbTpg1
            // 
            this.rbTpg1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.rbTpg1.AutoSize = true;
            this.rbTpg1.Checked = true;
            this.rbTpg1.Location = new System.Drawing.Point(20, 19);
            this.rbTpg1.Name = "rbTpg1";
            this.rbTpg1.Size = new System.Drawing.Size(31, 17);
            this.rbTpg1.TabIndex = 0;
            this.rbTpg1.TabStop = true;
            this.rbTpg1.Tag = "0";
            this.rbTpg1.Text = "1";
            this.rbTpg1.UseVisualStyleBackColor = true;
            // 
            // explorerBarContainerControl6
            // 
            this.explorerBarContainerControl6.Controls.Add(this.propertyGrid);
            this.explorerBarContainerControl6.Location = new System.Drawing.Point(9, 340);
            this.explorerBarContainerControl6.Name = "explorerBarContainerControl6";
            this.explorerBarContainerControl6.Size = new System.Drawing.Size(185, 307);
            this.explorerBarContainerControl6.TabIndex = 9;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(185, 307);
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.ToolbarVisible = false;
            // 
            // explorerBarContainerControl7
            // 
            this.explorerBarContainerControl7.Controls.Add(this.formatList);
            this.explorerBarContainerControl7.Location = new System.Drawing.Point(9, 374);
            this.explorerBarContainerControl7.Name = "explorerBarContainerControl7";
            this.explorerBarContainerControl7.Size = new System.Drawing.Size(185, 251);
            this.explorerBarContainerControl7.TabIndex = 11;
            // 
            // formatList
            // 
            this.formatList.BackColor = System.Drawing.SystemColors.Window;
            this.formatList.DisplayMode = Vista.Controls.PropertyPanels.CommonControls.FormatDisplayMode.FactoryFormats;
            this.formatList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formatList.Location = new System.Drawing.Point(0, 0);
            this.formatList.Name = "formatList";
            this.formatList.Size = new System.Drawing.Size(185, 251);
            this.formatList.TabIndex = 1;
            this.formatList.ApplySelected += new System.EventHandler(this.formatList_ApplySelected);
            this.formatList.CancelSelected += new System.EventHandler(this.formatList_CancelSelected);
            // 
            // explorerBar
            // 
            this.explorerBar.Controls.Add(this.explorerBarContainerControl1);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl2);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl3);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl4);
            this.explorerBar.Controls.Add(this.explorerBarPositionContainer);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl6);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl7);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl8);
            this.explorerBar.Dock = System.Windows.Forms.DockStyle.Fill;
            explorerBarGroup5.Container = true;
            explorerBarGroup5.ContainerControl = this.explorerBarContainerControl2;
            explorerBarGroup5.ContainerHeight = 167;
            explorerBarGroup5.Key = "General";
            explorerBarGroup5.Text = "General";
            explorerBarGroup6.Container = true;
            explorerBarGroup6.ContainerControl = this.explorerBarPositionContainer;
            explorerBarGroup6.ContainerHeight = 267;
            explorerBarGroup6.Key = "Positioning";
            explorerBarGroup6.Text = "Positioning";
            explorerBarGroup7.Container = true;
            explorerBarGroup7.ContainerControl = this.explorerBarContainerControl4;
            explorerBarGroup7.ContainerHeight = 215;
            explorerBarGroup7.Expanded = false;
            explorerBarGroup7.Key = "VideoLevels";
            explorerBarGroup7.Text = "Video Levels";
            explorerBarGroup1.Container = true;
            explorerBarGroup1.ContainerControl = this.explorerBarContainerControl1;
            explorerBarGroup1.ContainerHeight = 463;
            explorerBarGroup1.Expanded = false;
            explorerBarGroup1.Key = "Blends";
            explorerBarGroup1.Text = "Blend Adjustment";
            explorerBarGroup2.Container = true;
            explorerBarGroup2.ContainerControl = this.explorerBarContainerControl8;
            explorerBarGroup2.ContainerHeight = 435;
            explorerBarGroup2.Expanded = false;
            explorerBarGroup2.Key = "BlackLevel";
            explorerBarGroup2.Text = "BlackLevel";
            explorerBarGroup3.Container = true;
            explorerBarGroup3.ContainerControl = this.explorerBarContainerControl3;
            explorerBarGroup3.ContainerHeight = 423;
            explorerBarGroup3.Expanded = false;
            explorerBarGroup3.Key = "TestPatterns";
            explorerBarGroup3.Text = "Test Patterns";
            explorerBarGroup8.Container = true;
            explorerBarGroup8.ContainerControl = this.explorerBarContainerControl6;
            explorerBarGroup8.ContainerHeight = 308;
            explorerBarGroup8.Expanded = false;
            explorerBarGroup8.Key = "Advanced";
            explorerBarGroup8.Text = "Advanced";
            explorerBarGroup4.Container = true;
            explorerBarGroup4.ContainerControl = this.explorerBarContainerControl7;
            explorerBarGroup4.ContainerHeight = 252;
            explorerBarGroup4.Expanded = false;
            explorerBarGroup4.Key = "LoadFormat";
            explorerBarGroup4.Text = "Load Format";
            explorerBarGroup4.Visible = false;
            this.explorerBar.Groups.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarGroup[] {
            explorerBarGroup5,
            explorerBarGroup6,
            explorerBarGroup7,
            explorerBarGroup1,
            explorerBarGroup2,
            explorerBarGroup3,
            explorerBarGroup8,
            explorerBarGroup4});
            this.explorerBar.ItemsStateStyles.HotFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.explorerBar.Location = new System.Drawing.Point(0, 52);
            this.explorerBar.Name = "explorerBar";
            this.explorerBar.Size = new System.Drawing.Size(203, 1035);
            this.explorerBar.TabIndex = 0;
            this.explorerBar.Text = "explorerBar1";
            this.explorerBar.GroupExpanding += new Janus.Windows.ExplorerBar.GroupCancelEventHandler(this.explorerBar_Expanding);
            // 
            // cmdMgr
            // 
            this.cmdMgr.BottomRebar = this.BottomRebar1;
            this.cmdMgr.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1,
            this.cmdBarSaveRequired});
            this.cmdMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Save,
            this.Cancel,
            this.saveRequired});
            this.cmdMgr.ContainerControl = this;
            this.cmdMgr.Id = new System.Guid("191d1a6a-8875-44ff-bb6b-bd7bbd5fb5d2");
            this.cmdMgr.LeftRebar = this.LeftRebar1;
            this.cmdMgr.RightRebar = this.RightRebar1;
            this.cmdMgr.TopRebar = this.TopRebar1;
            this.cmdMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMgr_CommandClick);
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.cmdMgr;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // uiCommandBar1
            // 
            this.uiCommandBar1.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.AllowMerge = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.CommandManager = this.cmdMgr;
            this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Save1,
            this.Separator1,
            this.Cancel1});
            this.uiCommandBar1.FullRow = true;
            this.uiCommandBar1.Key = "titleBar";
            this.uiCommandBar1.Location = new System.Drawing.Point(0, 0);
            this.uiCommandBar1.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.uiCommandBar1.Name = "uiCommandBar1";
            this.uiCommandBar1.RowIndex = 0;
            this.uiCommandBar1.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.ShowToolTips = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBar1.Size = new System.Drawing.Size(203, 26);
            this.uiCommandBar1.Text = "Output Title Bar";
            this.uiCommandBar1.Wrappable = Janus.Windows.UI.InheritableBoolean.True;
            // 
            // Save1
            // 
            this.Save1.Key = "Save";
            this.Save1.Name = "Save1";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // Cancel1
            // 
            this.Cancel1.Key = "Cancel";
            this.Cancel1.Name = "Cancel1";
            // 
            // cmdBarSaveRequired
            // 
            this.cmdBarSaveRequired.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdBarSaveRequired.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdBarSaveRequired.AllowMerge = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdBarSaveRequired.CommandManager = this.cmdMgr;
            this.cmdBarSaveRequired.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.saveRequired1});
            this.cmdBarSaveRequired.FullRow = true;
            this.cmdBarSaveRequired.Key = "SaveRequiredBar";
            this.cmdBarSaveRequired.Location = new System.Drawing.Point(0, 26);
            this.cmdBarSaveRequired.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.cmdBarSaveRequired.Name = "cmdBarSaveRequired";
            this.cmdBarSaveRequired.RowIndex = 1;
            this.cmdBarSaveRequired.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdBarSaveRequired.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdBarSaveRequired.ShowToolTips = Janus.Windows.UI.InheritableBoolean.False;
            this.cmdBarSaveRequired.Size = new System.Drawing.Size(203, 26);
            this.cmdBarSaveRequired.Text = "Save Required";
            this.cmdBarSaveRequired.Wrappable = Janus.Windows.UI.InheritableBoolean.True;
            // 
            // saveRequired1
            // 
            this.saveRequired1.Key = "saveRequired";
            this.saveRequired1.Name = "saveRequired1";
            // 
            // Save
            // 
            this.Save.Image = ((System.Drawing.Image)(resources.GetObject("Save.Image")));
            this.Save.Key = "Save";
            this.Save.Name = "Save";
            this.Save.Text = "Save";
            // 
            // Cancel
            // 
            this.Cancel.Image = ((System.Drawing.Image)(resources.GetObject("Cancel.Image")));
            this.Cancel.Key = "Cancel";
            this.Cancel.Name = "Cancel";
            this.Cancel.Text = "&Cancel";
            // 
            // saveRequired
            // 
            this.saveRequired.CommandType = Janus.Windows.UI.CommandBars.CommandType.Command;
            this.saveRequired.Image = ((System.Drawing.Image)(resources.GetObject("saveRequired.Image")));
            this.saveRequired.Key = "saveRequired";
            this.saveRequired.Name = "saveRequired";
            this.saveRequired.StateStyles.FormatStyle.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.saveRequired.StateStyles.FormatStyle.ForeColor = System.Drawing.Color.Red;
            this.saveRequired.Text = "Save Required";
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.cmdMgr;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.cmdMgr;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(0, 0);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1,
            this.cmdBarSaveRequired});
            this.TopRebar1.CommandManager = this.cmdMgr;
            this.TopRebar1.Controls.Add(this.uiCommandBar1);
            this.TopRebar1.Controls.Add(this.cmdBarSaveRequired);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(203, 52);
            // 
            // blinkTimer
            // 
            this.blinkTimer.Enabled = true;
            this.blinkTimer.Interval = 1000;
            this.blinkTimer.Tick += new System.EventHandler(this.blinkTimer_Tick);
            // 
            // OutputDX4ConfigPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.explorerBar);
            this.Controls.Add(this.TopRebar1);
            this.Name = "OutputDX4ConfigPanel";
            this.Size = new System.Drawing.Size(203, 1087);
            this.explorerBarContainerControl2.ResumeLayout(false);
            this.explorerBarPositionContainer.ResumeLayout(false);
            this.pnlPairCD.ResumeLayout(false);
            this.groupPairCD.ResumeLayout(false);
            this.pnlPairAB.ResumeLayout(false);
            this.groupPairAB.ResumeLayout(false);
            this.explorerBarContainerControl4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.explorerBarContainerControl1.ResumeLayout(false);
            this.explorerBarContainerControl8.ResumeLayout(false);
            this.explorerBarContainerControl8.PerformLayout();
            this.explorerBarContainerControl3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.grpTestPatternChannel.ResumeLayout(false);
            this.grpTestPatternChannel.PerformLayout();
            this.explorerBarContainerControl6.ResumeLayout(false);
            this.explorerBarContainerControl7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).EndInit();
            this.explorerBar.ResumeLayout(false);
            this.explorerBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdBarSaveRequired)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Janus.Windows.ExplorerBar.ExplorerBar explorerBar;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl1;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl2;
        private CommonControls.OutputBlendControl outputBlendControl;
        private Janus.Windows.UI.CommandBars.UICommandManager cmdMgr;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
        private Janus.Windows.UI.CommandBars.UICommand Save;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl3;

        private Janus.Windows.UI.CommandBars.UICommand Save1;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl4;
        private Janus.Windows.EditControls.UIButton btnLoadStandard;
        private Janus.Windows.EditControls.UIComboBox cbSyncType;
        private Janus.Windows.EditControls.UIComboBox cbColorSpace;
        private System.Windows.Forms.Label lblSyncType;
        private System.Windows.Forms.Label lblColorSpace;
        private Janus.Windows.EditControls.UIButton btnLoadUser;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private System.Windows.Forms.Panel panel1;
        private CommonControls.ZenrolioTrackBarUpDownSelector udGamma;
        private CommonControls.ZenrolioTrackBarUpDownSelector udSaturation;
        private CommonControls.ZenrolioTrackBarUpDownSelector udHue;
        private CommonControls.ZenrolioTrackBarUpDownSelector udContrast;
        private CommonControls.ZenrolioTrackBarUpDownSelector udBrightness;
        private CommonControls.ContentNameEditor txtName;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.GroupBox grpTestPatternChannel;
        private System.Windows.Forms.RadioButton rbTpg4;
        private System.Windows.Forms.RadioButton rbTpg3;
        private System.Windows.Forms.RadioButton rbTpg2;
        private System.Windows.Forms.RadioButton rbTpg1;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarPositionContainer;
        private System.Windows.Forms.Panel pnlPairAB;
        private System.Windows.Forms.Panel pnlPairCD;
        private System.Windows.Forms.GroupBox groupPairCD;
        private Vista.Controls.Generic.UpDownControl udOutput3VStart;
        private System.Windows.Forms.Label label1;
        private Vista.Controls.Generic.UpDownControl udOutput4HStart;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private Vista.Controls.Generic.UpDownControl udOutput3HStart;
        private System.Windows.Forms.GroupBox groupPairAB;
        private Vista.Controls.Generic.UpDownControl udOutput1VStart;
        private System.Windows.Forms.Label label7;
        private Vista.Controls.Generic.UpDownControl udOutput2HStart;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private Vista.Controls.Generic.UpDownControl udOutput1HStart;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl6;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private Janus.Windows.UI.CommandBars.UICommand Cancel;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;
        private Janus.Windows.UI.CommandBars.UICommand Cancel1;
        private Janus.Windows.UI.CommandBars.UICommandBar cmdBarSaveRequired;
        private Janus.Windows.UI.CommandBars.UICommand saveRequired1;
        private Janus.Windows.UI.CommandBars.UICommand saveRequired;
        private System.Windows.Forms.Timer blinkTimer;
        private TestPattern testPattern;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl7;
        private CommonControls.FormatList formatList;
        private Janus.Windows.EditControls.UIComboBox cbRotation;
        private System.Windows.Forms.Label label4;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl8;
        private CommonControls.BlackLevelEditor blackLevelEditor;
        private System.Windows.Forms.Label label5;
        private Janus.Windows.EditControls.UIComboBox cbCDPairMode;
        private System.Windows.Forms.Label label6;
        private Janus.Windows.EditControls.UIComboBox cbABPairMode;
    }
}
