/*
 * A Windows Forms grid that shows one page of command keys at a time, in a layout of CmdKeyWidth
 * by CmdKeyHeight cells taken from the user settings, with each dimension at least 2. Startup
 * stores the SystemMgrClient and runs UpdateRegisterList, ReformatGrid and UpdateVisualData in
 * that order. UpdateVisualData places a CommandKeyCell for each cached register whose key is on
 * the current page, using the key's KeyID as a row-major index. Drawing data updates and ScriptRun
 * call SetActives, which turns the preview and program lights on or off. Mouse, keyboard and
 * context-menu handlers run scripts, learn, rename, delete and reconfigure keys through the
 * client, and the paste and move methods route through AddMultipleItems. Every such path reads the
 * shared _smc, _commandKeyRegisters and _commandKeys, which Shutdown sets to null.
 */
using Vista.SystemManager;
namespace Vista.Controls.Grids.CommandKeyGrid
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using FenvoRix;
    using Vista.Extensions;
    using Vista.Diagnostics;

    using Generic;
    using Janus.Windows.UI.CommandBars;
    using FenvoRix;
    using Vista.Controller;
    using Vista.Net;
using Vista.SystemManager.Net;

    using Drawing = System.Drawing;

    /// <summary>
    /// A grid control (derived from <see cref="GridBase" />) that displays and facilitates management of a list of
    /// command keys (<see cref="CommandKey" />).
    /// </summary>
    public class CommandKeyGrid : GridBase, IControlScriptConsumer, IControlPropertyInfoProvider,
        IControlDrawingDataUpdateConsumer, IControlClientDataObjectChangedConsumer
    {
        #region Source Grid Data

        /// <summary>
        /// Page that this control is currently viewing
        /// </summary>
        private int _page = 0;

        /// <summary>
        /// <see cref="SortedCollection{Register}" />; the collection of <see cref="Register" /> objects that define how a
        /// command key displays.
        /// </summary>
        /// <remarks>
        /// The value of the <see cref="Register.LookupID" /> in this collection maps to the ID of a <see cref="CommandKey" />
        /// that this grid displays.
        /// </remarks>
        private System.Collections.SortedList _commandKeyRegisters;

        /// <summary><see cref="SortedCollection{CommandKey}" />; the collection of <see cref="CommandKey" /> objects.</summary>
        private CommandKeySortedList _commandKeys;

        /// <summary>
        /// The <see cref="SourceGrid2.Cells.Real.Cell" /> over which a context menu was invoked by right click.
        /// </summary>
        protected SourceGrid2.Cells.Real.Cell PopupCell = null;

        /// <summary>
        /// The <see cref="SourceGrid2.Cells.Real.Cell" /> over which the cursor is hovering, whether or not a context menu is
        /// being invoked at this time.
        /// </summary>
        protected SourceGrid2.Cells.Real.Cell HoverCell = null;

        #endregion Source Grid Data

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandKeyGrid" /> class.
        /// </summary>
        public CommandKeyGrid()
        {
            // Builds the Janus commands and the context menu and wires cmdMgr_CommandClick, so it
            // must run before any code touches the UICommand fields.
            InitializeComponent();

            // With no header rows or columns, every cell of the grid is a data cell.
            HeaderRows = 0;
            HeaderCols = 0;
            HeaderColWidth = 0;
            HeaderRowHeight = 0;

            // Multi-select lets GetSelectedCommandKeyList return several keys for dragging,
            // cutting and copying.
            AllowMultiSelect = true;
            ReverseRows = false;
            SetGridBorderMode(SourceGrid2.SelectionBorderMode.FocusedSelection);

            // Every cell gets this one visual model and one data model. The data model's
            // NameChanged event is how an in-place rename gets saved.
            _commandKeyVisualModel = new CommandKeyVisualModel(new VisualOptions(Grids.PaletteColors.DarkRufous));
            _commandKeyDataModel = new CommandKeyDataModel();
            _commandKeyDataModel.NameChanged += commandKeyDataModel_NameChanged;
        }

        /// <summary><see cref="SystemMgrClient" /> used for communication</summary>
        private SystemMgrClient _smc = null;

        /// <summary>
        /// Gets or sets the currently visible command key page.
        /// </summary>
        [Description("Current visible command key page.")]
        [Category("Data")]
        public int Page
        {
            get => _page;
            set
            {
                // The page is compared before it is clamped. With _page at 0, setting -3 passes
                // this check, is clamped to 0 and still triggers a redraw.
                if (value != _page)
                {
                    if (value < 0)
                    {
                        value = 0;
                    }

                    _page = value;
                    // This redraws from the cached register and key lists; it does not fetch them
                    // again.
                    UpdateVisualData();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether command keys have been copied and can be pasted.
        /// </summary>
        public bool AreCommandKeysCopied { get; set; }

        /// <summary>
        /// Handles receiving a command key consumer event.
        /// </summary>
        /// <param name="e"><see cref="DataObjectChangedEventArgs" /></param>
        public void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            // ChangeTypes is a flag set, so this masks out the command key bit. Other change types
            // neither refetch nor redraw.
            if ((e.ChangeTypes & DataTypes.CommandKeys) > 0)
            {
                UpdateRegisterList();
                UpdateVisualData();
            }
        }

        /// <summary>
        /// Cut, Copy and Paste menu clicks only raise this event through OnActivateClipboardEvent;
        /// the grid performs no clipboard work itself.
        /// </summary>
        public event EventHandler<ClipboardHandleTypes> ActivateClipboardEvent;

        private readonly CommandKeyVisualModel _commandKeyVisualModel;
        private readonly CommandKeyDataModel _commandKeyDataModel;
        private UICommand Rename;
        private UICommand Rename1;
        private UICommand Separator2;
        private UIContextMenu _cmCommandKeys;
        private UICommand Delete2;
        private UICommand Rename2;
        private UICommand Separator3;
        private UICommand MakeScriptAbsolute;
        private UICommand MakeScriptRelative;
        private UICommand MakeScriptAbsolute1;
        private UICommand MakeScriptRelative1;
        private UICommand MakeScriptAbsolute2;
        private UICommand MakeScriptRelative2;
        private UICommand AddEmptyScript;
        private UICommand AddScriptFromScreens;
        private UICommand AddEmptyScript1;
        private UICommand AddScriptFromScreens1;
        private UICommand AddMultiScript;
        private UICommand AddMultiScript1;
        private UICommand RunPreview;
        private UICommand AutoConfig;
        private UICommand AutoConfig1;
        private UICommand Separator4;
        /// <summary>
        /// Holds the latest drawing data. It is null until the first OnDrawingDataUpdate call, and
        /// until then SetActives does nothing.
        /// </summary>
        private DrawingData _data = null;
        private UICommand AddScriptFromPreview;
        private UICommand AddScriptFromProgram;
        private UICommand AddScriptFromPreview1;
        private UICommand AddScriptFromProgram1;
        private UICommand BuildSlaveLayers;
        private UICommand BuildSlaveLayers1;
        private UICommand ClearSlaveLayers;
        private UICommand ClearSlaveLayers1;
        private UICommand Cut2;
        private UICommand Copy2;
        private UICommand Paste2;

        /// <summary>
        /// Raised with a CommandKeyInfo when a key is clicked, learned or changed, and with null
        /// after a delete.
        /// </summary>
        public event PropertyInfoHandler PropertyInfoClicked;

        protected void OnPropertyInfoClicked(InfoBase info)
        {
            PropertyInfoClicked?.Invoke(this, info);
        }

        /// <summary>
        /// Updates the register list and the command key list from the system manager.
        /// </summary>
        protected void UpdateRegisterList()
        {
            // Without a client, both cached lists keep their previous contents, or stay null.
            if (_smc != null)
            {
                // The register list is keyed by register ID, which GetRegisterId computes as page
                // times 1000 plus KeyID. Each register's LookupID names the command key it
                // displays.
                _commandKeyRegisters = _smc.GetRegisterList(_smc.CurrentAccessType, RegTypes.CmdKey);
                _commandKeys = _smc.GetCommandKeys(_smc.CurrentAccessType);
            }
        }

        /// <summary>
        /// Handles changes to the drawing data objects, including:
        ///  - On air/rehearse status of command keys
        ///  - Last run cue script.
        /// </summary>
        /// <param name="data"><see cref="DrawingData" /></param>
        public void OnDrawingDataUpdate(DrawingData data)
        {
            // The data is stored before SetActives runs because SetActives reads it from the
            // field.
            _data = data;
            SetActives();
        }

        /// <summary>
        /// Given the most recent status data, sets the On Air and Rehearse light states on visible <see cref="CommandKeyCell" />s.
        /// </summary>
        private void SetActives()
        {
            // Until drawing data arrives, the lights keep whatever state they already have.
            if (_data == null) return;
            for (int r = 0; r < Grid.RowsCount; r++)
            {
                for (int c = 0; c < Grid.ColumnsCount; c++)
                {
                    // Scans every position on the grid and skips cells that are not
                    // CommandKeyCell.
                    if ((Grid[r, c] is CommandKeyCell cell))
                    {
                        var prgOn = false;
                        var prvOn = false;
                        // A cell whose value is not a CommandKey keeps both flags false, so its
                        // lights are turned off.
                        if (cell.Value is CommandKey key)
                            _data.GetCommandKeyState(key.ScriptID, out prgOn, out prvOn);

                        // A cell is invalidated only when one of its two lights changes, so
                        // unchanged cells are not repainted.
                        if (prvOn != cell.PreviewActive || prgOn != cell.ProgramActive)
                        {
                            cell.PreviewActive = prvOn;
                            cell.ProgramActive = prgOn;
                            cell.Invalidate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the commands and sets their properties. Commands are matched to behaviour only
        /// by their Key strings, which cmdMgr_CommandClick switches on. Several entries share a Key
        /// (three carry "Rename", for example), so they all take the same branch. AutoConfig is
        /// hidden from the start.
        /// </summary>
        private void InitializeComponent()
        {
            this.Rename = new Janus.Windows.UI.CommandBars.UICommand("Rename");
            this.Rename1 = new Janus.Windows.UI.CommandBars.UICommand("Rename");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this._cmCommandKeys = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.AddEmptyScript1 = new Janus.Windows.UI.CommandBars.UICommand("AddEmptyScript");
            this.AddScriptFromScreens1 = new Janus.Windows.UI.CommandBars.UICommand("AddScriptFromScreens");
            this.AddScriptFromPreview1 = new Janus.Windows.UI.CommandBars.UICommand("AddScriptFromPreview");
            this.AddScriptFromProgram1 = new Janus.Windows.UI.CommandBars.UICommand("AddScriptFromProgram");
            this.Cut2 = new Janus.Windows.UI.CommandBars.UICommand("Cut");
            this.Copy2 = new Janus.Windows.UI.CommandBars.UICommand("Copy");
            this.Paste2 = new Janus.Windows.UI.CommandBars.UICommand("Paste");
            this.Delete2 = new Janus.Windows.UI.CommandBars.UICommand("Delete");
            this.Rename2 = new Janus.Windows.UI.CommandBars.UICommand("Rename");
            this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.MakeScriptAbsolute2 = new Janus.Windows.UI.CommandBars.UICommand("MakeScriptAbsolute");
            this.MakeScriptRelative2 = new Janus.Windows.UI.CommandBars.UICommand("MakeScriptRelative");
            this.Separator4 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.AutoConfig1 = new Janus.Windows.UI.CommandBars.UICommand("AutoConfig");
            this.BuildSlaveLayers1 = new Janus.Windows.UI.CommandBars.UICommand("BuildSlaveLayers");
            this.ClearSlaveLayers1 = new Janus.Windows.UI.CommandBars.UICommand("ClearSlaveLayers");
            this.AddMultiScript1 = new Janus.Windows.UI.CommandBars.UICommand("AddMultiScript");
            this.MakeScriptAbsolute = new Janus.Windows.UI.CommandBars.UICommand("MakeScriptAbsolute");
            this.MakeScriptRelative = new Janus.Windows.UI.CommandBars.UICommand("MakeScriptRelative");
            this.MakeScriptAbsolute1 = new Janus.Windows.UI.CommandBars.UICommand("MakeScriptAbsolute");
            this.MakeScriptRelative1 = new Janus.Windows.UI.CommandBars.UICommand("MakeScriptRelative");
            this.AddEmptyScript = new Janus.Windows.UI.CommandBars.UICommand("AddEmptyScript");
            this.AddMultiScript = new Janus.Windows.UI.CommandBars.UICommand("AddMultiScript");
            this.AddScriptFromScreens = new Janus.Windows.UI.CommandBars.UICommand("AddScriptFromScreens");
            this.RunPreview = new Janus.Windows.UI.CommandBars.UICommand("RunPreview");
            this.AutoConfig = new Janus.Windows.UI.CommandBars.UICommand("AutoConfig");
            this.AddScriptFromPreview = new Janus.Windows.UI.CommandBars.UICommand("AddScriptFromPreview");
            this.AddScriptFromProgram = new Janus.Windows.UI.CommandBars.UICommand("AddScriptFromProgram");
            this.BuildSlaveLayers = new Janus.Windows.UI.CommandBars.UICommand("BuildSlaveLayers");
            this.ClearSlaveLayers = new Janus.Windows.UI.CommandBars.UICommand("ClearSlaveLayers");
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmCommandKeys)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdMgr
            // 
            this.cmdMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Rename,
            this.MakeScriptAbsolute,
            this.MakeScriptRelative,
            this.AddEmptyScript,
            this.AddScriptFromScreens,
            this.RunPreview,
            this.AutoConfig,
            this.AddScriptFromPreview,
            this.AddScriptFromProgram,
            this.BuildSlaveLayers,
            this.ClearSlaveLayers,
            this.AddMultiScript});
            this.cmdMgr.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this._cmCommandKeys});
            this.cmdMgr.EditContextMenu.Key = "";
            this.cmdMgr.PopupSettings.StateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.cmdMgr.PopupSettings.StateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.cmdMgr.PopupSettings.StateStyles.HotFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(115)))), ((int)(((byte)(153)))));
            this.cmdMgr.PopupSettings.StateStyles.HotFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
            this.cmdMgr.UseThemes = false;
            this.cmdMgr.VisualStyle = Janus.Windows.UI.VisualStyle.VisualStudio2012;
            this.cmdMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMgr_CommandClick);
            // 
            // cmGrid
            // 
            this.cmGrid.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Rename1,
            this.Separator2,
            this.MakeScriptAbsolute1,
            this.MakeScriptRelative1});
            // 
            // Rename
            // 
            this.Rename.Key = "Rename";
            this.Rename.Name = "Rename";
            this.Rename.Text = "Rename";
            // 
            // Rename1
            // 
            this.Rename1.Key = "Rename";
            this.Rename1.Name = "_rename1";
            // 
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "_separator2";
            // 
            // _cmCommandKeys
            // 
            this._cmCommandKeys.CommandManager = this.cmdMgr;
            this._cmCommandKeys.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.AddEmptyScript1,
            this.AddScriptFromScreens1,
            this.AddScriptFromPreview1,
            this.AddScriptFromProgram1,
            this.Cut2,
            this.Copy2,
            this.Paste2,
            this.Delete2,
            this.Rename2,
            this.Separator3,
            this.MakeScriptAbsolute2,
            this.MakeScriptRelative2,
            this.Separator4,
            this.AutoConfig1,
            this.BuildSlaveLayers1,
            this.ClearSlaveLayers1,
            this.AddMultiScript1});
            this._cmCommandKeys.Key = "cmCommandKeys";
            // 
            // AddEmptyScript1
            // 
            this.AddEmptyScript1.Key = "AddEmptyScript";
            this.AddEmptyScript1.Name = "AddEmptyScript1";
            // 
            // AddScriptFromScreens1
            // 
            this.AddScriptFromScreens1.Key = "AddScriptFromScreens";
            this.AddScriptFromScreens1.Name = "AddScriptFromScreens1";
            // 
            // AddScriptFromPreview1
            // 
            this.AddScriptFromPreview1.Key = "AddScriptFromPreview";
            this.AddScriptFromPreview1.Name = "AddScriptFromPreview1";
            // 
            // AddScriptFromProgram1
            // 
            this.AddScriptFromProgram1.Key = "AddScriptFromProgram";
            this.AddScriptFromProgram1.Name = "AddScriptFromProgram1";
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
            // Separator3
            // 
            this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator3.Key = "Separator";
            this.Separator3.Name = "Separator3";
            // 
            // MakeScriptAbsolute2
            // 
            this.MakeScriptAbsolute2.Key = "MakeScriptAbsolute";
            this.MakeScriptAbsolute2.Name = "MakeScriptAbsolute2";
            // 
            // MakeScriptRelative2
            // 
            this.MakeScriptRelative2.Key = "MakeScriptRelative";
            this.MakeScriptRelative2.Name = "MakeScriptRelative2";
            // 
            // Separator4
            // 
            this.Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator4.Key = "Separator";
            this.Separator4.Name = "Separator4";
            // 
            // AutoConfig1
            // 
            this.AutoConfig1.Key = "AutoConfig";
            this.AutoConfig1.Name = "AutoConfig1";
            // 
            // BuildSlaveLayers1
            // 
            this.BuildSlaveLayers1.Key = "BuildSlaveLayers";
            this.BuildSlaveLayers1.Name = "BuildSlaveLayers1";
            // 
            // ClearSlaveLayers1
            // 
            this.ClearSlaveLayers1.Key = "ClearSlaveLayers";
            this.ClearSlaveLayers1.Name = "ClearSlaveLayers1";
            // 
            // AddMultiScript1
            // 
            this.AddMultiScript1.Key = "AddMultiScript";
            this.AddMultiScript1.Name = "AddMultiScript1";
            // 
            // MakeScriptAbsolute
            // 
            this.MakeScriptAbsolute.Key = "MakeScriptAbsolute";
            this.MakeScriptAbsolute.Name = "MakeScriptAbsolute";
            this.MakeScriptAbsolute.Text = "Make Absolute";
            // 
            // MakeScriptRelative
            // 
            this.MakeScriptRelative.Key = "MakeScriptRelative";
            this.MakeScriptRelative.Name = "MakeScriptRelative";
            this.MakeScriptRelative.Text = "Make Relative";
            // 
            // MakeScriptAbsolute1
            // 
            this.MakeScriptAbsolute1.Key = "MakeScriptAbsolute";
            this.MakeScriptAbsolute1.Name = "_makeScriptAbsolute1";
            // 
            // MakeScriptRelative1
            // 
            this.MakeScriptRelative1.Key = "MakeScriptRelative";
            this.MakeScriptRelative1.Name = "_makeScriptRelative1";
            // 
            // AddEmptyScript
            // 
            this.AddEmptyScript.Key = "AddEmptyScript";
            this.AddEmptyScript.Name = "AddEmptyScript";
            this.AddEmptyScript.Text = "Add Empty";
            // 
            // AddMultiScript
            // 
            this.AddMultiScript.Key = "AddMultiScript";
            this.AddMultiScript.Name = "AddMultiScript";
            this.AddMultiScript.Text = "Add Multi Key";
            // 
            // AddScriptFromScreens
            // 
            this.AddScriptFromScreens.Key = "AddScriptFromScreens";
            this.AddScriptFromScreens.Name = "AddScriptFromScreens";
            this.AddScriptFromScreens.Text = "Add From Screens";
            // 
            // RunPreview
            // 
            this.RunPreview.Key = "RunPreview";
            this.RunPreview.Name = "RunPreview";
            this.RunPreview.Text = "Run Preview";
            // 
            // AutoConfig
            // 
            this.AutoConfig.Key = "AutoConfig";
            this.AutoConfig.Name = "AutoConfig";
            this.AutoConfig.Text = "Auto Configure";
            this.AutoConfig.Visible = Janus.Windows.UI.InheritableBoolean.False;
            // 
            // AddScriptFromPreview
            // 
            this.AddScriptFromPreview.Key = "AddScriptFromPreview";
            this.AddScriptFromPreview.Name = "AddScriptFromPreview";
            this.AddScriptFromPreview.Text = "Add From Preview";
            // 
            // AddScriptFromProgram
            // 
            this.AddScriptFromProgram.Key = "AddScriptFromProgram";
            this.AddScriptFromProgram.Name = "AddScriptFromProgram";
            this.AddScriptFromProgram.Text = "Add From Program";
            // 
            // BuildSlaveLayers
            // 
            this.BuildSlaveLayers.Key = "BuildSlaveLayers";
            this.BuildSlaveLayers.Name = "BuildSlaveLayers";
            this.BuildSlaveLayers.Text = "Build Slave Layers";
            // 
            // ClearSlaveLayers
            // 
            this.ClearSlaveLayers.Key = "ClearSlaveLayers";
            this.ClearSlaveLayers.Name = "ClearSlaveLayers";
            this.ClearSlaveLayers.Text = "Clear Slave Layers";
            // 
            // CommandKeyGrid
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.Name = "CommandKeyGrid";
            this.Size = new System.Drawing.Size(1089, 360);
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmCommandKeys)).EndInit();
            this.ResumeLayout(false);

        }

        #region Methods

        /// <summary>
        /// Gets the number of empty registers on the current page.
        /// </summary>
        public int NumberOfEmptyRegisters =>
            MaxNumberOfAllowedRegisters - _commandKeys.Where(x => x.Page == _page).Select(y => y).ToList().Count;

        /// <summary>
        /// Gets the maximum allowed number of registers for this grid at its present dimension.
        /// </summary>
        private static int MaxNumberOfAllowedRegisters => GlobalSettings.User.CmdKeyWidth * GlobalSettings.User.CmdKeyHeight;

        /// <summary>
        /// Resizes this grid.
        /// </summary>
        private void ReformatGrid()
        {
            // Values below 2 are raised to 2 and written back into the user settings, so later
            // reads of the settings agree with the grid.
            if (GlobalSettings.User.CmdKeyWidth < 2) { GlobalSettings.User.CmdKeyWidth = 2; }
            if (GlobalSettings.User.CmdKeyHeight < 2) { GlobalSettings.User.CmdKeyHeight = 2; }

            int columns = GlobalSettings.User.CmdKeyWidth;
            int rows = GlobalSettings.User.CmdKeyHeight;

            // The register limit comes from these same settings. For example, 4 columns by 3 rows
            // allows 12 registers per page.
            Redim(rows, columns);
            Refresh();
        }

        /// <summary>
        /// Updates the visual data on this grid, loading all of the asigned command keys.
        /// </summary>
        private void UpdateVisualData()
        {
            // Clearing first removes cells for keys that were deleted or moved off this page. With
            // no client or no register list, the method returns before any cells are placed or
            // filled.
            ClearDataCells();

            if (_smc == null || _commandKeyRegisters == null) return;

            // The loop walks registers, not keys, so a command key without a register is never
            // drawn.
            foreach (Register commandKeyRegister in _commandKeyRegisters.Values)
            {
                // The key is looked up by the register's LookupID. A missing key, or a key that
                // belongs to another page, is skipped.
                var commandKey = _commandKeys[commandKeyRegister.LookupID];
                if (commandKey == null || commandKey.Page != Page) { continue; }

                var row = 0;
                var col = 0;
                try
                {
                    // Each cell takes the shared models, the key's custom colour (if it has one)
                    // and its display text as the tooltip.
                    CommandKeyCell cell = new CommandKeyCell(commandKey)
                    {
                        VisualModel = _commandKeyVisualModel,
                        RegisterColorDefined = commandKey.HasCustomColor,
                        RegisterColor = commandKey.CustomColor.ToDrawingColor(),
                        DataModel = _commandKeyDataModel,
                        ToolTipText = commandKey.DisplayText,
                    };
                    // KeyID is a row-major index within the page. With 4 columns, KeyID 6 gives
                    // row 1, column 2.
                    GetRowColFromId(commandKey.KeyID, out row, out col);
                    SetDataCell(row, col, 1, cell);

                }
                catch (Exception ex)
                {
                    // A failure on one key only logs a warning and the loop moves on to the next
                    // key. The row and column are still 0 if the failure happened before
                    // GetRowColFromId ran.
                    TraceQueue.Warn(this, $"Exception setting command key cell (R:{row} C:{col}): {ex.Message})");
                }
            }
            // Lights are reapplied so the new cells reflect the latest drawing data.
            // FillEmptyCells then runs once every key cell is in place.
            SetActives();
            FillEmptyCells();
        }

        /// <summary>
        /// Returns the linear position for a specified <see cref="SourceGrid2.Position" />.
        /// </summary>
        /// <remarks>
        /// This is used to help figure out keyId from row and col
        /// </remarks>
        /// <param name="pos">The <see cref="SourceGrid2.Position" /> to convert to a linear ID.</param>
        /// <returns>The calculated linear position ID.</returns>
        protected int GetIdFromPosition(SourceGrid2.Position pos)
        {
            // Row-major index within the page. With 4 data columns, row 1 and column 2 give 1 * 4
            // + 2 = 6.
            return pos.Row * DataCols + pos.Column;
        }

        /// <summary>
        /// Gets a register ID (simple ID, unique within a page) from the value of the specified <see cref="Cell" />.
        /// </summary>
        /// <param name="cell">The registered <see cref="Cell" />.</param>
        /// <returns>The corresponding page ID or -1 if the specified parameter is null.</returns>
        protected int GetRegisterId(SourceGrid2.Cells.Real.Cell cell)
        {
            // Returns -1 for a null cell or a cell that holds no CommandKey.
            if (cell == null) return -1;
            if (cell.Value is not CommandKey key) return -1;
            return GetRegisterId(key);
        }

        /// <summary>
        /// Gets a register ID (simple ID, unique within a page) from the value of the specified
        /// <see cref="SourceGrid2.Position" />.
        /// </summary>
        /// <param name="pos">The registered <see cref="SourceGrid2.Position" />.</param>
        /// <returns>The corresponding register ID.</returns>
        protected int GetRegisterId(SourceGrid2.Position pos)
        {
            // Uses the grid's current page, not the page of whatever key sits in that cell.
            return GetRegisterId(_page, GetIdFromPosition(pos));
        }

        /// <summary>
        /// Gets the register ID from a key, which is simple ID, unique within a page.
        /// </summary>
        protected int GetRegisterId(CommandKey key)
        {
            // Uses the key's own Page and KeyID, so it works for keys on any page.
            return GetRegisterId(key.Page, key.KeyID);
        }

        /// <summary>
        /// Gets a register ID (registry index unique within a page) from a page and key ID (a simple key ID unique within
        /// a page).
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="keyId">The key identifier.</param>
        /// <remarks>
        /// <para>
        /// Note that 1000 is an arbitrary choice but is double the likely limit on command keys per page.  This is to leave
        /// room for expansion.  We do not yet have an easy way to deal with the rest of the world of command keys that
        /// belong on other pages.
        /// </para>
        /// </remarks>
        protected int GetRegisterId(int page, int keyId)
        {
            // Page 3 with keyId 12 gives 3012. KeyIDs must stay below 1000 for IDs on different
            // pages to stay distinct.
            return page * 1000 + keyId;
        }

        /// <summary>
        /// Returns the grid row and column corresponding to a specified linear ID.
        /// </summary>
        protected SourceGrid2.Position GetPositionFromId(int id)
        {
            // The inverse of GetIdFromPosition. With 4 data columns, id 6 gives row 6 / 4 = 1 and
            // column 6 % 4 = 2.
            int r = id / DataCols;
            int c = id % DataCols;
            return new SourceGrid2.Position(r, c);
        }

        /// <summary>
        /// Returns the grid row and column corresponding to a specified linear ID.
        /// </summary>
        protected void GetRowColFromId(int id, out int row, out int col)
        {
            // The same arithmetic as GetPositionFromId, returned through out parameters instead.
            row = id / DataCols;
            col = id % DataCols;
        }
        #endregion Methods

        #region Events
        /// <summary>
        /// Handles a change in the dimensions of the grid..
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnResize(EventArgs e)
        {
            // The same at-least-2 clamp that ReformatGrid applies, written back into the user
            // settings.
            if (GlobalSettings.User.CmdKeyWidth < 2) { GlobalSettings.User.CmdKeyWidth = 2; }
            if (GlobalSettings.User.CmdKeyHeight < 2) { GlobalSettings.User.CmdKeyHeight = 2; }
            int columns = GlobalSettings.User.CmdKeyWidth;
            int rows = GlobalSettings.User.CmdKeyHeight;
            // The grid is redimensioned only when the settings differ from the current data
            // dimensions.
            if (columns != DataCols || rows != DataRows)
            {
                Redim(rows, columns, false);
            }

            // Integer division drops the remainder. A width of 1089 across 4 columns gives
            // 272-pixel columns and leaves 1 pixel unused.
            DataColWidth = Width / columns;
            DataRowHeight = Height / rows;

            // Cell sizes are set before the base resize runs, and the cells are then rebuilt for
            // the new layout.
            base.OnResize(e);
            UpdateVisualData();
        }

        /// <summary>
        /// Handles a drag entering this grid.  If the drop data is <see cref="CueData" />, the drop effect is set to
        /// <see cref="DragDropEffects.Copy" />, indicating the grid accepts copies.
        /// </summary>
        /// <param name="e">Drop data arguments.</param>
        /// <param name="cell">The <see cref="SourceGrid2.Cells.Real.Cell" /> over which the drop item is hovering.</param>
        protected override void OnGridDragEnter(DragEventArgs e, SourceGrid2.Cells.Real.Cell cell)
        {
            // Only CueData gets an effect on entry. For any other data, the effect is not changed
            // here.
            if (e.Data.GetDataPresent(typeof(CueData)))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Handles a drag moving over this grid.  If the drop data is <see cref="CueData" /> or a
        /// <see cref="CommandKeyCollection" />, and if the drop is occuring over an <see cref="EmptyCell" />, the drop
        /// effect is set to copy (or move, for command keys without CTRL held); otherwise no drop is accepted.
        /// </summary>
        /// <param name="e">Drop data arguments.</param>
        /// <param name="cell">The <see cref="SourceGrid2.Cells.Real.Cell" /> over which the drop item is hovering.</param>
        protected override void OnGridDragOver(DragEventArgs e, SourceGrid2.Cells.Real.Cell cell)
        {
            // Cue data may be dropped only onto an empty cell, and only as a copy.
            if (e.Data.GetDataPresent(typeof(CueData)))
            {
                if (cell is EmptyCell)
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            }
            else if (e.Data.GetDataPresent(typeof(CommandKeyCollection)))
            {
                // Bit 8 of DragEventArgs.KeyState is the CTRL key. Holding it makes the drop a
                // copy; otherwise it is a move.
                if (cell is EmptyCell)
                {
                    ////handle Move or Copy
                    if ((e.KeyState & 8) > 0)
                        e.Effect = DragDropEffects.Copy;
                    else
                        e.Effect = DragDropEffects.Move;
                }
                else
                    e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Moves a key's register to a new page and cell on the server, overwriting whatever
        /// register is there. It then updates the local key to match.
        /// </summary>
        private void RelocateRegister(CommandKey existingCommandKey, PageCellId newRegisterId)
        {
            // The source register ID is computed before KeyID and Page change. Reversing this
            // order would send the destination ID as the source.
            _smc.RelocateRegister(_smc.CurrentAccessType, RegTypes.CmdKey, GetRegisterId(existingCommandKey),
                newRegisterId, RegisterSetOptions.Overwrite);
            // After this, GetRegisterId on the same key returns the new location.
            existingCommandKey.KeyID = newRegisterId.Cell;
            existingCommandKey.Page = newRegisterId.Page;
        }

        /// <summary>
        /// Handles pasting or dragging multiple items.
        /// </summary>
        /// <param name="itmes">The itmes to paste.</param>
        /// <param name="pos">The position to start pasting them at.</param>
        /// <param name="move">if set to <c>true</c> moving the items.</param>
        /// <returns>The page registerIDs where items were actually pasted</returns>
        public IEnumerable<PageCellId> PasteMultipleItems(List<CommandKey> itmes, SourceGrid2.Position pos, bool move)
        {
            // The available cells are computed from the current page, the per-page register limit,
            // the occupied register IDs and the item count, with the cell under the drop position
            // as the starting point. The result then goes to AddMultipleItems.
            var availableCells = GridUtils.GetAvailableCells(this, Page, MaxNumberOfAllowedRegisters,
                _commandKeyRegisters.Keys.Cast<int>().Select(r => new PageCellId(r)), itmes.Count,
                new List<PageCellId> { new PageCellId(Page, GetIdFromPosition(pos)) });
            return AddMultipleItems(itmes, availableCells, move);
        }

        /// <summary>
        /// Same as PasteMultipleItems, but the target cells are derived from the grid's current
        /// selection instead of a single position.
        /// </summary>
        public IEnumerable<PageCellId> PasteMultipleItemsBasedOnSelection(List<CommandKey> itmes, bool move)
        {
            var availableCells = GridUtils.GetAvailableCellsBasedOnSelection(this, Page, MaxNumberOfAllowedRegisters,
                _commandKeyRegisters.Keys.Cast<int>().Select(r => new PageCellId(r)), itmes.Count);
            return AddMultipleItems(itmes, availableCells, move);
        }
        /// <summary>
        /// The limit passed is int.MaxValue and no starting cell is given. The items are always
        /// moved, never copied, to the target page.
        /// </summary>
        public IEnumerable<PageCellId> MoveItemsToPage(List<CommandKey> itmes, int page)
        {
            var availableCells = GridUtils.GetAvailableCells(this, page, int.MaxValue,
                _commandKeyRegisters.Keys.Cast<int>().Select(r => new PageCellId(r)), itmes.Count, new List<PageCellId>());
            return AddMultipleItems(itmes, availableCells, true);
        }

        /// <summary>
        /// Gives each item the next cell from the queue, in order. The available cells must number
        /// at least as many as the items, because Queue.Dequeue throws when the queue is empty.
        /// </summary>
        private IEnumerable<PageCellId> AddMultipleItems(List<CommandKey> items, IEnumerable<PageCellId> availableCells, bool move)
        {
            var cellQueue = new Queue<PageCellId>(availableCells);
            
            foreach (var item in items)
            {
                // Each item takes exactly one cell, even when a copy is later abandoned.
                var newRegisterId = cellQueue.Dequeue();
                if (move)
                    RelocateRegister(item, newRegisterId);
                else
                    if (!CreateRegisterAndCommandKey(item, newRegisterId))
                    {
                        availableCells = availableCells.Except(cellQueue).Except(newRegisterId.ToEnumerable());
                        break;
                    }
            }

            // Redraws from the cached lists. On the move path the register list is not fetched
            // again in this method.
            UpdateVisualData();
            return availableCells;
        }

        /// <summary>
        /// Fetches the key's script from the server by its ScriptID.
        /// </summary>
        private Vista.SystemManager.ScriptFile GetScript(CommandKey cmdKey) =>
            _smc.GetScript(_smc.CurrentAccessType, cmdKey.ScriptID);

        /// <summary>
        /// Learns a new command key, a new script file, and puts the two into registers.
        /// </summary>
        /// <param name="cmdKey">The new command key.</param>
        /// <param name="registerId">New register ID at which to save the command key.</param>
        private bool CreateRegisterAndCommandKey(CommandKey cmdKey, PageCellId registerId)
        {
            // The dialog opens pre-filled with the existing name. Cancelling, or entering only
            // spaces, returns false and nothing is written.
            var userInput = AssignNameToCommandKey(cmdKey.DisplayText);
            if (userInput.IsNullOrEmpty()) {return false;}

            // The copy gets its own clone of the source script, or a new ScriptFile if none is
            // found. It then receives a fresh ID, so the two keys do not share a script.
            Vista.SystemManager.ScriptFile script = GetScript(cmdKey)?.Clone() as Vista.SystemManager.ScriptFile ?? new ScriptFile();
            script.ID = GetNextScriptId();
            
            // The new key copies the source's colour and the script's absolute flag, but takes the
            // name the user entered.
            CommandKey newCommandKey = MakeNewCommandKey(cmdKey, script, userInput, registerId);
            RefreshScriptCommandKeysAndRegisters(script, registerId, newCommandKey);
            return true;
        }

        /// <summary>
        /// The new key starts with ID -1. The PageCellId argument is accepted as the int register
        /// ID through its implicit conversion.
        /// </summary>
        private static CommandKey MakeNewCommandKey(CommandKey cmdKey, Vista.SystemManager.ScriptFile scriptFile, string userInput, int newRegisterId) =>
        new CommandKeyScript(-1, newRegisterId, userInput, scriptFile.ID)
        {
            Absolute = scriptFile.Absolute,
            HasCustomColor = cmdKey.HasCustomColor,
            CustomColor = cmdKey.CustomColor,
        };

        /// <summary>
        /// Asks the server for the next free script ID in the current access type.
        /// </summary>
        private int GetNextScriptId() => _smc.GetNextScriptID(_smc.CurrentAccessType);
        private void RefreshScriptCommandKeysAndRegisters(Vista.SystemManager.ScriptFile scriptFile, PageCellId tempRegisterId, CommandKey newCommandKey)
        {
            // The script is saved before the key and register that refer to it. The register list
            // is then fetched again, so the cache includes the new register.
            SetScript(scriptFile);
            // The register already cached at the target ID is passed as the template that
            // PushCommandKey copies.
            PushCommandKey(newCommandKey, tempRegisterId, (Register)_commandKeyRegisters[(int)tempRegisterId]);
            UpdateRegisterList();
        }

        private void PushCommandKey(CommandKey newCommandKey, PageCellId newRegisterId, Register register)
        {
            newCommandKey.ID = -1; //most likely it is already -1 but just in case..
            newCommandKey.KeyID = newRegisterId.Cell;
            newCommandKey.Page = newRegisterId.Page;
            // The whole key list, including the new key, is pushed to the server.
            _commandKeys.Add(newCommandKey);
            PushCommandKeys();

            // The register is built after the push, so LookupID takes whatever ID the key holds at
            // that point. The rest of the template's fields are copied, with the ID and name
            // overridden.
            var newRegister = new Register(register)
            {
                RegisterID = newRegisterId,
                LookupID = newCommandKey.ID,
                Name = newCommandKey.DisplayText,
            };
            SetCommandKeyRegister(newRegisterId, newRegister, RegisterSetOptions.Overwrite);
        }

        private void SetCommandKeyRegister(int newRegisterId, Register newRegister, RegisterSetOptions setOption)
        {
            // Saves one command key register on the server under the current access type.
            _smc.SetRegister(_smc.CurrentAccessType, RegTypes.CmdKey, newRegisterId, newRegister, setOption);
        }

        /// <summary>
        /// Set by ProcessCmdKey and used by the next single left click, which then resets it.
        /// </summary>
        private bool _ctrlIsHeld = false;

        /// <summary>
        /// Processes a command kay.  Used here for detecting CTRL down state.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <param name="keyData">The key data.</param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Keys.LButton | Keys.ShiftKey is the value of Keys.ControlKey, so this matches only
            // the Ctrl key itself with the Control modifier. Any other key clears the flag.
            _ctrlIsHeld = keyData == (Keys.LButton | Keys.ShiftKey | Keys.Control);
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Handles a mouse down event on the grid.
        /// </summary>
        /// <param name="e">Event args.</param>
        /// <param name="cell">The <see cref="Cell" /> that was clicked on; or, if no cell, <code>null</code>.</param>
        /// <remarks>
        /// Left mouse button down over a paintable (<see cref="CommandKeyCell" />) begins a drag operation.  It also handles
        /// running preview or program scripts if the left mouse button click occurred over either of the buttons on the cell.
        /// </remarks>
        protected override void OnGridMouseDown(MouseEventArgs e, SourceGrid2.Cells.Real.Cell cell)
        {
            // Only a single left click is handled; double clicks and other buttons are ignored.
            if (e.Button != MouseButtons.Left || e.Clicks != 1) return;

            // Only cells that hold a CommandKey start a run or a drag.
            if (!(cell is CommandKeyCell cmdCell) || !(cell?.Value is CommandKey commandKey)) return;

            var ignoreDrag = false;
            // With Ctrl held, the click selects only: it does not switch the script view, run a
            // script or raise property info, and goes straight to the drag.
            if (!_ctrlIsHeld)
            {
                // Points the script view at this key's script before any button check.
                _smc.SetScriptView(commandKey.ScriptID, -1, false);
                if (cmdCell.PreviewButton.Contains(e.Location))
                {
                    ignoreDrag = true;
                    // As used here, the cue argument 0 goes with the preview button and 1 with the
                    // program button. The light is set straight away, and later drawing data
                    // applied through SetActives replaces it.
                    _smc.RunScript(_smc.CurrentAccessType, commandKey.ScriptID, 0, true);
                    cmdCell.PreviewActive = true;
                    cmdCell.Invalidate();
                }
                else if (cmdCell.ProgramButton.Contains(e.Location))
                {
                    ignoreDrag = true;
                    _smc.RunScript(_smc.CurrentAccessType, commandKey.ScriptID, 1, true);
                    cmdCell.ProgramActive = true;
                    cmdCell.Invalidate();
                }

                OnPropertyInfoClicked(new CommandKeyInfo(commandKey));
            }

            // Clearing the flag here makes a held Ctrl apply to one click only.
            _ctrlIsHeld = false;

            if (ignoreDrag) return;
            // The drag carries every selected key plus the clicked key, even if the clicked key is
            // not selected. Copy and Move are both allowed, and OnGridDragOver picks between them
            // by CTRL.
            CommandKeyCollection coll = new CommandKeyCollection(GetSelectedCommandKeyList());
            if (!coll.Contains(commandKey)) coll.Add(commandKey);
            DoGridDragDrop(coll, DragDropEffects.Copy | DragDropEffects.Move);
        }

        /// <summary>
        /// On mouse movements over the grid, handles updating the hover cell reactive to the new mouse position.
        /// </summary>
        /// <param name="e">System <see cref="MouseEventArgs" /> for the given event.</param>
        /// <param name="overCell">The cell being moused over.</param>
        protected override void OnGridMouseMove(MouseEventArgs e, SourceGrid2.Cells.Real.Cell overCell)
        {
            // Stored so OnGridContextMenuPopup, which receives no cell, knows which cell the menu
            // was opened over.
            HoverCell = overCell;
        }

        /// <summary>
        /// Handles removing command key by unregistering it.
        /// </summary>
        /// <param name="key">The key.</param>
        private void RemoveCommandKey(CommandKey key)
        {
            if (key == null) return;
            // The ID is built from the key's KeyID but with the grid's current page. Converting
            // through a position and back returns the same KeyID, so page 2 with KeyID 6 gives
            // 2006.
            var sendId = GetRegisterId(GetPositionFromId(key.KeyID));
            // Fetches a fresh register list from the server and removes the register only if it is
            // still listed.
            if (_smc.GetRegisterList(_smc.CurrentAccessType, RegTypes.CmdKey).ContainsKey(sendId))
                _smc.RemoveRegisterIDAndData(_smc.CurrentAccessType, RegTypes.CmdKey, new[] { sendId });
        }

        /// <summary>
        /// Removes the command keys.
        /// </summary>
        /// <param name="copyList">The copy list.</param>
        public void RemoveCommandKeys(Dictionary<CommandKey, Vista.SystemManager.ScriptFile> copyList)
        {
            // Only the keys are used; the script values in the dictionary are ignored.
            foreach (var pair in copyList) RemoveCommandKey(pair.Key);
        }

        /// <summary>
        /// Returns the CommandKey values of all selected cells.
        /// </summary>
        public List<CommandKey> GetSelectedCommandKeyList() => GetSelectedValues<CommandKey>().ToList();

        /// <summary>
        /// Returns null when the key list is not loaded or no key sits at that page and cell.
        /// </summary>
        public CommandKey GetCommandKey(PageCellId pageCellId) =>
            _commandKeys?.FirstOrDefault(cmdKey => cmdKey.Page == pageCellId.Page && cmdKey.KeyID == pageCellId.Cell);

        /// <summary>
        /// The PageCellId is used as a linear ID, so only its cell determines the position
        /// selected.
        /// </summary>
        public void AddToSelection(PageCellId pageCellId) => AddToSelection(GetPositionFromId(pageCellId));

        /// <summary>
        /// Handles a KeyDown event on the grid.
        /// </summary>
        /// <param name="e">KeyDown data.</param>
        protected override void OnGridKeyDown(KeyEventArgs e)
        {
            // Space runs the script currently in view and marks the key as handled. Delete removes
            // the selected registers but leaves the key event unhandled.
            switch (e.KeyCode)
            {
                case Keys.Space:
                    _smc.RunViewScript(_smc.CurrentAccessType);
                    e.Handled = true;
                    break;
                case Keys.Delete:
                    DeleteSelectedRegisters();
                    break;
            }
        }

        private void DeleteSelectedRegisters()
        {
            // if there are selected items we need to remove them
            var pos = Grid.Selection.GetCellsPositions();
            // With no registers or no selection, nothing is removed, but the redraw and the
            // property clear still happen.
            if (_commandKeyRegisters != null && pos != null && pos.Count > 0)
            {
                foreach (var position in pos)
                {
                    // Empty cells yield no CommandKey, and RemoveCommandKey returns at once for
                    // null.
                    var ck = Grid.GetCell(position).GetValue(position) as CommandKey;
                    RemoveCommandKey(ck);
                }
            }

            // Redraws from the cached register list, which is refetched only when
            // OnDataObjectChanged reports a command key change.
            UpdateVisualData();
            // Passing null tells listeners that no key is selected any more.
            OnPropertyInfoClicked(null);
        }

        /// <summary>
        /// Handles the context menu.
        /// </summary>
        protected override void OnGridContextMenuPopup()
        {
            // The hover cell is captured when the menu opens, so every command acts on the cell
            // that was under the pointer at that moment.
            PopupCell = HoverCell;

            // Over an empty cell, the add commands are shown and the commands that edit an
            // existing key are hidden or disabled.
            if (PopupCell is EmptyCell)
            {
                Cut2.Enabled = Janus.Windows.UI.InheritableBoolean.False;
                Copy2.Enabled = Janus.Windows.UI.InheritableBoolean.False;
                // Paste is enabled only through the AreCommandKeysCopied flag, which outside code
                // sets.
                Paste2.Enabled = AreCommandKeysCopied
                    ? Janus.Windows.UI.InheritableBoolean.True
                    : Janus.Windows.UI.InheritableBoolean.False;

                Rename.Visible = Janus.Windows.UI.InheritableBoolean.False;
                Delete2.Visible = Janus.Windows.UI.InheritableBoolean.False;
                MakeScriptAbsolute.Visible = Janus.Windows.UI.InheritableBoolean.False;
                MakeScriptRelative.Visible = Janus.Windows.UI.InheritableBoolean.False;
                AddEmptyScript.Visible = Janus.Windows.UI.InheritableBoolean.True;
                AddScriptFromScreens.Visible = Janus.Windows.UI.InheritableBoolean.True;
                AddScriptFromPreview.Visible = Janus.Windows.UI.InheritableBoolean.True;
                AddScriptFromProgram.Visible = Janus.Windows.UI.InheritableBoolean.True;
                BuildSlaveLayers.Visible = Janus.Windows.UI.InheritableBoolean.False;
                ClearSlaveLayers.Visible = Janus.Windows.UI.InheritableBoolean.False;
                AddMultiScript.Visible = Janus.Windows.UI.InheritableBoolean.True;
            }
            else if (PopupCell is CommandKeyCell && PopupCell.Value is CommandKey)
            {
                // Cut and Copy need at least one selected key, which need not be the key under the
                // pointer.
                var isSelected = GetSelectedValues<CommandKey>().Any();
                Cut2.Enabled = isSelected ? Janus.Windows.UI.InheritableBoolean.True : Janus.Windows.UI.InheritableBoolean.False;
                Copy2.Enabled = isSelected ? Janus.Windows.UI.InheritableBoolean.True : Janus.Windows.UI.InheritableBoolean.False;
                Paste2.Enabled = AreCommandKeysCopied
                    ? Janus.Windows.UI.InheritableBoolean.True
                    : Janus.Windows.UI.InheritableBoolean.False;

                Rename.Visible = Janus.Windows.UI.InheritableBoolean.True;
                Delete2.Visible = Janus.Windows.UI.InheritableBoolean.True;
                var cmdKey = (CommandKey)PopupCell.Value;
                // Only the opposite of the key's current mode is offered. An absolute key shows
                // only Make Relative.
                MakeScriptAbsolute.Visible = cmdKey.Absolute
                    ? Janus.Windows.UI.InheritableBoolean.False
                    : Janus.Windows.UI.InheritableBoolean.True;
                MakeScriptRelative.Visible = cmdKey.Absolute
                    ? Janus.Windows.UI.InheritableBoolean.True
                    : Janus.Windows.UI.InheritableBoolean.False;
                AddEmptyScript.Visible = Janus.Windows.UI.InheritableBoolean.False;
                AddScriptFromScreens.Visible = Janus.Windows.UI.InheritableBoolean.False;
                AddScriptFromPreview.Visible = Janus.Windows.UI.InheritableBoolean.False;
                AddScriptFromProgram.Visible = Janus.Windows.UI.InheritableBoolean.False;
                BuildSlaveLayers.Visible = Janus.Windows.UI.InheritableBoolean.True;
                ClearSlaveLayers.Visible = Janus.Windows.UI.InheritableBoolean.True;
                AddMultiScript.Visible = Janus.Windows.UI.InheritableBoolean.False;
            }

            // Over any other kind of cell, the menu is shown with the visibility left from its
            // previous opening.
            _cmCommandKeys.Show(this);
        }

        /// <summary>
        /// Handles changes in the user options.
        /// </summary>
        public override void OnUserOptionsChanged()
        {
            // Applies the same clamp to at least 2 as ReformatGrid, and sets the cell sizes before
            // ReformatGrid redimensions the grid.
            base.OnUserOptionsChanged();
            if (!(GlobalSettings.User.CmdKeyHeight > 1)) GlobalSettings.User.CmdKeyHeight = 2;
            if (!(GlobalSettings.User.CmdKeyWidth > 1)) GlobalSettings.User.CmdKeyWidth = 2;

            DataRowHeight = Height / GlobalSettings.User.CmdKeyHeight;
            DataColWidth = Width / GlobalSettings.User.CmdKeyWidth;
            ReformatGrid();
            UpdateVisualData();
        }

        protected void cmdMgr_CommandClick(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            switch (e.Command.Key)
            {
                case "Rename":
                    // Starts an in-place edit of the clicked cell. Saving the new name happens in
                    // commandKeyDataModel_NameChanged.
                    PopupCell?.StartEdit(new SourceGrid2.Position(PopupCell.Row, PopupCell.Column), PopupCell.Value);
                    break;
                case "Cut":
                    // The three clipboard commands are handed to listeners through
                    // ActivateClipboardEvent.
                    OnActivateClipboardEvent(ClipboardHandleTypes.Cut);
                    break;
                case "Copy":
                    OnActivateClipboardEvent(ClipboardHandleTypes.Copy);
                    break;
                case "Paste":
                    OnActivateClipboardEvent(ClipboardHandleTypes.Paste);
                    break;
                case "ClearSlaveLayers":
                    // Returns without changes when the popup cell holds no key or its script is
                    // not found. The cleared script is saved back to the server.
                    if (!(PopupCell.Value is CommandKey cmdKey)) return;
                    Vista.SystemManager.ScriptFile script = GetScript(cmdKey);
                    if (script == null) { return; }

                    script.ClearSlaveLayers();
                    SetScript(script);
                    break;
                case "BuildSlaveLayers":
                    var cmd = PopupCell.Value as CommandKey;
                    List<string> errors = new List<string>();
                    // If no key is under the popup cell, ok stays false, so the failure message is
                    // shown as well.
                    var ok = false;
                    if (cmd != null)
                        ok = _smc.BuildSlaveLayers(_smc.CurrentAccessType, cmd.ScriptID, errors);
                    if (!ok)
                    {
                        var sb = new StringBuilder();
                        sb.Append("Failed to create slave layers.  No changes have been made.");

                        if (errors.Count > 0)
                        {
                            sb.Append("\r\n\r\nThe following errors were encountered:\r\n");
                            foreach (var error in errors)
                                sb.AppendFormat("\r\n\r\n - {0}", error);
                        }

                        // Lists every error the server returned, each on its own line after the
                        // summary.
                        DefaultMessageBox.Show(this, sb.ToString(), @"Unable to create", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    break;
                case "AutoConfig":
                    // Lets the server auto-map the command key registers, then redraws from the
                    // cached lists.
                    _smc.RegisterDataAutoMap(_smc.CurrentAccessType, RegTypes.CmdKey);
                    UpdateVisualData();
                    break;
                case "Delete":
                    DeleteSelectedRegisters();
                    break;
                case "MakeScriptAbsolute":
                    SetScriptAbsolute(true);
                    break;
                case "MakeScriptRelative":
                    SetScriptAbsolute(false);
                    break;
                case "AddEmptyScript":
                case "AddScriptFromScreens":
                case "AddScriptFromPreview":
                case "AddScriptFromProgram":
                    // Adding is allowed only over an empty cell, and only after a non-empty name
                    // is entered.
                    if (!(PopupCell is EmptyCell)) return;
                    var userInput = AssignNameToCommandKey();
                    if (userInput.IsNullOrEmpty()) return;

                    var popupPos = new SourceGrid2.Position(PopupCell.Row, PopupCell.Column);
                    var keyId = GetIdFromPosition(popupPos);
                    if (keyId < 0)
                    {
                        TraceQueue.Warn(this, "Invalid KeyID generated for position: " + keyId);
                        break;
                    }
                    // Preview learns the preview only, Program learns the program only, Screens
                    // learns both, and Empty learns neither.
                    LearnCommandKey(userInput, keyId,
                        e.Command.Key is "AddScriptFromPreview" or "AddScriptFromScreens",
                        e.Command.Key is "AddScriptFromProgram" or "AddScriptFromScreens");
                    break;
                case "AddMultiScript":
                    if (!(PopupCell is EmptyCell)) return;
                    var ui = AssignNameToCommandKey();
                    if (ui.IsNullOrEmpty()) return;

                    var mPos = new SourceGrid2.Position(PopupCell.Row, PopupCell.Column);
                    var mId = GetIdFromPosition(mPos);
                    if (mId < 0)
                    {
                        TraceQueue.Warn(this, "Invalid KeyID generated for position: " + mId);
                        break;
                    }
                    // Creates a key with a multi-script type at the popup cell's position.
                    LearnMultiCommandKey(ui, mId);
                    break;
            }
        }

        private void LearnMultiCommandKey(string userInput, int keyId)
        {
            // The script type is MIXER_RELATIVE when the user default is relative and
            // REVERSE_RELATIVE otherwise.
            var scriptType = GlobalSettings.User.DefaultRelative ? ScriptType.MIXER_RELATIVE : ScriptType.REVERSE_RELATIVE;
            CommandKey cmdKey = _smc.AddMultiCommandKey(_smc.CurrentAccessType, userInput, _page, keyId, scriptType);
            // A null result means the server created nothing, so there is nothing to refresh.
            if (cmdKey == null) return;
            RefreshAndSetScriptView(cmdKey);
        }

        /// <summary>
        /// Defaults to "untitled". The entry is trimmed, and cancelling returns an empty string,
        /// which callers treat as abandon.
        /// </summary>
        private string AssignNameToCommandKey(string userInput = "untitled")
        {
            DialogInput dlg = new DialogInput
            {
                Text = "Command Key Name",
                UserInput = userInput
            };
            if (dlg.ShowDialog(this) == DialogResult.OK) return dlg.UserInput.Trim(); else return string.Empty;
        }

        private void LearnCommandKey(string userInput, int keyId, bool learnPreview, bool learnProgram)
        {
            // The relative flag passed to the server is !absolute, which is simply
            // DefaultRelative.
            var absolute = !GlobalSettings.User.DefaultRelative;
            var colorMixer = GlobalSettings.User.DefaultMixers;
            CommandKey cmdKey = _smc.LearnCommandKey(_smc.CurrentAccessType, userInput, _page, keyId, learnPreview, learnProgram, !absolute, colorMixer);
            if (cmdKey == null) return;
            RefreshAndSetScriptView(cmdKey);
        }

        /// <summary>
        /// Reloads all data and shows the key's properties without changing the script view.
        /// </summary>
        private void Refresh(CommandKey cmdKey)
        {
            OnDataObjectChanged(DataObjectChangedEventArgs.All);
            OnPropertyInfoClicked(new CommandKeyInfo(cmdKey));
        }

        private void RefreshAndSetScriptView(CommandKey cmdKey)
        {
            // Same as Refresh(CommandKey) but also opens the new script in the view, for both
            // program and preview.
            OnDataObjectChanged(DataObjectChangedEventArgs.All);
            _smc.SetScriptView(cmdKey.ScriptID, (int)ScriptEditStatus.ProgramAndPreview, false);
            OnPropertyInfoClicked(new CommandKeyInfo(cmdKey));
        }

        private void SetScriptAbsolute(bool toAbsolute)
        {
            if (!(PopupCell is CommandKeyCell cell) || !(cell.Value is CommandKey)) return;

            var cmdKey = (CommandKey)cell.Value;
            // A multiple key stores its script type on the key itself. A single key stores the
            // flag on its ScriptFile.
            if (cmdKey.IsMultiple)
            {
                cmdKey.UpdateScriptType(toAbsolute);
                _smc.SetCommandKey(_smc.CurrentAccessType, cmdKey);
            }
            else
            {
                Vista.SystemManager.ScriptFile scriptFile = GetScript(cmdKey);
                if(scriptFile == null) { return; }
                scriptFile.Absolute = toAbsolute;
                SetScript(scriptFile);
            }
            // Refetches all data so the cell and the property panel show the new mode.
            Refresh(cmdKey);
        }

        private void PushCommandKeys()
        {
            // Sends the whole cached key list to the server, not just the changed key.
            _smc.SetCommandKeys(_smc.CurrentAccessType, _commandKeys);
        }
        #endregion Events

        private void commandKeyDataModel_NameChanged(object sender, EventArgs e)
        {
            // The data model passes the renamed key as sender. Saving runs in order: the key list,
            // then the key's script, then the register's name.
            var key = sender as CommandKey;
            if (key != null)
            {
                PushCommandKeys();
                SetScript(GetScript(key));
                // The register is read from the cache using the key's own page. A missing register
                // only logs a warning, and the register name on the server stays as it was.
                Register reg = (Register)_commandKeyRegisters[GetRegisterId(key)];
                if (reg == null)
                {
                    string msg = string.Format("Failed to get register for ScriptID {0} at KeyID {1}", key.ScriptID,
                        key.KeyID);
                    TraceQueue.Warn(this, msg);
                }
                else
                {
                    reg.Name = key.DisplayText;
                    SetCommandKeyRegister(GetRegisterId(key), reg, RegisterSetOptions.Overwrite);
                }
            }
        }

        private void SetScript(Vista.SystemManager.ScriptFile script) => _smc.SetScript(_smc.CurrentAccessType, script);

        /// <summary>
        /// Handles a script file change from outside the grid.
        /// </summary>
        /// <param name="scriptFile">The changed script file.</param>
        public void ScriptFileChangedHandler(Vista.SystemManager.ScriptFile scriptFile) => UpdateSingleCommandKey(scriptFile);

        /// <summary>
        /// Updates a single command key, reacting to a change in the script it runs.
        /// </summary>
        /// <param name="scriptFile">The <see cref="Vista.SystemManager.ScriptFile.ID" /> of the script that relates to this command key.</param>
        protected void UpdateSingleCommandKey(Vista.SystemManager.ScriptFile scriptFile)
        {
            // Only the first key using this script is updated, after which Refresh() repaints the
            // control.
            if (scriptFile == null) return;
            var scriptId = scriptFile.ID;

            if (_commandKeys == null) return;
            foreach (var cmdKey in _commandKeys)
            {
                if (cmdKey.ScriptID != scriptId) continue;
                cmdKey.UpdateScriptType(scriptFile.Absolute);
                Refresh();
                break;
            }

        }
        public void ScriptRun(int scriptId, int cue, bool complete)
        {
            // Selection is cleared, and the last script and cue are recorded on the shared visual
            // model that every cell draws with.
            ClearSelection();
            _commandKeyVisualModel.LastScript = scriptId;
            _commandKeyVisualModel.LastCue = cue;
            _commandKeyVisualModel.LastCueComplete = complete;
            SetActives();
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public override void Startup(SystemMgrClient smc)
        {
            // The client is stored even when null, and loading is then skipped. With a client, the
            // registers are loaded before the grid is sized and drawn.
            _smc = smc;
            if (smc == null) return;

            UpdateRegisterList();
            ReformatGrid();
            UpdateVisualData();
        }

        /// <summary>
        /// Handles shutdow.
        /// </summary>
        public override void Shutdown()
        {
            // After this, UpdateRegisterList and UpdateVisualData return early on the null client
            // and null lists, and the page returns to 0.
            _smc = null;
            _page = 0;
            _commandKeys = null;
            _commandKeyRegisters = null;
        }

        protected virtual void OnActivateClipboardEvent(ClipboardHandleTypes e)
        {
            // Listeners receive which clipboard action was chosen; nothing happens when no
            // listener is attached.
            ActivateClipboardEvent?.Invoke(this, e);
        }
    }
}
