/*
 * Shows and edits the still-image server settings kept in the remote DataIOSettings file. When the
 * info base changes, the panel fetches that file through FrameConfigurationUtility, stores it in
 * current, and pushToControls copies its values into the check box, address box and delay up-down.
 * Apply Settings Now writes the control values back into current, sends the whole file to the
 * server and offers a server restart. Cancel Changes refills the controls from current. While the
 * controls are being filled the Editing flag is set, and setFromControls does nothing during that
 * time.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.ExplorerBar;

namespace Vista.Controls.PropertyPanels
{
    public partial class StillServerSettingsPanel : Vista.Controls.PropertyPanels.PropertyPanelBase
    {
        public StillServerSettingsPanel()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Last settings file fetched from the server, or null before any fetch succeeds.
        /// setFromControls changes it in place before sending it, so after a failed send Cancel
        /// Changes shows the edited values, not the server's.
        /// </summary>
        SystemManager.DataIOSettings current;

        protected override void  OnInfoBaseChanged()
        {
            base.OnInfoBaseChanged();
            
            // Without a live connection nothing is fetched, and the controls are left in their
            // current state.
            if (smc == null || !smc.IsConnected)
                return;


            try
            {
                SystemManager.Net.FrameConfigurationUtility utility = new SystemManager.Net.FrameConfigurationUtility(smc);
                SystemManager.DataIOSettings file = utility.GetDataIOSettingsFile(smc.CurrentServer);
                // On a failed fetch current keeps the earlier file or stays null, so
                // pushToControls below either shows that earlier file again or disables the bar.
                if (file == null)
                {
                    Vista.Diagnostics.TraceQueue.Trace(
                        "Failed to get remote configuration file.",
                        Vista.Diagnostics.TracingLevel.Failure, this);

                    MessageBox.Show(
                        ParentForm,
                        "Failed to retrieve configuration data from the Spyder server.",
                        "Failed to get data",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                else
                {
                    current = file;
                }
                pushToControls();
            }
            catch (Exception ee)
            {
                // Exceptions here are only traced. The user sees no message box.
                Vista.Diagnostics.TraceQueue.Trace("Failed to retrieve remote frame configuration: " + ee.Message,
                    Vista.Diagnostics.TracingLevel.Failure, this);
            }

        }

        protected void pushToControls()
        {
            // With no settings or no connection the whole bar is disabled, including both action
            // items and the settings group, so nothing can be applied.
            if (current == null || smc == null || !smc.IsConnected)
            {
                explorerBar.Enabled = false;
                return;
            }

            explorerBar.Enabled = true;

            try
            {
                // Editing stays true while values are assigned, so setFromControls returns at once
                // if it is triggered meanwhile. The finally block clears the flag even when an
                // assignment throws.
                Editing = true;

                //push values to control.
                chkEnabled.Checked = current.ImageServerAvailable;
                txtIPAddress.Text = current.ImageServerAddress;
                // The designer limits the up-down to 0..10000, so a stored delay such as 12000
                // throws here and leads to the warning below.
                udDelayBeforeCapture.Value = current.ImageServerDelayBeforeCapture;
            }
            catch (Exception e)
            {
                Vista.Diagnostics.TraceQueue.Trace("Exception pushing DataIOSettings to controls: " + e.Message, Vista.Diagnostics.TracingLevel.Failure, this);
                string msg = "A problem occurred while loading the frame configuration panel.  Data shown in this panel may not be accurate.\r\n\r\n" +
                        "Please check alert viewer for more details.";
                MessageBox.Show(ParentForm, msg, "Error Loading", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Editing = false;
            }
        }

        protected void setFromControls()
        {
            // Returns without sending anything if there is no fetched file, no connection, or the
            // controls are still being filled.
            if (current == null || smc == null || !smc.IsConnected || Editing)
                return;
            try
            {
                current.ImageServerAvailable = chkEnabled.Checked;
                current.ImageServerAddress = txtIPAddress.Text;
                current.ImageServerDelayBeforeCapture = (int)udDelayBeforeCapture.Value;

                SystemManager.Net.FrameConfigurationUtility utility = new SystemManager.Net.FrameConfigurationUtility(smc);

                // The whole fetched file is sent back, including fields this panel does not show,
                // with only the three edited values changed.
                if (!utility.SetDataIOSettingsFile(smc.CurrentServer, current))
                {
                    Vista.Diagnostics.TraceQueue.Trace("Failed to send file to remote frame.", Vista.Diagnostics.TracingLevel.Failure, this);                    
                    MessageBox.Show(
                        ParentForm,
                        "Failed to send configuration to remote frame.",
                        "Failed to update",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }

                else
                {
                    // A successful send only stores the settings. They take effect when the server
                    // restarts.
                    DialogResult dr =  MessageBox.Show(
                        ParentForm,
                        "Changes will not take effect until the next frame restart.\r\n\r\nWould you like to restart the remote frame now?\r\n(You will be automatically disconnected)",
                        "Question",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                    if (dr == DialogResult.Yes)
                    {
                        if (smc.ServerRestart())
                        {
                            // After the restart request succeeds, the client disconnects itself
                            // and passes a new ServerConnectionInfo to OnPropertyInfoClicked.
                            smc.DisconnectFromServer();
                            OnPropertyInfoClicked(new Vista.Controls.ServerConnectionInfo());
                        }
                        else
                        {
                            // The settings have been sent but are not yet in effect, so the user
                            // is told to restart manually.
                            MessageBox.Show(
                                    ParentForm,
                                    "Failed to restart remote frame.  Manually restart remote frame for changes to take effect.",
                                    "Warning",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                        }
                    }



                }


            }
            catch (Exception e)
            {
                // This catch covers both the control reads and the network calls above.
                Vista.Diagnostics.TraceQueue.Trace("Exception setting frame data: " + e.Message, Vista.Diagnostics.TracingLevel.Failure, this);
                string msg = "A problem occurred while applying settings from the still server settings panel.\r\n\r\n" +
                        "Please check alert viewer for more details.";
                MessageBox.Show(ParentForm, msg, "Error Loading", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }
        


        private void explorerBar_ItemClick(object sender, ItemEventArgs e)
        {
            // The keys match the item keys set in the designer. Clicks on any other key do
            // nothing.
            switch (e.Item.Key)
            {
                case "applyNow":
                    setFromControls();
                    break;

                case "cancelChanges":
                    pushToControls();
                    break;
            }
        }
    }
}
