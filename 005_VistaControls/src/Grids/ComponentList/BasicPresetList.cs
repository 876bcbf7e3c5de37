/*
 * A grid control that lists basic preset slots for the current access type, one row per slot up to
 * the user's configured maximum. Each refresh reloads the presets from smc into the basicPresets
 * field and shows an InfoCell for a used slot or an EmptyCell for a free one. Drag-and-drop,
 * context menu commands, the Delete key and double-click change the presets through smc, then
 * rebuild the grid with OnRefreshGrid. The removing flag makes refreshes requested during a
 * multi-row delete return early, until the delete has written its result back.
 */
using System;
using FenvoRix;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Vista.SystemManager;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;

using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;

using Vista.Controls.Generic;

using Vista.Diagnostics;

namespace Vista.Controls.Grids.ComponentList
{
    public class BasicPresetList : Vista.Controls.Grids.ComponentList.ComponentList
	{
        #region Fields
        /// <summary>
        /// Passed as the duration argument of ApplyBasicPreset when a preset row is double-clicked.
        /// </summary>
        private int duration = 60;
        /// <summary>
        /// All 64 bits set; passed as the recall mask on double-click recall.
        /// </summary>
        private ulong recallMask = 0xFFFFFFFFFFFFFFFF;
        private InfoDataModel infoDataModel;
        /// <summary>
        /// True only while deleteSelectedBasicPresets runs; OnRefreshGrid returns early while it is
        /// set.
        /// </summary>
        private bool removing = false;
        /// <summary>
        /// Local copy of the presets, keyed by preset ID, where the ID is also the grid row;
        /// replaced on every refresh.
        /// </summary>
        private BasicPresetSortedList basicPresets;
        private System.ComponentModel.IContainer components;
        private UICommand Add1;
        private UICommand Delete1;
        private UICommand SetDefault1;
        private UICommand SetDefault2;
        private UICommand Rename;
        private UICommand relearn;
        private UICommand Relearn1;
        private UICommand Insert1;
        private UICommand Insert; 
        #endregion

        #region Constructors/Initializers/Destructor
        public BasicPresetList()
        {
            InitializeComponent();

            infoDataModel = new InfoDataModel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        } 
        #endregion

        #region Override Methods
        protected override void OnRefreshGrid()
        {
            // Skipping here keeps a delete from having its half-edited basicPresets replaced
            // before it is applied.
            if (removing)
                return;
            basicPresets = new BasicPresetSortedList();
            basicPresets.CopyFrom(smc.GetBasicPresets(smc.CurrentAccessType));

            // The row count is the configured maximum, not the number of presets, so free slots
            // still get a row.
            grid.Redim(GlobalSettings.User.MaxBasicPresets, 1);
            resizeGrid();

            for (int i = 0; i < GlobalSettings.User.MaxBasicPresets; i++)
            {
                // A slot with no preset under key i gives null and gets an EmptyCell.
                BasicPreset bp = basicPresets[i];
                if (bp != null)
                {
                    BasicPresetInfo info = new BasicPresetInfo(bp);
                    info.Index = i;
                    info.InfoString = bp.Name;
                    grid[i, 0] = new InfoCell(info, infoVisualModel);
                }
                else
                {
                    EmptyCell cell = new EmptyCell(i, 0);
                    cell.VisualModel = infoVisualModel;
                    grid[i, 0] = cell;
                }
            }
        }

        public override void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            // Bitmask test, so any change that includes the BasicPresets flag causes a refresh.
            if ((e.ChangeTypes & DataTypes.BasicPresets) > 0)
            {
                // The data object has added or removed an object from a collection.
                OnRefreshGrid();
            }
        }

        protected override void OnDragDrop(object sender, DragEventArgs e)
        {
            Position position = grid.PositionAtPoint(grid.PointToClient(new Point(e.X, e.Y)));
            // Dropping back onto the cell the drag started from does nothing.
            if (position == dragStartPos)
                return;

            if (!e.Data.GetDataPresent(typeof(BasicPresetInfo)))
                return;

            BasicPresetInfo info = (e.Data.GetData(typeof(BasicPresetInfo))) as BasicPresetInfo;
            BasicPreset bp = basicPresets[info.ID];
            if (bp == null)
                return;

            // On an occupied row, presets at or below the target are shifted down first, and the
            // list is reloaded because insertBeforeID writes only to smc. The dragged preset's key
            // moves too if it was at or after the target: dragging row 5 to row 2 turns ID 5 into
            // 6, while dragging row 1 to row 3 leaves ID 1.
            if (grid.GetCell(position) is InfoCell)
            {
                insertBeforeID(position.Row);
                basicPresets = new BasicPresetSortedList();
                basicPresets.CopyFrom(smc.GetBasicPresets(smc.CurrentAccessType));
                bp = basicPresets[info.ID >= position.Row ? info.ID + 1 : info.ID];
                if (bp == null)
                    return;
            }
            else if (!(grid.GetCell(position) is EmptyCell))
                return;

            // Move frees the old slot; Copy clones so the original stays in its slot.
            if (e.Effect == DragDropEffects.Move)
            {
                basicPresets.Remove(bp.ID);
            }
            else if (e.Effect == DragDropEffects.Copy)
            {
                bp = bp.Clone() as BasicPreset;
            }

            // The preset takes the target row as its ID, and the whole list is written back before
            // the grid is rebuilt.
            bp.ID = position.Row;
            basicPresets.Add(bp.ID, bp);
            smc.ApplyBasicPresets(smc.CurrentAccessType, basicPresets);
            OnRefreshGrid();
            grid.Selection.Clear();
            grid.Selection.Add(position);
        }

        protected override void OnDragOver(object sender, DragEventArgs e)
        {
            // Starts at None so data of any other type is refused.
            e.Effect = DragDropEffects.None;
            Position position = grid.PositionAtPoint(grid.PointToClient(new Point(e.X, e.Y)));

            if (position == dragStartPos)
                return;

            if (e.Data.GetDataPresent(typeof(BasicPresetInfo)))
            {
                if ((e.KeyState & 8) > 0)  // CTRL key
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.Move;
            }
        }

        protected override void OnCommandClick(object sender, CommandEventArgs e)
        {
            if (e.Command.Key == "Add")
            {
                DialogInput di = new DialogInput();
                di.UserInput = "New Preset";
                di.ShowDialog(this);
                if (di.DialogResult == DialogResult.OK)
                {
                    // popupPos is the row the context menu was opened on.
                    int index = popupPos.Row;
                    // If that row already holds a preset, existing presets from that row down are
                    // shifted one slot so the new one can take it.
                    if (popupCell != null && popupCell.Value is BasicPresetInfo)
                    {
                        insertBeforeID(index);
                    }
                    BasicPreset bp = smc.LearnBasicPreset(smc.CurrentAccessType, index);
                    bp.Name = di.UserInput;
                    bp.ID = index;
                    smc.AddBasicPreset(smc.CurrentAccessType, bp.ID, bp);
                    OnRefreshGrid();
                }
            }
            else if (e.Command.Key == "Insert")
            {
                // Leaves a free slot at the clicked row by shifting that row and the ones below it
                // down by one.
                insertBeforeID(popupPos.Row);
                OnRefreshGrid();
            }
            else if (e.Command.Key == "Delete")
            {
                deleteSelectedBasicPresets();
            }
            else if (e.Command.Key == "Relearn")
            {
                int index = popupPos.Row;
                // The returned preset is not used here; the grid is reloaded from smc afterwards.
                smc.LearnBasicPreset(smc.CurrentAccessType, index);

                OnRefreshGrid();
            }
        }

        /// <summary>
        /// Builds a new list of copies with every ID at or above id raised by one, then applies it
        /// to smc. For IDs 0, 2, 3 and id 2 the result is 0, 3, 4, leaving slot 2 free.
        /// basicPresets itself is left unchanged, so callers reload or refresh afterwards.
        /// </summary>
        private void insertBeforeID(int id)
        {
            if (basicPresets == null || smc == null)
                return;
            BasicPresetSortedList newList = new BasicPresetSortedList();
            for (int i = 0; i < basicPresets.Count; i++)
            {
                BasicPreset preset = (BasicPreset)basicPresets.GetByIndex(i);
                if (preset != null)
                {
                    BasicPreset bpreset = new BasicPreset(preset);
                    if (bpreset.ID >= id)
                    {
                        bpreset.ID = bpreset.ID + 1;
                    }
                    newList.Add(bpreset.ID, bpreset);
                }
            }
            smc.ApplyBasicPresets(smc.CurrentAccessType, newList);
        }

        private void removeEmptyCell(int id)
        {
            // Lowers every ID at or above id by one in place; the list keys still hold the old
            // values here.
            foreach (BasicPreset bpreset in basicPresets)
            {
                if (bpreset.ID >= id)
                {
                    bpreset.ID = bpreset.ID - 1;
                }
            }
            // Re-keys entries whose ID no longer matches their key, walking keys in ascending
            // order so each lower key is already free. For keys 1, 3, 4 and id 2: key 3 moves to
            // 2, key 4 to 3. The index is not advanced after a move, because the re-added entry
            // sits at the same position.
            for(int i = 0; i < basicPresets.Count; )
            {
                int listKey = (int)basicPresets.GetKey(i);
                BasicPreset bpreset = basicPresets[listKey];
                if (bpreset.ID != listKey)
                {
                    basicPresets.Remove(listKey);
                    basicPresets.Add(bpreset.ID, bpreset);
                }
                else
                {
                    i += 1;
                }
            }
        }

        private void deleteSelectedBasicPresets()
        {
            // Each selected position is handled, empty or not, so deleting an empty row also
            // closes the gap.
            PositionCollection cellsPos = grid.Selection.GetCellsPositions();

            removing = true;
            try
            {
                ArrayList list = new ArrayList(cellsPos.Count);
                foreach (Position pos in cellsPos)
                {
                    BasicPresetInfo info = grid.GetCell(pos).GetValue(pos) as BasicPresetInfo;
                    if (info != null)
                    {
                        // Removes the preset from the local list only; nothing reaches smc until
                        // the list is applied below.
                        basicPresets.Remove(info.ID);
                    }
                    list.Add(pos.Row);
                }
                int[] positions = (int[])list.ToArray(typeof(int));
                // Rows are collapsed from the highest down, so each shift only touches rows above
                // those still waiting. For selected rows 2 and 5, row 5 is closed first, then row
                // 2.
                Array.Sort(positions);
                for (int i = positions.Length - 1; i >= 0; i--)
                {
                    removeEmptyCell(positions[i]);
                }
                
                smc.ApplyBasicPresets(smc.CurrentAccessType, basicPresets);
                // removing is still true here, so this call returns at once.
                OnRefreshGrid();
                grid.Selection.Clear();
            }
            catch (Exception ex)
            {
                // Exceptions are traced and not rethrown.
                TraceQueue.Trace("Exception removing empty cells: " + ex.Message, TracingLevel.Error, this);
            }
            finally
            {
                removing = false;
            }
            // Runs after removing is cleared, so this refresh rebuilds the grid, also after an
            // exception.
            OnRefreshGrid();
        }

        protected override void OnContextMenuPopup()
        {
            InfoCell cell = grid.GetCell(popupPos) as InfoCell;
            bool isEmpty = (cell == null);

            // Re-learn is offered only on rows that hold a preset.
            cmItems.Commands["Relearn"].IsVisible = !isEmpty;

            cmItems.Show(this);
        }

        protected override void OnKeyDown(object sender, KeyEventArgs e)
        {
            
            // Same delete path as the Delete command.
            if (e.KeyCode == Keys.Delete)
            {
                deleteSelectedBasicPresets();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                grid.Selection.Clear();
            }
        }

        /// <summary>
        /// Returns the entered text, or null when the dialog is closed with anything but OK.
        /// </summary>
        private string getName(string startName, string text)
        {
            DialogInput di = new DialogInput();
            di.UserInput = startName;
            if (di.ShowDialog(this) == DialogResult.OK)
                return di.UserInput;
            else
                return null;
        }

        protected override void OnCellMouseDown(object sender, MouseEventArgs e)
        {
            // A single click goes to the base handler; a double click recalls the preset under the
            // pointer with Duration and RecallMask.
            if (e.Clicks == 1)
            {
                base.OnCellMouseDown(sender, e);
            }
            else if (e.Clicks == 2)
            {
                Point p = new Point(e.X, e.Y);
                Position pos = grid.PositionAtPoint(p);
                // Positions without a real cell are ignored.
                SourceGrid2.Cells.Real.Cell cell = grid.GetCell(pos) as SourceGrid2.Cells.Real.Cell;
                if (cell == null)
                    return;

                BasicPresetInfo info = cell.GetValue(pos) as BasicPresetInfo;
                if (info != null)
                {
                    smc.ApplyBasicPreset(smc.CurrentAccessType, info.ID, Duration, RecallMask);
                }
            }
        } 
        #endregion

        #region Properties

        public int Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Hidden from the property grid and not written by the designer, so it keeps its all-bits
        /// default unless set in code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ulong RecallMask
        {
            get { return recallMask; }
            set { recallMask = value; }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Vista.Controls.Grids.ComponentList.BasicPresetList));
            this.Add1 = new Janus.Windows.UI.CommandBars.UICommand("Add");
            this.Delete1 = new Janus.Windows.UI.CommandBars.UICommand("Delete");
            this.SetDefault1 = new Janus.Windows.UI.CommandBars.UICommand("SetDefault");
            this.SetDefault2 = new Janus.Windows.UI.CommandBars.UICommand("");
            this.Rename = new Janus.Windows.UI.CommandBars.UICommand("Rename");
            this.Insert = new Janus.Windows.UI.CommandBars.UICommand("Insert");
            this.relearn = new Janus.Windows.UI.CommandBars.UICommand("Relearn");
            this.Relearn1 = new Janus.Windows.UI.CommandBars.UICommand("Relearn");
            this.Insert1 = new Janus.Windows.UI.CommandBars.UICommand("Insert");
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmItems)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.Name = "grid";
            // 
            // cmdMgr
            // 
            this.cmdMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Rename,
            this.Insert,
            this.relearn});
            // 
            // stat
            // 
            this.stat.Name = "stat";
            // 
            // cmItems
            // 
            this.cmItems.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Relearn1,
            this.Insert1});
            // 
            // Add1
            // 
            this.Add1.Key = "Add";
            this.Add1.Name = "Add1";
            // 
            // Delete1
            // 
            this.Delete1.Key = "Delete";
            this.Delete1.Name = "Delete1";
            // 
            // SetDefault1
            // 
            this.SetDefault1.Key = "SetDefault";
            this.SetDefault1.Name = "SetDefault1";
            // 
            // SetDefault2
            // 
            this.SetDefault2.Key = "";
            this.SetDefault2.Name = "SetDefault2";
            // 
            // Rename
            // 
            this.Rename.Icon = ((System.Drawing.Icon)(resources.GetObject("Rename.Icon")));
            this.Rename.Key = "Rename";
            this.Rename.Name = "Rename";
            this.Rename.Text = "Rename";
            // 
            // Insert
            // 
            this.Insert.Icon = ((System.Drawing.Icon)(resources.GetObject("Insert.Icon")));
            this.Insert.Key = "Insert";
            this.Insert.Name = "Insert";
            this.Insert.Text = "Insert";
            // 
            // relearn
            // 
            this.relearn.Icon = ((System.Drawing.Icon)(resources.GetObject("relearn.Icon")));
            this.relearn.Key = "Relearn";
            this.relearn.Name = "relearn";
            this.relearn.Text = "Re-Learn";
            // 
            // Relearn1
            // 
            this.Relearn1.Key = "Relearn";
            this.Relearn1.Name = "Relearn1";
            // 
            // Insert1
            // 
            this.Insert1.Key = "Insert";
            this.Insert1.Name = "Insert1";
            // 
            // BasicPresetList
            // 
            this.Name = "BasicPresetList";
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmItems)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
