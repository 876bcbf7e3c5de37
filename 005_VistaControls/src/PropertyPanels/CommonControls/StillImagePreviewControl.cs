/*
 * Fetches a still image through a system manager client and shows an aspect-ratio-adjusted
 * thumbnail with its info text. LoadImageAsync first shows an embedded loading image, then
 * downloads the file on a worker thread while onFileDownloadProgress reports percentages to the
 * progress bar. It then builds the thumbnail on another worker and hands it to SetImage. SetImage
 * disposes whatever image the picture box held before taking the new one, so images passed to it
 * become owned by this control.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Vista.Diagnostics;
using Telerik.WinControls.UI;
using FenvoRix;
using Vista.Controls.ControlBaseClasses;
using Vista.Net;
using Vista.QFT;
using Vista.SystemManager.Net;

namespace Vista.Controls.PropertyPanels.CommonControls
{
	public partial class StillImagePreviewControl : UserControl
	{
		private ZenrolioRadLabel lblNameDisplay;
		private RadProgressBar progressBar;
		private PictureBox pbThumbnail;
		private ZenrolioRadPanel pnlImage;
		private System.ComponentModel.IContainer components = null;

		public StillImagePreviewControl()
		{
			InitializeComponent();
		}

		public async Task LoadImageAsync(SystemMgrClient smc, string fileName)
		{
			if(smc == null || string.IsNullOrWhiteSpace(fileName))
			{
				TraceQueue.Warn(this, "Unable to load image preview - SystemMgrClient or fileName is missing.");
				return;
			}
			// Relative names are resolved under Constants.StillsPath; the remote name passed to
			// GetFile is derived from that rooted path.
			if(!Path.IsPathRooted(fileName))
			{
				fileName = Path.Combine(Constants.StillsPath, fileName);
			}

			//Set placeholder image while we try
			SetImage(Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("Vista.Controls.Images.image_loading.png")));
			progressBar.Visible = false;
			lblNameDisplay.Text = string.Empty;
			try
			{
				string remoteFile = FileHelpers.ConvertToRelativePath(fileName);
        // A false result only logs a warning; the thumbnail step still runs and shows the
        // missing-file message if it returns null.
        bool fileExists = await Task.Run( () => smc.GetFile( fileName, remoteFile, onFileDownloadProgress ) );
        if( !fileExists )
          TraceQueue.Warn( this, "Unable to get requested thumbnail. Unable to display." );
      }
			catch(Exception ex)
			{
				TraceQueue.Warn(this, ex.GetType().Name + " occurred while retrieving thumbnail: " + ex.Message);
				// Returning here still runs the finally block, leaving the picture box empty and
				// the label blank.
				return;
			}
			finally
			{
				progressBar.Visible = false;
				// Clears the loading image on every path, so the box stays empty until the
				// thumbnail is set below.
				SetImage(null);
			}

			//Continue - get current info
      string info = string.Empty;
			Image newImage = await Task.Run(() => ThumbnailManager.GetARAdjustedImage(fileName, pbThumbnail.Width, pbThumbnail.Height, out info));
			SetImage(newImage);
			if(newImage != null)
			{
				lblNameDisplay.Text = info;
        lblNameDisplay.ForeColor = ForeColor;
      }
			else
			{
				lblNameDisplay.Text = "Still file is missing.";
				lblNameDisplay.ForeColor = Color.FromArgb(255, 159, 26);
			}
		}

		private void SetImage(Image image)
		{
			pnlImage.Visible = false;
			if(pbThumbnail.Image != null)
			{
				pbThumbnail.Image.Dispose();
			  pbThumbnail.Image = null;
			}
			pnlImage.Visible = true;
			pbThumbnail.Image = image;
			pbThumbnail.SizeMode = PictureBoxSizeMode.Zoom;
		}

		private void onFileDownloadProgress(long downloaded, long totalSize, string fileName)
		{
			// Float division avoids integer truncation, e.g. 3,000 of 12,000 bytes gives 0.25 ×
			// 100 = 25.
			int percentComplete = (int)((downloaded / (float)totalSize) * 100);
      // Marshals to the UI thread through this control, since the hidden bar may have no handle
      // of its own yet. Updates that arrive before this control's handle exists are dropped.
      if( !IsHandleCreated )
        return;
      if( InvokeRequired )
      {
        BeginInvoke( new MethodInvoker( () =>
        {
          progressBar.Visible = true;
          progressBar.Value1 = percentComplete;
        } ) );
      }
      else
      {
        progressBar.Visible = true;
        progressBar.Value1 = percentComplete;
      }
    }

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
  }
}
