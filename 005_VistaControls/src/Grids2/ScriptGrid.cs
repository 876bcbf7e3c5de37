/*
 * Shows the script the client is viewing as a grid, with layers across and cues down, and keeps it
 * current from the system manager client. Startup stores the client, calls Initialize and then
 * showScript, which reads the script, sources and layer count, resizes the grid and has FillCells
 * rebuild every header and element cell. Script changes and drawing-data updates can arrive off
 * the UI thread, so they re-enter through Invoke before touching cells. Every handler checks smc
 * first, so nothing happens before Startup or after Shutdown. A single left click on a cell raises
 * PropertyInfoClicked with that cell's info.
 */
using System;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls.Grids2.Cells;
using Vista.SystemManager;
using Vista.SystemManager.Net;

namespace Vista.Controls.Grids2
{
    /// <summary>
    /// Shows the script being viewed (SystemMgrClient.ViewScriptID): a header row with one layer
    /// cell per layer, a header column with one row per cue, and each script element as a cell
    /// spanning its cues and layers, drawn by ElementBaseView. The indicator marks the last cue
    /// run.
    /// </summary>
    public class ScriptGrid : GridBase, IControl, IControlPropertyInfoProvider, IControlScriptConsumer,
        IControlDrawingDataUpdateConsumer, IControlClientDataObjectChangedConsumer
    {
        /// <summary>
        /// Used only to re-enter the matching handler on the UI thread through Invoke.
        /// </summary>
        private delegate void DrawingDataHandler(DrawingData data);
        private delegate void ScriptFileHandler(ScriptFile script);

        /// <summary>
        /// Null both before Startup and after Shutdown; every handler returns early while it is
        /// null.
        /// </summary>
        private SystemMgrClient smc;
        /// <summary>
        /// Null when no script is viewed; FillCells then builds only the layer header row.
        /// </summary>
        private ScriptFile script;
        private SourceSortedList sourceList;
        private InfoView cueView;
        private ScriptLayerView layerView;
        private ElementBaseView elementView;
        private ElementController elementController;

        public event PropertyInfoHandler PropertyInfoClicked;

        /// <summary>
        /// One header row holds the layer cells and one header column holds the cue cells, so data
        /// cell (cue, layer) sits below and to the right of both.
        /// </summary>
        public ScriptGrid() : base()
        {
            HeaderRows = 1;
            HeaderCols = 1;
            HeaderColWidth = 60;
            DataColWidth = 100;
            RowHeight = 40;
            IndicatorVisible = true;
        }

        /// <summary>The sources of the current server, for the element thumbnails.</summary>
        public SourceSortedList SourceList
        {
            get { return sourceList; }
        }

        /// <summary>The viewed script's element shown in the given cell, or null.</summary>
        public ElementBase GetElement(InfoCell cell)
        {
            // A cell whose info is not a ScriptElementBaseInfo, such as a cue or layer header,
            // gives null.
            return cell == null ? null : GetElement(cell.Info as ScriptElementBaseInfo);
        }

        /// <summary>The viewed script's element at the info's start cue and layer, or null.</summary>
        public ElementBase GetElement(ScriptElementBaseInfo info)
        {
            // An info built for another script, for example from a cell made before the viewed
            // script changed, gives null rather than an element of the current script.
            if (info == null || script == null || info.ScriptID != script.ID)
                return null;
            return script.GetElement(info.StartCue, info.StartLayer);
        }

        /// <summary>
        /// These views and the one controller are shared by all the cells that FillCells creates.
        /// </summary>
        protected override void CreateViews()
        {
            base.CreateViews();
            cueView = new InfoView(false, false, false);
            layerView = new ScriptLayerView();
            elementView = new ElementBaseView(this);
            elementController = new ElementController(this);
        }

        public override void FillCells()
        {
            base.FillCells();

            if (smc == null)
                return;

            // The header cells are offset by HeaderCols, so layer 0 goes in column 1 and column 0
            // is left for the cue names. These cells are built even when no script is viewed.
            for (int layer = 0; layer < DataCols; layer++)
                SetHeaderCell(0, layer + HeaderCols, new LayerCell(layerView, new LayerSelectionInfo(layer)));

            if (script == null)
                return;

            // The corner cell stands for the script itself.
            SetHeaderCell(0, 0, new InfoCell(cueView, new ScriptInfo(script)));
            for (int cue = 0; cue < DataRows; cue++)
            {
                string name = script.GetCueName(cue);
                // An unnamed cue falls back to its number, so cue 3 shows as "Cue 3"; the cue
                // number is both its index and its ID.
                SetHeaderCell(cue + HeaderRows, 0, new InfoCell(cueView, new InfoBase(string.IsNullOrEmpty(name) ? "Cue " + cue : name, cue)));
            }

            foreach (ElementBase element in script.Elements.Values)
            {
                // The cells the element spans are emptied first, so the span covers no other cell.
                for (int cue = element.StartCue; cue < element.StartCue + element.NumCues; cue++)
                    for (int layer = element.StartLayer; layer < element.StartLayer + element.NumLayers; layer++)
                        SetDataCell(cue, layer, null);

                InfoCell cell = new InfoCell(elementView, new ScriptElementBaseInfo(script.ID, element));
                cell.Controller = elementController;
                // The cell spans NumCues rows and NumLayers columns, so an element starting at cue
                // 2, layer 1 with 3 cues and 2 layers covers cues 2 to 4 on layers 1 and 2.
                SetDataCell(element.StartCue, element.StartLayer, cell, element.NumCues, element.NumLayers);
            }

            // Runs the resize handling again for the new row and column counts, then repaints.
            OnResize(EventArgs.Empty);
            Invalidate();
        }

        /// <summary>
        /// Reads the viewed script, the sources and the layer count again and rebuilds the cells.
        /// </summary>
        private void showScript(ScriptFile scriptFile)
        {
            // The order matters here: DataCols and DataRows are set before Redim, and Redim runs
            // before FillCells, because FillCells loops over those counts. Math.Max keeps at least
            // one layer column even when the server reports none. A null script gives zero rows
            // and puts the indicator at -1.
            script = scriptFile;
            sourceList = smc.GetSources(smc.CurrentAccessType);
            DataCols = Math.Max(1, smc.GetLayerCount(smc.CurrentAccessType));
            DataRows = script != null ? script.CueCount : 0;
            Redim();
            FillCells();
            SetIndicatorToRowBottom(script != null ? smc.ViewCue : -1);
        }

        /// <summary>
        /// Only a single left click counts; double clicks and other buttons raise nothing, and
        /// neither does a cell without info.
        /// </summary>
        protected override void GridMouseDown(MouseEventArgs e)
        {
            if (e.Clicks == 1 && e.Button == MouseButtons.Left)
            {
                InfoCell cell = getCellFromMousePosition(e.Location) as InfoCell;
                if (cell != null && cell.Info != null)
                    OnPropertyInfoClicked(cell.Info);
            }
        }

        protected void OnPropertyInfoClicked(InfoBase info)
        {
            PropertyInfoClicked?.Invoke(this, info);
        }

        #region IControl

        /// <summary>
        /// Shutdown first drops any earlier client's script and sources. A null client leaves the
        /// grid shut down.
        /// </summary>
        public void Startup(SystemMgrClient smc)
        {
            Shutdown();
            this.smc = smc;
            if (smc == null)
                return;

            Initialize();
            showScript(smc.GetViewScript(smc.CurrentAccessType));
            OnDrawingDataUpdate(smc.GetDrawingData(smc.CurrentAccessType));
        }

        /// <summary>
        /// Only the references are cleared; the cells stay until the next FillCells.
        /// </summary>
        public void Shutdown()
        {
            smc = null;
            script = null;
            sourceList = null;
        }

        #endregion

        #region IControlScriptConsumer

        /// <summary>
        /// Changes to any script other than the viewed one are ignored. The Invoke call re-runs
        /// this method on the UI thread, where the checks are repeated.
        /// </summary>
        public void ScriptFileChangedHandler(ScriptFile scriptFile)
        {
            if (smc == null || scriptFile == null || scriptFile.ID != smc.ViewScriptID)
                return;

            if (InvokeRequired)
                Invoke(new ScriptFileHandler(ScriptFileChangedHandler), new object[] { scriptFile });
            else
                showScript(scriptFile);
        }

        /// <summary>
        /// Moves the indicator to the cue just run, but only for the viewed script; complete is not
        /// used.
        /// </summary>
        public void ScriptRun(int scriptID, int cue, bool complete)
        {
            if (script != null && script.ID == scriptID)
                SetIndicatorToRowBottom(cue);
        }

        #endregion

        #region IControlDrawingDataUpdateConsumer

        public void OnDrawingDataUpdate(DrawingData data)
        {
            if (data == null || smc == null)
                return;

            // Invoke needs a window handle, so an update that comes off the UI thread before the
            // handle exists is dropped.
            if (InvokeRequired)
            {
                if (IsHandleCreated)
                    Invoke(new DrawingDataHandler(OnDrawingDataUpdate), new object[] { data });
                return;
            }

            layerView.DrawingData = data;
            elementView.DrawingData = data;
            // Refreshes only the layer header cells; the ?. operator skips a missing cell or one
            // that is not an InfoCell.
            for (int layer = 0; layer < DataCols; layer++)
                (GetHeaderCell(0, layer + HeaderCols) as InfoCell)?.UpdateFromDrawingData(data);
        }

        #endregion

        #region IControlClientDataObjectChangedConsumer

        public void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            // Only a change that includes the Sources flag reloads the list; Invalidate(true)
            // repaints the child controls as well.
            if (smc != null && (e.ChangeTypes & DataTypes.Sources) > 0)
            {
                sourceList = smc.GetSources(smc.CurrentAccessType);
                Invalidate(true);
            }
        }

        #endregion
    }
}
