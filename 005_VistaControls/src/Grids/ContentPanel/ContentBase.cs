using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vista.Controls.Grids.ContentPanel
{
	/// <summary>
	/// Base user control for content panel views; derived views add their own controls on top of
	/// this empty surface.
	/// </summary>
	public class ContentBase : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ContentBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from the finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "ContentBase";
			this.Size = new System.Drawing.Size(232, 712);

		}
		#endregion
	}
}
