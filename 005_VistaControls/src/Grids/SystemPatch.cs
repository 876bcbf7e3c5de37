/*
 * Shows a system's layers, pixel spaces and outputs as a five-column grid with wiring columns
 * between them, and lets the user inspect, drag, select and command those items. Startup stores
 * the client and builds the grid: reformatGrid fetches the drawing data and sizes the grid, then
 * refreshGrid fills the cells. OnDrawingDataUpdate keeps the same cells current and rebuilds them
 * only when the row count changes. Clicks raise PropertyInfoClicked, UserPropertyInfoClicked turns
 * outside selections into grid selections, and context-menu and key commands go to the client.
 * hoverCell, popupCell and drawingData are shared between the mouse, menu and command handlers.
 */
using Vista.SystemManager;
namespace Vista.Controls.Grids
{
    using FenvoRix;
    using Vista.Drawing;
    using Vista.Diagnostics;
    using Janus.Windows.UI.CommandBars;
    using Janus.Windows.UI.Tab;
    using SourceGrid2;
    using SourceGrid2.Cells.Real;
    using SourceGrid2.Selection;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Vista;
    using FenvoRix;
    using Vista.Controls.Forms;
    using Vista.Controls.Generic;
    using Vista.Controls.Grids.PatchGrid;
    using LayerCell = Vista.Controls.Grids.SystemLayout.LayerCell;
    using OutputCell = Vista.Controls.Grids.SystemLayout.OutputCell;
    using LayerVisualModel = Vista.Controls.Grids.SystemLayout.LayerVisualModel;
    using LayerWiringVisualModel = Vista.Controls.Grids.SystemLayout.LayerWiringVisualModel;
    using Vista.Controls.InfoObjects;
    using Vista.Net;
    using Vista.QFT;
using Vista.SystemManager.Net;

    public class SystemPatch : GridBase, IControl, IControlPropertyInfoProvider, IControlPropertyInfoConsumer, IControlClientDataObjectChangedConsumer, IControlDrawingDataUpdateConsumer, IControlUserOptionsChangedConsumer
    {
        /// <summary>
        /// Column layout: 0 holds layer cells, 1 the layer wiring, 2 pixel-space cells, 3 the
        /// pixel-space wiring, and 4 output cells. The methods below mostly use the literal numbers
        /// rather than these names, so the two must stay in step.
        /// </summary>
        public const int SPYDER_INPUT_COL = 0;
        public const int SPYDER_WINPATCH_COL = 1;
        public const int SPYDER_DISPLAY_COL = 2;
        public const int SPYDER_OUTPATCH_COL = 3;
        public const int SPYDER_OUTPUT_COL = 4;
        public const int COL_COUNT = 5;
        private SourceGrid2.Position hoverPos;
        private UICommand AddPixelSpace;
        private UICommand RemovePixelSpace;
        private UICommand AddPixelSpace1;
        private UICommand RemovePixelSpace1;
        private UICommand CaptureOutputToImage;
        private UICommand CaptureInputToImage;
        private UICommand CapturePixelSpaceToImage;
        private UICommand ShowInOpmon;
        private UIContextMenu cmPixelSpace;
        private UIContextMenu cmOutput;
        private UIContextMenu cmInput;
        private UICommand AddPixelSpace2;
        private UICommand RemovePixelSpace2;
        private UICommand ShowInOpmon1;
        private UICommand ShowInOpmon2;
        private UICommand CaptureInputToImage1;
        private UICommand ShowInOpmon3;
        private UICommand Freeze;
        private UICommand UnFreeze;
        private UICommand Freeze1;
        private UICommand UnFreeze1;
        private UICommand SetAsConfigOutput;
        private UICommand SetAsConfigOutput1;
        private UICommand ToggleOverlay;
        private UICommand ToggleOverlay1;
        private UICommand LoadImageToOutput;
        private UICommand LoadImageToOutput1;
        private UICommand ClearStillOnOutput;
        private UICommand ClearStillOnOutput1;
        private UICommand AlwaysRelative;
        private UICommand AlwaysRelative1;
        private UICommand CaptureOutputToImage1;
        private UICommand Lock;
        private UICommand Unlock;
        private UICommand Lock1;
        private UICommand Unlock1;
        private UICommand IdentifyOutput;
        private UICommand IdentifyAllOutputs;
        private UICommand IdentifyLayer;
        private UICommand IdentifyAllLayers;
        private UICommand IdentifyOutput1;
        private UICommand IdentifyAllOutputs1;
        private UICommand IdentifyLayer1;
        private UICommand IdentifyAllLayers1;
        private UICommand Separator2;

        public event PropertyInfoHandler PropertyInfoClicked;

        /// <summary>
        /// Updated on every grid mouse move. The context-menu popup reads it to decide which menu
        /// to show.
        /// </summary>
        private SourceGrid2.Cells.Real.Cell hoverCell = null;
        /// <summary>
        /// Snapshot of hoverCell taken when a menu opens, because the mouse can move before a
        /// command is clicked. Command handlers act on this cell. It stays null for the "add pixel
        /// space on empty cell" menu.
        /// </summary>
        private SourceGrid2.Cells.Real.Cell popupCell = null;
        private SystemMgrClient smc = null;
        /// <summary>
        /// Last drawing data seen, taken from reformatGrid or OnDrawingDataUpdate. It is read by
        /// the cell builders, the menus and the commands, and it is null until Startup finds data.
        /// </summary>
        private DrawingData drawingData = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private VisualOptions vo = null;
        private InfoVisualModel infoVisualModel = null;
        private LayerVisualModel layerVisualModel = null;
        private PixelSpaceVisualModel psVisualModel = null;
        private OutputVisualModel outputVisualModel = null;
        private PixelSpaceWiringVisualModel psWiringVisualModel = null;
        private LayerWiringVisualModel layerWiringVisualModel = null;
        private WiringCell psWiring = null;
        private WiringCell layerWiring = null;
        private Dictionary<int, int> layersByRenewalGroup = new Dictionary<int, int>();
        private Dictionary<int, int> outputsByRenewalGroup = new Dictionary<int, int>();
        private Dictionary<int, int> pixelSpacesByRenewalGroup = new Dictionary<int, int>();

        /// <summary>
        /// The three cell visual models share one VisualOptions instance. The two wiring models are
        /// built without it.
        /// </summary>
        public SystemPatch()
        {
            InitializeComponent();
            ExpandToFillVertical = true;
            ExpandToFillHorizontal = true;

            vo = new VisualOptions();
            infoVisualModel = new InfoVisualModel(vo);
            layerVisualModel = new LayerVisualModel(vo);
            psVisualModel = new PixelSpaceVisualModel(vo);
            outputVisualModel = new OutputVisualModel(vo);
            psWiringVisualModel = new PixelSpaceWiringVisualModel();
            layerWiringVisualModel = new LayerWiringVisualModel();
        }

        protected override void Dispose(bool disposing)
        {
            // Shutdown runs on every Dispose call, not only when disposing is true.
            Shutdown();
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.AddPixelSpace = new Janus.Windows.UI.CommandBars.UICommand("AddPixelSpace");
            this.RemovePixelSpace = new Janus.Windows.UI.CommandBars.UICommand("RemovePixelSpace");
            this.AddPixelSpace1 = new Janus.Windows.UI.CommandBars.UICommand("AddPixelSpace");
            this.RemovePixelSpace1 = new Janus.Windows.UI.CommandBars.UICommand("RemovePixelSpace");
            this.CaptureOutputToImage = new Janus.Windows.UI.CommandBars.UICommand("CaptureOutputToImage");
            this.CaptureInputToImage = new Janus.Windows.UI.CommandBars.UICommand("CaptureInputToImage");
            this.CapturePixelSpaceToImage = new Janus.Windows.UI.CommandBars.UICommand("CapturePixelSpaceToImage");
            this.ShowInOpmon = new Janus.Windows.UI.CommandBars.UICommand("ShowInOpmon");
            this.cmPixelSpace = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.AddPixelSpace2 = new Janus.Windows.UI.CommandBars.UICommand("AddPixelSpace");
            this.RemovePixelSpace2 = new Janus.Windows.UI.CommandBars.UICommand("RemovePixelSpace");
            this.ShowInOpmon1 = new Janus.Windows.UI.CommandBars.UICommand("ShowInOpmon");
            this.cmOutput = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.ShowInOpmon2 = new Janus.Windows.UI.CommandBars.UICommand("ShowInOpmon");
            this.SetAsConfigOutput1 = new Janus.Windows.UI.CommandBars.UICommand("SetAsConfigOutput");
            this.ToggleOverlay1 = new Janus.Windows.UI.CommandBars.UICommand("ToggleOverlay");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.LoadImageToOutput1 = new Janus.Windows.UI.CommandBars.UICommand("LoadImageToOutput");
            this.ClearStillOnOutput1 = new Janus.Windows.UI.CommandBars.UICommand("ClearStillOnOutput");
            this.CaptureOutputToImage1 = new Janus.Windows.UI.CommandBars.UICommand("CaptureOutputToImage");
            this.cmInput = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.ShowInOpmon3 = new Janus.Windows.UI.CommandBars.UICommand("ShowInOpmon");
            this.Freeze1 = new Janus.Windows.UI.CommandBars.UICommand("Freeze");
            this.UnFreeze1 = new Janus.Windows.UI.CommandBars.UICommand("UnFreeze");
            this.AlwaysRelative1 = new Janus.Windows.UI.CommandBars.UICommand("AlwaysRelative");
            this.Lock1 = new Janus.Windows.UI.CommandBars.UICommand("Lock");
            this.Unlock1 = new Janus.Windows.UI.CommandBars.UICommand("Unlock");
            this.CaptureInputToImage1 = new Janus.Windows.UI.CommandBars.UICommand("CaptureInputToImage");
            this.Freeze = new Janus.Windows.UI.CommandBars.UICommand("Freeze");
            this.UnFreeze = new Janus.Windows.UI.CommandBars.UICommand("UnFreeze");
            this.SetAsConfigOutput = new Janus.Windows.UI.CommandBars.UICommand("SetAsConfigOutput");
            this.ToggleOverlay = new Janus.Windows.UI.CommandBars.UICommand("ToggleOverlay");
            this.LoadImageToOutput = new Janus.Windows.UI.CommandBars.UICommand("LoadImageToOutput");
            this.ClearStillOnOutput = new Janus.Windows.UI.CommandBars.UICommand("ClearStillOnOutput");
            this.AlwaysRelative = new Janus.Windows.UI.CommandBars.UICommand("AlwaysRelative");
            this.Lock = new Janus.Windows.UI.CommandBars.UICommand("Lock");
            this.Unlock = new Janus.Windows.UI.CommandBars.UICommand("Unlock");
            this.IdentifyOutput = new Janus.Windows.UI.CommandBars.UICommand("IdentifyOutput");
            this.IdentifyAllOutputs = new Janus.Windows.UI.CommandBars.UICommand("IdentifyAllOutputs");
            this.IdentifyLayer = new Janus.Windows.UI.CommandBars.UICommand("IdentifyLayer");
            this.IdentifyAllLayers = new Janus.Windows.UI.CommandBars.UICommand("IdentifyAllLayers");
            this.IdentifyOutput1 = new Janus.Windows.UI.CommandBars.UICommand("IdentifyOutput");
            this.IdentifyAllOutputs1 = new Janus.Windows.UI.CommandBars.UICommand("IdentifyAllOutputs");
            this.IdentifyLayer1 = new Janus.Windows.UI.CommandBars.UICommand("IdentifyLayer");
            this.IdentifyAllLayers1 = new Janus.Windows.UI.CommandBars.UICommand("IdentifyAllLayers");
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmPixelSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmOutput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmInput)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdMgr
            // 
            this.cmdMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.AddPixelSpace,
            this.RemovePixelSpace,
            this.CaptureOutputToImage,
            this.CaptureInputToImage,
            this.CapturePixelSpaceToImage,
            this.ShowInOpmon,
            this.Freeze,
            this.UnFreeze,
            this.SetAsConfigOutput,
            this.ToggleOverlay,
            this.LoadImageToOutput,
            this.ClearStillOnOutput,
            this.AlwaysRelative,
            this.Lock,
            this.Unlock,
            this.IdentifyOutput,
            this.IdentifyAllOutputs,
            this.IdentifyLayer,
            this.IdentifyAllLayers});
            // 
            // cmdMgr.Office2003CommandBar
            // 
            this.cmdMgr.CommandsStateStyles.HotFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(115)))), ((int)(((byte)(153)))));
            this.cmdMgr.CommandsStateStyles.HotFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.cmdMgr.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.cmPixelSpace,
            this.cmOutput,
            this.cmInput});
            this.cmdMgr.EditContextMenu.Key = "";
            this.cmdMgr.PopupSettings.StateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.cmdMgr.PopupSettings.StateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.cmdMgr.PopupSettings.StateStyles.HotFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(115)))), ((int)(((byte)(153)))));
            this.cmdMgr.PopupSettings.StateStyles.HotFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.cmdMgr.UseThemes = false;
            this.cmdMgr.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            this.cmdMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMgr_CommandClick);
            // 
            // stat
            // 
            this.stat.Location = new System.Drawing.Point(0, 441);
            this.stat.Size = new System.Drawing.Size(680, 23);
            // 
            // AddPixelSpace
            // 
            this.AddPixelSpace.Key = "AddPixelSpace";
            this.AddPixelSpace.Name = "AddPixelSpace";
            this.AddPixelSpace.Text = "Add ";
            // 
            // RemovePixelSpace
            // 
            this.RemovePixelSpace.Key = "RemovePixelSpace";
            this.RemovePixelSpace.Name = "RemovePixelSpace";
            this.RemovePixelSpace.Text = "Delete";
            // 
            // AddPixelSpace1
            // 
            this.AddPixelSpace1.Key = "AddPixelSpace";
            this.AddPixelSpace1.Name = "AddPixelSpace1";
            // 
            // RemovePixelSpace1
            // 
            this.RemovePixelSpace1.Key = "RemovePixelSpace";
            this.RemovePixelSpace1.Name = "RemovePixelSpace1";
            // 
            // CaptureOutputToImage
            // 
            this.CaptureOutputToImage.Key = "CaptureOutputToImage";
            this.CaptureOutputToImage.Name = "CaptureOutputToImage";
            this.CaptureOutputToImage.Text = "Capture To Image";
            // 
            // CaptureInputToImage
            // 
            this.CaptureInputToImage.Key = "CaptureInputToImage";
            this.CaptureInputToImage.Name = "CaptureInputToImage";
            this.CaptureInputToImage.Text = "Capture To Image";
            this.CaptureInputToImage.Visible = Janus.Windows.UI.InheritableBoolean.False;
            // 
            // CapturePixelSpaceToImage
            // 
            this.CapturePixelSpaceToImage.Key = "CapturePixelSpaceToImage";
            this.CapturePixelSpaceToImage.Name = "CapturePixelSpaceToImage";
            this.CapturePixelSpaceToImage.Text = "Capture PixelSpace To Image";
            this.CapturePixelSpaceToImage.Visible = Janus.Windows.UI.InheritableBoolean.False;
            // 
            // ShowInOpmon
            // 
            this.ShowInOpmon.Key = "ShowInOpmon";
            this.ShowInOpmon.Name = "ShowInOpmon";
            this.ShowInOpmon.Text = "Show In Operator\'s Monitor";
            this.ShowInOpmon.Visible = Janus.Windows.UI.InheritableBoolean.False;
            // 
            // cmPixelSpace
            // 
            this.cmPixelSpace.CommandManager = this.cmdMgr;
            this.cmPixelSpace.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.AddPixelSpace2,
            this.RemovePixelSpace2,
            this.ShowInOpmon1});
            this.cmPixelSpace.Key = "cmPixelSpace";
            // 
            // AddPixelSpace2
            // 
            this.AddPixelSpace2.Key = "AddPixelSpace";
            this.AddPixelSpace2.Name = "AddPixelSpace2";
            // 
            // RemovePixelSpace2
            // 
            this.RemovePixelSpace2.Key = "RemovePixelSpace";
            this.RemovePixelSpace2.Name = "RemovePixelSpace2";
            // 
            // ShowInOpmon1
            // 
            this.ShowInOpmon1.Key = "ShowInOpmon";
            this.ShowInOpmon1.Name = "ShowInOpmon1";
            // 
            // cmOutput
            // 
            this.cmOutput.CommandManager = this.cmdMgr;
            this.cmOutput.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ShowInOpmon2,
            this.SetAsConfigOutput1,
            this.ToggleOverlay1,
            this.Separator2,
            this.LoadImageToOutput1,
            this.ClearStillOnOutput1,
            this.CaptureOutputToImage1,
            this.IdentifyOutput1,
            this.IdentifyAllOutputs1});
            this.cmOutput.Key = "cmOutput";
            // 
            // ShowInOpmon2
            // 
            this.ShowInOpmon2.Key = "ShowInOpmon";
            this.ShowInOpmon2.Name = "ShowInOpmon2";
            // 
            // SetAsConfigOutput1
            // 
            this.SetAsConfigOutput1.Key = "SetAsConfigOutput";
            this.SetAsConfigOutput1.Name = "SetAsConfigOutput1";
            // 
            // ToggleOverlay1
            // 
            this.ToggleOverlay1.Key = "ToggleOverlay";
            this.ToggleOverlay1.Name = "ToggleOverlay1";
            // 
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";
            // 
            // LoadImageToOutput1
            // 
            this.LoadImageToOutput1.Key = "LoadImageToOutput";
            this.LoadImageToOutput1.Name = "LoadImageToOutput1";
            // 
            // ClearStillOnOutput1
            // 
            this.ClearStillOnOutput1.Key = "ClearStillOnOutput";
            this.ClearStillOnOutput1.Name = "ClearStillOnOutput1";
            // 
            // CaptureOutputToImage1
            // 
            this.CaptureOutputToImage1.Key = "CaptureOutputToImage";
            this.CaptureOutputToImage1.Name = "CaptureOutputToImage1";
            // 
            // cmInput
            // 
            this.cmInput.CommandManager = this.cmdMgr;
            this.cmInput.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ShowInOpmon3,
            this.Freeze1,
            this.UnFreeze1,
            this.AlwaysRelative1,
            this.Lock1,
            this.Unlock1,
            this.CaptureInputToImage1,
            this.IdentifyLayer1,
            this.IdentifyAllLayers1});
            this.cmInput.Key = "cmInput";
            // 
            // ShowInOpmon3
            // 
            this.ShowInOpmon3.Key = "ShowInOpmon";
            this.ShowInOpmon3.Name = "ShowInOpmon3";
            // 
            // Freeze1
            // 
            this.Freeze1.Key = "Freeze";
            this.Freeze1.Name = "Freeze1";
            // 
            // UnFreeze1
            // 
            this.UnFreeze1.Key = "UnFreeze";
            this.UnFreeze1.Name = "UnFreeze1";
            // 
            // AlwaysRelative1
            // 
            this.AlwaysRelative1.Key = "AlwaysRelative";
            this.AlwaysRelative1.Name = "AlwaysRelative1";
            // 
            // Lock1
            // 
            this.Lock1.Key = "Lock";
            this.Lock1.Name = "Lock1";
            // 
            // Unlock1
            // 
            this.Unlock1.Key = "Unlock";
            this.Unlock1.Name = "Unlock1";
            // 
            // CaptureInputToImage1
            // 
            this.CaptureInputToImage1.Key = "CaptureInputToImage";
            this.CaptureInputToImage1.Name = "CaptureInputToImage1";
            // 
            // Freeze
            // 
            this.Freeze.Key = "Freeze";
            this.Freeze.Name = "Freeze";
            this.Freeze.Text = "Freeze";
            // 
            // UnFreeze
            // 
            this.UnFreeze.Key = "UnFreeze";
            this.UnFreeze.Name = "UnFreeze";
            this.UnFreeze.Text = "Clear Freeze";
            // 
            // SetAsConfigOutput
            // 
            this.SetAsConfigOutput.Key = "SetAsConfigOutput";
            this.SetAsConfigOutput.Name = "SetAsConfigOutput";
            this.SetAsConfigOutput.Text = "Set As Configuration Output";
            // 
            // ToggleOverlay
            // 
            this.ToggleOverlay.Key = "ToggleOverlay";
            this.ToggleOverlay.Name = "ToggleOverlay";
            this.ToggleOverlay.Text = "Show OpMon Overlay";
            // 
            // LoadImageToOutput
            // 
            this.LoadImageToOutput.Key = "LoadImageToOutput";
            this.LoadImageToOutput.Name = "LoadImageToOutput";
            this.LoadImageToOutput.Text = "Load Image (Unscaled)";
            // 
            // ClearStillOnOutput
            // 
            this.ClearStillOnOutput.Key = "ClearStillOnOutput";
            this.ClearStillOnOutput.Name = "ClearStillOnOutput";
            this.ClearStillOnOutput.Text = "Clear Image on Output";
            // 
            // AlwaysRelative
            // 
            this.AlwaysRelative.Key = "AlwaysRelative";
            this.AlwaysRelative.Name = "AlwaysRelative";
            this.AlwaysRelative.Text = "Always Relative";
            // 
            // Lock
            // 
            this.Lock.Key = "Lock";
            this.Lock.Name = "Lock";
            this.Lock.Text = "Lock";
            // 
            // Unlock
            // 
            this.Unlock.Key = "Unlock";
            this.Unlock.Name = "Unlock";
            this.Unlock.Text = "Unlock";
            // 
            // IdentifyOutput
            // 
            this.IdentifyOutput.Key = "IdentifyOutput";
            this.IdentifyOutput.Name = "IdentifyOutput";
            this.IdentifyOutput.Text = "Identify";
            // 
            // IdentifyAllOutputs
            // 
            this.IdentifyAllOutputs.Key = "IdentifyAllOutputs";
            this.IdentifyAllOutputs.Name = "IdentifyAllOutputs";
            this.IdentifyAllOutputs.Text = "Identify All Outputs";
            // 
            // IdentifyLayer
            // 
            this.IdentifyLayer.Key = "IdentifyLayer";
            this.IdentifyLayer.Name = "IdentifyLayer";
            this.IdentifyLayer.Text = "Identify";
            // 
            // IdentifyAllLayers
            // 
            this.IdentifyAllLayers.Key = "IdentifyAllLayers";
            this.IdentifyAllLayers.Name = "IdentifyAllLayers";
            this.IdentifyAllLayers.Text = "Identify All Layers";
            // 
            // IdentifyOutput1
            // 
            this.IdentifyOutput1.Key = "IdentifyOutput";
            this.IdentifyOutput1.Name = "IdentifyOutput1";
            // 
            // IdentifyAllOutputs1
            // 
            this.IdentifyAllOutputs1.Key = "IdentifyAllOutputs";
            this.IdentifyAllOutputs1.Name = "IdentifyAllOutputs1";
            // 
            // IdentifyLayer1
            // 
            this.IdentifyLayer1.Key = "IdentifyLayer";
            this.IdentifyLayer1.Name = "IdentifyLayer1";
            // 
            // IdentifyAllLayers1
            // 
            this.IdentifyAllLayers1.Key = "IdentifyAllLayers";
            this.IdentifyAllLayers1.Name = "IdentifyAllLayers1";
            // 
            // SystemPatch
            // 
            this.AutoScroll = true;
            this.Name = "SystemPatch";
            this.Size = new System.Drawing.Size(680, 464);
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmPixelSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmOutput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmInput)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Shutdown is called first so any earlier client is released before the new one is stored.
        /// A null client leaves the grid as it was, with no reformat or refresh.
        /// </summary>
        public override void Startup(SystemMgrClient smc)
        {
            Shutdown();
            this.smc = smc;
            if (smc == null) return;

            reformatGrid();
            refreshGrid();
        }

        public override void Shutdown()
        {
        }

        /// <summary>
        /// Turns a selection made elsewhere into a grid selection. Each case clears the current
        /// selection first, so only the matching cells end up selected.
        /// </summary>
        public void UserPropertyInfoClicked(InfoBase info)
        {
            if (info is LayerSelectionInfo)
            {
                ClearSelection();

                if (drawingData != null && drawingData.DrawingKeyFrames != null)
                {
                    // The layer row is worked out the same way refreshGrid places layers. Example
                    // with 3 key frames and invert off: id 0 goes to row 2 and id 2 goes to row 0.
                    // With invert on, id and row are equal. Ids outside 0..count-1 are skipped.
                    bool invert = GlobalSettings.User.InvertPatchLayers;
                    var keyFrames = ((LayerSelectionInfo)info).SelectedLayers;
                    int count = drawingData.DrawingKeyFrames.Count;
                    foreach (int kfId in keyFrames)
                    {
                        if (kfId > -1 && kfId < count)
                        {
                            if (invert) AddDataSelection(kfId, 0);
                            else AddDataSelection(count - kfId - 1, 0);
                        }
                    }
                }
            }
            else if (info is PixelSpaceInfo)
            {
                ClearSelection();
                // Scans column 2 for a pixel-space cell whose ID matches and selects only the
                // first match. If none matches, nothing is selected.
                for (int row = 0; row < DataRows; row++)
                {
                    SourceGrid2.Position pos = new SourceGrid2.Position(row, 2);
                    var cell = GetCell(pos);
                    if (cell != null)
                    {
                        var psi = cell.Value as PixelSpaceInfo;
                        if (psi != null && psi.ID == info.ID)
                        {
                            AddDataSelection(pos.Row, pos.Column);
                            break;
                        }
                    }
                }
            }
            else if (info is SpyderOutputInfo)
            {
                ClearSelection();
                // Output rows are selected top-down (id 0 maps to row 0), matching refreshGrid,
                // which fills outputs with row equal to the index used as the SpyderOutputInfo id.
                AddDataSelection(info.ID, 4);
            }
        }

        /// <summary>
        /// Takes a fresh copy of drawingData from the client and resizes the grid. It does not
        /// create cells, so refreshGrid must follow.
        /// </summary>
        private void reformatGrid()
        {
            if (smc == null) return;

            this.BackColor = GlobalSettings.User.GenericBackColor;

            HeaderRows = 0;
            HeaderCols = 0;
            ReverseRows = false;
            // Each data row is 60 high and each column 160 wide. There are no header rows or
            // columns, so data row 0 is the top row.
            DataRowHeight = 60;
            DataColWidth = 160;

            drawingData = smc.GetDrawingData(smc.CurrentAccessType);
            if (drawingData != null)
            {
                int numLayers = drawingData.DrawingKeyFrames.Count;
                int numPSpace = drawingData.PixelSpaces.Count;
                int numOutputs = drawingData.Outputs.Count;
                // The row count is the largest of the three item counts. Example: 3 layers, 5
                // pixel spaces and 2 outputs give 5 rows. Shorter columns are padded later by
                // FillEmptyCells.
                int rows = numLayers;
                if (numPSpace > rows) rows = numPSpace;
                if (numOutputs > rows) rows = numOutputs;

                // Redim only runs when drawing data exists. With none, the grid keeps its previous
                // size.
                this.Redim(0, 0, rows, COL_COUNT);
            }
        }

        /// <summary>
        /// Rebuilds every data cell from drawingData and the current InvertPatchLayers setting. Any
        /// exception is logged and swallowed, so a failure can leave the grid partly filled.
        /// </summary>
        private void refreshGrid()
        {
            if (drawingData == null) return;

            try
            {
                bool invert = GlobalSettings.User.InvertPatchLayers;
                ClearDataCells();
                int row = 0;
                int rows = drawingData.DrawingKeyFrames.Count;
                foreach (DrawingKeyFrame kf in drawingData.DrawingKeyFrames.Values)
                {
                    var li = new LayerSelectionInfo(new int[] { kf.LayerID });
                    var lc = new LayerCell(li, layerVisualModel);
                    // With invert off, the first layer enumerated lands on the bottom row. Example
                    // with 4 layers: index 0 goes to row 3. With invert on, it goes to row 0.
                    int pos = invert ? row : rows - row - 1;
                    SetDataCell(pos, 0, 1, lc);
                    row++;
                }
                row = 0;
                foreach (FenvoRix.PixelSpace ps in drawingData.PixelSpaces.Values)
                {
                    // Preview pixel spaces are skipped here and placed directly under their
                    // matching non-preview space instead. A space with a preview therefore takes
                    // two rows in column 2.
                    if (ps.IsPreview) continue;
                    var psi = new PixelSpaceInfo(ps);
                    var psc = new PixelSpaceCell(psi, psVisualModel);
                    SetDataCell(row++, 2, 1, psc);

                    var dps = drawingData.GetPreviewPixelSpace(ps.ID);
                    if (dps == null)
                    {
                        continue;
                    }
                    psi = new PixelSpaceInfo(dps);
                    psc = new PixelSpaceCell(psi, psVisualModel);
                    SetDataCell(row++, 2, 1, psc);
                }

                row = 0;
                foreach (DrawingOutput output in drawingData.Outputs)
                {
                    // The output's enumeration index becomes both its row and the SpyderOutputInfo
                    // id. UserPropertyInfoClicked relies on this when it selects output rows by
                    // id.
                    var soi = new SpyderOutputInfo(row, output);
                    var soc = new OutputCell(soi, outputVisualModel);
                    SetDataCell(row, 4, 1, soc);
                    row++;
                }

                psWiring = new WiringCell(psWiringVisualModel);
                // Each wiring cell is placed once at row 0 of its column, with DataRows where the
                // other cells pass 1. It must come after the item cells so DataRows reflects the
                // size set by reformatGrid.
                SetDataCell(0, 3, DataRows, psWiring);
                layerWiring = new WiringCell(new LayerWiringVisualModel());
                SetDataCell(0, 1, DataRows, layerWiring);

                // Runs last so that only positions still without a cell are filled. The context
                // menu looks for EmptyCell in column 2 to offer "add pixel space".
                FillEmptyCells();
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, "Exception refreshing system patch grid: " + ex.Message);
            }
        }

        /// <summary>
        /// Any mouse button on a layer, pixel-space or output cell raises PropertyInfoClicked with
        /// that cell's info. A left press then also starts a drag carrying the same info, using
        /// DoDragDrop, which does not return until the drag ends.
        /// </summary>
        protected override void OnGridMouseDown(MouseEventArgs e, SourceGrid2.Cells.Real.Cell cell)
        {
            if (cell == null) return;
            if (cell is LayerCell)
            {
                LayerSelectionInfo info = (cell as LayerCell).Value as LayerSelectionInfo;
                if (info != null && PropertyInfoClicked != null) PropertyInfoClicked(this, info);
            }
            else if (cell is PixelSpaceCell)
            {
                PixelSpaceInfo info = (cell as PixelSpaceCell).Value as PixelSpaceInfo;
                if (info != null && PropertyInfoClicked != null) PropertyInfoClicked(this, info);
            }
            else if (cell is OutputCell)
            {
                SpyderOutputInfo info = (cell as OutputCell).Value as SpyderOutputInfo;
                if (info != null && PropertyInfoClicked != null) PropertyInfoClicked(this, info);
            }

            if (e.Button == MouseButtons.Left)
            {
                InfoBase info = cell.Value as InfoBase;
                if (info != null) DoDragDrop(info, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
            }
        }

        protected override void OnGridMouseMove(MouseEventArgs e, SourceGrid2.Cells.Real.Cell overCell)
        {
            hoverCell = overCell;
            hoverPos = this.PositionAtPoint(e.X, e.Y);
        }

        protected override void OnGridDragOver(DragEventArgs e, SourceGrid2.Cells.Real.Cell cell)
        {
            // The allowed effect is decided by InfoDragDrop from the dragged data and the info
            // under the cursor. Over an empty spot the target passed is null.
            e.Effect = InfoDragDrop.DragOver(this, smc, e, (cell != null ? cell.Value : null) as InfoBase);
        }

        protected override void OnGridDragDrop(DragEventArgs e, SourceGrid2.Position pos)
        {
            SourceGrid2.Cells.Real.Cell cell = this.GetCell(pos);
            // Drops on a position with no cell are ignored.
            if (cell != null) InfoDragDrop.DragDrop(this, smc, e, cell.Value as InfoBase);
        }

        /// <summary>
        /// Picks a menu from the cell last hovered and shows or hides commands to match that item's
        /// state. Exceptions are logged so a failed popup does not reach the grid.
        /// </summary>
        protected override void OnGridContextMenuPopup()
        {
            try
            {
                if (hoverCell is PixelSpaceCell)
                {
                    popupCell = hoverCell;
                    cmPixelSpace.Commands[RemovePixelSpace.Key].IsVisible = true;
                    cmPixelSpace.Commands[AddPixelSpace.Key].IsVisible = true;
                    cmPixelSpace.Show(this);
                }
                else if (hoverCell is EmptyCell && hoverCell.Column == 2)
                {
                    popupCell = null;
                    cmPixelSpace.Commands[RemovePixelSpace.Key].IsVisible = false;
                    cmPixelSpace.Commands[AddPixelSpace.Key].IsVisible = true;
                    cmPixelSpace.Show(this);
                }
                else if (hoverCell is OutputCell && (hoverCell.Value as SpyderOutputInfo) != null)
                {
                    SpyderOutputInfo val = hoverCell.Value as SpyderOutputInfo;
                    // The output menu opens only when at least one group applies. The
                    // config/overlay pair needs the VerifyTester capability and loaded drawing
                    // data. The image and identify commands need Capture. If neither applies, no
                    // menu appears and popupCell stays as it was.
                    bool show = false;
                    if (drawingData != null && val.HasCapability(OutputCapability.VerifyTester))
                    {
                        bool isConfigOutput = (drawingData.ConfigOutput == val.ID);

                        cmOutput.Commands[SetAsConfigOutput.Key].IsVisible = true;
                        cmOutput.Commands[SetAsConfigOutput.Key].IsChecked = isConfigOutput;
                        // The overlay toggle is offered only on the output that is already the
                        // configuration output. Its check mark mirrors the current overlay state.
                        cmOutput.Commands[ToggleOverlay.Key].IsVisible = isConfigOutput;
                        cmOutput.Commands[ToggleOverlay.Key].IsChecked = drawingData.OpMonOverlay;
                        show = true;
                    }
                    else
                    {
                        cmOutput.Commands[SetAsConfigOutput.Key].IsVisible = false;
                        cmOutput.Commands[ToggleOverlay.Key].IsVisible = false;
                    }
                    bool captureable = val.HasCapability(OutputCapability.Capture);
                    cmOutput.Commands[CaptureOutputToImage.Key].IsVisible = captureable;
                    cmOutput.Commands[LoadImageToOutput.Key].IsVisible = captureable;
                    cmOutput.Commands[ClearStillOnOutput.Key].IsVisible = captureable;
                    cmOutput.Commands[IdentifyOutput.Key].IsVisible = captureable;
                    cmOutput.Commands[IdentifyAllOutputs.Key].IsVisible = captureable;
                    show |= captureable;
                    if (show)
                    {
                        popupCell = hoverCell;
                        cmOutput.Show(this);
                    }
                }
                else if (hoverCell is LayerCell)
                {
                    LayerCell lc = hoverCell as LayerCell;
                    if (lc != null)
                    {
                        popupCell = hoverCell;
                        cmInput.Commands[AlwaysRelative.Key].IsChecked = lc.IsAlwaysRelative;
                        // Lock and Unlock are mutually exclusive. Freeze, Clear Freeze and the
                        // identify commands appear only on layers with a frame buffer.
                        cmInput.Commands[Lock.Key].IsVisible = !lc.IsLocked;
                        cmInput.Commands[Unlock.Key].IsVisible = lc.IsLocked;
                        cmInput.Commands[Freeze.Key].IsVisible = lc.HasFrameBuffer && !lc.IsFrozen;
                        cmInput.Commands[UnFreeze.Key].IsVisible = lc.HasFrameBuffer && lc.IsFrozen;
                        cmInput.Commands[IdentifyLayer.Key].IsVisible = lc.HasFrameBuffer;
                        cmInput.Commands[IdentifyAllLayers.Key].IsVisible = lc.HasFrameBuffer;
                        cmInput.Show(this);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, "Exception processing context menu popup: " + ex.Message);
            }
        }

        /// <summary>
        /// The selected layer ids are gathered on every key press, before the key is checked. If
        /// gathering fails, the list is emptied so later commands act on no layers.
        /// </summary>
        protected override void OnGridKeyDown(KeyEventArgs e)
        {
            var messagelayergroup = new List<int>();
            try
            {
                var items = GetSelectedValues<LayerSelectionInfo>();
                for (int v = 0; v < items.Count; v++)
                {
                    var item = items[v];
                    if (item != null) messagelayergroup.Add(item.LayerID);
                }
            }
            catch (Exception ex)
            {
                messagelayergroup.Clear();
                TraceQueue.Warn(this, "Exception getting selected items in Patch Grid: " + ex.Message);
            }

            // F toggles freeze on each selected layer by reading its current Program-bus frozen
            // state. Layers with no key frame on that bus are skipped.
            if (e.KeyCode == Keys.F)    //freeze
            {
                for (int i = 0; i < messagelayergroup.Count; i++)
                {
                    int layerId = messagelayergroup[i];
                    DrawingKeyFrame dkf = drawingData.GetDrawingKeyFrame(MixerBus.Program, layerId);
                    if (dkf != null) smc.LayerFreeze(smc.CurrentAccessType, MixerBus.Program, layerId, !dkf.IsFrozen);
                }
            }
            else if (e.KeyCode == Keys.T)    //trans
            {
                // T sends one mix transition for all selected layers together, using the value 60
                // also passed by R.
                smc.LiveTrans(smc.CurrentAccessType, MixerTransType.Mix, MixerBus.Program, 60, messagelayergroup);
            }
            else if (e.KeyCode == Keys.R)    //rem
            {
                smc.LiveOff(smc.CurrentAccessType, MixerBus.Program, 60, messagelayergroup);
            }
        }

        /// <summary>
        /// Tests ChangeTypes as a bit set, so a change event that also carries other types still
        /// triggers the rebuild.
        /// </summary>
        public void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            // The grid is rebuilt from scratch only on frame configuration (redundancy) changes.
            // Other data changes arrive through OnDrawingDataUpdate.
            if ((e.ChangeTypes & DataTypes.FrameConfigs) > 0)
            {
                reformatGrid();
                refreshGrid();
            }
        }

        private delegate void DrawingDataHandler(DrawingData data);
        /// <summary>
        /// Called from the client, possibly on another thread. Once the control's handle exists, it
        /// re-invokes itself on the UI thread and blocks the caller until the update finishes.
        /// Before that, it runs inline.
        /// </summary>
        public void OnDrawingDataUpdate(DrawingData data)
        {
            if (this.Created && this.InvokeRequired)
            {
                this.Invoke(new DrawingDataHandler(OnDrawingDataUpdate), new object[] { data });
            }
            else
            {
                this.drawingData = data;
                int numLayers = data.DrawingKeyFrames.Count;
                int numPSpace = data.PixelSpaces.Count;
                int numOutputs = data.Outputs.Count;
                // Same max-of-three row count as reformatGrid. A full rebuild happens only when it
                // differs from the current DataRows. Otherwise the existing cells are just
                // refreshed in place.
                int rows = numLayers;
                if (numPSpace > rows) rows = numPSpace;
                if (numOutputs > rows) rows = numOutputs;
                if (DataRows != rows)
                {
                    // reformatGrid replaces drawingData with a new copy fetched from the client.
                    // After a rebuild, the loops below use that copy rather than the data passed
                    // in.
                    reformatGrid();
                    refreshGrid();
                }

                layerVisualModel.DrawingData = data;
                int iMax = DataRows;
                // Walks every row of column 0, because layers may not fill all rows. Rows without
                // a LayerCell fall through the type test.
                for (int i = 0; i < iMax; i++)
                {
                    LayerCell cell = GetDataCell(i, 0) as LayerCell;
                    if (cell != null) cell.UpdateFromDrawingData(drawingData);
                }

                if (drawingData != null) psVisualModel.DrawingData = drawingData;

                // Update the pixel spaces' geometry info
                for (int i = 0; i < iMax; i++)
                {
                    var pscell = GetDataCell(i, 2) as PixelSpaceCell;
                    if (pscell != null)
                    {
                        var psi = pscell.Value as PixelSpaceInfo;
                        if (psi != null)
                        {
                            var ps = drawingData.GetPixelSpace(psi.ID);
                            if (ps != null) pscell.SetPixelSpace(ps);
                        }
                    }
                }

                if (drawingData != null)
                {
                    outputVisualModel.DrawingData = drawingData;
                }

                for (int i = 0; i < iMax; i++)
                {
                    OutputCell oc = GetDataCell(i, 4) as OutputCell;
                    if (oc != null) oc.UpdateFromDrawingData(drawingData);
                }

                if (drawingData != null)
                {
                    // The wiring cells redraw from the whole drawing data, so their value is
                    // replaced with the new object each update.
                    if (psWiring != null) psWiring.Value = drawingData;
                    if (layerWiring != null) layerWiring.Value = drawingData;
                }
            }
        }

        /// <summary>
        /// Commands are matched by Key, and the copies placed in each context menu share the Key of
        /// the command registered with the manager. A click from any menu therefore reaches the
        /// same branch.
        /// </summary>
        private void cmdMgr_CommandClick(object sender, CommandEventArgs e)
        {
            string cmd = e.Command.Key;
            if (e.Command.Key == AddPixelSpace.Key)
            {
                using (AddPixelSpaceDialog dlog = new AddPixelSpaceDialog(smc))
                {
                    dlog.ShowDialog(this.ParentForm);
                }
            }
            else if (cmd == RemovePixelSpace.Key)
            {
                // Delete works on the selected pixel spaces, not on popupCell. Each one is
                // confirmed separately. After each removal, PropertyInfoClicked is raised with
                // null, which clears whatever consumers were showing.
                var psInfo = GetSelectedValues<PixelSpaceInfo>();
                foreach (InfoBase ib in psInfo)
                {
                    if (DefaultMessageBox.Show(this, "Are you sure you want to permanently delete PixelSpace \"" + ib.Name + "\" ?", "Delete PixelSpace", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        smc.RemovePixelSpace(smc.CurrentAccessType, ib.ID);
                        if (PropertyInfoClicked != null) PropertyInfoClicked(this, null);
                    }
                }
            }
            else if (cmd == CaptureOutputToImage.Key)
            {
                object val = popupCell?.Value;
                SpyderOutputInfo soi = val as SpyderOutputInfo;
                if (soi != null)
                {
                    // The suggested name is the output name plus ".bmp". Cancelling the save
                    // dialog gives an empty name and nothing is captured.
                    string fileName = soi.Name + ".bmp";

                    fileName = OpenSaveDialog.SaveFile(this.ParentForm, FileType.Image, fileName);
                    if (!string.IsNullOrEmpty(fileName)) BusyDialog.Show(this, new WaitCallback((o) =>
                    {
                        // The server writes the capture under the temp image folder using only the
                        // chosen file's name. The file is then copied to the user's full path and
                        // the server copy is deleted.
                        string destPath = System.IO.Path.Combine(Constants.TempImageFolder, System.IO.Path.GetFileName(fileName));
                        if (!smc.CaptureOutputToImage(smc.CurrentAccessType, soi.ID, destPath))
                        {
                            DefaultMessageBox.Show(this, "Failed to capture output to image.", "Capture Output Image", MessageBoxIcon.Warning);
                        }
                        else
                        {
                            int count = 0;
                            bool ok = smc.GetFile(fileName, destPath, null);
                            // Retries the copy after failure, sleeping 3 seconds each time.
                            // Example: count goes 0, 1, 2, 3, so there are at most 3 retries, 4
                            // attempts in total, and about 9 seconds of waiting. The server file
                            // is deleted whether or not the copy succeeded.
                            while (!ok && count++ < 3)
                            {
                                System.Threading.Thread.Sleep(3000);
                                ok = smc.GetFile(fileName, destPath, null);
                            }
                            smc.FileDelete(destPath);
                        }
                    }), "Capturing output to image", 30, null, null, false);
                }
            }
            else if (cmd == LoadImageToOutput.Key)
            {
                OutputCell oc = popupCell as OutputCell;
                if (oc != null)
                {
                    string fileName = OpenSaveDialog.OpenFile(this.ParentForm, FileType.Image);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        SpyderOutputInfo soi = oc.Value as SpyderOutputInfo;
                        // Sends the local file path to the client and passes the user's
                        // AlwaysSaveTestPatternToStillList option along with it.
                        smc.LoadStillOnOutput(smc.CurrentAccessType, soi.ID, fileName, GlobalSettings.User.AlwaysSaveTestPatternToStillList);
                    }
                }
            }
            else if (cmd == ClearStillOnOutput.Key)
            {
                OutputCell oc = popupCell as OutputCell;
                if (oc != null)
                {
                    SpyderOutputInfo soi = oc.Value as SpyderOutputInfo;
                    smc.ClearStillOnOutput(smc.CurrentAccessType, soi.ID);
                }
            }
            else if (cmd == SetAsConfigOutput.Key)
            {
                OutputCell oc = popupCell as OutputCell;
                if (oc != null)
                {
                    SpyderOutputInfo soi = oc.Value as SpyderOutputInfo;
                    // Choosing the output that is already the configuration output does nothing.
                    if ((drawingData.ConfigOutput == soi.ID)) return;

                    // When the overlay is on, it is turned off, there is a 20 ms pause, the
                    // configuration output is switched, and then the overlay is turned back on. So
                    // it stays on across the switch.
                    bool overlayOn = drawingData.OpMonOverlay;
                    if (overlayOn)
                    {
                        smc.SetOpMonOverlay(smc.CurrentAccessType, false);
                        System.Threading.Thread.Sleep(20);
                    }
                    smc.SetConfigurationOutput(smc.CurrentAccessType, soi.ID);
                    if (overlayOn) smc.SetOpMonOverlay(smc.CurrentAccessType, true);
                }
            }
            else if (cmd == ToggleOverlay.Key)
            {
                if (smc != null && drawingData != null)
                {
                    // Sends the opposite of the last overlay state seen in drawingData, so the
                    // result depends on that data being current.
                    smc.SetOpMonOverlay(smc.CurrentAccessType, !drawingData.OpMonOverlay);
                }
            }
            else if (cmd == CaptureInputToImage.Key)
            {
                object val = popupCell?.Value;
                LayerSelectionInfo soi = val as LayerSelectionInfo;
                if (soi != null)
                {
                    // A layer with no source gets a warning and no capture. Otherwise the
                    // suggested file name is built from the source name.
                    if (String.IsNullOrEmpty(soi.Source))
                    {
                        DefaultMessageBox.Show(this, "There is no source patched to " + soi.Name + ".", "Capture Layer Image", MessageBoxIcon.Warning);
                    }
                    else
                    {
                        string fileName = soi.Source + ".bmp";
                        fileName = OpenSaveDialog.SaveFile(this.ParentForm, FileType.Image, fileName);
                        if (!string.IsNullOrEmpty(fileName)) BusyDialog.Show(this, new WaitCallback((o) =>
                        {
                            string destPath = System.IO.Path.Combine(Constants.TempImageFolder, System.IO.Path.GetFileName(fileName));
                            if (!smc.CaptureLayerToImage(smc.CurrentAccessType, soi.ID, destPath))
                            {
                                DefaultMessageBox.Show(this, "Failed to capture layer to image.", "Capture Layer Image", MessageBoxIcon.Warning);
                            }
                            else
                            {
                                int count = 0;
                                bool ok = smc.GetFile(fileName, destPath, null);
                                // Same retry rule as the output capture: up to 3 retries 3 seconds
                                // apart, then the server file is deleted.
                                while (!ok && count++ < 3)
                                {
                                    System.Threading.Thread.Sleep(3000);
                                    ok = smc.GetFile(fileName, destPath, null);
                                }
                                smc.FileDelete(destPath);
                            }
                        }), "Capturing layer to image", 30, null, null, false);
                    }
                }
            }
            else if (cmd == Freeze.Key)
            {
                LayerCell lc = popupCell as LayerCell;
                if (lc != null)
                {
                    LayerSelectionInfo soi = lc.Value as LayerSelectionInfo;
                    smc.LayerFreeze(smc.CurrentAccessType, MixerBus.Program, soi.ID, true);
                }
            }
            else if (cmd == UnFreeze.Key)
            {
                LayerCell lc = popupCell as LayerCell;
                if (lc != null)
                {
                    LayerSelectionInfo soi = lc.Value as LayerSelectionInfo;
                    smc.LayerFreeze(smc.CurrentAccessType, MixerBus.Program, soi.ID, false);
                }
            }
            else if (cmd == AlwaysRelative.Key)
            {
                LayerCell lc = popupCell as LayerCell;
                if (lc != null)
                {
                    // The new value is the inverse of the state the cell showed when the menu
                    // opened.
                    bool newValue = !lc.IsAlwaysRelative;
                    LayerSelectionInfo soi = lc.Value as LayerSelectionInfo;
                    smc.LayerAlwaysRelative(smc.CurrentAccessType, soi.ID, newValue);
                }
            }
            else if (cmd == Lock.Key)
            {
                LayerCell lc = popupCell as LayerCell;
                if (lc != null)
                {
                    LayerSelectionInfo soi = lc.Value as LayerSelectionInfo;
                    smc.SetLayerLock(smc.CurrentAccessType, soi.ID, true);
                }
            }
            else if (cmd == Unlock.Key)
            {
                LayerCell lc = popupCell as LayerCell;
                if (lc != null)
                {
                    LayerSelectionInfo soi = lc.Value as LayerSelectionInfo;
                    smc.SetLayerLock(smc.CurrentAccessType, soi.ID, false);
                }
            }
            else if (cmd == IdentifyOutput.Key)
            {
                OutputCell oc = popupCell as OutputCell;
                if (oc != null)
                {
                    SpyderOutputInfo soi = oc.Value as SpyderOutputInfo;
                    smc.IdentifyOutput(smc.CurrentAccessType, soi.ID);
                }
            }
            else if (cmd == IdentifyAllOutputs.Key)
            {
                smc.IdentifyAllOutputs(smc.CurrentAccessType);
            }
            else if (cmd == IdentifyLayer.Key)
            {
                LayerCell lc = popupCell as LayerCell;
                if (lc != null)
                {
                    LayerSelectionInfo soi = lc.Value as LayerSelectionInfo;
                    // Identify is sent for the layer on both the Program and the Preview bus.
                    smc.IdentifyLayer(smc.CurrentAccessType, MixerBus.Program, soi.ID);
                    smc.IdentifyLayer(smc.CurrentAccessType, MixerBus.Preview, soi.ID);
                }
            }
            else if (cmd == IdentifyAllLayers.Key)
            {
                smc.IdentifyAllLayers(smc.CurrentAccessType);
            }
        }

        /// <summary>
        /// Only refreshGrid runs, so cells are rebuilt with the current InvertPatchLayers. The grid
        /// size and the back color set by reformatGrid are left as they were.
        /// </summary>
        void IControlUserOptionsChangedConsumer.OnUserOptionsChanged()
        {
            refreshGrid();
        }
    }
}
