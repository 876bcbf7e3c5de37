/*
 * A WinForms property panel for editing one script off element: its override-global-settings flag,
 * its off duration, and its start cue, start layer and layer count. Values flow both ways.
 * pushToControls copies the element into the controls whenever the info object changes or a script
 * with a different ID or revision arrives. User edits call setFromControls, which moves or resizes
 * the element, writes the values back and reports the change through onScriptEdited. The shared
 * Editing flag stops control updates made during a push from being treated as user edits, and both
 * directions do nothing until Startup has supplied smc.
 */
using Vista.Extensions;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vista.Diagnostics;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
    public class OffElementPanel : PropertyPanelBase
    {
        private ScriptFile _script;
        private int _lastScriptVersion;
        private ControlBaseClasses.ZenrolioRadCollapsiblePanel radCollapsiblePanel1;
        private ControlBaseClasses.ZenrolioRadCheckBox _overrideGlobalSettings;
        private CommonControls.ElementSizePosition sizePosition;
        private ControlBaseClasses.ZenrolioSpinEditorValueWrapper udOffDuration;
        private ControlBaseClasses.ZenrolioRadLabel label1;
        /// <summary>
        /// Cached from the frame configuration on each push; while true, the off duration can be
        /// edited only when the override box is checked.
        /// </summary>
        private bool _globalSettingsEnabled;

        public ElementOff Current
        {
            get
            {
                // Gives null when there is no client or the info object is not a
                // ScriptElementBaseInfo; the as cast also gives null when the element found is not
                // an ElementOff.
                if (smc == null || infoObject is not ScriptElementBaseInfo info)
                    return null;

                // The view script for the current access type is fetched once and cached, so later
                // lookups reuse it until OnScriptChanged replaces it.
                _script ??= smc.GetViewScript(smc.CurrentAccessType);
                return _script?.GetElement(info.Index, info.ID) as ElementOff;
            }
        }

        private System.ComponentModel.IContainer components = null;

        public OffElementPanel()
        {
            InitializeComponent();
        }

        public override void Startup(SystemMgrClient smc)
        {
            base.Startup(smc);
            sizePosition.Startup(this.smc);
        }

        public override void Shutdown()
        {
            base.Shutdown();
            sizePosition.Shutdown();
        }

        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            pushToControls();
        }

        protected override void OnScriptChanged(object sender, ScriptFile script)
        {
            base.OnScriptChanged(sender, script);
            // A notification carrying the same ID and revision as the cached script is ignored, so
            // repeated events do not overwrite controls the user is changing.
            if (script != null && (_script == null || !_script.HasTheSameIDAndRevision(script)))
            {
                _lastScriptVersion = script.Revision;
                _script = script;
                pushToControls();
            }
        }

        //	Update status panel UI
        protected void pushToControls()
        {
            var ele = Current;
            if (smc == null || ele == null || Editing)
                return;

            try
            {
                // Assigning the controls below raises their change events, which reach
                // setFromControls; that method returns early while Editing is true, so the push is
                // not written back.
                Editing = true;

                _globalSettingsEnabled = smc.GetFrameConfiguration(smc.CurrentAccessType).EnableElementsGlobalSettings;

                _overrideGlobalSettings.Checked = ele.OverrideGlobalSettings;
                udOffDuration.Value = ele.MixOffRate;
                sizePosition.StartLayer = ele.StartLayer;
                sizePosition.StartCue = ele.StartCue;
                sizePosition.LayerCount = ele.NumLayers;
                UpdateGlobalSettings();
            }
            catch (Exception e)
            {
                TraceQueue.Warn(this, "Failed to push off element information to controls: " + e.Message);
            }
            finally
            {
                Editing = false;
            }
        }

        //	Read user input and set object variables
        protected void setFromControls()
        {
            // Calls from another thread are re-run on the UI thread, but only once the control has
            // been created.
            if (InvokeRequired && Created)
            {
                Invoke(new MethodInvoker(setFromControls));
                return;
            }

            if (Editing || smc == null)
                return;

            try
            {
                Editing = true;

                _script ??= smc.GetViewScript(smc.CurrentAccessType);
                if (_script == null)
                    return;

                var ele = Current;

                if (!moveResizeScriptElement(_script, ele, sizePosition.StartCue, sizePosition.StartLayer, ele.NumCues, ele.NumLayers, systemLayerCount))
                {
                    // Editing is cleared before pushToControls, which would otherwise return at
                    // once; the controls then revert to the element's stored position.
                    Editing = false;
                    pushToControls();
                    return;
                }

                ele.OverrideGlobalSettings = _overrideGlobalSettings.Checked;
                // The cast drops any fraction, and the editor's 0 to 65535 range with step 1
                // always fits in an int.
                ele.MixOffRate = (int)udOffDuration.Value;

                onScriptEdited(_script);
            }
            catch (Exception e)
            {
                TraceQueue.Warn(this, "Exception setting from controls: " + e.Message);
            }
            finally
            {
                Editing = false;
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }



        private void InitializeComponent()
        {
            this.radCollapsiblePanel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadCollapsiblePanel();
            this._overrideGlobalSettings = new Vista.Controls.ControlBaseClasses.ZenrolioRadCheckBox();
            this.udOffDuration = new Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper();
            this.label1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadLabel();
            this.sizePosition = new Vista.Controls.PropertyPanels.CommonControls.ElementSizePosition();
            ((System.ComponentModel.ISupportInitialize)(this.radCollapsiblePanel1)).BeginInit();
            this.radCollapsiblePanel1.PanelContainer.SuspendLayout();
            this.radCollapsiblePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._overrideGlobalSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).BeginInit();
            this.SuspendLayout();
            // 
            // radCollapsiblePanel1
            // 
            this.radCollapsiblePanel1.AnimationFrames = 0;
            this.radCollapsiblePanel1.AnimationInterval = 0;
            this.radCollapsiblePanel1.AnimationType = Telerik.WinControls.UI.CollapsiblePanelAnimationType.AnimationArrow;
            this.radCollapsiblePanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.radCollapsiblePanel1.Font = new System.Drawing.Font("Roboto Condensed", 12F, System.Drawing.FontStyle.Bold);
            this.radCollapsiblePanel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.radCollapsiblePanel1.HeaderText = "Script Off Element";
            this.radCollapsiblePanel1.HorizontalHeaderAlignment = Telerik.WinControls.UI.RadHorizontalAlignment.Left;
            this.radCollapsiblePanel1.Location = new System.Drawing.Point(0, 0);
            this.radCollapsiblePanel1.MinimumSize = new System.Drawing.Size(200, 30);
            this.radCollapsiblePanel1.Name = "radCollapsiblePanel1";
            this.radCollapsiblePanel1.OwnerBoundsCache = new System.Drawing.Rectangle(0, 0, 183, 129);
            this.radCollapsiblePanel1.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.radCollapsiblePanel1.PanelContainer.Controls.Add(this._overrideGlobalSettings);
            this.radCollapsiblePanel1.PanelContainer.Controls.Add(this.udOffDuration);
            this.radCollapsiblePanel1.PanelContainer.Controls.Add(this.label1);
            this.radCollapsiblePanel1.PanelContainer.Location = new System.Drawing.Point(0, 0);
            this.radCollapsiblePanel1.PanelContainer.Size = new System.Drawing.Size(240, 105);
            this.radCollapsiblePanel1.RootElement.MinSize = new System.Drawing.Size(200, 30);
            this.radCollapsiblePanel1.RootElement.UseDefaultDisabledPaint = false;
            this.radCollapsiblePanel1.ShowHeaderLine = false;
            this.radCollapsiblePanel1.Size = new System.Drawing.Size(240, 129);
            this.radCollapsiblePanel1.TabIndex = 1;
            this.radCollapsiblePanel1.Text = "radCollapsiblePanel1";
            this.radCollapsiblePanel1.ThemeName = "CustomDarkTheme";
            // 
            // _overrideGlobalSettings
            // 
            this._overrideGlobalSettings.BackColor = System.Drawing.Color.Transparent;
            this._overrideGlobalSettings.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this._overrideGlobalSettings.Location = new System.Drawing.Point(9, 34);
            this._overrideGlobalSettings.Name = "_overrideGlobalSettings";
            this._overrideGlobalSettings.Size = new System.Drawing.Size(134, 19);
            this._overrideGlobalSettings.TabIndex = 10;
            this._overrideGlobalSettings.Text = "Override global settings";
            this._overrideGlobalSettings.ThemeName = "CustomDarkTheme";
            this._overrideGlobalSettings.CheckStateChanged += _overrideGlobalSettings_CheckedChanged;
            // 
            // udOffDuration
            // 
            this.udOffDuration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.udOffDuration.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udOffDuration.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.udOffDuration.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.udOffDuration.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udOffDuration.Location = new System.Drawing.Point(78, 60);
            this.udOffDuration.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udOffDuration.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.udOffDuration.Name = "udOffDuration";
            this.udOffDuration.NullableValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udOffDuration.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udOffDuration.Size = new System.Drawing.Size(145, 24);
            this.udOffDuration.TabIndex = 1;
            this.udOffDuration.TabStop = false;
            this.udOffDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.udOffDuration.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.udOffDuration.TextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.udOffDuration.ThemeName = "CustomDarkTheme";
            this.udOffDuration.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udOffDuration.ValueChanged += new System.EventHandler(this.edit_Complete);
            // 
            // label1
            // 
            this.label1.AutoSize = false;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label1.Location = new System.Drawing.Point(6, 63);
            this.label1.Name = "label1";
            this.label1.RootElement.UseDefaultDisabledPaint = false;
            this.label1.Size = new System.Drawing.Size(72, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Off Duration";
            this.label1.ThemeName = "CustomDarkTheme";
            // 
            // sizePosition
            // 
            this.sizePosition.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.sizePosition.CueLength = 0;
            this.sizePosition.CueLengthVisible = false;
            this.sizePosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sizePosition.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.sizePosition.LayerCount = 1;
            this.sizePosition.Location = new System.Drawing.Point(0, 0);
            this.sizePosition.Name = "sizePosition";
            this.sizePosition.PixelSpaceID = -1;
            this.sizePosition.Size = new System.Drawing.Size(174, 61);
            this.sizePosition.StartCue = 0;
            this.sizePosition.StartLayer = 2;
            this.sizePosition.TabIndex = 0;
            this.sizePosition.SizePositionChanged += edit_Complete;
            // 
            // OffElementPanel
            // 
            this.Controls.Add(this.radCollapsiblePanel1);
            this.Name = "OffElementPanel";
            this.Size = new System.Drawing.Size(240, 496);
            this.radCollapsiblePanel1.PanelContainer.ResumeLayout(false);
            this.radCollapsiblePanel1.PanelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radCollapsiblePanel1)).EndInit();
            this.radCollapsiblePanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._overrideGlobalSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label1)).EndInit();
            this.ResumeLayout(false);

        }

        private void edit_Complete (object sender, EventArgs e)
        {
            setFromControls();
        }

        private void _overrideGlobalSettings_CheckedChanged(object sender, EventArgs e)
        {
            // The enabled state is updated before the write so the duration editor reflects the
            // new checkbox state right away.
            UpdateGlobalSettings();
            setFromControls();
        }

        protected void UpdateGlobalSettings()
        {
            // Worked cases: global settings on and override unchecked gives disabled; global
            // settings off gives enabled whatever the checkbox says.
            udOffDuration.Enabled = !_globalSettingsEnabled || _overrideGlobalSettings.Checked;
        }
    }
}
