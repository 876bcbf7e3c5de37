/*
 * A message bar that shows whether preview-only scripting is on and offers a button to toggle it.
 * Drawing-data updates set PreviewOnlyScriptingEnabled to the negation of the incoming flag. Each
 * change of that value, each resize and each user-option change calls setMessage, which picks the
 * bar's visibility, the button's colors and text, and a label that fits the current width. Clicks
 * and Space key presses reach the system manager client only between Startup and Shutdown, because
 * _smc is null otherwise.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Vista.Controls.ControlBaseClasses;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.Grids2.ScriptGrids
{
    public class ProgramDisconnectMessageBar : UserControl, IControlDrawingDataUpdateConsumer, IControl, IControlUserOptionsChangedConsumer
    {
        private SystemMgrClient _smc;
        private bool previewOnlyScriptingEnabled;
        private ZenrolioRadButton btnExit;
        private ZenrolioRadLabel lblMessage;
        private RoundRectShape roundRectShape1;
        private ChamferedRectShape chamferedRectShape1;

        public bool PreviewOnlyScriptingEnabled
        {
            get { return previewOnlyScriptingEnabled; }
            // Recomputes the bar only on an actual change, so repeated updates with the same value
            // do no redraw work.
            protected set
            {
                if (previewOnlyScriptingEnabled != value)
                {
                    previewOnlyScriptingEnabled = value;
                    setMessage();
                }
            }
        }

        private VisualOptions visualOptions = new VisualOptions();
        private System.ComponentModel.IContainer components = null;

        public ProgramDisconnectMessageBar()
        {
            InitializeComponent();
            setMessage();
        }

        protected void setMessage()
        {
            // True here means the incoming drawing data reported the flag false. The bar then
            // shows only if the user option asks for it, and getLabelText returns an empty label.
            if (PreviewOnlyScriptingEnabled)
            {
                if (GlobalSettings.User.AlwaysShowPreviewScriptingModeBar)
                {
                    btnExit.ForeColor = Color.FromArgb(30, 30, 30);
                    btnExit.BackColor = Color.FromArgb(165, 165, 165);

                    lblMessage.Text = getLabelText();
                    btnExit.Text = "Enable preview only scripting";

                    Visible = true;
                }
                else
                {
                    Visible = false;
                }
            }
            else
            {
                Visible = true;
                btnExit.ForeColor = Color.FromArgb(30, 30, 30);
                btnExit.BackColor = visualOptions.PreviewYellow;

                lblMessage.Text = getLabelText();
                btnExit.Text = "Disable preview only scripting";
            }
        }

        private string getLabelText()
        {
            int width = Width;

            // Longer text needs more room: at width 500 the middle text is chosen, and below 280
            // the label is empty.
            if (!previewOnlyScriptingEnabled)
            {
                if (width >= 745)
                {
                    return "Preview only scripting mode is enabled.  Script execution will be applied in preview only";
                }
                else if (width >= 440)
                {
                    return "Preview only scripting mode is enabled";
                }
                else if (width >= 280)
                {
                    return "POSM enabled";
                }
            }

            return "";
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // Sends the stored value, which is the negation of the last reported flag, so each
            // click requests the opposite of the current mode.
            _smc?.SetPreviewOnlyScripting(_smc.CurrentAccessType, PreviewOnlyScriptingEnabled);
        }

        public void Startup(SystemMgrClient smc)
        {
            _smc = smc;
        }

        public void Shutdown()
        {
            _smc = null;
        }

        public void OnDrawingDataUpdate(DrawingData data)
        {
            // A null update leaves the current state and message unchanged.
            if (data != null)
                PreviewOnlyScriptingEnabled = !data.PreviewOnlyScriptingEnabled;
        }

        public void OnUserOptionsChanged()
        {
            setMessage();
        }

        private void ProgramDisconnectMessageBar_Resize(object sender, EventArgs e)
        {
            // The label text depends on Width, so it is refreshed on each resize.
            setMessage();
        }

        private void ProgramDisconnectMessageBar_KeyDown(object sender, KeyEventArgs e)
        {
            // Space runs the view script, as in the command key grid.
            if (e.KeyCode == Keys.Space)
            {
                _smc?.RunViewScript(_smc.CurrentAccessType);
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnExit = new ZenrolioRadButton();
            this.roundRectShape1 = new RoundRectShape(this.components);
            this.lblMessage = new ZenrolioRadLabel();
            this.chamferedRectShape1 = new ChamferedRectShape();
            ((System.ComponentModel.ISupportInitialize)(this.btnExit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMessage)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExit
            // 
            this.btnExit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnExit.Font = new Font("Roboto Condensed", 8.75F);
            this.btnExit.Location = new Point(555, 4);
            this.btnExit.Name = "btnExit";
            this.btnExit.RootElement.Shape = this.roundRectShape1;
            this.btnExit.RootElement.UseDefaultDisabledPaint = false;
            this.btnExit.Size = new Size(166, 21);
            this.btnExit.TabIndex = 0;
            this.btnExit.Text = "Disable preview only scripting";
            this.btnExit.ThemeName = "CustomDarkTheme";
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            this.btnExit.KeyDown += new KeyEventHandler(this.ProgramDisconnectMessageBar_KeyDown);
            // 
            // roundRectShape1
            // 
            this.roundRectShape1.Radius = 2;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = false;
            this.lblMessage.Font = new Font("Roboto Condensed", 8.75F);
            this.lblMessage.ForeColor = Color.FromArgb(224, 224, 224);
            this.lblMessage.Location = new Point(3, 4);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.RootElement.UseDefaultDisabledPaint = false;
            this.lblMessage.Size = new Size(416, 21);
            this.lblMessage.TabIndex = 1;
            this.lblMessage.Text = "Preview only scripting mode is enabled.  Script execution will be applied in preview only.";
            this.lblMessage.ThemeName = "CustomDarkTheme";
            // 
            // ProgramDisconnectMessageBar
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblMessage);
            this.MaximumSize = new Size(65535, 29);
            this.Name = "ProgramDisconnectMessageBar";
            this.Size = new Size(724, 29);
            this.KeyDown += new KeyEventHandler(this.ProgramDisconnectMessageBar_KeyDown);
            this.Resize += new EventHandler(this.ProgramDisconnectMessageBar_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.btnExit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMessage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
