using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vista.Drawing;
using Vista.Extensions;
using Vista.Diagnostics;
using Janus.Windows.UI.Dock;
using Telerik.WinControls;
using Telerik.WinControls.UI.Docking;
using Telerik.WinControls.GridView;
using Vista.Controls.PropertyPanels.CommonControls;
using Vista.Drawing;
using FenvoRix;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
	public class BasicPresetPanel : PropertyPanelBase
	{
		#region Vars...

		DrawingData drawingData;
		WireFramer wf;

		BasicPreset current;

		ContentNameEditor txtName;
		PictureBox previewImage;
		Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel radCollapsiblePanel1;
		Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel radCollapsiblePanel2;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructors...
		public BasicPresetPanel()
		{
			InitializeComponent();
			InitializePanelStartState(this);
			wf = new WireFramer();
		}

		#endregion

		#region PropertyPanel Override
		protected override void OnDrawingDataUpdate(object sender, DrawingData e)
		{
			base.OnDrawingDataUpdate(sender, e);
			drawingData = e;
		}

		public override void Startup(SystemMgrClient smc)
		{
			base.Startup(smc);
		}

		protected override void OnInfoBaseChanged()
		{
			BasicPresetInfo bpi = infoObject as BasicPresetInfo;
			if (smc == null || bpi == null)
				return;

			drawingData = smc.GetDrawingData(smc.CurrentAccessType);
			current = smc.GetBasicPreset(smc.CurrentAccessType, bpi.ID);
			pushToControls();
		}
		#endregion

		#region Methods

		private void pushToControls()
		{
			if (current == null)
				return;

			try
			{
				Editing = true;
				txtName.Text = current.Name;

				previewImage.Invalidate(); // Invalidate to repaint image changes;
			}
			finally
			{
				// Editing stays true while the name box is filled, so any change event raised
				// during the fill is ignored by setFromControls instead of writing the same name
				// back to the server.
				Editing = false;
			}

		}

		private void setFromControls()
		{
			// Saves only user edits: skipped while pushToControls is filling the controls, or
			// before a client and preset are set.
			if (smc == null || current ==null || Editing)
				return;

			BasicPreset newbp = new BasicPreset(current);

			newbp.Name = txtName.Text;

			// The server is called only when the name actually changed, so confirming an unchanged
			// name sends nothing.
			if (!current.Equals(newbp))
			{
				// current is replaced by the edited copy, so later comparisons start from what was
				// sent.
				current = newbp;
				smc.AddBasicPreset(smc.CurrentAccessType, newbp.ID, newbp);
			}
		}
		#endregion

		#region Events

		private void basicPreset_Changed(object sender, EventArgs e)
		{
			setFromControls();
		}

		#endregion

		#region Overrides and Component Code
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

		private void InitializeComponent()
		{
			previewImage = new PictureBox();
			txtName = new ContentNameEditor();
			radCollapsiblePanel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			radCollapsiblePanel2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
			((System.ComponentModel.ISupportInitialize)previewImage).BeginInit();
			((System.ComponentModel.ISupportInitialize)radCollapsiblePanel1).BeginInit();
			((Control)radCollapsiblePanel1.PanelContainer).SuspendLayout();
			((Control)radCollapsiblePanel1).SuspendLayout();
			((System.ComponentModel.ISupportInitialize)radCollapsiblePanel2).BeginInit();
			((Control)radCollapsiblePanel2.PanelContainer).SuspendLayout();
			((Control)radCollapsiblePanel2).SuspendLayout();
			SuspendLayout();
			// 
			// previewImage
			// 
			previewImage.BackColor = System.Drawing.Color.Black;
			previewImage.Dock = DockStyle.Fill;
			previewImage.Location = new System.Drawing.Point(0, 0);
			previewImage.Name = "previewImage";
			previewImage.Size = new System.Drawing.Size(240, 176);
			previewImage.TabIndex = 0;
			previewImage.TabStop = false;
			previewImage.Paint += previewImage_Paint;
			// 
			// txtName
			// 
			txtName.AutoSize = true;
			txtName.BackColor = System.Drawing.Color.Transparent;
			txtName.Label = "Name:";
			txtName.Location = new System.Drawing.Point(9, 12);
			txtName.Margin = new Padding(0);
			txtName.MaximumSize = new System.Drawing.Size(300, 21);
			txtName.MinimumSize = new System.Drawing.Size(159, 20);
			txtName.Name = "txtName";
			txtName.ShowKarats = false;
			txtName.Size = new System.Drawing.Size(218, 21);
			txtName.TabIndex = 1;
			txtName.TextEditComplete += basicPreset_Changed;
			// 
			// radCollapsiblePanel1
			// 
			((Control)radCollapsiblePanel1).Dock = DockStyle.Top;
			((Control)radCollapsiblePanel1).Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
			((Control)radCollapsiblePanel1).ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			radCollapsiblePanel1.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			((Control)radCollapsiblePanel1).Location = new Point(0, 0);
			((Control)radCollapsiblePanel1).MinimumSize = new System.Drawing.Size(0, 0);
			((Control)radCollapsiblePanel1).Name = "radCollapsiblePanel1";
			radCollapsiblePanel1.OwnerBoundsCache = new Rectangle(0, 0, 435, 200);
			((RadControl)radCollapsiblePanel1).Padding = new Padding(0, 8, 0, 0);
			// 
			// radCollapsiblePanel1.PanelContainer
			// 
			((Control)radCollapsiblePanel1.PanelContainer).Controls.Add(txtName);
			radCollapsiblePanel1.PanelContainer.Location = new Point(0, 0);
			radCollapsiblePanel1.PanelContainer.Size = new Size(240, 46);
			((RadElement)((RadControl)radCollapsiblePanel1).RootElement).MinSize = new Size(0, 30);
			((RadItem)((RadControl)radCollapsiblePanel1).RootElement).UseDefaultDisabledPaint = false;
			radCollapsiblePanel1.ShowHeaderLine = false;
			((Control)radCollapsiblePanel1).Size = new Size(240, 69);
			((Control)radCollapsiblePanel1).TabIndex = 1;
			((Control)radCollapsiblePanel1).Text = "radCollapsiblePanel1";
			((RadControl)radCollapsiblePanel1).ThemeName = "CustomDarkTheme";
			// 
			// radCollapsiblePanel2
			// 
			((Control)radCollapsiblePanel2).Dock = DockStyle.Top;
			((Control)radCollapsiblePanel2).Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
			((Control)radCollapsiblePanel2).ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			radCollapsiblePanel2.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
			((Control)radCollapsiblePanel2).Location = new Point(0, 69);
			((Control)radCollapsiblePanel2).MinimumSize = new System.Drawing.Size(0, 0);
			((Control)radCollapsiblePanel2).Name = "radCollapsiblePanel2";
			radCollapsiblePanel2.OwnerBoundsCache = new Rectangle(0, 200, 435, 200);
			((RadControl)radCollapsiblePanel2).Padding = new Padding(0, 8, 0, 0);
			// 
			// radCollapsiblePanel2.PanelContainer
			// 
			((Control)radCollapsiblePanel2.PanelContainer).Controls.Add(previewImage);
			radCollapsiblePanel2.PanelContainer.Location = new Point(0, 0);
			radCollapsiblePanel2.PanelContainer.Size = new Size(240, 176);
			((RadElement)((RadControl)radCollapsiblePanel2).RootElement).MinSize = new Size(0, 30);
			((RadItem)((RadControl)radCollapsiblePanel2).RootElement).UseDefaultDisabledPaint = false;
			radCollapsiblePanel2.ShowHeaderLine = false;
			((Control)radCollapsiblePanel2).Size = new Size(240, 200);
			((Control)radCollapsiblePanel2).TabIndex = 2;
			((Control)radCollapsiblePanel2).Text = "radCollapsiblePanel2";
			((RadControl)radCollapsiblePanel2).ThemeName = "CustomDarkTheme";
			// 
			// BasicPresetPanel
			// 
			Controls.Add(radCollapsiblePanel2);
			Controls.Add(radCollapsiblePanel1);
			Name = "BasicPresetPanel";
			Size = new Size(240, 496);
			((System.ComponentModel.ISupportInitialize)previewImage).EndInit();
			((Control)radCollapsiblePanel1.PanelContainer).ResumeLayout(false);
			((Control)radCollapsiblePanel1.PanelContainer).PerformLayout();
			((System.ComponentModel.ISupportInitialize)radCollapsiblePanel1).EndInit();
			((Control)radCollapsiblePanel1).ResumeLayout(false);
			((Control)radCollapsiblePanel2.PanelContainer).ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)radCollapsiblePanel2).EndInit();
			((Control)radCollapsiblePanel2).ResumeLayout(false);
			ResumeLayout(false);
		}


		void text_keydown(object sender, KeyEventArgs e)
		{
			Janus.Windows.GridEX.EditControls.EditBox tb = sender as Janus.Windows.GridEX.EditControls.EditBox;
			if (tb == null)
				return;

			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
			{
				if (e.KeyCode == Keys.Return)
					basicPreset_Changed(sender, EventArgs.Empty);
				else if (e.KeyCode == Keys.Escape)
					pushToControls();

				// After Return saves or Escape restores the stored name, focus stays in the box
				// with all text selected for the next edit.
				tb.Focus();
				tb.TextBox.SelectAll();
			}
		}
		#endregion


		private void previewImage_Paint(object sender, PaintEventArgs e)
		{
			Color controlArea = Color.FromKnownColor(KnownColor.Control);
			Color previewColor = Color.FromArgb(112, 112, 112); ;
			Color targetColor = Color.FromArgb(10, 179, 255);
			Color cloneColor = Color.FromArgb(230, 139, 44);

			try
			{
				Graphics g = e.Graphics;

				g.Clear(BackColor);

				if (current == null)
					return;

				IList<DrawingPixelSpace> pixelSpaces = drawingData.PixelSpaces.Values;

				if (pixelSpaces == null || pixelSpaces.Count == 0)
					return;

				// empty layer that gets filled for each visible layer in the preset; the same one is re-used for each.
				LayerBase emptyLayer;

				int layoutHeight = 0;
				int layoutWidth = 0;

				// work out the total size
				foreach (var ps in pixelSpaces)
				{
					// Height is the tallest pixel space and width the furthest right edge, so
					// spaces are treated as laid out side by side from the top.
					if (ps.Rect.Height > layoutHeight) layoutHeight = ps.Rect.Height;
					if (ps.Rect.Right > layoutWidth) layoutWidth = ps.Rect.Right;
				}

				if (layoutWidth == 0 || layoutHeight == 0)
					return;


				// Maps layout space onto the picture box; for example a 3840x1080 layout is scaled
				// into the 240x176 preview.
				wf.SetBoundingRectangle(
					0, 0, layoutWidth, layoutHeight,
					0, 0, previewImage.Width, previewImage.Height);
				

				for (int i = 0; i < pixelSpaces.Count; i++)
				{
					FenvoRix.PixelSpace ps = pixelSpaces[i];
					wf.AddRect(g, ps.Rect, previewColor, 1, previewImage.Size.ToCDSSizeI());
				}


				// One layer object is reused for every element; each pass overwrites its pixel
				// space, key frame and aspect ratio before reading its rectangle.
				emptyLayer = new LayerBase(1);


				foreach (BasicPresetElement bpe in current.Elements)
				{
					PixelSpace ps = null;

					foreach (PixelSpace ds in pixelSpaces)
						if (ds.ID == bpe.PixelSpaceID)
						{
							ps = ds;
							break;
						}

					// Elements whose pixel space is not in the drawing data, or that are hidden,
					// are not drawn.
					if (ps == null || !bpe.IsVisible)
						continue;

					emptyLayer.ApplyPixelSpace(ps);
					emptyLayer.KeyFrame.CopyFrom(bpe.KeyFrame);
					emptyLayer.AspectRatio = getAspectRatio(bpe.LayerID);

					System.Drawing.Rectangle targetRect = emptyLayer.GetAbsoluteRectangle();

					wf.AddRect(g, targetRect, targetColor, 1, previewImage.Size.ToCDSSizeI());

					CloneMode cm = bpe.KeyFrame.CloneMode;

					if (cm != CloneMode.None)
					{
						emptyLayer.GetCloneRectangles(targetRect).ForEach(r =>
								wf.AddRect(g, r, cloneColor, 1, previewImage.Size.ToCDSSizeI()));
					}
				}
			}
			catch (Exception ex)
			{
				// Paint errors are only logged so a bad preset cannot break repainting of the
				// panel.
				TraceQueue.Warn(this, "Exception loading preview: " + ex.Message);
			}
		}

		/// <summary>
		/// Returns the layer's aspect ratio plus its key frame offset, or 1.33 when no key frame
		/// matches the layer.
		/// </summary>
		private float getAspectRatio(int LayerID)
		{
			if (drawingData != null && drawingData.DrawingKeyFrames != null)
			{
				foreach (DrawingKeyFrame dkf in drawingData.DrawingKeyFrames.Values)
				{
					if (dkf.LayerID == LayerID)
						return dkf.AspectRatio + dkf.KeyFrame.AspectRatioOffset;
				}
			}

			// default.
			return 1.33f;
		}
	}
}
