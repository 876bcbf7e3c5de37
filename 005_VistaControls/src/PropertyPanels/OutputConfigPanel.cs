/*
 * Shows one output's configuration in a property grid and sends each edit back to the output. The
 * config is loaded through smc, either when the info object changes or when a data change carrying
 * the OutputConfigs flag arrives; OnOutputConfigApplied can also hand it in directly.
 * pushToControls wraps the config in a grid wrapper, using the Cricket LE wrapper for that type. A
 * grid edit runs checkLicensing on the config and then applies it with smc. The Editing flag keeps
 * the panel's own apply and grid refresh from reloading or re-applying.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoRix;
using Telerik.WinControls.UI;
using Vista.Controls.ControlBaseClasses;
using Vista.Diagnostics;
using Vista.SystemManager;

namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// Edits the configuration of one output, as PropertyPanelDisplay shows it for a
    /// SpyderOutputInfo: the output's config in a property grid (OutputConfigPropertyWrapper, or
    /// the Cricket LE wrapper for a Cricket LE config). Each edit is applied to the output.
    /// </summary>
    public class OutputConfigPanel : PropertyPanelBase, IControlOutputConfigConsumer
    {
        /// <summary>
        /// The config shown and applied; while it is null the panel is disabled and the grid is
        /// cleared.
        /// </summary>
        protected OutputConfig current = null;

        private ZenrolioRadScrollablePanel scrollPanel;
        private ZenrolioRadCollapsiblePanel grpOutput;
        private ZenrolioRadPropertyGrid propertyGrid;

        public OutputConfigPanel()
        {
            InitializeComponent();
            InitializePanelStartState(scrollPanel.PanelContainer);
        }

        /// <summary>
        /// The output this panel edits: the info object's ID, or -1 without one.
        /// </summary>
        public int OutputID
        {
            get { return infoObject == null ? -1 : infoObject.ID; }
        }

        protected override void OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            // Passing All forces a reload of the new output's config, whatever the flags would
            // otherwise say.
            OnDataObjectChanged(this, DataObjectChangedEventArgs.All);
        }

        protected override void OnDataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            // Ignored while the panel is applying its own edit, without smc or an output, or when
            // the change does not carry the OutputConfigs bit.
            if (!Editing && smc != null && OutputID != -1 && (e.ChangeTypes & DataTypes.OutputConfigs) > 0)
            {
                // The as cast gives null for anything that is not an OutputConfig, which disables
                // the panel.
                current = smc.GetOutputConfigFromOutput(smc.CurrentAccessType, OutputID) as OutputConfig;
                pushToControls();
            }
        }

        public void OnOutputConfigApplied(int outputID, OutputConfig oc)
        {
            // Configs for other outputs, or ones arriving during the panel's own apply, are
            // ignored.
            if (outputID != OutputID || Editing) return;
            current = oc;
            pushToControls();
        }

        protected void pushToControls()
        {
            // Off the UI thread, once the handle exists, the method runs again on the UI thread
            // through Invoke. Before the handle is created, it runs on the calling thread.
            if (InvokeRequired && Created)
            {
                Invoke(new MethodInvoker(pushToControls));
                return;
            }
            if (Editing) return;
            try
            {
                Editing = true;
                Enabled = current != null;
                grpOutput.HeaderText = infoObject == null ? "Output" : infoObject.Name;
                if (current == null)
                    propertyGrid.SelectedObject = null;
                else if (current is OutputConfigCricketLE le)
                    propertyGrid.SelectedObject = new OutputConfigCricketLEPropertyWrapper(le);
                else
                    propertyGrid.SelectedObject = new OutputConfigPropertyWrapper(current);
            }
            catch (Exception e)
            {
                TraceQueue.Warn(this, "Exception pushing output config to controls: " + e.Message);
            }
            finally
            {
                Editing = false;
            }
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyGridItemValueChangedEventArgs e)
        {
            if (smc == null || current == null || Editing) return;
            try
            {
                Editing = true;
                // If checkLicensing throws, the apply is skipped and only a warning is logged.
                checkLicensing(current);
                smc.ApplyOutputConfig(smc.CurrentAccessType, OutputID, current);
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, "Exception applying output config: " + ex.Message);
            }
            finally
            {
                Editing = false;
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            scrollPanel = new ZenrolioRadScrollablePanel();
            grpOutput = new ZenrolioRadCollapsiblePanel();
            propertyGrid = new ZenrolioRadPropertyGrid();
            ((System.ComponentModel.ISupportInitialize)propertyGrid).BeginInit();
            SuspendLayout();

            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.Font = new Font("Roboto Condensed", 8.75F);
            propertyGrid.HelpVisible = false;
            propertyGrid.Name = "propertyGrid";
            propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
            propertyGrid.SortOrder = SortOrder.Ascending;
            propertyGrid.TabIndex = 0;
            propertyGrid.ThemeName = "CustomDarkTheme";
            propertyGrid.PropertyValueChanged += new PropertyGridItemValueChangedEventHandler(propertyGrid_PropertyValueChanged);

            grpOutput.Dock = DockStyle.Fill;
            grpOutput.ForeColor = Color.FromArgb(224, 224, 224);
            grpOutput.HeaderText = "Output";
            grpOutput.Name = "grpOutput";
            grpOutput.PanelContainer.Controls.Add(propertyGrid);
            grpOutput.Size = new Size(238, 598);
            grpOutput.TabIndex = 0;
            grpOutput.ThemeName = "CustomDarkTheme";

            scrollPanel.BackColor = Color.FromArgb(30, 30, 30);
            scrollPanel.Dock = DockStyle.Fill;
            scrollPanel.Name = "scrollPanel";
            scrollPanel.PanelContainer.Controls.Add(grpOutput);
            scrollPanel.Size = new Size(240, 600);
            scrollPanel.ThemeName = "CustomDarkTheme";

            Controls.Add(scrollPanel);
            Name = "OutputConfigPanel";
            Size = new Size(240, 600);
            ((System.ComponentModel.ISupportInitialize)propertyGrid).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
