/*
 * Shows system configuration data in a hierarchical grid. The designer binds the grid to the empty
 * dataset in data, using its FrameConfigs table. Startup later fills a second dataset from the
 * system manager and makes that the grid's source.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Vista.Licensing;
using Vista.SystemManager;
using Vista.SystemManager.Config;

namespace Calrevel.Spyder.Server.Controls
{
	/// <summary>
	/// Summary description for DataExplorer.
	/// </summary>
	public class DataExplorer : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Filled and bound by Startup; until then the grid stays bound to the designer-created
        /// dataset in data.
        /// </summary>
        SystemConfigData ds = new SystemConfigData();
		private System.ComponentModel.IContainer components;
        private Janus.Windows.GridEX.GridEX grid;
        private SystemConfigData data;

		public DataExplorer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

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
        /// Returns without touching the grid when either the manager or its data object data is
        /// null, so the designer binding remains.
        /// </summary>
        public void Startup(SystemMgr sys)
        {
            if (sys == null)
                return;

            ZallaVexConfigData dataObjectData = sys.GetDataObjectData();
            if (dataObjectData == null)
                return;

            ds.FillDataSet(dataObjectData);
            grid.DataSource = ds;
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Janus.Windows.GridEX.GridEXLayout grid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataExplorer));
            this.grid = new Janus.Windows.GridEX.GridEX();
            this.data = new SystemConfigData();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.data)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.ColumnAutoResize = true;
            this.grid.DataMember = "FrameConfigs";
            this.grid.DataSource = this.data;
            grid_DesignTimeLayout.LayoutString = resources.GetString("grid_DesignTimeLayout.LayoutString");
            this.grid.DesignTimeLayout = grid_DesignTimeLayout;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Hierarchical = true;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(1200, 595);
            this.grid.TabIndex = 0;
            // 
            // data
            // 
            this.data.DataSetName = "SystemConfigData";
            this.data.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // DataExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Name = "DataExplorer";
            this.Size = new System.Drawing.Size(1200, 595);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.data)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
