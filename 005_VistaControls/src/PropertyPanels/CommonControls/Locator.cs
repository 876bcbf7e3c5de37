/*
 * Draws a wireframe view of whichever object is assigned, using the supplied drawing data. Setting
 * LocatedObject repaints at once, while setting DrawingData repaints only when it was null before
 * and an object is already set. OnPaint draws nothing until both are present, then chooses the
 * wireframe call by the object's runtime type, passing its ID and the client bounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Vista.Drawing;
using FenvoRix;
using Vista.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels.CommonControls
{
	public class Locator : System.Windows.Forms.UserControl
	{
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
			 System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public Object LocatedObject
		{
			get { return this.locatedObject; }
			set
			{
				this.locatedObject = value;
				// Refresh repaints synchronously, so assigning null clears the drawing
				// immediately.
				this.Refresh();
			}
		}
		private Object locatedObject;

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
			  System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public DrawingData DrawingData
		{
			get { return this.drawingData; }
			set
			{
				Boolean flag = false;
				// The check runs before assignment, so only the first data for an already-set
				// object triggers a repaint and replacing existing data does not.
				if (this.drawingData == null && this.locatedObject != null) flag = true;
				this.drawingData = value;
				if (flag) this.Refresh();
			}
		}
		private DrawingData drawingData;
		/// <summary>
		/// One WireFramer per control, reused on every paint.
		/// </summary>
		private WireFramer wireFramer = new WireFramer();

		private System.ComponentModel.Container components = null;

		public Locator()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// If either reference is null, only the white background is painted.
			if (this.locatedObject != null && this.drawingData != null)
			{
				if (this.locatedObject is KeyFrame)
				{
				}
				else if (this.locatedObject is OutputConfig)
				{
					Rectangle rect = this.ClientRectangle;
					// The client rectangle is passed as the drawing area together with the
					// output's ID.
					wireFramer.DrawOutput(e.Graphics, Color.Black, Color.GreenYellow, this.drawingData, ((OutputConfig)this.locatedObject).ID, rect.X, rect.Y, rect.Width, rect.Height);
				}
				else if (this.locatedObject is PixelSpace)
				{
					Rectangle rect = this.ClientRectangle;
					wireFramer.DrawPixelSpaces(e.Graphics, Color.Black, Color.GreenYellow, this.drawingData, ((PixelSpace)this.locatedObject).ID, rect.X, rect.Y, rect.Width, rect.Height);
				}
			}
		}

		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.Color.White;
			this.Name = "Locator";
		}
	}
}
