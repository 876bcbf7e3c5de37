using System;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using FenvoRix;
using Vista.Controls.Diagnostics;
using Vista.Diagnostics;
using Janus.Windows.UI.CommandBars;
using Vista.Net;
using Microsoft.Win32;

namespace Calrevel.Spyder.Server
{
    public class ServerBase : Form
    {
        /// <summary>
        /// Set by the -i switch or the I-then-M key sequence, and applied through setDebugMode at
        /// the end of Load.
        /// </summary>
        protected bool debugMode = false;
        protected SystemConfigFile config;
        private System.ComponentModel.IContainer components;
        protected System.ComponentModel.BackgroundWorker init;
        protected System.ComponentModel.BackgroundWorker shutdown;
        private Janus.Windows.UI.CommandBars.UICommandManager cmdMgr;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBar1;
        private Janus.Windows.UI.CommandBars.UICommand cmdLLDiag1;
        private Janus.Windows.UI.CommandBars.UICommand cmdProdDiag1;
        private Janus.Windows.UI.CommandBars.UICommand cmdLLDiag;
        private Janus.Windows.UI.CommandBars.UICommand cmdProdDiag;
        private Vista.Controls.Diagnostics.AlertViewer alertViewer;
        private Janus.Windows.UI.CommandBars.UICommand Separator2;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;
        private Janus.Windows.UI.CommandBars.UICommand cmdHardwareExplorer1;
        private Janus.Windows.UI.CommandBars.UICommand cmdHardwareExplorer;

        /// <summary>
        /// Becomes true only after Load passes the single-instance check, and false when closing
        /// begins; background loops in subclasses poll it to know when to stop.
        /// </summary>
        protected bool running { get; private set; }

        public ServerBase() : this(new SystemConfigFile()) {}

        /// <summary>
        /// Name of key-combo used to change tracing components into glass mode.
        /// </summary>
        protected string diagKey = string.Empty;
        #region Form Code

        public ServerBase(SystemConfigFile config)
        {
            this.config = config;
            InitializeComponent();
        }

        /// <summary>
        /// Determines whether or not another instance of this process is already running.
        /// This method returns true when another instance of this process name/PID is found.
        /// </summary>
        protected bool AnotherInstanceRunning
        {
            get
            {
                // The executing assembly's name is used as the process name, so any process with
                // that name but a different ID counts as another instance.
                string processName = Assembly.GetExecutingAssembly().GetName().Name;
                Process thisProcess = Process.GetCurrentProcess();

                Process[] processes = Process.GetProcessesByName(processName);

                if (processes == null)
                   return false;
                else
                    foreach (Process p in processes)
                        if (p.Id != thisProcess.Id)
                            return true;
                // When the name search finds no other process, the answer is left to MonoProcesses
                // with the same name and the current ID.
                return MonoProcesses.AnotherInstanceRunning(processName, thisProcess.Id);
            }
        }

        /// <summary>
        /// Examines command-line arguments (if any) in application load.
        /// </summary>
        protected void parseCommandLineArguments()
        {
            // The comparison ignores case, so -I also works. Any other argument, including the
            // executable path that comes first, is ignored, and the switch can only turn debug
            // mode on.
            string[] args = Environment.GetCommandLineArgs();
            if (args == null) return;

            foreach (string arg in args)
            {
                if (string.Compare(arg, "-i", true) == 0)
                    debugMode = true;
            }
        }

        /// <summary>
        /// Enabling shows the command bar, which the designer hides, and raises alert detail to
        /// Success; disabling hides the bar but leaves the alert level unchanged.
        /// </summary>
        protected virtual void setDebugMode(bool debugEnabled)
        {
            this.debugMode = debugEnabled;
            uiCommandBar1.Visible = debugEnabled;

            if (debugEnabled)
            {
                alertViewer.TraceLevel = TracingLevel.Success;
                this.Invalidate();
            }
        }

        /// <summary>
        /// DoWork overrides run on a thread pool thread, while RunWorkerCompleted is raised on the
        /// thread that started the worker, here the UI thread in Load or FormClosing.
        /// </summary>
        protected virtual void init_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) { }

        protected virtual void init_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) { }

        protected virtual void shutdown_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) { }

        protected virtual void shutdown_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) { }

        protected void serverBase_Load(object sender, EventArgs e)
        {
            // Check for another process instance on this computer...
            if (AnotherInstanceRunning)
            {
                TraceQueue.Trace("Another instance of Server is already running.  Exiting...", TracingLevel.Warning, this);
                // Exit ends the message loop, and the return skips all setup, so running stays
                // false and no init worker starts.
                Application.Exit();
                return;
            }
            else
                running = true;

            // Set process priority...
            Process thisProcess = Process.GetCurrentProcess();
            thisProcess.PriorityClass = System.Diagnostics.ProcessPriorityClass.High;

            // Configure the system logs for automatic overflow with buffering expansion...
            if (!EventLogHelper.ConfigureAllSystemLogs(System.Diagnostics.OverflowAction.OverwriteAsNeeded, 2048))
            {
                TraceQueue.Trace("Failed to set overflow policy on event log(s).  Check event log settings manually.", TracingLevel.Warning, this);
            }

            // Remove the ForceLogon registry key (if present)
            removeForceLogonRegistryKey();

            // Set up tracing...
            alertViewer.Startup(null);
            // Tracing starts at Success detail and keeps 500 messages;
            // SetTracingLevelAfterInactivity then drops it to Warning, with 20 passed as its
            // inactivity setting.
            alertViewer.TraceLevel = TracingLevel.Success;
            alertViewer.MessageCount = 500;
            alertViewer.SetTracingLevelAfterInactivity(TracingLevel.Warning, 20);

            TraceQueue.Trace("Server Application Starting...", TracingLevel.Information, this);

            // Parse command-line argument overrides...
            TraceQueue.Trace("Parsing command line options (if present)...", TracingLevel.Information, this);
            // Arguments are parsed before the setDebugMode call at the end of Load, so -i takes
            // effect on that first call.
            parseCommandLineArguments();

            // Initialize the system...
            if (!init.IsBusy)
            {
                TraceQueue.Trace("Initializing System...", TracingLevel.Information, this);
                init.RunWorkerAsync();
            }
            else
                TraceQueue.Trace("Initialization worker is busy.  Skipping initialization.", TracingLevel.Warning, this);
            setDebugMode(debugMode);
        }

        protected virtual void initSystem() { }

        protected void serverBase_KeyDown(object sender, KeyEventArgs e)
        {
            // Intentionally obfuscated.
            //
            if (e.KeyCode == Keys.I)
                diagKey = "I";
            else if (e.KeyCode == Keys.M && diagKey == "I")
                diagKey = "IM";
            else
                diagKey = string.Empty;

            if (diagKey == "IM")
                setDebugMode(true);
        }

        private void serverBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close while the shutdown worker is already busy returns at once, without starting
            // it again or waiting for it.
            if (shutdown.IsBusy)
                return;

            running = false;
            shutdown.RunWorkerAsync();
            // Running is cleared first so subclass loops can end. The UI thread then sleeps in 100
            // ms steps and pumps messages, so work marshalled to it, such as Invoke calls and the
            // worker's completed event, can still run; a plain blocking wait would stall those.
            while (shutdown.IsBusy)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }

            // The alert viewer is stopped only after shutdown finishes, so traces written during
            // shutdown can still be shown.
            if (alertViewer != null)
            {
                alertViewer.Shutdown();
                alertViewer = null;
            }
        }

        /// <summary>
        /// Deletes the ForceLogon registry key in HKLM/Windows NT/CurrentVersion/Winlogon
        /// </summary>
        private void removeForceLogonRegistryKey()
        {
            try
            {
                // The key is opened writable. If any key along the path is missing, OpenSubKey
                // returns null and the next call throws, which the catch traces as a warning.
                RegistryKey regWinlogon = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("Microsoft").OpenSubKey("Windows NT").OpenSubKey("CurrentVersion").OpenSubKey("Winlogon",true);

                // This method will NOT throw an exception if the value doesn't exist...
                // This method will also NOT throw an exception if the user lacks appropriate credentials,
                // it merely fails and the value remains.
                //
                regWinlogon.DeleteValue("ForceAutoLogon", false);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace(string.Format("{0} removing ForceAutoLogon registry key: {1}", ex.GetType().Name, ex.Message),
                    TracingLevel.Warning,this);
            }

        }

        #region Command Bar Methods

        protected virtual void cmdMgr_CommandClick(object sender, CommandEventArgs e)
        {
            MessageBox.Show(this, "The selected command, " + e.Command.Text + ", is not implemented.", "Unable to Process", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion Command Bar Methods

        #endregion Form Code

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the hidden command bar with three commands, cmdLLDiag, cmdProdDiag and
        /// cmdHardwareExplorer, whose keys are the strings subclasses match in cmdMgr_CommandClick.
        /// It also wires the workers and the Load, FormClosing and KeyDown events to the handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.UI.CommandBars.UICommandCategory uiCommandCategory1 = new Janus.Windows.UI.CommandBars.UICommandCategory();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerBase));
            this.init = new System.ComponentModel.BackgroundWorker();
            this.shutdown = new System.ComponentModel.BackgroundWorker();
            this.cmdMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.uiCommandBar1 = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.cmdLLDiag1 = new Janus.Windows.UI.CommandBars.UICommand("cmdLLDiag");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdProdDiag1 = new Janus.Windows.UI.CommandBars.UICommand("cmdProdDiag");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdHardwareExplorer1 = new Janus.Windows.UI.CommandBars.UICommand("cmdHardwareExplorer");
            this.cmdLLDiag = new Janus.Windows.UI.CommandBars.UICommand("cmdLLDiag");
            this.cmdProdDiag = new Janus.Windows.UI.CommandBars.UICommand("cmdProdDiag");
            this.cmdHardwareExplorer = new Janus.Windows.UI.CommandBars.UICommand("cmdHardwareExplorer");
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.alertViewer = new Vista.Controls.Diagnostics.AlertViewer();
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            this.RightRebar1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.SuspendLayout();
            // 
            // init
            // 
            this.init.DoWork += new System.ComponentModel.DoWorkEventHandler(this.init_DoWork);
            this.init.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.init_RunWorkerCompleted);
            // 
            // shutdown
            // 
            this.shutdown.DoWork += new System.ComponentModel.DoWorkEventHandler(this.shutdown_DoWork);
            this.shutdown.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.shutdown_RunWorkerCompleted);
            // 
            // cmdMgr
            // 
            this.cmdMgr.BottomRebar = this.BottomRebar1;
            uiCommandCategory1.CategoryName = "Hidden";
            this.cmdMgr.Categories.AddRange(new Janus.Windows.UI.CommandBars.UICommandCategory[] {
            uiCommandCategory1});
            this.cmdMgr.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.cmdMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdLLDiag,
            this.cmdProdDiag,
            this.cmdHardwareExplorer});
            this.cmdMgr.ContainerControl = this;
            this.cmdMgr.Id = new System.Guid("b710d0fe-8a7b-48ad-9e7d-3227f8993fdc");
            this.cmdMgr.LeftRebar = this.LeftRebar1;
            this.cmdMgr.RightRebar = this.RightRebar1;
            this.cmdMgr.TopRebar = this.TopRebar1;
            this.cmdMgr.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdMgr_CommandClick);
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.cmdMgr;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 480);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(844, 0);
            // 
            // uiCommandBar1
            // 
            this.uiCommandBar1.CommandManager = this.cmdMgr;
            this.uiCommandBar1.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdLLDiag1,
            this.Separator2,
            this.cmdProdDiag1,
            this.Separator1,
            this.cmdHardwareExplorer1});
            this.uiCommandBar1.DockStyle = Janus.Windows.UI.CommandBars.BarsDockStyle.Right;
            this.uiCommandBar1.FloatingLocation = new System.Drawing.Point(835, 227);
            this.uiCommandBar1.FloatingSize = new System.Drawing.Size(110, 44);
            this.uiCommandBar1.Key = "CommandBar1";
            this.uiCommandBar1.Location = new System.Drawing.Point(0, 0);
            this.uiCommandBar1.Name = "uiCommandBar1";
            this.uiCommandBar1.RowIndex = 0;
            this.uiCommandBar1.Size = new System.Drawing.Size(28, 322);
            this.uiCommandBar1.Text = "CommandBar1";
            this.uiCommandBar1.Visible = false;
            // 
            // cmdLLDiag1
            // 
            this.cmdLLDiag1.FloatingBar = null;
            this.cmdLLDiag1.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdLLDiag1.Icon")));
            this.cmdLLDiag1.Key = "cmdLLDiag";
            this.cmdLLDiag1.Name = "cmdLLDiag1";
            // 
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.FloatingBar = null;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";
            // 
            // cmdProdDiag1
            // 
            this.cmdProdDiag1.FloatingBar = null;
            this.cmdProdDiag1.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdProdDiag1.Icon")));
            this.cmdProdDiag1.Key = "cmdProdDiag";
            this.cmdProdDiag1.Name = "cmdProdDiag1";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.FloatingBar = null;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // cmdHardwareExplorer1
            // 
            this.cmdHardwareExplorer1.FloatingBar = null;
            this.cmdHardwareExplorer1.Icon = ((System.Drawing.Icon)(resources.GetObject("cmdHardwareExplorer1.Icon")));
            this.cmdHardwareExplorer1.Key = "cmdHardwareExplorer";
            this.cmdHardwareExplorer1.Name = "cmdHardwareExplorer1";
            // 
            // cmdLLDiag
            // 
            this.cmdLLDiag.FloatingBar = null;
            this.cmdLLDiag.Key = "cmdLLDiag";
            this.cmdLLDiag.Name = "cmdLLDiag";
            this.cmdLLDiag.Text = "LL Diag";
            // 
            // cmdProdDiag
            // 
            this.cmdProdDiag.FloatingBar = null;
            this.cmdProdDiag.Key = "cmdProdDiag";
            this.cmdProdDiag.Name = "cmdProdDiag";
            this.cmdProdDiag.Text = "Production Diag";
            // 
            // cmdHardwareExplorer
            // 
            this.cmdHardwareExplorer.FloatingBar = null;
            this.cmdHardwareExplorer.Key = "cmdHardwareExplorer";
            this.cmdHardwareExplorer.Name = "cmdHardwareExplorer";
            this.cmdHardwareExplorer.Text = "Hardware Explorer";
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.cmdMgr;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 480);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBar1});
            this.RightRebar1.CommandManager = this.cmdMgr;
            this.RightRebar1.Controls.Add(this.uiCommandBar1);
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(816, 0);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(28, 480);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandManager = this.cmdMgr;
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(844, 0);
            // 
            // alertViewer
            // 
            this.alertViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.alertViewer.Location = new System.Drawing.Point(0, 0);
            this.alertViewer.Name = "alertViewer";
            this.alertViewer.Size = new System.Drawing.Size(816, 480);
            this.alertViewer.TabIndex = 2;
            // 
            // ServerBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(844, 480);
            this.Controls.Add(this.alertViewer);
            this.Controls.Add(this.RightRebar1);
            this.Controls.Add(this.TopRebar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "ServerBase";
            this.Text = "ServerBase";
            this.Load += new System.EventHandler(this.serverBase_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.serverBase_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.serverBase_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            this.RightRebar1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
