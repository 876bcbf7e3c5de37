/*
 * Shows the function keys of one page in a grid whose row and column counts come from user
 * settings, and lets the user run, add, rename, delete, move, copy, save and toggle keys with the
 * mouse, the keyboard and a context menu. Keys and the register list come from the system manager
 * client passed to Startup, which must run before any handler that reads _smc. A cell's key id is
 * row * DataCols + column, its register id is page * 1000 + key id, and each register points at
 * its key through LookupID. UpdateData rebuilds every cell from the registers after most changes.
 * Batch and menu operations set _isUpdating so that OnDataObjectChanged ignores server
 * notifications until they finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenvoRix;
using Vista.Extensions;
using Vista.Runtime.Serialization;
using System.Drawing;
using Janus.Windows.UI.CommandBars;
using Vista.Net;
using Vista.Diagnostics;
using SourceGrid2;          // Position
using SourceGrid2.Cells.Real;
using FenvoRix;
using Vista.Controls.Generic;
using Vista.Controller;
using System.Xml.Serialization;
using Prism.Events;
using Prism.Ioc;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.Grids.FunctionKeyGrid
{
    public class FunctionKeyGrid : GridBase, IControl, IControlPropertyInfoProvider, IControlDrawingDataUpdateConsumer, IControlPropertyInfoConsumer, IControlClientDataObjectChangedConsumer
    {
        /// <summary>
        /// True while a menu command or a batch paste or move runs, so OnDataObjectChanged skips
        /// reloads caused by this control's own writes; it is cleared in finally blocks.
        /// </summary>
        private bool _isUpdating;
        /// <summary>
        /// Set by the owner of the clipboard; when false, Paste is disabled in the context menu,
        /// and it can show Paste on an empty cell.
        /// </summary>
        public bool AreFunctionKeysCopied { set; get; }

        #region Properties
        [System.ComponentModel.Description("Current visible function key page."),
        System.ComponentModel.Category("Data")]
        public int Page
        {
            get { return page; }
            // The clamp runs after the change test, so setting -1 while on page 0 still assigns 0
            // and redraws; setting the current page does nothing.
            set
            {
                if (value != page)
                {
                    if (value < 0) value = 0;
                    page = value;
                    UpdateData();
                }
            }
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Layer indices from the last LayerSelectionInfo, sent with every key execution; empty
        /// until UserPropertyInfoClicked receives one.
        /// </summary>
        private int[] selectedLayers = new int[0];
        private System.Collections.SortedList _functionKeyRegisters;
        private FunctionKeySortedList _functionKeys;
        private Vista.SystemManager.Net.SystemMgrClient _smc = null;
        /// <summary>
        /// Cell captured when the context menu opens; menu command handlers act on it rather than
        /// on the current hover cell.
        /// </summary>
        private SourceGrid2.Cells.Real.Cell PopupCell;
        /// <summary>
        /// Last cell under the mouse, updated on every mouse move and read when the context menu
        /// opens.
        /// </summary>
        private SourceGrid2.Cells.Real.Cell hoverCell;
        private FunctionKeyVisualModel functionKeyVisualModel;
        private FunctionKeyDataModel functionKeyDataModel;
        private Janus.Windows.UI.CommandBars.UICommand Rename1;
        private Janus.Windows.UI.CommandBars.UIContextMenu cmFunctionKeys;
        private Janus.Windows.UI.CommandBars.UICommand Rename;
        private Janus.Windows.UI.CommandBars.UICommand AddSalvo;
        private Janus.Windows.UI.CommandBars.UICommand AddStillLoader;
        private Janus.Windows.UI.CommandBars.UICommand AddLayerReplace;
        private Janus.Windows.UI.CommandBars.UICommand AddLayerOffset;
        private Janus.Windows.UI.CommandBars.UICommand AddSource;
        private int page = 0;
        private DrawingData data;
        private UICommand AutoConfig;
        private UICommand AddLayerFreeze;
        private UICommand MakeAbsoluteRelative;
        private UICommand AddExternalCmdKey;
        private UICommand AddBgMixKey;
        private UICommand AddNetworkCmd;
        private UICommand AddDeviceFreeze;
        private UICommand AddMultiViewerPreset;
        private readonly IEventAggregator _eventAggregator;
        private UICommand SaveToFile;
        private UICommand AddFromFile;


        public event EventHandler<ClipboardHandleTypes> ActivateClipboardEvent;
        public event Action OnImport;

        private UICommand AddDirectAuxPreset;
        private UICommand Delete2;
        private UICommand Rename2;
        private UICommand SaveToFile1;
        private UICommand AddBgMixKey1;
        private UICommand AddDeviceFreeze1;
        private UICommand AddExternalCmdKey1;
        private UICommand AddLayerFreeze1;
        private UICommand AddLayerOffset1;
        private UICommand AddMultiViewerPreset1;
        private UICommand AddNetworkCmd1;
        private UICommand AddSalvo1;
        private UICommand AddSource1;
        private UICommand AddStillLoader1;
        private UICommand Separator4;
        private UICommand AddFromFile1;
        private UICommand AbsRelSeperator;
        private UICommand MakeAbsoluteRelative1;
        private UICommand Separator3;
        private UICommand AutoConfig1;
        private UICommand AddDirectAuxPreset1;
        private UICommand AddBackupSourceControl;
        private UICommand AddBackupSourceControl1;
        private UICommand Cut2;
        private UICommand Copy2;
        private UICommand Paste2;
        private UICommand Separator2;
        private UICommand AddSelectOutputAux;
        private UICommand AddSelectOutputAux1;
        /// <summary>
        /// Set by ProcessCmdKey when Ctrl alone is pressed, and cleared on the next left click, so
        /// it affects one click only.
        /// </summary>
        private        bool _ctrlIsHeld;

        #endregion

        #region Constructors
        /// <summary>
        /// Cells share one visual model and one data model; the data model's NameChanged event
        /// pushes renamed keys to the server.
        /// </summary>
        public FunctionKeyGrid(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            _eventAggregator = eventAggregator;
            HeaderRows = 0;
            HeaderCols = 0;
            HeaderColWidth = 0;
            HeaderRowHeight = 0;
            AllowMultiSelect = true;
            ReverseRows = false;
            SetGridBorderMode(SourceGrid2.SelectionBorderMode.RowColumn);
            functionKeyVisualModel = new FunctionKeyVisualModel(new VisualOptions(PaletteColors.Charcoal));
            functionKeyDataModel = new FunctionKeyDataModel();
            functionKeyDataModel.NameChanged += functionKeyDataModel_NameChanged;

        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Menu clicks are dispatched by Key string in cmdMgr_CommandClick, so a context-menu entry
        /// and a command-manager command that share a Key reach the same case; a Key renamed here
        /// must also be renamed there.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionKeyGrid));
            this.Rename1 = new Janus.Windows.UI.CommandBars.UICommand("Rename");
            this.cmFunctionKeys = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.AddBgMixKey1 = new Janus.Windows.UI.CommandBars.UICommand("AddBgMixKey");
            this.AddBackupSourceControl1 = new Janus.Windows.UI.CommandBars.UICommand("AddBackupSourceControl");
            this.AddDeviceFreeze1 = new Janus.Windows.UI.CommandBars.UICommand("AddDeviceFreeze");
            this.AddDirectAuxPreset1 = new Janus.Windows.UI.CommandBars.UICommand("AddDirectAuxPreset");
            this.AddExternalCmdKey1 = new Janus.Windows.UI.CommandBars.UICommand("AddExternalCmdKey");
            this.AddLayerFreeze1 = new Janus.Windows.UI.CommandBars.UICommand("AddLayerFreeze");
            this.AddLayerOffset1 = new Janus.Windows.UI.CommandBars.UICommand("AddLayerOffset");
            this.AddMultiViewerPreset1 = new Janus.Windows.UI.CommandBars.UICommand("AddMultiViewerPreset");
            this.AddNetworkCmd1 = new Janus.Windows.UI.CommandBars.UICommand("AddNetworkCmd");
            this.AddSalvo1 = new Janus.Windows.UI.CommandBars.UICommand("AddSalvo");
            this.AddSource1 = new Janus.Windows.UI.CommandBars.UICommand("AddSource");
            this.AddStillLoader1 = new Janus.Windows.UI.CommandBars.UICommand("AddStillLoader");
            this.Separator4 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.AddFromFile1 = new Janus.Windows.UI.CommandBars.UICommand("AddFromFile");
            this.AbsRelSeperator = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.MakeAbsoluteRelative1 = new Janus.Windows.UI.CommandBars.UICommand("MakeAbsoluteRelative");
            this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.AutoConfig1 = new Janus.Windows.UI.CommandBars.UICommand("AutoConfig");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.Cut2 = new Janus.Windows.UI.CommandBars.UICommand("Cut");
            this.Copy2 = new Janus.Windows.UI.CommandBars.UICommand("Copy");
            this.Paste2 = new Janus.Windows.UI.CommandBars.UICommand("Paste");
            this.Delete2 = new Janus.Windows.UI.CommandBars.UICommand("Delete");
            this.Rename2 = new Janus.Windows.UI.CommandBars.UICommand("Rename");
            this.SaveToFile1 = new Janus.Windows.UI.CommandBars.UICommand("SaveToFile");
            this.Rename = new Janus.Windows.UI.CommandBars.UICommand("Rename");
            this.AddSalvo = new Janus.Windows.UI.CommandBars.UICommand("AddSalvo");
            this.AddStillLoader = new Janus.Windows.UI.CommandBars.UICommand("AddStillLoader");
            this.AddLayerReplace = new Janus.Windows.UI.CommandBars.UICommand("AddLayerReplace");
            this.AddLayerOffset = new Janus.Windows.UI.CommandBars.UICommand("AddLayerOffset");
            this.AddSource = new Janus.Windows.UI.CommandBars.UICommand("AddSource");
            this.AutoConfig = new Janus.Windows.UI.CommandBars.UICommand("AutoConfig");
            this.AddLayerFreeze = new Janus.Windows.UI.CommandBars.UICommand("AddLayerFreeze");
            this.MakeAbsoluteRelative = new Janus.Windows.UI.CommandBars.UICommand("MakeAbsoluteRelative");
            this.AddExternalCmdKey = new Janus.Windows.UI.CommandBars.UICommand("AddExternalCmdKey");
            this.AddBgMixKey = new Janus.Windows.UI.CommandBars.UICommand("AddBgMixKey");
            this.AddNetworkCmd = new Janus.Windows.UI.CommandBars.UICommand("AddNetworkCmd");
            this.AddDeviceFreeze = new Janus.Windows.UI.CommandBars.UICommand("AddDeviceFreeze");
            this.AddMultiViewerPreset = new Janus.Windows.UI.CommandBars.UICommand("AddMultiViewerPreset");
            this.SaveToFile = new Janus.Windows.UI.CommandBars.UICommand("SaveToFile");
            this.AddFromFile = new Janus.Windows.UI.CommandBars.UICommand("AddFromFile");
            this.AddDirectAuxPreset = new Janus.Windows.UI.CommandBars.UICommand("AddDirectAuxPreset");
            this.AddBackupSourceControl = new Janus.Windows.UI.CommandBars.UICommand("AddBackupSourceControl");
            this.AddSelectOutputAux = new Janus.Windows.UI.CommandBars.UICommand("AddSelectOutputAux");
            this.AddSelectOutputAux1 = new Janus.Windows.UI.CommandBars.UICommand("AddSelectOutputAux");
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmFunctionKeys)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdMgr
            // 
            this.cmdMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Rename,
            this.AddSalvo,
            this.AddStillLoader,
            this.AddLayerReplace,
            this.AddLayerOffset,
            this.AddSource,
            this.AutoConfig,
            this.AddLayerFreeze,
            this.MakeAbsoluteRelative,
            this.AddExternalCmdKey,
            this.AddBgMixKey,
            this.AddNetworkCmd,
            this.AddDeviceFreeze,
            this.AddDirectAuxPreset,
            this.AddMultiViewerPreset,
            this.SaveToFile,
            this.AddFromFile,
            this.AddBackupSourceControl,
            this.AddSelectOutputAux});
            this.cmdMgr.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.cmFunctionKeys});
            this.cmdMgr.EditContextMenu.Key = "";
            this.cmdMgr.PopupSettings.StateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.cmdMgr.PopupSettings.StateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.cmdMgr.PopupSettings.StateStyles.HotFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(115)))), ((int)(((byte)(153)))));
            this.cmdMgr.PopupSettings.StateStyles.HotFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.cmdMgr.UseThemes = false;
            this.cmdMgr.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            this.cmdMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMgr_CommandClick);
            // 
            // cmGrid
            // 
            this.cmGrid.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Rename1});
            // 
            // stat
            // 
            this.stat.Size = new System.Drawing.Size(376, 23);
            // 
            // Rename1
            // 
            this.Rename1.Key = "Rename";
            this.Rename1.Name = "Rename1";
            // 
            // cmFunctionKeys
            // 
            this.cmFunctionKeys.CommandManager = this.cmdMgr;
            this.cmFunctionKeys.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.AddBgMixKey1,
            this.AddBackupSourceControl1,
            this.AddDeviceFreeze1,
            this.AddDirectAuxPreset1,
            this.AddExternalCmdKey1,
            this.AddLayerFreeze1,
            this.AddLayerOffset1,
            this.AddMultiViewerPreset1,
            this.AddNetworkCmd1,
            this.AddSalvo1,
            this.AddSelectOutputAux1,
            this.AddSource1,
            this.AddStillLoader1,
            this.Separator4,
            this.AddFromFile1,
            this.AbsRelSeperator,
            this.MakeAbsoluteRelative1,
            this.Separator3,
            this.AutoConfig1,
            this.Separator2,
            this.Cut2,
            this.Copy2,
            this.Paste2,
            this.Delete2,
            this.Rename2,
            this.SaveToFile1});
            this.cmFunctionKeys.Key = "cmFunctionKeys";
            // 
            // AddBgMixKey1
            // 
            this.AddBgMixKey1.Key = "AddBgMixKey";
            this.AddBgMixKey1.Name = "AddBgMixKey1";
            // 
            // AddBackupSourceControl1
            // 
            this.AddBackupSourceControl1.Key = "AddBackupSourceControl";
            this.AddBackupSourceControl1.Name = "AddBackupSourceControl1";
            // 
            // AddDeviceFreeze1
            // 
            this.AddDeviceFreeze1.Key = "AddDeviceFreeze";
            this.AddDeviceFreeze1.Name = "AddDeviceFreeze1";
            // 
            // AddDirectAuxPreset1
            // 
            this.AddDirectAuxPreset1.Key = "AddDirectAuxPreset";
            this.AddDirectAuxPreset1.Name = "AddDirectAuxPreset1";
            this.AddDirectAuxPreset1.Visible = Janus.Windows.UI.InheritableBoolean.False;
            // 
            // AddExternalCmdKey1
            // 
            this.AddExternalCmdKey1.Key = "AddExternalCmdKey";
            this.AddExternalCmdKey1.Name = "AddExternalCmdKey1";
            // 
            // AddLayerFreeze1
            // 
            this.AddLayerFreeze1.Key = "AddLayerFreeze";
            this.AddLayerFreeze1.Name = "AddLayerFreeze1";
            // 
            // AddLayerOffset1
            // 
            this.AddLayerOffset1.Key = "AddLayerOffset";
            this.AddLayerOffset1.Name = "AddLayerOffset1";
            // 
            // AddMultiViewerPreset1
            // 
            this.AddMultiViewerPreset1.Key = "AddMultiViewerPreset";
            this.AddMultiViewerPreset1.Name = "AddMultiViewerPreset1";
            // 
            // AddNetworkCmd1
            // 
            this.AddNetworkCmd1.Key = "AddNetworkCmd";
            this.AddNetworkCmd1.Name = "AddNetworkCmd1";
            // 
            // AddSalvo1
            // 
            this.AddSalvo1.Key = "AddSalvo";
            this.AddSalvo1.Name = "AddSalvo1";
            // 
            // AddSource1
            // 
            this.AddSource1.Key = "AddSource";
            this.AddSource1.Name = "AddSource1";
            // 
            // AddStillLoader1
            // 
            this.AddStillLoader1.Key = "AddStillLoader";
            this.AddStillLoader1.Name = "AddStillLoader1";
            // 
            // Separator4
            // 
            this.Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator4.Key = "Separator";
            this.Separator4.Name = "Separator4";
            // 
            // AddFromFile1
            // 
            this.AddFromFile1.Key = "AddFromFile";
            this.AddFromFile1.Name = "AddFromFile1";
            this.AddFromFile1.Text = "Add from File";
            // 
            // AbsRelSeperator
            // 
            this.AbsRelSeperator.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.AbsRelSeperator.Key = "Separator";
            this.AbsRelSeperator.Name = "AbsRelSeperator";
            // 
            // MakeAbsoluteRelative1
            // 
            this.MakeAbsoluteRelative1.Key = "MakeAbsoluteRelative";
            this.MakeAbsoluteRelative1.Name = "MakeAbsoluteRelative1";
            // 
            // Separator3
            // 
            this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator3.Key = "Separator";
            this.Separator3.Name = "Separator3";
            // 
            // AutoConfig1
            // 
            this.AutoConfig1.Key = "AutoConfig";
            this.AutoConfig1.Name = "AutoConfig1";
            // 
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";
            // 
            // Cut2
            // 
            this.Cut2.Key = "Cut";
            this.Cut2.Name = "Cut2";
            // 
            // Copy2
            // 
            this.Copy2.Key = "Copy";
            this.Copy2.Name = "Copy2";
            // 
            // Paste2
            // 
            this.Paste2.Key = "Paste";
            this.Paste2.Name = "Paste2";
            // 
            // Delete2
            // 
            this.Delete2.Key = "Delete";
            this.Delete2.Name = "Delete2";
            // 
            // Rename2
            // 
            this.Rename2.Key = "Rename";
            this.Rename2.Name = "Rename2";
            // 
            // SaveToFile1
            // 
            this.SaveToFile1.Key = "SaveToFile";
            this.SaveToFile1.Name = "SaveToFile1";
            // 
            // Rename
            // 
            this.Rename.Icon = ((System.Drawing.Icon)(resources.GetObject("Rename.Icon")));
            this.Rename.Key = "Rename";
            this.Rename.Name = "Rename";
            this.Rename.Text = "Rename";
            // 
            // AddSalvo
            // 
            this.AddSalvo.Key = "AddSalvo";
            this.AddSalvo.Name = "AddSalvo";
            this.AddSalvo.Text = "Add Router Salvo Key";
            // 
            // AddStillLoader
            // 
            this.AddStillLoader.Key = "AddStillLoader";
            this.AddStillLoader.Name = "AddStillLoader";
            this.AddStillLoader.Text = "Add Still Load Key";
            // 
            // AddLayerReplace
            // 
            this.AddLayerReplace.Key = "AddLayerReplace";
            this.AddLayerReplace.Name = "AddLayerReplace";
            this.AddLayerReplace.Text = "Add Layer Replace Key";
            // 
            // AddLayerOffset
            // 
            this.AddLayerOffset.Key = "AddLayerOffset";
            this.AddLayerOffset.Name = "AddLayerOffset";
            this.AddLayerOffset.Text = "Add Layer Offset Key";
            // 
            // AddSource
            // 
            this.AddSource.Key = "AddSource";
            this.AddSource.Name = "AddSource";
            this.AddSource.Text = "Add Source Assignment";
            // 
            // AutoConfig
            // 
            this.AutoConfig.Icon = ((System.Drawing.Icon)(resources.GetObject("AutoConfig.Icon")));
            this.AutoConfig.Key = "AutoConfig";
            this.AutoConfig.Name = "AutoConfig";
            this.AutoConfig.Text = "Auto Configure";
            this.AutoConfig.Visible = Janus.Windows.UI.InheritableBoolean.False;
            // AddLayerFreeze
            // 
            this.AddLayerFreeze.Key = "AddLayerFreeze";
            this.AddLayerFreeze.Name = "AddLayerFreeze";
            this.AddLayerFreeze.Text = "Add Layer Freeze Key";
            // 
            // MakeAbsoluteRelative
            // 
            this.MakeAbsoluteRelative.Key = "MakeAbsoluteRelative";
            this.MakeAbsoluteRelative.Name = "MakeAbsoluteRelative";
            this.MakeAbsoluteRelative.Text = "Make Relative";
            // 
            // AddExternalCmdKey
            // 
            this.AddExternalCmdKey.Key = "AddExternalCmdKey";
            this.AddExternalCmdKey.Name = "AddExternalCmdKey";
            this.AddExternalCmdKey.Text = "Add External Command Key Recall";
            // 
            // AddBgMixKey
            // 
            this.AddBgMixKey.Key = "AddBgMixKey";
            this.AddBgMixKey.Name = "AddBgMixKey";
            this.AddBgMixKey.Text = "Add Background Mix Key";
            // 
            // AddNetworkCmd
            // 
            this.AddNetworkCmd.Key = "AddNetworkCmd";
            this.AddNetworkCmd.Name = "AddNetworkCmd";
            this.AddNetworkCmd.Text = "Add Network Command";
            // 
            // AddDeviceFreeze
            // 
            this.AddDeviceFreeze.Key = "AddDeviceFreeze";
            this.AddDeviceFreeze.Name = "AddDeviceFreeze";
            this.AddDeviceFreeze.Text = "Add Device Freeze Key";
            // 
            // AddMultiViewerPreset
            // 
            this.AddMultiViewerPreset.Key = "AddMultiViewerPreset";
            this.AddMultiViewerPreset.Name = "AddMultiViewerPreset";
            this.AddMultiViewerPreset.Text = "Add Multi-Viewer Preset";
            // 
            // SaveToFile
            // 
            this.SaveToFile.Key = "SaveToFile";
            this.SaveToFile.Name = "SaveToFile";
            this.SaveToFile.Text = "Save to file";
            // 
            // AddFromFile
            // 
            this.AddFromFile.Key = "AddFromFile";
            this.AddFromFile.Name = "AddFromFile";
            this.AddFromFile.Text = "Add from file";
            // 
            // AddDirectAuxPreset
            // 
            this.AddDirectAuxPreset.Key = "AddDirectAuxPreset";
            this.AddDirectAuxPreset.Name = "AddDirectAuxPreset";
            this.AddDirectAuxPreset.Text = "Add Direct Aux Preset";
            // 
            // AddBackupSourceControl
            // 
            this.AddBackupSourceControl.Key = "AddBackupSourceControl";
            this.AddBackupSourceControl.Name = "AddBackupSourceControl";
            this.AddBackupSourceControl.Text = "Add Backup Source Key";
            // 
            // AddSelectOutputAux
            // 
            this.AddSelectOutputAux.Key = "AddSelectOutputAux";
            this.AddSelectOutputAux.Name = "AddSelectOutputAux";
            this.AddSelectOutputAux.Text = "Add Select Output Aux";
            // 
            // AddSelectOutputAux1
            // 
            this.AddSelectOutputAux1.Key = "AddSelectOutputAux";
            this.AddSelectOutputAux1.Name = "AddSelectOutputAux1";
            // 
            // FunctionKeyGrid
            // 
            this.Name = "FunctionKeyGrid";
            this.Size = new System.Drawing.Size(376, 352);
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmFunctionKeys)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Startup and Shutdown
        /// <summary>
        /// A null client leaves the grid as it is. reformatGrid runs before UpdateData so that
        /// DataRows and DataCols are set when key ids are turned into row and column.
        /// </summary>
        public override void Startup(SystemMgrClient smc)
        {
            _smc = smc;
            if (_smc == null) { return; }

            _functionKeys = _smc.GetFunctionKeys(_smc.CurrentAccessType);
            reformatGrid();
            UpdateData();
        }

        /// <summary>
        /// Page = 0 redraws only when the page was non-zero, and that redraw only clears the cells
        /// because _smc is already null.
        /// </summary>
        public override void Shutdown()
        {
            _smc = null;
            _functionKeys = null;
            Page = 0;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Sizes under 2 are written back into the shared user settings, so every reader sees the
        /// clamped value.
        /// </summary>
        private void reformatGrid()
        {
            if (GlobalSettings.User.FunctionKeyWidth < 2) GlobalSettings.User.FunctionKeyWidth = 2;
            if (GlobalSettings.User.FunctionKeyHeight < 2) GlobalSettings.User.FunctionKeyHeight = 2;
            int cols = GlobalSettings.User.FunctionKeyWidth;
            int rows = GlobalSettings.User.FunctionKeyHeight;
            Redim(rows, cols);
            Refresh();
        }

        /// <summary>
        /// For each backup source key whose source register still exists under a different name,
        /// the key takes the register's name and is written back through AddFunctionKey. Keys with
        /// no matching source register, or with the same name, are skipped. Nothing is redrawn
        /// here.
        /// </summary>
        private void RefreshBackupSourceKeys()
        {
            var backupSourceKeys = _functionKeys.Where(x => x is BackupSourcePresetKey).Select(y => y).ToList();
            var sourceRegisters = _smc.GetRegisterList(_smc.CurrentAccessType, RegTypes.Source).Values.Cast<Register>().ToList();

            foreach(var funcKey in backupSourceKeys)
            {
                var tempKey = (BackupSourcePresetKey)funcKey;
                var sourceReg = sourceRegisters.FirstOrDefault(x => x.LookupID == tempKey.SourceLookupId);
                if (sourceReg == null || sourceReg.Name.Equals(tempKey.SourceName))
                    continue;

                UpdateSourceNameForBackupSourceKey(sourceReg.Name, tempKey);
            }
        }

        private void UpdateSourceNameForBackupSourceKey(string newSourceName, BackupSourcePresetKey key)
        {
            key.SourceName = newSourceName;
            _smc.AddFunctionKey(_smc.CurrentAccessType, key);
        }

        /// <summary>
        /// Cells are cleared before the null checks, so a missing client or register list leaves an
        /// empty grid. Pass true to reload the key list from the server first, as moves do.
        /// </summary>
        private void UpdateData(bool refreshFunctionKeys = false)
        {
            ClearDataCells();

            if (_smc == null) return;
            if (refreshFunctionKeys)
                _functionKeys = _smc.GetFunctionKeys(_smc.CurrentAccessType);
           
            _functionKeyRegisters = _smc.GetRegisterList(_smc.CurrentAccessType, RegTypes.FuncKey);
            if (_functionKeyRegisters == null) return;

            foreach (Register r in _functionKeyRegisters.Values)
            {

                //Get the associated FunctionKey
                var key = _functionKeys[r.LookupID];


                // Registers whose LookupID has no loaded key, and keys stored for another page,
                // get no cell.
                if (key == null || key.Page != Page) continue;
                var cell = new FunctionKeyCell(key);
                cell.VisualModel = functionKeyVisualModel;
                cell.DataModel = functionKeyDataModel;
                cell.ToolTipText = key.Name;

                int row;
                int col;
                GetRowColFromID(key.KeyID, out row, out col);
                // Column is key id modulo DataCols and cannot overflow, so only the row is tested;
                // keys beyond the last row after the grid shrinks are not shown.
                if (row < 0 || col < 0 || row >= DataRows) continue;

                SetDataCell(row, col, 1, cell);

            }

            // Runs after every key cell is placed, whatever the loop skipped.
            FillEmptyCells();

        }

        /// <summary>
        /// With 4 columns, row 2 column 1 gives 2 * 4 + 1 = 9; GetPositionFromId turns 9 back into
        /// 9 / 4 = 2 and 9 % 4 = 1.
        /// </summary>
        private int GetIdFromPosition(Position pos)
        {
            return (pos.Row * DataCols) + pos.Column;
        }

        private Position GetPositionFromId(int id)
        {
            var row = id / DataCols;
            var col = id % DataCols;

            return new Position(row, col);

        }

        private void GetRowColFromID(int id, out int row, out int col)
        {
            row = id / DataCols;
            col = id % DataCols;
        }
        #endregion
        #region Overrides

        /// <summary>
        /// With Width 376 and 4 columns each column is 94 pixels wide; integer division drops the
        /// remainder. A zero size, as when the control is collapsed, returns before base.OnResize
        /// and the redraw.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (GlobalSettings.User.FunctionKeyWidth < 2)
                GlobalSettings.User.FunctionKeyWidth = 2;

            if (GlobalSettings.User.FunctionKeyHeight < 2)
                GlobalSettings.User.FunctionKeyHeight = 2;

            int cols = GlobalSettings.User.FunctionKeyWidth;
            int rows = GlobalSettings.User.FunctionKeyHeight;

            if (cols != DataCols || rows != DataRows)
                Redim(rows, cols, false); // Else the function keys will reset to default on a resize();

            DataColWidth = Width / cols;
            DataRowHeight = Height / rows;

            if (DataColWidth <= 0 || DataRowHeight <= 0) return;
            base.OnResize(e);


            UpdateData();
        }

        protected override void OnGridDragOver(DragEventArgs e, Cell cell)
        {
            // Only drags that carry a FunctionKeySortedList are handled. Bit 8 of KeyState is the
            // Ctrl key, so a drop on an empty cell copies with Ctrl held and moves without it;
            // occupied cells refuse the drop.
            if (!e.Data.GetDataPresent(typeof(FunctionKeySortedList))) return;

            if (cell is EmptyCell && (e.KeyState & 8) > 0)
                e.Effect = DragDropEffects.Copy;
            else if (cell is EmptyCell)
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Only a single left click on a cell holding a FunctionKey gets past the guards. Without
        /// Ctrl, a click inside the cell's execute button runs the key with the current layers and
        /// starts no drag, and any click without Ctrl raises the key's property info. With Ctrl,
        /// the key neither runs nor reports and the click goes straight to dragging.
        /// </summary>
        protected override void OnGridMouseDown(MouseEventArgs e, Cell cell)
        {

            if (e.Button != MouseButtons.Left || e.Clicks != 1) return;
            var keyCell = cell as FunctionKeyCell;
            if (keyCell == null) return;
            var key = (cell?.Value as FunctionKey);
            if (key == null) return;
            bool shouldDoDrag = true;
            if (!_ctrlIsHeld)
            {
                if (keyCell.ExecuteButton.Contains(e.Location))
                {
                    shouldDoDrag = false;
                    _smc.ExecuteFunctionKey(_smc.CurrentAccessType, key.ID, new FunctionKeyArgs(false, selectedLayers));
                }

                OnPropertyInfoClicked(new FunctionKeyInfo(key));
            }

            _ctrlIsHeld = false;

            if (!shouldDoDrag)
                return;

            // The drag carries the whole selection, plus the clicked key when it was not selected.
            var v = new FunctionKeySortedList(GetSelectedFunctionKeyList());
            if (!v.Contains(key))
                v.Add(key);
            DoGridDragDrop(v, DragDropEffects.Copy | DragDropEffects.Move);
        }

        protected override void OnGridMouseMove(MouseEventArgs e, Cell overCell) => hoverCell = overCell;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // LButton | ShiftKey has the same value as ControlKey, so this is true only for Ctrl
            // pressed with no other modifier, and any other command key clears the flag.
            _ctrlIsHeld
                = keyData == (Keys.LButton | Keys.ShiftKey | Keys.Control);
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnGridKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete)
                return;
            RemoveSelectedKeys();
            UpdateData();
        }
        /// <summary>
        /// Returns false when nothing is selected or the dialog returns no file name. The suggested
        /// name is the key's own name for one key and "FunctionKeys" for several.
        /// </summary>
        private bool SaveFunctionKeysToFile()
        {
            var list = GetSelectedValues<FunctionKey>();
            if (list.Count == 0)
                return false;

            string filename = OpenSaveDialog.SaveFile(ParentForm, FileType.FunctionKey,
                                                      list.Count == 1 ? list.First().Name : "FunctionKeys");
            if (filename.IsNotNullOrEmpty())
                return FileManager.SaveFunctionKeys(_smc, list, filename);
            return false;
        }
        private int GetNextAvailableRegisterForCurrentPage(int offset)
        {
            for (int i = offset; i < MaxNumberOfAllowedRegisters; i++)
            {
                var reg = _functionKeyRegisters[GetRegisterId(Page, i)];
                if (reg == null)
                    return i;
            }
            return 0;
        }

        private void RelocateRegister(FunctionKey existingFunctionKey, PageCellId neweRegisterId)
        {
            // The server move happens first, then the local page and KeyID are updated to match. The old
            // register id must be computed before KeyID changes.
            _smc.RelocateRegister(_smc.CurrentAccessType, RegTypes.FuncKey, GetRegisterId(existingFunctionKey), neweRegisterId, RegisterSetOptions.Overwrite);
            existingFunctionKey.KeyID = neweRegisterId.Cell;
            existingFunctionKey.Page = neweRegisterId.Page;
        }

        /// <summary>
        /// Target cells are on the current page, up to the per-page maximum, and exclude the cells
        /// of existing registers, given here as PageCellId values built from each raw register id.
        /// Each copy always prompts for a name.
        /// </summary>
        public IEnumerable<PageCellId> PasteMultipleItems(List<FunctionKey> itmes, Position pos, bool move)
        {
            var cellsToSkip = new List<PageCellId>
            {
                //we don't want to move the first register as it could have been copied from a source function key
                //that will not allow pasting to itself for the first register. Everything else can move
                new PageCellId(Page, GetIdFromPosition(pos))
            };
            var availableCells = GridUtils.GetAvailableCells(this, Page, MaxNumberOfAllowedRegisters, _functionKeyRegisters.Keys.Cast<int>().Select(r => new PageCellId(r)), itmes.Count, cellsToSkip);

            return AddMultipleItems(itmes, availableCells, move, true);
        }

        /// <summary>
        /// The caller decides whether copies prompt for names; cell choice comes from the grid
        /// selection.
        /// </summary>
        public IEnumerable<PageCellId> PasteMultipleItemsBasedOnSelection(List<FunctionKey> itmes, bool move, bool promptForNewName)
        {
            //This just checks that every cell is empty, doesn't check moving to self
            var availableCells = GridUtils.GetAvailableCellsBasedOnSelection(this, Page, MaxNumberOfAllowedRegisters, _functionKeyRegisters.Keys.Cast<int>().Select(r => new PageCellId(r)), itmes.Count);

            return AddMultipleItems(itmes, availableCells, move, promptForNewName);
        }

        /// <summary>
        /// Moves to the given page with no cell limit, no skipped cells and no name prompts.
        /// </summary>
        public IEnumerable<PageCellId> MoveItemsToPage(List<FunctionKey> itmes, int page)
        {
            var availableCells = GridUtils.GetAvailableCells(this, page, int.MaxValue, _functionKeyRegisters.Keys.Cast<int>().Select(r => new PageCellId(r)), itmes.Count, new List<PageCellId>());

            return AddMultipleItems(itmes, availableCells, true, false);
        }


        /// <summary>
        /// Items are matched in order with the available cells, one cell each; Dequeue throws if
        /// the cells run out, and the finally block still clears _isUpdating. A cancelled name
        /// prompt stops the copy, and the returned cells shrink to those filled: with cells A, B, C
        /// and a cancel on the second item, B and the queued C are removed and only A is returned.
        /// </summary>
        private IEnumerable<PageCellId> AddMultipleItems(List<FunctionKey> itmes, IEnumerable<PageCellId> availableCells, bool move, bool promptForNewName)
        {
            _isUpdating = true;
            var queue = new Queue<PageCellId>(availableCells);
            try
            {
                foreach (var item in itmes)
                {
                    var newRegisterId = queue.Dequeue();
                    if (move)
                    {
                        RelocateRegister(item, newRegisterId);
                    }
                    else
                    {
                        if (!CreateRegisterAndFunctionKey(item.Clone(), newRegisterId, promptForNewName))
                        {
                            availableCells = availableCells.Except(queue).Except(newRegisterId.ToEnumerable());
                            break;
                        }
                    }
                }
            }
            finally
            {
                _isUpdating = false;
            }
            // Copies add keys only to the local list, so the list is pushed once here; moves were
            // already written by RelocateRegister, so their redraw reloads the keys from the
            // server instead.
            if (!move)
                PushFunctionKeys();
            UpdateData(move);

            return availableCells;
        }


        /// <summary>
        /// With a 4 by 3 grid (12 registers) and 5 keys on the current page this gives 7.
        /// </summary>
        public int NumberOfEmptyRegisters => MaxNumberOfAllowedRegisters - _functionKeys.Where(x => x.Page == Page).Select(y => y).ToList().Count;

        private static int MaxNumberOfAllowedRegisters => GlobalSettings.User.FunctionKeyWidth*GlobalSettings.User.FunctionKeyHeight;

        private List<int> UsedFunctionKeyIds()
        {
            var registerArray = new List<int>();

            foreach (var key in _functionKeys)
            {
                registerArray.Add(key.KeyID);
            }
            return registerArray;
        }

        /// <summary>
        /// The hovered cell becomes PopupCell. A selection means the hovered cell holds a key and
        /// more than one key is selected, and a single valid target means a key with no wider
        /// selection. Add commands appear only on an empty cell.
        /// </summary>
        protected override void OnGridContextMenuPopup()
        {
            PopupCell = hoverCell;
            var key = PopupCell?.Value as FunctionKey;
            bool isEmpty = key == null;
            bool isSelection = !isEmpty && GetSelectedValues<FunctionKey>().Count > 1;
            bool isValidSelect = !isSelection && !isEmpty;
            Rename.IsVisible = isValidSelect;
            Cut2.IsVisible = isValidSelect || isSelection;
            Copy2.IsVisible = isValidSelect || isSelection;
            Delete2.IsVisible = isValidSelect || isSelection;
            SaveToFile.IsVisible = isValidSelect || isSelection;
            Paste2.IsVisible = isValidSelect || isSelection || AreFunctionKeysCopied;
            Paste2.IsEnabled = AreFunctionKeysCopied;

         
            AddLayerOffset1.IsVisible = isEmpty;
            AddSalvo1.IsVisible = isEmpty;
            AddSource1.IsVisible = isEmpty;
            AddExternalCmdKey1.IsVisible = isEmpty;
            AddNetworkCmd1.IsVisible = isEmpty;
            AddMultiViewerPreset.IsVisible = isEmpty;
            AddFromFile.IsVisible = isEmpty;
            AddBackupSourceControl.IsVisible = isEmpty;

            var drawingData = _smc?.DrawingData?.GetMasterFrameModelInfo();
            // Background mix is offered when the master frame model has that capability or any mix
            // effect is of type Ppme; missing drawing data counts as neither.
            var hasMixEffect = _smc?.DrawingData?.MixEffects?.Any(me => me.Value.Type == MixEffectType.Ppme) ?? false;
            AddBgMixKey1.IsVisible = isEmpty && ((drawingData?.HasCapability(ModelCapability.BackgroundMixEffect) ?? false) || hasMixEffect);
            AddStillLoader1.IsVisible = isEmpty && (drawingData?.HasCapability(ModelCapability.SfpStillsGrid) ?? false);

            AddSelectOutputAux.IsVisible = false;
            AddDirectAuxPreset.IsVisible = false;
            AddDeviceFreeze1.IsVisible = false;
            AddLayerFreeze1.IsVisible = false;

            // Shown only for a single key that supports relative mode, and the label names the
            // mode the key would switch to.
            if (isValidSelect && (key?.SupportsRelative ?? false))
            {
                AbsRelSeperator.IsVisible = true;
                MakeAbsoluteRelative1.IsVisible = true;
                MakeAbsoluteRelative.Text = key.Absolute ? "Make Relative" : "Make Absolute";
            }
            else
            {
                AbsRelSeperator.IsVisible = false;
                MakeAbsoluteRelative1.IsVisible = false;
            }

            cmFunctionKeys.Show(this);
        }
        /// <summary>
        /// Heights and widths of 1 or less are reset to 2 in the shared settings before they are
        /// used as divisors.
        /// </summary>
        public override void OnUserOptionsChanged()
        {
            base.OnUserOptionsChanged();
            if (!(GlobalSettings.User.FunctionKeyHeight > 1)) GlobalSettings.User.FunctionKeyHeight = 2;
            if (!(GlobalSettings.User.FunctionKeyWidth > 1)) GlobalSettings.User.FunctionKeyWidth = 2;

            DataRowHeight = Height / GlobalSettings.User.FunctionKeyHeight;
            DataColWidth = Width / GlobalSettings.User.FunctionKeyWidth;

            reformatGrid();
            UpdateData();
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// Removes the selected FunctionKeys in the grid
        /// </summary>
        protected void RemoveSelectedKeys()
        {
            // The first failing removal stops the loop and is only logged, so earlier keys stay
            // deleted. Property info is cleared with null in every case.
            try
            {
                foreach (var key in GetSelectedFunctionKeyList())
                    RemoveFunctionKey(key);
            }
            catch (Exception e)
            {
                TraceQueue.Warn(this, "Exception deleting selected function keys: " + e.Message);
            }
            OnPropertyInfoClicked(null);
        }

        /// <summary>
        /// The register is removed only when some register's LookupID equals the key's ID. Its
        /// register id comes from the key's KeyID and the current page.
        /// </summary>
        private void RemoveFunctionKey(FunctionKey key)
        {
            if (key == null) return;
            var regs = _smc.GetRegisterList(_smc.CurrentAccessType, RegTypes.FuncKey); // get the list of all function keys
            var exists = regs.Values.Cast<Register>().Any(x => x.LookupID == key.ID);
            if (exists)
                _smc.RemoveRegisterIDAndData(_smc.CurrentAccessType, RegTypes.FuncKey, new[] { GetRegisterId(GetPositionFromId(key.KeyID)) });
        }

        public List<FunctionKey> GetSelectedFunctionKeyList() => GetSelectedValues<FunctionKey>().ToList();

        /// <summary>
        /// Returns null when the keys are not loaded or no key sits at that page and cell.
        /// </summary>
        public FunctionKey GetFunctionKey(PageCellId pageCellId)
        {
            var key = _functionKeys?.FirstOrDefault(f => f.Page == pageCellId.Page && f.KeyID == pageCellId.Cell);
            return key;
        }

        public void AddToSelection(PageCellId pageCellId) => AddToSelection(GetPositionFromId(pageCellId));
        #endregion

        /// <summary>
        /// _isUpdating stays set for the whole handler, including the early returns, and is cleared
        /// in finally.
        /// </summary>
        private void cmdMgr_CommandClick(object sender, CommandEventArgs e)
        {
            try
            {
                _isUpdating = true;
                switch (e.Command.Key)
                {
                    case "Cut":
                        OnActivateClipboardEvent(ClipboardHandleTypes.Cut);
                        return;
                    case "Copy":

                        OnActivateClipboardEvent(ClipboardHandleTypes.Copy);
                        return;
                    case "Paste":

                        OnActivateClipboardEvent(ClipboardHandleTypes.Paste);
                        return;
                    // Starts an in-place edit of the popup cell; the committed name goes out
                    // through the data model's NameChanged handler.
                    case "Rename":

                        if (PopupCell != null)
                        {
                            PopupCell.StartEdit(new SourceGrid2.Position(PopupCell.Row, PopupCell.Column), PopupCell.Value);
                        }
                        break;
                    case "MakeAbsoluteRelative":
                        // The flag flips locally and the whole key is sent back with
                        // AddFunctionKey; the grid is redrawn only by a later update.
                        if (PopupCell != null && _smc != null)
                        {
                            FunctionKey f = PopupCell.Value as FunctionKey;
                            if (f != null)
                            {
                                f.Absolute = !f.Absolute;
                                _smc.AddFunctionKey(_smc.CurrentAccessType, f);
                            }
                        }
                        break;

                    // Deletes the whole selection, not just the popup cell, which only has to be
                    // non-null.
                    case "Delete":

                        if (PopupCell != null)
                        {
                            RemoveSelectedKeys();
                           UpdateData();
                        }
                        break;
                    case "SaveToFile":
                        if (PopupCell != null)
                            SaveFunctionKeysToFile();
                        break;
                    case "AddFromFile":
                        if (PopupCell != null)
                            OnImport?.Invoke(); //add from file, take it from here and inject into the the currently selected function key
                        break;
                    case "AutoConfig":
                        _smc.RegisterDataAutoMap(_smc.CurrentAccessType, RegTypes.FuncKey);
                        break;
                    case "AddSalvo":
                    case "AddStillLoader":
                    case "AddLayerReplace":
                    case "AddLayerOffset":
                    case "AddSource":
                    case "AddLayerFreeze":
                    case "AddDeviceFreeze":
                    case "AddExternalCmdKey":
                    case "AddBgMixKey":
                    case "AddNetworkCmd":
                    case "AddMultiViewerPreset":
                    case "AddBackupSourceControl":
                    case "AddSelectOutputAux":
                        {
                            // New keys can only go into an empty cell; a non-OK name dialog ends
                            // the command with nothing changed.
                            if (!(PopupCell is EmptyCell)) return;
                            var input = new DialogInput {UserInput = "New Key"};
                            var r = input.ShowDialog(ParentForm);
                            if (r != DialogResult.OK) return;
                            FunctionKey k = null;

                            if (e.Command.Key == "AddSalvo") k = new RouterSalvoKey();
                            else if (e.Command.Key == "AddStillLoader") k = new StillLoaderKey();
                            else if (e.Command.Key == "AddLayerReplace") k = new LayerReplaceKey();
                            else if (e.Command.Key == "AddLayerOffset") k = new PositionOffsetKey();
                            else if (e.Command.Key == "AddSource") k = new AssignSourceKey();
                            else if (e.Command.Key == "AddLayerFreeze") k = new FreezeLayerKey();
                            else if (e.Command.Key == "AddDeviceFreeze") k = new FreezeDeviceKey();
                            else if (e.Command.Key == "AddExternalCmdKey") k = new ScriptRecallKey();
                            else if (e.Command.Key == "AddBgMixKey") k = new MixBackgroundKey();
                            else if (e.Command.Key == "AddNetworkCmd") k = new NetworkCommandKey();
                            else if (e.Command.Key == "AddMultiViewerPreset") k = new MultiViewerPresetKey();
                            else if (e.Command.Key == "AddBackupSourceControl") k = new BackupSourcePresetKey();
                            else if(e.Command.Key == "AddSelectOutputAux") k = new SelectOutputAuxKey();
                            else return;

                            // The new key takes the popup cell's key id and the current page, so
                            // its register id is Page * 1000 plus that cell id.
                            var pos = new Position(PopupCell.Row, PopupCell.Column);
                            k.KeyID = GetIdFromPosition(pos);
                            k.Name = input.UserInput;
                            k.Page = Page;

                            // AddNewID assigns k.ID, which the register below refers to. The keys
                            // must be pushed to the server before the register points at them.
                            _functionKeys.AddNewID(k);
                            PushFunctionKeys();
                            _smc.SetRegister(_smc.CurrentAccessType, RegTypes.FuncKey, GetRegisterId(k),
                                new Register(RegTypes.FuncKey, k.ID, k.Name), RegisterSetOptions.Overwrite);
                            UpdateData();
                            OnPropertyInfoClicked(new FunctionKeyInfo(k));
                        }
                        break;
                }
            }
            finally
            {
                _isUpdating = false;
            }
        }

        /// <summary>
        /// Handlers run synchronously, so the redraw shows whatever the clipboard action changed.
        /// </summary>
        protected virtual void OnActivateClipboardEvent(ClipboardHandleTypes e)
        {
            ActivateClipboardEvent?.Invoke(this, e);
            UpdateData();
        }

        /// <summary>
        /// Returns false with nothing changed when the name prompt is cancelled. AddNewID gives the
        /// key its ID, which the register stores as its lookup. The register list is read again so
        /// later calls in the same batch see this cell as used. The key list itself is not pushed
        /// here; AddMultipleItems does that once after the loop.
        /// </summary>
        private bool CreateRegisterAndFunctionKey(FunctionKey newFunctionKey, PageCellId newRegisterId, bool promptForNewName = true)
        {
            if (promptForNewName)
            {
                //Prompt the user for the new key name
                var input = new DialogInput
                {
                    Text = "Function Key Name",
                    UserInput = newFunctionKey.Name
                };

                if (input.ShowDialog(this) != DialogResult.OK) return false;
                newFunctionKey.Name = input.UserInput;
            }

            //Set the important (hidden part) of the function key
            newFunctionKey.KeyID = newRegisterId.Cell;
            newFunctionKey.Page = newRegisterId.Page;

            var regId = _functionKeys.AddNewID(newFunctionKey);
            var reg = new Register(RegTypes.FuncKey, regId, newFunctionKey.Name);

            _smc.SetRegister(_smc.CurrentAccessType, RegTypes.FuncKey, newRegisterId, reg,
                             RegisterSetOptions.Overwrite);
            _functionKeyRegisters = _smc.GetRegisterList(_smc.CurrentAccessType, RegTypes.FuncKey);

            return true;
        }

        private void PushFunctionKeys() => _smc.SetFunctionKeys(_smc.CurrentAccessType, _functionKeys);

        /// <summary>
        /// The whole key list is pushed after any rename, then the grid is rebuilt.
        /// </summary>
        private void functionKeyDataModel_NameChanged(object sender, EventArgs e)
        {
            PushFunctionKeys();
            UpdateData();
        }

        private int GetRegisterId(Position pos) => GetRegisterId(page, GetIdFromPosition(pos));

        private int GetRegisterId(FunctionKey key) => GetRegisterId(key.Page, key.KeyID);

        /// <summary>
        /// Page 2, key 5 gives register 2005; ids stay unique across pages only while key ids are
        /// below 1000.
        /// </summary>
        private int GetRegisterId(int page, int keyID)
        {
            return (page * 1000) + keyID;
        }

        #region IControlPropertyInfoProvider Members

        public event PropertyInfoHandler PropertyInfoClicked;

        protected void OnPropertyInfoClicked(InfoBase info)
        {
            PropertyInfoClicked?.Invoke(this, info);
        }

        #endregion

        #region IControlPropertyInfoConsumer Members

        /// <summary>
        /// Only LayerSelectionInfo is used; its layers are copied into a new array that later key
        /// executions send. Other info types are ignored.
        /// </summary>
        public void UserPropertyInfoClicked(InfoBase infoBase)
        {
            var layerInfo = infoBase as LayerSelectionInfo;
            if (layerInfo != null)
            {
                selectedLayers = new int[layerInfo.SelectedLayers.Count];
                for (int i = 0; i < selectedLayers.Length; i++)
                    selectedLayers[i] = layerInfo.SelectedLayers[i];
            }
        }

        #endregion

        #region IControlrawingDataUpdaterConsumer Members

        public void OnDrawingDataUpdate(Vista.SystemManager.DrawingData data)
        {
            this.data = data;
        }

        #endregion
        /// <summary>
        /// Notifications that arrive while this control is writing are dropped. ChangeTypes is a
        /// bit mask, so both branches can run for one event: key changes reload and redraw, and
        /// source property changes rename backup source keys.
        /// </summary>
        public void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            if (_isUpdating) return;


            if ((e.ChangeTypes & DataTypes.FunctionKeys) > 0)
            {
                _functionKeys = _smc.GetFunctionKeys(_smc.CurrentAccessType);
                UpdateData();
            }

            if ((e.ChangeTypes & DataTypes.SourcePropertyModified) > 0)
            {
                RefreshBackupSourceKeys();
            }
        }
    }
}
