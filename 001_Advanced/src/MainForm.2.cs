using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;
using Vista;
using FenvoRix;
using Vista.Controls.Forms;
using Vista.Controls.LicenseManager;
using Vista.Controls.Diagnostics.LLDiag;
using Vista.Controls;
using Vista.Controls.Generic;
using Vista.Diagnostics;
using Vista.SystemManager;
using Vista.Controls.Layout;
using Vista.Peripherals.Routers;

using Janus.Windows.UI.CommandBars;
using FenvoRix.Network;
using Advanced.Layouts;
using Vista.Controls.Diagnostics;

namespace Advanced
{
    public partial class MainForm : Form, IControlDrawingDataUpdateConsumer, IControlPropertyInfoProvider, IControlUserOptionsChangedConsumer, IControlFileChangedConsumer
    {   
        #region MainForm Click Handling
        /// <summary>
        /// Dispatches every main-menu command by its key. Any exception escaping a case is caught
        /// below and only traced, so a failing command never reaches the user as a crash.
        /// </summary>
        private void commandMgr_CommandClick(object sender, CommandEventArgs e)
        {
            try
            {
                // Case labels must match the command keys defined on the command manager exactly;
                // an unmatched key falls through the switch and does nothing.
                switch (e.Command.Key)
                {
                    #region Tools
                    case "toolsSourceMaster":
                        Vista.Controls.Diagnostics.SourceMasterInfoForm f = new Vista.Controls.Diagnostics.SourceMasterInfoForm();
                        f.ShowDialog(this);
                        break;
                    case "toolsRealTimeProtection":
                        if (realTimeMonitor != null)
                        {
                            realTimeMonitor.ShowRealTimeConfigurationForm();
                        }
                        break;
                    // This command has no action here, and its menu entry is disabled each time
                    // the Tools menu opens.
                    case "toolsMobileInstall":
                        break;
                    case "toolRemoveInputConfigs":
                        DialogResult inputConfigResult = MessageBox.Show(this, "This will remove all input configurations not currently assigned to a source.\r\n\r\nAre you sure you want to continue?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (inputConfigResult == DialogResult.Yes)
                        {
                            // A result of -1 means the removal threw and was traced; 0 or more is
                            // the number of configurations removed.
                            int removeCount = removeUnusedInputConfigs();

                            if (removeCount == -1)
                            {
                                MessageBox.Show(this, "Error removing input configurations.  Check alert viewer for details.", "Error(s) Encountered", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                MessageBox.Show(this, string.Format("{0} input configuration(s) were removed.", removeCount), "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        break;
                    case "removeUnusedScripts":
                        DialogResult removeScriptsResult = MessageBox.Show(this, "This will remove all scripts which are no longer accessible from any command key.\r\n\r\nAre you sure you want to continue?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (removeScriptsResult == DialogResult.Yes)
                        {
                            // The same -1 convention as the input configuration removal applies
                            // here.
                            int removeCount = removeUnusedScriptFiles();

                            if (removeCount == -1)
                            {
                                MessageBox.Show(this, "Error removing scripts.  Check alert viewer for details.", "Error(s) Encountered", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                MessageBox.Show(this, string.Format("{0} script(s) were removed.", removeCount), "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        break;
                    case "toolsUserDiagnostics":
                        if (realTimeMonitor != null)
                        {
                            realTimeMonitor.ShowUserDiagnosticsForm();
                        }
                        break;
                    case "licenseManager":
                        var licenseRequestManager = new LicenseRequestManager(smc);
                        licenseRequestManager.ShowDialog(this);
                        break;
                    case "debugHardwareExplorer":
                        try
                        {
                            // Hardware explorers need the local system manager, so any other
                            // access type stops here. The return leaves the whole handler, not
                            // just the switch.
                            if (smc.CurrentAccessType != Vista.SystemManager.Net.AccessType.Local)
                            {
                                MessageBox.Show(this, "Hardware explorer is available locally only when directly connected to Spyder hardware.", "Unable to Start", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                return;
                            }

                            // Only Spyder and Cricket hardware open an explorer; any other
                            // hardware type does nothing.
                            switch (smc.localSystemMgr.HardwareType)
                            {
                                case FenvoRix.HardwareType.Spyder:
                                    SpiderHardwareExplorer frm = new Vista.Controls.Diagnostics.SpiderHardwareExplorer();
                                    frm.Startup(this.smc.localSystemMgr);
                                    frm.Show(this);
                                    break;
                                case FenvoRix.HardwareType.Cricket:
                                    CricketHardwareExplorer cricketForm = new CricketHardwareExplorer(smc.localSystemMgr);
                                    cricketForm.Show(this);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            string messageStr = "Unhandled error occurred in the hardware explorer.\r\n\r\nDetails:\r\n" + ex.Message;
                            MessageBox.Show(this, messageStr, "Error Encountered", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;
                    case "toolsEdidManager":
                        // Cricket hardware gets the WPF wizard window; all other hardware types
                        // get the Spyder Windows Forms editor.
                        if (smc.GetHardwareType(smc.CurrentAccessType) == HardwareType.Cricket)
                        {
                            var frm2 = new Vista.Controls.EdidManager.X20.EdidWizardWindow(smc);
                            // The WPF window has no Forms owner, so the owner is set by handle.
                            // This keeps the window above this form while its dialog runs.
                            var helper = new System.Windows.Interop.WindowInteropHelper(frm2);
                            helper.Owner = this.Handle;
                            frm2.ShowDialog();
                        }
                        else
                        {
                            Vista.Controls.EdidManager.Spyder.EdidManagerForm frm = new Vista.Controls.EdidManager.Spyder.EdidManagerForm(this.smc);
                            frm.Show(this);
                        }
                        break;
                    case "toolsUdpTester":
                        OnPropertyInfoClicked(new UdpProtocolInfo());
                        break;
                    case "toolsExpansionLink":
                        OnPropertyInfoClicked(new ExpansionLinkInfo());
                        break;
                    case "toolsOptions":
                        OnPropertyInfoClicked(new UserOptionsInfo());
                        break;
                    case "consoleSimulatorUDP":
                        Vista.Controls.Controller.ConsoleSimulatorWindow consoleSim = new Vista.Controls.Controller.ConsoleSimulatorWindow(smc.CurrentServer);
                        var helper1 = new System.Windows.Interop.WindowInteropHelper(consoleSim);
                        helper1.Owner = this.Handle;
                        // Without this call, keystrokes typed into the modeless WPF window hosted
                        // from Windows Forms are not routed to it.
                        System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(consoleSim);
                        consoleSim.Show();
                        break;
                    #endregion
                    #region Help
                    case "helpFeedback":
                        System.Diagnostics.Process.Start(@"http://www.product-feedback.example/feedback.aspx");
                        break;
                    case "helpResetDialogs":
                        if (SmartMessageBox.ResetUserResponses())
                        {
                            MessageBox.Show(this, "All remembered dialog settings have been successfully cleared.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            MessageBox.Show(this, "Unable to clear all remembered dialog settings.  You may not have enough permission to perform this function.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        break;
                    case "helpAbout":
                        SplashScreen.ShowSplashScreen(true);
                        break;
                    #endregion
                    #region File
                    // New and new parallel config both open the same parallel configuration
                    // dialog.
                    case "fileNew":
                        runNewParallelConfig();
                        break;
                    case "fileNewParallelConfig":
                        runNewParallelConfig();
                        break;
                    case "fileRestore":
                        // An empty file name is passed, so the restore helper receives no
                        // preselected file.
                        runGUIRestore(string.Empty);
                        break;
                    case "fileBackup":
                        var backupHelper = new Vista.Controls.Generic.BackupRestoreHelper(smc);
                        backupHelper.PerformGUIBackup(this);
                        break;
                    case "fileExit":
                        this.Close();
                        break;
                    #endregion
                    #region View
                    case "saveLayoutDefault":
                        // The empty name goes with the Default and Vista layout types; only Custom
                        // layouts use a user-chosen name.
                        LayoutManager.SaveLayout(string.Empty, LayoutType.Default, getJanusManagerControls());
                        break;
                    case "loadDefaultLayout":
                        LayoutManager.LoadLayout(this, string.Empty, LayoutType.Default, getJanusManagerControls());
                        break;
                    case "vistaLayout1":
                        LayoutManager.LoadLayout(this, string.Empty, LayoutType.Vista, getJanusManagerControls());
                        break;
                    case "newCustomLayout":
                        var dialog = new Vista.Controls.Generic.DialogInput();
                        dialog.ShowKarats = false;
                        dialog.UserInput = "New Layout";
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            LayoutManager.SaveLayout(dialog.UserInput, LayoutType.Custom, getJanusManagerControls());
                        }
                        break;
                    case "customLayoutDelete":
                        // The target is the custom layout whose name is stored in
                        // currentCustomLayoutName, which this code does not set here.
                        string confQuestion = string.Format("Are you sure you want to delete '{0}'?", currentCustomLayoutName);
                        DialogResult confDeleteResult = MessageBox.Show(this, confQuestion, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (confDeleteResult == DialogResult.Yes)
                        {
                            LayoutManager.DeleteLayout(currentCustomLayoutName);
                        }

                        break;
                    case "customLayoutRename":
                        var dialog2 = new Vista.Controls.Generic.DialogInput();
                        dialog2.ShowKarats = false;
                        // The rename dialog is prefilled with "New Layout", not the current name;
                        // whatever is entered becomes the layout's new name.
                        dialog2.UserInput = "New Layout";
                        if (dialog2.ShowDialog(this) == DialogResult.OK)
                        {
                            LayoutManager.RenameLayout(currentCustomLayoutName, dialog2.UserInput);
                        }
                        break;
                    case "customLayoutLoad":
                        LayoutManager.LoadLayout(this, currentCustomLayoutName, LayoutType.Custom, getJanusManagerControls());
                        break;
                    #endregion
                    #region Server
                    case "serverConnect":
                        OnPropertyInfoClicked(new ServerConnectionInfo());
                        break;
                    case "serverSave":
                        // The save runs on a worker thread through the busy dialog. For that
                        // reason, the saving icon is toggled through Invoke.
                        Vista.Controls.Forms.BusyDialog.Show(this, new System.Threading.WaitCallback(asyncSave), "Saving System Data", 5, null);
                        break;
                    case "serverFrameSettings":
                        OnPropertyInfoClicked(new FrameSettingsInfo());
                        break;
                    case "serverStillServerSettings":
                        OnPropertyInfoClicked(new StillServerSettingsInfo());
                        break;
                    case "serverRestart":
                        // Restart is offered only while connected. Restarting is followed by an
                        // immediate disconnect, so the client does not stay attached to a frame
                        // that is going down.
                        if (this.smc != null && this.smc.IsConnected)
                        {
                            DialogResult resultRestart = MessageBox.Show(this, "Are you sure you want to restart the current remote frame?", "Question",
                                                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (resultRestart == DialogResult.Yes)
                            {
                                this.smc.ServerRestart();
                                this.smc.DisconnectFromServer();
                            }                            
                        }
                        break;
                    case "serverSyncToLocal":
                        {
                            string question = "Syncronizing from the remote server to your local computer will overwrite all configuration and user data on your " +
                                "local machine.\r\n\r\nAre you sure you want to continue?";            

                            // The default button is No (Button2), so pressing Enter does not
                            // overwrite local data. Declining returns out of the whole handler.
                            DialogResult result = MessageBox.Show(this, question, "Confirmation", MessageBoxButtons.YesNo, 
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                            if (result != DialogResult.Yes)
                                return;

                            if (smc.SyncRemoteToLocal())
                            {
                                SmartMessageBox.Show(this, "Syncronization succeeded.", "Information", 
                                        RememberQuestion.RememberableYes, MessageBoxIcon.Information, MessageBoxButtons.OK, "SyncToLocalSucceeded");
                            }
                            else
                            {
                                MessageBox.Show(this, "Syncronization failed.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }

                            break;
                        }
                    case "serverSyncToRemote":
                        {
                            string question = "Syncronizing from the local computer to the remote frame will overwrite all " +
                                "configuration and user data on the remote frame.\r\n\r\nAre you sure you want to continue?";

                            DialogResult result = MessageBox.Show(this, question, "Confirmation", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                            if (result != DialogResult.Yes)
                                return;

                            if (smc.SyncLocalToRemote())
                            {
                                // Applying outputs is optional after a successful sync. Each
                                // output index from 0 to count-1 is applied only when it has a
                                // configuration. For example, with 4 outputs and index 2 returning
                                // null, outputs 0, 1 and 3 are applied.
                                result = SmartMessageBox.Show(this, "Apply output configurations?\r\n\r\nThis may cause outputs to flicker momentarily as configuration is loaded.", "Question", RememberQuestion.Yes,
                                    MessageBoxIcon.Question, MessageBoxButtons.YesNo, "SyncToRemoteApplyOutputs");
                                if (result == DialogResult.Yes)
                                {
                                    int outputCount = smc.GetOutputCount(smc.CurrentAccessType);
                                    for (int i = 0; i < outputCount; i++)
                                    {
                                        OutputConfigBase outputConfig = this.smc.GetOutputConfig(smc.CurrentAccessType, i);
                                        if (outputConfig != null)
                                        {
                                            this.smc.ApplyOutputConfig(smc.CurrentAccessType, i, outputConfig);
                                        }
                                    }
                                }

                                SmartMessageBox.Show(this, "Syncronization succeeded.", "Information",
                                        RememberQuestion.RememberableYes, MessageBoxIcon.Information, MessageBoxButtons.OK, "SyncToRemoteSucceeded");
                            }
                            else
                            {
                                MessageBox.Show(this, "Syncronization failed.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }

                            break;
                        }
                    case "debugReInitData":
                        if (this.smc != null)
                        {
                            this.smc.CreateDemoHALFromConfiguration(smc.CurrentAccessType);
                        }
                        break;
                    case "debugStartLocalRemotingServer":
                        if (this.smc != null)
                        {
                            this.smc.TEST_StartupLocalSystemAsRemote();
                        }
                        break;
                    case "cmdDebugGeneric":
                        debugGeneric();
                        break;
                    case "debugLLDiag":
                        if (this.smc != null)
                        {
                            var bus = this.smc.DIAG_GetBus();
                            if (bus != null)
                            {
                                var frm = new Vista.Controls.Diagnostics.LLDiag.MainForm();
                                frm.Startup(bus);
                                frm.Show();
                            }
                        }
                        break;
                    case "debugProductionTester":
                        if (this.smc != null)
                        {
                            var mgr = this.smc.DIAG_GetSystemMgr();
                            if (mgr != null)
                            {
                                var frm = new Vista.Controls.Diagnostics.SpiderDiagnosticsForm();
                                frm.Startup(mgr, null);
                                frm.Show();
                            }
                        }
                        break;
                    case "serverHotSync":
                        HotSyncDialog hotSyncDialog = new HotSyncDialog(smc);
                        hotSyncDialog.ShowDialog(this);
                        break;
                    #endregion
                    #region "Views"
                    case "resetLayouts":
                        {
                            string message = "Are you sure you want to permanently remove all UI layouts?";
                            var response = MessageBox.Show(this, message, "Confirmation Required",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (response == DialogResult.Yes)
                            {
                                var result = LayoutManager.ResetAllLayouts();
                                if (result)
                                {
                                    MessageBox.Show(this, "Successfully removed all layouts.  An application restart is required to complete the process.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    MessageBox.Show(this, "Failed to remove one or more layouts.  Check alert viewer for additional information.", "Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            break;
                        }
                    #endregion
                    #region Routers
                    case "addNewRouter":
                        // Router errors are only traced as warnings, with no message box, so a
                        // failed add is visible only in the trace.
                        try
                        {
                            var frm = new NewRouterForm(smc);
                            if (frm.ShowDialog(this) == DialogResult.OK)
                            {
                                var routerData = frm.GetRouterData();

                                // The router is stored first. Its property view is opened only
                                // after AddRouters returns without throwing.
                                smc.AddRouters(smc.CurrentAccessType, new List<RouterData> { routerData });

                                OnPropertyInfoClicked(new RouterInfo(routerData));
                            }
                        }
                        catch (Exception ex)
                        {
                            TraceQueue.Trace("Exception adding router: " + ex.Message, TracingLevel.Warning, this);
                        }
                        break;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The trace records the exception type and the command key, so a failure can be
                // traced back to the menu item that caused it.
                string traceMsg = string.Format("{0} processing command '{1}': {2}", ex.GetType().Name, e.Command.Key, ex.Message);
                TraceQueue.Trace(traceMsg, TracingLevel.Error, this);
            }
        }

        protected void runNewParallelConfig()
        {
            var dlg = new Vista.Controls.ParallelConfiguration.ParallelConfigurationDialog();
            dlg.StartPosition = FormStartPosition.CenterParent;
            dlg.Startup(this.smc);

            dlg.ShowDialog(this);
        }

        //save
        private void asyncSave(object state)
        {
            // This is the callback passed to the busy dialog. It retries until the save succeeds
            // or the user picks Cancel. With a null client it returns at once.
            if (smc != null)
            {
                DialogResult saveResult = DialogResult.Retry;
                while (saveResult == DialogResult.Retry)
                {
                    bool saveOk = save();
                    if (!saveOk)
                    {
                        // This message box has no owner window because it is shown from the busy
                        // dialog's worker callback rather than the UI thread.
                        saveResult = MessageBox.Show("Failed to save system data.  Check alert viewer for more details.", "Failed to Save Data", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                    }
                    else
                    {
                        saveResult = DialogResult.OK;
                    }
                }
            }
        }

        /// <summary>
        /// The lock is static, so it is shared by every MainForm instance. Only one save can run at
        /// a time across all of them.
        /// </summary>
        private static object saveLock = new object();
        private bool save()
        {
            if (smc == null)
            {
                TraceQueue.Trace("Unable to save because SystemMgrClient instance is null.", Vista.Diagnostics.TracingLevel.Error, this);
                return false;
            }

            // TryEnter does not wait. A save that overlaps a running one returns true at once,
            // relying on the running save to include the newer data.
            if (System.Threading.Monitor.TryEnter(saveLock))
            {
                try
                {
                    setSaveIconVisible(true);
                    return smc.Save(smc.CurrentAccessType);
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception saving system: " + ex.Message, Vista.Diagnostics.TracingLevel.Warning, this);
                    return false;
                }
                finally
                {
                    // The lock is released before the icon is hidden. setSaveIconVisible may block
                    // on Invoke to the UI thread, and releasing first keeps that wait from holding
                    // the lock.
                    System.Threading.Monitor.Exit(saveLock);
                    setSaveIconVisible(false);
                }
            }
            else
            {
                //the lock was already locked, which means a save is still in progress.
                return true; //claim success, newer data will be saved during the initial save
            }
        }

        private void runGUIRestore(string restoreFileName)
        {
            var bkupResHelper = new Vista.Controls.Generic.BackupRestoreHelper(smc);
            bkupResHelper.PerformGUIRestore(this, restoreFileName);
        }

        private delegate void saveIconHandler(bool visible);
        private void setSaveIconVisible(bool visible)
        {
            // The saving icon can be toggled from the save worker thread. Calls from another
            // thread are marshalled synchronously to the UI thread.
            if (this.InvokeRequired)
            {
                Object[] args = new Object[1];
                args[0] = visible;
                this.Invoke(new saveIconHandler(setSaveIconVisible), args);
            }
            else
            {
                this.pictureSaving.Visible = visible;
            }
        }
        #endregion

        #region Menu Events
        private void commandMgr_CommandPopup(object sender, CommandEventArgs e)
        {
            Vista.Diagnostics.TraceQueue.Trace("Running popup: " + e.Command.Key, Vista.Diagnostics.TracingLevel.Debug, this);

            // This routes each submenu's popup to its own handler. Keys without a handler only
            // produce the debug trace above.
            switch (e.Command.Key)
            {
                case "server":
                    this.server_Popup(sender, e);
                    break;
                case "view":
                    this.view_Popup(sender, e);
                    break;
                case "customLayout":
                    this.customLayout_Popup(sender, e);
                    break;
                case "frameConfigs":
                    this.frameConfigMenuItem_Popup(sender, e);
                    break;
                case "routers":
                    this.routerMenuItem_Popup(sender, e);
                    break;
                case "autoMap":
                    this.autoMapMenuItem_Popup(sender, e);
                    break;
                case "tools":
                    this.toolsMenuItem_Popup(sender, e);
                    break;
            }

            return;
        }

        protected void toolsMenuItem_Popup(object sender, CommandEventArgs e)
        {
            var uiCommand = e.Command;

            // The mobile install entry is disabled every time the menu opens.
            if (uiCommand.Commands.Contains(toolsMobileInstall.Key))
            {
                uiCommand.Commands[toolsMobileInstall.Key].IsEnabled = false;
            }

            // Diagnostics and real-time protection stay disabled while the hardware type is
            // Unknown.
            HardwareType hType = smc.GetHardwareType(smc.CurrentAccessType);
            if(uiCommand.Commands.Contains(toolsUserDiagnostics.Key))
            {
                bool isEnabled = (hType == HardwareType.Unknown) ? false : true;
                uiCommand.Commands[toolsUserDiagnostics.Key].IsEnabled = isEnabled;
            }

            if(uiCommand.Commands.Contains(toolsRealTimeProtection.Key))
            {
                bool isEnabled = (hType == HardwareType.Unknown) ? false : true;
                uiCommand.Commands[toolsRealTimeProtection.Key].IsEnabled = isEnabled;
            }

            if (uiCommand.Commands.Contains(frameConfigs.Key))
            {
                var commandMenu = uiCommand.Commands[frameConfigs.Key];
                // An empty frame configuration submenu gets a placeholder. Without one, the menu
                // would have no item to show.
                if (commandMenu.Commands.Count == 0)
                {
                    // The placeholder is added to the frameConfigs field, while the count check
                    // reads the entry found in this menu.
                    frameConfigs.Commands.Add(new UICommand("toolsFrameConfigPlaceHolder", "PlaceHolder"));
                }
            }
        }

        /// <summary>
        /// The auto-map submenu is rebuilt on every popup. It starts with an "All Data Types"
        /// entry, then a separator, then one entry per RegTypes value.
        /// </summary>
        protected void autoMapMenuItem_Popup(object sender, CommandEventArgs e)
        {
            var uiCommand = e.Command;
            if (uiCommand != null)
            {
                // Old entries are unhooked before removal, so the handler is not left attached to
                // commands that are thrown away.
                while (uiCommand.Commands.Count > 0)
                {
                    var command = uiCommand.Commands[0];
                    command.Click -= new CommandEventHandler(autoMapMenuItem_Click);
                    uiCommand.Commands.Remove(command);
                }

                UICommand cmd = new UICommand("autoMapAll", "All Data Types");
                cmd.Click += new CommandEventHandler(autoMapMenuItem_Click);
                uiCommand.Commands.Add(cmd);

                uiCommand.Commands.Add(new UICommand("-", "-", CommandType.Separator));

                // Enum.GetValues returns a fresh array. Sorting orders the entries by the
                // underlying values of RegTypes.
                Array values = Enum.GetValues(typeof(RegTypes));
                Array.Sort(values);
                foreach (RegTypes rType in values)
                {
                    UICommand command = new UICommand("autoMap" + rType.ToString(), RegisterDataMap.GetRegTypeName(rType));
                    // The click handler reads the register type from Tag; the "All" entry has no
                    // Tag.
                    command.Tag = rType;
                    command.Click += new CommandEventHandler(autoMapMenuItem_Click);
                    uiCommand.Commands.Add(command);
                }

                allowDataAutoMap = true;
            }
        }
        #endregion	

        #region Removal of Unused Scripts/Input Configs
        /// <summary>
        /// Removes any scripts not recursively linked back to command keys.
        /// </summary>
        /// <returns></returns>
        protected int removeUnusedScriptFiles()
        {
            try
            {
                // Only scripts referenced directly by a command key count as in use. Scripts
                // reachable only through other scripts are removed, despite what the summary says.
                var commandKeys = this.smc.GetCommandKeys(this.smc.CurrentAccessType);
                var scriptFiles = this.smc.GetScripts(this.smc.CurrentAccessType);

                var inUseScripts = new List<int>();
                foreach (CommandKeyScript scr in commandKeys.Values)
                {
                    inUseScripts.Add(scr.ScriptID);
                }

                var removeScripts = new List<int>();
                foreach (ScriptFile scriptFile in scriptFiles.Values)
                {
                    if (!inUseScripts.Contains(scriptFile.ID))
                    {
                        removeScripts.Add(scriptFile.ID);
                    }
                }

                // The removal list is built completely before anything is removed, so the script
                // collection is not changed while it is being enumerated. If a removal throws, the
                // earlier removals stay, and -1 is returned.
                foreach (int scrToRemove in removeScripts)
                {
                    this.smc.RemoveScript(smc.CurrentAccessType, scrToRemove);
                }

                TraceQueue.Trace(string.Format("Removed {0} scripts", removeScripts.Count), 
                    Vista.Diagnostics.TracingLevel.Debug, this);
                    
                // Returns the number of scripts removed, 0 when nothing is unused, or -1 on any
                // exception.
                return removeScripts.Count;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception removing unused scripts: " + ex.Message, Vista.Diagnostics.TracingLevel.Error, this);
                return -1;
            }   
        }

        /// <summary>
        /// Removes any input configuration which is not assigned to a source.
        /// </summary>
        /// <returns></returns>
        protected int removeUnusedInputConfigs()
        {
            try
            {
                var sources = this.smc.GetSources(this.smc.CurrentAccessType);
                var inputConfigs = this.smc.GetInputConfigs(this.smc.CurrentAccessType);

                var inUseConfigs = new List<int>();
                // Several sources can share one input configuration; the Contains check keeps each
                // ID listed once.
                foreach (Source source in sources)
                {
                    if (!inUseConfigs.Contains(source.InputConfigID))
                    {
                        inUseConfigs.Add(source.InputConfigID);
                    }
                }

                var removeConfigs = new List<int>();
                foreach (InputConfig inputConfig in inputConfigs)
                {
                    if (!inUseConfigs.Contains(inputConfig.ID))
                    {
                        removeConfigs.Add(inputConfig.ID);
                    }
                }

                // As with scripts, if a removal fails partway, the earlier removals stay done and
                // -1 is returned.
                foreach (int inputConfigToRemove in removeConfigs)
                {
                    this.smc.RemoveInputConfig(smc.CurrentAccessType, inputConfigToRemove);
                }

                TraceQueue.Trace(string.Format("Removed {0} input configs", removeConfigs.Count), 
                    Vista.Diagnostics.TracingLevel.Debug, this);

                return removeConfigs.Count;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception removing unused input configs: " + ex.Message, 
                    Vista.Diagnostics.TracingLevel.Error, this);
                return -1;
            }
        }
        #endregion

    }
}
