/*
 * A Windows Forms test form that hosts a GridBase of 12 columns by 15 rows in a docked panel and
 * drives its sizing and indicator features from a Janus command bar. The constructor builds the
 * designer controls first, then creates, configures and fills the grid and adds it to panel1.
 * Toolbar clicks reach cmd_CommandClick, which switches on the command key. The indicator buttons
 * share lastIndicatorRow, so Next and Previous step from wherever the last click left it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Vista.Controls.Grids2
{
	/// <summary>
	/// Summary description for GridBaseTester.
	/// </summary> 
	public class GridBaseTester : System.Windows.Forms.Form
	{
		private Janus.Windows.UI.CommandBars.UICommandManager cmd;
		private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
		private Janus.Windows.UI.CommandBars.UICommand cmdAutoSizeCol;
		private Janus.Windows.UI.CommandBars.UICommand cmdAutoSizeRow;
		private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
		private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
		private Janus.Windows.UI.CommandBars.UICommand cmdDockStyle;
		private Janus.Windows.UI.CommandBars.UICommand cmdDockStyleFill1;
		private Janus.Windows.UI.CommandBars.UICommand cmdDockStyleNone1;
		private Janus.Windows.UI.CommandBars.UICommand cmdDockStyleFill;
		private Janus.Windows.UI.CommandBars.UICommand cmdDockStyleNone;
		private Janus.Windows.UI.CommandBars.UICommand cmdResize;
		private Janus.Windows.UI.CommandBars.UICommand cmdAutoSizeCol1;
		private Janus.Windows.UI.CommandBars.UICommand cmdAutoSizeRow1;
		private Janus.Windows.UI.CommandBars.UICommand cmdDockStyle1;
		private Janus.Windows.UI.CommandBars.UICommand cmdResize1;
		private System.Windows.Forms.Panel panel1;
		private Janus.Windows.UI.CommandBars.UICommand cmdShowIndicator1;
		private Janus.Windows.UI.CommandBars.UICommand cmdIndicatorNext1;
		private Janus.Windows.UI.CommandBars.UICommand cmdIndicatorPrev1;
		private Janus.Windows.UI.CommandBars.UICommand cmdShowIndicator;
		private Janus.Windows.UI.CommandBars.UICommand cmdIndicatorNext;
		private Janus.Windows.UI.CommandBars.UICommand cmdIndicatorPrev;
		private GridBase grid = null;

		/// <summary>
		/// The pre-increment and pre-decrement in the handler change this before the call, so the
		/// first Next passes 1 and a Previous from 0 passes -1.
		/// </summary>
		private int lastIndicatorRow=0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public GridBaseTester()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			grid = new GridBase();
			grid.DataCols=12;
			grid.DataRows=15;
			grid.Initialize();
			grid.ShowEmptyCells = true;
			grid.IndicatorVisible = true;
			grid.FillCells();
			// Fill makes the grid cover panel1, which itself fills the space left between the
			// rebars.
			grid.Dock = DockStyle.Fill;
			panel1.Controls.Add(grid);
		}

		#region Windows Form Designer generated code
		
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
		
		#endregion

		private void cmd_CommandClick(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
		{
			switch(e.Command.Key)
			{
				case "cmdAutoSizeCol":
					// Any state other than True, including Default, becomes True. The grid flag
					// then mirrors the new check state.
					cmdAutoSizeCol.Checked = cmdAutoSizeCol.Checked!=InheritableBoolean.True ? InheritableBoolean.True : InheritableBoolean.False;
					grid.AutoSizeColumns = cmdAutoSizeCol.Checked==InheritableBoolean.True ? true : false;
					break;
				case "cmdAutoSizeRow":
					// The same toggle written the other way round: True becomes False, and
					// anything else becomes True.
					cmdAutoSizeRow.Checked = cmdAutoSizeRow.Checked==InheritableBoolean.True ? InheritableBoolean.False : InheritableBoolean.True;
					grid.AutoSizeRows = cmdAutoSizeRow.Checked==InheritableBoolean.True ? true : false;
					break;
				case "cmdResize":
					grid.DoResize();
					break;
				case "cmdShowIndicator":
					// Only repaints the grid. IndicatorVisible and the command's check state are
					// not changed here.
					grid.Invalidate();
					break;
				case "cmdIndicatorNext":
					grid.SetIndicatorToRowBottom(++lastIndicatorRow);
					break;
				case "cmdIndicatorPrev":
					grid.SetIndicatorToRowBottom(--lastIndicatorRow);
					break;
			}
		}

		/// <summary>
		/// Registers the commands with cmd and puts the "1" copies, which share the same keys, on
		/// uiCommandBar1. It also docks the rebars and hooks CommandClick to cmd_CommandClick.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.cmd = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.cmdAutoSizeCol1 = new Janus.Windows.UI.CommandBars.UICommand("cmdAutoSizeCol");
            this.cmdAutoSizeRow1 = new Janus.Windows.UI.CommandBars.UICommand("cmdAutoSizeRow");
            this.cmdDockStyle1 = new Janus.Windows.UI.CommandBars.UICommand("cmdDockStyle");
            this.cmdResize1 = new Janus.Windows.UI.CommandBars.UICommand("cmdResize");
            this.cmdAutoSizeCol = new Janus.Windows.UI.CommandBars.UICommand("cmdAutoSizeCol");
            this.cmdAutoSizeRow = new Janus.Windows.UI.CommandBars.UICommand("cmdAutoSizeRow");
            this.cmdDockStyle = new Janus.Windows.UI.CommandBars.UICommand("cmdDockStyle");
            this.cmdDockStyleFill1 = new Janus.Windows.UI.CommandBars.UICommand("cmdDockStyleFill");
            this.cmdDockStyleNone1 = new Janus.Windows.UI.CommandBars.UICommand("cmdDockStyleNone");
            this.cmdDockStyleFill = new Janus.Windows.UI.CommandBars.UICommand("cmdDockStyleFill");
            this.cmdDockStyleNone = new Janus.Windows.UI.CommandBars.UICommand("cmdDockStyleNone");
            this.cmdResize = new Janus.Windows.UI.CommandBars.UICommand("cmdResize");
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmdShowIndicator = new Janus.Windows.UI.CommandBars.UICommand("cmdShowIndicator");
            this.cmdIndicatorNext = new Janus.Windows.UI.CommandBars.UICommand("cmdIndicatorNext");
            this.cmdIndicatorPrev = new Janus.Windows.UI.CommandBars.UICommand("cmdIndicatorPrev");
            this.cmdShowIndicator1 = new Janus.Windows.UI.CommandBars.UICommand("cmdShowIndicator");
            this.cmdIndicatorNext1 = new Janus.Windows.UI.CommandBars.UICommand("cmdIndicatorNext");
            this.cmdIndicatorPrev1 = new Janus.Windows.UI.CommandBars.UICommand("cmdIndicatorPrev");
            ((System.ComponentModel.ISupportInitialize)(this.cmd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmd
            // 
            this.cmd.BottomRebar = this.BottomRebar1;
            this.cmd.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.cmd.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdAutoSizeCol,
            this.cmdAutoSizeRow,
            this.cmdDockStyle,
            this.cmdDockStyleFill,
            this.cmdDockStyleNone,
            this.cmdResize,
            this.cmdShowIndicator,
            this.cmdIndicatorNext,
            this.cmdIndicatorPrev});
            this.cmd.ContainerControl = this;
            this.cmd.Id = new System.Guid("be96f726-ab17-4dfb-9452-3a32caca02cf");
            this.cmd.LeftRebar = this.LeftRebar1;
            this.cmd.RightRebar = this.RightRebar1;
            this.cmd.TopRebar = this.TopRebar1;
            this.cmd.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmd_CommandClick);
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.cmd;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 447);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(720, 0);
            // 
            // uiCommandBar1
            // 
            this.uiCommandBar1.CommandManager = this.cmd;
            this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdAutoSizeCol1,
            this.cmdAutoSizeRow1,
            this.cmdDockStyle1,
            this.cmdResize1,
            this.cmdShowIndicator1,
            this.cmdIndicatorNext1,
            this.cmdIndicatorPrev1});
            this.uiCommandBar1.Key = "CommandBar1";
            this.uiCommandBar1.Location = new System.Drawing.Point(0, 0);
            this.uiCommandBar1.Name = "uiCommandBar1";
            this.uiCommandBar1.RowIndex = 0;
            this.uiCommandBar1.Size = new System.Drawing.Size(484, 28);
            this.uiCommandBar1.Text = "CommandBar1";
            // 
            // cmdAutoSizeCol1
            // 
            this.cmdAutoSizeCol1.Key = "cmdAutoSizeCol";
            this.cmdAutoSizeCol1.Name = "cmdAutoSizeCol1";
            // 
            // cmdAutoSizeRow1
            // 
            this.cmdAutoSizeRow1.Key = "cmdAutoSizeRow";
            this.cmdAutoSizeRow1.Name = "cmdAutoSizeRow1";
            // 
            // cmdDockStyle1
            // 
            this.cmdDockStyle1.Key = "cmdDockStyle";
            this.cmdDockStyle1.Name = "cmdDockStyle1";
            // 
            // cmdResize1
            // 
            this.cmdResize1.Key = "cmdResize";
            this.cmdResize1.Name = "cmdResize1";
            // 
            // cmdAutoSizeCol
            // 
            this.cmdAutoSizeCol.Key = "cmdAutoSizeCol";
            this.cmdAutoSizeCol.Name = "cmdAutoSizeCol";
            this.cmdAutoSizeCol.Text = "Auto Size Columns";
            // 
            // cmdAutoSizeRow
            // 
            this.cmdAutoSizeRow.Key = "cmdAutoSizeRow";
            this.cmdAutoSizeRow.Name = "cmdAutoSizeRow";
            this.cmdAutoSizeRow.Text = "Auto Size Row";
            // 
            // cmdDockStyle
            // 
            this.cmdDockStyle.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdDockStyleFill1,
            this.cmdDockStyleNone1});
            this.cmdDockStyle.Key = "cmdDockStyle";
            this.cmdDockStyle.Name = "cmdDockStyle";
            this.cmdDockStyle.Text = "DockStyle";
            // 
            // cmdDockStyleFill1
            // 
            this.cmdDockStyleFill1.Key = "cmdDockStyleFill";
            this.cmdDockStyleFill1.Name = "cmdDockStyleFill1";
            // 
            // cmdDockStyleNone1
            // 
            this.cmdDockStyleNone1.Key = "cmdDockStyleNone";
            this.cmdDockStyleNone1.Name = "cmdDockStyleNone1";
            // 
            // cmdDockStyleFill
            // 
            this.cmdDockStyleFill.Key = "cmdDockStyleFill";
            this.cmdDockStyleFill.Name = "cmdDockStyleFill";
            this.cmdDockStyleFill.Text = "Fill";
            // 
            // cmdDockStyleNone
            // 
            this.cmdDockStyleNone.Key = "cmdDockStyleNone";
            this.cmdDockStyleNone.Name = "cmdDockStyleNone";
            this.cmdDockStyleNone.Text = "None";
            // 
            // cmdResize
            // 
            this.cmdResize.Key = "cmdResize";
            this.cmdResize.Name = "cmdResize";
            this.cmdResize.Text = "Resize";
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.cmd;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 28);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 419);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.cmd;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(720, 28);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 419);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.TopRebar1.CommandManager = this.cmd;
            this.TopRebar1.Controls.Add(this.uiCommandBar1);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(720, 28);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 28);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(720, 419);
            this.panel1.TabIndex = 4;
            // 
            // cmdShowIndicator
            // 
            this.cmdShowIndicator.Key = "cmdShowIndicator";
            this.cmdShowIndicator.Name = "cmdShowIndicator";
            this.cmdShowIndicator.Text = "Show Indicator";
            // 
            // cmdIndicatorNext
            // 
            this.cmdIndicatorNext.Key = "cmdIndicatorNext";
            this.cmdIndicatorNext.Name = "cmdIndicatorNext";
            this.cmdIndicatorNext.Text = "Next";
            // 
            // cmdIndicatorPrev
            // 
            this.cmdIndicatorPrev.Key = "cmdIndicatorPrev";
            this.cmdIndicatorPrev.Name = "cmdIndicatorPrev";
            this.cmdIndicatorPrev.Text = "Previous";
            // 
            // cmdShowIndicator1
            // 
            this.cmdShowIndicator1.Key = "cmdShowIndicator";
            this.cmdShowIndicator1.Name = "cmdShowIndicator1";
            // 
            // cmdIndicatorNext1
            // 
            this.cmdIndicatorNext1.Key = "cmdIndicatorNext";
            this.cmdIndicatorNext1.Name = "cmdIndicatorNext1";
            // 
            // cmdIndicatorPrev1
            // 
            this.cmdIndicatorPrev1.Key = "cmdIndicatorPrev";
            this.cmdIndicatorPrev1.Name = "cmdIndicatorPrev1";
            // 
            // GridBaseTester
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(720, 447);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.LeftRebar1);
            this.Controls.Add(this.RightRebar1);
            this.Controls.Add(this.TopRebar1);
            this.Controls.Add(this.BottomRebar1);
            this.Name = "GridBaseTester";
            this.Text = "GridBaseTester";
            ((System.ComponentModel.ISupportInitialize)(this.cmd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

	}
}
