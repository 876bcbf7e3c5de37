/*
 * Wraps an XPButton docked to fill a user control, so the wrapper looks and acts as one button.
 * Most styling properties pass straight through to the inner button, while BackColor and ForeColor
 * are stored on both. Focus, clicks and mouse events from the inner button are re-raised as the
 * wrapper's own. The inner button is created only after InitializeComponent runs, so any member
 * that call touches must cope with it being null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.Generic
{
	[DefaultEvent("Click")]
	public class BasicButton : UserControl
	{
		#region Member Variables

		protected XPButton button1;

		#endregion Member Variables

		#region Events

		/// <summary>
		/// Raised only when the inner button's Clicked fires, with this wrapper as the sender.
		/// </summary>
		public event EventHandler Click;

		#endregion Events

		#region Construction

		/// <summary>
		/// Sets the caption and size in one call, after construction.
		/// </summary>
		public void Startup(string text, int height, int width)
		{
			this.button1.Text = text;
			this.Height = height;
			this.Width = width;
		}

		public override Color BackColor
		{
			get => base.BackColor;
			set 
			{ 
				// InitializeComponent sets BackColor before button1 exists, and this check keeps
				// that call from throwing.
				if (button1 != null)
					button1.BackColor = value; 
				base.BackColor = value; 
			}
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		public BasicButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Created after InitializeComponent, so the grey BackColor set there reaches only the
			// wrapper and not this button.
			button1 = new XPButton();
			button1.Dock = DockStyle.Fill;
			Controls.Add(button1);
			// Focus given to the wrapper is passed to the inner button, which is why Focused below
			// reads the button's state.
			GotFocus += new EventHandler(BasicButton_GotFocus);
			button1.Clicked += new EventHandler(button1_Click);
			button1.MouseDown += new MouseEventHandler(button1_MouseDown);
			button1.MouseUp += new MouseEventHandler(button1_MouseUp);
			button1.MouseWheel += new MouseEventHandler(button1_MouseWheel);
			button1.MouseMove += new MouseEventHandler(button1_MouseMove);
			button1.MouseHover += new EventHandler(button1_MouseHover);
		}

		#endregion Construction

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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BasicButton
			// 
			this.BackColor = Color.FromArgb(112, 112, 112);
			this.Font = new Font("Roboto Condensed", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.Name = "BasicButton";
			this.Size = new Size(96, 24);
			this.ResumeLayout(false);
		}

		#endregion Component Designer generated code

		#region Mapped Properties

		public ButtonType ButtonType
		{
			get => button1.ButtonType;
			set => button1.ButtonType = value;
		}

		public override bool Focused => button1.Focused;

		public Color TransparencyColor
		{
			get => button1.TransparencyColor;
			set => button1.TransparencyColor = value;
		}

		public ButtonTextMode TextMode
		{
			get => button1.TextMode;
			set => button1.TextMode = value;
		}

		public String SubText
		{
			get => button1.SubText;
			set 
			{ 
				button1.SubText = value; 
				
				// Setting SubText also replaces any TextMode chosen earlier: "Save" gives TwoLine,
				// while null or "" gives SingleLine, so set TextMode after SubText.
				if (value == string.Empty 
					|| value == null)
					button1.TextMode = ButtonTextMode.SingleLine;
				else
					button1.TextMode = ButtonTextMode.TwoLine;
			}
		}

		public Image Image
		{
			get => button1.Image;
			set => button1.Image = value;
		}

		public Size ImageSize
		{
			get => button1.ImageSize;
			set => button1.ImageSize = value;
		}

		public override Color ForeColor
		{
			get => base.ForeColor;
			set
			{
				button1.ForeColor = value;
				base.ForeColor = value;
			}
		}

		public Boolean PushButton
		{
			get => button1.PushButton;
			set => button1.PushButton = value;
		}

		public Boolean Pushed
		{
			get => button1.Pushed;
			set => button1.Pushed = value;
		}

		public string MainText
		{
			get => button1.Text;
			set 
			{
				button1.Text = value;
				// Forces an immediate repaint so the new caption appears at once.
				button1.Refresh();  
			}
		}

		public RotateFlipType TextRotation
		{
			get => button1.Rotation;
			set => button1.Rotation = value;
		}

		#endregion Mapped Properties

		#region Mapped Event Handlers

		private void BasicButton_GotFocus(object sender, EventArgs e) { button1.Focus(); }
		private void button1_Click(object sender, EventArgs e)
		{ if (Click != null) Click(this, new EventArgs()); }
		/// <summary>
		/// Re-raised through the wrapper's On methods so its own mouse subscribers are notified;
		/// the coordinates need no shifting because the button fills the wrapper from its origin.
		/// </summary>
		private void button1_MouseDown(object sender, MouseEventArgs e)
		{ OnMouseDown(e); }
		private void button1_MouseUp(object sender, MouseEventArgs e)
		{ OnMouseUp(e); }
		private void button1_MouseWheel(object sender,MouseEventArgs e)
		{ OnMouseWheel(e); }
		private void button1_MouseMove(object sender, MouseEventArgs e)
		{ OnMouseMove(e); }
		private void button1_MouseHover(object sender, EventArgs e)
		{ OnMouseHover(e); }

		#endregion Mapped Event Handlers
	}
}
