/*
 * Shows the system's layout as a grid with one column block per renewal group. Each block has a
 * frame-config cell across its top, a row of program outputs, operator-monitor outputs spanning
 * down to the bottom, one row of program and one of preview pixel spaces per stackup, and layer
 * cells wrapped into the rows at the bottom. OnDrawingDataUpdate is the way new data comes in: it
 * refreshes the views and the RenewalGroupMap, recomputes the section row counts when the stackups
 * change or a rebuild is forced, then calls Redim and FillCells, and finally refreshes every data
 * cell from the data. Startup must run first so the SystemMgrClient is set, because clicks, drags
 * and context-menu commands all go through it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls.Grids2.Cells;
using Vista.Controls.InfoObjects;
using Vista.Net;
using FenvoRix;
using Vista.Drawing;
using Vista.Diagnostics;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.Grids2
{
  public class SystemLayoutGrid : GridBase, IControl, IControlPropertyInfoProvider, IControlDrawingDataUpdateConsumer, IControlClientDataObjectChangedConsumer
  {
    #region Delegates
    /// <summary>
    /// Matches OnDrawingDataUpdate so the call can be marshalled onto the UI thread with Invoke.
    /// </summary>
    private delegate void DrawingDataHandler(DrawingData data);
    #endregion

    #region Constants
    /// <summary>
    /// These names are both the row-header labels and the keys of rowCountsByName.
    /// </summary>
    const string frameGroupName = "Frame Group";
    const string outputName = "Outputs";
    const string pgmPixelSpaceName = "PixelSpaces";
    const string pvwPixelSpaceName = "Preview";
    const string layerName = "Layer";
    #endregion

    #region Private Fields
    /// <summary>
    /// Rows used by each grid section, keyed by section name; their sum is DataRows.
    /// OnDrawingDataUpdate recomputes the pixel-space and layer counts, and the frame-group and
    /// output counts stay at 1. Header rows follow the order in which the keys are enumerated.
    /// </summary>
    Dictionary<string, int> rowCountsByName = new Dictionary<string, int>();
    List<Vista.Controls.DisplaySimulator.PixelSpaceStackup> pixelSpaceStackups;
    /// <summary>
    /// At -1 FillCells lays out every renewal group side by side; a non-negative value shows only
    /// that group, starting at column 0.
    /// </summary>
    int renewalGroupShown = -1;
    InfoView rowHeaderView;
    RenewalGroupMap map;
    SystemMgrClient smc;
    DrawingData data;
    /// <summary>
    /// Set by Startup and OnDataObjectChanged so the next drawing-data update rebuilds the grid
    /// even when the stackups have not changed.
    /// </summary>
    bool forceUpdate;
    InfoView frameConfigView;
    InfoView dx4View, outView;
    InfoView psView;
    InfoView layerView;
    #endregion

    #region Context Menu Fields
    /// <summary>
    /// Every item is added to the menu once, and ContextMenuPopup shows only the list that matches
    /// the clicked cell's info type.
    /// </summary>
    List<Janus.Windows.UI.CommandBars.UICommand> pixelSpaceContextItems = new List<Janus.Windows.UI.CommandBars.UICommand>();
    List<Janus.Windows.UI.CommandBars.UICommand> layerContextItems = new List<Janus.Windows.UI.CommandBars.UICommand>();
    List<Janus.Windows.UI.CommandBars.UICommand> outputContextItems = new List<Janus.Windows.UI.CommandBars.UICommand>();
    #endregion

    #region Events
    public event PropertyInfoHandler PropertyInfoClicked;
    #endregion

    #region Constructor
    public SystemLayoutGrid() : base()
    {
      // Each section starts with one row so the grid has its row headers before any drawing data
      // arrives.
      rowCountsByName.Add(frameGroupName, 1);
      rowCountsByName.Add(outputName, 1);
      rowCountsByName.Add(pgmPixelSpaceName, 1);
      rowCountsByName.Add(pvwPixelSpaceName, 1);
      rowCountsByName.Add(layerName, 1);
      HeaderColWidth = 80;
      DataColWidth = 100;
      RowHeight = 40;
    }
    #endregion

    #region Methods (Overriden)
    /// <summary>
    /// Returns right after the base fill when data or map is missing. Otherwise it writes one
    /// header cell per data row and then lays out the renewal groups.
    /// </summary>
    public override void FillCells()
    {
      base.FillCells();

      if(data == null || map == null)
        return;

      int rowIndex = 0;
      foreach(string name in rowCountsByName.Keys)
      {
        int count = rowCountsByName[name];
        for(int i = 0; i < count; i++)
        {
          // Only a section's first row carries its name. With three layer rows, for example, the
          // header shows "Layer" and then two blank cells.
          string str = i == 0 ? name : string.Empty;
          InfoCell cell = new InfoCell(rowHeaderView, new InfoBase(str, rowIndex));
          SetHeaderCell(rowIndex++, 0, cell);
        }
      }

      if(renewalGroupShown < 0)
      {
        int totalRGCount = map.RenewalGroupCount();
        int startCol = 0;
        for(int RG = 0; RG < totalRGCount; RG++)
        {
          // Each group starts where the previous one ended: if group 0 fills columns 0–2, group 1
          // starts at column 3.
          startCol = layoutRenewalGroup(RG, startCol);
        }
      }
      else
      {
        layoutRenewalGroup(renewalGroupShown, 0);
      }

      // Recomputes sizes and scrolling for the cells just placed before repainting.
      OnResize(EventArgs.Empty);
      Invalidate();
    }

    protected override void CreateViews()
    {
      base.CreateViews();
      rowHeaderView = new InfoView(false, false, false);
      frameConfigView = new InfoView(false, false, false);
      dx4View = new OutputView();
      outView = new OutputView();
      psView = new PixelSpaceView();
      layerView = new PatchLayerView();
    }
    #endregion

    #region Methods
    /// <summary>
    /// smc must be non-null, because the current drawing data is pulled from it straight away.
    /// forceUpdate makes that first update rebuild the grid regardless of the stackups.
    /// </summary>
    public void Startup(SystemMgrClient smc)
    {
      Shutdown();
      this.smc = smc;
      forceUpdate = true;

      HeaderCols = 1;
      HeaderRows = 0;

      AutoSizeColumns = true;
      AutoSizeRows = true;

      Initialize();

      OnDrawingDataUpdate(smc.GetDrawingData(smc.CurrentAccessType));
      OnResize(EventArgs.Empty);
    }

    public void Shutdown()
    {
    }

    /// <summary>
    /// Total data rows across all sections; for example, 1+1+2+1+3 gives 8.
    /// </summary>
    protected int getDataRowCount()
    {
      int rowCount = 0;
      foreach(string name in rowCountsByName.Keys)
        rowCount += rowCountsByName[name];
      return rowCount;
    }

    /// <summary>
    /// Counts the rectangles of each output rather than the outputs themselves. An ID of -1 counts
    /// the outputs of every renewal group.
    /// </summary>
    protected int getDataColumnCount(int renewalGroupID)
    {
      int colCount = 0;
      if(data != null)
      {
        foreach(DrawingOutput output in data.Outputs)
        {
          if(output.RenewalMasterFrameID == renewalGroupID || renewalGroupID == -1)
            colCount += output.Rectangles.Count;
        }
      }
      return colCount;
    }

    protected int getDataColumnCount()
    {
      return getDataColumnCount(-1);
    }

    /// <summary>
    /// Places one renewal group's cells from startCol and returns the column just past its output
    /// columns, which is where the next group starts. Without data, map or stackups it places
    /// nothing and returns startCol, so later groups are not shifted.
    /// </summary>
    private int layoutRenewalGroup(int renewalGroup, int startCol)
    {
      if (data == null || map == null || pixelSpaceStackups == null)
        return startCol;

      int masterFrameID = map.GetMasterFrameID(renewalGroup);
      // The total data row count, used to stretch the operator-monitor cells down to the bottom
      // row.
      int dataRow = getDataRowCount();

      // Skip the FCR row.
      int dataRowStart = 1;
      int dataCol = startCol;
      int dataColEnd = startCol;

      //Get a count of Virtual PixelSpaces for each Pixelspace Used.
      Dictionary<int, int> psCountsPerVirtualPS = new Dictionary<int, int>();
      // For each output in this group, takes the scaled source rectangle for scaled outputs and
      // the output rectangle otherwise, and counts one hit for every pixel space it touches. An
      // output overlapping two pixel spaces counts for both. Program pixel spaces with no hit get
      // no cell.
      foreach(int outputIndex in map.Outputs.Keys)
      {
        if(map.Outputs[outputIndex] == masterFrameID)
        {
          DrawingOutput output = data.Outputs[outputIndex];
          System.Drawing.Rectangle rect = output.OutputMode == OutputMode.Scaled ? output.ScaledSource : output.Rectangle;
          //Find out which PS this virtual PS is in.
          foreach (PixelSpace ps in data.PixelSpaces.Values)
          {
            if (ps.IsTouching(rect))
            {
              int id = ps.ID;
              if(!psCountsPerVirtualPS.ContainsKey(id))
                psCountsPerVirtualPS.Add(id, 0);
              psCountsPerVirtualPS[id]++;
            }
          }
        }
      }

      // Add pgm outputs.
      foreach(int outputIndex in map.Outputs.Keys)
      {
        if(map.Outputs[outputIndex] == masterFrameID)
        {
          DrawingOutput output = data.Outputs[outputIndex];
          SpyderOutputInfo info = new SpyderOutputInfo(outputIndex, output);
          OutputCell cell = new OutputCell(outView, info);
          // Program outputs go in data row 1, one column each.
          SetDataCell(dataRowStart, dataCol++, cell);
        }
      }

      // Add multiviewer (operator monitor) outputs.
      foreach(int outputIndex in map.OpMonOutputs.Keys)
      {
        if(map.OpMonOutputs[outputIndex] == masterFrameID)
        {
          DrawingOutput output = data.Outputs[outputIndex];
          SpyderOutputInfo info = new SpyderOutputInfo(outputIndex, output);
          OutputCell cell = new OutputCell(outView, info);
          
          // Operator-monitor outputs span from row 1 to the bottom: with 8 data rows the cell
          // covers rows 1 to 7.
          SetDataCell(dataRowStart, dataCol++, cell, dataRow - dataRowStart, 1);
          cell.Invalidate();
        }
      }

      // The group's width is its program plus operator-monitor output columns; pixel-space and
      // layer rows reuse these columns.
      dataColEnd = dataCol;

      Dictionary<int, int> pixelSpacesSorted = new Dictionary<int, int>();
      // Add program PixelSpaces.
      foreach(Vista.Controls.DisplaySimulator.PixelSpaceStackup pixelSpaceStackup in pixelSpaceStackups)
      {
        // Each stackup with program content gets its own row, filled from the group's first
        // column.
        if (!pixelSpaceStackup.ContainsProgram())
          continue;
        dataCol = startCol;
        dataRowStart++;
        foreach (int pixelSpaceID in map.PgmPixelSpaces.Keys)
        {
          if(map.PgmPixelSpaces[pixelSpaceID] == masterFrameID && pixelSpaceStackup.ContainsPixelSpaceID(pixelSpaceID))
          {
            if (psCountsPerVirtualPS.ContainsKey(pixelSpaceID))
            {
              int psCount = psCountsPerVirtualPS[pixelSpaceID];
              PixelSpaceInfo info = new PixelSpaceInfo(data.GetPixelSpace(pixelSpaceID));
              PixelSpaceCell cell = new PixelSpaceCell(psView, info);
              SetDataCell(dataRowStart, dataCol++, cell, 1, 1);
              // Records which program pixel spaces were placed, so the preview pass shows a
              // preview pixel space only when its program counterpart has a cell.
              pixelSpacesSorted[pixelSpaceID] = psCount;
            }
          }
        }
      }

      // Add preview PixelSpaces.
      foreach(Vista.Controls.DisplaySimulator.PixelSpaceStackup pixelSpaceStackup in pixelSpaceStackups)
      {
        if (!pixelSpaceStackup.ContainsPreview())
          continue;
        dataCol = startCol;
        dataRowStart++;
        foreach(int pixelSpaceID in map.PvwPixelSpaces.Keys) 
        {
          if(map.PvwPixelSpaces[pixelSpaceID] == masterFrameID && pixelSpaceStackup.ContainsPixelSpaceID(pixelSpaceID))
          {
            // Finds the program pixel space that belongs to this preview ID; previews without one,
            // or whose program pixel space was not placed, are left out.
            PixelSpace pgmPixelSpace = data.GetProgramPixelSpace(pixelSpaceID);
            if (pgmPixelSpace != null)
            {
              if (pixelSpacesSorted.ContainsKey(pgmPixelSpace.ID))
              {
                PixelSpaceInfo info = new PixelSpaceInfo(data.GetPixelSpace(pixelSpaceID));
                PixelSpaceCell cell = new PixelSpaceCell(psView, info);
                SetDataCell(dataRowStart, dataCol++, cell, 1, 1);
              }
            }
          }
        }
      }

      int renewalGroupColCount = dataColEnd - startCol;

      // Adjust column count by the reserved pixel spaces.
      int rowCountMinusReservedPixelSpaces = renewalGroupColCount - map.GetCountInRenewalGroupByType(masterFrameID, RenewalGroupResourceType.ReservedPixelSpace);

      // Add layers.
      int layerRows = rowCountsByName[layerName];
      // Moves to the bottom row of the layer section. Layers fill that row left to right and then
      // move one row up: with 4 usable columns, 6 layers put four on the bottom row and two on the
      // row above.
      dataRowStart += layerRows;

      int layerCol = 0;
      foreach(int layerIndex in map.Layers.Keys)
      {
        if(map.Layers[layerIndex] == masterFrameID)
        {
          LayerSelectionInfo info = new LayerSelectionInfo(new int[] { layerIndex });
          LayerCell cell = new LayerCell(layerView, info);
          cell.UpdateFromDrawingData(data);
          SetDataCell(dataRowStart, startCol + layerCol, cell, 1, 1);
          layerCol++;
          if(layerCol >= rowCountMinusReservedPixelSpaces)
          {
            layerCol = 0;
            dataRowStart--;
          }
        }
      }

      // Placed last, once the group's width is known, so the frame-config cell spans all of its
      // columns in row 0.
      SetDataCell(0, startCol, new FrameConfigCell(frameConfigView, new FrameConfigInfo(renewalGroup, masterFrameID)), 1, renewalGroupColCount);
      return dataColEnd;
    }

    public override void FillDataCell(int dataRow, int dataCol)
    {
      // Resets the position to an empty single cell.
      SetDataCell(dataRow, dataCol, null, 1, 1);
    }
    #endregion

    #region Grid Events and Methods
    /// <summary>
    /// A single left click reports the cell's info to PropertyInfoClicked listeners and then starts
    /// a drag with the effects that InfoDragDrop.Begin allows. DoDragDrop does not return until the
    /// drag ends.
    /// </summary>
    protected override void GridMouseDown(MouseEventArgs e)
    {
      if(e.Clicks == 1 && e.Button == MouseButtons.Left)
      {
        InfoCell cell = getCellFromMousePosition(e.Location) as InfoCell;
        if(cell != null)
        {
          OnPropertyInfoClicked(cell.Info);
          DragDropEffects effects = InfoDragDrop.Begin(smc, cell.Info);
          DoDragDropInfo(cell.Info, effects);
        }
      }
    }

    protected override void GridDragOver(DragEventArgs e)
    {
      InfoCell cell = getCellFromMousePosition(e) as InfoCell;
      // Outside an info cell, a null info is passed so InfoDragDrop decides the effect without a
      // target.
      e.Effect = InfoDragDrop.DragOver(this, smc, e, cell?.Info);
    }

    protected override void GridDragDrop(DragEventArgs e)
    {
      InfoCell cell = getCellFromMousePosition(e) as InfoCell;
      InfoDragDrop.DragDrop(this, smc, e, cell?.Info);
    }

    /// <summary>
    /// Public so the drag can be started on this control with a given info and effects.
    /// </summary>
    public void DoDragDropInfo(InfoBase info, DragDropEffects effects)
    {
      DoDragDrop(info, effects);
    }

    /// <summary>
    /// Null until Startup has run.
    /// </summary>
    public SystemMgrClient GetSMC()
    {
      return smc;
    }

    /// <summary>
    /// Raised with the grid as the sender.
    /// </summary>
    protected void OnPropertyInfoClicked(InfoBase info)
    {
      if(PropertyInfoClicked != null)
        PropertyInfoClicked(this, info);
    }
    #endregion

    #region Interface Implementations
    // IControlDrawingDataUpdateConsumer
    public void OnDrawingDataUpdate(DrawingData data)
    {
      //Don't run the update unless some data was actually given
      if(data == null)
        return;

      // Calls from other threads are run synchronously on the UI thread. Before the handle exists,
      // Created is false and the update runs on the calling thread.
      if(Created && InvokeRequired)
      {
        Invoke(new DrawingDataHandler(OnDrawingDataUpdate), new object[] { data });
      }
      else
      {
        // Views get the data before any rebuild so newly created cells draw from it.
        layerView.DrawingData = data;
        outView.DrawingData = data;
        dx4View.DrawingData = data;
        psView.DrawingData = data;

        this.data = data;
        try
        {
          // The map is built once and then updated in place.
          if(map == null)
            map = new RenewalGroupMap(data);
          else
            map.Update(data);

          List<Vista.Controls.DisplaySimulator.PixelSpaceStackup> newPixelSpaceStackups = Vista.Controls.DisplaySimulator.PixelSpaceStackup.GetStackups(data);
          // A full rebuild (Redim and FillCells) happens only on the first update, when the
          // stackups differ or when forced; otherwise the existing cells are kept and just
          // refreshed below.
          if(pixelSpaceStackups == null || !Vista.Controls.DisplaySimulator.PixelSpaceStackup.AreEqual(newPixelSpaceStackups, pixelSpaceStackups) || forceUpdate)
          {
            forceUpdate = false;
            pixelSpaceStackups = newPixelSpaceStackups;

            int pgmCount = 0;
            int pvwCount = 0;
            foreach(Vista.Controls.DisplaySimulator.PixelSpaceStackup stackup in newPixelSpaceStackups)
            {
              if (stackup.ContainsProgram())
                pgmCount++;
              if (stackup.ContainsPreview())
                pvwCount++;
            }

            // Row counts must be set before DataRows is computed and Redim runs, or the grid would
            // be sized for the old sections.
            rowCountsByName[pgmPixelSpaceName] = pgmCount;
            rowCountsByName[pvwPixelSpaceName] = pvwCount;
            // Relies on this.data and map already holding the new data.
            rowCountsByName[layerName] = getLayerRowsRequired();
            DataCols = getDataColumnCount();
            DataRows = getDataRowCount();
            Redim();
            FillCells();
          }

          //Update the info objects with the new data
          layerView.DrawingData = data;
          // Refreshes every data cell in place; cells that are not InfoCells are skipped.
          int numberOfColumns = DataCols;
          int numberOfRows = DataRows;
          for(int row = 0; row < numberOfRows; row++)
          {
            for(int col = 0; col < numberOfColumns; col++)
            {
              InfoCell cell = GetDataCell(row, col) as InfoCell;
              if(cell != null)
                cell.UpdateFromDrawingData(data);
            }
          }
        }
        catch(Exception e)
        {
          // Errors from building the map or stackups, or from updating cells, are logged and not
          // rethrown, so the caller of the update carries on.
          TraceQueue.Error(this, e, "Exception in DrawingDataUpdate: " + e.Message);
        }
      }
    }

    /// <summary>
    /// Counts drawing keyframes per renewal master frame as that group's layer count and returns
    /// the most layer rows any group needs. Without data it returns 1; if no group has keyframes it
    /// returns 0. Needs map to be set, as OnDrawingDataUpdate ensures.
    /// </summary>
    private int getLayerRowsRequired()
    {
      if(data == null)
        return 1;
      SortedList<int, int> counts = new SortedList<int, int>();
      foreach(DrawingKeyFrame dkf in data.DrawingKeyFrames.Values)
      {
        int frameID = dkf.RenewMasterFrameID;
        if(!counts.ContainsKey(frameID))
          counts.Add(frameID, 0);
        counts[frameID]++;
      }

      int rows = 0;
      int renewalGroupCount = map.RenewalGroupCount();
      for(int RG = 0; RG < renewalGroupCount; RG++)
      {
        int renewMasterFrameID = map.GetMasterFrameID(RG);
        int max;
        if(!counts.TryGetValue(renewMasterFrameID, out max))
          continue;

        // Layer rows are sized for the renewal group needing the most rows, so every other
        // group's layers fit in the same number of rows.
        int numberOfColumns = getDataColumnCount(renewMasterFrameID);
        numberOfColumns -= map.GetCountInRenewalGroupByType(renewMasterFrameID, RenewalGroupResourceType.ReservedPixelSpace);
        // A group with no usable columns is treated as one column, which avoids dividing by zero
        // and gives one row per layer.
        if(numberOfColumns == 0)
          numberOfColumns++;

        // Ceiling division of the group's layer count by its usable columns. For example, 10
        // layers over 4 columns gives 10 / 4 = 2 with a remainder, so 3 rows.
        int groupRows = max / numberOfColumns;
        if((max % numberOfColumns) != 0)
          groupRows++;
        if(groupRows > rows)
          rows = groupRows;
      }

      return rows;
    }

    // IControlClientDataObjectChangedConsumer
    public void OnDataObjectChanged(DataObjectChangedEventArgs e)
    {
      // Only marks the grid; the rebuild happens on the next drawing-data update.
      forceUpdate = true;
    }
    #endregion

    #region Context Menu Methods
    /// <summary>
    /// Command keys set here are what ContextMenuCommandClick dispatches on and what
    /// menuItemIsInList compares.
    /// </summary>
    protected override void InitializeContextMenu(Janus.Windows.UI.CommandBars.UIContextMenu menu)
    {
      pixelSpaceContextItems.Add(new Janus.Windows.UI.CommandBars.UICommand("Delete", "Delete PixelSpace"));
      layerContextItems.Add(new Janus.Windows.UI.CommandBars.UICommand("ToggleFreeze", "Freeze"));
      layerContextItems.Add(new Janus.Windows.UI.CommandBars.UICommand("ToggleAlwaysRelative", "Always Relative"));
      layerContextItems.Add(new Janus.Windows.UI.CommandBars.UICommand("ToggleLock", "Lock"));
      outputContextItems.Add(new Janus.Windows.UI.CommandBars.UICommand("SetConfigOutput", "Configuration Output"));
      outputContextItems.Add(new Janus.Windows.UI.CommandBars.UICommand("ShowOverlay", "Show OpMon Overlay", Janus.Windows.UI.CommandBars.CommandType.ToggleButton) { ImageIndex = 12 });
      outputContextItems.Add(new Janus.Windows.UI.CommandBars.UICommand("Seperator", "-", Janus.Windows.UI.CommandBars.CommandType.Separator));
      outputContextItems.Add(new Janus.Windows.UI.CommandBars.UICommand("LoadOutputImage", "Load Image (Unscaled)"));
      outputContextItems.Add(new Janus.Windows.UI.CommandBars.UICommand("ClearOutputImage", "Clear Image on Output"));

      foreach (Janus.Windows.UI.CommandBars.UICommand menuItem in pixelSpaceContextItems)
        menu.Commands.Add(menuItem);
      foreach (Janus.Windows.UI.CommandBars.UICommand menuItem in layerContextItems)
        menu.Commands.Add(menuItem);
      foreach (Janus.Windows.UI.CommandBars.UICommand menuItem in outputContextItems)
        menu.Commands.Add(menuItem);
    }

    /// <summary>
    /// Acts on the info of the cell the menu was opened on. It does nothing without a client or
    /// without an info cell.
    /// </summary>
    protected override void ContextMenuCommandClick(Janus.Windows.UI.CommandBars.CommandEventArgs e)
    {
      if(smc == null)
        return;

      string command = e.Command.Key;
      InfoCell popupInfoCell = popupCell as InfoCell;
      if(popupInfoCell == null || popupInfoCell.Info == null)
        return;

      InfoBase info = popupInfoCell.Info;

      if(command == "Add")
      {
        using(Vista.Controls.Generic.AddPixelSpaceDialog addPixelSpaceDialog = new Vista.Controls.Generic.AddPixelSpaceDialog(smc))
        {
          addPixelSpaceDialog.ShowDialog(ParentForm);
        }
      }
      else if(command == "Delete")
      {
        if(info is PixelSpaceInfo)
        {
          // Removal is sent only after the user confirms with Yes.
          string message = "Deleting a PixelSpace cannot be undone.\r\n\r\nAre you sure you want to continue?";
          DialogResult result = DefaultMessageBox.Show(this, message, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
          if(result == DialogResult.Yes)
            smc.RemovePixelSpace(smc.CurrentAccessType, info.ID);
        }
      }
      else if(command == "ToggleFreeze")
      {
        // Each layer toggle reads the current program keyframe and sends the opposite state; with
        // no keyframe or no data nothing is sent.
        DrawingKeyFrame dkf = data?.GetDrawingKeyFrame(MixerBus.Program, info.ID );
        if(dkf != null)
        {
          bool freeze = !dkf.IsFrozen;
          smc.LayerFreeze(smc.CurrentAccessType, MixerBus.Program, info.ID, freeze);
        }
      }
      else if(command == "ToggleAlwaysRelative")
      {
        DrawingKeyFrame dkf = data?.GetDrawingKeyFrame(MixerBus.Program, info.ID );
        if(dkf != null)
        {
          bool alwaysRelative = !dkf.AlwaysRelative;
          smc.LayerAlwaysRelative(smc.CurrentAccessType, info.ID, alwaysRelative);
        }
      }
      else if(command == "ToggleLock")
      {
        DrawingKeyFrame dkf = data?.GetDrawingKeyFrame(MixerBus.Program, info.ID );
        if(dkf != null)
        {
          bool locked = !dkf.IsLocked;
          smc.SetLayerLock(smc.CurrentAccessType, info.ID, locked);
        }
      }
      else if(command == "SetConfigOutput")
      {
        if(info is SpyderOutputInfo) //SpyderOutput
        {
          SpyderOutputInfo spyderOutput = (SpyderOutputInfo)info;
          // Choosing the current configuration output again clears it by sending -1.
          if((data.ConfigOutput == spyderOutput.ID)) //It's already selected
          {
            smc.SetConfigurationOutput(smc.CurrentAccessType, -1);
          }
          else //It's not.
          {
            //Users don't like the flash of the overlay on the screen when switching outputs.
            bool readD = data.OpMonOverlay;
            // readD keeps the overlay state from before the switch, so the overlay is turned back
            // on only if it was on; the 20 ms pause lies between turning it off and changing the
            // output.
            if(readD)
            {
              smc.SetOpMonOverlay(smc.CurrentAccessType, false);
              System.Threading.Thread.Sleep(20);
            }
            smc.SetConfigurationOutput(smc.CurrentAccessType, info.ID);
            if(readD)
              smc.SetOpMonOverlay(smc.CurrentAccessType, true);
          }
        }
        else
        {
          // Reached when the clicked info is not a SpyderOutputInfo.
          string message = "The selected output does not support the capabilities required to work as a configuration output.";
          DefaultMessageBox.Show(this, message, "Unable to Configure");
        }
      }
      else if(command == "LoadOutputImage")
      {
        // An empty or null path leaves the output unchanged.
        string fullPath = Generic.OpenSaveDialog.OpenFile(ParentForm, FileType.Image);
        if(!string.IsNullOrEmpty(fullPath))
          smc.LoadStillOnOutput(smc.CurrentAccessType, info.ID, fullPath, GlobalSettings.User.AlwaysSaveTestPatternToStillList);
      }
      else if(command == "ClearOutputImage")
      {
        smc.ClearStillOnOutput(smc.CurrentAccessType, info.ID);
      }
      else if(command == "ShowOverlay")
      {
        // Toggles based on the overlay state in the last received drawing data.
        if(smc != null && data != null)
          smc.SetOpMonOverlay(smc.CurrentAccessType, !data.OpMonOverlay);
      }
    }

    /// <summary>
    /// Chooses the item list from the clicked cell's info type and hides every command outside it;
    /// for a non-info cell or an unknown type all items are hidden. It then adjusts visibility,
    /// text and check marks from the current drawing data.
    /// </summary>
    protected override void ContextMenuPopup(Janus.Windows.UI.CommandBars.UIContextMenu menu)
    {
      List<Janus.Windows.UI.CommandBars.UICommand> menuType = null;
      InfoCell cell = popupCell as InfoCell;
      if(cell != null && cell.Info != null)
      {
        if(cell.Info is LayerSelectionInfo)
          menuType = layerContextItems;
        else if(cell.Info is SpyderOutputInfo)
          menuType = outputContextItems;
        else if(cell.Info is PixelSpaceInfo)
          menuType = pixelSpaceContextItems;
      }

      foreach(Janus.Windows.UI.CommandBars.UICommand menuItem in menu.Commands)
      {
        if(menuType == null)
          menuItem.IsVisible = false;
        else
          menuItem.IsVisible = menuItemIsInList(menuItem, menuType);
      }

      if(menuType == null)
        return;

      if(menuType == layerContextItems)  // Layer
      {
        bool hasFrameBuffer = false;
        bool isFrozen = false;
        bool alwaysRelative = false;
        bool isLocked = false;
        int layerID = cell.Info.ID;
        DrawingKeyFrame dkf = data.GetDrawingKeyFrame(MixerBus.Program, layerID );
        if(dkf != null)
        {
          hasFrameBuffer = dkf.HasFrameBuffer;
          isFrozen = dkf.IsFrozen;
          alwaysRelative = dkf.AlwaysRelative;
          isLocked = dkf.IsLocked;
        }

        // Freeze is offered only for layers with a frame buffer, and its text follows the current
        // frozen state.
        menu.Commands["ToggleFreeze"].IsVisible = hasFrameBuffer;
        menu.Commands["ToggleFreeze"].Text = isFrozen ? "Clear Freeze" : "Freeze";
        menu.Commands["ToggleAlwaysRelative"].IsChecked = alwaysRelative;
        menu.Commands["ToggleLock"].Text = isLocked ? "Unlock" : "Lock";
      }
      else if(menuType == outputContextItems)  // Output
      {
        SpyderOutputInfo spyderInfo = cell?.Info as SpyderOutputInfo;
        if(spyderInfo != null)
        {
          // Configuration-output commands appear only for outputs with the VerifyTester
          // capability, and the overlay toggle appears only while this output is the configuration
          // output.
          if(spyderInfo.HasCapability(OutputCapability.VerifyTester))
          {
            bool configOutput = (data.ConfigOutput == cell.Info.ID);
            menu.Commands["SetConfigOutput"].IsVisible = true;
            menu.Commands["SetConfigOutput"].IsChecked = configOutput;
            menu.Commands["ShowOverlay"].IsVisible = configOutput;
            menu.Commands["ShowOverlay"].IsChecked = data.OpMonOverlay;
          }
          else
          {
            menu.Commands["SetConfigOutput"].IsVisible = false;
            menu.Commands["ShowOverlay"].IsVisible = false;
          }

          // Loading or clearing a still requires the Capture capability.
          bool hasStillSurface = spyderInfo.HasCapability(OutputCapability.Capture);
          menu.Commands["LoadOutputImage"].IsVisible = hasStillSurface;
          menu.Commands["ClearOutputImage"].IsVisible = hasStillSurface;
        }
      }
    }

    private bool menuItemIsInList(Janus.Windows.UI.CommandBars.UICommand menuCommand, List<Janus.Windows.UI.CommandBars.UICommand> list)
    {
      // Matches by key using a culture-sensitive, case-sensitive compare.
      string key = menuCommand.Key;
      foreach(Janus.Windows.UI.CommandBars.UICommand command in list)
        if(string.Compare(command.Key, key) == 0)
          return true;
      return false;
    }
    #endregion

    #region Misc Methods
    /// <summary>
    /// Sets the indicator position, scaling, dark background and control name, with layout
    /// suspended while they change.
    /// </summary>
    private void InitializeComponent()
    {
      SuspendLayout();
      indicator.Location = new Point(5, -4);
      base.AutoScaleDimensions = new SizeF(6f, 13f);
      base.BackColor = Color.FromArgb(30, 30, 30);
      base.Name = "SystemLayoutGrid";
      ResumeLayout(false);
    }
    #endregion
  }
}
