namespace Vista.Controls.EdidManager.Spyder.MainPanels
{
    partial class PanelEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Janus.Windows.UI.Tab.UITab tabControl;
        private Janus.Windows.UI.Tab.UITabPage tabStandard;
        private Janus.Windows.UI.Tab.UITabPage tabEstablished;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckedListBox chkEstablishedTimings;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown udUser2Refresh;
        private System.Windows.Forms.NumericUpDown udUser2HActive;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown udUser1Refresh;
        private System.Windows.Forms.NumericUpDown udUser1HActive;
        private System.Windows.Forms.Label label4;
        private Janus.Windows.UI.Tab.UITabPage tabCustom;
        private System.Windows.Forms.Label label6;
        private Janus.Windows.UI.Tab.UITab tabControlCustom;
        private Janus.Windows.UI.Tab.UITabPage tabCustomNotSet;
        private System.Windows.Forms.LinkLabel lnkResetCustomTimingBlock;
        private System.Windows.Forms.Label label7;
        private Janus.Windows.UI.Tab.UITabPage tabCustomDetails;
        private System.Windows.Forms.PropertyGrid propertyGridCustom;
        private Janus.Windows.EditControls.UIComboBox cbUser2AspectRatio;
        private Janus.Windows.EditControls.UIComboBox cbUser1AspectRatio;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelEditor));
            this.tabControl = new Janus.Windows.UI.Tab.UITab();
            this.tabStandard = new Janus.Windows.UI.Tab.UITabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbUser2AspectRatio = new Janus.Windows.EditControls.UIComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.udUser2Refresh = new System.Windows.Forms.NumericUpDown();
            this.udUser2HActive = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbUser1AspectRatio = new Janus.Windows.EditControls.UIComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.udUser1Refresh = new System.Windows.Forms.NumericUpDown();
            this.udUser1HActive = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tabEstablished = new Janus.Windows.UI.Tab.UITabPage();
            this.chkEstablishedTimings = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabCustom = new Janus.Windows.UI.Tab.UITabPage();
            this.tabControlCustom = new Janus.Windows.UI.Tab.UITab();
            this.tabCustomNotSet = new Janus.Windows.UI.Tab.UITabPage();
            this.label7 = new System.Windows.Forms.Label();
            this.lnkResetCustomTimingBlock = new System.Windows.Forms.LinkLabel();
            this.tabCustomDetails = new Janus.Windows.UI.Tab.UITabPage();
            this.propertyGridCustom = new System.Windows.Forms.PropertyGrid();
            this.label6 = new System.Windows.Forms.Label();
            pnlBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabStandard.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udUser2Refresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udUser2HActive)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udUser1Refresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udUser1HActive)).BeginInit();
            this.tabEstablished.SuspendLayout();
            this.tabCustom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlCustom)).BeginInit();
            this.tabControlCustom.SuspendLayout();
            this.tabCustomNotSet.SuspendLayout();
            this.tabCustomDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            this.lblHeader.Text = "Edit EDID Data";
            // 
            // lblBody
            // 
            this.lblBody.Text = "You can manually manipulate the loaded EDID data below.  This is common for creat" +
                "ing custom EDID formats.";
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.tabControl);
            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.Size = new System.Drawing.Size(368, 202);
            this.tabControl.TabIndex = 0;
            this.tabControl.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.tabStandard,
            this.tabEstablished,
            this.tabCustom});
            // 
            // tabStandard
            // 
            this.tabStandard.Controls.Add(this.groupBox2);
            this.tabStandard.Controls.Add(this.groupBox1);
            this.tabStandard.Controls.Add(this.label5);
            this.tabStandard.Key = "standard";
            this.tabStandard.Location = new System.Drawing.Point(1, 21);
            this.tabStandard.Name = "tabStandard";
            this.tabStandard.Size = new System.Drawing.Size(364, 178);
            this.tabStandard.TabStop = true;
            this.tabStandard.Text = "Standard Timings";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.cbUser2AspectRatio);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.udUser2Refresh);
            this.groupBox2.Controls.Add(this.udUser2HActive);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Location = new System.Drawing.Point(189, 59);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(172, 113);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Standard Timing #2";
            // 
            // cbUser2AspectRatio
            // 
            this.cbUser2AspectRatio.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUser2AspectRatio.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cbUser2AspectRatio.Location = new System.Drawing.Point(103, 54);
            this.cbUser2AspectRatio.Name = "cbUser2AspectRatio";
            this.cbUser2AspectRatio.Size = new System.Drawing.Size(63, 20);
            this.cbUser2AspectRatio.TabIndex = 2;
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Location = new System.Drawing.Point(-3, 25);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(100, 23);
            this.label10.TabIndex = 0;
            this.label10.Text = "Horizontal Active:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Location = new System.Drawing.Point(-3, 51);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(100, 23);
            this.label11.TabIndex = 0;
            this.label11.Text = "Aspect Ratio:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udUser2Refresh
            // 
            this.udUser2Refresh.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.udUser2Refresh.DecimalPlaces = 2;
            this.udUser2Refresh.Location = new System.Drawing.Point(103, 80);
            this.udUser2Refresh.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.udUser2Refresh.Name = "udUser2Refresh";
            this.udUser2Refresh.Size = new System.Drawing.Size(63, 20);
            this.udUser2Refresh.TabIndex = 3;
            this.udUser2Refresh.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // udUser2HActive
            // 
            this.udUser2HActive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.udUser2HActive.Location = new System.Drawing.Point(103, 28);
            this.udUser2HActive.Maximum = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.udUser2HActive.Name = "udUser2HActive";
            this.udUser2HActive.Size = new System.Drawing.Size(63, 20);
            this.udUser2HActive.TabIndex = 1;
            this.udUser2HActive.Value = new decimal(new int[] {
            1280,
            0,
            0,
            0});
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Location = new System.Drawing.Point(-3, 77);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(100, 23);
            this.label12.TabIndex = 0;
            this.label12.Text = "Refresh Rate (Hz):";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.cbUser1AspectRatio);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.udUser1Refresh);
            this.groupBox1.Controls.Add(this.udUser1HActive);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(3, 59);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(177, 113);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Standard Timing #1";
            // 
            // cbUser1AspectRatio
            // 
            this.cbUser1AspectRatio.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUser1AspectRatio.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cbUser1AspectRatio.Location = new System.Drawing.Point(103, 55);
            this.cbUser1AspectRatio.Name = "cbUser1AspectRatio";
            this.cbUser1AspectRatio.Size = new System.Drawing.Size(68, 20);
            this.cbUser1AspectRatio.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(-3, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "Horizontal Active:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(-3, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "Aspect Ratio:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // udUser1Refresh
            // 
            this.udUser1Refresh.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.udUser1Refresh.DecimalPlaces = 2;
            this.udUser1Refresh.Location = new System.Drawing.Point(103, 80);
            this.udUser1Refresh.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.udUser1Refresh.Name = "udUser1Refresh";
            this.udUser1Refresh.Size = new System.Drawing.Size(68, 20);
            this.udUser1Refresh.TabIndex = 3;
            this.udUser1Refresh.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // udUser1HActive
            // 
            this.udUser1HActive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.udUser1HActive.Location = new System.Drawing.Point(103, 28);
            this.udUser1HActive.Maximum = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.udUser1HActive.Name = "udUser1HActive";
            this.udUser1HActive.Size = new System.Drawing.Size(68, 20);
            this.udUser1HActive.TabIndex = 1;
            this.udUser1HActive.Value = new decimal(new int[] {
            1280,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(-3, 77);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 23);
            this.label4.TabIndex = 0;
            this.label4.Text = "Refresh Rate (Hz):";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Dock = System.Windows.Forms.DockStyle.Top;
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Padding = new System.Windows.Forms.Padding(5, 10, 0, 0);
            this.label5.Size = new System.Drawing.Size(364, 56);
            this.label5.TabIndex = 2;
            this.label5.Text = "Standard timings can be set to allow a graphics adapter to determine which format" +
                "s are valid for the display device.  Specific timings are calculated from VESA s" +
                "tandards.";
            // 
            // tabEstablished
            // 
            this.tabEstablished.Controls.Add(this.chkEstablishedTimings);
            this.tabEstablished.Controls.Add(this.label1);
            this.tabEstablished.Key = "established";
            this.tabEstablished.Location = new System.Drawing.Point(1, 21);
            this.tabEstablished.Name = "tabEstablished";
            this.tabEstablished.Size = new System.Drawing.Size(364, 178);
            this.tabEstablished.TabStop = true;
            this.tabEstablished.Text = "Established Timings";
            // 
            // chkEstablishedTimings
            // 
            this.chkEstablishedTimings.CheckOnClick = true;
            this.chkEstablishedTimings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkEstablishedTimings.FormattingEnabled = true;
            this.chkEstablishedTimings.Location = new System.Drawing.Point(0, 35);
            this.chkEstablishedTimings.Name = "chkEstablishedTimings";
            this.chkEstablishedTimings.Size = new System.Drawing.Size(364, 139);
            this.chkEstablishedTimings.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(5, 10, 0, 0);
            this.label1.Size = new System.Drawing.Size(364, 35);
            this.label1.TabIndex = 0;
            this.label1.Text = "The list below displays all standard timings defined within EDID.";
            // 
            // tabCustom
            // 
            this.tabCustom.Controls.Add(this.tabControlCustom);
            this.tabCustom.Controls.Add(this.label6);
            this.tabCustom.Key = "custom";
            this.tabCustom.Location = new System.Drawing.Point(1, 21);
            this.tabCustom.Name = "tabCustom";
            this.tabCustom.Size = new System.Drawing.Size(364, 178);
            this.tabCustom.TabStop = true;
            this.tabCustom.Text = "Custom Timing";
            // 
            // tabControlCustom
            // 
            this.tabControlCustom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlCustom.Location = new System.Drawing.Point(0, 49);
            this.tabControlCustom.Name = "tabControlCustom";
            this.tabControlCustom.Size = new System.Drawing.Size(364, 129);
            this.tabControlCustom.TabIndex = 4;
            this.tabControlCustom.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.tabCustomNotSet,
            this.tabCustomDetails});
            // 
            // tabCustomNotSet
            // 
            this.tabCustomNotSet.Controls.Add(this.label7);
            this.tabCustomNotSet.Controls.Add(this.lnkResetCustomTimingBlock);
            this.tabCustomNotSet.Key = "notSet";
            this.tabCustomNotSet.Location = new System.Drawing.Point(1, 21);
            this.tabCustomNotSet.Name = "tabCustomNotSet";
            this.tabCustomNotSet.Size = new System.Drawing.Size(360, 105);
            this.tabCustomNotSet.TabStop = true;
            this.tabCustomNotSet.Text = "Not Set";
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Location = new System.Drawing.Point(0, 0);
            this.label7.Name = "label7";
            this.label7.Padding = new System.Windows.Forms.Padding(5, 10, 0, 0);
            this.label7.Size = new System.Drawing.Size(360, 80);
            this.label7.TabIndex = 0;
            this.label7.Text = resources.GetString("label7.Text");
            // 
            // lnkResetCustomTimingBlock
            // 
            this.lnkResetCustomTimingBlock.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lnkResetCustomTimingBlock.Location = new System.Drawing.Point(0, 80);
            this.lnkResetCustomTimingBlock.Name = "lnkResetCustomTimingBlock";
            this.lnkResetCustomTimingBlock.Size = new System.Drawing.Size(360, 25);
            this.lnkResetCustomTimingBlock.TabIndex = 1;
            this.lnkResetCustomTimingBlock.TabStop = true;
            this.lnkResetCustomTimingBlock.Text = "Reset Custom Timing Data";
            this.lnkResetCustomTimingBlock.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lnkResetCustomTimingBlock.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkResetCustomTimingBlock_LinkClicked);
            // 
            // tabCustomDetails
            // 
            this.tabCustomDetails.Controls.Add(this.propertyGridCustom);
            this.tabCustomDetails.Key = "timings";
            this.tabCustomDetails.Location = new System.Drawing.Point(1, 21);
            this.tabCustomDetails.Name = "tabCustomDetails";
            this.tabCustomDetails.Size = new System.Drawing.Size(360, 105);
            this.tabCustomDetails.TabStop = true;
            this.tabCustomDetails.Text = "Timings";
            // 
            // propertyGridCustom
            // 
            this.propertyGridCustom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridCustom.HelpVisible = false;
            this.propertyGridCustom.Location = new System.Drawing.Point(0, 0);
            this.propertyGridCustom.Name = "propertyGridCustom";
            this.propertyGridCustom.Size = new System.Drawing.Size(360, 105);
            this.propertyGridCustom.TabIndex = 0;
            this.propertyGridCustom.ToolbarVisible = false;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Dock = System.Windows.Forms.DockStyle.Top;
            this.label6.Location = new System.Drawing.Point(0, 0);
            this.label6.Name = "label6";
            this.label6.Padding = new System.Windows.Forms.Padding(5, 10, 0, 0);
            this.label6.Size = new System.Drawing.Size(364, 49);
            this.label6.TabIndex = 3;
            this.label6.Text = "Custom timings indicate to a graphics adapter that the display device (Spyder) su" +
                "pports a non-standard, or custom, video format.";
            // 
            // PanelEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PanelEditor";
            pnlBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabStandard.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udUser2Refresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udUser2HActive)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udUser1Refresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udUser1HActive)).EndInit();
            this.tabEstablished.ResumeLayout(false);
            this.tabCustom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlCustom)).EndInit();
            this.tabControlCustom.ResumeLayout(false);
            this.tabCustomNotSet.ResumeLayout(false);
            this.tabCustomDetails.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
