/*
 * Applies the built configuration either to networked hardware frames or locally, depending on
 * which link the user clicks. Both links call runConfiguration, which switches to the progress tab
 * and starts the background worker with a bool. DoWork runs up to four steps in a fixed order
 * (firmware, expansion link, apply, reconnect) and stops at the first failure. Its finally block
 * sets the header status, labels rows that never ran, saves the default configuration on success
 * and shows the closing prompt. The smc and serverList fields decide which
 * FrameConfigurationUtility is built and which route applyConfiguration takes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Net;

using Vista.SystemManager;
using Vista.SystemManager.Net;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Controls.Generic;

namespace Vista.Controls.ParallelConfiguration.MainPanels
{
    public partial class ApplyConfigurationPage : PageBase, IServerListSubscriber, IControlUserOptionsChangedProvider
    {
        /// <summary>
        /// Only builds the designer controls; serverList stays null until the ServerList setter is
        /// called, and the hardware path needs it or smc.
        /// </summary>
        public ApplyConfigurationPage()
            : base()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Fixed title returned through the PageBase override.
        /// </summary>
        public override string PanelName
        {
            get
            {
                return "Apply Configuration";
            }
        }

        /// <summary>
        /// The display mode is stored on the static Configuration, so the setting outlasts this
        /// page.
        /// </summary>
        public override void PanelLoad()
        {
            //force GUI to parition display mode
            Configuration.GUIDisplayMode = DisplayMode.Partitions;
        }

        /// <summary>
        /// Signature matches callClose so Invoke can re-enter it on the UI thread.
        /// </summary>
        private delegate void CloseHandler(bool success);
        /// <summary>
        /// Called from DoWork's finally on the worker thread. On success, OK closes the parent form
        /// and Cancel leaves the page open; on failure only an error box is shown.
        /// </summary>
        private void callClose(bool success)
        {
            // Created is checked so Invoke is tried only once the window handle exists; otherwise
            // the prompt runs on the calling thread.
            if (this.InvokeRequired && this.Created)
            {
                this.Invoke(new CloseHandler(callClose), new object[] { success });
                return;
            }

            if (success)
            {
                string promptText = "Successfully completed setting configuration.  Click OK to exit the configuration GUI";
                DialogResult res = MessageBox.Show(promptText, "Success", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

                // When the page is not hosted in a form, OK only dismisses the box.
                if (res == DialogResult.OK && this.ParentForm != null)
                {
                    this.ParentForm.Close();
                }
            }
            else
            {
                string promptText = "Failed to complete applying configuration.";
                MessageBox.Show(this.ParentForm, promptText, "Error(s) occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// These returns come before the try, so a non-bool argument ends the run with no header
        /// update, no row labels and no close prompt.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            //parameter must be a bool representing if configuration should be applied to hardware
            //(otherwise, it will be applied locally).
            if(!(e.Argument is bool))
            {
                return;
            }

            bool applyToHardware = (bool)e.Argument;
            // Stays false unless the final assignment inside the inner try runs; the finally block
            // reads it to pick the outcome.
            bool bResult = false;

            // Array order matches the display order, and the finally block walks it to label rows
            // that never started.
            ApplyConfigurationTask[] Tasks = new ApplyConfigurationTask[]{this.taskFirmware,
                                                                          this.taskExpansion,
                                                                          this.taskApply,
                                                                          this.taskRestart};

            try
            {
                //update status message on each tab
                this.setConfigMessage(StatusImage.Working);
                
                //reset task status of each panel
                foreach (ApplyConfigurationTask t in Tasks)
                {
                    // Clears the previous run's row state before any step runs.
                    t.ResetState();
                }

                //gather information necessary to determine where configuration should be applied.
                IPAddress[] serverIPs = new IPAddress[0];
                // On the local path util stays null and serverIPs stays empty;
                // applyConfiguration's local branch uses neither.
                bool containsVirtualFrames = false;
                FrameConfigurationUtility util = null;
                if (applyToHardware) 
                {
                    // Every return from here on is inside the outer try, so it still ends with the
                    // error header, Not Run labels and callClose(false).
                    if (this.serverList == null && this.smc == null)
                    {
                        MessageBox.Show("Unable to perform configuration because server list object is null.", "Unable to configure", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    //frame configuration utility is used to perform several frame-level configuration items.
                    if (this.smc != null) //prefer smc if both are defined (framesetup util)
                    {
                        // When both sources exist, smc wins and serverList is ignored.
                        util = new FrameConfigurationUtility(this.smc);
                    }
                    else if (this.serverList != null)
                    {
                        util = new FrameConfigurationUtility(this.serverList);
                    }
                    else
                    {
                        MessageBox.Show("SystemMgrClient and ServerListManager instances are both null.  Cannot proceed.", "Unable to configure", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // A single virtual frame blocks the whole run, even when other frames have
                    // usable addresses.
                    serverIPs = getServerIPList(out containsVirtualFrames);
                    if (containsVirtualFrames)
                    {
                        MessageBox.Show("One or more hardware frames defined are 'virtual'.  These must be replaced with real hardware frames before configuration can proceed.",
                                        "Unable to Configure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // Empty when no real frame had a parsable address.
                    if (serverIPs.Length == 0)
                    {
                        MessageBox.Show("Failed to populate a list of servers from server list manager.", "Unable to process", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                                
                // Exceptions from the steps are reported here; bResult stays false, so the finally
                // block shows the error state.
                try
                {
                    //disconnect local client from remoting interface.
                    if (this.smc != null && this.smc.CurrentAccessType != AccessType.None)
                    {
                        // Drops any current connection before frames are changed; on the hardware
                        // path connectToMasterFrame reconnects at the end, while the local path
                        // does not reconnect here.
                        this.smc.DisconnectFromServer();
                    }

                    string message;

                    //update firmware (applyToHardware only)
                    if (applyToHardware)
                    {
                        // Each step follows the same pattern: mark the row Working, run it, write
                        // its result and message, and return on failure so later rows end up as
                        // Not Run.
                        this.taskFirmware.SetState(StatusImage.Working);
                        bResult = this.updateFirmware(util, serverIPs, out message);
                        this.taskFirmware.SetState(bResult, message);
                        if (!bResult)
                        {
                            return;
                        }
                    }

                    //expansion link (applyToHardware only)
                    if (applyToHardware)
                    {
                        this.taskExpansion.SetState(StatusImage.Working);
                        bResult = this.setupExpansionLink(util, serverIPs, out message);
                        this.taskExpansion.SetState(bResult, message);
                        if (!bResult)
                        {
                            return;
                        }
                    }



                    //apply config.
                    this.taskApply.SetState(StatusImage.Working);
                    // Runs in both modes; only this step and the defaults below apply to a local
                    // run.
                    bResult = this.applyConfiguration(util, serverIPs, applyToHardware, out message);
                    this.taskApply.SetState(bResult, message);
                    if (!bResult)
                    {
                        return;
                    }

                    //connect to master frame (applyToHardware only)
                    if (applyToHardware)
                    {
                        this.taskRestart.SetState(StatusImage.Working);
                        // serverIPs is non-empty here, because the hardware path returned earlier
                        // when no address was found.
                        bResult = this.connectToMasterFrame(util, serverIPs, out message);
                        this.taskRestart.SetState(bResult, message);
                        if (!bResult)
                        {
                            return;
                        }
                    }


                    // Defaults are applied only after every step has succeeded.
                    SpyderConfiguration spCfg = Vista.Controls.ParallelConfiguration.Configuration.GetSpyderConfig();

                    //apply defaults           
                    if (spCfg != null && spCfg.SetDefaultUserOptions)
                    {
                        try
                        {
                            // Example: preview enabled with three renewal points gives WithPreview
                            // | ParallelDiscreet; with one point only WithPreview is set.
                            UserOptionDefault def = UserOptionDefault.None;
                            if (spCfg.PreviewEnabled)
                            {
                                def |= UserOptionDefault.WithPreview;
                            }

                            if (spCfg.VIRenewalPoints.Count > 1)
                            {
                                def |= UserOptionDefault.ParallelDiscreet;
                            }

                            // A failure here is only traced; bResult still becomes true, so the
                            // run counts as a success.
                            GlobalSettings.User.ApplyDefaults(def, true);

                            //fire user options changed event
                            this.OnUserOptionsChanged(EventArgs.Empty);                            
                        }
                        catch (Exception initDefE)
                        {
                            TraceQueue.Trace("Exception setting user options: " + initDefE.Message, TracingLevel.Error, this);
                        }
                    }

                    // Reached only when no step returned early and nothing threw.
                    bResult = true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this.ParentForm, "Exception processing: " + ex.Message, "Error Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }


            }
            finally
            {
                // Maps the outcome to the Success or Error header.
                StatusImage image = (bResult) ? StatusImage.Success : StatusImage.Error;
                this.setConfigMessage(image);                
                
                //label any unrun tasks
                foreach (ApplyConfigurationTask t in Tasks)
                {
                    // Rows still at None never started; a row left at Working by an exception
                    // keeps that state.
                    if (t.TaskImage == StatusImage.None)
                    {
                        t.SetState(StatusImage.Warning, "Not Run");
                    }
                }

                //save current configuration as default
                if (bResult) Configuration.SaveSpyderConfigDefault();

                // Runs for every ending past the argument check, including the validation returns
                // above.
                this.callClose(bResult);
            }

        }

        /// <summary>
        /// Counts frames needing an update first. Example: three frames with one outdated shows "1
        /// frames being updated" and then calls UpdateFrameVersion with all three addresses. With
        /// zero outdated frames it returns N/A as success without calling the update.
        /// </summary>
        private bool updateFirmware(FrameConfigurationUtility util, IPAddress[] serverIPs, out string result)
        {
          
            //check whether any frames require updating
            int updatesRequired = 0;
            foreach (IPAddress ip in serverIPs)
            {
                if (util.FrameRequiresUpdate(ip))
                {
                    updatesRequired++;
                }
            }

            if (updatesRequired == 0) //all frames are up to date
            {
                result = "N/A";
                return true;
            }

            // Interim row text; DoWork overwrites it with the returned message.
            this.taskFirmware.SetState(StatusImage.Working, string.Format("{0} frames being updated", updatesRequired));

            //update
            if (!util.UpdateFrameVersion(true, serverIPs))
            {
                result = "Failed to update firmware";
                return false;
            }

            result = string.Format("{0} Frames Updated Successfully", updatesRequired);
            return true;
        }

        /// <summary>
        /// Creates the expansion chain at the configured field rate. When CreateExpansionChain
        /// reports linkCreated as false, it restarts the first frame, waits a fixed minute, then
        /// polls every five seconds for up to two more minutes before failing.
        /// </summary>
        private bool setupExpansionLink(FrameConfigurationUtility util, IPAddress[] serverIPs, out string result)
        {
            if (serverIPs == null || serverIPs.Length == 0)
            {
                result = "No server IP Address(es) specified.";
                return false;
            }

            
            bool linkCreated = false;

            this.taskExpansion.SetState(StatusImage.Working, "Applying Expansion");

            //configure expansion
            SpyderConfiguration spyderConfig = Vista.Controls.ParallelConfiguration.Configuration.GetSpyderConfig();
            // spyderConfig is read from the shared Configuration, the same source getServerIPList
            // used to build serverIPs.
            if (!util.CreateExpansionChain(out linkCreated, spyderConfig.VIFieldRate, serverIPs))
            {
                result = "Failed to create expansion chain";
                return false;
            }

            //restart frames if necessary
            if (!linkCreated)
            {
                this.taskExpansion.SetState(StatusImage.Working, "Restarting Frames");
                // serverIPs[0] is treated as the master; its position comes from the enumeration
                // order of SpyderFrames in getServerIPList.
                if (!util.RestartFrame(serverIPs[0])) //restart master frame only (restarts rest of chain).
                {
                    result = "Failed to restart master";
                    return false;
                }

                //pause for 60 seconds to allow frames to restart
                Thread.Sleep(new TimeSpan(0, 1, 0));

                // The two-minute window starts after the fixed one-minute sleep, so the worst case
                // is about three minutes plus the call times.
                DateTime start = DateTime.Now;
                while (true)
                {
                    // A successful Save on the master is taken as the sign that it is back; with
                    // no smc the loop exits at once after the fixed sleep.
                    if(smc == null || smc.Save(serverIPs[0]))
                    {
                        break;
                    }

                    //if timeout has elapsed since restart, we're finished
                    if (DateTime.Now.Subtract(start).TotalMinutes >= 2)
                    {
                        result = "Restart Failed";
                        return false;
                    }

                    //check every 5 seconds
                    Thread.Sleep(5000);
                }
            }

            result = "Success";
            return true;
        }

        /// <summary>
        /// Picks one of three routes: smc to the master frame after waiting for remoting, smc
        /// locally with AccessType.None, or a new UDP interface to the master when smc is absent. A
        /// local run without smc is rejected.
        /// </summary>
        private bool applyConfiguration(FrameConfigurationUtility util, IPAddress[] serverIPs, bool applyToHardware, out string result)
        {
            FenvoRix.ParallelConfiguration pCfg = Vista.Controls.ParallelConfiguration.Configuration.GetParallelConfig();
            if (pCfg == null)
            {
                result = "Failed to create config";
                return false;
            }

            if (!applyToHardware && this.smc == null)
            {
                result = "Applying configuration locally is invalid for this application.";
                return false;
            }

            if (this.smc != null)
            {
                if (applyToHardware)
                {
                    //must ensure that remoting connection with server is established first
                    //(otherwise SendRemoteItems will fail)
                    if (serverIPs.Length == 0 || !this.ensureRemotingConnection(this.smc, serverIPs[0]))
                    {
                        result = "Remoting connection failed";
                        return false;
                    }

                    // The helper's own result and message become the row's result.
                    return this.smc.ConfigHelperParallelConfiguration(serverIPs[0], pCfg, out result);
                }
                else
                {
                    // Local apply uses AccessType.None rather than a frame address.
                    return this.smc.ConfigHelperParallelConfiguration(AccessType.None, pCfg, out result);
                }
            }
            else
            {
                if (applyToHardware)
                {
                    //although there should just be one server, there will be one system manager per card, so
                    //instantiate udp interface for each server.
                    ClientUdpInterface selectedUdp = new ClientUdpInterface();
                    // Only the first address is used, so other frames get the configuration only
                    // through whatever the master does with it.
                    if (!selectedUdp.Startup(serverIPs[0]))
                    {
                        result = "Connect failed";
                        return false;
                    }

                    return selectedUdp.SetParallelConfiguration(pCfg, out result);                    
                }
                else
                {
                    result = "Unexpected logic error";
                    return false;
                }
            }
           
        }

        /// <summary>
        /// Polls ConnectToServer on the first address every five seconds. After each two-minute
        /// window the user is asked whether to keep waiting; Yes restarts the window, so the wait
        /// can go on for as long as the user keeps choosing Yes. With no smc it succeeds at once.
        /// </summary>
        private bool connectToMasterFrame(FrameConfigurationUtility util, IPAddress[] serverIPs, out string result)
        {
            DateTime start = DateTime.Now;
            // Indexing is safe from DoWork because the hardware path already rejected an empty
            // list.
            string firstIP = serverIPs[0].ToString();

            while (true)
            {
                if(smc == null || smc.ConnectToServer(firstIP))
                {
                    break;
                }

                //if timeout has elapsed since restart, we're finished
                if (DateTime.Now.Subtract(start).TotalMinutes >= 2)
                {
                    string msg = string.Format("Timed out waiting to connect to master frame ({0}).\r\n\r\nContinue waiting?", firstIP);
                    DialogResult res = MessageBox.Show(msg, "Unable to Connect", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (res == DialogResult.Yes)
                    {
                        start = DateTime.Now;
                    }
                    else
                    {
                        result = "Restart Failed";
                        return false;
                    }
                }

                //check every 5 seconds
                Thread.Sleep(5000);
            }

            result = "Success";
            return true;
        }

        /// <summary>
        /// Waits up to 30 seconds, checking every 500 ms (about 60 checks), for a remoted system
        /// manager for the frame that reports Active.
        /// </summary>
        private bool ensureRemotingConnection(SystemMgrClient smc, IPAddress frameIP)
        {
            if (smc == null || smc.RemotingClient == null)
            {
                return false;
            }

            DateTime endTime = DateTime.Now.AddSeconds(30);

            ClientRemotingInterface cri = smc.RemotingClient;
            RemotedSystemManager rsm;
            
            while (DateTime.Now < endTime)
            {
                // The assignment and null test come before Active so a missing manager is never
                // dereferenced.
                if( (rsm = cri.GetRemotedSystemManager(frameIP)) != null && rsm.Active)
                {
                    return true;
                }
                Thread.Sleep(500);
            }

            TraceQueue.Trace("Failed to establish remoting connection with server: " + frameIP, TracingLevel.Information, this);
            return false;
        }

        #region IServerListSubscriber Members

        /// <summary>
        /// The frame list is taken from the configuration in getServerIPList, so the list passed
        /// here is not used.
        /// </summary>
        public void SetServerList(List<string> frameIPs)
        {
            //do nothing for now.
        }

        public void ClearServerList()
        {
            //do nothing for now.
        }

        /// <summary>
        /// Backing field for ServerList; it is the fallback source for FrameConfigurationUtility
        /// when smc is null.
        /// </summary>
        Vista.SystemManager.Net.ServerListManager serverList;
        public Vista.SystemManager.Net.ServerListManager ServerList
        {
            get { return serverList; }
            set { serverList = value; }
        }

        /// <summary>
        /// Frames with unparsable addresses are dropped without notice, while any virtual frame
        /// sets the flag. Example: frames A (real, parsable), B (virtual) and C (real, unparsable)
        /// give a one-address array and containsVirtualFrames true.
        /// </summary>
        private IPAddress[] getServerIPList(out bool containsVirtualFrames)
        {

            containsVirtualFrames = false;

            List<IPAddress> ips = new List<IPAddress>();

            SpyderConfiguration spyderConfig = Vista.Controls.ParallelConfiguration.Configuration.GetSpyderConfig();

            foreach(SpyderFrame frame in spyderConfig.SpyderFrames.Values)
            {
                if (!frame.IsVirtual)
                {
                    IPAddress addr;
                    if (IPAddress.TryParse(frame.IpAddress, out addr))
                    {
                        ips.Add(addr);
                    }
                }
                else
                {
                    containsVirtualFrames = true;
                }
            }

            return ips.ToArray();
        }

        #endregion //IServerListSubscriber Members

        private delegate void StatusImageHandler(StatusImage status);
        /// <summary>
        /// Marshals to the UI thread like callClose, then updates the header icon and text
        /// together.
        /// </summary>
        private void setConfigMessage(StatusImage status)
        {
            if (this.InvokeRequired && this.Created)
            {
                this.Invoke(new StatusImageHandler(setConfigMessage), new object[] { status });
                return;
            }

            string message;
            int imageIndex;

            // The imgLarge indexes follow its key order: 0 error, 1 gear, 2 check, 3 star_yellow.
            if (status == StatusImage.Error)
            {
                message = "One or more errors were encountered applying the configuration.";
                imageIndex = 0;
            }
            else if (status == StatusImage.Working)
            {
                message = "Currently building your configuration.  Please wait for process to complete.";
                imageIndex = 1;
            }
            else if (status == StatusImage.Success)
            {
                message = "Successfully applied your configuration. Click finish to exit the wizard.";
                imageIndex = 2;
            }
            else
            {
                // Any other status, such as None or Warning, brings back the initial header text
                // and icon.
                message = "The configuration GUI has completed building your configuration.  Use one of the links below to apply your configuration.";
                imageIndex = 3;
            }

            this.imgStatus.Image = this.imgLarge.Images[imageIndex];
            this.lblConfigMessage.Text = message;

        }

        /// <summary>
        /// Entry point for both links. The IsBusy check blocks a second run while one is active.
        /// </summary>
        private void runConfiguration(bool applyToHardware)
        {
            if (this.backgroundWorker.IsBusy)
            {
                MessageBox.Show(this.ParentForm, "Another apply operation is in progress.  Wait for it to complete before trying again.", "Cannot Process", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.tabControl.SelectedTab = this.tabMessages;
            // Refresh paints the progress tab before the worker starts changing the rows.
            this.tabControl.Refresh();
            // The bool is boxed as the worker argument, which DoWork checks with an is-bool test.
            this.backgroundWorker.RunWorkerAsync(applyToHardware);
        }

        private void lnkApplyToHardware_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.runConfiguration(true);
        }

        private void lnkApplyToLocal_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.runConfiguration(false);
        }

        #region IControlUserOptionsChangedProvider members

        /// <summary>
        /// Backing delegate for the explicit event accessors; it is null until a handler is added.
        /// </summary>
        private EventHandler UserOptionsChangedEvent;
        public event EventHandler UserOptionsChanged
        {
            add { UserOptionsChangedEvent = (EventHandler)Delegate.Combine(UserOptionsChangedEvent, value); }
            remove { UserOptionsChangedEvent = (EventHandler)Delegate.Remove(UserOptionsChangedEvent, value); }
        }
        /// <summary>
        /// Raised after defaults are applied; a null check skips the call when there are no
        /// subscribers.
        /// </summary>
        protected void OnUserOptionsChanged(EventArgs e)
        {
            if (this.UserOptionsChangedEvent != null)
            {
                this.UserOptionsChangedEvent(this, e);
            }
        }

        #endregion //IControlUserOptionsChangedProvider members
    }
}
