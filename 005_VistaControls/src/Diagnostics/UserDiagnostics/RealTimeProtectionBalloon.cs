/*
 * Shows a borderless, topmost popup that lists diagnostic warnings one at a time and fades in and
 * out. A picture box is also defined whose image follows a diagnostic status. Assigning
 * WarningMessages, or loading the form, rebuilds displayMessages, which maps a spaced title such
 * as "Frame Rate Warning" to a fixed description. The index selector picks which entry the two
 * labels show, and an empty list closes the form. Load places the popup at the lower right of the
 * primary screen and fades it in from a thread-pool worker. FormClosing fades it out and blocks
 * until the fade ends.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Text;

using Vista.SystemManager.Diagnostics;

using Vista.SystemManager.Diagnostics;
using Vista.Controls.ControlBaseClasses;

namespace Vista.Controls.Diagnostics.UserDiagnostics
{
    public class RealTimeProtectionBalloon : ZenrolioRadForm
    {
        #region events
        public event EventHandler UserDiagnosticsRequested;
        #endregion

        #region public properties
        /// <summary>
        /// Replacing the list rebuilds the display messages right away, and an empty list closes
        /// the form.
        /// </summary>
        public SortedList<DiagnosticType, DiagnosticStatus> WarningMessages
        {
            get { return warningMessages; }
            set
            {
                // This is a reference comparison, so adding to or removing from the same list
                // instance and assigning it again does not refresh the display.
                if (warningMessages != value)
                {
                    warningMessages = value;
                    updateDisplay(true);
                }
            }
        }

        public bool DontShowAgainChecked
        {
            get { return chkDontShowAgain.Checked; }
            set { chkDontShowAgain.Checked = value; }
        }
        #endregion

        #region private fields
        private SortedList<DiagnosticType, DiagnosticStatus> warningMessages = new SortedList<DiagnosticType, DiagnosticStatus>();
        /// <summary>
        /// Maps each title to its description. The SortedList orders entries by title, and
        /// indexSelector.CurrentIndex indexes into Keys in that order.
        /// </summary>
        private SortedList<string, string> displayMessages = new SortedList<string, string>();
        #endregion

        #region event triggers
        protected void OnUserDiagnosticsRequested(EventArgs e)
        {
            if (UserDiagnosticsRequested != null)
                UserDiagnosticsRequested(this, e);
        }
        #endregion

        #region constructors
        public RealTimeProtectionBalloon()
        {
            InitializeComponent();
        }
        #endregion

        #region UI management
        /// <summary>
        /// Pass false when only the selected index has changed, so the list is not rebuilt. Pass
        /// true after the warnings change.
        /// </summary>
        protected void updateDisplay(bool updateMessages)
        {
            if (updateMessages)
                updateDisplayMessages();

            if (displayMessages == null || displayMessages.Count == 0)
            {
                Close();
                return;
            }

            // Count is updated before CurrentIndex is read, so the selector reflects the rebuilt
            // list before its index is used on Keys.
            indexSelector.Count = displayMessages.Count;
            string pnlDescription = displayMessages.Keys[indexSelector.CurrentIndex];
            lblMainText.Text = pnlDescription;
            lblDescription.Text = displayMessages[pnlDescription];
        }

        /// <summary>
        /// Rebuilds displayMessages from scratch, with one entry for each key in warningMessages.
        /// The title comes from the type name, and the description comes from the fixed text chosen
        /// below.
        /// </summary>
        protected void updateDisplayMessages()
        {
            if (displayMessages == null)
                displayMessages = new SortedList<string, string>();

            displayMessages.Clear();

            foreach(DiagnosticType warningType in warningMessages.Keys)
            {
                DiagnosticStatus status = warningMessages[warningType];

                string displayText;
                if(warningType == DiagnosticType.Calibration)
                    displayText = "Module calibration failed to load or contains invalid data.";
                else if (warningType == DiagnosticType.StatusRefresh)
                    displayText = "Spyder is having trouble communicating with one or more modules.";
                else if(warningType == DiagnosticType.FirmwareExecution)
                    displayText = "Module firmware execution issues have been detected.";
                else if(warningType == DiagnosticType.FirmwareMatch)
                    displayText = "One or more modules are not running the correct firmware.";
                else if(warningType == DiagnosticType.FrameLock)
                    displayText = "The Genlock / Framelock signal is either missing or invalid.";
                else if(warningType == DiagnosticType.ModuleType)
                    displayText = "An invalid module configuration was detected.";
                else if(warningType == DiagnosticType.Temperature)
                    displayText = "One or more modules are experiencing abnormally high temperatures.";
                else if(warningType == DiagnosticType.VideoConnection)
                    displayText = "Video connection link(s) within system errors have been detected.";
                else if(warningType == DiagnosticType.FrameRate)
                    displayText = "Frame rate mismatch detected on module(s).";
                else if (warningType == DiagnosticType.FanSpeed)
                    displayText = "One or more fans are experiencing an abnormal RPM speed.";
                else
                {
                    // Types without their own text fall back to a description based only on the
                    // status.
                    if (status == DiagnosticStatus.Warning)
                        displayText = "A warning condition was detected by the real-time protection monitor."; 
                    else if (status == DiagnosticStatus.Error)
                        displayText = "An error condition was detected by the real-time protection monitor."; 
                    else
                        displayText = "An unexpected condition was detected by the real-time protection monitor."; 
                }
				// Splits the PascalCase type name by inserting a space before each capital after
				// the first. For example, "FirmwareMatch" becomes "Firmware Match".
				StringBuilder sb = new StringBuilder();
				string diagnosticType = warningType.ToString();
				for (int i = 0; i < diagnosticType.Length; i++)
				{
					char c = diagnosticType[i];

					if (i > 0 && char.IsUpper(c))
						sb.Append(' ');

					sb.Append(c);
				}
                // The key combines the spaced type with the status name. For example, FrameRate
                // with Warning gives "Frame Rate Warning".
                displayMessages.Add(string.Format("{0} {1}",sb.ToString(),status), displayText);
            }
        }

        /// <summary>
        /// Anchors the popup 25 pixels from the right and 10 from the bottom of the working area.
        /// For a 1920x1040 area at the origin and a 234x202 form, this gives (1661, 828).
        /// </summary>
        protected void setDialogPosition()
        {
            Rectangle screenBounds = Screen.PrimaryScreen.WorkingArea;
            int screenSlack = 25;
            int taskSlack = 10;
            Point loc = new Point(screenBounds.Right - Width - screenSlack,
                screenBounds.Bottom - Height - taskSlack);
            Location = loc;
        }
        #endregion

        #region UI events
        /// <summary>
        /// Sets OK so callers can tell this apart from the close button's Cancel. Close runs the
        /// fade-out first, so handlers of the event run after the popup has faded.
        /// </summary>
        private void link_Clicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
            OnUserDiagnosticsRequested(EventArgs.Empty);
        }

        /// <summary>
        /// Messages are built before positioning and fading in. If there are no warnings,
        /// updateDisplay closes the form during Load.
        /// </summary>
        private void RealTimeProtectionBalloon_Load(object sender, EventArgs e)
        {
            SetControlsStyles();
            updateDisplay(true);
            setDialogPosition();
            startTransition(TransitionDirection.On);
        }
        /// <summary>
        /// Makes the close button's fill solid and transparent, hides its third element, clears the
        /// checkbox fill and matches the check mark colour to the text. It reaches these by fixed
        /// child indexes, so it depends on the control's element tree having that shape.
        /// </summary>
        private void SetControlsStyles()
        {
            ((Telerik.WinControls.Primitives.FillPrimitive)closeButton.RootElement.Children[0].Children[0]).GradientStyle = Telerik.WinControls.GradientStyles.Solid;
            ((Telerik.WinControls.Primitives.FillPrimitive)closeButton.RootElement.Children[0].Children[0]).BackColor = Color.Transparent;
            closeButton.RootElement.Children[0].Children[2].Visibility = Telerik.WinControls.ElementVisibility.Hidden;

            (chkDontShowAgain.RootElement.Children[0].Children[1].Children[1].Children[0] as Telerik.WinControls.Primitives.FillPrimitive).BackColor = Color.Transparent;
            (chkDontShowAgain.RootElement.Children[0].Children[1].Children[1].Children[2] as Telerik.WinControls.Primitives.CheckPrimitive).ForeColor = chkDontShowAgain.ForeColor;
        }
        protected enum TransitionDirection { On, Off };
        /// <summary>
        /// Waits for any running fade, then sets the flag before queueing the worker so a second
        /// caller waits too. It sets the starting opacity, 0 for On and 1 for Off, before the
        /// worker starts stepping.
        /// </summary>
        protected void startTransition(TransitionDirection direction)
        {
            while (transitioning)
            {
                // Pumping messages here lets the worker's Invoke calls run on this UI thread while
                // it waits.
                Application.DoEvents();
                Thread.Sleep(25);
            }

            transitioning = true;

            setFormOpacity(direction == TransitionDirection.On ? minOpacity : maxOpacity);
            ThreadPool.QueueUserWorkItem(transitionWorker, direction);
        }

        protected delegate double GetOpacityHelper();
        /// <summary>
        /// Called from the worker thread, so it marshals onto the UI thread while the handle exists
        /// and returns the form's Opacity.
        /// </summary>
        protected double getFormOpacity()
        {
            if (InvokeRequired && this.Created)
                return (double)Invoke(new GetOpacityHelper(getFormOpacity));
            else
                return Opacity;
        }

        protected delegate void SetOpacityHelper (double opacity);
        /// <summary>
        /// Same marshaling as getFormOpacity, used by the worker for every fade step.
        /// </summary>
        protected void setFormOpacity(double opacity)
        {
            if (InvokeRequired && this.Created)
                Invoke(new SetOpacityHelper(setFormOpacity), new object[] { opacity });
            else
                Opacity = opacity;
        }


        #region transition logic
        private const double maxOpacity = 1.0;
        private const double minOpacity = 0.0;
        private bool transitioning;
        /// <summary>
        /// Moves opacity by 0.05 every 20 ms until it is clamped at 0 or 1. A full fade takes about
        /// 20 steps, roughly 400 ms plus marshaling. The clamps end the loop even when the
        /// floating-point sum of the steps falls just short of 1.0.
        /// </summary>
        protected void transitionWorker(object state)
        {
            transitioning = true;
            TransitionDirection transitionDirection = (TransitionDirection)state;
            double opacityDelta = transitionDirection == TransitionDirection.On ? .05 : -.05;
            double currentOpacity = getFormOpacity();

            try
            {
                do
                {
                    currentOpacity += opacityDelta;
                    if (currentOpacity > maxOpacity)
                        currentOpacity = maxOpacity;

                    if (currentOpacity < minOpacity)
                        currentOpacity = minOpacity;

                    setFormOpacity(currentOpacity);
                    Thread.Sleep(20);
                }
                while (currentOpacity > minOpacity && currentOpacity < maxOpacity);
            }
            finally
            {
                // Clearing the flag in finally means a failed Invoke still releases threads
                // spinning in startTransition or FormClosing.
                transitioning = false;
            }
        }

        /// <summary>
        /// Raises the Closing event, then holds the close open until the fade-out finishes. The
        /// loop must pump messages, because the worker's Invoke waits for this UI thread.
        /// </summary>
        private void RealTimeProtectionBalloon_FormClosing(object sender, FormClosingEventArgs e)
        {   
            OnClosing(e);
            startTransition(TransitionDirection.Off);
            while (transitioning)
            {
                Application.DoEvents();
                Thread.Sleep(25);
            }
        }
        #endregion

        private void icon_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void icon_Leave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Only the selected entry changed, so the existing messages are redisplayed without being
        /// rebuilt.
        /// </summary>
        private void indexSelector_CurrentIndexChanged(object sender, EventArgs e)
        {
            updateDisplay(false);
        }

        /// <summary>
        /// Lets another thread close the popup by re-entering itself on the UI thread through
        /// Invoke.
        /// </summary>
        public void CloseThreadSafe()
        {
            if (InvokeRequired && this.Created)
                Invoke(new MethodInvoker(CloseThreadSafe));
            else
                Close();
        }
        #endregion
        #region UI
        /// <summary>
        /// Cancel marks a plain dismissal, as opposed to the OK set when diagnostics are requested.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion

        #region backing fields
        Vista.Controls.ControlBaseClasses.ZenrolioRadPanel pnlMainText;
        Vista.Controls.ControlBaseClasses.ZenrolioRadLabel label2;
        Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblMainText;
        Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel lnkOpenUserDiagnostics;
        Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox chkDontShowAgain;
        Vista.Controls.ControlBaseClasses.ZenrolioRadLabel lblDescription;
        IndexSelector indexSelector;
        Vista.Controls.ControlBaseClasses.ZenrolioRadButton closeButton;
        private IContainer components = null;
        #endregion

        #region private method/s
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The design-time label texts set here are overwritten by updateDisplay when the form
        /// loads.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RealTimeProtectionBalloon));
            this.pnlMainText = new Vista.Controls.ControlBaseClasses.ZenrolioRadPanel();
            this.indexSelector = new Vista.Controls.Diagnostics.UserDiagnostics.IndexSelector();
            this.chkDontShowAgain = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.lblDescription = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lblMainText = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.label2 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.lnkOpenUserDiagnostics = new Vista.Controls.ControlBaseClasses.ZenrolioLinkLabel();
            this.closeButton = new Vista.Controls.ControlBaseClasses.ZenrolioRadButton();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMainText)).BeginInit();
            this.pnlMainText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkDontShowAgain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMainText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMainText
            // 
            this.pnlMainText.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(150)))));
            this.pnlMainText.Controls.Add(this.indexSelector);
            this.pnlMainText.Controls.Add(this.chkDontShowAgain);
            this.pnlMainText.Controls.Add(this.lblDescription);
            this.pnlMainText.Controls.Add(this.lblMainText);
            this.pnlMainText.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.pnlMainText.Location = new System.Drawing.Point(0, 31);
            this.pnlMainText.Name = "pnlMainText";
            // 
            // 
            // 
            this.pnlMainText.RootElement.UseDefaultDisabledPaint = false;
            this.pnlMainText.Size = new System.Drawing.Size(232, 132);
            this.pnlMainText.TabIndex = 1;
            this.pnlMainText.ThemeName = "CustomDarkTheme";
            // 
            // indexSelector
            // 
            this.indexSelector.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
            this.indexSelector.Count = 0;
            this.indexSelector.CurrentIndex = 0;
            this.indexSelector.Location = new System.Drawing.Point(179, 111);
            this.indexSelector.Name = "indexSelector";
            this.indexSelector.Size = new System.Drawing.Size(48, 16);
            this.indexSelector.TabIndex = 6;
            this.indexSelector.CurrentIndexChanged += new System.EventHandler(this.indexSelector_CurrentIndexChanged);
            // 
            // chkDontShowAgain
            // 
            this.chkDontShowAgain.BackColor = System.Drawing.Color.Transparent;
            this.chkDontShowAgain.Font = new System.Drawing.Font("Roboto Condensed", 8.75F, System.Drawing.FontStyle.Italic);
            this.chkDontShowAgain.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(86)))), ((int)(((byte)(64)))));
            this.chkDontShowAgain.Location = new System.Drawing.Point(8, 89);
            this.chkDontShowAgain.Name = "chkDontShowAgain";
            this.chkDontShowAgain.Size = new System.Drawing.Size(198, 18);
            this.chkDontShowAgain.TabIndex = 4;
            this.chkDontShowAgain.Text = "Don\'t show this type of warning again";
            this.chkDontShowAgain.ThemeName = "CustomDarkTheme";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = false;
            this.lblDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblDescription.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lblDescription.ForeColor = System.Drawing.Color.Black;
            this.lblDescription.Location = new System.Drawing.Point(6, 32);
            this.lblDescription.Name = "lblDescription";
            // 
            // 
            // 
            this.lblDescription.RootElement.UseDefaultDisabledPaint = false;
            this.lblDescription.Size = new System.Drawing.Size(224, 51);
            this.lblDescription.TabIndex = 5;
            this.lblDescription.Text = "One or more modules in your Spyder system are experiencing an abnormally high temp" +
    "erature.";
            this.lblDescription.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.lblDescription.ThemeName = "CustomDarkTheme";
            // 
            // lblMainText
            // 
            this.lblMainText.BackColor = System.Drawing.Color.Transparent;
            this.lblMainText.Font = new System.Drawing.Font("Roboto Condensed", 13.5F);
            this.lblMainText.ForeColor = System.Drawing.Color.Black;
            this.lblMainText.Location = new System.Drawing.Point(6, 7);
            this.lblMainText.Name = "lblMainText";
            // 
            // 
            // 
            this.lblMainText.RootElement.UseDefaultDisabledPaint = false;
            this.lblMainText.Size = new System.Drawing.Size(191, 23);
            this.lblMainText.TabIndex = 0;
            this.lblMainText.Text = "Firmware Execution Warning";
            this.lblMainText.ThemeName = "CustomDarkTheme";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Roboto Condensed", 13.5F);
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(6, 3);
            this.label2.Name = "label2";
            // 
            // 
            // 
            this.label2.RootElement.UseDefaultDisabledPaint = false;
            this.label2.Size = new System.Drawing.Size(97, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "Spyder Studio";
            this.label2.ThemeName = "CustomDarkTheme";
            // 
            // lnkOpenUserDiagnostics
            // 
            this.lnkOpenUserDiagnostics.AutoSize = true;
            this.lnkOpenUserDiagnostics.BackColor = System.Drawing.Color.Transparent;
            this.lnkOpenUserDiagnostics.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.lnkOpenUserDiagnostics.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lnkOpenUserDiagnostics.Location = new System.Drawing.Point(12, 173);
            this.lnkOpenUserDiagnostics.Name = "lnkOpenUserDiagnostics";
            this.lnkOpenUserDiagnostics.Size = new System.Drawing.Size(122, 16);
            this.lnkOpenUserDiagnostics.TabIndex = 2;
            this.lnkOpenUserDiagnostics.TabStop = true;
            this.lnkOpenUserDiagnostics.Text = "Open user diagnostics...";
            this.lnkOpenUserDiagnostics.Click += new System.EventHandler(this.link_Clicked);
            // 
            // closeButton
            // 
            this.closeButton.BackColor = System.Drawing.Color.Transparent;
            this.closeButton.DisplayStyle = Telerik.WinControls.DisplayStyle.Image;
            this.closeButton.Font = new System.Drawing.Font("Roboto Condensed", 13.5F);
            this.closeButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.closeButton.Location = new System.Drawing.Point(213, 1);
            this.closeButton.Name = "closeButton";
            // 
            // 
            // 
            this.closeButton.RootElement.UseDefaultDisabledPaint = false;
            this.closeButton.Size = new System.Drawing.Size(20, 20);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "X";
            this.closeButton.ThemeName = "CustomDarkTheme";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // RealTimeProtectionBalloon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(218)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(234, 202);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.lnkOpenUserDiagnostics);
            this.Controls.Add(this.pnlMainText);
            this.Controls.Add(this.label2);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RealTimeProtectionBalloon";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.Text = "RealTimeProtectionBalloon";
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.Cyan;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RealTimeProtectionBalloon_FormClosing);
            this.Load += new System.EventHandler(this.RealTimeProtectionBalloon_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pnlMainText)).EndInit();
            this.pnlMainText.ResumeLayout(false);
            this.pnlMainText.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkDontShowAgain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMainText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.closeButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// A picture box that shows a shield image coloured by Status: red for Error, yellow for
    /// Warning, green for Pass and blue for anything else.
    /// </summary>
    public class ShieldImageBox : PictureBox
    {
        public ShieldImageBox()
        {
          this.Image =  Vista.Controls.Properties.Resources.Shield_Blule;        
    }
        /// <summary>
        /// Starts as Unknown to match the blue image set in the constructor. Because the setter
        /// ignores unchanged values, assigning Unknown first leaves the image as it is.
        /// </summary>
        DiagnosticStatus status = DiagnosticStatus.Unknown;
        public DiagnosticStatus Status 
        {
            get { return status; }
            set
            {
                if (this.status != value)
                {
                    status = value;
                    if (this.status == DiagnosticStatus.Error)
                        this.Image =Vista.Controls.Properties.Resources.Shield_Red;
                    else if (this.status == DiagnosticStatus.Warning)
                        this.Image = Vista.Controls.Properties.Resources.Shield_Yellow;
                    else if (this.status == DiagnosticStatus.Pass)
                        this.Image = Vista.Controls.Properties.Resources.Shield_Green;
                    else
                        this.Image = Vista.Controls.Properties.Resources.Shield_Blule;
                }
            }
        }
    }
}
