/*
 * Edits the user options in two ways: a property grid bound directly to GlobalSettings.User, and a
 * set of dedicated check boxes, spinners and drop-downs. pushToControls copies the options into
 * those controls and runs when the info base or the user options change. setFromControls copies
 * the controls back and runs from the value-change handlers. Both share the Editing flag, which is
 * raised for the length of each copy and dropped in a finally block, so a control event fired
 * during one copy cannot start the other. The grid handlers hide its modified-value styling and
 * give the preferred NIC entry a drop-down of local IPv4 addresses.
 */
using System;
using System.Windows.Forms;
using Vista.Net;
using Vista.Controls.ControlBaseClasses;
using Janus.Windows.ExplorerBar;
using Vista.Diagnostics;
using Telerik.WinControls.UI;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
    public partial class UserOptionsPropertyPanel : PropertyPanelBase, IControlUserOptionsChangedConsumer, IControl
    {
        private ZenrolioRadPropertyGrid grid;
        private ZenrolioRadDropDownList cbDefault;
        private ZenrolioRadLabel label1;
        private ZenrolioRadButton btnApplyDefault;
        private ZenrolioSpinEditorValueWrapper udCmdKeyHeight;
        private ZenrolioRadLabel label4;
        private ZenrolioSpinEditorValueWrapper udCmdKeyWidth;
        private ZenrolioRadCheckBox chkCmdKeyMixers;
        private ZenrolioRadCheckBox chkCmdKeyRelative;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBox2;
        private ZenrolioRadLabel label2;
        private ZenrolioSpinEditorValueWrapper udFuncKeyWidth;
        private ZenrolioSpinEditorValueWrapper udFuncKeyHeight;
        private ZenrolioRadLabel label7;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
        private ZenrolioRadLabel label6;
        private ZenrolioRadCheckBox chkHideSlaveLayers;
        private ZenrolioRadDropDownList cbSimReposition;
        private ZenrolioSpinEditorValueWrapper udKeyframeHSize;
        private ZenrolioRadLabel label5;
        private ZenrolioRadLabel label3;
        private ZenrolioRadDropDownList cbSimOutputs;
        private ZenrolioRadLabel label8;
        private ZenrolioRadCheckBox chkAutoLinkSlaves;
        private ZenrolioRadLabel label9;
        private ZenrolioRadCheckBox chkAllowHardwareAcceleration;
        private Telerik.WinControls.Themes.VisualStudio2012DarkTheme visualStudio2012DarkTheme1;
        private Janus.Windows.EditControls.UIGroupBox gbScriptingGrid;
        private ZenrolioRadLabel zenrolioRadLabel1;
        private ZenrolioSpinEditorValueWrapper upDownScriptMinColumnWidth;
        private ZenrolioRadCheckBox cbScriptGridAutoFitColumns;
        private ZenrolioRadScrollablePanel radPanel2;
        private ZenrolioRadCollapsiblePanel radCollapsiblePanel10;
        private ZenrolioRadCollapsiblePanel radCollapsiblePanel9;
        private ZenrolioRadCollapsiblePanel radCollapsiblePanel7;
        private ZenrolioRadCollapsiblePanel radCollapsiblePanel6;
        private ZenrolioRadCollapsiblePanel radCollapsiblePanel8;
        private Janus.Windows.EditControls.UIGroupBox grpTestPattern;
        private ZenrolioRadCheckBox chkAlwaysSaveTestPatternToStillList;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBox3;
        /// <summary>
        /// Holds the grid font as it was right after InitializeComponent, so Grid_ItemFormatting
        /// can put modified items back to it.
        /// </summary>
        private System.Drawing.Font _defaultGridFont;
        private ZenrolioRadCheckBox chkHideLockedLayers;
        private System.ComponentModel.IContainer components = null;

        public UserOptionsPropertyPanel()
        {
            InitializeComponent();

            _defaultGridFont = grid.Font;
            grid.ItemFormatting += Grid_ItemFormatting;
            grid.EditorRequired += Grid_EditorRequired;

            // Editing is raised while the grid and drop-downs are bound, so any change handler
            // that reaches setFromControls returns early instead of writing half-set values into
            // GlobalSettings.User.
            Editing = true;
            grid.SelectedObject = GlobalSettings.User;
            // The list holds every UserOptionDefault value with WithPreview preselected;
            // btnApplyDefault_Click reads the selection from here.
            cbDefault.DataSource = Enum.GetValues(typeof(UserOptionDefault));
            cbDefault.SelectedValue = UserOptionDefault.WithPreview;

            cbSimReposition.DataSource = Enum.GetValues(typeof(RepositionMode));
            cbSimOutputs.DataSource = Enum.GetValues(typeof(OutputOverlayDisplay));

            Editing = false;
        }

        private void Grid_ItemFormatting(object sender, Telerik.WinControls.UI.PropertyGridItemFormattingEventArgs e)
        {
            PropertyGridItemElement element = e.VisualElement;

            // Each modified item is drawn as unmodified: the flag is cleared, the value button is
            // collapsed and the captured default font is applied. Items that are not modified are
            // left as the grid formats them.
            if (element != null && element.IsModified)
            {
                element.IsModified = false;
                element.TextElement.PropertyValueButton.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
                element.TextElement.Font = _defaultGridFont;
            }
        }

        /// <summary>
        /// The preferred network interface is picked from this machine's IPv4 addresses, so only
        /// an address that can be bound is offered.
        /// </summary>
        private void Grid_EditorRequired(object sender, PropertyGridEditorRequiredEventArgs e)
        {
            // Every other property keeps the grid's default editor, because e.Editor is left
            // untouched.
            if (e.Item == null || e.Item.Name != nameof(UserOptions.PreferredNIC))
                return;

            var editor = new PropertyGridDropDownListEditor();
            foreach (var nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                // Interfaces that are down, disabled or otherwise not Up contribute no addresses.
                if (nic.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.Up)
                    continue;
                foreach (var address in nic.GetIPProperties().UnicastAddresses)
                {
                    // Only IPv4 addresses are listed, and each one on an interface is added
                    // separately. If no Up interface has an IPv4 address, the drop-down is empty.
                    if (address.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        editor.Items.Add(address.Address.ToString());
                }
            }
            e.Editor = editor;
        }

        #region Startup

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

        /// <summary>
        /// The controls are refreshed from GlobalSettings.User after the base class handles the
        /// info base change.
        /// </summary>
        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();

            pushToControls();
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Shared handler that writes every control back into the options, not just the one that
        /// changed.
        /// </summary>
        private void valueChanged(object sender, EventArgs e)
        {
            setFromControls();
        }
        /// <summary>
        /// Notification entry point; it only refreshes the controls and never writes options back.
        /// </summary>
        public void OnUserOptionsChanged()
        {
            pushToControls();
        }
        protected void pushToControls()
        {
            // Returns at once during any copy in either direction, so setting control values below
            // cannot re-enter through their change events.
            if (Editing)
                return;

            try
            {
                Editing = true;

                UserOptions options = GlobalSettings.User;

                chkAllowHardwareAcceleration.Checked = options.AllowHardwareRendering;
                chkCmdKeyMixers.Checked = options.DefaultMixers;
                chkCmdKeyRelative.Checked = options.DefaultRelative;
                // Key sizes below 2 are raised to 2 in the options themselves before they reach
                // the spinners. For example, a stored CmdKeyWidth of 0 becomes 2 in
                // GlobalSettings.User and the spinner shows 2.
                if (options.CmdKeyWidth < 2)
                    options.CmdKeyWidth = 2;
                if (options.CmdKeyHeight < 2)
                    options.CmdKeyHeight = 2;
                udCmdKeyWidth.Value = options.CmdKeyWidth;
                udCmdKeyHeight.Value = options.CmdKeyHeight;

                if (options.FunctionKeyWidth < 2)
                    options.FunctionKeyWidth = 2;
                if (options.FunctionKeyHeight < 2)
                    options.FunctionKeyHeight = 2;
                udFuncKeyWidth.Value = options.FunctionKeyWidth;
                udFuncKeyHeight.Value = options.FunctionKeyHeight;

                chkHideLockedLayers.Checked = options.HideLockedLayers;
                chkHideSlaveLayers.Checked = options.HideSlaveLayers;
                chkAutoLinkSlaves.Checked = options.AutoLinkSlaveLayers;

                cbSimReposition.SelectedValue = options.RepositionPixelSpaces;
                cbSimOutputs.SelectedValue = options.ShowOutputOverlays;

                udKeyframeHSize.Value = options.KeyFrameDefaultHSize;
                upDownScriptMinColumnWidth.Value = options.ScriptMinimumColumnWidth;
                cbScriptGridAutoFitColumns.IsChecked = options.ScriptAutoFitColumnsToClientWidth;

                chkAlwaysSaveTestPatternToStillList.IsChecked = options.AlwaysSaveTestPatternToStillList;
            }
            catch (Exception ex)
            {
                // A failure is logged and the remaining controls keep their earlier values;
                // Editing is still cleared by the finally block.
                TraceQueue.Error(this, ex, "Exception pushing to controls: " + ex.Message);
            }
            finally
            {
                Editing = false;
            }
        }
        protected void setFromControls()
        {
            // Skipped while pushToControls is filling the controls, so its own assignments are not
            // echoed back into the options.
            if (Editing)
                return;

            try
            {
                Editing = true;

                UserOptions options = GlobalSettings.User;

                options.AllowHardwareRendering = chkAllowHardwareAcceleration.Checked;
                options.DefaultMixers = chkCmdKeyMixers.Checked;
                options.DefaultRelative = chkCmdKeyRelative.Checked;
                options.CmdKeyWidth = (int)udCmdKeyWidth.Value;
                options.CmdKeyHeight = (int)udCmdKeyHeight.Value;

                options.FunctionKeyWidth = (int)udFuncKeyWidth.Value;
                options.FunctionKeyHeight = (int)udFuncKeyHeight.Value;

                options.HideLockedLayers = chkHideLockedLayers.Checked;
                options.HideSlaveLayers = chkHideSlaveLayers.Checked;
                options.AutoLinkSlaveLayers = chkAutoLinkSlaves.Checked;


                // The drop-down values are unboxed straight to their enums. If either has no
                // selection, the cast throws, the error is logged, and the fields after it are not
                // written, while the earlier ones already have been.
                options.ShowOutputOverlays = (OutputOverlayDisplay)cbSimOutputs.SelectedValue;
                options.RepositionPixelSpaces = (RepositionMode)cbSimReposition.SelectedValue;

                options.KeyFrameDefaultHSize = (int)udKeyframeHSize.Value;

                options.ScriptMinimumColumnWidth = (int)upDownScriptMinColumnWidth.Value;
                options.ScriptAutoFitColumnsToClientWidth = cbScriptGridAutoFitColumns.IsChecked;

                options.AlwaysSaveTestPatternToStillList = chkAlwaysSaveTestPatternToStillList.Checked;
            }
            catch (Exception ex)
            {
                TraceQueue.Error(this, ex, "Exception setting from controls: " + ex.Message);
            }
            finally
            {
                Editing = false;
            }
        }

        private void btnApplyDefault_Click(object sender, EventArgs e)
        {
            // The combo was filled from UserOptionDefault in the constructor, so the selected
            // value unboxes directly. This handler does not refresh the controls itself.
            UserOptionDefault defaults = (UserOptionDefault)cbDefault.SelectedValue;

            GlobalSettings.User.ApplyDefaults(defaults, false);
        }

        private void ScriptMinColumnWidthValueChanged(object sender, EventArgs e)
        {
            setFromControls();
        }

        private void ScriptGridAutoFitColumnsCheckChanged(object sender, EventArgs e)
        {
            // The label and spinner are enabled only while auto-fit is off. Each toggle, in either
            // direction, sets the minimum width to 50 before setFromControls stores it.
            zenrolioRadLabel1.Enabled = !cbScriptGridAutoFitColumns.IsChecked;
            upDownScriptMinColumnWidth.Enabled = !cbScriptGridAutoFitColumns.IsChecked;
            upDownScriptMinColumnWidth.Value = 50;

            setFromControls();
        }

        #endregion

        private void explorerBar_SelectedPageChanged(object sender, EventArgs e)
        {

        }
    }
}
