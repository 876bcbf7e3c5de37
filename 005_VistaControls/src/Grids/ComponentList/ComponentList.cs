/*
 * Base control for a list shown as a single-column grid with one row per item. Mouse, drag and key
 * events from the grid are sent to virtual methods that subclasses override. Startup, data changes
 * and user-option changes all end in OnRefreshGrid, which this class leaves empty. Mouse movement
 * records the cell under the pointer, and the status bar shows that item's name. When the context
 * menu opens, that hover state is copied into the popup fields, so command handlers act on the
 * item that was under the pointer at that moment.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SourceGrid2;
using Vista.SystemManager;
using Vista.SystemManager.Net;


namespace Vista.Controls.Grids.ComponentList
{
	public partial class ComponentList : UserControl,
		IControlPropertyInfoProvider,
		IControlClientDataObjectChangedConsumer,
		IControlDrawingDataUpdateConsumer,
		IControlScriptConsumer,
		IControlUserOptionsChangedConsumer,
		IControlPropertyInfoConsumer,
		IControl
	{
		public ComponentList()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Setup grid properties
			grid.Selection.SelectionMode = GridSelectionMode.Row;
			grid.Selection.EnableMultiSelection = true;
			grid.Selection.BorderMode = SelectionBorderMode.None;
			// A fully transparent back color, together with no selection border, means selection
			// does not change how a row looks.
			grid.Selection.BackColor = Color.FromArgb(0, Color.Black);

			this.grid.BackColor = GlobalSettings.User.GenericBackColor;

			grid.ScrollablePanel.AllowDrop = true;
			grid.ScrollablePanel.DragEnter += new DragEventHandler(OnDragEnter);
			grid.ScrollablePanel.DragDrop += new DragEventHandler(OnDragDrop);
			grid.ScrollablePanel.DragOver += new DragEventHandler(OnDragOver);
			grid.ScrollablePanel.MouseMove += grid_MouseMove;
			grid.ScrollablePanel.MouseDown += new MouseEventHandler(OnCellMouseDown);

			grid.KeyDown += new KeyEventHandler(OnKeyDown);

			vo = new VisualOptions();
			vo.RoundPercent = 5;

			infoVisualModel = new RegInfoVisualModel(vo);
		}

		protected override void OnResize(System.EventArgs e) {
			try {
				base.OnResize(e);
				this.resizeGrid();
			} catch {
				// for the sake of WindowsFormsIntegration support, ignore errors
			}
		}

		protected void resizeGrid() {
			// Passes the number of whole rows that fit in the client height. For example, 688 / 36
			// gives 19 by integer division.
			GridUtils.ResizeGrid(this.grid, 0, 0, 1, this.ClientRectangle.Height / ComponentList.ROW_HEIGHT);
		}

		/// <summary>
		/// The grid's WinForms menu opens the Janus context menu. The hover state is copied first
		/// because later mouse moves keep overwriting the hover fields while the menu is open.
		/// </summary>
		private void contextMenu1_Popup(object sender, EventArgs e)
		{
			popupInfo = hoverInfo;
			popupCell = hoverCell;
			popupPos = hoverPos;
			OnContextMenuPopup();
		}

		#region Delegate methods

		protected virtual void OnContextMenuPopup() {
			cmItems.Show(this);
		}

		protected virtual void OnCommandClick(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e) {
		}


		#endregion

		/// <summary>
		/// Clears the selection, then selects only the first row whose column-0 InfoBase has a
		/// matching name. If no row matches, nothing stays selected.
		/// </summary>
		public virtual void OnSelectByName(string name) {
			this.grid.Selection.Clear();
			for (int i = 0; i < this.grid.RowsCount; i++) {
				if (this.grid[i, 0] != null) {
					if (grid[i, 0].Value is InfoBase) {
						InfoBase b = (InfoBase)this.grid[i, 0].Value;
						if (b.Name == name) {
							this.grid.Selection.Add(new Position(i, 0));
							return;
						}
					}

				}
			}
		}

		// implement the PropertyInfoClicked handler
		PropertyInfoHandler pi = null;
		
		/// <summary>
		/// The accessors store handlers in pi, which performPropertyInfoClicked invokes.
		/// </summary>
		public virtual event PropertyInfoHandler PropertyInfoClicked {
			add {
				pi += value;
			}
			remove {
				pi -= value;
			}
		}

		#region IControl Members

		public virtual void Startup(SystemMgrClient smc) {
			// Shutdown runs first so that calling Startup again releases what the last Startup set
			// up. A null client still replaces smc, but the grid is not refreshed.
			Shutdown();
			this.smc = smc;
			if (smc == null) { return; }

			OnRefreshGrid();
		}

		public virtual void Shutdown() {
		}


		#endregion

		#region GridConrols

		protected virtual void OnRefreshGrid() {}

		protected virtual void OnCellMouseDown(object sender, MouseEventArgs e) {
			Point p = new Point(e.X,e.Y);
			Position pos = this.grid.PositionAtPoint(p);
			InfoCell c = this.grid.GetCell(pos) as InfoCell;
			if (c != null) {
				// A single left click on an item starts a drag carrying that InfoBase, with Index
				// set to its row. DoDragDrop returns only when the drag ends, so the click is
				// reported after that.
				if (e.Button == System.Windows.Forms.MouseButtons.Left && e.Clicks == 1) {
					this.dragStartPos = pos;
					InfoBase i = c.Value as InfoBase;
					if (i != null) {
						i.Index = c.Row;
						DoDragDrop(i, (System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Move) | System.Windows.Forms.DragDropEffects.Link);
						performPropertyInfoClicked(i);
					}
				}
			}
			// A click on an empty cell reports null, which listeners can treat as clearing the
			// selection.
			EmptyCell ec = grid.GetCell(pos) as EmptyCell;
			if (ec != null) {
				performPropertyInfoClicked(null);
			}

		}

		protected virtual void performPropertyInfoClicked(InfoBase info) {
			if (pi != null) {
				pi(this, info);
			}
		}

		protected virtual void OnDragEnter(object sender, DragEventArgs e) { }

		protected virtual void OnDragDrop(object sender, DragEventArgs e) { }

		protected virtual void OnDragOver(object sender, DragEventArgs e) { }

		private void grid_MouseMove(object sender, MouseEventArgs e)
		{
			Point p = new System.Drawing.Point(e.X, e.Y);
			Position hp = grid.PositionAtPoint(p);
			// The hover fields change only when the pointer is over a grid position. Otherwise the
			// last hovered item stays recorded and its name stays shown.
			if (hp != Position.Empty) {
				this.hoverPos = hp;
				this.hoverCell = grid.GetCell(hp) as InfoCell;
				if (hoverCell != null) {
					hoverInfo = hoverCell.Value as InfoBase;
				} else {
					hoverInfo = null;
				}
			}

			if (hoverInfo != null) {
				this.stat.Panels[1].Text = hoverInfo.Name;
			} else {
				this.stat.Panels[1].Text = string.Empty;
			}
		}

		#endregion

		#region IControlClientDataObjectChangedConsumer Members

		public virtual void OnDataObjectChanged(DataObjectChangedEventArgs e) {
			OnRefreshGrid();
		}

		#endregion

		#region IControlDrawingDataUpdateConsumer Members

		public virtual void OnDrawingDataUpdate(DrawingData data) {
		}

		#endregion

		#region IControlUserOptionsChangedConsumer Members

		public void OnUserOptionsChanged() {
			// Reads the back color again before refreshing, because the user settings may have
			// changed it.
			this.grid.BackColor = GlobalSettings.User.GenericBackColor;
			OnRefreshGrid();
		}

		#endregion

		protected virtual void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		
		#region IControlPropertyInfoConsumer Members

		protected virtual void OnPropertyInfoClicked(InfoBase info) {
		}
		
		/// <summary>
		/// Sends clicks coming from outside this control to the subclass hook.
		/// </summary>
		public void UserPropertyInfoClicked(InfoBase info) {
			OnPropertyInfoClicked(info);
		}

		#endregion

		#region IControlScriptConsumer Members

		public virtual void ScriptFileChangedHandler(ScriptFile scriptFile)
		{
		}

		public virtual void ScriptRun(int scriptID, int cue, bool complete)
		{
		}

		#endregion
	}
}
