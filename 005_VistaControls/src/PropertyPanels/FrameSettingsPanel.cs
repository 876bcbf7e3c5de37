/*
 * Lets the user view and edit one frame's configuration object through grouped controls in an
 * explorer bar. The constructor fills the lists whose choices come from enums, and
 * OnInfoBaseChanged loads the configuration from smc into the shared field current. It then calls
 * pushToControls, which fills the lists that depend on the frame and copies every setting into the
 * controls. The explorer bar's Apply item calls setFromControls, which copies the controls back
 * into current, sends it through smc and offers a restart; the Cancel item calls pushToControls
 * again. An Editing flag is raised while controls are being filled, so handlers that prompt the
 * user or write settings stay quiet during a load.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using FenvoRix;
using Vista.Controls.ControlBaseClasses;
using Vista.Net;
using FenvoRix;
using Vista.SystemManager;
using Vista.SystemManager.Net;

namespace Vista.Controls.PropertyPanels
{
    /// <summary>
    /// FrameSettingsPanel is a property panel that contains control for editing frame settings, such as startup options and external connection settings.
    /// </summary>
    public partial class FrameSettingsPanel : PropertyPanelBase
    {
        /// <summary>The current frame configuration</summary>
        private SystemConfigFile current = null;
        /// <summary>
        /// Initializes a new instance of the <see cref="FrameSettingsPanel"/> class.
        /// </summary>
        /// <remarks>
        /// Sets up control indices, and fills in enums that have already been defined.
        /// </remarks>
        public FrameSettingsPanel()
        {
            // This must run first: it creates every list and checkbox that the loops below fill.
            this.InitializeComponent();

            // Fill in sync source.
            foreach (FenvoRix.SyncSource syncSource in Enum.GetValues(typeof(FenvoRix.SyncSource)))
                this.cbSyncSource.Items.Add(new Telerik.WinControls.UI.RadListDataItem(syncSource.ToString(), syncSource));

            // Default to the first sync source.
            this.cbSyncSource.SelectedIndex = 0;

            // Add available serial ports to list.
            foreach (ExternalControlPort port in Enum.GetValues(typeof(ExternalControlPort)))
                this.cbSerialPort.Items.Add(new Telerik.WinControls.UI.RadListDataItem(port.ToString(), port));

            // Default to "None", or disabled.
            this.cbSerialPort.SelectedIndex = 0;

            // Add available serial control protocols to list.
            foreach (ExternalControlProtocol protocol in Enum.GetValues(typeof(ExternalControlProtocol)))
            {
                // Each item carries the enum value itself, so later code can cast SelectedValue
                // straight back to ExternalControlProtocol.
                this.cbSerialProtocol.Items.Add(new Telerik.WinControls.UI.RadListDataItem(protocol.ToString(), protocol));
            }
            // Default to the first protocol.
            this.cbSerialProtocol.SelectedIndex = 0;

            // The rates are stored as int item values, and setFromControls casts SelectedValue
            // back to int, so this list and that cast must keep the same type.
            int[] baudRates = { 9600, 19200, 38400, 57600, 115200 };

            // Add common baud rates to list.
            foreach (int baud in baudRates)
                this.cbBaud.Items.Add(new Telerik.WinControls.UI.RadListDataItem(baud.ToString(), baud));

            // Default to 9600 baud.
            this.cbBaud.SelectedIndex = 0;

            // Add the parities to list.
            foreach (System.IO.Ports.Parity parity in Enum.GetValues(typeof(System.IO.Ports.Parity)))
                this.cbParity.Items.Add(new Telerik.WinControls.UI.RadListDataItem(parity.ToString(), parity));
            // Default to no parity.
            this.cbParity.SelectedIndex = 0;

            // Add the stop bit options to the list.
            foreach (System.IO.Ports.StopBits stopBits in Enum.GetValues(typeof(System.IO.Ports.StopBits)))
            {
                // Ignore None option.
                if (stopBits == System.IO.Ports.StopBits.None)
                    continue;

                // Enum.GetValues orders by value, so after skipping None the list holds One, Two
                // and OnePointFive, in that order.
                this.cbStopBits.Items.Add(new Telerik.WinControls.UI.RadListDataItem(stopBits.ToString(), stopBits));
            }

            // Add the calculation types options to the list.
            foreach (FenvoRix.CalcType calcType in Enum.GetValues(typeof(FenvoRix.CalcType)))
            {
                // Motion and speed share the same CalcType choices; lnkScriptDefaults later
                // selects both from a fresh Effect's MotionType and SpeedType.
                this.cbScriptMotion.Items.Add(new Telerik.WinControls.UI.RadListDataItem(calcType.ToString(), calcType));
                this.cbScriptSpeed.Items.Add(new Telerik.WinControls.UI.RadListDataItem(calcType.ToString(), calcType));
            }

            foreach(FenvoRix.TemperatureFormat temperatureFormat in Enum.GetValues(typeof(FenvoRix.TemperatureFormat)))
            {
                // These items hold TemperatureFormat values, which setFromControls casts back from
                // SelectedValue.
                cbTemperatureDisplay.Items.Add(new Telerik.WinControls.UI.RadListDataItem(temperatureFormat.ToString(), temperatureFormat));
            }

            // Index 0 is the first CalcType value, which stays selected until a configuration is
            // pushed in.
            this.cbScriptMotion.SelectedIndex = 0;
            this.cbScriptSpeed.SelectedIndex = 0;
        }

        /// <summary>
        /// Called when smc has been set to a non-null value.
        /// </summary>
        protected override void OnInfoBaseChanged()
        {
            // The base runs first; only after it returns does the null check on smc decide whether
            // there is anything to load.
            base.OnInfoBaseChanged();
            // With no smc the stale configuration in current is kept, and the controls are not
            // refreshed.
            if (this.smc == null) return;
            // The configuration is fetched for the current access type, and every later smc call
            // in this class passes the same access type.
            current = smc.GetFrameConfiguration(smc.CurrentAccessType);

            // Only allow name edits on the remote frame.
            if (smc.CurrentAccessType == AccessType.Remote)
            {
                // Only the remote branch reads the frame name; setFromControls sends a name back
                // only when the box holds non-blank text.
                this.txtName.Text = smc.GetFrameName();
                this.txtName.Enabled = true;
            }
            else
            {
                // Clearing and disabling the box means setFromControls finds an empty trimmed name
                // and skips SetFrameName for local access.
                this.txtName.Text = null;
                this.txtName.Enabled = false;
            }

            // Loading the controls is the last step, because pushToControls needs both current and
            // smc to be set.
            pushToControls();
        }
        /// <summary>
        /// Updates the properties section to show the correct data.
        /// </summary>
        protected void pushToControls()
        {
            // Either missing piece disables the whole explorer bar, which also hides the Apply and
            // Cancel items from the user.
            if (current == null || smc == null)
            {
                this.explorerBar.Enabled = false;
                return;
            }
            else
            {
                this.explorerBar.Enabled = true;
            }

            try
            {
                // While Editing is true, chkEnableHdcp_CheckedChanged shows no HDCP confirmation
                // and setFromControls returns at once, so loading values never prompts the user or
                // writes settings.
                this.Editing = true;

                // Fill in basic presets.
                BasicPresetSortedList basicPresets = smc.GetBasicPresets(smc.CurrentAccessType);
                // The capacity is count plus one to leave room for the "<None>" entry.
                System.Collections.Generic.List<RadListDataItem> dataItem = new System.Collections.Generic.List<RadListDataItem>(basicPresets.Count + 1);
                // -1 is the "no preset" value; setFromControls also writes -1 when nothing is
                // selected.
                dataItem.Add(new RadListDataItem("<None>", -1));
                for (int i = 0; i < basicPresets.Count; i++)
                {
                    // Entries that are not BasicPreset instances are skipped. A preset with ID 3
                    // named Intro becomes the item "3 - Intro" with value 3.
                    Vista.SystemManager.BasicPreset bp = basicPresets.GetByIndex(i) as Vista.SystemManager.BasicPreset;
                    if (bp != null)
                        dataItem.Add(new RadListDataItem(string.Format("{0} - {1}", bp.ID, bp.Name), bp.ID));
                }
                // Clearing first keeps a second push, such as a Cancel, from adding the entries
                // twice.
                this.cbBasicPreset.Items.Clear();
                this.cbBasicPreset.Items.AddRange(dataItem.ToArray());

                //
                // Fill in command keys
                var commandKeys = smc.GetCommandKeys(smc.CurrentAccessType);
                // The same layout as the presets: "<None>" as -1, then one "ID - text" item per
                // CommandKeyScript, with ScriptID as the value.
                var count = commandKeys.Count;
                dataItem = new System.Collections.Generic.List<RadListDataItem>(count + 1);
                dataItem.Add(new RadListDataItem("<None>", -1));
                for (int i = 0; i < count; i++)
                {
                    var ck = commandKeys.GetByIndex(i) as CommandKeyScript;
                    if (ck != null)
                        dataItem.Add(new RadListDataItem(string.Format("{0} - {1}", ck.ScriptID, ck.DisplayText), ck.ScriptID));
                }
                this.cbCommandKey.Items.Clear();
                this.cbCommandKey.Items.AddRange(dataItem.ToArray());

                // Fill In Odetics command key page list.
                var odeticsCKPageTitles = smc.GetCommandKeyPages(smc.CurrentAccessType);
                // Capacity 21 is one "<All Pages>" entry plus a fixed 20 pages.
                dataItem = new System.Collections.Generic.List<RadListDataItem>(21);
                dataItem.Add(new RadListDataItem("<All Pages>", -1));
                for (int i = 0; i < 20; i++)
                {
                    // Page keys start at 0 but are labelled from 1. If key 0 is titled Main, the
                    // label is "1: Main"; a page with no title shows "1: <Undefined>".
                    string label = string.Format("{0}: {1}", i + 1, odeticsCKPageTitles.ContainsKey(i) ? odeticsCKPageTitles[i] : "<Undefined>");

                    dataItem.Add(new RadListDataItem(label, i));
                }
                this.cbOdeticsCommandKeyPage.Items.Clear();
                this.cbOdeticsCommandKeyPage.Items.AddRange(dataItem.ToArray());

                // Push config to controls, enable if applicable.
                this.chkUseMulticast.Checked = current.AllowEventMulticast;
                this.chkRealTime.Checked = current.UserDiagnosticMonitoringEnabled;
                this.chkApplyHwStatusData.Checked = current.ApplyStatusDataFromHardware;
                this.txtUdpPort.Value = current.UdpControlPort;

                // Setting SelectedValue selects the item whose value equals the enum read from
                // current.
                this.cbSyncSource.SelectedValue = current.SyncSource;

                this.chkLoadBackgrounds.Checked = current.LoadBackgroundsOnStartup;

                // Fill in SourceMaster info.
                this.txtSRMMasterIP.Text = current.MasterSourceMasterIP;
                this.txtSRMSlaveIP.Text = current.SlaveSourceMasterIP;

                // Fill in SR-208 info.
                this.txt208MasterIP.Text = current.MasterSR208IP;
                this.txt208SlaveIP.Text = current.SlaveSR208IP;

                // Fill in advanced info.
                this.chkCompressData.Checked = current.CompressNetworkData;

                // Fill in script engine info
                this.cbScriptMotion.SelectedValue = current.ScriptDefaultMotionType;
                this.cbScriptSpeed.SelectedValue = current.ScriptDefaultSpeedType;

                // Temperature display
                this.cbTemperatureDisplay.SelectedValue = current.TemperatureDisplay;

                this.chkAlwaysSwitchRouter.Checked = current.SwitchRouterWhenCrosspointAlreadySet;

                this.cbBaud.SelectedValue = current.SerialControlBaudRate;
                this.cbParity.SelectedValue = current.SerialControlParity;
                this.cbStopBits.SelectedValue = current.SerialControlStopBits;
                this.cbSerialProtocol.SelectedValue = current.SerialControlProtocol;
                // When this changes the selection, cbSerialPort_SelectedIndexChanged enables or
                // disables the serial drop-downs other than port, protocol and Odetics page, based
                // on whether the port is None.
                this.cbSerialPort.SelectedValue = current.SerialControlPort;
                this.udTcpControlPort.Value = current.TcpControlPort;
                // If the protocol set above is not Odetics, cbSerialProtocol_SelectedIndexChanged
                // has already disabled this list and its label.
                this.cbOdeticsCommandKeyPage.SelectedValue = current.SerialOdeticsCommandKeyPage;


                // Every item value is an int, so the cast is safe. A startup preset that no longer
                // exists on the frame falls back to "<None>" (-1) rather than leaving no
                // selection.
                if (this.cbBasicPreset.Items.Any(x => (int)x.Value == current.BasicPresetOnStartup))
                    this.cbBasicPreset.SelectedValue = current.BasicPresetOnStartup;
                else
                    this.cbBasicPreset.SelectedValue = -1;
                // The cue box is enabled only when the saved script ID matches a listed command
                // key. If it does not, the cue is reset to 0 and disabled, as
                // cbCommandKey_SelectedIndexChanged does for -1.
                if (this.cbCommandKey.Items.Any(x => (int)x.Value == current.CommandKeyScriptIDOnStartup))
                {
                    this.cbCommandKey.SelectedValue = current.CommandKeyScriptIDOnStartup;
                    this.udCommandKeyCue.Value = current.CommandKeyCueIDOnStartup;
                    this.udCommandKeyCue.Enabled = true;
                }
                else
                {
                    this.cbCommandKey.SelectedValue = -1;
                    this.udCommandKeyCue.Value = 0;
                    this.udCommandKeyCue.Enabled = false;
                }

                chkEnableHdcp.Enabled = true;
                // Because Editing is still true, checking this box here does not raise the HDCP
                // confirmation dialog.
                chkEnableHdcp.Checked = current.HDCPMode == HDCPMode.Enabled;

                // Assigning Checked runs _elementsGlobalSettings_CheckStateChanged, which enables
                // both mix-rate boxes only when the setting is on.
                _elementsGlobalSettings.Checked = current.EnableElementsGlobalSettings;
                _elementMixOnRate.Value = current.ElementsGlobalMixOnRate;
                _elementMixOffRate.Value = current.ElementsGlobalMixOffRate;

                // The first pass with false only checks the four address boxes. Their text is
                // replaced with defaults only if the user answers Yes.
                if (!ensureValidIPAddresses(false))
                {
                    string message = "One or more values appear to be invalid.  Would you like to reset these values to defaults?";
                    DialogResult sourceMasterResult = DefaultMessageBox.Show(this, message, "Invalid Configuration", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (sourceMasterResult == DialogResult.Yes)
                        ensureValidIPAddresses(true);
                }

                // Also push values to property grid
                propertyGrid.SelectedObject = new FrameConfigurationPropertyWrapper(current);
            }
            catch (Exception ex)
            {
                // The warning is logged and reported, but the controls keep whatever values were
                // set before the failure.
                Vista.Diagnostics.TraceQueue.Warn(this, "Exception pushing system config to controls: " + ex.Message);
                string message = "A problem occurred while loading the frame configuration panel.  Data shown in this panel may not be accurate.\r\n\r\nPlease check alert viewer for more details.";
                DefaultMessageBox.Show(this, message, "Error Loading", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                // The flag is cleared even on failure; otherwise later Apply clicks would return
                // without doing anything.
                this.Editing = false;
            }
        }
        /// <summary>
        /// Updates the configuration section object with the status of the controls.
        /// </summary>
        protected void setFromControls()
        {
            // The Editing check blocks writes that are triggered while pushToControls is still
            // filling the controls.
            if (current == null || smc == null || Editing) return;
            try
            {
                // Fill in values from controls.
                current.AllowEventMulticast = this.chkUseMulticast.Checked;
                current.UserDiagnosticMonitoringEnabled = this.chkRealTime.Checked;
                current.ApplyStatusDataFromHardware = this.chkApplyHwStatusData.Checked;
                current.UdpControlPort = (int)this.txtUdpPort.Value;

                // The drop-down values are cast without null checks; a missing selection throws
                // and is handled by the catch below.
                current.SyncSource = (FenvoRix.SyncSource)this.cbSyncSource.SelectedValue;

                current.LoadBackgroundsOnStartup = this.chkLoadBackgrounds.Checked;

                // A null selection is stored as -1, the same value as the "<None>" entry.
                current.BasicPresetOnStartup = this.cbBasicPreset.SelectedValue == null ? -1 : (int)this.cbBasicPreset.SelectedValue;
                current.CommandKeyScriptIDOnStartup = this.cbCommandKey.SelectedValue == null ? -1 : (int)this.cbCommandKey.SelectedValue;
                // The cue is saved even when the command key is "<None>", because the value is
                // read whether or not the box is enabled.
                current.CommandKeyCueIDOnStartup = (int)this.udCommandKeyCue.Value;

                // Grab SourceMaster info.
                current.MasterSourceMasterIP = this.txtSRMMasterIP.Text;
                current.SlaveSourceMasterIP = this.txtSRMSlaveIP.Text;

                // Grab SR-208 info.
                current.MasterSR208IP = this.txt208MasterIP.Text;
                // The address text is saved as typed; checking is done only when a box loses focus
                // or when the configuration is loaded.
                current.SlaveSR208IP = this.txt208SlaveIP.Text;

                // Grab advanced info.
                current.CompressNetworkData = this.chkCompressData.Checked;

                // Grab script engine info
                current.ScriptDefaultMotionType = (FenvoRix.CalcType)this.cbScriptMotion.SelectedValue;
                current.ScriptDefaultSpeedType = (FenvoRix.CalcType)this.cbScriptSpeed.SelectedValue;

                // Temperature display
                current.TemperatureDisplay = (TemperatureFormat)this.cbTemperatureDisplay.SelectedValue;

                current.SwitchRouterWhenCrosspointAlreadySet = this.chkAlwaysSwitchRouter.Checked;

                current.SerialControlBaudRate = (int)this.cbBaud.SelectedValue;
                current.SerialControlParity = (System.IO.Ports.Parity)this.cbParity.SelectedValue;
                current.SerialControlPort = (ExternalControlPort)this.cbSerialPort.SelectedValue;
                current.SerialControlProtocol = (ExternalControlProtocol)this.cbSerialProtocol.SelectedValue;
                current.SerialControlStopBits = (System.IO.Ports.StopBits)this.cbStopBits.SelectedValue;
                current.TcpControlPort = (int)this.udTcpControlPort.Value;
                // A null selection maps to -1, the value of the "<All Pages>" entry.
                current.SerialOdeticsCommandKeyPage = this.cbOdeticsCommandKeyPage.SelectedValue != null ? (int)this.cbOdeticsCommandKeyPage.SelectedValue : -1;

                current.HDCPMode = (chkEnableHdcp.Checked ? HDCPMode.Enabled : HDCPMode.Disabled);

                current.EnableElementsGlobalSettings = _elementsGlobalSettings.Checked;
                current.ElementsGlobalMixOnRate = (int)_elementMixOnRate.Value;
                current.ElementsGlobalMixOffRate = (int)_elementMixOffRate.Value;

                // The name is trimmed before it is sent, so "  Stage A " becomes "Stage A"; blank
                // text leaves the frame name unchanged.
                if (txtName.Text.Trim().Length > 0)
                    smc.SetFrameName(this.txtName.Text.Trim());

                // The configuration is sent after the name, and the restart prompts below assume
                // this call succeeded, because any exception skips to the catch.
                smc.SetFrameConfiguration(smc.CurrentAccessType, current);

                // Local and LocalMaster access only shows a note that the application must
                // restart. Every other access type is offered an immediate restart of the remote
                // frame.
                if (smc.CurrentAccessType == AccessType.Local || smc.CurrentAccessType == AccessType.LocalMaster)
                {
                    string message = string.Format("Local application restart will be required before changes to settings will take effect.");
                    DefaultMessageBox.Show(this, message, "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    string message = string.Format("Changes will not take effect until the next frame restart.\r\n\r\nWould you like to restart the remote frame now?\r\n(You will be automatically disconnected)");
                    DialogResult result = DefaultMessageBox.Show(this, message, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        // The client disconnects only if ServerRestart reports success; on failure
                        // it stays connected and only shows a warning.
                        if (smc.ServerRestart())
                        {
                            // Disconnect.
                            this.smc.DisconnectFromServer();

                            // Prompt to reconnect.
                            base.OnPropertyInfoClicked(new ServerConnectionInfo());
                        }
                        else
                            DefaultMessageBox.Show(this, "Failed to restart remote frame.  Manually restart remote frame for changes to take effect.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed cast or a failed smc call, is logged and
                // shown; current may by then hold only some of the new values.
                Vista.Diagnostics.TraceQueue.Warn(this, "Exception setting frame data: " + ex.Message);
                string message = "A problem occurred while applying settings from the frame configuration panel.\r\n\r\nPlease check alert viewer for more details.";
                DefaultMessageBox.Show(this, message, "Error Loading", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        /// <summary>
        /// Ensures the valid ip addresses set in global settings are valid.
        /// </summary>
        /// <param name="setDefaults">If true, also sets default if the current iP string isn't a valid IP address.</param>
        /// <returns>True if all are valid, False otherwise.</returns>
        private bool ensureValidIPAddresses(bool setDefaults)
        {
            // All four checks run even after a failure, so with setDefaults true every invalid box
            // is reset, not just the first. For example, a bad SR-208 slave address and a bad
            // SourceMaster master address are both replaced in one call.
            bool ret = true;
            if (!ensureValidIPAddress(txt208MasterIP, "172.16.1.253", setDefaults))
                ret = false;
            if (!ensureValidIPAddress(txt208SlaveIP, "172.16.1.254", setDefaults))
                ret = false;
            if (!ensureValidIPAddress(txtSRMMasterIP, "172.16.3.1", setDefaults))
                ret = false;
            if (!ensureValidIPAddress(txtSRMSlaveIP, "172.16.3.2", setDefaults))
                ret = false;

            return ret;
        }
    }
}
