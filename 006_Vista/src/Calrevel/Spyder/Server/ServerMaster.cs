/*
 * Concrete server window built on ServerBase. The init worker runs initSystem, which checks the
 * USB link and creates and starts the system manager. It then waits until the network and remoting
 * interface are up, subscribes to the manager's shutdown request and checks the license, starting
 * a loop that keeps a missing-license message on the front panel while running is true. The
 * shutdown worker saves and shuts down the manager when the form closes. Command bar clicks open
 * diagnostic windows against the manager, and the title bar shows frame, version, build and
 * resource counts.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using FenvoRix;
using Vista.Controls.Diagnostics;
using Vista.Diagnostics;
using Vista.IO.USB;
using Vista.Licensing;
using Vista.SystemManager;
using Janus.Windows.UI.CommandBars;

namespace Calrevel.Spyder.Server
{
	/// <summary>
	/// Summary description for ServerMaster.
	/// </summary>
	public class ServerMaster : ServerBase
	{
        /// <summary>
        /// Null until initSystem creates it, after a failed USB check, and after a successful
        /// shutdown; the command handler and shutdown worker check for null.
        /// </summary>
        protected SystemMgr sys;

        #region Form Designer Code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ServerMaster()
		{
            // Required for Windows Form Designer support
			InitializeComponent();
		}

        public ServerMaster(SystemConfigFile config)
            : base(config)
        {
            // Required for Windows Form Designer support
			InitializeComponent();

            // sys is still null here, so the title shows Unknown build and -1 inputs and outputs
            // until initSystem refreshes it.
            setTitleBar();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "ServerMaster";
        }

        #endregion

        #region Form Code

        /// <summary>
        /// Runs on the init worker thread. When the USB check fails it returns before creating the
        /// manager, so sys stays null and the command bar and shutdown worker leave it alone.
        /// </summary>
        protected override void initSystem()
        {
            if (!isUSBLinkAvailable())
            {
                TraceQueue.Trace("Unable to start, USB device is not available.", TracingLevel.Warning, this);
                return;
            }

            sys = new SystemMgr();

			sys.Post();

			// The title refresh that follows runs after these calls, so sys is set and its counts
			// appear in the title.
			sys.AppInit();

            // Update the title bar...
            setTitleBar();

            // Wait here until the network is up (or forever...)
            bool first = true;
            // The remoting interface is started only once a network connection is seen. Success on
            // the first pass breaks with no front panel writes. Each failed pass writes
            // NetworkError and waits one second, and a later success writes NetworkSuccess then
            // Status. There is no other exit, so the init worker stays busy until this succeeds.
            while (true)
            {
                if (Vista.Net.Utilities.NetworkConnectionAvailable() && sys.StartupRemotingInterface() == true)
                {
                    // Network is connected, remoting interface started...
                    if (first) break;

                    // Connected after a retry, so clear the screen...
                    sys.HAL.WriteFrontPanelMessage(FrontPanelDisplayCommand.NetworkSuccess);

                    // and resume the login screen...
                    sys.HAL.WriteFrontPanelMessage(FrontPanelDisplayCommand.Status);

                    break;
                }

                first = false;

                // Let the front panel know we're not on the network.
                sys.HAL.WriteFrontPanelMessage(FrontPanelDisplayCommand.NetworkError);

                System.Threading.Thread.Sleep(1000);
            }

            // Subscribe to shutdown
            sys.ShutdownApp += new System.EventHandler(sys_ShutdownApp);

            // Check for Version 3 and License...
            SpyderLicensedOptions options = sys.HAL.GetLicensedOptions();
            // A missing options object or a disabled Version3 flag is only reported.
            // Initialization still completes, and the message loop starts on a thread pool thread.
            if (options == null ||
                options.Version3 == false)
            {
                TraceQueue.Trace("License file missing or Version 3 software not enabled.", TracingLevel.Error, this);

                ThreadPool.QueueUserWorkItem(new WaitCallback(displayMissingLicenseMessageForever));
            }
        }

        /// <summary>
        /// Displays the license-code missing front panel message in a loop
        /// until the app goes away.  Whenever the front panel returns to the
        /// prompt, the license message is shown again.
        /// </summary>
        /// <param name="state"></param>
        private void displayMissingLicenseMessageForever(object state)
        {
            // The HAL is captured once, so clearing sys during shutdown does not affect it. Every
            // five seconds while running is true, the license message is written whenever the
            // front panel last showed Status; the loop ends when FormClosing clears running or on
            // any exception.
            try
            {
                HALBase hal = sys.HAL;
                while(running)
                {
                    if(hal.LastFrontPanelMsg == FrontPanelDisplayCommand.Status)
                    {
                        hal.WriteFrontPanelMessage(FrontPanelDisplayCommand.MissingLicense);
                    }
                    Thread.Sleep(5000);
                }
            }
            catch
            {
                // We just assume we're out of whack because of the application has
                // shut itself down, etc.
                //
                TraceQueue.Trace("Exception displaying license front panel msg.  Exiting loop.", TracingLevel.Warning, this);
            }
        }

        /// <summary>
        /// When called from another thread after the handle exists, Close is queued to the UI
        /// thread with BeginInvoke and this returns without waiting. Close then raises FormClosing,
        /// which runs the shutdown worker.
        /// </summary>
        private void sys_ShutdownApp(object sender, System.EventArgs e)
        {
            // Shuts down the application.  Potentially invoked from
            // several different points in the system (alarm system,
            // remote interface shutdown, etc.)
            //
            if (this.Created && this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Close));
                return;
            }
            Close();
        }

        #endregion

        #region Background Worker 

        protected override void init_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            initSystem();
        }

        protected override void init_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            
        }

        protected override void shutdown_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (sys != null)
            {
                try
                {
                    // Save comes before Shutdown. sys is cleared only when both succeed; an
                    // exception leaves it set and is only traced.
                    sys.Save();
                    sys.Shutdown();
                    sys = null;
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception saving and shutting down form: " + ex.Message, TracingLevel.Warning, this);
                }
            }
        }
        #endregion Background Worker

        #region Command Bar Methods

        /// <summary>
        /// Command keys match those set in ServerBase's designer code. Any other key falls back to
        /// the base not-implemented message, and nothing happens while sys is null.
        /// </summary>
        protected override void cmdMgr_CommandClick(object sender, CommandEventArgs e)
        {
            if (sys == null) return;

            if(e.Command.Key == "cmdLLDiag")
            {
                int busIndex = 0;
                int busCount = sys.GetBusDeviceCount();

                // With more than one bus device, the user picks an index from 0 to count minus 1,
                // for example 0 to 2 for three devices. With zero or one device, index 0 is used,
                // and cancelling the dialog aborts.
                if (busCount > 1)
                {
                    SelectDeviceIndexForm sDIF = new SelectDeviceIndexForm();
                    sDIF.Maximum = busCount - 1;
                    if (sDIF.ShowDialog(this) != DialogResult.OK) return;
                    busIndex = sDIF.Value;
                }

                IUSBInterface bus = sys.GetBus(busIndex);
                if (bus == null)
                {
                    MessageBox.Show(this, "Unable to open dialog, becuase USB connection is not available.", 
                        "Unable to Start", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                Vista.Controls.Diagnostics.LLDiag.MainForm m = new Vista.Controls.Diagnostics.LLDiag.MainForm();
                m.Startup(bus);
                m.Show(this);
            }
            else if (e.Command.Key == "cmdProdDiag")
            {
                SpiderDiagnosticsForm prodDiag = new SpiderDiagnosticsForm();
                prodDiag.Startup(sys, null);
                prodDiag.Show(this);
            }
            else if (e.Command.Key == "cmdHardwareExplorer")
            {
                // Only Spider0806 and Cricket hardware get an explorer window; any other hardware
                // type ignores the click.
                if (sys.HardwareType == HardwareType.Spider0806)
                {
                    SpiderHardwareExplorer explorer = new SpiderHardwareExplorer();
                    explorer.Startup(sys);
                    explorer.Show(this);
                }
                else if (sys.HardwareType == HardwareType.Cricket)
                {
                    CricketHardwareExplorer explorer = new CricketHardwareExplorer(sys);
                    explorer.Show(this);
                }
            }
            else
                base.cmdMgr_CommandClick(sender, e);
        }

        #endregion Command Bar Methods

        #region Utility Methods

        /// <summary>
        /// When called from the worker thread after the handle exists, it re-runs itself
        /// synchronously on the UI thread via Invoke. Each value keeps its default if its source is
        /// null or an exception stops the try block part-way.
        /// </summary>
        protected void setTitleBar()
        {
            if (this.InvokeRequired && this.Created)
            {
                Invoke(new MethodInvoker(setTitleBar));
                return;
            }

            string frameID = "Unknown";
            string buildRev = "Unknown";
            int inputResources = -1;
            int outputResources = -1;

            try
            {
                if (config != null)
                {
                    frameID = config.FrameID.ToString();
                }

                if (sys != null)
                {
                    buildRev = (527).ToString();
                    // Two layers are subtracted from the manager's count, so 10 layers show as 8
                    // inputs.
                    inputResources = sys.GetLayerCount() - 2;
                    outputResources = sys.GetOutputCount();
                }
            }
            catch { }

            this.Text = string.Format("Frame: {0} Version: {1} Build: {2} ({3} inputs, {4} outputs)",
                frameID,
                VersionPathUtility.GetLocalVersion(),
                buildRev, inputResources, outputResources);
        }

        /// <summary>
        /// Reads a fresh SystemConfigFile rather than the config field, and only Cricket hardware
        /// is probed; every other type returns true. The link counts as available when bit 0x02 of
        /// PortC is set, so 0x06 gives true and 0x05 false. Any exception gives false, and the
        /// finally block shuts the USB object down whenever it was created.
        /// </summary>
        protected bool isUSBLinkAvailable()
        {
            SystemConfigFile config = new SystemConfigFile();
            if (config.HalType == HardwareType.Cricket)
            {
                Vista.HAL.Cricket.CricketUSB usb = null;
                try
                {
                    usb = new Vista.HAL.Cricket.CricketUSB();
                    usb.Startup();

                    byte value = usb.PortC;

                    TraceQueue.Trace("PortC value is " + value, TracingLevel.Information, this);

                    return (value & 0x02) > 0;
                }
                catch (Exception e)
                {
                    TraceQueue.Trace("Exception opening USB interface: " + e.Message, TracingLevel.Error, this);
                    return false;
                }
                finally
                {
                    if (usb != null)
                        usb.Shutdown();
                }
            }
            return true;
        }

        #endregion Utility Methods
	}
}
