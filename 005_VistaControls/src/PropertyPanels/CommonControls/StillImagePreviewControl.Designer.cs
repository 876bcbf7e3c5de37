namespace Vista.Controls.PropertyPanels.CommonControls
{
	partial class StillImagePreviewControl
	{
		/// <summary>
		/// The picture fills the control above the name line; the download progress bar sits
		/// under the name and shows only while a still is being fetched.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlImage = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
			this.pbThumbnail = new System.Windows.Forms.PictureBox();
			this.lblNameDisplay = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
			this.progressBar = new Telerik.WinControls.UI.RadProgressBar();
			((System.ComponentModel.ISupportInitialize)(this.pbThumbnail)).BeginInit();
			this.pnlImage.SuspendLayout();
			this.SuspendLayout();
			this.pbThumbnail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pbThumbnail.Name = "pbThumbnail";
			this.pbThumbnail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pbThumbnail.TabStop = false;
			this.pnlImage.Controls.Add(this.pbThumbnail);
			this.pnlImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlImage.Name = "pnlImage";
			this.lblNameDisplay.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblNameDisplay.Name = "lblNameDisplay";
			this.lblNameDisplay.Text = string.Empty;
			this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.progressBar.Height = 8;
			this.progressBar.Name = "progressBar";
			this.progressBar.Visible = false;
			this.Controls.Add(this.pnlImage);
			this.Controls.Add(this.lblNameDisplay);
			this.Controls.Add(this.progressBar);
			this.Name = "StillImagePreviewControl";
			this.Size = new System.Drawing.Size(240, 200);
			((System.ComponentModel.ISupportInitialize)(this.pbThumbnail)).EndInit();
			this.pnlImage.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
