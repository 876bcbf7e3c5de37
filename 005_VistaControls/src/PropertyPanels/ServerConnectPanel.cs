#if !__COMPILING_IN_SURFACE__

#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
#if !__COMPILING_IN_SPYDER_STUDIO__
using System.Windows.Forms;
#else
using System.Windows.Forms;
using Vista.Controls.Forms;
#endif

using FenvoRix;
using Vista.Diagnostics;

using FenvoRix;
using Vista.Controls.Forms;
using Vista.Licensing;
using Vista.SystemManager;
using Vista.Net;

using Telerik.WinControls.UI;
using Vista.SystemManager.Net;


#endregion

namespace Vista.Controls.PropertyPanels
{
    public class ServerConnectPanel : PropertyPanelBase
    {
        private RemoteServerManager _remoteServerManager;

        private bool lcdEnabled;
        private static bool lastServerDetected;
        private static bool applicationIdleRaised;
        private static bool lastServerConnectPrompted;

        private Vista.Controls.ControlBaseClasses.ZenrolioRadButton btnConnect;
        private System.ComponentModel.IContainer components;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadContextMenu contextServerList;
        private System.Windows.Forms.ImageList images;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label1;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label2;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblCurrentServer;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblLocalIP;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadListView lvServerList;
        private Telerik.WinControls.UI.RadMenuItem menuUpdateServerList;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPanel panel1;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPanel pnlCurrent;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblUpdateStatus;
        private Telerik.WinControls.UI.RadProgressBar progressBarUpdateStatus;
        private Telerik.WinControls.UI.RadMenuSeparatorItem menuItem2;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadPanel pnlUpdate;
        private Vista.Controls.Themes.CustomDarkTheme customDarkTheme1;
        private Telerik.WinControls.UI.WaitingBarIndicatorElement waitingBarIndicatorElement1;
        private Telerik.WinControls.UI.WaitingBarIndicatorElement waitingBarIndicatorElement2;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel CurrentConnectionPanel;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel SelectServerPanel;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel UpdateStatusPanel;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblLocalVersion;
        private Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel ScrollableHostPanel;
        private System.Windows.Forms.BindingSource serverConnectionItemBindingSource;
        private Telerik.WinControls.Themes.VisualStudio2012DarkTheme visualStudio2012DarkTheme1;

        private readonly Color currentServerColor = Color.FromArgb(18, 109, 53);
        private readonly Color frameUpdateColor = Color.FromArgb(152, 27, 31);

        public ServerConnectPanel()
        {
            InitializeComponent();

            pnlUpdate.BackColor = frameUpdateColor;
            pnlCurrent.BackColor = currentServerColor;

            Application.Idle += Application_Idle;
        }

        public string SelectedServer
        {
            get
            {
                if (lvServerList.SelectedItems.Count > 0)
                    return lvServerList.SelectedItems[0].Text;
                else
                    return null;
            }

            set
            {
                foreach (ListViewDataItem item in lvServerList.Items)
                {
                    if (string.Compare(item.Text, value) == 0)
                    {
                        lvServerList.Select(new ListViewDataItem[] { item });
                        break;
                    }
                }
            }
        }

        public string CurrentServer
        {
            get
            {
                if (lblCurrentServer.Tag == null)
                    return string.Empty;
                else
                    return (string)lblCurrentServer.Tag;
            }

            set
            {
                lblCurrentServer.Tag = value;

                lblCurrentServer.Text = "Server IP: ";

                if (value == null || value.Length == 0)
                {
                    lblCurrentServer.Text += "<Not Connected>";
                    lblCurrentServer.ForeColor = Color.Red;
                }
                else
                {
                    lblCurrentServer.Text += value;
                    lblCurrentServer.ForeColor = Color.Green;
                }
            }
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            Application.Idle -= Application_Idle;
            applicationIdleRaised = true;

            promptForAutoConnectIfAvailable();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public override void OnHiding()
        {
            lcdEnabled = false;
        }

        #region LCDInfo

        private class LCDInfo
        {
            public bool CurrentVisiblePanel;
            public string SelectedServer;
        }

        private delegate LCDInfo getLCDInfoHandler();
        private delegate void lcdDisplayHandler(bool lcdVisible, List<string> lines);

        #endregion

        protected void setCurrentServerIP()
        {
            if (this.InvokeRequired && this.Created)
            {
                this.Invoke(new MethodInvoker(setCurrentServerIP));
            }
            else
            {
                string serverIP = string.Empty;

                if (smc != null && smc.CurrentAccessType != AccessType.None && smc.IsConnected)
                    serverIP = smc.RemotingClient.CurrentServerIP;

                CurrentServer = serverIP;
            }
        }

        protected void updateServerList()
        {
            if (this.InvokeRequired && this.Created)
            {
                this.Invoke(new MethodInvoker(updateServerList));
            }
            else if (smc?.RemotingClient == null || _remoteServerManager == null)
            {
                serverConnectionItemBindingSource.DataSource = null;
            }
            else
            {
                try
                {
                    IPAddress selectedServerAddress = null;

                    if (lvServerList.SelectedItems.Count > 0)
                        selectedServerAddress = ((ServerConnectionItem)lvServerList.SelectedItems[0].Value).Address;
                    else
                        IPAddress.TryParse(GlobalSettings.User.LastServer, out selectedServerAddress);

                    string[] addresses = smc.GetServersIPAddresses(false);

                    var serverInfoItems = new System.ComponentModel.BindingList<ServerConnectionItem>();

                    foreach (string address in addresses)
                    {
                        try
                        {
                            var info = smc.RemotingClient.GetServer(address);

                            #region Get Updates Requirements and Add Row

                            var (frameIDs, unreachableFrameIds, updateError) = _remoteServerManager.ServerRequiresUpdate(IPAddress.Parse(address));

                            if (info == null || updateError != null)
                            {
                                continue;
                            }

                            serverInfoItems.Add(new ServerConnectionItem()
                            {
                                FrameID = info.FrameID,
                                Address = info.Address,
                                Name = info.Name,
                                Version = info.Version,
                                FrameIDsRequiringUpdate = frameIDs,
                                UnreachableFrameIDs = unreachableFrameIds,
                            });

                            #endregion
                        }
                        catch { /*ignore*/ }
                    }

                    // Set list DataSource

                    serverConnectionItemBindingSource.DataSource = serverInfoItems;

                    if (selectedServerAddress != null)
                    {
                        foreach (ListViewDataItem item in lvServerList.Items)
                        {
                            if (item.DataBoundItem is ServerConnectionItem serverItem && selectedServerAddress.Equals(serverItem.Address))
                            {
                                serverConnectionItemBindingSource.Position = serverInfoItems.IndexOf(serverItem);
                                lvServerList.Select(new ListViewDataItem[] { item });
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    TraceQueue.Warn(this, "Error updating server list: " + e.Message);
                }

                updateConnectButtonState();

                if (!lastServerDetected && lvServerList.SelectedItems.Count > 0 && lvServerList.SelectedItems[0].Text == GlobalSettings.User.LastServer)
                {
                    lastServerDetected = true;
                    promptForAutoConnectIfAvailable();
                }
            }
        }

        private void promptForAutoConnectIfAvailable()
        {
            if (lastServerConnectPrompted || !applicationIdleRaised || !lastServerDetected)
                return;

            string frameName = null;

            try
            {
                Version localVersion = VersionPathUtility.GetLocalVersion();
                IPAddress serverAddress = IPAddress.Parse(GlobalSettings.User.LastServer);
                Version remoteVersion = _remoteServerManager.GetServerVersion(serverAddress);

                if (localVersion != remoteVersion)
                    return;

                frameName = smc.GetFrameName(serverAddress);
            }
            catch (Exception e)
            {
                TraceQueue.Warn(this, "Exception validating remote frame version: " + e.Message);

                return;
            }

            if (string.IsNullOrEmpty(frameName) || frameName == GlobalSettings.User.LastServer)
                frameName = GlobalSettings.User.LastServer;
            else
                frameName = string.Format("{0} [{1}]", frameName, GlobalSettings.User.LastServer);

            string msg = string.Format("Your last connected server, {0}, was detected on your local network.  Would you like to connect now?", frameName);

            var dr = DefaultMessageBox.Show(this, msg, "Last Server Detected", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            if (dr == DialogResult.Yes)
                btnConnect_Click(btnConnect, EventArgs.Empty);

            lastServerConnectPrompted = true;
        }

        private bool updateInProgress;

        private void updateConnectButtonState()
        {
            if (this.InvokeRequired && this.Created)
            {
                this.Invoke(new MethodInvoker(updateConnectButtonState));
            }
            else
            {
                if (updateInProgress)
                {
                    btnConnect.Enabled = false;
                    btnConnect.Text = "Update in Progress...";
                }
                else if (serverConnectionItemBindingSource.Current is ServerConnectionItem item && item.Address != null)
                {
                    btnConnect.Enabled = true;

                    if (item.Address.ToString() == CurrentServer)
                    {
                        btnConnect.Text = "Disconnect";
                    }
                    else if (item.HasInaccessibleFrames && item.FrameIDsRequiringUpdate.Contains(0))
                    {
                        btnConnect.Enabled = false;
                        btnConnect.Text = "Unable to connect";

                        var delimiter = ",";
                        var message   = $"Preventing connection to server {item.Address} because it requires an update, and the following downstream frame(s) are unreachable: ({String.Join(delimiter, item.UnreachableFrameIDs)}).  To prevent an incomplete update from occurring, connection and updates from this client are disabled.  Ensure network connectivity to the unreachable frame(s), and then try again.";

                        TraceQueue.Warn(this, message);
                    }
                    else if (item.NeedsUpdate)
                    {
                        btnConnect.Text = "Update Now";
                    }
                    else
                    {
                        btnConnect.Text = "Connect";
                    }
                }
                else
                {
                    btnConnect.Enabled = false;
                }
            }
        }

        private void serverConnectionItemBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            updateConnectButtonState();
        }

        private async void btnConnect_Click(object sender, EventArgs e)
        {
            if (smc?.RemotingClient == null || (lvServerList.SelectedItems.Count == 0))
                return;

            lastServerDetected = true;

            if (serverConnectionItemBindingSource.Current is ServerConnectionItem frame)
            {
                var frameIP = frame.Address.ToString();

                if (frameIP == CurrentServer)
                {
                    smc.DisconnectFromServer();
                }
                else
                {
                    try
                    {
                        var rsm = smc.RemotingClient.GetSystemMgrRef(IPAddress.Parse(frameIP));

                        if (rsm == null)
                        {
                            DefaultMessageBox.Show(this, "Failed to connect to specified server (1).", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            return;
                        }

                        var (isConfigured, isEnabled) = rsm.GetSecuritySettings();

                        if (!isConfigured)
                        {
                            if (!ShowSecuritySettingsView(rsm, isConfigured, isEnabled))
                                return;
                        }
                        else if (isEnabled)
                        {
                            var av = new AuthenticationView(rsm.FrameName, frameIP);

                            bool retry = true;

                            while (retry)
                            {
                                if (av.ShowDialog() != true)
                                    return;
                                else if (av.Reset)
                                {
                                    retry = false;
                                    rsm.ResetSecuritySettings();
                                    ShowSecuritySettingsView(rsm, false, true);
                                }
                                else if (rsm.Authenticate(av.Password))
                                    retry = false;
                                else
                                    DefaultMessageBox.Show(this, WpfControls.Resources.StringResources.IncorrectPassword, av.Header.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceQueue.Error(this, "{0} occurred while trying to connect to server: {1}", ex.GetType().Name, ex.Message);

                        DefaultMessageBox.Show(this, "Failed to connect to specified server (2).", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return;
                    }

                    // Update from Connect button if update required, otherwise continue to server connect logic
                    if (frame.NeedsUpdate)
                    {
                        await updateFrame(frame);
                    }
                    else
                    {
                        // Show a BusyDialog while connecting to the new server
                        string msg = string.Format("Connecting to {0}...", frameIP);

                        BusyDialog.Show(this, connectToServerAsync, msg, 3, frameIP);

                        if (!smc.IsConnected)
                        {
                            DefaultMessageBox.Show(this, "Failed to connect to specified server (3).", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            return;
                        }

                        var options = smc.GetLicense(smc.CurrentAccessType);

                        if (options == null)
                        {
                            if (!smc.IsVirtualServer(smc.CurrentAccessType))
                            {
                                var remoteVersion = _remoteServerManager.GetServerVersion(smc.CurrentServer);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates and shows the SecuritySettingsView dialog. If the dialog is successful
        /// in saving changes SetSecuritySettings() is raised on the SystemManager.
        /// </summary>
        private bool ShowSecuritySettingsView(Vista.SystemManager.SystemMgr rsm, bool isConfigured, bool isEnabled)
        {
            var ssv = new SecuritySettingsView(isConfigured, isEnabled);
            bool retry = true;

            while (retry)
            {
                if (ssv.ShowDialog() != true)
                    return false;
                else if (rsm.SetSecuritySettings(ssv.CurrentPassword, ssv.IsAuthenticationEnabled, ssv.NewPassword))
                    return true;
                else
                    DefaultMessageBox.Show(this, WpfControls.Resources.StringResources.IncorrectPassword, ssv.Header.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return false;
        }

        private void connectToServerAsync(object state)
        {
            if (smc == null)
                return;

            try
            {
                string serverIP = (string)state;

                if (smc.ConnectToServer(serverIP))
                {
                    GlobalSettings.User.LastServer = serverIP;
                    GlobalSettings.User.Save();

                    setCurrentServerIP();
                    updateServerList();
                }
            }
            catch (Exception e)
            {
                smc.DisconnectFromServer();
                TraceQueue.Warn(this, "Exception connecting to server: " + e.Message);
            }
        }

        public override void Startup(SystemMgrClient smc)
        {
            Shutdown();
            base.Startup(smc);

            if (this.smc != null)
            {
                _remoteServerManager = new RemoteServerManager(smc.RemotingClient);

                smc.ServerListChanged += smc_ServerListChanged;
                smc.CurrentServerChanged += smc_CurrentServerChanged;

                if (smc.RemotingClient != null)
                {
                    lblLocalIP.Text = "Local IP: ";

                    if (smc.RemotingClient.LocalIPAddress == null)
                        lblLocalIP.Text += "<Unknown>";
                    else
                        lblLocalIP.Text += smc.RemotingClient.LocalIPAddress.ToString();
                }

                lblLocalVersion.Text = "Local Version: " + VersionPathUtility.GetLocalVersionText();
            }

            UpdateStatusPanel.Visible = false;

            setCurrentServerIP();
            updateServerList();
        }

        public override void Shutdown()
        {
            if (smc != null)
            {
                _remoteServerManager = null;

                smc.ServerListChanged -= smc_ServerListChanged;
                smc.CurrentServerChanged -= smc_CurrentServerChanged;
            }

            base.Shutdown();
        }

        private async Task updateFrame(ServerConnectionItem frame)
        {
            if (!(frame != null && smc != null) || _remoteServerManager == null)
                return;

            var frameIP = frame.Address.ToString();

            var localVersionText = VersionPathUtility.GetLocalVersionText();

            bool onlyUpdatingMaster = (frame.FrameIDsRequiringUpdate.Count == 1 && frame.FrameIDsRequiringUpdate[0] == 0);

            (string frameIDsString, bool isPlural) = ServerConnectionItem.FormatFrames(frame.FrameIDsRequiringUpdate);

            string plural = isPlural ? "s" : String.Empty;

            var msg = "\r\nAre you sure you want to update the frame firmware?" +
                      "\r\nThis process could take ~15-20 minutes" +
                      "\r\n\r\nMaster Frame IP: " + frameIP +
                      "\r\nNew Version: " + localVersionText +
                      (onlyUpdatingMaster ? "" : $"\r\nFrame ID{plural} to be updated: {frameIDsString}") +
                      "\r\n\r\nDo NOT close Spyder Studio while an update is in progress";

            var result = DefaultMessageBox.Show(this, msg, "Update Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result != DialogResult.Yes)
                return;

            System.Windows.Forms.Timer timer = null;
            bool success = false;

            try
            {
                var startTime = DateTime.Now;

                var updateMessageSuffix = "Updating frame";
                if (isPlural) updateMessageSuffix += "s";

                lblUpdateStatus.Text         = updateMessageSuffix;
                progressBarUpdateStatus.Value1 = 0;

                timer = new System.Windows.Forms.Timer() { Interval = 500 };

                timer.Tick += (s, e) =>
                {
                    var t = TimeSpan.FromMinutes(15) - (DateTime.Now - startTime);
                    var r = (t.TotalMinutes > 1) ? $"{(int)t.TotalMinutes:D2}:{t.Seconds:D2} remaining" : "~1 minute remaining";
                    var p = (int)(((DateTime.Now - startTime).TotalMinutes / 15) * 100);

                    p = Math.Min(p, 95);
                    p = Math.Max(p, 5);

                    lblUpdateStatus.Text = updateMessageSuffix + " (" + r + ")";
                    progressBarUpdateStatus.Value1 = p;
                };

                timer.Start();

                UpdateStatusPanel.Visible = true;
                updateInProgress = true;

                updateConnectButtonState();

                success = await _remoteServerManager.UpdateServerVersion(IPAddress.Parse(frameIP));
            }
            catch (Exception e)
            {
                TraceQueue.Error(this, e.GetType().Name + " occurred while updating server: " + e.Message);
            }
            finally
            {
                updateInProgress = false;

                UpdateStatusPanel.Visible = false;

                updateServerList();

                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                }
            }

            if (success)
            {
                SmartMessageBox.Show(WindowsHelper.GetActiveWindowOrDefault(), "Update completed successfully.  Check front panel for any firmware update messages.", "Update Complete", RememberQuestion.DontShowAgain, MessageBoxIcon.Information, MessageBoxButtons.OK, "serverUpdateCompleted");
            }
            else
            {
                DefaultMessageBox.Show(WindowsHelper.GetActiveWindowOrDefault(), "Failed to update remote frame(s)..  Check alert viewer for more details.", "Update Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void smc_CurrentServerChanged(object sender, EventArgs e)
        {
            setCurrentServerIP();
            updateServerList();
        }

        private void smc_ServerListChanged(object sender, EventArgs e)
        {
            updateServerList();
        }

        private void asyncProgress_TaskCompleted(object sender, EventArgs e)
        {
            UpdateStatusPanel.Visible = false;
           
            updateServerList();
        }

        private void ServerConnectPanel_Resize(object sender, EventArgs e)
        {
            if (lvServerList.Columns.Count > 2)
            {
                int columnTotalWidth = (int)(lvServerList.ClientRectangle.Width - lvServerList.Columns[1].Width - lvServerList.Columns[2].Width);

                lvServerList.Columns[0].Width = Math.Max(columnTotalWidth, 92);
            }
        }

        private void ServerConnectPanel_Load(object sender, EventArgs e)
        {
            updateServerList();
        }

        private void menuUpdateServerList_Click(object sender, EventArgs e)
        {
            updateServerList();
        }

        #region Smart Docking Controls Designer generated code
        /// <summary>
        /// Required for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Telerik.WinControls.UI.ListViewDetailColumn listViewDetailColumn4 = new Telerik.WinControls.UI.ListViewDetailColumn("IP Address", "IP Address");
            Telerik.WinControls.UI.ListViewDetailColumn listViewDetailColumn5 = new Telerik.WinControls.UI.ListViewDetailColumn("Version", "Version");
            Telerik.WinControls.UI.ListViewDetailColumn listViewDetailColumn6 = new Telerik.WinControls.UI.ListViewDetailColumn("Name", "Name");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerConnectPanel));
            this.lblCurrentServer = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblLocalIP = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lvServerList = new Vista.Controls.ControlBaseClasses.ZenrolioRadListView();
            this.serverConnectionItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.images = new System.Windows.Forms.ImageList(this.components);
            this.btnConnect = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            this.panel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.pnlUpdate = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.pnlCurrent = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblUpdateStatus = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.progressBarUpdateStatus = new Telerik.WinControls.UI.RadProgressBar();
            this.waitingBarIndicatorElement1 = new Telerik.WinControls.UI.WaitingBarIndicatorElement();
            this.waitingBarIndicatorElement2 = new Telerik.WinControls.UI.WaitingBarIndicatorElement();
            this.contextServerList = new Vista.Controls.ControlBaseClasses.ZenrolioRadContextMenu(this.components);
            this.menuUpdateServerList = new Telerik.WinControls.UI.RadMenuItem();
            this.menuItem2 = new Telerik.WinControls.UI.RadMenuSeparatorItem();
            this.visualStudio2012DarkTheme1 = new Telerik.WinControls.Themes.VisualStudio2012DarkTheme();
            this.customDarkTheme1 = new Vista.Controls.Themes.CustomDarkTheme();
            this.CurrentConnectionPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.lblLocalVersion = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.SelectServerPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.UpdateStatusPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this.ScrollableHostPanel = new Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel();
            ((System.ComponentModel.ISupportInitialize)(this.lblCurrentServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLocalIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lvServerList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.serverConnectionItemBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnConnect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlUpdate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblUpdateStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarUpdateStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CurrentConnectionPanel)).BeginInit();
            this.CurrentConnectionPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblLocalVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SelectServerPanel)).BeginInit();
            this.SelectServerPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpdateStatusPanel)).BeginInit();
            this.UpdateStatusPanel.PanelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).BeginInit();
            this.ScrollableHostPanel.PanelContainer.SuspendLayout();
            this.ScrollableHostPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCurrentServer
            // 
            this.lblCurrentServer.AutoSize = false;
            this.lblCurrentServer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.lblCurrentServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCurrentServer.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblCurrentServer.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(0)))), ((int)(((byte)(70)))));
            this.lblCurrentServer.Location = new System.Drawing.Point(0, 38);
            this.lblCurrentServer.Name = "lblCurrentServer";
            // 
            // 
            // 
            this.lblCurrentServer.RootElement.UseDefaultDisabledPaint = false;
            this.lblCurrentServer.Size = new System.Drawing.Size(238, 21);
            this.lblCurrentServer.TabIndex = 0;
            this.lblCurrentServer.Text = "Not Connected";
            this.lblCurrentServer.ThemeName = "CustomDarkTheme";
            // 
            // lblLocalIP
            // 
            this.lblLocalIP.AutoSize = false;
            this.lblLocalIP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.lblLocalIP.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLocalIP.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblLocalIP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(229)))), ((int)(((byte)(83)))));
            this.lblLocalIP.Location = new System.Drawing.Point(0, 0);
            this.lblLocalIP.Name = "lblLocalIP";
            // 
            // 
            // 
            this.lblLocalIP.RootElement.UseDefaultDisabledPaint = false;
            this.lblLocalIP.Size = new System.Drawing.Size(238, 19);
            this.lblLocalIP.TabIndex = 1;
            this.lblLocalIP.Text = "Local IP: <Unknown>";
            this.lblLocalIP.ThemeName = "CustomDarkTheme";
            // 
            // lvServerList
            // 
            this.lvServerList.AllowColumnReorder = false;
            this.lvServerList.AllowEdit = false;
            this.lvServerList.AllowRemove = false;
            this.lvServerList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            listViewDetailColumn4.HeaderText = "IP Address";
            listViewDetailColumn4.Width = 92F;
            listViewDetailColumn5.HeaderText = "Version";
            listViewDetailColumn5.Width = 70F;
            listViewDetailColumn6.HeaderText = "Name";
            listViewDetailColumn6.Width = 120F;
            this.lvServerList.Columns.AddRange(new Telerik.WinControls.UI.ListViewDetailColumn[] {
            listViewDetailColumn4,
            listViewDetailColumn5,
            listViewDetailColumn6});
            this.lvServerList.DataSource = this.serverConnectionItemBindingSource;
            this.lvServerList.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lvServerList.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lvServerList.ImageList = this.images;
            this.lvServerList.ItemSpacing = -1;
            this.lvServerList.Location = new System.Drawing.Point(0, 53);
            this.lvServerList.Name = "lvServerList";
            // 
            // 
            // 
            this.lvServerList.RootElement.ControlBounds = new System.Drawing.Rectangle(0, 53, 180, 142);
            this.lvServerList.ShowGridLines = true;
            this.lvServerList.Size = new System.Drawing.Size(238, 267);
            this.lvServerList.TabIndex = 3;
            this.lvServerList.ThemeName = "CustomDarkTheme";
            this.lvServerList.ViewType = Telerik.WinControls.UI.ListViewType.DetailsView;
            this.lvServerList.VisualItemFormatting += new ListViewVisualItemEventHandler(this.lvServerList_VisualItemFormatting);
            this.lvServerList.CellFormatting += new ListViewCellFormattingEventHandler(this.lvServerList_CellFormatting);
            this.lvServerList.ColumnCreating += new ListViewColumnCreatingEventHandler(this.lvServerList_ColumnCreating);
            this.lvServerList.ScreenTipNeeded += new Telerik.WinControls.ScreenTipNeededEventHandler(this.lvServerList_ScreenTipNeeded);
            this.lvServerList.MouseDown += new MouseEventHandler(this.RadListViewRightClickMouseDownItemSelect);
            this.lvServerList.MouseUp += new MouseEventHandler(this.RadListViewRightClickMouseUpContextMenu);
            this.lvServerList.Resize += new EventHandler(this.ServerConnectPanel_Resize);
            ((Telerik.WinControls.UI.RadListViewElement)(this.lvServerList.GetChildAt(0))).ForeColor = System.Drawing.Color.White;
            ((Telerik.WinControls.UI.DetailListViewElement)(this.lvServerList.GetChildAt(0).GetChildAt(0))).DrawFill = false;
            ((Telerik.WinControls.UI.DetailListViewElement)(this.lvServerList.GetChildAt(0).GetChildAt(0))).EnableImageTransparency = false;
            ((Telerik.WinControls.UI.DetailListViewElement)(this.lvServerList.GetChildAt(0).GetChildAt(0))).ForeColor = System.Drawing.Color.White;
            ((Telerik.WinControls.UI.RadScrollBarElement)(this.lvServerList.GetChildAt(0).GetChildAt(0).GetChildAt(4))).ForeColor = System.Drawing.Color.White;
            ((Telerik.WinControls.UI.RadScrollBarElement)(this.lvServerList.GetChildAt(0).GetChildAt(0).GetChildAt(4))).Visibility = Telerik.WinControls.ElementVisibility.Visible;
            this.serverConnectionItemBindingSource.DataSource = typeof(Vista.Controls.PropertyPanels.ServerConnectionItem);
            this.serverConnectionItemBindingSource.CurrentChanged += new EventHandler(this.serverConnectionItemBindingSource_CurrentChanged);
            // 
            // images
            // 
            this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
            this.images.TransparentColor = System.Drawing.Color.Transparent;
            this.images.Images.SetKeyName(0, "clientConnection_16x16.png");
            this.images.Images.SetKeyName(1, "noConnectiontoServer.png");
            this.images.Images.SetKeyName(2, "noConnectiontoServer.png");
            this.images.Images.SetKeyName(3, "warning.png");
            this.images.Images.SetKeyName(4, "information2.png");
            // 
            // btnConnect
            // 
            this.btnConnect.Enabled = false;
            this.btnConnect.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnConnect.Location = new System.Drawing.Point(9, 17);
            this.btnConnect.Name = "btnConnect";
            // 
            // 
            // 
            this.btnConnect.RootElement.UseDefaultDisabledPaint = false;
            this.btnConnect.Size = new System.Drawing.Size(223, 30);
            this.btnConnect.TabIndex = 0;
            this.btnConnect.Tag = "false";
            this.btnConnect.Text = "Connect";
            this.btnConnect.ThemeName = "CustomDarkTheme";
            this.btnConnect.Click += new EventHandler(this.btnConnect_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.pnlUpdate);
            this.panel1.Controls.Add(this.pnlCurrent);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panel1.Location = new System.Drawing.Point(0, 320);
            this.panel1.Name = "panel1";
            // 
            // 
            // 
            this.panel1.RootElement.UseDefaultDisabledPaint = false;
            this.panel1.Size = new System.Drawing.Size(238, 49);
            this.panel1.TabIndex = 0;
            this.panel1.ThemeName = "CustomDarkTheme";
            // 
            // label1
            // 
            this.label1.AutoSize = false;
            this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label1.Location = new System.Drawing.Point(32, 5);
            this.label1.Name = "label1";
            // 
            // 
            // 
            this.label1.RootElement.UseDefaultDisabledPaint = false;
            this.label1.Size = new System.Drawing.Size(76, 19);
            this.label1.TabIndex = 6;
            this.label1.Text = "Current Server";
            this.label1.ThemeName = "CustomDarkTheme";
            // 
            // pnlUpdate
            // 
            this.pnlUpdate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(27)))), ((int)(((byte)(31)))));
            this.pnlUpdate.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.pnlUpdate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlUpdate.Location = new System.Drawing.Point(8, 26);
            this.pnlUpdate.Name = "pnlUpdate";
            // 
            // 
            // 
            this.pnlUpdate.RootElement.UseDefaultDisabledPaint = false;
            this.pnlUpdate.Size = new System.Drawing.Size(16, 16);
            this.pnlUpdate.TabIndex = 4;
            this.pnlUpdate.ThemeName = "CustomDarkTheme";
            // 
            // pnlCurrent
            // 
            this.pnlCurrent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(18)))), ((int)(((byte)(109)))), ((int)(((byte)(53)))));
            this.pnlCurrent.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.pnlCurrent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlCurrent.Location = new System.Drawing.Point(8, 8);
            this.pnlCurrent.Name = "pnlCurrent";
            // 
            // 
            // 
            this.pnlCurrent.RootElement.UseDefaultDisabledPaint = false;
            this.pnlCurrent.Size = new System.Drawing.Size(16, 16);
            this.pnlCurrent.TabIndex = 3;
            this.pnlCurrent.ThemeName = "CustomDarkTheme";
            // 
            // label2
            // 
            this.label2.AutoSize = false;
            this.label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label2.Location = new System.Drawing.Point(32, 23);
            this.label2.Name = "label2";
            // 
            // 
            // 
            this.label2.RootElement.UseDefaultDisabledPaint = false;
            this.label2.Size = new System.Drawing.Size(86, 19);
            this.label2.TabIndex = 5;
            this.label2.Text = "Requires Update";
            this.label2.ThemeName = "CustomDarkTheme";
            // 
            // lblUpdateStatus
            // 
            this.lblUpdateStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUpdateStatus.AutoSize = false;
            this.lblUpdateStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblUpdateStatus.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblUpdateStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblUpdateStatus.Location = new System.Drawing.Point(3, 12);
            this.lblUpdateStatus.Name = "lblUpdateStatus";
            // 
            // 
            // 
            this.lblUpdateStatus.RootElement.UseDefaultDisabledPaint = false;
            this.lblUpdateStatus.Size = new System.Drawing.Size(233, 19);
            this.lblUpdateStatus.TabIndex = 0;
            this.lblUpdateStatus.Text = "Updating Frame";
            this.lblUpdateStatus.ThemeName = "CustomDarkTheme";
            // 
            // progressBarUpdateStatus
            // 
            this.progressBarUpdateStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarUpdateStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.progressBarUpdateStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
            this.progressBarUpdateStatus.Location = new System.Drawing.Point(0, 37);
            this.progressBarUpdateStatus.Name = "progressBarUpdateStatus";
            // 
            // 
            // 
            this.progressBarUpdateStatus.RootElement.ControlBounds = new System.Drawing.Rectangle(0, 37, 195, 36);
            this.progressBarUpdateStatus.Size = new System.Drawing.Size(238, 23);
            this.progressBarUpdateStatus.TabIndex = 1;
            // 
            // 
            // 
            this.waitingBarIndicatorElement1.Name = "waitingBarIndicatorElement1";
            this.waitingBarIndicatorElement1.StretchHorizontally = false;
            // 
            // 
            // 
            this.waitingBarIndicatorElement2.Name = "waitingBarIndicatorElement2";
            this.waitingBarIndicatorElement2.StretchHorizontally = false;
            // 
            // contextServerList
            // 
            this.contextServerList.Items.AddRange(new Telerik.WinControls.RadItem[] {
            this.menuUpdateServerList,
            this.menuItem2});
            this.contextServerList.ThemeName = "CustomDarkTheme";
            // 
            // menuUpdateServerList
            // 
            this.menuUpdateServerList.Name = "menuUpdateServerList";
            this.menuUpdateServerList.Text = "Update Server List &Now";
            this.menuUpdateServerList.Click += new EventHandler(this.menuUpdateServerList_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Name = "menuItem2";
            this.menuItem2.Text = "-";
            this.menuItem2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CurrentConnectionPanel
            // 
            this.CurrentConnectionPanel.AnimationFrames = 0;
            this.CurrentConnectionPanel.AnimationInterval = 0;
            this.CurrentConnectionPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.Slide;
            this.CurrentConnectionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.CurrentConnectionPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.CurrentConnectionPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.CurrentConnectionPanel.HeaderText = "Current Connection";
            this.CurrentConnectionPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.CurrentConnectionPanel.Location = new System.Drawing.Point(0, 0);
            this.CurrentConnectionPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.CurrentConnectionPanel.Name = "CurrentConnectionPanel";
            this.CurrentConnectionPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 234, 80);
            this.CurrentConnectionPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            // 
            // 
            // 
            this.CurrentConnectionPanel.PanelContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this.CurrentConnectionPanel.PanelContainer.Controls.Add(this.lblCurrentServer);
            this.CurrentConnectionPanel.PanelContainer.Controls.Add(this.lblLocalVersion);
            this.CurrentConnectionPanel.PanelContainer.Controls.Add(this.lblLocalIP);
            this.CurrentConnectionPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.CurrentConnectionPanel.PanelContainer.Size = new System.Drawing.Size(238, 61);
            // 
            // 
            // 
            this.CurrentConnectionPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.CurrentConnectionPanel.RootElement.UseDefaultDisabledPaint = false;
            this.CurrentConnectionPanel.ShowHeaderLine = false;
            this.CurrentConnectionPanel.Size = new System.Drawing.Size(238, 91);
            this.CurrentConnectionPanel.TabIndex = 1;
            this.CurrentConnectionPanel.ThemeName = "CustomDarkTheme";
            // 
            // lblLocalVersion
            // 
            this.lblLocalVersion.AutoSize = false;
            this.lblLocalVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.lblLocalVersion.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLocalVersion.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblLocalVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(229)))), ((int)(((byte)(83)))));
            this.lblLocalVersion.Location = new System.Drawing.Point(0, 19);
            this.lblLocalVersion.Name = "lblLocalVersion";
            // 
            // 
            // 
            this.lblLocalVersion.RootElement.UseDefaultDisabledPaint = false;
            this.lblLocalVersion.Size = new System.Drawing.Size(238, 19);
            this.lblLocalVersion.TabIndex = 1;
            this.lblLocalVersion.Text = "Local Version: <Unknown>";
            this.lblLocalVersion.ThemeName = "CustomDarkTheme";
            // 
            // SelectServerPanel
            // 
            this.SelectServerPanel.AnimationFrames = 0;
            this.SelectServerPanel.AnimationInterval = 0;
            this.SelectServerPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.Slide;
            this.SelectServerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SelectServerPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.SelectServerPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.SelectServerPanel.HeaderText = "Select Server";
            this.SelectServerPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.SelectServerPanel.Location = new System.Drawing.Point(0, 91);
            this.SelectServerPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.SelectServerPanel.Name = "SelectServerPanel";
            this.SelectServerPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 80, 234, 387);
            this.SelectServerPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            // 
            // 
            // 
            this.SelectServerPanel.PanelContainer.AutoScroll = false;
            this.SelectServerPanel.PanelContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this.SelectServerPanel.PanelContainer.Controls.Add(this.lvServerList);
            this.SelectServerPanel.PanelContainer.Controls.Add(this.panel1);
            this.SelectServerPanel.PanelContainer.Controls.Add(this.btnConnect);
            this.SelectServerPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.SelectServerPanel.PanelContainer.Size = new System.Drawing.Size(238, 369);
            // 
            // 
            // 
            this.SelectServerPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.SelectServerPanel.RootElement.UseDefaultDisabledPaint = false;
            this.SelectServerPanel.ShowHeaderLine = false;
            this.SelectServerPanel.Size = new System.Drawing.Size(238, 399);
            this.SelectServerPanel.TabIndex = 2;
            this.SelectServerPanel.ThemeName = "CustomDarkTheme";
            // 
            // UpdateStatusPanel
            // 
            this.UpdateStatusPanel.AnimationFrames = 0;
            this.UpdateStatusPanel.AnimationInterval = 0;
            this.UpdateStatusPanel.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.Slide;
            this.UpdateStatusPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.UpdateStatusPanel.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.UpdateStatusPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.UpdateStatusPanel.HeaderText = "Updating Frame";
            this.UpdateStatusPanel.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.UpdateStatusPanel.Location = new System.Drawing.Point(0, 490);
            this.UpdateStatusPanel.MinimumSize = new System.Drawing.Size(0, 30);
            this.UpdateStatusPanel.Name = "UpdateStatusPanel";
            this.UpdateStatusPanel.OwnerBoundsCache = new System.Drawing.Rectangle(0, 467, 234, 80);
            this.UpdateStatusPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            // 
            // 
            // 
            this.UpdateStatusPanel.PanelContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this.UpdateStatusPanel.PanelContainer.Controls.Add(this.lblUpdateStatus);
            this.UpdateStatusPanel.PanelContainer.Controls.Add(this.progressBarUpdateStatus);
            this.UpdateStatusPanel.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.UpdateStatusPanel.PanelContainer.Size = new System.Drawing.Size(238, 60);
            // 
            // 
            // 
            this.UpdateStatusPanel.RootElement.MinSize = new System.Drawing.Size(0, 30);
            this.UpdateStatusPanel.RootElement.UseDefaultDisabledPaint = false;
            this.UpdateStatusPanel.ShowHeaderLine = false;
            this.UpdateStatusPanel.Size = new System.Drawing.Size(238, 90);
            this.UpdateStatusPanel.TabIndex = 3;
            this.UpdateStatusPanel.ThemeName = "CustomDarkTheme";
            // 
            // ScrollableHostPanel
            // 
            this.ScrollableHostPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.ScrollableHostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ScrollableHostPanel.Location = new System.Drawing.Point(0, 0);
            this.ScrollableHostPanel.Name = "ScrollableHostPanel";
            // 
            // 
            // 
            this.ScrollableHostPanel.PanelContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.UpdateStatusPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.SelectServerPanel);
            this.ScrollableHostPanel.PanelContainer.Controls.Add(this.CurrentConnectionPanel);
            this.ScrollableHostPanel.PanelContainer.Size = new System.Drawing.Size(238, 769);
            this.ScrollableHostPanel.Size = new System.Drawing.Size(240, 771);
            this.ScrollableHostPanel.TabIndex = 6;
            this.ScrollableHostPanel.ThemeName = "CustomDarkTheme";
            // 
            // ServerConnectPanel
            // 
            this.Controls.Add(this.ScrollableHostPanel);
            this.Name = "ServerConnectPanel";
            this.Size = new System.Drawing.Size(240, 771);
            this.Load += new EventHandler(this.ServerConnectPanel_Load);
            this.Resize += new EventHandler(this.ServerConnectPanel_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.lblCurrentServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLocalIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lvServerList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.serverConnectionItemBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnConnect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlUpdate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblUpdateStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarUpdateStatus)).EndInit();
            this.CurrentConnectionPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CurrentConnectionPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLocalVersion)).EndInit();
            this.SelectServerPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SelectServerPanel)).EndInit();
            this.UpdateStatusPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.UpdateStatusPanel)).EndInit();
            this.ScrollableHostPanel.PanelContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ScrollableHostPanel)).EndInit();
            this.ScrollableHostPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private void menuGoToWebsite_Click(object sender, EventArgs e)
        {
            string selectedServer = SelectedServer;

            if (!string.IsNullOrEmpty(selectedServer))
                Process.Start("http://" + selectedServer);
        }

        private void RadListViewRightClickMouseUpContextMenu(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextServerList.Show(lvServerList, e.X, e.Y);
            }
        }

        private void RadListViewRightClickMouseDownItemSelect(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            if (lvServerList.FocusedElement is DetailListViewVisualItem visualItem)
                lvServerList.Select(new ListViewDataItem[] { visualItem.Data });
        }

        private void lvServerList_CellFormatting(object sender, ListViewCellFormattingEventArgs e)
        {
            if (e.CellElement is DetailListViewDataCellElement element && element.Data.Name == "Version")
            {
                if (!(element.Row.DataBoundItem is ServerConnectionItem serverInfo))
                    return;

                e.CellElement.Text = serverInfo.Version.ToString();

                // Get Icon from member if non-null or fallback to ServerConnectionItem GetIconIndex function
                var iconIndex = serverInfo?.GetIconIndex();

                if (iconIndex.HasValue)
                {
                    e.CellElement.Image = images.Images[(int)iconIndex];
                    e.CellElement.TextImageRelation = TextImageRelation.ImageBeforeText;
                }
                else
                {
                    e.CellElement.ResetValue(DetailListViewCellElement.ImageProperty, Telerik.WinControls.ValueResetFlags.Local);
                    e.CellElement.ResetValue(DetailListViewCellElement.TextImageRelationProperty, Telerik.WinControls.ValueResetFlags.Local);
                }
            }
            else
            {
                e.CellElement.ResetValue(DetailListViewCellElement.ImageProperty, Telerik.WinControls.ValueResetFlags.Local);
                e.CellElement.ResetValue(DetailListViewCellElement.TextAlignmentProperty, Telerik.WinControls.ValueResetFlags.Local);
            }
        }

        private void lvServerList_ScreenTipNeeded(object sender, Telerik.WinControls.ScreenTipNeededEventArgs e)
        {
            // Pass along hover reason to the tooltip of the Version Cell so the user knows the server list cannot be connected to, and why
            if (e.Item is DetailListViewDataCellElement element && element.Data.Name == "Version")
            {
                var serverInfo = (element.Row.DataBoundItem as ServerConnectionItem);

                var toolTipText = serverInfo?.GetToolTipText();

                if (!String.IsNullOrEmpty(toolTipText))
                {
                    var screenTipElement = new RadOffice2007ScreenTipElement();

                    screenTipElement.MainTextLabel.Text = toolTipText;
                    screenTipElement.CaptionLabel.Text  = String.Empty;
                    screenTipElement.MaxSize            = new System.Drawing.Size(300, 0);
                    screenTipElement.AutoSize           = true;

                    e.Item.ScreenTip = screenTipElement;
                }
            }
        }

        private void lvServerList_VisualItemFormatting(object sender, ListViewVisualItemEventArgs e)
        {
            // Color background to give visual indication for version updates or current connection

            if (e.VisualItem?.Data?.DataBoundItem is ServerConnectionItem serverConnectionItem)
            {
                e.VisualItem.DrawFill = true;

                if (serverConnectionItem.NeedsUpdate)
                {
                    e.VisualItem.BackColor = frameUpdateColor;
                }
                else if (serverConnectionItem.Address.ToString() == CurrentServer)
                {
                    e.VisualItem.BackColor = currentServerColor;
                }
                else
                {
                    e.VisualItem.ResetValue(LightVisualElement.DrawFillProperty, Telerik.WinControls.ValueResetFlags.Local);
                    e.VisualItem.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
                }
            }
        }

        private void lvServerList_ColumnCreating(object sender, ListViewColumnCreatingEventArgs e)
        {
            switch (e.Column.FieldName)
            {
                case "Address":
                    e.Column.HeaderText = "IP Address";
                    e.Column.Width = 92;
                    break;
                case "Version":
                    e.Column.HeaderText = "Version";
                    e.Column.Width = 70;
                    break;
                case "Name":
                    e.Column.HeaderText = "Name";
                    e.Column.Width = 120;
                    break;
                default:
                    e.Column.Visible = false;
                    break;
            }
        }
    }
}
#endif
