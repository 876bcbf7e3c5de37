namespace Vista.Controls.ParallelConfiguration.MainPanels
{
	partial class PageMaster
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.scrollPanel = new Vista.Controls.ParallelConfiguration.MainPanels.Common.ScrollPanel();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// scrollPanel
			// 
			this.scrollPanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.scrollPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.scrollPanel.Location = new System.Drawing.Point(0, 331);
			this.scrollPanel.Name = "scrollPanel";
			this.scrollPanel.Page = 0;
			this.scrollPanel.Pages = 6;
			this.scrollPanel.Size = new System.Drawing.Size(792, 30);
			this.scrollPanel.TabIndex = 0;
			this.scrollPanel.PageChanged += new System.EventHandler(this.scrollPanel_PageChanged);
			this.scrollPanel.CancelClicked += new System.EventHandler(this.scrollPanel_CancelClicked);
			this.scrollPanel.FinishClicked += new System.EventHandler(this.scrollPanel_FinishClicked);
			// 
			// pnlMain
			// 
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(0, 0);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Padding = new System.Windows.Forms.Padding(5);
			this.pnlMain.Size = new System.Drawing.Size(792, 331);
			this.pnlMain.TabIndex = 2;
			// 
			// PageMaster
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.scrollPanel);
			this.Name = "PageMaster";
			this.Size = new System.Drawing.Size(792, 361);
			this.ResumeLayout(false);
		}

		#endregion

		private Vista.Controls.ParallelConfiguration.MainPanels.Common.ScrollPanel scrollPanel;
		private System.Windows.Forms.Panel pnlMain;
	}
}
