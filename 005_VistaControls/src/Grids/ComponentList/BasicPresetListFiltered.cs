/*
 * Wraps a BasicPresetList in a user control and adds a side panel that sets the list's Duration
 * and RecallMask. Startup stores the client, starts the inner list, builds one checkbox per layer
 * from the current RecallMask, then pushes the up-down value into Duration. After that, each
 * checkbox change sets or clears one bit of RecallMask. All the other interface calls are passed
 * straight to the inner list, and its PropertyInfoClicked is raised again with this control as
 * sender.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vista.SystemManager.Net;
using Vista.SystemManager;


namespace Vista.Controls.Grids.ComponentList
{
	public class BasicPresetListFiltered : System.Windows.Forms.UserControl,
			IControlPropertyInfoProvider,
			IControlClientDataObjectChangedConsumer,
			IControlScriptConsumer,
			IControlDrawingDataUpdateConsumer,
			IControlPropertyInfoConsumer,
			IControlUserOptionsChangedConsumer,
			IControl
	{
		public BasicPresetListFiltered()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Rebuilds the layer checkboxes from the client's layer count. If there is no client, the
		/// list is only cleared.
		/// </summary>
		private void loadLayerCheckboxes()
		{
			checkedListBox.Items.Clear();

			if( smc == null )
				return;

			int numLayers = smc.GetLayerCount( smc.CurrentAccessType ) - 2;	// last 2 layers are the SDIChanX

			for( int i = 0; i < numLayers; i++ )
			{
				// Layer IDs run from numLayers+1 down to 2. For example, a count of 7 gives
				// numLayers 5, so the IDs are 6, 5, 4, 3, 2 and they are shown as 5 to 1. If the
				// count is below 3, the loop adds nothing.
				int layerID = numLayers - i + 1;
				// Bit n of RecallMask belongs to layer ID n, so each box starts in the state its
				// bit already has in the inner list.
				bool check = (basicPresetList.RecallMask & (1UL << layerID)) != 0;
				checkedListBox.Items.Add( new BasicPresetListItem( layerID ), check );
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.layersBox = new System.Windows.Forms.GroupBox();
			this.checkedListBox = new System.Windows.Forms.CheckedListBox();
			this.btnAll = new System.Windows.Forms.Button();
			this.btnNone = new System.Windows.Forms.Button();
			this.basicPresetList = new Vista.Controls.Grids.ComponentList.BasicPresetList();
			this.udDuration = new Vista.Controls.Generic.UpDownControl();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.layersBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Controls.Add(this.layersBox);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(218, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(78, 656);
			this.panel1.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox1.Controls.Add(this.udDuration);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBox1.Location = new System.Drawing.Point(4, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(70, 48);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Duration";
			// 
			// layersBox
			// 
			this.layersBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.layersBox.BackColor = System.Drawing.SystemColors.Control;
			this.layersBox.Controls.Add(this.checkedListBox);
			this.layersBox.Controls.Add(this.btnAll);
			this.layersBox.Controls.Add(this.btnNone);
			this.layersBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.layersBox.ForeColor = System.Drawing.SystemColors.ControlText;
			this.layersBox.Location = new System.Drawing.Point(4, 48);
			this.layersBox.Name = "layersBox";
			this.layersBox.Size = new System.Drawing.Size(70, 600);
			this.layersBox.TabIndex = 0;
			this.layersBox.TabStop = false;
			this.layersBox.Text = "Layers";
			// 
			// checkedListBox
			// 
			this.checkedListBox.CheckOnClick = true;
			this.checkedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkedListBox.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkedListBox.FormatString = "N0";
			this.checkedListBox.FormattingEnabled = true;
			this.checkedListBox.Items.AddRange(new object[] {
            "32",
            "31",
            "30",
            "29",
            "28"});
			this.checkedListBox.Location = new System.Drawing.Point(3, 16);
			this.checkedListBox.Name = "checkedListBox";
			this.checkedListBox.Size = new System.Drawing.Size(64, 526);
			this.checkedListBox.TabIndex = 1;
			this.checkedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox_ItemCheck);
			// 
			// btnAll
			// 
			this.btnAll.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnAll.Location = new System.Drawing.Point(3, 551);
			this.btnAll.Name = "btnAll";
			this.btnAll.Size = new System.Drawing.Size(64, 23);
			this.btnAll.TabIndex = 2;
			this.btnAll.Text = "All";
			this.btnAll.UseVisualStyleBackColor = true;
			this.btnAll.Click += new System.EventHandler(this.btnAllNone_Click);
			// 
			// btnNone
			// 
			this.btnNone.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.btnNone.Location = new System.Drawing.Point(3, 574);
			this.btnNone.Name = "btnNone";
			this.btnNone.Size = new System.Drawing.Size(64, 23);
			this.btnNone.TabIndex = 3;
			this.btnNone.Text = "None";
			this.btnNone.UseVisualStyleBackColor = true;
			this.btnNone.Click += new System.EventHandler(this.btnAllNone_Click);
			// 
			// basicPresetList
			// 
			this.basicPresetList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.basicPresetList.Duration = 60;
			this.basicPresetList.Location = new System.Drawing.Point(0, 0);
			this.basicPresetList.Name = "basicPresetList";
			this.basicPresetList.Size = new System.Drawing.Size(218, 656);
			this.basicPresetList.TabIndex = 1;
			this.basicPresetList.PropertyInfoClicked += new Vista.Controls.PropertyInfoHandler(this.basicPresetList_PropertyInfoClicked);
			// 
			// udDuration
			// 
			this.udDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.udDuration.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udDuration.Location = new System.Drawing.Point(7, 20);
			this.udDuration.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.udDuration.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.udDuration.Name = "udDuration";
			this.udDuration.Size = new System.Drawing.Size(60, 20);
			this.udDuration.TabIndex = 0;
			this.udDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.udDuration.TextBoxBackColor = System.Drawing.SystemColors.Window;
			this.udDuration.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.udDuration.ValueChanged += new System.EventHandler(this.udDuration_ValueChanged);
			// 
			// BasicPresetListFiltered
			// 
			this.Controls.Add(this.basicPresetList);
			this.Controls.Add(this.panel1);
			this.Name = "BasicPresetListFiltered";
			this.Size = new System.Drawing.Size(296, 656);
			this.panel1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.layersBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		SystemMgrClient smc = null;
		private System.Windows.Forms.Panel panel1;
		private BasicPresetList basicPresetList;
		private System.Windows.Forms.GroupBox layersBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckedListBox checkedListBox;
		private System.Windows.Forms.Button btnAll;
		private System.Windows.Forms.Button btnNone;
		private Vista.Controls.Generic.UpDownControl udDuration;
		private System.ComponentModel.Container components = null;

		#region IControlPropertyInfoProvider Members

		public void Startup(SystemMgrClient smc)
		{
			this.smc = smc;

			this.basicPresetList.Startup(smc);
			loadLayerCheckboxes();
			// Called by hand because the designer sets the inner list's Duration to 60 while the
			// up-down starts at 2. Without this call the two would disagree until the user first
			// changes the value.
			udDuration_ValueChanged( udDuration, System.EventArgs.Empty );
		}

		public void Shutdown()
		{
			this.basicPresetList.Shutdown();
		}

		protected void FirePropertyInfoClicked(InfoBase info)
		{
			if (this.PropertyInfoClicked != null)
			{
				this.PropertyInfoClicked(this, info);
			}
		}

		public event PropertyInfoHandler PropertyInfoClicked;

		#endregion

		#region IControlClientDataObjectChangedConsumer Members

		/// <summary>
		/// This method and the other interface methods below pass the call to the inner list
		/// unchanged.
		/// </summary>
		public void OnDataObjectChanged( Vista.SystemManager.DataObjectChangedEventArgs e )
		{
			basicPresetList.OnDataObjectChanged( e );
		}

		#endregion

		#region IControlScriptConsumer Members

		public void ScriptFileChangedHandler( ScriptFile scriptFile )
		{
			basicPresetList.ScriptFileChangedHandler( scriptFile );
		}

		public void ScriptRun(int scriptID, int cue, bool complete)
		{
			basicPresetList.ScriptRun(scriptID, cue, complete);
		}

		#endregion

		#region IControlDrawingDataUpdateConsumer Members

		public void OnDrawingDataUpdate( DrawingData data )
		{
			basicPresetList.OnDrawingDataUpdate(data);
		}

		#endregion

		#region IControlPropertyInfoConsumer Members

		public void UserPropertyInfoClicked(InfoBase info)
		{
			((IControlPropertyInfoConsumer)basicPresetList).UserPropertyInfoClicked(info);
		}

		#endregion
		



		#region IControlUserOptionsChangedConsumer Members

		public void OnUserOptionsChanged()
		{
			basicPresetList.OnUserOptionsChanged();
		}

		#endregion

		/// <summary>
		/// Shared by the All and None buttons, and the sender decides the state. SetItemChecked
		/// raises ItemCheck for each box, so checkedListBox_ItemCheck updates the mask one bit at a
		/// time.
		/// </summary>
		private void btnAllNone_Click(object sender, System.EventArgs e)
		{
			bool check = sender == btnAll;
			int count = checkedListBox.Items.Count;
			for( int i = 0; i < count; i++ )
			{
				checkedListBox.SetItemChecked( i, check );
			}
		}

		/// <summary>
		/// The designer limits the up-down to 2..9999, so the cast to int cannot overflow.
		/// </summary>
		private void udDuration_ValueChanged(object sender, System.EventArgs e)
		{
			basicPresetList.Duration = (int)udDuration.Value;
		}

		/// <summary>
		/// Raises the event again with this control as sender, so listeners see the wrapper rather
		/// than the inner list.
		/// </summary>
		private void basicPresetList_PropertyInfoClicked( object sender, InfoBase info )
		{
			if (this.PropertyInfoClicked != null)
			{
				this.PropertyInfoClicked(this, info);
			}
		}

		/// <summary>
		/// ItemCheck fires before the box changes state, so the new state comes from e.NewValue and
		/// not from the box itself.
		/// </summary>
		private void checkedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{			
			BasicPresetListItem item = (BasicPresetListItem)checkedListBox.Items[e.Index];
			bool check = e.NewValue == CheckState.Checked;
			ulong mask = 1UL << item.LayerID;
			if( check )
				basicPresetList.RecallMask |= mask;
			else
				basicPresetList.RecallMask &= ~mask;
		}

		/// <summary>
		/// A list entry that holds a layer ID. The text shown is the ID minus one, so ID 2 appears
		/// as "1".
		/// </summary>
		public class BasicPresetListItem
		{			
			public int LayerID = -1;

			public BasicPresetListItem( int layerID ) { LayerID = layerID; }

			public override string ToString()
			{
				return (LayerID - 1).ToString();
			}
		}
	}
}
