using System.Windows.Forms;

namespace Vista.Controls.ParallelConfiguration.PropertyPanels
{
    partial class VIPartitionPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup1 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarItem explorerBarItem1 = new Janus.Windows.ExplorerBar.ExplorerBarItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VIPartitionPanel));
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup2 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            Janus.Windows.ExplorerBar.ExplorerBarGroup explorerBarGroup3 = new Janus.Windows.ExplorerBar.ExplorerBarGroup();
            this.explorerBarContainerControl1 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.udVStart = new System.Windows.Forms.NumericUpDown();
            this.udHStart = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.explorerBarContainerControl2 = new Janus.Windows.ExplorerBar.ExplorerBarContainerControl();
            this.lblPreviewPixels = new System.Windows.Forms.Label();
            this.lblTotalPixels = new System.Windows.Forms.Label();
            this.lblFrameRate = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblVIWidth = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblVIHeight = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.explorerBar = new Janus.Windows.ExplorerBar.ExplorerBar();
            this.explorerBarContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udVStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udHStart)).BeginInit();
            this.explorerBarContainerControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).BeginInit();
            this.explorerBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // explorerBarContainerControl1
            // 
            this.explorerBarContainerControl1.Controls.Add(this.udVStart);
            this.explorerBarContainerControl1.Controls.Add(this.udHStart);
            this.explorerBarContainerControl1.Controls.Add(this.label5);
            this.explorerBarContainerControl1.Controls.Add(this.label6);
            this.explorerBarContainerControl1.Location = new System.Drawing.Point(9, 87);
            this.explorerBarContainerControl1.Name = "explorerBarContainerControl1";
            this.explorerBarContainerControl1.Size = new System.Drawing.Size(197, 57);
            this.explorerBarContainerControl1.TabIndex = 2;
            // 
            // udVStart
            // 
            this.udVStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.udVStart.Enabled = false;
            this.udVStart.Location = new System.Drawing.Point(99, 32);
            this.udVStart.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.udVStart.Name = "udVStart";
            this.udVStart.ReadOnly = true;
            this.udVStart.Size = new System.Drawing.Size(94, 20);
            this.udVStart.TabIndex = 1;
            this.udVStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udVStart.ValueChanged += new System.EventHandler(this.panel_valueChanged);
            // 
            // udHStart
            // 
            this.udHStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.udHStart.Enabled = false;
            this.udHStart.Location = new System.Drawing.Point(99, 7);
            this.udHStart.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.udHStart.Name = "udHStart";
            this.udHStart.ReadOnly = true;
            this.udHStart.Size = new System.Drawing.Size(94, 20);
            this.udHStart.TabIndex = 1;
            this.udHStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udHStart.ValueChanged += new System.EventHandler(this.panel_valueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(11, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(82, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Horizontal Start:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(23, 34);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Vertical Start:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // explorerBarContainerControl2
            // 
            this.explorerBarContainerControl2.Controls.Add(this.lblPreviewPixels);
            this.explorerBarContainerControl2.Controls.Add(this.lblTotalPixels);
            this.explorerBarContainerControl2.Controls.Add(this.lblFrameRate);
            this.explorerBarContainerControl2.Controls.Add(this.label7);
            this.explorerBarContainerControl2.Controls.Add(this.lblVIWidth);
            this.explorerBarContainerControl2.Controls.Add(this.label4);
            this.explorerBarContainerControl2.Controls.Add(this.label3);
            this.explorerBarContainerControl2.Controls.Add(this.label2);
            this.explorerBarContainerControl2.Controls.Add(this.lblVIHeight);
            this.explorerBarContainerControl2.Controls.Add(this.label1);
            this.explorerBarContainerControl2.Location = new System.Drawing.Point(9, 179);
            this.explorerBarContainerControl2.Name = "explorerBarContainerControl2";
            this.explorerBarContainerControl2.Size = new System.Drawing.Size(197, 118);
            this.explorerBarContainerControl2.TabIndex = 3;
            // 
            // lblPreviewPixels
            // 
            this.lblPreviewPixels.AutoSize = true;
            this.lblPreviewPixels.BackColor = System.Drawing.Color.Transparent;
            this.lblPreviewPixels.Location = new System.Drawing.Point(83, 97);
            this.lblPreviewPixels.Name = "lblPreviewPixels";
            this.lblPreviewPixels.Size = new System.Drawing.Size(53, 13);
            this.lblPreviewPixels.TabIndex = 0;
            this.lblPreviewPixels.Text = "Unknown";
            // 
            // lblTotalPixels
            // 
            this.lblTotalPixels.AutoSize = true;
            this.lblTotalPixels.BackColor = System.Drawing.Color.Transparent;
            this.lblTotalPixels.Location = new System.Drawing.Point(83, 75);
            this.lblTotalPixels.Name = "lblTotalPixels";
            this.lblTotalPixels.Size = new System.Drawing.Size(53, 13);
            this.lblTotalPixels.TabIndex = 0;
            this.lblTotalPixels.Text = "Unknown";
            // 
            // lblFrameRate
            // 
            this.lblFrameRate.AutoSize = true;
            this.lblFrameRate.BackColor = System.Drawing.Color.Transparent;
            this.lblFrameRate.Location = new System.Drawing.Point(83, 51);
            this.lblFrameRate.Name = "lblFrameRate";
            this.lblFrameRate.Size = new System.Drawing.Size(53, 13);
            this.lblFrameRate.TabIndex = 0;
            this.lblFrameRate.Text = "Unknown";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(1, 97);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(78, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Preview Pixels:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblVIWidth
            // 
            this.lblVIWidth.AutoSize = true;
            this.lblVIWidth.BackColor = System.Drawing.Color.Transparent;
            this.lblVIWidth.Location = new System.Drawing.Point(83, 28);
            this.lblVIWidth.Name = "lblVIWidth";
            this.lblVIWidth.Size = new System.Drawing.Size(53, 13);
            this.lblVIWidth.TabIndex = 0;
            this.lblVIWidth.Text = "Unknown";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(1, 75);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Total Pixels:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(0, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Frame Rate:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(14, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "VI Width:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblVIHeight
            // 
            this.lblVIHeight.AutoSize = true;
            this.lblVIHeight.BackColor = System.Drawing.Color.Transparent;
            this.lblVIHeight.Location = new System.Drawing.Point(83, 4);
            this.lblVIHeight.Name = "lblVIHeight";
            this.lblVIHeight.Size = new System.Drawing.Size(53, 13);
            this.lblVIHeight.TabIndex = 0;
            this.lblVIHeight.Text = "Unknown";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(14, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "VI Height:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // explorerBar
            // 
            this.explorerBar.Controls.Add(this.explorerBarContainerControl1);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl2);
            this.explorerBar.Dock = System.Windows.Forms.DockStyle.Fill;
            explorerBarItem1.Enabled = false;
            explorerBarItem1.Image = ((System.Drawing.Image)(resources.GetObject("explorerBarItem1.Image")));
            explorerBarItem1.Key = "removePartition";
            explorerBarItem1.Text = "Remove this partition";
            explorerBarGroup1.Items.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarItem[] {
            explorerBarItem1});
            explorerBarGroup1.Key = "Virtual Partition";
            explorerBarGroup1.Text = "New Group";
            explorerBarGroup2.Container = true;
            explorerBarGroup2.ContainerControl = this.explorerBarContainerControl1;
            explorerBarGroup2.ContainerHeight = 58;
            explorerBarGroup2.Key = "Positioning";
            explorerBarGroup2.Text = "Positioning";
            explorerBarGroup3.Container = true;
            explorerBarGroup3.ContainerControl = this.explorerBarContainerControl2;
            explorerBarGroup3.ContainerHeight = 119;
            explorerBarGroup3.Key = "Information";
            explorerBarGroup3.Text = "Information";
            this.explorerBar.Groups.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarGroup[] {
            explorerBarGroup1,
            explorerBarGroup2,
            explorerBarGroup3});
            this.explorerBar.ItemsStateStyles.HotFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.explorerBar.Location = new System.Drawing.Point(0, 0);
            this.explorerBar.Name = "explorerBar";
            this.explorerBar.Size = new System.Drawing.Size(215, 642);
            this.explorerBar.TabIndex = 0;
            this.explorerBar.Text = "explorerBar1";
            this.explorerBar.ItemClick += new Janus.Windows.ExplorerBar.ItemEventHandler(this.explorerBar_ItemClick);
            // 
            // VIPartitionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.explorerBar);
            this.Name = "VIPartitionPanel";
            this.Size = new System.Drawing.Size(215, 642);
            this.explorerBarContainerControl1.ResumeLayout(false);
            this.explorerBarContainerControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udVStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udHStart)).EndInit();
            this.explorerBarContainerControl2.ResumeLayout(false);
            this.explorerBarContainerControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).EndInit();
            this.explorerBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Janus.Windows.ExplorerBar.ExplorerBar explorerBar;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl1;
        private Janus.Windows.ExplorerBar.ExplorerBarContainerControl explorerBarContainerControl2;
        private Label lblVIWidth;
        private Label label2;
        private Label lblVIHeight;
        private Label label1;
        private Label lblTotalPixels;
        private Label lblFrameRate;
        private Label label4;
        private Label label3;
        private NumericUpDown udVStart;
        private NumericUpDown udHStart;
        private Label label5;
        private Label label6;
        private Label lblPreviewPixels;
        private Label label7;
    }
}
