using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Telerik.WinControls.ThemeResources;

using Vista.Controls.ControlBaseClasses;
using Vista.Diagnostics;

using Telerik.WinControls.UI;
using System.ComponentModel;




namespace Vista.Controls.Forms {
    /// <summary>
    /// Runs Command on a pool thread while showing a modal progress bar, and closes itself by
    /// setting DialogResult when the work ends. Progress comes either from timer ticks
    /// (IsAsyncProgress) or from ProgressPosted percentages.
    /// </summary>
    public class BusyDialog : ZenrolioRadForm {
        private const int StepSize = 1;
        /// <summary>
        /// Past SmartStepStart (50%) the timer-driven bar slows down. Each further 20% adds one
        /// skipped tick per step. At 75%: 0.25 &gt; 0 and 0.25 &gt; 0.2 give 2 skips, so the bar
        /// moves on one tick in three.
        /// </summary>
        private const float SmartStepDivision = 0.2f;
        private const float SmartStepStart = 0.5f;

        private enum HookOption {
            HookEvents,
            UnhookEvents
        }

        private Stopwatch _stopwatch;
        private System.Windows.Forms.Timer _refreshTimer;

        #region Member Variables

        private ZenrolioRadLabel lblTask;
        private RadProgressBar progressBar;
        public WaitCallback Command;
        int stepsSinceLastIncrement = 0;
        bool isDisposing = false;
        Exception commandError = null;
        #endregion
        #region Properties & Constructor

        private System.ComponentModel.Container components = null;
        public BusyDialog() {
            InitializeComponent();
            _stopwatch = new Stopwatch();
            _refreshTimer = new System.Windows.Forms.Timer();
            _refreshTimer.Tick += new EventHandler(refreshTimer_Tick);
        }

        /// <summary>
        /// Aliased for the .Net native try/finally/dispose design pattern and to standardize the use of this dialog.
        /// </summary>
        /// <param name="parentForm">(optional) If not supplied, the dialog will be centered on the screen. Otherwise the dialog will be centered over the supplied parentForm.</param>
        /// <param name="methodDelegate">(required) The method to invoke asynchroniously with the BusyDialog.</param>
        /// <param name="dialogMessage">(required) The text to display in the BusyDialog caption area.</param>
        /// <param name="estimatedTime">(required) The estimated amount of time, in seconds, that the 'methodDelegate' method will take to run. This is used to calculate the smartstep progress bar.</param>
        /// <param name="sender">(optional) The object calling this method that is supplying async messages and progress updates. This object must implement one of the following interface: IAsyncResponse or IAsyncMessageOnly.</param>
        /// <param name="forceAsyncProgress">(optional) Setting this value to true will force the BusyDialog to operate as a progress bar dialog as if it where supplied the sender object instead of as an indeterminate progress bar dialog derived from estimated time.</param>
        public static void Show(IWin32Window parentForm, WaitCallback methodDelegate, string dialogMessage, int estimatedTime, object state, object sender = null, bool forceAsyncProgress = false) {
            using (BusyDialog busyDlg = new BusyDialog()) {
                busyDlg.Command = methodDelegate;
                busyDlg.StartPosition = (parentForm == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent);
                busyDlg.CommandStateObject = state;
                busyDlg.Message = dialogMessage;
                // The setter ignores zero or negative values, so those keep the default of 60
                // seconds.
                busyDlg.MaxTime = estimatedTime;
                busyDlg.IsAsyncProgress = forceAsyncProgress;
                busyDlg.MessageCallback = sender as IAsyncMessageOnly;
                // A sender may implement either interface. setEventHooks uses CommandCallback when
                // both are set.
                busyDlg.CommandCallback = sender as IAsyncResponse;
                busyDlg.ShowDialog(parentForm);
            }
            // Processes pending window messages before control returns to the caller.
            Application.DoEvents();
        }

        private void setCursor(Cursor newCursor) {
            if (!Created)
                return;
            if (InvokeRequired)
                Invoke(new Action(() => Cursor = newCursor));
            else
                Cursor = newCursor;
        }

        /// <summary>
        /// Normally called on the worker thread as the AsyncCallback, then rerun on the UI thread. The timer path passes null
        /// instead. The bar is filled one step at a time so it visibly reaches the end. The
        /// isDisposing check stops the loop once the form is going away.
        /// </summary>
        private void methodFinished(IAsyncResult ar) {
            if (ar != null) {
                try {
                    Command.EndInvoke(ar);
                } catch (Exception ex) {
                    commandError = ex;
                    TraceQueue.Error(typeof(BusyDialog), ex, "The busy dialog's command failed.");
                }
            }
            if (InvokeRequired) {
                if (!isDisposing)
                    BeginInvoke(new Action(() => methodFinished(null)));
                return;
            }
            _refreshTimer.Stop();
            _stopwatch.Stop();

            while (!isDisposing && (progressBar.Value1 != progressBar.Maximum))
                incrementProgressBar(false);

            if (CommandCallback != null) {
                CommandCallback.MessagePosted -= new MessagePostedHandler(async_MessagePosted);
                CommandCallback.ProgressPosted -= new ProgressPostedHandler(async_ProgressPosted);
            }

            Thread.Sleep(33);  //Let the progress bar visiably complete

            setCursor(System.Windows.Forms.Cursors.Arrow);
            DialogResult = (commandError == null ? DialogResult.OK : DialogResult.Abort);
        }

        public int MaxTime {
            get { return maxTime; }
            set {
                if (value != maxTime && value > 0) {
                    //Refresh timer moves the progress bar one step with each timer tick.
                    //We need to set the interval to accuratly meet the estimated time.
                    int refreshTime = 1000 * value / (progressBar.Maximum - progressBar.Minimum);
                    if (refreshTime > 0) _refreshTimer.Interval = refreshTime;
                    else _refreshTimer.Interval = 1;
                    maxTime = value;
                }
            }
        }

        public bool IsAsyncProgress { get; set; }

        public string Message {
            get { return lblTask.Text; }
            set { lblTask.Text = value; }
        }
        int maxTime = 60;

        /// <summary>
        /// If the object sent from BusyDialog.Show is IAsyncResponse then CommandCallback will be set to it.
        /// </summary>
        public IAsyncResponse CommandCallback { get; set; }

        /// <summary>
        /// If the object sent from BusyDialog.Show is IAsyncMessageOnly then this will do nothing except update the message text on the busy dialog form.
        /// The progress will be the smart step indeterminate version.
        /// </summary>
        public IAsyncMessageOnly MessageCallback { get; set; }
        public object CommandStateObject { get; set; }
        protected override void Dispose(bool disposing) {
            // Set before disposing, so worker-thread calls to incrementProgressBar and the fill
            // loop stop before the controls go away.
            isDisposing = true;
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BusyDialog));
            this.lblTask = new ZenrolioRadLabel();
            this.progressBar = new RadProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.progressBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTask
            // 
            this.lblTask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTask.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblTask.Font = new System.Drawing.Font(Vista.Controls.MainApplicationFont.MainFont.FontFamily, 9F);
            this.lblTask.Location = new System.Drawing.Point(8, 8);
            this.lblTask.Name = "lblTask";
            this.lblTask.Size = new System.Drawing.Size(344, 23);
            this.lblTask.TabIndex = 1;
            this.lblTask.Text = "What I'm Doing";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(11, 35);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(341, 23);
            this.progressBar.TabIndex = 2;
            this.progressBar.ThemeName = "CustomDarkTheme";

            // 
            // BusyDialog
            // 
            this.ClientSize = new System.Drawing.Size(358, 68);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblTask);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BusyDialog";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.Text = "Working...";
            this.ThemeName = "CustomDarkTheme";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BusyDialog_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BusyDialog_FormClosed);
            this.Load += new System.EventHandler(this.BusyDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.progressBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        private void BusyDialog_Load(object sender, EventArgs e) {
            setCursor(Cursors.WaitCursor);

            if (Command != null) {
                // Hooked before the work starts, so early messages and progress are not missed.
                setEventHooks(HookOption.HookEvents);


                if (IsAsyncProgress) {
                    // Recomputed on load, because the setter skips a value equal to the current
                    // one (the default of 60).
                    int refreshTime = (int)(MaxTime / (float)progressBar.Maximum * 1000.0f);
                    if (refreshTime <= 0) refreshTime = 1;
                    _refreshTimer.Interval = refreshTime;
                    _refreshTimer.Start();
                    _stopwatch.Start();
                }

                // The state object is passed to the command. methodFinished is called on
                // completion.
                Command.BeginInvoke(CommandStateObject, new AsyncCallback(methodFinished), null);
            }
        }
        #endregion

        private void incrementProgressBar(bool useSmartIncrement) {
            if (!Created || IsDisposed || isDisposing)
                return;

            // Invoke is synchronous, so callers that loop on Value1 see the new value on the next
            // check.
            if (InvokeRequired)
                Invoke(new Action(() => incrementProgressBar(useSmartIncrement)));
            else {
                progressBar.Refresh();

                bool incrementBarFlag = false;
                if (useSmartIncrement) {
                    int smartStepsCount = 0;
                    // Fraction of the range completed, from 0 to 1.
                    float currentProgress = (float)( progressBar.Value1 - progressBar.Minimum ) / ( progressBar.Maximum - progressBar.Minimum );
                    while (currentProgress - SmartStepStart > SmartStepDivision * smartStepsCount)
                        smartStepsCount++;
                    // Skips smartStepsCount ticks between moves. Below 50% the count is 0, so
                    // every tick moves the bar.
                    if (stepsSinceLastIncrement < smartStepsCount)
                        stepsSinceLastIncrement++;
                    else
                        incrementBarFlag = true;
                } else {
                    incrementBarFlag = true;
                }

                if (incrementBarFlag) {
                    // Clamped so a step never passes Maximum.
                    progressBar.Value1 = ( progressBar.Value1 + StepSize > progressBar.Maximum ? progressBar.Maximum : progressBar.Value1 + StepSize );
                    stepsSinceLastIncrement = 0;
                    progressBar.Refresh();
                }
            }
        }

        private void refreshTimer_Tick(object sender, EventArgs e) {
            if (_stopwatch.Elapsed.TotalSeconds > MaxTime)
                methodFinished(null);
            else {
                // Restarting the timer measures the next interval from the end of this step.
                _refreshTimer.Stop();
                incrementProgressBar(true);
                _refreshTimer.Start();
            }
        }
        #region IAsyncCommandCallback Handlers

        private void async_MessagePosted(string NewMessage) {
            if (InvokeRequired)
                Invoke(new Action(() => Message = NewMessage));
            else
                Message = NewMessage;
        }
        private void async_ProgressPosted(int PercentComplete) {
            // Scales the percentage to the bar range. For example, 50% of a range of 200 gives
            // 100. Lower values than the current bar are ignored, because the bar only moves
            // forward.
            float TotalProgress = (progressBar.Maximum - progressBar.Minimum) / 100f;
            int progress = (int)(PercentComplete * TotalProgress);
            while (progressBar.Value1 < progress)
                incrementProgressBar(false);
        }

        #endregion

        private void BusyDialog_FormClosing(object sender, FormClosingEventArgs e) {
            // Detaches the handlers so a sender that outlives the dialog stops calling into it.
            setEventHooks(HookOption.UnhookEvents);
        }

        private void setEventHooks(HookOption hookOption) {
            if (CommandCallback != null) {
                if (hookOption == HookOption.HookEvents) {
                    CommandCallback.MessagePosted += new MessagePostedHandler(async_MessagePosted);
                    CommandCallback.ProgressPosted += new ProgressPostedHandler(async_ProgressPosted);
                } else if (hookOption == HookOption.UnhookEvents) {
                    // Removal works with new delegate instances, because delegates with the same
                    // target and method compare equal.
                    CommandCallback.MessagePosted -= new MessagePostedHandler(async_MessagePosted);
                    CommandCallback.ProgressPosted -= new ProgressPostedHandler(async_ProgressPosted);
                }
            } else if (MessageCallback != null) {
                if (hookOption == HookOption.HookEvents) {
                    MessageCallback.MessagePosted += new MessagePostedHandler(async_MessagePosted);
                } else if (hookOption == HookOption.UnhookEvents) {
                    MessageCallback.MessagePosted -= new MessagePostedHandler(async_MessagePosted);
                }
            }
        }

        private void BusyDialog_FormClosed(object sender, FormClosedEventArgs e) {
            Application.DoEvents();
        }
    }
}
