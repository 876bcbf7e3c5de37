namespace Vista.Controls.ParallelConfiguration.PropertyPanels
{
    partial class PixelSpacePanel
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PixelSpacePanel));
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup1 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup2 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup3 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup4 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup5 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            explorerBarContainerControl3 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            btnRemove = new System.Windows.Forms.Button();
            explorerBarContainerControl1 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            txtName = new Janus.Windows.GridEX.EditControls.EditBox();
            label8 = new System.Windows.Forms.Label();
            explorerBarContainerControl2 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            udVertOverlap = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
            udHorzOverlap = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
            udVertOutputCount = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
            udHorzOutputCount = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            explorerBarOutputResolutionContainer = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            groupBox1 = new System.Windows.Forms.GroupBox();
            tabs = new Janus.Windows.UI.Tab.UITab();
            tabFactory = new Janus.Windows.UI.Tab.UITabPage();
            cbOutputFormat = new Janus.Windows.EditControls.UIComboBox();
            label6 = new System.Windows.Forms.Label();
            tabVesa = new Janus.Windows.UI.Tab.UITabPage();
            chkInterlaced = new System.Windows.Forms.CheckBox();
            chkVesaReduceBlanking = new System.Windows.Forms.CheckBox();
            udVesaRefresh = new Vista.Controls.Generic.UpDownControl();
            udVesaVActive = new Vista.Controls.Generic.UpDownControl();
            udVesaHActive = new Vista.Controls.Generic.UpDownControl();
            label16 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            rbOutputFactory = new System.Windows.Forms.RadioButton();
            rbVesa = new System.Windows.Forms.RadioButton();
            lblDualLink = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            label9 = new System.Windows.Forms.Label();
            cbOutputConnector = new Janus.Windows.EditControls.UIComboBox();
            cbOutputRotation = new Janus.Windows.EditControls.UIComboBox();
            label11 = new System.Windows.Forms.Label();
            explorerBarContainerControl4 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            udInputsRequired = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
            label7 = new System.Windows.Forms.Label();
            explorerBar = new Janus.Windows.ExplorerBar.ExplorerBar();
            uiCommandManager1 = new Janus.Windows.UI.CommandBars.UICommandManager(components);
            BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            explorerBarContainerControl3.SuspendLayout();
            explorerBarContainerControl1.SuspendLayout();
            explorerBarContainerControl2.SuspendLayout();
            explorerBarOutputResolutionContainer.SuspendLayout();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)tabs).BeginInit();
            tabs.SuspendLayout();
            tabFactory.SuspendLayout();
            tabVesa.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            explorerBarContainerControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)explorerBar).BeginInit();
            explorerBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)uiCommandManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)BottomRebar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)LeftRebar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RightRebar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TopRebar1).BeginInit();
            SuspendLayout();
            // 
            // explorerBarContainerControl3
            // 
            explorerBarContainerControl3.Controls.Add(btnRemove);
            explorerBarContainerControl3.Location = new System.Drawing.Point(9, 32);
            explorerBarContainerControl3.Name = "explorerBarContainerControl3";
            explorerBarContainerControl3.Size = new System.Drawing.Size(174, 30);
            explorerBarContainerControl3.TabIndex = 8;
            // 
            // btnRemove
            // 
            btnRemove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnRemove.Image = (System.Drawing.Image)resources.GetObject("btnRemove.Image");
            btnRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnRemove.Location = new System.Drawing.Point(4, 3);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new System.Drawing.Size(167, 23);
            btnRemove.TabIndex = 1;
            btnRemove.Text = "Remove PixelSpace";
            btnRemove.UseVisualStyleBackColor = true;
            btnRemove.Click += btnRemove_Click;
            // 
            // explorerBarContainerControl1
            // 
            explorerBarContainerControl1.Controls.Add(txtName);
            explorerBarContainerControl1.Controls.Add(label8);
            explorerBarContainerControl1.Location = new System.Drawing.Point(9, 97);
            explorerBarContainerControl1.Name = "explorerBarContainerControl1";
            explorerBarContainerControl1.Size = new System.Drawing.Size(174, 32);
            explorerBarContainerControl1.TabIndex = 2;
            // 
            // txtName
            // 
            txtName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtName.Location = new System.Drawing.Point(39, 5);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(128, 20);
            txtName.TabIndex = 1;
            txtName.Text = "Name";
            txtName.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            txtName.TextChanged += setFromControls;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.BackColor = System.Drawing.Color.Transparent;
            label8.Location = new System.Drawing.Point(3, 8);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(38, 13);
            label8.TabIndex = 0;
            label8.Text = "Name:";
            label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // explorerBarContainerControl2
            // 
            explorerBarContainerControl2.Controls.Add(udVertOverlap);
            explorerBarContainerControl2.Controls.Add(udHorzOverlap);
            explorerBarContainerControl2.Controls.Add(udVertOutputCount);
            explorerBarContainerControl2.Controls.Add(udHorzOutputCount);
            explorerBarContainerControl2.Controls.Add(label5);
            explorerBarContainerControl2.Controls.Add(label4);
            explorerBarContainerControl2.Controls.Add(label3);
            explorerBarContainerControl2.Controls.Add(label2);
            explorerBarContainerControl2.Location = new System.Drawing.Point(9, 164);
            explorerBarContainerControl2.Name = "explorerBarContainerControl2";
            explorerBarContainerControl2.Size = new System.Drawing.Size(174, 109);
            explorerBarContainerControl2.TabIndex = 3;
            // 
            // udVertOverlap
            // 
            udVertOverlap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            udVertOverlap.Location = new System.Drawing.Point(115, 82);
            udVertOverlap.Maximum = 10000;
            udVertOverlap.Minimum = -10000;
            udVertOverlap.Name = "udVertOverlap";
            udVertOverlap.Size = new System.Drawing.Size(52, 20);
            udVertOverlap.TabIndex = 4;
            udVertOverlap.TextAlignment = Janus.Windows.GridEX.TextAlignment.Far;
            udVertOverlap.Value = 512;
            udVertOverlap.ValueChanged += setFromControls;
            // 
            // udHorzOverlap
            // 
            udHorzOverlap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            udHorzOverlap.Location = new System.Drawing.Point(115, 59);
            udHorzOverlap.Maximum = 10000;
            udHorzOverlap.Minimum = -10000;
            udHorzOverlap.Name = "udHorzOverlap";
            udHorzOverlap.Size = new System.Drawing.Size(52, 20);
            udHorzOverlap.TabIndex = 3;
            udHorzOverlap.TextAlignment = Janus.Windows.GridEX.TextAlignment.Far;
            udHorzOverlap.Value = 512;
            udHorzOverlap.ValueChanged += setFromControls;
            // 
            // udVertOutputCount
            // 
            udVertOutputCount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            udVertOutputCount.Location = new System.Drawing.Point(115, 33);
            udVertOutputCount.Maximum = 10000;
            udVertOutputCount.Minimum = 1;
            udVertOutputCount.Name = "udVertOutputCount";
            udVertOutputCount.Size = new System.Drawing.Size(52, 20);
            udVertOutputCount.TabIndex = 2;
            udVertOutputCount.TextAlignment = Janus.Windows.GridEX.TextAlignment.Far;
            udVertOutputCount.Value = 512;
            udVertOutputCount.ValueChanged += setFromControls;
            // 
            // udHorzOutputCount
            // 
            udHorzOutputCount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            udHorzOutputCount.Location = new System.Drawing.Point(115, 7);
            udHorzOutputCount.Maximum = 10000;
            udHorzOutputCount.Minimum = 1;
            udHorzOutputCount.Name = "udHorzOutputCount";
            udHorzOutputCount.Size = new System.Drawing.Size(52, 20);
            udHorzOutputCount.TabIndex = 1;
            udHorzOutputCount.TextAlignment = Janus.Windows.GridEX.TextAlignment.Far;
            udHorzOutputCount.Value = 512;
            udHorzOutputCount.ValueChanged += setFromControls;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.BackColor = System.Drawing.Color.Transparent;
            label5.Location = new System.Drawing.Point(24, 85);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(85, 13);
            label5.TabIndex = 0;
            label5.Text = "Vertical Overlap:";
            label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Location = new System.Drawing.Point(12, 62);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(97, 13);
            label4.TabIndex = 0;
            label4.Text = "Horizontal Overlap:";
            label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.Location = new System.Drawing.Point(24, 36);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(85, 13);
            label3.TabIndex = 0;
            label3.Text = "Vertical Outputs:";
            label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Location = new System.Drawing.Point(12, 11);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(97, 13);
            label2.TabIndex = 0;
            label2.Text = "Horizontal Outputs:";
            label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // explorerBarOutputResolutionContainer
            // 
            explorerBarOutputResolutionContainer.Controls.Add(groupBox1);
            explorerBarOutputResolutionContainer.Controls.Add(panel1);
            explorerBarOutputResolutionContainer.Location = new System.Drawing.Point(9, 308);
            explorerBarOutputResolutionContainer.Name = "explorerBarOutputResolutionContainer";
            explorerBarOutputResolutionContainer.Size = new System.Drawing.Size(174, 251);
            explorerBarOutputResolutionContainer.TabIndex = 7;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(tabs);
            groupBox1.Controls.Add(flowLayoutPanel1);
            groupBox1.Controls.Add(lblDualLink);
            groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox1.Location = new System.Drawing.Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(174, 197);
            groupBox1.TabIndex = 4;
            groupBox1.TabStop = false;
            groupBox1.Text = "Format";
            // 
            // tabs
            // 
            tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            tabs.FlatBorderColor = System.Drawing.Color.Transparent;
            tabs.Location = new System.Drawing.Point(3, 44);
            tabs.Name = "tabs";
            tabs.Size = new System.Drawing.Size(168, 137);
            tabs.TabIndex = 3;
            tabs.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] { tabFactory, tabVesa });
            // 
            // tabFactory
            // 
            tabFactory.Controls.Add(cbOutputFormat);
            tabFactory.Controls.Add(label6);
            tabFactory.Location = new System.Drawing.Point(1, 21);
            tabFactory.Name = "tabFactory";
            tabFactory.Size = new System.Drawing.Size(164, 113);
            tabFactory.TabStop = true;
            tabFactory.Tag = "factory";
            tabFactory.Text = "Factory";
            // 
            // cbOutputFormat
            // 
            cbOutputFormat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbOutputFormat.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            cbOutputFormat.Location = new System.Drawing.Point(11, 25);
            cbOutputFormat.Name = "cbOutputFormat";
            cbOutputFormat.Size = new System.Drawing.Size(150, 20);
            cbOutputFormat.TabIndex = 1;
            cbOutputFormat.SelectedValueChanged += setFromControls;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.BackColor = System.Drawing.Color.Transparent;
            label6.Location = new System.Drawing.Point(8, 9);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(70, 13);
            label6.TabIndex = 0;
            label6.Text = "Format Name";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabVesa
            // 
            tabVesa.Controls.Add(chkInterlaced);
            tabVesa.Controls.Add(chkVesaReduceBlanking);
            tabVesa.Controls.Add(udVesaRefresh);
            tabVesa.Controls.Add(udVesaVActive);
            tabVesa.Controls.Add(udVesaHActive);
            tabVesa.Controls.Add(label16);
            tabVesa.Controls.Add(label14);
            tabVesa.Controls.Add(label1);
            tabVesa.Controls.Add(label13);
            tabVesa.Location = new System.Drawing.Point(1, 21);
            tabVesa.Name = "tabVesa";
            tabVesa.Size = new System.Drawing.Size(164, 113);
            tabVesa.TabStop = true;
            tabVesa.Tag = "vesa";
            tabVesa.Text = "VESA";
            // 
            // chkInterlaced
            // 
            chkInterlaced.AutoSize = true;
            chkInterlaced.BackColor = System.Drawing.Color.Transparent;
            chkInterlaced.Location = new System.Drawing.Point(8, 100);
            chkInterlaced.Name = "chkInterlaced";
            chkInterlaced.Size = new System.Drawing.Size(73, 17);
            chkInterlaced.TabIndex = 8;
            chkInterlaced.Text = "Interlaced";
            chkInterlaced.UseVisualStyleBackColor = false;
            chkInterlaced.CheckedChanged += setFromControls;
            // 
            // chkVesaReduceBlanking
            // 
            chkVesaReduceBlanking.AutoSize = true;
            chkVesaReduceBlanking.BackColor = System.Drawing.Color.Transparent;
            chkVesaReduceBlanking.Location = new System.Drawing.Point(8, 77);
            chkVesaReduceBlanking.Name = "chkVesaReduceBlanking";
            chkVesaReduceBlanking.Size = new System.Drawing.Size(136, 17);
            chkVesaReduceBlanking.TabIndex = 9;
            chkVesaReduceBlanking.Text = "Use Reduced Blanking";
            chkVesaReduceBlanking.UseVisualStyleBackColor = false;
            chkVesaReduceBlanking.CheckedChanged += setFromControls;
            // 
            // udVesaRefresh
            // 
            udVesaRefresh.DecimalPlaces = 2;
            udVesaRefresh.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            udVesaRefresh.Location = new System.Drawing.Point(8, 51);
            udVesaRefresh.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            udVesaRefresh.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            udVesaRefresh.Name = "udVesaRefresh";
            udVesaRefresh.Size = new System.Drawing.Size(63, 20);
            udVesaRefresh.TabIndex = 7;
            udVesaRefresh.TextBoxBackColor = System.Drawing.SystemColors.Window;
            udVesaRefresh.Value = new decimal(new int[] { 60, 0, 0, 0 });
            udVesaRefresh.ValueChanged += setFromControls;
            // 
            // udVesaVActive
            // 
            udVesaVActive.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            udVesaVActive.Location = new System.Drawing.Point(83, 25);
            udVesaVActive.Maximum = new decimal(new int[] { 2160, 0, 0, 0 });
            udVesaVActive.Minimum = new decimal(new int[] { 240, 0, 0, 0 });
            udVesaVActive.Name = "udVesaVActive";
            udVesaVActive.Size = new System.Drawing.Size(50, 20);
            udVesaVActive.TabIndex = 6;
            udVesaVActive.TextBoxBackColor = System.Drawing.SystemColors.Window;
            udVesaVActive.Value = new decimal(new int[] { 1024, 0, 0, 0 });
            udVesaVActive.ValueChanged += setFromControls;
            // 
            // udVesaHActive
            // 
            udVesaHActive.Increment = new decimal(new int[] { 1, 0, 0, 0 });
            udVesaHActive.Location = new System.Drawing.Point(8, 25);
            udVesaHActive.Maximum = new decimal(new int[] { 2560, 0, 0, 0 });
            udVesaHActive.Minimum = new decimal(new int[] { 320, 0, 0, 0 });
            udVesaHActive.Name = "udVesaHActive";
            udVesaHActive.Size = new System.Drawing.Size(51, 20);
            udVesaHActive.TabIndex = 5;
            udVesaHActive.TextBoxBackColor = System.Drawing.SystemColors.Window;
            udVesaHActive.Value = new decimal(new int[] { 1280, 0, 0, 0 });
            udVesaHActive.ValueChanged += setFromControls;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.BackColor = System.Drawing.Color.Transparent;
            label16.Location = new System.Drawing.Point(74, 55);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(20, 13);
            label16.TabIndex = 3;
            label16.Text = "Hz";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.BackColor = System.Drawing.Color.Transparent;
            label14.Location = new System.Drawing.Point(65, 32);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(12, 13);
            label14.TabIndex = 3;
            label14.Text = "x";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Location = new System.Drawing.Point(80, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(44, 13);
            label1.TabIndex = 3;
            label1.Text = "VActive";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.BackColor = System.Drawing.Color.Transparent;
            label13.Location = new System.Drawing.Point(5, 9);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(45, 13);
            label13.TabIndex = 4;
            label13.Text = "HActive";
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(rbOutputFactory);
            flowLayoutPanel1.Controls.Add(rbVesa);
            flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            flowLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(168, 28);
            flowLayoutPanel1.TabIndex = 5;
            // 
            // rbOutputFactory
            // 
            rbOutputFactory.AutoSize = true;
            rbOutputFactory.Checked = true;
            rbOutputFactory.Location = new System.Drawing.Point(3, 3);
            rbOutputFactory.Name = "rbOutputFactory";
            rbOutputFactory.Size = new System.Drawing.Size(60, 17);
            rbOutputFactory.TabIndex = 2;
            rbOutputFactory.TabStop = true;
            rbOutputFactory.Text = "Factory";
            rbOutputFactory.UseVisualStyleBackColor = true;
            rbOutputFactory.CheckedChanged += formatType_CheckChanged;
            // 
            // rbVesa
            // 
            rbVesa.AutoSize = true;
            rbVesa.Location = new System.Drawing.Point(69, 3);
            rbVesa.Name = "rbVesa";
            rbVesa.Size = new System.Drawing.Size(53, 17);
            rbVesa.TabIndex = 2;
            rbVesa.Text = "VESA";
            rbVesa.UseVisualStyleBackColor = true;
            rbVesa.CheckedChanged += formatType_CheckChanged;
            // 
            // lblDualLink
            // 
            lblDualLink.Dock = System.Windows.Forms.DockStyle.Bottom;
            lblDualLink.FlatStyle = System.Windows.Forms.FlatStyle.System;
            lblDualLink.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            lblDualLink.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            lblDualLink.Location = new System.Drawing.Point(3, 181);
            lblDualLink.Name = "lblDualLink";
            lblDualLink.Size = new System.Drawing.Size(168, 13);
            lblDualLink.TabIndex = 6;
            lblDualLink.Text = "* Uses Dual-Link Bandwidth";
            lblDualLink.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            panel1.Controls.Add(label9);
            panel1.Controls.Add(cbOutputConnector);
            panel1.Controls.Add(cbOutputRotation);
            panel1.Controls.Add(label11);
            panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(0, 197);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(174, 54);
            panel1.TabIndex = 5;
            // 
            // label9
            // 
            label9.BackColor = System.Drawing.Color.Transparent;
            label9.Location = new System.Drawing.Point(1, 7);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(64, 13);
            label9.TabIndex = 0;
            label9.Text = "Connection:";
            label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cbOutputConnector
            // 
            cbOutputConnector.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            cbOutputConnector.Location = new System.Drawing.Point(71, 3);
            cbOutputConnector.Name = "cbOutputConnector";
            cbOutputConnector.Size = new System.Drawing.Size(94, 20);
            cbOutputConnector.TabIndex = 2;
            cbOutputConnector.SelectedValueChanged += setFromControls;
            // 
            // cbOutputRotation
            // 
            cbOutputRotation.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            cbOutputRotation.Location = new System.Drawing.Point(71, 29);
            cbOutputRotation.Name = "cbOutputRotation";
            cbOutputRotation.Size = new System.Drawing.Size(94, 20);
            cbOutputRotation.TabIndex = 3;
            cbOutputRotation.SelectedValueChanged += setFromControls;
            // 
            // label11
            // 
            label11.BackColor = System.Drawing.Color.Transparent;
            label11.Location = new System.Drawing.Point(1, 33);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(64, 13);
            label11.TabIndex = 0;
            label11.Text = "Rotation:";
            label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // explorerBarContainerControl4
            // 
            explorerBarContainerControl4.Controls.Add(udInputsRequired);
            explorerBarContainerControl4.Controls.Add(label7);
            explorerBarContainerControl4.Location = new System.Drawing.Point(9, 594);
            explorerBarContainerControl4.Name = "explorerBarContainerControl4";
            explorerBarContainerControl4.Size = new System.Drawing.Size(174, 40);
            explorerBarContainerControl4.TabIndex = 10;
            // 
            // udInputsRequired
            // 
            udInputsRequired.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            udInputsRequired.Location = new System.Drawing.Point(132, 13);
            udInputsRequired.Maximum = 10000;
            udInputsRequired.Name = "udInputsRequired";
            udInputsRequired.Size = new System.Drawing.Size(35, 20);
            udInputsRequired.TabIndex = 1;
            udInputsRequired.TextAlignment = Janus.Windows.GridEX.TextAlignment.Far;
            udInputsRequired.ValueChanged += setFromControls;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.BackColor = System.Drawing.Color.Transparent;
            label7.Location = new System.Drawing.Point(2, 16);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(127, 13);
            label7.TabIndex = 0;
            label7.Text = "Layers / Inputs Required:";
            label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // explorerBar
            // 
            explorerBar.Controls.Add(explorerBarContainerControl1);
            explorerBar.Controls.Add(explorerBarContainerControl2);
            explorerBar.Controls.Add(explorerBarOutputResolutionContainer);
            explorerBar.Controls.Add(explorerBarContainerControl3);
            explorerBar.Controls.Add(explorerBarContainerControl4);
            explorerBar.Dock = System.Windows.Forms.DockStyle.Fill;
            explorerBarGroup1.Container = true;
            explorerBarGroup1.ContainerControl = explorerBarContainerControl3;
            explorerBarGroup1.ContainerHeight = 31;
            explorerBarGroup1.Expandable = false;
            explorerBarGroup1.Key = "Remove Selected";
            explorerBarGroup1.Text = "Remove Selected";
            explorerBarGroup2.Container = true;
            explorerBarGroup2.ContainerControl = explorerBarContainerControl1;
            explorerBarGroup2.ContainerHeight = 33;
            explorerBarGroup2.Expandable = false;
            explorerBarGroup2.Key = "General";
            explorerBarGroup2.Text = "General";
            explorerBarGroup3.Container = true;
            explorerBarGroup3.ContainerControl = explorerBarContainerControl2;
            explorerBarGroup3.ContainerHeight = 110;
            explorerBarGroup3.Expandable = false;
            explorerBarGroup3.Key = "WideScreen Outputs";
            explorerBarGroup3.TagString = "Widescreen";
            explorerBarGroup3.Text = "Output Count / Overlap";
            explorerBarGroup4.Container = true;
            explorerBarGroup4.ContainerControl = explorerBarOutputResolutionContainer;
            explorerBarGroup4.ContainerHeight = 252;
            explorerBarGroup4.Expandable = false;
            explorerBarGroup4.Key = "Discreet Output";
            explorerBarGroup4.TagString = "Discreet";
            explorerBarGroup4.Text = "Output Resolution";
            explorerBarGroup5.Container = true;
            explorerBarGroup5.ContainerControl = explorerBarContainerControl4;
            explorerBarGroup5.ContainerHeight = 41;
            explorerBarGroup5.Expandable = false;
            explorerBarGroup5.Key = "Inputs";
            explorerBarGroup5.Text = "Inputs";
            explorerBar.Groups.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarGroup[] { explorerBarGroup1, explorerBarGroup2, explorerBarGroup3, explorerBarGroup4, explorerBarGroup5 });
            explorerBar.ItemsStateStyles.HotFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            explorerBar.Location = new System.Drawing.Point(0, 0);
            explorerBar.Name = "explorerBar";
            explorerBar.Size = new System.Drawing.Size(192, 774);
            explorerBar.TabIndex = 0;
            explorerBar.Text = "explorerBar1";
            // 
            // uiCommandManager1
            // 
            uiCommandManager1.BottomRebar = BottomRebar1;
            uiCommandManager1.ContainerControl = this;
            uiCommandManager1.Id = new System.Guid("0fc73f9d-2c40-4f73-96d8-d7261244a346");
            uiCommandManager1.LeftRebar = LeftRebar1;
            uiCommandManager1.RightRebar = RightRebar1;
            uiCommandManager1.TopRebar = TopRebar1;
            // 
            // BottomRebar1
            // 
            BottomRebar1.CommandManager = uiCommandManager1;
            BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            BottomRebar1.Location = new System.Drawing.Point(0, 0);
            BottomRebar1.Name = "BottomRebar1";
            BottomRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // LeftRebar1
            // 
            LeftRebar1.CommandManager = uiCommandManager1;
            LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            LeftRebar1.Location = new System.Drawing.Point(0, 0);
            LeftRebar1.Name = "LeftRebar1";
            LeftRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar1
            // 
            RightRebar1.CommandManager = uiCommandManager1;
            RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            RightRebar1.Location = new System.Drawing.Point(0, 0);
            RightRebar1.Name = "RightRebar1";
            RightRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // TopRebar1
            // 
            TopRebar1.CommandManager = uiCommandManager1;
            TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            TopRebar1.Location = new System.Drawing.Point(0, 0);
            TopRebar1.Name = "TopRebar1";
            TopRebar1.Size = new System.Drawing.Size(192, 0);
            // 
            // PixelSpacePanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(explorerBar);
            Controls.Add(TopRebar1);
            Name = "PixelSpacePanel";
            Size = new System.Drawing.Size(192, 774);
            explorerBarContainerControl3.ResumeLayout(false);
            explorerBarContainerControl1.ResumeLayout(false);
            explorerBarContainerControl1.PerformLayout();
            explorerBarContainerControl2.ResumeLayout(false);
            explorerBarContainerControl2.PerformLayout();
            explorerBarOutputResolutionContainer.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)tabs).EndInit();
            tabs.ResumeLayout(false);
            tabFactory.ResumeLayout(false);
            tabFactory.PerformLayout();
            tabVesa.ResumeLayout(false);
            tabVesa.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            panel1.ResumeLayout(false);
            explorerBarContainerControl4.ResumeLayout(false);
            explorerBarContainerControl4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)explorerBar).EndInit();
            explorerBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)uiCommandManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)BottomRebar1).EndInit();
            ((System.ComponentModel.ISupportInitialize)LeftRebar1).EndInit();
            ((System.ComponentModel.ISupportInitialize)RightRebar1).EndInit();
            ((System.ComponentModel.ISupportInitialize)TopRebar1).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private Janus.Windows.ExplorerBar.ExplorerBar explorerBar;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl1;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private Janus.Windows.GridEX.EditControls.IntegerUpDown udVertOverlap;
        private Janus.Windows.GridEX.EditControls.IntegerUpDown udHorzOverlap;
        private Janus.Windows.GridEX.EditControls.IntegerUpDown udVertOutputCount;
        private Janus.Windows.GridEX.EditControls.IntegerUpDown udHorzOutputCount;
        private Janus.Windows.GridEX.EditControls.EditBox txtName;
        private System.Windows.Forms.Label label8;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarOutputResolutionContainer;
		private Janus.Windows.EditControls.UIComboBox cbOutputFormat;
		private Janus.Windows.UI.CommandBars.UICommandManager uiCommandManager1;
		private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl3;
        private System.Windows.Forms.Button btnRemove;
		private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl4;
		private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private Janus.Windows.GridEX.EditControls.IntegerUpDown udInputsRequired;
        private System.Windows.Forms.Label label7;
        private Janus.Windows.EditControls.UIComboBox cbOutputConnector;
        private System.Windows.Forms.Label label9;
        private Janus.Windows.EditControls.UIComboBox cbOutputRotation;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbVesa;
        private System.Windows.Forms.RadioButton rbOutputFactory;
        private Janus.Windows.UI.Tab.UITab tabs;
        private Janus.Windows.UI.Tab.UITabPage tabFactory;
        private Janus.Windows.UI.Tab.UITabPage tabVesa;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Vista.Controls.Generic.UpDownControl udVesaVActive;
        private Vista.Controls.Generic.UpDownControl udVesaHActive;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox chkInterlaced;
        private System.Windows.Forms.CheckBox chkVesaReduceBlanking;
        private Vista.Controls.Generic.UpDownControl udVesaRefresh;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblDualLink;
    }
}
