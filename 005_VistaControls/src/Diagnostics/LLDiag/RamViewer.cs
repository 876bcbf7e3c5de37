/*
 * A form for editing a byte buffer shown as a two-column list of index and hex value, and for
 * sending it to or filling it from a controller over USB. The data size box sets how many rows the
 * list holds. Transmit and Receive read the command box and the four setup bytes as hex and pass
 * them, with the buffer, to the usb object. They use the usb field set by Startup, so Startup must
 * come first. All text is parsed through getDecimal, which reads base 16 and turns bad input into
 * 0 after a warning.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace Vista.Controls.Diagnostics.LLDiag
{
	/// <summary>
	/// Editor for raw USB packets sent to and received from the controller.
	/// </summary>
	public class RamViewer : System.Windows.Forms.Form
	{
		private Vista.Controller.ControllerUSB usb;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListView lvMemory;
		private Janus.Windows.EditControls.UIButton btnRx;
		private Janus.Windows.EditControls.UIButton btnTx;
		private Janus.Windows.EditControls.UIButton btnReset;
		private Janus.Windows.GridEX.EditControls.EditBox txtCommand;
		private System.Windows.Forms.Label label1;
		private Janus.Windows.GridEX.EditControls.EditBox txtDataSize;
		private Janus.Windows.GridEX.EditControls.EditBox txtSetup1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private Janus.Windows.GridEX.EditControls.EditBox txtSetup2;
		private System.Windows.Forms.Label label5;
		private Janus.Windows.GridEX.EditControls.EditBox txtSetup4;
		private System.Windows.Forms.Label label6;
		private Janus.Windows.GridEX.EditControls.EditBox txtSetup3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.ComponentModel.Container components = null;

		public RamViewer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Sizes the list from the designer's default data size, so the form opens with that
			// many zero-valued rows.
			txtDataSize_Changed(this, EventArgs.Empty);
		}

		public void Startup(Vista.Controller.ControllerUSB usb)
		{
			this.usb = usb;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvMemory = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.btnRx = new Janus.Windows.EditControls.UIButton();
			this.label2 = new System.Windows.Forms.Label();
			this.btnTx = new Janus.Windows.EditControls.UIButton();
			this.btnReset = new Janus.Windows.EditControls.UIButton();
			this.txtCommand = new Janus.Windows.GridEX.EditControls.EditBox();
			this.txtDataSize = new Janus.Windows.GridEX.EditControls.EditBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtSetup1 = new Janus.Windows.GridEX.EditControls.EditBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.txtSetup2 = new Janus.Windows.GridEX.EditControls.EditBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtSetup4 = new Janus.Windows.GridEX.EditControls.EditBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtSetup3 = new Janus.Windows.GridEX.EditControls.EditBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvMemory
			// 
			this.lvMemory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lvMemory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnHeader3,
																					   this.columnHeader4});
			this.lvMemory.FullRowSelect = true;
			this.lvMemory.GridLines = true;
			this.lvMemory.Location = new System.Drawing.Point(8, 88);
			this.lvMemory.Name = "lvMemory";
			this.lvMemory.Size = new System.Drawing.Size(456, 432);
			this.lvMemory.TabIndex = 7;
			this.lvMemory.View = System.Windows.Forms.View.Details;
			this.lvMemory.DoubleClick += new System.EventHandler(this.lvMemory_DoubleClick);
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Index";
			this.columnHeader3.Width = 77;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Value";
			this.columnHeader4.Width = 117;
			// 
			// btnRx
			// 
			this.btnRx.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnRx.Location = new System.Drawing.Point(376, 8);
			this.btnRx.Name = "btnRx";
			this.btnRx.Size = new System.Drawing.Size(88, 23);
			this.btnRx.TabIndex = 7;
			this.btnRx.Text = "Receive";
			this.btnRx.Click += new System.EventHandler(this.btnRx_Click);
			// 
			// label2
			// 
			this.label2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.label2.Location = new System.Drawing.Point(248, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "Command:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnTx
			// 
			this.btnTx.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnTx.Location = new System.Drawing.Point(376, 32);
			this.btnTx.Name = "btnTx";
			this.btnTx.Size = new System.Drawing.Size(88, 23);
			this.btnTx.TabIndex = 5;
			this.btnTx.Text = "Transmit";
			this.btnTx.Click += new System.EventHandler(this.btnTx_Click);
			// 
			// btnReset
			// 
			this.btnReset.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnReset.Location = new System.Drawing.Point(376, 56);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(88, 23);
			this.btnReset.TabIndex = 6;
			this.btnReset.Text = "Clear List";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// txtCommand
			// 
			this.txtCommand.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.txtCommand.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.txtCommand.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.txtCommand.Location = new System.Drawing.Point(312, 8);
			this.txtCommand.Name = "txtCommand";
			this.txtCommand.Size = new System.Drawing.Size(56, 20);
			this.txtCommand.TabIndex = 2;
			this.txtCommand.Text = "0xb0";
			this.txtCommand.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			// 
			// txtDataSize
			// 
			this.txtDataSize.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.txtDataSize.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.txtDataSize.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.txtDataSize.Location = new System.Drawing.Point(312, 32);
			this.txtDataSize.Name = "txtDataSize";
			this.txtDataSize.Size = new System.Drawing.Size(56, 20);
			this.txtDataSize.TabIndex = 4;
			this.txtDataSize.Text = "0x22";
			this.txtDataSize.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			this.txtDataSize.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDataSize_KeyDown);
			this.txtDataSize.Leave += new System.EventHandler(this.txtDataSize_Changed);
			// 
			// label1
			// 
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.label1.Location = new System.Drawing.Point(248, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Data Size:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtSetup1
			// 
			this.txtSetup1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.txtSetup1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.txtSetup1.Location = new System.Drawing.Point(56, 24);
			this.txtSetup1.Name = "txtSetup1";
			this.txtSetup1.Size = new System.Drawing.Size(56, 20);
			this.txtSetup1.TabIndex = 1;
			this.txtSetup1.Text = "0x00";
			this.txtSetup1.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			this.txtSetup1.Click += new System.EventHandler(this.txtSetup1_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 23);
			this.label4.TabIndex = 0;
			this.label4.Text = "Byte 2:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label4.Click += new System.EventHandler(this.label4_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 23);
			this.label3.TabIndex = 0;
			this.label3.Text = "Byte 3:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label3.Click += new System.EventHandler(this.label3_Click);
			// 
			// txtSetup2
			// 
			this.txtSetup2.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.txtSetup2.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.txtSetup2.Location = new System.Drawing.Point(56, 48);
			this.txtSetup2.Name = "txtSetup2";
			this.txtSetup2.Size = new System.Drawing.Size(56, 20);
			this.txtSetup2.TabIndex = 2;
			this.txtSetup2.Text = "0x00";
			this.txtSetup2.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			this.txtSetup2.Click += new System.EventHandler(this.txtSetup2_Click);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(128, 48);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 23);
			this.label5.TabIndex = 0;
			this.label5.Text = "Byte 5:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label5.Click += new System.EventHandler(this.label5_Click);
			// 
			// txtSetup4
			// 
			this.txtSetup4.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.txtSetup4.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.txtSetup4.Location = new System.Drawing.Point(176, 48);
			this.txtSetup4.Name = "txtSetup4";
			this.txtSetup4.Size = new System.Drawing.Size(56, 20);
			this.txtSetup4.TabIndex = 4;
			this.txtSetup4.Text = "0x00";
			this.txtSetup4.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			this.txtSetup4.Click += new System.EventHandler(this.txtSetup4_Click);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(128, 24);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 23);
			this.label6.TabIndex = 0;
			this.label6.Text = "Byte 4:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label6.Click += new System.EventHandler(this.label6_Click);
			// 
			// txtSetup3
			// 
			this.txtSetup3.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.txtSetup3.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.txtSetup3.Location = new System.Drawing.Point(176, 24);
			this.txtSetup3.Name = "txtSetup3";
			this.txtSetup3.Size = new System.Drawing.Size(56, 20);
			this.txtSetup3.TabIndex = 3;
			this.txtSetup3.Text = "0x00";
			this.txtSetup3.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			this.txtSetup3.Click += new System.EventHandler(this.txtSetup3_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.groupBox1.Controls.Add(this.txtSetup4);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.txtSetup3);
			this.groupBox1.Controls.Add(this.txtSetup1);
			this.groupBox1.Controls.Add(this.txtSetup2);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(248, 80);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Setup Header";
			// 
			// RamViewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(472, 526);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.lvMemory);
			this.Controls.Add(this.txtCommand);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnTx);
			this.Controls.Add(this.btnRx);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtDataSize);
			this.Controls.Add(this.label1);
			this.MinimumSize = new System.Drawing.Size(480, 560);
			this.Name = "RamViewer";
			this.Text = "Packet Editor";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void lvMemory_DoubleClick(object sender, System.EventArgs e)
		{
			// Editing a row is ignored until Startup has supplied a usb object.
			if(usb == null || lvMemory.SelectedItems.Count == 0)
				return;
			ListViewItem li = lvMemory.SelectedItems[0];
			NumericEntry ne = new NumericEntry();
			ne.Hex = true;
			// The cell text is read as hex into the entry dialog. After OK the number is cast to
			// byte and written back in the same 0x form.
			ne.UserNumber = getDecimal(li.SubItems[1].Text);
			if(ne.ShowDialog(this) != DialogResult.OK)
				return;
			li.SubItems[1].Text = getHex((byte)ne.UserNumber);
		}

		private void btnRx_Click(object sender, System.EventArgs e)
		{
			// The current list contents go out as the buffer by ref. The list is then rebuilt from
			// whatever buffer comes back, even after a failed receive, so its row count can
			// change.
			byte[] buffer = getCurrentData();
			if(usb.RawReceive(currentCommand, ref buffer, getDecimal(txtSetup1), getDecimal(txtSetup2), getDecimal(txtSetup3), getDecimal(txtSetup4)) == false)
			{
				MessageBox.Show(this, "USB receive failed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			lvMemory.BeginUpdate();

			lvMemory.Items.Clear();
			for(int i=0; i < buffer.Length; i++)
			{
				string[] dat = {i.ToString(), getHex(buffer[i])};
				ListViewItem li = new ListViewItem(dat);
				lvMemory.Items.Add(li);
			}

			lvMemory.EndUpdate();
		}

		private void btnTx_Click(object sender, System.EventArgs e)
		{
			byte[] buffer = getCurrentData();
			if(usb.RawTransmit(currentCommand, buffer, getDecimal(txtSetup1), getDecimal(txtSetup2), getDecimal(txtSetup3), getDecimal(txtSetup4)) == false)
			{
				MessageBox.Show(this, "USB transmit failed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// One byte per row, in row order. An unparsable cell becomes 0 after a warning.
		/// </summary>
		private byte[] getCurrentData()
		{
			int size = lvMemory.Items.Count;
			byte[] buffer = new byte[size];
			for(int n=0; n < size; n++)
			{
				ListViewItem li = lvMemory.Items[n];
				buffer[n] = getDecimal(li.SubItems[1].Text);
			}
			return buffer;
		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			// Zeroes every value but keeps the row count and the index column.
			string value = getHex(0);
			lvMemory.BeginUpdate();

			for(int i=0; i < lvMemory.Items.Count; i++)
			{
				ListViewItem li = lvMemory.Items[i];
				li.SubItems[1].Text = value;
			}

			lvMemory.EndUpdate();
		}


		/// <summary>
		/// Two lowercase hex digits after a 0x prefix, e.g. 10 gives "0x0a".
		/// </summary>
		private string getHex(byte val)
		{
			return String.Format("0x{0:x2}", val);
		}
		private byte getDecimal(string val)
		{
			try
			{
				// Base-16 conversion accepts an optional 0x prefix, so "0x22" gives 34. Non-hex
				// text, or values above 0xff, fall to the catch.
				return Convert.ToByte(val, 16);
			}
			catch
			{
				MessageBox.Show(this, String.Format("Invalid value: {0}", val), "Error parsing data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return 0;
		}
		private byte getDecimal(Janus.Windows.GridEX.EditControls.EditBox control)
		{
			return getDecimal(control.Text);
		}

		private void txtDataSize_Changed(object sender, System.EventArgs e)
		{
			// The size is one hex byte, so the list holds 0 to 255 rows; the default 0x22 gives
			// 34. Rows are added or removed only at the end, so values at lower indexes survive a
			// resize.
			int newSize = getDecimal(txtDataSize.Text);
			if(lvMemory.Items.Count == newSize)
				return;
			lvMemory.BeginUpdate();

			while(lvMemory.Items.Count < newSize)
			{
				string[] data = {lvMemory.Items.Count.ToString(), getHex(0)};
				ListViewItem li = new ListViewItem(data);
				lvMemory.Items.Add(li);
			}
			while(newSize < lvMemory.Items.Count)
			{
				lvMemory.Items.RemoveAt(lvMemory.Items.Count-1);
			}

			lvMemory.EndUpdate();
		}

		private void txtDataSize_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter applies the size at once and selects the text. Otherwise the Leave handler
			// applies it when focus moves.
			if(e.KeyCode == Keys.Return)
			{
				txtDataSize_Changed(sender, EventArgs.Empty);
				txtDataSize.SelectAll();
			}
		}

		protected byte currentCommand
		{
			get
			{
				byte val = 0;
				try
				{
					val = getDecimal(txtCommand.Text);
				}
				catch
				{
				}
				// Writes the parsed value back in canonical form, so "B0" becomes "0xb0" and
				// invalid text shows as 0x00.
				txtCommand.Text = getHex(val);
				return val;
			}
		}

		/// <summary>
		/// These empty handlers are subscribed in InitializeComponent, so deleting one means
		/// deleting its subscription there too.
		/// </summary>
		private void txtSetup4_Click(object sender, System.EventArgs e)
		{
		
		}

		private void label6_Click(object sender, System.EventArgs e)
		{
		
		}

		private void txtSetup3_Click(object sender, System.EventArgs e)
		{
		
		}

		private void txtSetup1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void txtSetup2_Click(object sender, System.EventArgs e)
		{
		
		}

		private void label3_Click(object sender, System.EventArgs e)
		{
		
		}

		private void label4_Click(object sender, System.EventArgs e)
		{
		
		}

		private void label5_Click(object sender, System.EventArgs e)
		{
		
		}



	}
}
