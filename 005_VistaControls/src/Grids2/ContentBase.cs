/*
 * Shows one column of cells, one per register slot of a single register type, and turns mouse,
 * drag, key and context-menu actions on those slots into server calls. FillCells fetches the
 * slot-to-register list and lets the subclass reload its item list, then each row is built by
 * FillDataCell, which asks the subclass to turn a register into an info. Actions that change
 * registers call the server through smc and then refill the grid. Startup supplies smc and
 * Shutdown clears it. Data-change and user-option notifications refill or resize the grid, and the
 * tally helpers mark cells with dots from drawing data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Real;

using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;

using FenvoRix;
using Vista.Controller;
using Vista.Controls.Grids2.Cells;
using Vista.Extensions;
using Vista.Net;
using PixelSpace = FenvoRix.PixelSpace;
using FenvoRix;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.Grids2
{
    /// <summary>
    /// Abstract base for the content lists: the constructor fixes the info type that drag and drop
    /// accepts and the register type to list, and the abstract members map registers to infos and
    /// add, copy or remove items.
    /// </summary>
    public abstract class ContentBase : GridBase, IControl, IControlPropertyInfoProvider, IControlClientDataObjectChangedConsumer, IControlDrawingDataUpdateConsumer, IControlScriptConsumer, IControlUserOptionsChangedConsumer, IControlPropertyInfoConsumer
    {
        #region Statics
        /// <summary>
        /// Static, so one palette is shared by every instance of every subclass.
        /// </summary>
        protected static ColorPalette colorPalette = new ColorPalette(false);
        #endregion

        #region Delegates
        protected delegate (bool showRedDot, bool showOrangeDot) contentMatchHandler(InfoBase infoBase);
        protected delegate bool contentMatchLayerHandler(DrawingKeyFrame dkf, InfoBase infoBase);
        #endregion

        #region Fields
        /// <summary>
        /// Info type a drag must carry; GridDragOver and GridDragDrop accept only data of this
        /// type.
        /// </summary>
        protected Type defaultType = null;
        /// <summary>
        /// Keyed by register slot number, which is the data row. It stays null until a fill runs
        /// with smc set, and FillDataCell leaves cells untouched while it is null.
        /// </summary>
        protected SortedList registerList;
        /// <summary>
        /// Holds ContentUndo snapshots pushed by PushUndo(data, registers).
        /// </summary>
        protected UndoStack undo = new UndoStack(typeof(ContentUndo));
        /// <summary>
        /// Chooses which register list is fetched, which user setting sets the row count, and which
        /// change types OnDataObjectChanged reacts to.
        /// </summary>
        protected RegTypes defaultRegType;
        #endregion

        /// <summary>
        /// Redraws the cells from any thread: a call from another thread is posted to the
        /// control's own thread, and does nothing before the control has a handle.
        /// </summary>
        protected void InvalidateCellsOnUi()
        {
            // BeginInvoke needs a window handle, so calls made before the handle exists or after
            // disposal are dropped here.
            if (this.IsDisposed || !this.IsHandleCreated)
                return;

            if (this.InvokeRequired)
            {
                // Re-enters this method on the UI thread, where the checks run again before
                // drawing.
                this.BeginInvoke(new MethodInvoker(InvalidateCellsOnUi));
                return;
            }

            grid.InvalidateCells();
        }

        #region Abstract Members
        protected abstract void CopyDefault(InfoBase info, int index);
        protected abstract void AddDefaultItem(int row);
        protected abstract void RemoveDefaultItem(InfoBase info);
        protected abstract InfoBase CreateDefaultInfoFromRegister(Register reg);
        protected abstract void RefreshDefaultList();
        protected abstract void PushUndo();
        protected abstract void PopUndo();
        protected abstract void PopRedo();
        #endregion

        #region Constructor
        protected ContentBase(Type defaultType, RegTypes defaultRegType)
        {
            this.defaultType = defaultType;
            this.defaultRegType = defaultRegType;
            // Both fields must already be set here, because getDataRowCount switches on
            // defaultRegType. It is virtual, so a subclass override runs before that subclass's
            // own constructor body.
            DataRows = getDataRowCount();

            this.DoubleBuffered = true;

            SetGridLines(true, false, false, 20, Color.White, 2);
            HeaderCols = 0;
            HeaderRows = 0;

            HeaderColWidth = 0;
            DataCols = 1;
            DataColWidth = this.Width - 40;
            RowHeight = 40;
            AutoSizeColumns = true;
            AutoSizeRows = true;

            IndicatorVisible = false;

            Initialize();
            ShowEmptyCells = true;

            DoResize();
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// Passed to every InfoCell this grid creates, so all cells share one view.
        /// </summary>
        protected InfoView infoView = new InfoView(false);
        protected bool canCopy = true;

        protected Vista.SystemManager.Net.SystemMgrClient smc = null;

        /// <summary>
        /// Set to the clicked position on any non-left button and cleared to Empty on a left click.
        /// </summary>
        protected Position rClickPos = Position.Empty;

        /// <summary>
        /// Replaced by UserPropertyInfoClicked from a LayerSelectionInfo; it starts empty with the
        /// Program bus.
        /// </summary>
        protected List<int> SelectedLayers = new List<int>();

        protected MixerBus SelectedBus = MixerBus.Program;

        #endregion

        #region Implementation

        /// <summary>
        /// Null when the hovered cell is not an InfoCell.
        /// </summary>
        protected InfoCell hoverInfoCell => hoverCell as InfoCell;

        protected InfoBase hoverInfo
        {
            get
            {
                var cell = this.hoverInfoCell;
                if (cell == null) return null;
                return cell.Info;
            }
        }

        protected InfoCell popupInfoCell => popupCell as InfoCell;

        /// <summary>
        /// Info of the cell under the context menu; null for an empty slot or a cell that is not an
        /// InfoCell.
        /// </summary>
        protected InfoBase popupInfo
        {
            get
            {
                var cell = popupInfoCell;
                if (cell == null) return null;
                return cell.Info;
            }
        }

        /// <summary>
        /// Without smc the lists are not refreshed and the base fill reuses whatever register list
        /// was fetched last. With smc both lists are reloaded before the base fill runs.
        /// </summary>
        public override void FillCells()
        {
            if (smc != null)
            {
                registerList = smc.GetRegisterList(smc.CurrentAccessType, defaultRegType);
                RefreshDefaultList();
            }
            base.FillCells();
        }

        /// <summary>
        /// The row number doubles as the register slot. SortedList's indexer returns null for a
        /// missing key, so row 3 with no key 3 gets an InfoCell with a null info, and so does a
        /// register the subclass cannot map.
        /// </summary>
        public override void FillDataCell(int dataRow, int dataCol)
        {
            if (registerList == null)
                return;

            Register reg = registerList[dataRow] as Register;
            if (reg != null)
            {
                InfoBase info = CreateDefaultInfoFromRegister(reg);
                if (info != null)
                {
                    // Records the slot on the info so later actions, such as copying to the next
                    // slot, know where it came from.
                    info.Index = dataRow;
                    InfoCell cell = new InfoCell(infoView, info);
                    SetDataCell(dataRow, 0, cell);
                }
                else
                {
                    SetDataCell(dataRow, 0, new InfoCell(infoView, null));
                }
            }
            else
            {
                SetDataCell(dataRow, 0, new InfoCell(infoView, null));
            }
        }

        protected override void GridMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            Position position = getPositionFromMousePosition(e.Location);

            // Positions outside the grid or cells that are not InfoCells are ignored.
            if (!(GetCell(position) is InfoCell cell))
                return;

            // A left click on an empty slot raises null, whatever the click count; on a filled
            // slot a single click raises the info and then starts a drag.
            if (e.Button == MouseButtons.Left)
            {
                rClickPos = Position.Empty;
                InfoBase info = cell.Info;
                if (e.Clicks == 1)
                {
                    // raise the info here for a single click
                    if (info != null)
                    {
                        OnPropertyInfoClicked(info);
                    }
                }

                if (info != null)
                {
                    DragStartCell = getCellFromMousePosition(e.Location);
                    if (DragStartCell != null)
                    {
                        DragStartPosition = position;
                        // Blocks until the drop finishes, so GridDragDrop has run before this
                        // method returns.
                        DoDragDrop(info, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
                    }
                }
                else
                {
                    OnPropertyInfoClicked(null);
                }
            }
            else
            {
                // Any other button only records the position.
                rClickPos = position;
            }
        }

        protected override void GridDragDrop(System.Windows.Forms.DragEventArgs e)
        {
            Position destination = grid.DragCellPosition;
            // A drop back onto the starting row is refused, so a register is never relocated onto
            // itself.
            if (destination == Position.Empty || destination.Row == DragStartPosition.Row)
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                // The payload must be of defaultType; anything else leaves the grid unchanged.
                InfoBase info = DragDropHelper.GetFirstObjectOfType(defaultType, e) as InfoBase;
                InfoCell destCell = GetCell(destination) as InfoCell;

                if (info != null)
                {
                    PushUndo();

                    // The effect was chosen in GridDragOver. For example, dragging row 2 onto a
                    // filled row 5 swaps registers 2 and 5, while a Ctrl-drag onto an empty row 5
                    // copies the item there through CopyDefault.
                    if (destCell.Info != null)
                    {
                        // we dropped onto an assigned register, so we always want to swap them
                        smc.RelocateRegister(smc.CurrentAccessType, defaultRegType, DragStartPosition.Row, destination.Row, RegisterSetOptions.SwapDataBlocks);
                    }
                    else
                    {
                        if (e.Effect == DragDropEffects.Move)
                        {
                            // we dropped onto an empty spot within the list, so make sure the grid slot is filled with the register
                            smc.RelocateRegister(smc.CurrentAccessType, defaultRegType, DragStartPosition.Row, destination.Row, RegisterSetOptions.SwapDataBlocks);
                        }
                        else if (e.Effect == DragDropEffects.Copy)
                        {
                            CopyDefault(info, destination.Row);
                        }
                    }

                    // Refills so the grid shows the server's result, then selects the destination
                    // slot.
                    FillCells();
                    Selection.Clear();
                    Selection.Add(new Position(destination.Row == 0 ? 0 : destination.Row, 0));
                }
            }
        }

        /// <summary>
        /// Ctrl gives Copy only while canCopy is true; otherwise any valid drag is a Move. There is
        /// a single data column, so comparing whole positions here matches the row check in
        /// GridDragDrop.
        /// </summary>
        protected override void GridDragOver(DragEventArgs e)
        {
            Position destination = getPositionFromMousePosition(e);
            if (destination == Position.Empty || destination == DragStartPosition)
            {
                e.Effect = DragDropEffects.None;
            }
            else if (DragDropHelper.IsTypePresent(defaultType, e))
            {
                if (canCopy && DragDropHelper.GetKeyStates(e).Contains(Keys.Control))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Delete removes the selected slots and Insert adds a slot at the first selected position,
        /// each after PushUndo and followed by a refill. Ctrl+Z and Ctrl+Y call the subclass undo
        /// and redo, and F5 only refills.
        /// </summary>
        protected override void GridKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    PushUndo();

                    List<int> selectedRegisterIDs = new List<int>();
                    foreach (ICellVirtual selectedCell in SelectedCells)
                    {
                        // The cast assumes every selected cell is an InfoCell.
                        InfoCell ic = (InfoCell)selectedCell;
                        // The cell's row is used directly as the register ID to remove.
                        int regID = ic.Row;
                        selectedRegisterIDs.Add(regID);
                    }
                    
                    deleteRegisterAndData(selectedRegisterIDs);

                    FillCells();

                    Selection.Clear();

                    break;

                case Keys.Insert:
                    PushUndo();

                    if (SelectedPositions.Count > 0)
                    {
                        Position position = SelectedPositions[0];
                        InfoCell cell = GetCell(position) as InfoCell;
                        if (cell != null)
                        {
                            // insert a new register
                            if (smc != null)
                                smc.InsertRegister(smc.CurrentAccessType, defaultRegType, position.Row);
                        }

                        // Runs even when the cell is not an InfoCell or smc is null, so the
                        // subclass is asked for a new item either way.
                        AddDefaultItem(position.Row);

                        FillCells();

                        Selection.Clear();

                        Selection.Add(position);
                    }
                    break;

                case Keys.Z:
                    if (e.Control)
                    {
                        PopUndo();
                    }
                    break;

                case Keys.Y:
                    if (e.Control)
                    {
                        PopRedo();
                    }
                    break;

                case Keys.F5:
                    FillCells();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Unlike OnPropertyInfoClicked, this never raises the event with null.
        /// </summary>
        protected void RaiseInfo(InfoBase info)
        {
            if (info != null)
            {
                if (PropertyInfoClicked != null)
                {
                    PropertyInfoClicked(this, info);
                }
            }
        }

        /// <summary>
        /// Same rule as RaiseInfo, starting from a cell; a null cell or an empty slot raises
        /// nothing.
        /// </summary>
        protected void RaiseInfoFromCell(InfoCell cell)
        {
            if (cell == null)
                return;

            InfoBase info = cell.Info;
            if (info != null)
            {
                if (PropertyInfoClicked != null)
                {
                    PropertyInfoClicked(this, info);
                }
            }
        }

        /// <summary>
        /// ContentUndo clones both lists, so later changes to the lists do not alter the snapshot,
        /// but their entries are shared because SortedList.Clone is shallow.
        /// </summary>
        protected void PushUndo(SortedList data, SortedList registers)
        {
            ContentUndo undo = new ContentUndo(data, registers);
            this.undo.PushUndo<ContentUndo>(undo);
        }

        protected void PopUndo(SortedList data, SortedList registers)
        {
        }

        protected void PopRedo(SortedList data, SortedList registers)
        {
        }

        /// <summary>
        /// Insert and Delete are added before the base commands; subclasses add their own entries
        /// before and after calling this.
        /// </summary>
        protected override void InitializeContextMenu(UIContextMenu menu)
        {
            menu.Commands.Add(new UICommand("Insert", "Insert"));
            menu.Commands.Add(new UICommand("Delete", "Delete"));

            base.InitializeContextMenu(menu);
        }

        /// <summary>
        /// Acts on the row under the popup. Unlike the key handler, this path pushes no undo and
        /// does not refill the grid itself.
        /// </summary>
        protected override void ContextMenuCommandClick(CommandEventArgs e)
        {
            switch (e.Command.Key)
            {
                case "Delete":
                    List<int> selectedRegisterIDs = new List<int>();
                    selectedRegisterIDs.Add(popupPosition.Row);

                    deleteRegisterAndData(selectedRegisterIDs);
                    break;
                case "Insert":
                    if (smc != null)
                        smc.InsertRegister(smc.CurrentAccessType, defaultRegType, popupPosition.Row);
                    break;
                default:
                    base.ContextMenuCommandClick(e);
                    break;
            }
        }

        /// <summary>
        /// Does nothing without smc or with a null or empty ID list. After an attempt, failed or
        /// not, null is raised so the property display holds no stale item.
        /// </summary>
        protected void deleteRegisterAndData(List<int> registerIDs)
        {
            if (smc != null && registerIDs != null && registerIDs.Count > 0)
            {
                bool success = removeRegisterIDAndData(registerIDs);

                if (!success)
                {
                    string msg = "Failed to remove specified register.  Check alert viewer for details";
                    DefaultMessageBox.Show(this, msg, "Unable to Delete", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                OnPropertyInfoClicked(null);

            }
        }

        /// <summary>
        /// Virtual so a subclass can change how removal is done; the default sends all IDs in one
        /// server call and returns its result.
        /// </summary>
        protected virtual bool removeRegisterIDAndData(List<int> registerIDs)
        {
            return smc.RemoveRegisterIDAndData(smc.CurrentAccessType, defaultRegType, registerIDs.ToArray());
        }

        #region Tally functions

        protected void setCellTalliesForInfoType<T>(DrawingData data, Func<T, (bool showRedDot, bool showOrangeDot)> drawingDataHandler) where T : InfoBase
        {
            // General content tally handler
            // This one is for info types where GetInfo only requires the one InfoBase
            // Ex: Sources, Effects, Treatments

            // If drawing data is null we don't have a hope of figuring out if we have a tally
            if (data == null)
                return;

            // this is the number of keyframes, not the number of layers
            int keyFrameStackSize = data.DrawingKeyFrames.Count;
            // Walks every data row; rows without an info of type T keep their current tally.
            int rowCount = DataRows;

            for (int row = 0; row < rowCount; row++)
            {
                InfoCell cell = GetDataCell(row, 0) as InfoCell;
                var info = cell?.Value as T;
                if (info == null)
                {
                    continue;
                }

                var (showRedDot, showOrangeDot) = drawingDataHandler.Invoke(info);

                cell.SetTally(showRedDot, showOrangeDot);
                // Only the source whose name equals ConfigSource is put in config mode; every
                // other source cell is set out of it.
                if (info is SourceInfo)
                    cell.SetConfigMode(info.Name == data.ConfigSource);
            }
        }

        protected void setCellTalliesForInfoType<T>(DrawingData data, Func<DrawingKeyFrame, T, bool> individualLayerHandler) where T : InfoBase
        {
            // General content tally handler
            // This one is for info types where GetInfo requires the DKF
            // Ex: Still Store, Stores, Auxes, Spyder Inputs, Spyder Stores
            if (data == null)
                return;

            // The same index reads both buses, so the keyframe count bounds the preview loop as
            // well; keyframes returned as null are skipped.
            int dkfCount = data.DrawingKeyFrames.Count;

            // Create a list of the PGM & PVW content layers
            List<DrawingKeyFrame> pgmLayers = new List<DrawingKeyFrame>();
            List<DrawingKeyFrame> pvwLayers = new List<DrawingKeyFrame>();
            for (int i = 0; i < dkfCount; i++)
            {
                DrawingKeyFrame dkf = data.GetDrawingKeyFrame(MixerBus.Program, i);
                // A program layer counts only when it is visible and lies in a program pixel
                // space, so a visible layer on a non-program pixel space is left out.
                DrawingPixelSpace pixelSpace = (dkf != null && dkf.Visible) ? data.GetPixelSpace(dkf.PixelSpaceID) : null;
                if (pixelSpace != null && pixelSpace.IsProgram)
                    pgmLayers.Add(dkf);

                // Preview layers need only be visible; no pixel-space check is made.
                dkf = data.GetDrawingKeyFrame(MixerBus.Preview, i);
                if (dkf != null && dkf.Visible)
                    pvwLayers.Add(dkf);
            }

            // Redefine this function to use the above defined arguments, so we don't have to define it more than once
            setCellTalliesForInfoType<T>(data, (T info) =>
            {
                // Each flag is true when any collected layer on that bus satisfies the handler.
                // The layer lists are built once and reused for every row.
                bool showRedDot = pgmLayers.Any(dkf => individualLayerHandler.Invoke(dkf, info));
                bool showOrangeDot = pvwLayers.Any(dkf => individualLayerHandler.Invoke(dkf, info));
                return (showOrangeDot, showRedDot);
            });
        }

        #endregion

        /// <summary>
        /// Invoked after the class has been added to the System Manager display visibility class.
        /// This will only be invoked once.
        /// </summary>
        public virtual void Startup(SystemMgrClient smc)
        {
            // Stored before filling, because FillCells only fetches data while smc is set.
            this.smc = smc;

            if (smc != null)
                FillCells();
        }

        /// <summary>
        /// Invoked before the class has been removed from the System Manager display visibility class.
        /// This will only be invoked once.
        /// </summary>
        public virtual void Shutdown()
        {
            // After this, calls guarded on smc skip the server.
            this.smc = null;
        }

        #endregion

        #region IControlPropertyInfoProvider Members

        public event PropertyInfoHandler PropertyInfoClicked;

        /// <summary>
        /// Passes null through, unlike RaiseInfo.
        /// </summary>
        protected void OnPropertyInfoClicked(InfoBase info)
        {
            if (PropertyInfoClicked != null)
                PropertyInfoClicked(this, info);
        }

        public virtual void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            // Re-populate the grid if we need to, using the dispatched local variables.
            // Not using the passed in object for efficiency reasons. It has extraneous information.
            if ((e.ChangeTypes & RegTypesExtensions.GetDataType(this.defaultRegType)) > 0)
            {
                registerList = smc.GetRegisterList(smc.CurrentAccessType, defaultRegType);
                FillCells();
            }
        }

        public virtual void OnDrawingDataUpdate(DrawingData data)
        {
        }

        public virtual void ScriptFileChangedHandler(ScriptFile scriptFile)
        {
        }

        public virtual void ScriptRun(int scriptID, int cue, bool complete)
        {
        }

        /// <summary>
        /// Rebuilds only when the row count changes. For example, raising MaxSources from 100 to
        /// 200 on a source list sets 200 rows, redimensions the grid and refills it.
        /// </summary>
        public virtual void OnUserOptionsChanged()
        {
            int tempDataRows = getDataRowCount();
            if (tempDataRows != DataRows)
            {
                DataRows = tempDataRows;
                Redim();
                FillCells();
            }
        }

        /// <summary>
        /// Maps the register type to its user maximum; any other type gets 100 rows.
        /// </summary>
        protected virtual int getDataRowCount()
        {
            switch (defaultRegType)
            {
                case RegTypes.Effect:
                    return GlobalSettings.User.MaxEffects;
                case RegTypes.Source:
                    return GlobalSettings.User.MaxSources;
                case RegTypes.Still:
                    return GlobalSettings.User.MaxStills;
                case RegTypes.Treat:
                    return GlobalSettings.User.MaxTreatments;
                case RegTypes.DDR:
                    return GlobalSettings.User.MaxPlayItems;
                default:
                    break;

            }

            // default
            return 100;
        }

        /// <summary>
        /// Only a LayerSelectionInfo is used, and it replaces the stored bus and layers; other
        /// infos are ignored.
        /// </summary>
        public void UserPropertyInfoClicked(InfoBase info)
        {
            if (info is LayerSelectionInfo)
            {
                LayerSelectionInfo selection = info as LayerSelectionInfo;
                SelectedLayers.Clear();
                SelectedBus = selection.Bus;
                foreach (int layer in selection.SelectedLayers)
                    SelectedLayers.Add(layer);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            indicator.Location = new Point(5, -4);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.BackColor = Color.FromArgb(30, 30, 30);
            this.Name = "ContentBase";
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// Snapshot of a data list and a register map, copied when it is built.
    /// </summary>
    public class ContentUndo : ICloneable
    {
        private SortedList data = null;

        private SortedList regMap = null;

        public ContentUndo(SortedList data, SortedList regMap)
        {
            // Both arguments must be non-null. Each clone is shallow, so the lists are new but
            // their entries are shared.
            this.data = data.Clone() as SortedList;
            this.regMap = regMap.Clone() as SortedList;
        }

        #region ICloneable Members

        /// <summary>
        /// Returns this same instance, so clones share the snapshot's lists.
        /// </summary>
        public object Clone()
        {
            return this;
        }

        public SortedList Data
        {
            get { return this.data; }
        }

        public SortedList RegMap
        {
            get { return this.regMap; }
        }

        #endregion
    }
}
