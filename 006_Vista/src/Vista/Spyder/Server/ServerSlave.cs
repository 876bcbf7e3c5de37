using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

using Janus.Windows.UI.CommandBars;

using Vista.Diagnostics;
using FenvoRix;
using Vista.IO.USB;
using Vista.Controls.Diagnostics.LLDiag;
using Vista.SystemManager;
using Calrevel.Spyder.Server;

namespace Vista.Spyder.Server
{
    /// <summary>
    /// Form that starts a slave system manager during initialization, offers a low-level
    /// diagnostics dialog over its USB link, and closes itself when that manager asks the
    /// application to shut down.
    /// </summary>
    public class ServerSlave : ServerBase
    {
        /// <summary>
        /// Stays null if initSystem refused to start, so every later use checks it first.
        /// </summary>
        private SystemMgrSlave slave;

        private System.ComponentModel.IContainer components;

        public ServerSlave()
            : base()
        {
            InitializeComponent();
        }

        public ServerSlave(SystemConfigFile config)
            : base(config)
        {

            InitializeComponent();
            // The title shows the configured frame ID and the locally found version.
            this.Text = "Spyder Slave Frame: " + config.FrameID +
                " Version: " + VersionPathUtility.GetLocalVersion();
        }

        protected override void init_DoWork(object sender, DoWorkEventArgs e)
        {
            this.initSystem();
        }
        #region Command Events

        protected override void cmdMgr_CommandClick(object sender, CommandEventArgs e)
        {
            string key = e.Command.Key;
            switch (key)
            {
                case "cmdLLDiag":
                    // The command is ignored until a slave manager exists and exposes a USB
                    // connection.
                    if (slave != null && slave.USB != null)
                    {
                        MainForm llDiag = new MainForm();

                        llDiag.Startup(slave.USB);
                        // ShowDialog blocks this form until the diagnostics window closes.
                        llDiag.ShowDialog();
                    }
                    break;
                default:
                    // Other command keys are handled by the base form.
                    base.cmdMgr_CommandClick(sender, e);
                    break;
            }
        }

        #endregion
        protected override void initSystem()
        {
            // Cannot have a slave frame with a virtual HAL
            if (config == null || config.HalType == HardwareType.Virtual)
            {
                TraceQueue.Trace("Cannot Have a Slave Frame with HAL type Virtual ", TracingLevel.Error, this);
                return;
            }
            this.slave = new SystemMgrSlave();
            // Subscribing before Startup ensures a shutdown request raised during startup still
            // closes the form.
            slave.ShutdownApp += new EventHandler(slave_ShutdownApp);
            this.slave.Startup();
        }

        void slave_ShutdownApp(object sender, EventArgs e)
        {
            // ShutdownApp may be raised off the UI thread, so Close is queued onto the form's
            // thread when a handle exists and marshalling is needed.
            if(this.Created && this.InvokeRequired)
                this.BeginInvoke(new MethodInvoker(this.Close));
            else
                this.Close();
        }

        /// <summary>
        /// Nothing is done once initialization completes.
        /// </summary>
        protected override void init_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        protected override void shutdown_DoWork(object sender, DoWorkEventArgs e)
        {
            // The exit code is set to zero before the slave manager is shut down.
            Environment.ExitCode = 0;
            if (this.slave != null)
            {
                slave.Shutdown();
            }
        }
		
		 /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here, and only during explicit disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "ServerSlave";
		}

        #endregion
    }
}
