using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.StatusBar;

using FenvoRix;
using Vista.Controls;
using Vista.Controls.Forms;
using Vista.Diagnostics;
using Vista.QFT;
using Vista.SystemManager;
using Vista.SystemManager.Net;

namespace Advanced
{
    public partial class MainForm : Form, IControlDrawingDataUpdateConsumer, IControlPropertyInfoProvider, IControlUserOptionsChangedConsumer, IControlFileChangedConsumer, IControl
    {
        /// <summary>
        /// Resets the selected data register list, or every list when the command carries no
        /// RegTypes tag, after asking the user to confirm. Each type is reset separately, so one
        /// failure does not stop the others. The per-type results are shown together in a single
        /// report.
        /// </summary>
        protected void autoMapMenuItem_Click(object sender, CommandEventArgs e)
        {
            UICommand cmd = e.Command;
            if (cmd == null || smc == null || !allowDataAutoMap) return;

            // Prevent this function from being called while its still in progress.
            allowDataAutoMap = false; 

            List<RegTypes> regTypes = new List<RegTypes>();
			string msg;
			if (cmd.Tag is RegTypes)
			{
				RegTypes r = (RegTypes)cmd.Tag;
				// A command tagged with a single RegTypes resets only that list. Any other tag,
				// including null, falls through to resetting every value of the enum.
				msg = string.Format("Are you sure you want to reset the list of {0}?", RegisterDataMap.GetRegTypeName(r));
				regTypes.Add(r);
			}
			else
			{
				msg = "Are you sure you want to reset all data register lists?";
				foreach (RegTypes r in Enum.GetValues(typeof(RegTypes)))
					regTypes.Add(r);
			}
			// The "autoMapRegisterType" key lets SmartMessageBox remember the user's answer. Any
			// result other than Yes, including a remembered No, ends the method without resetting
			// anything.
			DialogResult res = SmartMessageBox.Show(this, msg, "Confirmation", RememberQuestion.YesNo, MessageBoxIcon.Question, MessageBoxButtons.YesNo, "autoMapRegisterType"); 
	        if (res != DialogResult.Yes)
                return;

            bool anyErrors = false;
            StringBuilder sb = new StringBuilder();
            foreach (RegTypes r in regTypes)
            {
                // The type name is padded with dots to 30 characters so the status words line up
                // in a column. For example, a 12-character name gets 18 dots before " Success".
                sb.Append(RegisterDataMap.GetRegTypeName(r).PadRight(30, '.'));
                try
                {
                    smc.RegisterDataAutoMap(smc.CurrentAccessType, r);
                    sb.Append(" Success\r\n");
                }
                catch (Exception exc)
                {
                    anyErrors = true;
                    sb.Append(" Failed\r\n");
					// The exception is traced and not rethrown, so the remaining register types
					// are still reset and the summary lists each outcome.
					TraceQueue.Trace("Exception autoMapping register type: " + exc.Message, TracingLevel.HIGH, this);
                }
            }
			if (anyErrors)
			{
				// The heading is inserted after the loop because the overall result is only known
				// once every type has been tried.
				sb.Insert(0, "One or more errors occurred resetting the data register list(s)\r\n\r\n");
				MessageBox.Show(this, sb.ToString(), "Completed with Error(s)", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
                sb.Insert(0, "Successfully reset data register list(s)\r\n\r\n");
				MessageBox.Show(this, sb.ToString(), "Completed Successfully", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
        }

		/// <summary>
		/// Rebuilds the router submenu each time it opens, so it reflects the routers for the
		/// current access type. It is cleared first so that entries from an earlier popup are not
		/// duplicated. When GetRouters returns null, the menu is left empty, without even the "Add
		/// New Router" item.
		/// </summary>
		protected void routerMenuItem_Popup(object sender, CommandEventArgs e)
		{
			UICommand cmd = e.Command;
			if (cmd == null || smc == null)
				return;

			cmd.Commands.Clear();
			List<Vista.Peripherals.Routers.RouterData> rl = smc.GetRouters(smc.CurrentAccessType);
			if (rl == null)
				return;

			UICommand newButton = new UICommand("addNewRouter", "Add New Router");
			// The whole router list rides on the add command's Tag for whatever handles
			// "addNewRouter".
			newButton.Tag = rl;
			cmd.Commands.Add(newButton);
			cmd.Commands.Add(new UICommand("-", "-", CommandType.Separator));
			foreach (Vista.Peripherals.Routers.RouterData r in rl)
			{
				// Router IDs are used as command keys, so each router needs a distinct ID within
				// the submenu.
				UICommand rCmd = new UICommand(r.ID.ToString(), r.Name);
				rCmd.Tag = new RouterInfo(r);
				rCmd.Click += new CommandEventHandler(infoMenuItem_Click);
				cmd.Commands.Add(rCmd);
			}
		}

		/// <summary>
		/// Rebuilds the frame submenu from the sorted frame configs. Each item's index is its
		/// position in key order, which is separate from its FrameID.
		/// </summary>
		protected void frameConfigMenuItem_Popup(object sender, CommandEventArgs e)
		{
			UICommand cmd = e.Command;
			if (cmd == null || smc == null)
				return;

			cmd.Commands.Clear();
			SortedList<int, FrameConfig> list = smc.GetFrameConfigs(smc.CurrentAccessType);
			if (list == null)
				return;
			int index = 0;
			foreach (FrameConfig cfg in list.Values)
			{	
				// The frame name serves as both key and text, so two configs with the same FrameID
				// would produce duplicate keys.
				string name = "Frame " + cfg.FrameID;
				UICommand fCmd = new UICommand(name, name);
				fCmd.Tag = new FrameConfigInfo(index++, cfg.FrameID);
				fCmd.Click += new CommandEventHandler(infoMenuItem_Click);
				cmd.Commands.Add(fCmd);
			}
		}

        /// <summary>
        /// The shared click handler for router and frame items. A Tag that is not an InfoBase
        /// reaches the subscribers as null.
        /// </summary>
        private void infoMenuItem_Click(object sender, CommandEventArgs e)
        {
            OnPropertyInfoClicked(e.Command.Tag as InfoBase); 
        }
        
        private void viewPanel_Click(object sender, CommandEventArgs e)
        {
			// The latch is set when the View menu opens and cleared on the first click. Any
			// further click before the menu reopens is ignored, so one menu opening toggles at
			// most one panel.
			if (!viewPanelLatch)
				return;
			viewPanelLatch = false;

            UIPanelBase panel = panelMgr.FindPanel(e.Command.Key);
            if (panel != null)
            {
                if (panel.Closed)
                {
                    panel.Closed = false;
                    // Reopening a panel inside a closed group would leave it hidden, so the
                    // containing group is reopened too.
                    UIPanelBase grandParent = panel.Parent as UIPanelBase;
                    if (grandParent != null && grandParent.Closed)
                        grandParent.Closed = false;
                    panel.Activate();
                }
                else
                    panel.Closed = true;
            }
        }

		private void server_Popup(object sender, CommandEventArgs e)
		{
            // Most server commands need a live remote connection. Frame settings is the exception
            // and is always enabled.
            bool connected = (smc != null && smc.IsConnected && smc.CurrentAccessType != AccessType.Local);

            try
            {
                UICommand server = commandMgr.CommandBars["mainMenu"].Commands["server"];
                // The Contains checks allow for layouts whose server menu lacks some commands. Any
                // remaining exception is traced at LOW level and the menu still opens.
                if (server.Commands.Contains(serverRestart.Key))
                    server.Commands[serverRestart.Key].IsEnabled = connected;
                if (server.Commands.Contains(serverFrameSettings.Key))
                    server.Commands[serverFrameSettings.Key].IsEnabled = true;
                if (server.Commands.Contains(serverStillServerSettings.Key))
                    server.Commands[serverStillServerSettings.Key].IsEnabled = connected;
                if (server.Commands.Contains(serverSyncToLocal.Key))
                    server.Commands[serverSyncToLocal.Key].IsEnabled = connected;
                if (server.Commands.Contains(serverSyncToRemote.Key))
                    server.Commands[serverSyncToRemote.Key].IsEnabled = connected;
                if (server.Commands.Contains(toolsEdidManager.Key))
                    server.Commands[toolsEdidManager.Key].IsEnabled = connected;
                if (server.Commands.Contains(serverHotSync.Key))
                    server.Commands[serverHotSync.Key].IsEnabled = connected;
            }
            catch (Exception exc)
            {
                TraceQueue.Trace("Exception in server menu popup: " + exc.Message, TracingLevel.LOW);
            }
		}

        private void view_Popup(object sender, CommandEventArgs e)
        {
            try
			{
				// Re-arms the latch that viewPanel_Click consumes.
				viewPanelLatch = true;
                ArrayList panelList = new ArrayList();
                getPanels(panelMgr, ref panelList);

                foreach (UIPanelBase panel in panelList)
                {
                    try
                    {
                        // Panels whose close button is hidden get no menu item, matching
                        // generateViewMenu.
                        if (panel.CloseButtonVisible != Janus.Windows.UI.InheritableBoolean.False &&
                            e.Command.Commands.Contains(panel.Name))
                        {
                            UICommand cmd = e.Command.Commands[panel.Name];
                            if (cmd != null)
                                cmd.IsChecked = panel.Visible;
                        }
                    }
                    catch (Exception exc)
                    {
                        string name = (panel == null) ? "Unknown" : panel.Name;
						TraceQueue.Trace(string.Format("Exception populating view menu item {0}: {1}", name, exc.Message), TracingLevel.HIGH, this);
                    }
                }
            }
            catch (Exception exc)
            {
				TraceQueue.Trace("Exception populating view menu: " + exc.Message, TracingLevel.HIGH, this);
            }
        }

        /// <summary>
        /// Returns null when the loaded layout has no main menu or no "view" command. Callers have
        /// to handle that.
        /// </summary>
        private UICommand  getViewMenu()
        {
            if (commandMgr.CommandBars.Contains("mainMenu") && commandMgr.CommandBars["mainMenu"].Commands.Contains("view"))
                return commandMgr.CommandBars["mainMenu"].Commands["view"];
            else
                return null;
        }

        /// <summary>
        /// Replaces the View menu with one item per closable panel, kept in text order. The old
        /// handlers are unhooked before each item is removed.
        /// </summary>
        private void generateViewMenu()
        {
            UICommand viewMenu = getViewMenu();
            if (viewMenu == null)
            {
				TraceQueue.Trace("Failed to generate ViewMenu.", TracingLevel.HIGH, this);
                return;
            }

			TraceQueue.Trace("Generating view menu", TracingLevel.DEBUG, this);

            //remove existing view menu items
            UICommand cmd;
            while (viewMenu.Commands.Count > 0)
            {
                cmd = viewMenu.Commands[0];
                cmd.Click -= new CommandEventHandler(viewPanel_Click);
                viewMenu.Commands.Remove(cmd);
            }

            //generate new view menu items
            ArrayList panelList = new ArrayList();
            getPanels(panelMgr, ref panelList);

            foreach (UIPanelBase panel in panelList)
            {
                try
                {
                    if (panel.IsDisposed)
                        continue;

                    if (panel.CloseButtonVisible != Janus.Windows.UI.InheritableBoolean.False)
                    {
                        UICommand viewMenuItem = new UICommand(panel.Name, panel.Text, CommandType.Command);
                        viewMenuItem.Checked = (panel.Closed == true) ? Janus.Windows.UI.InheritableBoolean.False : Janus.Windows.UI.InheritableBoolean.True;
                        viewMenuItem.ImageIndex = panel.ImageIndex;
                        viewMenuItem.LargeImageIndex = panel.LargeImageIndex;
                        viewMenuItem.Click += new CommandEventHandler(viewPanel_Click);

                        //sort order (range operation)
                        bool added = false;
                        // Insertion sort by ordinal character comparison. The new item goes before
                        // the first existing item that it is a prefix of, or that it sorts below
                        // at the first differing character. For example, "Log" goes before "Logs",
                        // and "Alerts" goes before "Blocks".
                        for (int i = 0; i < viewMenu.Commands.Count; i++)
                        {
                            int stringIndex = 0;
                            UICommand compCmd = viewMenu.Commands[i];
                            while (stringIndex < viewMenuItem.Text.Length &&
                                stringIndex < compCmd.Text.Length &&
                                viewMenuItem.Text[stringIndex] == compCmd.Text[stringIndex])
                            {
                                stringIndex++;
                            }

                            // An item with empty text never matches here, so it is appended at the
                            // end.
                            if (viewMenuItem.Text != string.Empty &&
                                (stringIndex == viewMenuItem.Text.Length ||
                                 (stringIndex < compCmd.Text.Length && viewMenuItem.Text[stringIndex] < compCmd.Text[stringIndex])))
                            {
                                viewMenu.Commands.Insert(i, viewMenuItem);
                                added = true;
                                break;
                            }
                        }
                        if (!added)
                            viewMenu.Commands.Insert(viewMenu.Commands.Count, viewMenuItem);                                            
                    }
                }
                catch (Exception exc)
                {
					TraceQueue.Trace("Exception generating view menu: " + exc.Message, TracingLevel.HIGH, this);
                }
            }
        }

        //This function adds any objects of type UIPanel to panelList, including panels
        //within a UIPanelGroup, within a UIPanelGroup.  So, given a panel manager, this function
        //will return all UIPanels simply by specifying the panel list and the panel manager 
        //as the first 2 arguments
        private void getPanels(object root, ref ArrayList panelList)
        {
            if (root is UIPanelManager)
            {
                foreach (UIPanelBase panel in ((UIPanelManager)root).Panels)
                {
                    getPanels(panel, ref panelList);
                }
            }
            else if (root is UIPanelGroup)
            {
                foreach (UIPanelBase panel in ((UIPanelGroup)root).Panels)
                {
                    getPanels(panel, ref panelList);
                }
            }
            else if (root is UIPanel)
            {
                if (!panelList.Contains(root))
                panelList.Add(root);
            }
        }

        private Component[] getJanusManagerControls()
        {
            Component[] components = new Component[2];
            components[0] = commandMgr;
            components[1] = panelMgr;
            return components;
        }

        /// <summary>
        /// On close, a remote session first shows CloseDialog, and Cancel there keeps the form
        /// open. The default layout is saved while the Janus managers still exist. The shutdown
        /// work then runs under a busy dialog, and the form is hidden. When smc is null, none of
        /// this runs and the form closes normally.
        /// </summary>
        private void onClose(object sender, CancelEventArgs e)
        {
            if (smc != null)
            {
                if (smc.IsConnected && smc.CurrentAccessType != AccessType.Local)
                {
                    CloseDialog dlg = new CloseDialog();
                    dlg.SystemMgrClient = smc;
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    if (dlg.ShowDialog(this) == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                Layouts.LayoutManager.SaveLayout(string.Empty, Layouts.LayoutType.Default, getJanusManagerControls());

                BusyDialog.Show(this, new WaitCallback(shutdown), "Saving and Shutting Down", 5, null);
                this.Hide();
            }
        }

        /// <summary>
        /// Removes and disposes all child commands depth-first. Children are cleared before their
        /// parent is removed, so no nested command is left undisposed.
        /// </summary>
        private void clearSubCommands(UICommand rootObject)
        {
            if (rootObject == null)
                return;

            while (rootObject.Commands.Count > 0)
            {
                UICommand cmd = rootObject.Commands[0];
                if (cmd.Commands != null && cmd.Commands.Count > 0)
                    clearSubCommands(cmd);
                rootObject.Commands.Remove(cmd);
                cmd.Dispose();
            }
        }

        /*Dynically find and create custom layout menu items*/
        private void customLayout_Popup(object sender, CommandEventArgs e)
        {
            UICommand cmd = e.Command;

            //remove any existing custom menu items
            int index = 0;
            // Keeps separators and the "new custom layout" command and rebuilds everything else.
            // The index only advances past kept items, because removing an item shifts the next
            // one into the same slot.
            while (index < cmd.Commands.Count)
            {
                UICommand subCmd = cmd.Commands[index];
                if (subCmd.CommandType == CommandType.Separator ||
                     string.Compare(subCmd.Key, newCustomLayout.Key, false) == 0)
                {
                    index++;
                    continue;
                }
                clearSubCommands(subCmd);
                cmd.Commands.Remove(subCmd);
            }

            foreach (string name in Layouts.LayoutManager.GetCustomLayouts())
            {
                UICommand subcmd = new UICommand(name, name);
                subcmd.Popup += new CommandEventHandler(customFile_PopupEvent);
                cmd.Commands.Add(subcmd);

                clearSubCommands(subcmd);
                // The same rename, delete and load commands are attached under every layout entry.
                // customFile_PopupEvent records which layout the user opened, and that name is
                // what they act on.
                subcmd.Commands.Add(this.customLayoutRename);
                subcmd.Commands.Add(this.customLayoutDelete);
                subcmd.Commands.Add(this.customLayoutLoad);
            }
        }

        private void customFile_PopupEvent(object sender, CommandEventArgs e)
        {
            currentCustomLayoutName = e.Command.Text;
        }

        private delegate void saveIconHandler(bool visible);
        /// <summary>
        /// Marshals to the UI thread before touching the status bar. It reads smc without a null
        /// check, so smc has to be set before this is called.
        /// </summary>
        private void updateServerConnectionStatus()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(updateServerConnectionStatus));
                return;
            }

            statusBar.Panels["currentServer"].Text = 
                (smc.CurrentAccessType == AccessType.Local) ?
                 "Not Connected" : "Connected: " + smc.RemotingClient.CurrentServerIP;
            statusBar.Panels["currentServer"].FormatStyle.ForeColor = 
                (smc.CurrentAccessType == AccessType.Local) ?
                 Color.Red : Color.Green;
            statusBar.Panels["currentServer"].ImageIndex =
                (smc.CurrentAccessType == AccessType.Local) ?
                 12 : 11;
        }

        #region AdvancedWeek1 event handlers

        private void MainFormWeek1_KeyDown(object sender, KeyEventArgs e)
        {
            // Offers the key to each global key consumer in router order. The first one that
            // handles it stops the search.
            foreach (IControl control in messageRouter.Controls)
            {
                if (control is IControlGlobalKeyConsumer)
                {
                    if (((IControlGlobalKeyConsumer)control).GlobalKeyHandler(e))
                    {
                        e.Handled = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only a drop from Remote or Still mode is reported. A connection lost while Local shows
        /// nothing.
        /// </summary>
        private void smc_ConnectionLost(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                object[] args = { sender, e };
                Invoke(new EventHandler(smc_ConnectionLost), args);
            }
            else if (smc != null &&
                    (smc.CurrentAccessType == AccessType.Remote || smc.CurrentAccessType == AccessType.Still))
            {
                SmartMessageBox.Show(this, "Connection to remote system has been unexpectedly disconnected.\n" +
                    "\r\n\rAdvanced has automatically switched to local mode.",
                    "Remote Frame List",
                    RememberQuestion.OneTime,
                    MessageBoxIcon.Warning,
                    MessageBoxButtons.OK, "ServerConnectionLost");
            }
        }

        private string getComponentName(IControl component)
        {
            Control control = component as Control;
            if (control != null)
                return control.Name;
            else
                return component.GetType().Name;
        }

        private void commandMgr_LayoutLoad(object sender, EventArgs e)
        {
            generateViewMenu();
        }

        private void MainForm_ScriptEdited(object sender, ScriptFile scriptFile)
        {
            // The revision returned by SetScript is written back before controls are notified, so
            // they see the stored revision.
            scriptFile.Revision = smc.SetScript(smc.CurrentAccessType, scriptFile);

            // notify controls of script file change
            foreach (IControl control in messageRouter.Controls)
            {
                if (control is IControlScriptConsumer)
                {
                    try
                    {
                        ((IControlScriptConsumer)control).ScriptFileChangedHandler(scriptFile);
                    }
                    catch
                    {
                        TraceQueue.Trace("Exception in RemoteExecuteCompleteHandler for control: " + getComponentName(control), TracingLevel.LOW);
                    }
                }
            }
        }

        private void MainFormWeek1_Load(object sender, EventArgs e)
        {
            this.BringToFront();
        }

        /// <summary>
        /// Runs under the busy dialog. Save comes first, then the message router, then the system
        /// manager client. smc is nulled, so a second shutdown skips it.
        /// </summary>
        private void shutdown(object state)
        {
            save();

            if (messageRouter != null)
                messageRouter.Shutdown();

            //shutdown systemmanager
            try
            {
                if (smc != null)
                {
                    smc.Shutdown();
                    smc = null;
                }
            }
            catch (Exception e)
            {
				TraceQueue.Trace("Exception shutting down SystemMgrClient: " + e.Message, TracingLevel.HIGH, this);
            }

        }

        /// <summary>
        /// Add generic code as needed for testing
        /// </summary>
        private void debugGeneric()
        {
            ScriptFile script = smc.GetScript(smc.CurrentAccessType, 0);
            if (script == null)
            {
                script = new ScriptFile();
                for (int i = 0; i < 5; i++)
                    script.AddCueData(0);
            }

            smc.ViewScriptID = 0;

            ElementSource elSource = script.GetElement(1, 2) as ElementSource;
            if (elSource == null)
            {
                elSource = new ElementSource();
                elSource.StartCue = 1;
                elSource.StartLayer = 2;
                script.AddElement(elSource);
            }

            if (elSource.Slaves.Count == 0)
                elSource.Slaves.Add(3, new SlaveLayerConfig(3));

            smc.SetScript(smc.CurrentAccessType, script);
        }

        private void realTimeMonitor_RealTimeConfigurationRequested(object sender, EventArgs e)
        {
            commandMgr_CommandClick(this, new CommandEventArgs(toolsRealTimeProtection1));
        }

        private void realTimeMonitor_UserDiagnosticsRequested(object sender, EventArgs e)
        {
            commandMgr_CommandClick(this, new CommandEventArgs(toolsUserDiagnostics1));
        }

        /// <summary>
        /// Each tick toggles the flash phase. Flashing stops once the alerts tab is docked and
        /// selected, and the off phase restores the theme's default tab color.
        /// </summary>
        private void timerUIFlash_Tick(object sender, EventArgs e)
        {
            uiFlashOn = !uiFlashOn;
            if (uipAlerts.DockState == PanelDockState.Docked &&
                uipAlerts.ParentGroup != null &&
                uipAlerts.ParentGroup.SelectedPanel == uipAlerts)
            {
                flashingAlertViewerTab = false;
            }

            if (uiFlashOn && flashingAlertViewerTab)
            {
                uipAlerts.TabStateStyles.FormatStyle.ForeColor = Color.DarkRed;
                uipAlerts.TabStateStyles.FormatStyle.FontBold = Janus.Windows.UI.TriState.True;
            }
            else
            {
                uipAlerts.TabStateStyles.FormatStyle.ForeColor = UIPanelManager.GetDefaultColor(Janus.Windows.UI.Dock.PanelColors.TabText, panelMgr.VisualStyle, panelMgr.UseThemes);
                uipAlerts.TabStateStyles.FormatStyle.FontBold = Janus.Windows.UI.TriState.False;
            }
        }

        private void panelMgr_PanelActivated(object sender, PanelActionEventArgs e)
        {
            if (e.Panel == uipAlerts)
            {
                flashingAlertViewerTab = false;
            }
        }

        private void TraceQueue_TracePosted(object sender, TracingEvent e)
        {
            serverOrLocalTracePosted(e);
        }

        private void smc_RemoteTracePosted(object sender, TracingEvent e)
        {
            serverOrLocalTracePosted(e);
        }

        private void serverOrLocalTracePosted(TracingEvent e)
        {
            // Lower levels count as more severe here, so only events at or below the user's
            // threshold start flashing. A tab that is already selected, or that is not docked, is
            // never flashed.
            if (e != null &&
                e.Level <= GlobalSettings.User.FlashAlertsTabOnEventLevel &&
                uipAlerts.DockState == PanelDockState.Docked &&
                uipAlerts.ParentGroup != null && uipAlerts.ParentGroup.SelectedPanel != uipAlerts)
            {
                flashingAlertViewerTab = true;
            }
        }

        #endregion

        #region IControlDrawingDataUpdateConsumer Members
        public void OnDrawingDataUpdate(DrawingData data)
        {
            UIStatusBarPanel timePanel = statusBar.Panels["time"];
            if (timePanel != null)
            {
                DateTime nowLocal = DateTime.Now;
                TimeSpan updatedTimeOfDay = data.TimeOfDay;
                // Builds today's local date with the time of day from the drawing data, just to
                // format it as a short time. Seconds beyond 59 or hours beyond 23 would throw
                // here.
                DateTime updatedDateTime = new DateTime(nowLocal.Year, nowLocal.Month, nowLocal.Day,
                                    updatedTimeOfDay.Hours, updatedTimeOfDay.Minutes, updatedTimeOfDay.Seconds, DateTimeKind.Local);
                timePanel.Text = updatedDateTime.ToShortTimeString();
            }

            //now read the DataIOStillServerConnected set by the systemmanager
            if (!lastStillServerConnected.HasValue || ((bool)lastStillServerConnected) != data.DataIOStillServerConnected )
            {
                lastStillServerConnected = data.DataIOStillServerConnected;

                UIStatusBarPanel panel = this.statusBar.Panels["stillServerConnection"];
                if (panel != null)
                {
                    if (data.DataIOStillServerConnected)
                    {
                        panel.Text = "Still Server: Connected";
                        panel.FormatStyle.ForeColor = Color.FromArgb(19, 146, 13);
                    }
                    else
                    {
                        panel.Text = "Still Server: Not Connected";
                        panel.FormatStyle.ForeColor = Color.FromArgb(227, 92, 47);
                    }
                }
            }

        }
        #endregion

        #region IControl Members

        public void Startup(SystemMgrClient smc)
        {
            updateServerConnectionStatus();
        }

        public void Shutdown()
        {
            return;
        }

        #endregion

        #region IControlPropertyInfoProvider Members

        public event PropertyInfoHandler PropertyInfoClicked
        {
            add { b += value; }
            remove { b -= value; }
        }

        protected void OnPropertyInfoClicked(InfoBase info)
        {
            if (b != null)
                b(this, info);
        }

        #endregion

        #region IControlUserOptionsChangedConsumer Members

        public void OnUserOptionsChanged()
        {
            if (statusBar.Panels.Contains("realTimeProtection"))
            {
                UIStatusBarPanel panel = statusBar.Panels["realTimeProtection"];
                if (panel != null)
                {
                    RealTimeProtectionStatus status = GlobalSettings.User.GetRealTimeProtectionStatus(this.smc);
                    panel.Text = "RealTime Protection: " + status;
                    if (status == RealTimeProtectionStatus.Active)
                        panel.FormatStyle.ForeColor = Color.FromArgb(19, 146, 13);  //dark green
                    else
                        panel.FormatStyle.ForeColor = Color.FromArgb(227, 92, 47);  //orange
                }
            }
        }

        #endregion

        #region IControlFileChangedConsumer Members

        public void OnFileChanged(FileChangedArgs e)
        {
            try
            {
                ThumbnailManager.OnFileChanged(e);
            }
            catch
            {
                TraceQueue.Trace("Exception updating thumbnail manager", TracingLevel.HIGH, this);
            }
        }

        #endregion
    }
}
