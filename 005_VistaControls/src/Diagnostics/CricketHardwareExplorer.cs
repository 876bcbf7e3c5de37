/*
 * Shows the modules reported by a Cricket hardware layer in a grid and runs maintenance commands
 * on them: firmware and flash updates, calibration and HDCP key programming. The constructor takes
 * the system manager, casts its HAL to HALCricket and subscribes to drawing-data progress, which
 * is shown in the status bar. On load and on Refresh, updateModuleList rebuilds the grid with one
 * row per ident packet in each frame. Menu clicks go to cmdMgr_CommandClick, and context commands
 * map the selected row back to a frame ID and ident packet. The UI helpers call themselves again
 * on the UI thread through Invoke when a worker thread calls them.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;
using System.Diagnostics;
using Vista.SystemManager;
using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE;
using Vista.Diagnostics;
using Vista.Controls.Forms;
using System.Collections.Generic;

#endregion

namespace Vista.Controls.Diagnostics
{
    public class CricketHardwareExplorer : Form
    {
        #region Event Handlers
        /// <summary>
        /// Called by SystemMgr, possibly on another thread. Once the handle exists, the call is
        /// re-posted with BeginInvoke so the raising thread is not blocked; if the form is not yet
        /// created, the else branch runs on the calling thread.
        /// </summary>
        void sys_DrawingDataChanged(object sender, DrawingData e)
        {
            if (this.InvokeRequired && this.Created)
            {
                object[] args = { sender, e };
                this.BeginInvoke(new DrawingDataUpdateHandler(sys_DrawingDataChanged), args);
            }
            else
            {
                try
                {
                    Int32 progress = e.PercentComplete;

                    // A value above the panel's maximum is reset to 0, not clamped; with a maximum
                    // of 100, a PercentComplete of 120 shows an empty bar.
                    int maxProgress = statusBar.Panels["drawingDataProgress"].ProgressBarMaxValue;
                    if (progress > maxProgress)
                        progress = 0;

                    // Both panels are looked up by the keys set in InitializeComponent; the empty
                    // catch below swallows any exception here so it never reaches the code raising
                    // the event.
                    statusBar.Panels["drawingDataText"].Text = e.ProgressString;
                    statusBar.Panels["drawingDataProgress"].ProgressBarValue = progress;
                }
                catch { }
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Null when sys.HAL is not a HALCricket; the update commands and programHdcpKeys check it
        /// before use.
        /// </summary>
        private HALCricket hal;
        private SystemMgr sys;
        private delegate void statusHandler(string message);
        #endregion

        #region Public Members
        #endregion

        #region Constructors
        /// <summary>
        /// InitializeComponent runs before the event subscription so the status bar panels exist
        /// before any progress callback can touch them.
        /// </summary>
        public CricketHardwareExplorer(SystemMgr sys)
        {
            InitializeComponent();
            this.sys = sys;
            hal = sys.HAL as HALCricket;
            sys.DrawingDataChanged += new DrawingDataUpdateHandler(sys_DrawingDataChanged);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Uses synchronous Invoke, so a worker thread waits until panel 0, the spring panel that
        /// starts as "Ready", has been written.
        /// </summary>
        protected void writeStatus(string message)
        {
            if (this.Created && this.InvokeRequired)
            {
                object[] args = { message };
                this.Invoke(new statusHandler(writeStatus), args);
            }
            else
                statusBar.Panels[0].Text = message;
        }

        private delegate void addModuleHandler(int frameID, Vista.HAL.Cricket.CricketUSB usb, Vista.SystemManager.Cricket.CricketIdentPacket ident);
        private void clearModuleItems()
        {
            if (this.Created && this.InvokeRequired)
                this.Invoke(new MethodInvoker(clearModuleItems));
            else
                gridModules.ClearItems();
        }

        /// <summary>
        /// Called once per ident packet from updateModuleList; synchronous Invoke keeps rows in
        /// loop order, and the CPLD and power-chip USB queries then run on the UI thread.
        /// </summary>
        private void addModuleItem(int frameID, Vista.HAL.Cricket.CricketUSB usb, Vista.SystemManager.Cricket.CricketIdentPacket ident)
        {
            if (this.Created && this.InvokeRequired)
            {
                object[] args = { frameID, usb, ident };
                this.Invoke(new addModuleHandler(addModuleItem), args);
            }
            else
            {
                // Both versions stay empty when the module is neither input nor output, or when a
                // query returns false; a successful query with major 2 and minor 5 gives "2.5".
                string cpldVersion = string.Empty;
                string pcVersion = string.Empty;

                if (ident.ModType == Vista.HAL.ModuleType.CricketInput || ident.ModType == Vista.HAL.ModuleType.CricketOutput)
                {
                    int CPMajor, CPMinor;
                    if (usb.QueryCPLD(ident.SlotID, out CPMajor, out CPMinor))
                        cpldVersion = string.Format("{0}.{1}", CPMajor, CPMinor);

                    if (usb.QueryPowerChip(ident.SlotID, out CPMajor, out CPMinor))
                        pcVersion = string.Format("{0}.{1}", CPMajor, CPMinor);
                }

                // Column order matters: getIdent parses cell 0 as the frame ID passed in here, and
                // reads the last value through the "Ident" column, while getModuleType parses the
                // "Type" column.
                gridModules.AddItem(
                    frameID,
                    ident.FrameID,
                    ident.PortID,
                    ident.ModType,
                    ident.FabricRevision + "." + ident.FabricBuild,
                    ident.FirmwareVersion + "." + ident.FirmwareBuild,
                    cpldVersion,
                    pcVersion,
                    ident);
            }
        }

        /// <summary>
        /// Runs on load and on the Refresh context command; the status text is always returned to
        /// "Ready" by the finally block.
        /// </summary>
        private void updateModuleList()
        {
            try
            {
                writeStatus("Updating module list");

                // Clearing happens before the null checks, so old rows are removed even when there
                // is no Cricket HAL or no frames.
                clearModuleItems();

                if (sys == null || hal == null || hal.Frames == null)
                    return;

                foreach (CricketFrame frame in hal.Frames)
                    foreach (CricketIdentPacket ident in frame.ModuleIdents)
                        addModuleItem(frame.FrameID, frame.USB, ident);
            }
            catch (Exception err)
            {
                MessageBox.Show(this, "Error", "An exception occurred while populating the module list: " + err.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // After an exception partway through the loop, the grid is cleared again so no
                // half-built list is left.
                clearModuleItems();
            }
            finally { writeStatus("Ready"); }
        }

        /// <summary>
        /// Each command is checked by its own if rather than else-if; the keys are distinct, so one
        /// click runs at most one branch.
        /// </summary>
        private void cmdMgr_CommandClick(object sender, CommandEventArgs e)
        {
            // Menus hold separate UICommand instances (the "1"-suffixed ones) that share keys with
            // the manager's commands, so matching is by Key, not by reference.
            string cmd = e.Command.Key;

            if (cmd == menuFileExit.Key) //File Exit
                Close();

            if (cmd == menuToolsAutoUpdate.Key) //Tools Auto Update
            {
                // The plain Tools variants call without a flag or with false, and the Forced
                // variants pass true.
                if (hal != null)
                    hal.AutoUpdateBinaries();
            }

            if (cmd == menuToolsAutoUpdateForced.Key) //Tools Auto Update Forced
            {
                if (hal != null)
                    hal.AutoUpdateBinaries(true);
            }

            if (cmd == menuToolsUpdateBackupFlash.Key) //Tools Update Backup Flash
            {
                if (hal != null)
                    hal.UpdateBackupFlash(false);
            }

            if (cmd == menuToolsUpdateBackupFlashForced.Key) //Tools Update Backup Flash Forced
            {
                if (hal != null)
                    hal.UpdateBackupFlash(true);
            }

            if (cmd == menuToolsUpdateCPLD.Key) //Tools Update CPLD
            {
                if (hal != null)
                    hal.UpdateCPLD(false);
            }

            if (cmd == menuToolsUpdateCPLDForced.Key) //Tools Update CPLD Forced
            {
                if (hal != null)
                    hal.UpdateCPLD(true);
            }

            if (cmd == menuToolsUpdatePowerChip.Key) //Tools Update Power Chip
            {
                if (hal != null)
                    hal.UpdatePowerChip(false);
            }

            if (cmd == menuToolsUpdatePowerChipForced.Key) //Tools Update Power Chip Forced
            {
                if (hal != null)
                    hal.UpdatePowerChip(true);
            }

            // The context update commands act only on the selected row's slot, and only for input
            // or output modules; CPLD and backup flash pass true, while power chip passes false.
            if (cmd == contextUpdateCPLD.Key) //Context Update CPLD
            {
                if (hal != null)
                {
                    Int32 frameID;
                    CricketIdentPacket ip = getIdent(getSelectedRow(), out frameID);

                    if (ip != null && (ip.ModType == Vista.HAL.ModuleType.CricketInput || ip.ModType == Vista.HAL.ModuleType.CricketOutput))
                        hal.UpdateCPLD(frameID, ip.SlotID, true);
                }
            }

            if (cmd == contextUpdateBackupFlash.Key) //Context Update Backup Flash
            {
                if (hal != null)
                {
                    Int32 frameID;
                    CricketIdentPacket ip = getIdent(getSelectedRow(), out frameID);

                    if (ip != null && (ip.ModType == Vista.HAL.ModuleType.CricketInput || ip.ModType == Vista.HAL.ModuleType.CricketOutput))
                        hal.UpdateBackupFlash(frameID, ip.SlotID, true);
                }
            }

            if (cmd == contextMenuUpdatePowerChip.Key) //Context Update Power Chip
            {
                if (hal != null)
                {
                    Int32 frameID;
                    CricketIdentPacket ip = getIdent(getSelectedRow(), out frameID);

                    if (ip != null && (ip.ModType == Vista.HAL.ModuleType.CricketInput || ip.ModType == Vista.HAL.ModuleType.CricketOutput))
                        hal.UpdatePowerChip(frameID, ip.SlotID, false);
                }
            }

            if (cmd == contextRefreshModules.Key) //Context Refresh Modules
            {
                updateModuleList();
            }

            // Both calibrate keys open the same form for the selected slot, shown modeless and
            // owned by this window.
            if (cmd == contextMenuCPCalibrate.Key || cmd == contextMenuXPCalibrate.Key) //Calibrate module
            {
                Int32 frameID;
                CricketIdentPacket ip = getIdent(getSelectedRow(), out frameID);

                if (ip != null && (ip.ModType == Vista.HAL.ModuleType.CricketInput || ip.ModType == Vista.HAL.ModuleType.CricketOutput))
                {
                    CricketSlotCalibrateForm calibrateForm = new CricketSlotCalibrateForm(hal, frameID, ip.SlotID);
                    calibrateForm.Show(this);
                }
            }

            // Programs a single slot with the default result dialog turned on.
            if (cmd == contextMenuProgramHdcpKeys.Key) //Context Program HDCP Keys
            {
                Int32 frameID;
                CricketIdentPacket ip = getIdent(getSelectedRow(), out frameID);

                if (ip != null)
                    programHdcpKeys(frameID, ip.SlotID);
            }

            // Tries every slot key of every frame, including slots whose type is not checked.
            // Per-slot result dialogs are suppressed, a failure does not stop later slots, and one
            // summary box reports whether all of them succeeded.
            if (cmd == menuToolsProgramHdcpKeys.Key) //Tool Program HDCP keys
            {
                if (hal != null)
                {
                    bool success = true;
                    foreach (CricketFrame frame in hal.Frames)
                        foreach (Int32 slotID in frame.Slots.Keys)
                            if (!programHdcpKeys(frame.FrameID, slotID, false))
                                success = false;

                    if (success)
                        MessageBox.Show(this, "Successfully programmed HDCP keys", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show(this, "Failed to program HDCP keys.  Check alert log for details", "Error programming", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void CricketHardwareExplorer_Load(object sender, EventArgs e)
        {
            updateModuleList();
        }

        /// <summary>
        /// Visibility is recomputed each time the menu opens; Refresh is never hidden, so it stays
        /// available with no selection.
        /// </summary>
        private void uiContextMenu_Popup(object sender, EventArgs e)
        {
            UIContextMenu cm = sender as UIContextMenu;
            if (cm == null)
                return;

            //Update context menu to only show when a valid module is selected
            bool isValidModule = false, isModType400 = false, isModType500 = false;
            GridEXRow selectedRow = getSelectedRow();
            if (selectedRow != null)
            {
                Vista.HAL.ModuleType moduleType = getModuleType(selectedRow);
                // Hardware commands appear for input and output modules; contextMenuCPCalibrate
                // appears only for input modules and contextMenuXPCalibrate only for output
                // modules.
                isValidModule = moduleType == Vista.HAL.ModuleType.CricketOutput
                    || moduleType == Vista.HAL.ModuleType.CricketInput;

                isModType400 = moduleType == Vista.HAL.ModuleType.CricketInput;
                isModType500 = moduleType == Vista.HAL.ModuleType.CricketOutput;
            }

            cm.Commands[contextMenuProgramHdcpKeys.Key].IsVisible = isValidModule;
            cm.Commands[contextUpdateBackupFlash.Key].IsVisible = isValidModule;
            cm.Commands[contextUpdateCPLD.Key].IsVisible = isValidModule;
            cm.Commands[contextMenuUpdatePowerChip.Key].IsVisible = isValidModule;
            cm.Commands[contextMenuCPCalibrate.Key].IsVisible = isModType400;
            cm.Commands[contextMenuXPCalibrate.Key].IsVisible = isModType500;
        }

        /// <summary>
        /// Gets the highlighted row
        /// </summary>
        private GridEXRow getSelectedRow()
        {
            // With several rows selected, only the first selected item is used.
            if (gridModules.SelectedItems.Count > 0)
            {
                GridEXSelectedItem item = gridModules.SelectedItems[0];
                if (item != null)
                    return item.GetRow();
            }

            return null;
        }

        /// <summary>
        /// Gets the identification packet for a given row
        /// </summary>
        private CricketIdentPacket getIdent(GridEXRow row, out Int32 frameID)
        {
            // Returns null with frameID -1 when there is no row; when cell 0 does not parse,
            // TryParse leaves frameID at 0 and null is still returned.
            frameID = -1;
            if (row == null || !Int32.TryParse(row.Cells[0].Text, out frameID))
                return null;

            return row.Cells["Ident"].Value as CricketIdentPacket;
        }

        /// <summary>
        /// Gets the module type for a given row
        /// </summary>
        private Vista.HAL.ModuleType getModuleType(GridEXRow row)
        {
            // Enum.Parse throws if the "Type" cell text is not a ModuleType name; that text comes
            // from the ModType value added in addModuleItem.
            return (Vista.HAL.ModuleType)Enum.Parse(typeof(Vista.HAL.ModuleType), row.Cells["Type"].Text);
        }

        /// <summary>
        /// Programs HDCP keys into a specific slot
        /// </summary>
        private bool programHdcpKeys(Int32 frameID, Int32 slotID, Boolean showResultDialog = true)
        {
            // The result is read from state after BusyDialog.Show returns; Success starts false,
            // so any path that never sets it reports failure.
            if (hal == null)
                return false;

            HdcpProgramState state = new HdcpProgramState()
            {
                FrameID = frameID,
                SlotID = slotID,
                ShowResultDialog = showResultDialog
            };

            // The state object is passed as the callback argument so programHdcpKeysAsync can
            // report back through the same instance.
            BusyDialog.Show(this, programHdcpKeysAsync, string.Format("Loading HDCP keys into frame {0} slot {1}", frameID, slotID), 30, state);

            return state.Success;
        }

        /// <summary>
        /// Checks run in order: slot info and serial number, hardware revision parse, HDCP
        /// capability, USB firmware, key request, then programming. Each failed check shows its
        /// message even when ShowResultDialog is false, sets Success false and returns.
        /// </summary>
        private void programHdcpKeysAsync(object stateObject)
        {
            HdcpProgramState state = (HdcpProgramState)stateObject;

            /*Acquire and validate serial number*/
            CricketSlotInfo slot = hal.GetSlotInfo(state.FrameID, state.SlotID);
            if (slot == null || !slot.IsDataValid || string.IsNullOrEmpty(slot.SerialNumber))
            {
                string msg = "Unable to acquire and program HDCP keys until a board serial number is configured.";
                invokeMessageBox(msg, "Unable to Program", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);   
                state.Success = false;
                return;
            }

            /*Check hardware revision level*/
            Int32 major = 0; string minor;
            if (!CricketSlotInfo.TryParseHardwareRevision(slot.HardwareRevision, out major, out minor))
            {
                string msg = "Unable to acquire and program HDCP keys until a valid hardware revision level is programmed.";
                invokeMessageBox(msg, "Unable to Program", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                state.Success = false;
                return;
            }

            if (!CricketSlotInfo.IsHardwareRevisionHdcpCapable(state.SlotID, slot.HardwareRevision))
            {
                Boolean minimumSupported;
                String minimumSupportedMinorRev;
                // When no revision of this major level supports HDCP the first message is used;
                // otherwise major and minor are joined, so major 3 with minor "B" asks for
                // revision 3B.
                CricketSlotInfo.GetMinimumSupportedRevisionForHdcp(state.SlotID, major, out minimumSupported, out minimumSupportedMinorRev);

                String msg;
                if (!minimumSupported)
                    msg = string.Format("Hardware version {0} does not support HDCP at any known revision level.  HDCP keys will not be programmed.", major);
                else
                    msg = string.Format("This board must be updated to revision {0}{1} or higher before programming HDCP keys.", major, minimumSupportedMinorRev);

                invokeMessageBox(msg, "Unable to Program", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                state.Success = false;
                return;
            }

            /*Check USB firmware version*/
            var usb = hal.GetUsb(state.FrameID);
            // The version check is inclusive: firmware 111 is rejected and 112 passes, and a frame
            // with no USB object is also rejected.
            if (usb == null || usb.FWVersion < 112)
            {
                string msg = "Unable to acquire and program HDCP keys until the USB chip firmware has been updated to version 112 or later.";
                invokeMessageBox(msg, "Unable to Program", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                state.Success = false;
                return;
            }

            /*Acquire HDCP keys from product server*/
            byte[][] keys = null;
            try
            {
                Vista.Controls.HdcpClientServices.HdcpClientService svc = new Vista.Controls.HdcpClientServices.HdcpClientService();
                Vista.Controls.HdcpClientServices.BoardType type;
                // Slot IDs below 8 request Rx keys and 8 or above request Tx keys; slot 7 gives
                // Rx, slot 8 gives Tx.
                if (state.SlotID < 8)
                    type = Vista.Controls.HdcpClientServices.BoardType.Rx;
                else
                    type = Vista.Controls.HdcpClientServices.BoardType.Tx;

                keys = svc.RequestHdcpKeys(type, slot.SerialNumber);
                // A null or empty key array counts as a failed request, not an exception.
                if (keys == null || keys.Length <= 0)
                {
                    string msg = "Failed to acquire HDCP keys.  Ensure frame is within the Vista production network and then try again.";
                    invokeMessageBox(msg, "Unable to Program", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    state.Success = false;
                    return;
                }
            }
            catch (Exception err)
            {
                // The exception type name and message are logged to TraceQueue at error level
                // before the user is told.
                TraceQueue.Trace(err.GetType().Name + " requesting product keys: " + err.Message, TracingLevel.Error, this);
                MessageBox.Show("An error occurred while acquiring HDCP keys for this board.  Ensure the frame has Ethernet connectivity to the vista internal network, and then try again.", "Unable to Program", MessageBoxButtons.OK);
                state.Success = false;
                return;
            }

            /*Program it*/
            if (hal.ProgramHDCPKeys(state.FrameID, state.SlotID, new List<byte[]>(keys)))
            {
                // Success is set before the optional dialog, so the Tools bulk loop, which
                // suppresses dialogs, still gets each slot's result; the jagged key array is
                // copied into a List for the HAL call.
                state.Success = true;
                if (state.ShowResultDialog)
                    invokeMessageBox("Successfully programmed HDCP keys", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                state.Success = false;
                if (state.ShowResultDialog)
                    invokeMessageBox("Failed to program HDCP keys.  Check alert log for details", "Error programming", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Shared between programHdcpKeys and its callback: the first three properties carry the
        /// request in, and Success carries the result back.
        /// </summary>
        private class HdcpProgramState
        {
            public Int32 FrameID { get; set; }
            public Int32 SlotID { get; set; }
            public Boolean ShowResultDialog { get; set; }
            public Boolean Success { get; set; }
        }

        private delegate void MessageBoxHandler(string msg, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
        /// <summary>
        /// Synchronous Invoke makes a worker wait until the user dismisses the box; before the
        /// handle exists, the box is shown from the calling thread.
        /// </summary>
        private void invokeMessageBox(string msg, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (this.Created && this.InvokeRequired)
            {
                this.Invoke(new MessageBoxHandler(invokeMessageBox), new object[] { msg, caption, buttons, icon });
            }
            else
            {
                MessageBox.Show(this, msg, caption, buttons, icon);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private Janus.Windows.UI.Tab.UITab tabControl;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
        /// <summary>
        /// Unbound grid, so rows exist only through addModuleItem and are removed only through
        /// ClearItems.
        /// </summary>
        private Janus.Windows.GridEX.GridEX gridModules;
        private Janus.Windows.UI.CommandBars.UICommandManager cmdMgr;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
        private Janus.Windows.UI.CommandBars.UICommand menuFile1;
        private Janus.Windows.UI.CommandBars.UICommand menuTools1;
        private Janus.Windows.UI.CommandBars.UICommand menuFile;
        private Janus.Windows.UI.CommandBars.UICommand menuFileExit1;
        private Janus.Windows.UI.CommandBars.UICommand menuFileExit;
        private Janus.Windows.UI.CommandBars.UICommand menuTools;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsAutoUpdate1;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsAutoUpdateForced1;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsAutoUpdate;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsAutoUpdateForced;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        /// <summary>
        /// Holds three panels: an unkeyed text panel at index 0 used by writeStatus, then
        /// "drawingDataText" and "drawingDataProgress" used by the progress handler.
        /// </summary>
        private Janus.Windows.UI.StatusBar.UIStatusBar statusBar;
        /// <summary>
        /// Attached to gridModules with SetContextMenu; its Popup event drives the visibility logic
        /// in uiContextMenu_Popup.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UIContextMenu uiContextMenu;
        private Janus.Windows.UI.CommandBars.UICommand contextRefreshModules;
        private Janus.Windows.UI.CommandBars.UICommand contextRefreshModules1;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdateBackupFlash1;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdateCPLD1;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdateBackupFlash;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdateCPLD;
        private Janus.Windows.UI.CommandBars.UICommand contextUpdateCPLD;
        private Janus.Windows.UI.CommandBars.UICommand contextUpdateBackupFlash;
        private Janus.Windows.UI.CommandBars.UICommand contextUpdateCPLD1;
        private Janus.Windows.UI.CommandBars.UICommand contextUpdateBackupFlash1;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdateBackupFlashForced;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdateCPLDForced;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdateBackupFlashForced1;
        private Janus.Windows.UI.CommandBars.UICommand Separator2;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdateCPLDForced1;
        private Janus.Windows.UI.CommandBars.UICommand Separator3;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdatePowerChip1;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdatePowerChipForced1;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdatePowerChip;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsUpdatePowerChipForced;
        private Janus.Windows.UI.CommandBars.UICommand contextMenuUpdatePowerChip;
        private Janus.Windows.UI.CommandBars.UICommand contextMenuUpdatePowerChip1;
        private Janus.Windows.UI.CommandBars.UICommand contextMenuCPCalibrate;
        private Janus.Windows.UI.CommandBars.UICommand contextMenuCalibrate1;
        private Janus.Windows.UI.CommandBars.UICommand contextMenuXPCalibrate;
        private Janus.Windows.UI.CommandBars.UICommand contextMenuXPCalibrate1;
        private Janus.Windows.UI.CommandBars.UICommand contextMenuProgramHdcpKeys;
        private Janus.Windows.UI.CommandBars.UICommand contextMenuProgramHdcpKeys1;
        private Janus.Windows.UI.CommandBars.UICommand Separator4;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsProgramHdcpKeys1;
        private Janus.Windows.UI.CommandBars.UICommand menuToolsProgramHdcpKeys;

        /// <summary>
        /// The components container owns cmdMgr, which was constructed with it, so disposing it
        /// here also disposes the command manager.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The command keys set here must match the keys compared in
        /// cmdMgr_CommandClick and uiContextMenu_Popup, and the grid layout loaded from resources
        /// must provide the columns that the code reads by name.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.GridEX.GridEXLayout gridModules_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CricketHardwareExplorer));
            Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory1 = new Janus.Windows.UI.CommandBars.UICommandCategory();
            Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory2 = new Janus.Windows.UI.CommandBars.UICommandCategory();
            Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory3 = new Janus.Windows.UI.CommandBars.UICommandCategory();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel1 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel2 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel3 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            this.tabControl = new Janus.Windows.UI.Tab.UITab();
            this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
            this.gridModules = new Janus.Windows.GridEX.GridEX();
            this.menuToolsAutoUpdateForced = new Janus.Windows.UI.CommandBars.UICommand("menuToolsAutoUpdateForced");
            this.menuFileExit1 = new Janus.Windows.UI.CommandBars.UICommand("menuFileExit");
            this.menuToolsAutoUpdate = new Janus.Windows.UI.CommandBars.UICommand("menuToolsAutoUpdate");
            this.menuFileExit = new Janus.Windows.UI.CommandBars.UICommand("menuFileExit");
            this.menuToolsAutoUpdate1 = new Janus.Windows.UI.CommandBars.UICommand("menuToolsAutoUpdate");
            this.menuToolsAutoUpdateForced1 = new Janus.Windows.UI.CommandBars.UICommand("menuToolsAutoUpdateForced");
            this.menuTools = new Janus.Windows.UI.CommandBars.UICommand("menuTools");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.menuToolsUpdateBackupFlash1 = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdateBackupFlash");
            this.menuToolsUpdateBackupFlashForced1 = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdateBackupFlashForced");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.menuToolsUpdateCPLD1 = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdateCPLD");
            this.menuToolsUpdateCPLDForced1 = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdateCPLDForced");
            this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.menuToolsUpdatePowerChip1 = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdatePowerChip");
            this.menuToolsUpdatePowerChipForced1 = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdatePowerChipForced");
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.cmdMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.uiContextMenu = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.contextMenuCalibrate1 = new Janus.Windows.UI.CommandBars.UICommand("contextMenuCPCalibrate");
            this.contextMenuXPCalibrate1 = new Janus.Windows.UI.CommandBars.UICommand("contextMenuXPCalibrate");
            this.contextMenuProgramHdcpKeys1 = new Janus.Windows.UI.CommandBars.UICommand("contextMenuProgramHdcpKeys");
            this.contextRefreshModules1 = new Janus.Windows.UI.CommandBars.UICommand("contextRefreshModules");
            this.contextUpdateCPLD1 = new Janus.Windows.UI.CommandBars.UICommand("contextUpdateCPLD");
            this.contextMenuUpdatePowerChip1 = new Janus.Windows.UI.CommandBars.UICommand("contextMenuUpdatePowerChip");
            this.contextUpdateBackupFlash1 = new Janus.Windows.UI.CommandBars.UICommand("contextUpdateBackupFlash");
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.menuFile = new Janus.Windows.UI.CommandBars.UICommand("menuFile");
            this.contextRefreshModules = new Janus.Windows.UI.CommandBars.UICommand("contextRefreshModules");
            this.menuToolsUpdateBackupFlash = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdateBackupFlash");
            this.menuToolsUpdateBackupFlashForced = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdateBackupFlashForced");
            this.menuToolsUpdateCPLD = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdateCPLD");
            this.menuToolsUpdateCPLDForced = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdateCPLDForced");
            this.contextUpdateCPLD = new Janus.Windows.UI.CommandBars.UICommand("contextUpdateCPLD");
            this.contextUpdateBackupFlash = new Janus.Windows.UI.CommandBars.UICommand("contextUpdateBackupFlash");
            this.menuToolsUpdatePowerChip = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdatePowerChip");
            this.menuToolsUpdatePowerChipForced = new Janus.Windows.UI.CommandBars.UICommand("menuToolsUpdatePowerChipForced");
            this.contextMenuUpdatePowerChip = new Janus.Windows.UI.CommandBars.UICommand("contextMenuUpdatePowerChip");
            this.contextMenuCPCalibrate = new Janus.Windows.UI.CommandBars.UICommand("contextMenuCPCalibrate");
            this.contextMenuXPCalibrate = new Janus.Windows.UI.CommandBars.UICommand("contextMenuXPCalibrate");
            this.contextMenuProgramHdcpKeys = new Janus.Windows.UI.CommandBars.UICommand("contextMenuProgramHdcpKeys");
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.menuFile1 = new Janus.Windows.UI.CommandBars.UICommand("menuFile");
            this.menuTools1 = new Janus.Windows.UI.CommandBars.UICommand("menuTools");
            this.statusBar = new Janus.Windows.UI.StatusBar.UIStatusBar();
            this.menuToolsProgramHdcpKeys = new Janus.Windows.UI.CommandBars.UICommand("menuToolsProgramHdcpKeys");
            this.Separator4 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.menuToolsProgramHdcpKeys1 = new Janus.Windows.UI.CommandBars.UICommand("menuToolsProgramHdcpKeys");
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.uiTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridModules)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiContextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.FirstTabOffset = 3;
            this.tabControl.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl.Location = new System.Drawing.Point(0, 22);
            this.tabControl.Name = "tabControl";
            this.tabControl.Size = new System.Drawing.Size(869, 469);
            this.tabControl.TabIndex = 6;
            this.tabControl.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.uiTabPage1});
            this.tabControl.TabStripAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Left;
            this.tabControl.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Office2003;
            // 
            // uiTabPage1
            // 
            this.uiTabPage1.Controls.Add(this.gridModules);
            this.uiTabPage1.Icon = ((System.Drawing.Icon)(resources.GetObject("uiTabPage1.Icon")));
            this.uiTabPage1.Location = new System.Drawing.Point(1, 1);
            this.uiTabPage1.Name = "uiTabPage1";
            this.uiTabPage1.Size = new System.Drawing.Size(845, 467);
            this.uiTabPage1.TabStop = true;
            this.uiTabPage1.Text = "Modules";
            // 
            // gridModules
            // 
            this.gridModules.BoundMode = Janus.Windows.GridEX.BoundMode.Unbound;
            this.cmdMgr.SetContextMenu(this.gridModules, this.uiContextMenu);
            gridModules_DesignTimeLayout.LayoutString = resources.GetString("gridModules_DesignTimeLayout.LayoutString");
            this.gridModules.DesignTimeLayout = gridModules_DesignTimeLayout;
            this.gridModules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridModules.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridModules.GroupByBoxVisible = false;
            this.gridModules.Location = new System.Drawing.Point(0, 0);
            this.gridModules.Name = "gridModules";
            this.gridModules.Size = new System.Drawing.Size(845, 467);
            this.gridModules.TabIndex = 1;
            // 
            // menuToolsAutoUpdateForced
            // 
            this.menuToolsAutoUpdateForced.CategoryName = "Tools Menu";
            this.menuToolsAutoUpdateForced.Key = "menuToolsAutoUpdateForced";
            this.menuToolsAutoUpdateForced.Name = "menuToolsAutoUpdateForced";
            this.menuToolsAutoUpdateForced.Text = "Auto Update (Forced)";
            // 
            // menuFileExit1
            // 
            this.menuFileExit1.Key = "menuFileExit";
            this.menuFileExit1.Name = "menuFileExit1";
            // 
            // menuToolsAutoUpdate
            // 
            this.menuToolsAutoUpdate.CategoryName = "Tools Menu";
            this.menuToolsAutoUpdate.Key = "menuToolsAutoUpdate";
            this.menuToolsAutoUpdate.Name = "menuToolsAutoUpdate";
            this.menuToolsAutoUpdate.Text = "&Auto Update";
            // 
            // menuFileExit
            // 
            this.menuFileExit.CategoryName = "File Menu";
            this.menuFileExit.Key = "menuFileExit";
            this.menuFileExit.Name = "menuFileExit";
            this.menuFileExit.Text = "E&xit";
            // 
            // menuToolsAutoUpdate1
            // 
            this.menuToolsAutoUpdate1.Key = "menuToolsAutoUpdate";
            this.menuToolsAutoUpdate1.Name = "menuToolsAutoUpdate1";
            // 
            // menuToolsAutoUpdateForced1
            // 
            this.menuToolsAutoUpdateForced1.Key = "menuToolsAutoUpdateForced";
            this.menuToolsAutoUpdateForced1.Name = "menuToolsAutoUpdateForced1";
            // 
            // menuTools
            // 
            this.menuTools.CategoryName = "Tools Menu";
            this.menuTools.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.menuToolsAutoUpdate1,
            this.menuToolsAutoUpdateForced1,
            this.Separator1,
            this.menuToolsUpdateBackupFlash1,
            this.menuToolsUpdateBackupFlashForced1,
            this.Separator2,
            this.menuToolsUpdateCPLD1,
            this.menuToolsUpdateCPLDForced1,
            this.Separator3,
            this.menuToolsUpdatePowerChip1,
            this.menuToolsUpdatePowerChipForced1,
            this.Separator4,
            this.menuToolsProgramHdcpKeys1});
            this.menuTools.Key = "menuTools";
            this.menuTools.Name = "menuTools";
            this.menuTools.Text = "&Tools";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // menuToolsUpdateBackupFlash1
            // 
            this.menuToolsUpdateBackupFlash1.Key = "menuToolsUpdateBackupFlash";
            this.menuToolsUpdateBackupFlash1.Name = "menuToolsUpdateBackupFlash1";
            // 
            // menuToolsUpdateBackupFlashForced1
            // 
            this.menuToolsUpdateBackupFlashForced1.Key = "menuToolsUpdateBackupFlashForced";
            this.menuToolsUpdateBackupFlashForced1.Name = "menuToolsUpdateBackupFlashForced1";
            // 
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";
            // 
            // menuToolsUpdateCPLD1
            // 
            this.menuToolsUpdateCPLD1.Key = "menuToolsUpdateCPLD";
            this.menuToolsUpdateCPLD1.Name = "menuToolsUpdateCPLD1";
            // 
            // menuToolsUpdateCPLDForced1
            // 
            this.menuToolsUpdateCPLDForced1.Key = "menuToolsUpdateCPLDForced";
            this.menuToolsUpdateCPLDForced1.Name = "menuToolsUpdateCPLDForced1";
            // 
            // Separator3
            // 
            this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator3.Key = "Separator";
            this.Separator3.Name = "Separator3";
            // 
            // menuToolsUpdatePowerChip1
            // 
            this.menuToolsUpdatePowerChip1.Key = "menuToolsUpdatePowerChip";
            this.menuToolsUpdatePowerChip1.Name = "menuToolsUpdatePowerChip1";
            // 
            // menuToolsUpdatePowerChipForced1
            // 
            this.menuToolsUpdatePowerChipForced1.Key = "menuToolsUpdatePowerChipForced";
            this.menuToolsUpdatePowerChipForced1.Name = "menuToolsUpdatePowerChipForced1";
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.TopRebar1.CommandManager = this.cmdMgr;
            this.TopRebar1.Controls.Add(this.uiCommandBar1);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(869, 22);
            // 
            // uiCommandBar1
            // 
            this.uiCommandBar1.CommandBarType = Janus.Windows.UI.CommandBars.CommandBarType.Menu;
            this.uiCommandBar1.CommandManager = this.cmdMgr;
            this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.menuFile1,
            this.menuTools1});
            this.uiCommandBar1.Key = "mainMenuBar";
            this.uiCommandBar1.Location = new System.Drawing.Point(0, 0);
            this.uiCommandBar1.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.uiCommandBar1.Name = "uiCommandBar1";
            this.uiCommandBar1.RowIndex = 0;
            this.uiCommandBar1.Size = new System.Drawing.Size(869, 22);
            this.uiCommandBar1.Text = "Main Menu";
            // 
            // cmdMgr
            // 
            this.cmdMgr.BottomRebar = this.BottomRebar1;
            uiCommandCategory1.CategoryName = "File Menu";
            uiCommandCategory2.CategoryName = "Tools Menu";
            uiCommandCategory3.CategoryName = "Context Menu";
            this.cmdMgr.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            uiCommandCategory1,
            uiCommandCategory2,
            uiCommandCategory3});
            this.cmdMgr.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.cmdMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.menuFile,
            this.menuFileExit,
            this.menuTools,
            this.menuToolsAutoUpdate,
            this.menuToolsAutoUpdateForced,
            this.contextRefreshModules,
            this.menuToolsUpdateBackupFlash,
            this.menuToolsUpdateBackupFlashForced,
            this.menuToolsUpdateCPLD,
            this.menuToolsUpdateCPLDForced,
            this.contextUpdateCPLD,
            this.contextUpdateBackupFlash,
            this.menuToolsUpdatePowerChip,
            this.menuToolsUpdatePowerChipForced,
            this.contextMenuUpdatePowerChip,
            this.contextMenuCPCalibrate,
            this.contextMenuXPCalibrate,
            this.contextMenuProgramHdcpKeys,
            this.menuToolsProgramHdcpKeys});
            this.cmdMgr.ContainerControl = this;
            this.cmdMgr.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.uiContextMenu});
            this.cmdMgr.Id = new System.Guid("c484ea13-09bc-4423-a0e5-2b4b3f743f23");
            this.cmdMgr.LeftRebar = this.LeftRebar1;
            this.cmdMgr.RightRebar = this.RightRebar1;
            this.cmdMgr.TopRebar = this.TopRebar1;
            this.cmdMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMgr_CommandClick);
            // 
            // uiContextMenu
            // 
            this.uiContextMenu.CommandManager = this.cmdMgr;
            this.uiContextMenu.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.contextMenuCalibrate1,
            this.contextMenuXPCalibrate1,
            this.contextMenuProgramHdcpKeys1,
            this.contextRefreshModules1,
            this.contextUpdateCPLD1,
            this.contextMenuUpdatePowerChip1,
            this.contextUpdateBackupFlash1});
            this.uiContextMenu.Key = "ContextMenu";
            this.uiContextMenu.Popup += new System.EventHandler(this.uiContextMenu_Popup);
            // 
            // contextMenuCalibrate1
            // 
            this.contextMenuCalibrate1.Key = "contextMenuCPCalibrate";
            this.contextMenuCalibrate1.Name = "contextMenuCalibrate1";
            // 
            // contextMenuXPCalibrate1
            // 
            this.contextMenuXPCalibrate1.Key = "contextMenuXPCalibrate";
            this.contextMenuXPCalibrate1.Name = "contextMenuXPCalibrate1";
            // 
            // contextMenuProgramHdcpKeys1
            // 
            this.contextMenuProgramHdcpKeys1.Key = "contextMenuProgramHdcpKeys";
            this.contextMenuProgramHdcpKeys1.Name = "contextMenuProgramHdcpKeys1";
            // 
            // contextRefreshModules1
            // 
            this.contextRefreshModules1.Key = "contextRefreshModules";
            this.contextRefreshModules1.Name = "contextRefreshModules1";
            // 
            // contextUpdateCPLD1
            // 
            this.contextUpdateCPLD1.Key = "contextUpdateCPLD";
            this.contextUpdateCPLD1.Name = "contextUpdateCPLD1";
            // 
            // contextMenuUpdatePowerChip1
            // 
            this.contextMenuUpdatePowerChip1.Key = "contextMenuUpdatePowerChip";
            this.contextMenuUpdatePowerChip1.Name = "contextMenuUpdatePowerChip1";
            // 
            // contextUpdateBackupFlash1
            // 
            this.contextUpdateBackupFlash1.Key = "contextUpdateBackupFlash";
            this.contextUpdateBackupFlash1.Name = "contextUpdateBackupFlash1";
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.cmdMgr;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 491);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(869, 0);
            // 
            // menuFile
            // 
            this.menuFile.CategoryName = "File Menu";
            this.menuFile.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.menuFileExit1});
            this.menuFile.Key = "menuFile";
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "&File";
            // 
            // contextRefreshModules
            // 
            this.contextRefreshModules.CategoryName = "Context Menu";
            this.contextRefreshModules.Key = "contextRefreshModules";
            this.contextRefreshModules.Name = "contextRefreshModules";
            this.contextRefreshModules.Text = "Refresh";
            // 
            // menuToolsUpdateBackupFlash
            // 
            this.menuToolsUpdateBackupFlash.CategoryName = "Tools Menu";
            this.menuToolsUpdateBackupFlash.Key = "menuToolsUpdateBackupFlash";
            this.menuToolsUpdateBackupFlash.Name = "menuToolsUpdateBackupFlash";
            this.menuToolsUpdateBackupFlash.Text = "Update Backup Flash";
            // 
            // menuToolsUpdateBackupFlashForced
            // 
            this.menuToolsUpdateBackupFlashForced.CategoryName = "Tools Menu";
            this.menuToolsUpdateBackupFlashForced.Key = "menuToolsUpdateBackupFlashForced";
            this.menuToolsUpdateBackupFlashForced.Name = "menuToolsUpdateBackupFlashForced";
            this.menuToolsUpdateBackupFlashForced.Text = "Update Backup Flash (Forced)";
            // 
            // menuToolsUpdateCPLD
            // 
            this.menuToolsUpdateCPLD.CategoryName = "Tools Menu";
            this.menuToolsUpdateCPLD.Key = "menuToolsUpdateCPLD";
            this.menuToolsUpdateCPLD.Name = "menuToolsUpdateCPLD";
            this.menuToolsUpdateCPLD.Text = "Update CPLD";
            // 
            // menuToolsUpdateCPLDForced
            // 
            this.menuToolsUpdateCPLDForced.CategoryName = "Tools Menu";
            this.menuToolsUpdateCPLDForced.Key = "menuToolsUpdateCPLDForced";
            this.menuToolsUpdateCPLDForced.Name = "menuToolsUpdateCPLDForced";
            this.menuToolsUpdateCPLDForced.Text = "Update CPLD (Forced)";
            // 
            // contextUpdateCPLD
            // 
            this.contextUpdateCPLD.CategoryName = "Context Menu";
            this.contextUpdateCPLD.Key = "contextUpdateCPLD";
            this.contextUpdateCPLD.Name = "contextUpdateCPLD";
            this.contextUpdateCPLD.Text = "Update CPLD";
            // 
            // contextUpdateBackupFlash
            // 
            this.contextUpdateBackupFlash.CategoryName = "Context Menu";
            this.contextUpdateBackupFlash.Key = "contextUpdateBackupFlash";
            this.contextUpdateBackupFlash.Name = "contextUpdateBackupFlash";
            this.contextUpdateBackupFlash.Text = "Update Backup Flash";
            // 
            // menuToolsUpdatePowerChip
            // 
            this.menuToolsUpdatePowerChip.CategoryName = "Tools Menu";
            this.menuToolsUpdatePowerChip.Key = "menuToolsUpdatePowerChip";
            this.menuToolsUpdatePowerChip.Name = "menuToolsUpdatePowerChip";
            this.menuToolsUpdatePowerChip.Text = "Update Power Chip";
            // 
            // menuToolsUpdatePowerChipForced
            // 
            this.menuToolsUpdatePowerChipForced.CategoryName = "Tools Menu";
            this.menuToolsUpdatePowerChipForced.Key = "menuToolsUpdatePowerChipForced";
            this.menuToolsUpdatePowerChipForced.Name = "menuToolsUpdatePowerChipForced";
            this.menuToolsUpdatePowerChipForced.Text = "Update Power Chip (Forced)";
            // 
            // contextMenuUpdatePowerChip
            // 
            this.contextMenuUpdatePowerChip.CategoryName = "Tools Menu";
            this.contextMenuUpdatePowerChip.Key = "contextMenuUpdatePowerChip";
            this.contextMenuUpdatePowerChip.Name = "contextMenuUpdatePowerChip";
            this.contextMenuUpdatePowerChip.Text = "Update Power Chip";
            // 
            // contextMenuCPCalibrate
            // 
            this.contextMenuCPCalibrate.CategoryName = "Context Menu";
            this.contextMenuCPCalibrate.Key = "contextMenuCPCalibrate";
            this.contextMenuCPCalibrate.Name = "contextMenuCPCalibrate";
            this.contextMenuCPCalibrate.Text = "Calibrate";
            // 
            // contextMenuXPCalibrate
            // 
            this.contextMenuXPCalibrate.CategoryName = "Context Menu";
            this.contextMenuXPCalibrate.Key = "contextMenuXPCalibrate";
            this.contextMenuXPCalibrate.Name = "contextMenuXPCalibrate";
            this.contextMenuXPCalibrate.Text = "Calibrate";
            // 
            // contextMenuProgramHdcpKeys
            // 
            this.contextMenuProgramHdcpKeys.CategoryName = "Context Menu";
            this.contextMenuProgramHdcpKeys.Key = "contextMenuProgramHdcpKeys";
            this.contextMenuProgramHdcpKeys.Name = "contextMenuProgramHdcpKeys";
            this.contextMenuProgramHdcpKeys.Text = "Program HDCP Keys";
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.cmdMgr;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 26);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 465);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.cmdMgr;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(869, 26);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 465);
            // 
            // menuFile1
            // 
            this.menuFile1.Key = "menuFile";
            this.menuFile1.Name = "menuFile1";
            // 
            // menuTools1
            // 
            this.menuTools1.Key = "menuTools";
            this.menuTools1.Name = "menuTools1";
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 491);
            this.statusBar.Name = "statusBar";
            uiStatusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            uiStatusBarPanel1.BorderColor = System.Drawing.Color.Empty;
            uiStatusBarPanel1.DrawBorder = false;
            uiStatusBarPanel1.Key = "";
            uiStatusBarPanel1.ProgressBarValue = 0;
            uiStatusBarPanel1.Text = "Ready";
            uiStatusBarPanel1.Width = 734;
            uiStatusBarPanel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            uiStatusBarPanel2.BorderColor = System.Drawing.Color.Empty;
            uiStatusBarPanel2.DrawBorder = false;
            uiStatusBarPanel2.Key = "drawingDataText";
            uiStatusBarPanel2.ProgressBarValue = 0;
            uiStatusBarPanel2.Width = 10;
            uiStatusBarPanel3.BorderColor = System.Drawing.Color.Empty;
            uiStatusBarPanel3.Key = "drawingDataProgress";
            uiStatusBarPanel3.PanelType = Janus.Windows.UI.StatusBar.StatusBarPanelType.ProgressBar;
            uiStatusBarPanel3.ProgressBarValue = 5;
            this.statusBar.Panels.AddRange(new Janus.Windows.UI.StatusBar.UIStatusBarPanel[] {
            uiStatusBarPanel1,
            uiStatusBarPanel2,
            uiStatusBarPanel3});
            this.statusBar.Size = new System.Drawing.Size(869, 23);
            this.statusBar.TabIndex = 8;
            // 
            // menuToolsProgramHdcpKeys
            // 
            this.menuToolsProgramHdcpKeys.CategoryName = "Tools Menu";
            this.menuToolsProgramHdcpKeys.Key = "menuToolsProgramHdcpKeys";
            this.menuToolsProgramHdcpKeys.Name = "menuToolsProgramHdcpKeys";
            this.menuToolsProgramHdcpKeys.Text = "Program HDCP Keys";
            // 
            // Separator4
            // 
            this.Separator4.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator4.Key = "Separator";
            this.Separator4.Name = "Separator4";
            // 
            // menuToolsProgramHdcpKeys1
            // 
            this.menuToolsProgramHdcpKeys1.Key = "menuToolsProgramHdcpKeys";
            this.menuToolsProgramHdcpKeys1.Name = "menuToolsProgramHdcpKeys1";
            // 
            // CricketHardwareExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(869, 514);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.TopRebar1);
            this.Controls.Add(this.statusBar);
            this.Name = "CricketHardwareExplorer";
            this.Text = "Hardware Explorer";
            this.Load += new System.EventHandler(this.CricketHardwareExplorer_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.uiTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridModules)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiContextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
