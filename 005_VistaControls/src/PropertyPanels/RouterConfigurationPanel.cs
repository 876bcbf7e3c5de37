/*
 * A property panel that shows and edits one router taken from the system manager client's drawing
 * data. PushToControls copies the router whose ID matches InfoObject into the controls and shows
 * or hides sections by router kind. User edits flow from router_beginEdit and router_changed into
 * SetFromControls, which builds a RouterData copy, sends it with AddRouters, then refreshes the
 * controls. The updating flag keeps control writes made by code from being sent back, and Editing
 * keeps server refreshes from overwriting a field the user is still typing in. Startup must run
 * before use, since it fills the router type list from the client.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using FenvoRix;
using Vista.Net;
using Vista.Peripherals.Routers;
using Vista.Diagnostics;
using Janus.Windows.GridEX.EditControls;
using Telerik.WinControls.UI;
using Vista.Controls.Forms;
using Vista.Peripherals;
using Vista.SystemManager.Net;
using Vista.SystemManager;


namespace Vista.Controls.PropertyPanels
{
	public partial class RouterConfigurationPanel : PropertyPanelBase
    {
        #region Attributes

        /// <summary>
        /// True while code, not the user, is writing control values; SetFromControls and
        /// PushToControls both return early while it is set.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Text an EditBox held when it gained focus; Escape restores it, and router_changed skips
        /// sending when the text still equals it. Both edit boxes share this one field.
        /// </summary>
        private string undoText;

        #endregion

        public RouterConfigurationPanel() {
			InitializeComponent();

            // Hands the container that holds all the collapsible sections to the base class.
            InitializePanelStartState(zenrolioRadScrollablePanel1.PanelContainer);

            // Transport types are fixed here with display text equal to value, because
            // PushToControls and SetFromControls match them by Text.
            cbTransportType.Items.Add(new Telerik.WinControls.UI.RadListDataItem("SerialPort", "SerialPort"));
            cbTransportType.Items.Add(new Telerik.WinControls.UI.RadListDataItem("SR208", "SR208"));
            cbTransportType.SelectedIndex = 0;
        }

        #region Properties

        /// <summary>
        /// Searches the current access type's drawing data for the router whose ID equals
        /// InfoObject.ID; returns null when there is no drawing data, no router list, or no match.
        /// </summary>
        protected RouterData CurrentRouter {
            get {
                DrawingData drawingData = smc.GetDrawingData(smc.CurrentAccessType);

                if ((drawingData == null) || (drawingData.Routers == null))
                    return null;

                foreach (RouterData router in drawingData.Routers)
                {
                    if (router.ID == InfoObject.ID)
                        return router;
                }

                return null;
            }
        }

        #endregion

        #region Methods

        public void PushToControls() {
            if (Editing || updating || (InfoObject == null) || (smc == null) || (smc.DrawingData == null))
                return;

            try {
                // Set before any control is written so the change events this method raises reach
                // SetFromControls and return there without sending.
                updating = true;
                RouterData router = CurrentRouter;
                if (router == null)
                    return;

                connectorType.Connector = router.ConnectorType;

                RouterPanel.HeaderText = String.Format("Router (ID: {0})", router.ID);

                // Port is stored zero-based and shown one-based: a stored port of 0 shows as 1,
                // inside the designer range of 1 to 4.
                int port = router.Port + 1;
                udPort.Value = port;
                txtName.Text = router.Name;
                udInputs.Value = router.Inputs;
                udOutputs.Value = router.Outputs;
                txtIPAddress.Text = router.IPAddress;
                // Transport type is matched by text and router type by value (the raw name); when
                // nothing matches, the previous selection stays.
                for (int i = 0; i < cbTransportType.Items.Count; i++)
                    if (cbTransportType.Items[i].Text == router.TransportType)
                    {
                        cbTransportType.SelectedIndex = i;
                        break;
                    }
                for (int i = 0; i < cbRouterType.Items.Count; i++)
                    if (cbRouterType.Items[i].Value.ToString() == router.RouterType)
                    {
                        cbRouterType.SelectedIndex = i;
                        break;
                    }

                ConnectionPanel.Visible = router.SerialRouter;

                if (router.SerialRouter) {
                    // Populate serial routing settings - this information pertains to connections between
                    // the input / output hardware and the spyder itself
                    int baudRate;
                    string parity;
                    int stopBits;
                    // A serial router whose class has no serial settings attribute gets the Rates
                    // section hidden instead of showing zeros.
                    if (getSerialSettings(router.RouterType, out baudRate, out parity, out stopBits)) {
                        lblSerialBaud.Text = baudRate.ToString();
                        lblSerialParity.Text = parity;
                        lblSerialStopBits.Text = stopBits.ToString();
                        SerialSettingsPanel.Visible = true;
                    } else
                        SerialSettingsPanel.Visible = false;
                } else
                    SerialSettingsPanel.Visible = false;

                if (router.IPRouter)
                {
                    if (cbRouterType.SelectedItem.Text == "SpyderRouter" || router.PortConfigurable)
                        udSpyderPort.Enabled = true;
                    else
                        udSpyderPort.Enabled = false;
                    
                    // The same spin editor serves two meanings: a network port of 1 to 65535 for
                    // most IP routers, or a remote router ID of 0 to 10 for SpyderRouter. Its
                    // limits are set here, before its Value is assigned below.
                    if (cbRouterType.SelectedItem.Text != "SpyderRouter") {
                        label8.Text = "Port:";
                        udSpyderPort.Minimum = 1;
                        udSpyderPort.Maximum = 65535;
                    } else {
                        label8.Text = "Remote Router ID:";
                        udSpyderPort.Minimum = 0;
                        udSpyderPort.Maximum = 10;
                    }

                    AdditionalInformationPanel.Visible = true;
                }
                else
                    AdditionalInformationPanel.Visible = false;


                // Assigned for every router kind, using the stored zero-based port with no offset.
                udSpyderPort.Value = router.Port;

                ControlLevelPanel.Visible = router.LevelControlledRouter;
                udLevel.Value = router.ControlLevel;
                udLevelCount.Value = router.LevelCount;
            } catch (Exception e) {
                TraceQueue.Warn(this, "Exception updating control: " + e.Message);
            } finally {
                updating = false;
                // In finally, so even an early return for a missing router resets the query result
                // area to its waiting state.
                setQueryDisplay(Indicators.ABOUT, "Waiting...", ColorTranslator.FromHtml("#E0E0E0"), "Press 'Query Now' to test router connectivity.");
            }
        }

        /// <summary>
        /// Resolves the router class from its name and reads the first
        /// RouterSerialSettingsAttribute, inherited ones included. Returns false, with outputs left
        /// at 0 and empty, when the type is unknown, has no attribute, or an exception occurs.
        /// </summary>
        private bool getSerialSettings(string routerName, out int baudRate, out string parity, out int stopBits) {
            baudRate = 0;
            stopBits = 0;
            parity = string.Empty;

            try {
                Type routerType = RouterBase.GetRouterTypeFromName(routerName);
                if (routerType == null)
                    return false;

                object[] routerAttributes = routerType.GetCustomAttributes(typeof(RouterSerialSettingsAttribute), true);
                if ((routerAttributes != null) && (routerAttributes.Length > 0)) {
                    RouterSerialSettingsAttribute serialAttribute = (RouterSerialSettingsAttribute)routerAttributes[0];
                    baudRate = serialAttribute.BaudRate;
                    parity = serialAttribute.Parity.ToString();
                    stopBits = serialAttribute.StopBits;
                    return true;
                }
            } catch(Exception e) {
                TraceQueue.Warn(this, "Exception getting router serial attributes: " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Sends the settings from the panel controls
        /// </summary>
        public void SetFromControls() {
            if (Editing || smc == null || infoObject == null || updating)
                return;

            try {
                // Held true during the send so a PushToControls triggered by the server's change
                // notice returns early until this method's finally.
                Editing = true;
                // Starts from a copy of the current router so fields this panel does not edit keep
                // their values.
                RouterData router = new RouterData(CurrentRouter);
                router.ID = infoObject.ID;
                router.Name = txtName.Text;
                router.RouterType = (string)cbRouterType.SelectedItem.Value;
                router.Inputs = (int)udInputs.Value;
                router.Outputs = (int)udOutputs.Value;
                router.ConnectorType = connectorType.Connector;
                router.TransportType = cbTransportType.SelectedItem.Text;

                // Don't send this if we aren't level / count controlled.
                if (router.LevelControlledRouter) {
                    router.ControlLevel = (int)udLevel.Value;
                    router.LevelCount = (int)udLevelCount.Value;
                }

                // Configure port settings (specific to IP routers)
                if(router.IPRouter)
                {
                    router.IPAddress = txtIPAddress.Text;
                    router.Port = (int)udSpyderPort.Value;
                }
                else
                {
                    // Converts back to zero-based: a shown value of 3 is sent as port 2.
                    router.Port = (int)udPort.Value - 1;
                }

                // Send the routers, and update the controls with any changes that the server has made
                smc.AddRouters(smc.CurrentAccessType, new List<RouterData> { router });

            } catch (Exception e) {
                TraceQueue.Warn(this, "Exception sending router settings to server: " + e.Message);
            } finally {
                Editing = false;
                // Refreshes from the server's copy after every attempt, so controls show what the
                // server actually holds, including after a failed send.
                PushToControls();
            }
        }

		public override void Startup(SystemMgrClient smc) {
            // Calls Shutdown first so a second Startup begins from the stopped state.
            Shutdown();

			base.Startup(smc);
            connectorType.Startup(smc);

            if (smc != null) {
                // Suppresses sends while the router type list is cleared and refilled, since that
                // fires selection changes.
                updating = true;
                // Raises the input and output limits above the designer's 128.
                udInputs.Maximum = 2048;
                udOutputs.Maximum = 2048;

                cbRouterType.Items.Clear();
                foreach (string name in smc.GetRouterTypes(smc.CurrentAccessType))
                    cbRouterType.Items.Add(new RadListDataItem(name.Replace('_', ' '), name));
                updating = false;
            }

			PushToControls();
		}

		public override void Shutdown() {
            base.Shutdown();
            connectorType.Shutdown();
		}

        /// <summary>
        /// Names a patch source. With null data it returns index+1; a negative index gives
        /// "Disconnected"; an index below the keyframe count gives "Spyder Input n" or "&lt;router
        /// name&gt; Line n", one-based; anything beyond counts auxes from 1, so with 10 keyframes
        /// index 11 gives "Unscaled Aux 2".
        /// </summary>
        protected string getPatchDescription(int index, int downstreamRouterID, DrawingData data)
        {
            if (data == null)
                return (index + 1).ToString();
            else if (index < 0)
                return ("Disconnected");
            else if (index < data.DrawingKeyFrames.Count)
            {
                string descStart = "Spyder Input";
                if (downstreamRouterID != -1)
                {
                    RouterData downstreamRouter = data.GetRouter(downstreamRouterID);                

                    string routerName = downstreamRouter == null
                        ? "<Invalid>"
                        : downstreamRouter.Name;

                    descStart = routerName + " Line";
                }

                return string.Format("{0} {1}", descStart, index + 1);
            }
            else
                return "Unscaled Aux " + (index + 1 - data.DrawingKeyFrames.Count);
        }
        #endregion

        #region Events

        protected override void OnDataObjectChanged(object sender, DataObjectChangedEventArgs e)
        {
            if (smc != null)
            {
                try
                {
                    // Only router changes refresh this panel.
                    if ((e.ChangeTypes & DataTypes.Routers) > 0)
                        PushToControls();
                }
                catch (Exception err)
                {
                    TraceQueue.Warn(this, "Exception updating router configuration property panel: " + err.Message);
                }
            }
        }

        protected override void OnInfoBaseChanged() // the selected item changed
        {
            try
            {
                // Clears Editing so the newly selected router's values are pushed even if a field
                // still had focus.
                Editing = false;
                OnDataObjectChanged(this, DataObjectChangedEventArgs.All);
            }
            catch (Exception e)
            {
                TraceQueue.Warn(this, "Exception updating Router Configuration Property Panel: " + e.Message);
            }
        }

        private void router_beginEdit(object sender, EventArgs e)
        {
            // Only EditBox text is remembered; the drop-down also sets Editing but has nothing to
            // restore.
            if (sender is EditBox)
                undoText = ((EditBox)sender).Text;

            Editing = true;
        }

        private void router_changed(object sender, EventArgs e)
        {
            // Shows or hides the connection section at once from the newly selected type's text,
            // before the server round trip.
            if (sender == cbRouterType)
            {
                if (cbRouterType.SelectedItem == null || cbRouterType.SelectedItem.Text == "Isis_IP" || cbRouterType.SelectedItem.Text == "Virtual")
                    ConnectionPanel.Visible = false;
                else                                    
                    ConnectionPanel.Visible = true;
            }

            EditBox textControl = sender as EditBox;

            // Leaving a text box whose text equals its focus-time value sends nothing.
            if (textControl != null && textControl.Text == undoText)
                return;

            Editing = false;
            SetFromControls();

            // After a user change of router type, SetFromControls has already sent the new type,
            // and then that type's defaults are requested.
            if (!updating && sender == cbRouterType) // If we change the router type, update the defaults
                btnResetDefaults_Click(null, null);
        }

        // ESC = undo, and return = assign
        private void textbox_keydown(object sender, KeyEventArgs e) {
            EditBox textControl = sender as EditBox;
            if (textControl == null)
                return;

            if (e.KeyCode == Keys.Return) {
                // Passes the panel as sender, so the unchanged-text check does not apply and
                // Return always sends; focus then moves to the next control.
                router_changed(this, EventArgs.Empty);
                textControl.SelectNextControl(textControl, true, true, false, true);
            } else if (e.KeyCode == Keys.Escape) {
                // Escape restores the focus-time text without sending and reselects it for further
                // typing.
                textControl.Text = undoText;
                textControl.Focus();
                textControl.TextBox.SelectAll();
            }
        }

        #endregion

        #region Button Click Events

        private void btnQuery_Click(object sender, EventArgs e) {
            RouterData router = CurrentRouter;
            if (router == null)
                return;

            // The query's boolean result alone chooses the success or failure display.
            bool success = smc.QueryRouterOutputs(smc.CurrentAccessType, router.ID);

            if (success)
                setQueryDisplay(Indicators.CHECK, "Success", Color.Green, "Successfully Queried Router");
            else
                setQueryDisplay(Indicators.ERROR, "Failure", Color.DarkRed, "Check cables and settings and try again.");
        }

        protected void setQueryDisplay(Image indicator, string mainText, Color mainColor, string subText) {
            imgQueryResults.Image = indicator;
            lblQueryResultMain.Text = mainText;
            lblQueryResultMain.ForeColor = mainColor;
            lblQueryResultsSub.Text = subText;
        }

        #endregion

        private void btnResetDefaults_Click(object sender, EventArgs e) {
            // Clears Editing, then asks the server to reset the current router to its class
            // defaults; nothing is sent when there is no client.
            Editing = false;

            // Resets default values taken from the router class
            smc?.ResetRouterDefaults(smc.CurrentAccessType, CurrentRouter);
        }
    }
}
