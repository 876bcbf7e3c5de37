using System;
using System.Drawing;
using System.Windows.Forms;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.Generic
{
	public class ColorPicker : UserControl
	{
		private ZenrolioRadButton btnColor;
		private ZenrolioRadPanel pnlBorder;
		private ZenrolioRadPanel pnlColor;

		#region Properties

		/// <summary>
		/// The ARGB value of the currently-selected color. Returns Color.Empty when
		/// None is selected.
		/// </summary>
		public Color SelectedColor
		{
			get => color;
			set 
			{
				color = value;
				updateButton();
				// ColorChanged fires on every assignment, even when the value is unchanged, and
				// only after the swatch and label are updated.
				onColorChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs when the SelectedColor property changes.
		/// </summary>
		public event EventHandler ColorChanged;
		#endregion

		#region Member variables

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		protected Color color = Color.Empty;

		/// <summary>
		/// Fires the ColorChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected void onColorChanged (EventArgs e)
		{
			if (ColorChanged != null)
				this.ColorChanged(this, e);
		}

		/// <summary>
		/// Updates the control display to match the currently-selected color.
		/// </summary>
		protected void updateButton()
		{
			this.pnlColor.BackColor = SelectedColor;
			// The leading spaces keep the name clear of the swatch placed over the button's left
			// edge. Only named colors show a name.
			this.btnColor.Text = "          " + (SelectedColor.IsNamedColor ? SelectedColor.Name : "(Custom)");                               
		}

		#endregion

		#region Construction and finalization
		public ColorPicker()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		                

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnColor = new ZenrolioRadButton();
            this.pnlBorder = new ZenrolioRadPanel();
            this.pnlColor = new ZenrolioRadPanel();
            this.pnlBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnColor
            // 
            this.btnColor.Dock = DockStyle.Fill;
            this.btnColor.Location = new Point(0, 0);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new Size(150, 24);
            this.btnColor.TabIndex = 0;
            this.btnColor.Text = "          (None)";
            this.btnColor.Click += new EventHandler(this.btnColor_Click);
            // 
            // pnlBorder
            // 
            this.pnlBorder.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left);
            this.pnlBorder.BackColor = Color.Black;
            this.pnlBorder.Controls.Add(this.pnlColor);
            this.pnlBorder.Location = new Point(8, 4);
            this.pnlBorder.Name = "pnlBorder";
            this.pnlBorder.Size = new Size(17, 17);
            this.pnlBorder.TabIndex = 1;
            this.pnlBorder.Click += new EventHandler(this.btnColor_Click);
            // 
            // pnlColor
            // 
            this.pnlColor.BackColor = Color.FromArgb(((Int32)(((Byte)(192)))), ((Int32)(((Byte)(192)))), ((Int32)(((Byte)(255)))));
            this.pnlColor.Location = new Point(1, 1);
            this.pnlColor.Name = "pnlColor";
            this.pnlColor.Size = new Size(15, 15);
            this.pnlColor.TabIndex = 2;
            this.pnlColor.Click += new EventHandler(this.btnColor_Click);
            // 
            // ColorPicker
            // 
            this.Controls.Add(this.pnlBorder);
            this.Controls.Add(this.btnColor);
            this.Name = "ColorPicker";
            this.Size = new Size(150, 24);
            this.pnlBorder.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Mapped Event Handlers
		/// <summary>
		/// The swatch and its border share this handler, so clicking anywhere on the control opens
		/// the dialog.
		/// </summary>
		private void btnColor_Click(object sender, EventArgs e)
		{
			ColorDialog c = new ColorDialog();

			c.Color = this.SelectedColor; 
			c.FullOpen = true;
			c.SolidColorOnly = true;

			DialogResult d = c.ShowDialog(this.ParentForm);

			// Cancelling leaves the color unchanged and raises no event.
			if (d == DialogResult.OK)
				this.SelectedColor = c.Color;
		}
		#endregion
	}
}
