/*
 * Provides a small panel for sending free-text commands to a UDP server and showing what comes
 * back. A ClientUdpInterface is created and started on the loopback address when the panel is
 * built. Startup may point it at the remoting server's address, and the Connect button calls
 * Startup again with whatever address is typed. The Send button passes the command text to
 * GenericStringRetrieve and reports the returned status and any response string in a message box.
 */
using System;
using System.Windows.Forms;
using Vista.Net;
using Vista.Controls.ControlBaseClasses;
using Vista.Controls.Forms;
using Janus.Windows.ExplorerBar;
using Vista.SystemManager.Net;

namespace Vista.Controls.PropertyPanels
{
    public class UdpProtocolTester : PropertyPanelBase
    {
        /// <summary>
        /// Shared by both buttons: Connect calls its Startup with a new address, and Send only goes
        /// ahead while its Connected property is true.
        /// </summary>
        private ClientUdpInterface client;
        private ZenrolioUiExplorerBar explorerBar;
        private ExplorerBarContainerControl explorerBarContainerControl1;
        private ExplorerBarContainerControl explorerBarContainerControl2;
        private ExplorerBarContainerControl explorerBarContainerControl7;

        private ZenrolioRadLabel label10;
        private ZenrolioRadLabel label11;
        private ZenrolioRadButton btnConnect;
        private ZenrolioRadButton btnSendCustom;
        private Janus.Windows.GridEX.EditControls.EditBox txtServerIP;
        private Janus.Windows.GridEX.EditControls.EditBox txtCustomCommand;
        private System.ComponentModel.IContainer components = null;

        public UdpProtocolTester()
        {
            InitializeComponent();
            client = new ClientUdpInterface();
            client.Startup(System.Net.IPAddress.Loopback);
        }

        public override void Startup(SystemMgrClient smc)
        {
            base.Startup(smc);

            // Only with remote access (Remote or Both) is the address taken from the remoting connection
            // and a connect attempted automatically; other users keep the loopback default.
            if (smc.CurrentAccessType == AccessType.Remote || smc.CurrentAccessType == AccessType.Both)
            {
                txtServerIP.Text = smc.RemotingClient.CurrentServerIP;
                btnConnect_Click(this, EventArgs.Empty);
            }
        }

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

        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                System.Net.IPAddress ip = System.Net.IPAddress.Parse(txtServerIP.Text);
                client.Startup(ip);
            }
            catch
            {
                // Any exception, whether from IPAddress.Parse or from client.Startup, lands here
                // and shows this same invalid-address message.
                DefaultMessageBox.Show(this, "An Invalid IP Address was specified", "Unable to Connect", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void btnSendCustom_Click(object sender, EventArgs e)
        {
            // When the client is not connected, the click does nothing and shows no message.
            if (client.Connected)
            {
                string response;
                UdpCommandResponse result = client.GenericStringRetrieve(out response, txtCustomCommand.Text);
                string message = string.Format("Execution Result: {0}", result);

                // A None result with no response text gets the suppressible box keyed
                // "UDPSuccessEmptyResponse". Anything else goes to the plain box: for example,
                // result None with response "OK" shows the status line, a blank line and "Response
                // from remote server: OK".
                if (result == UdpCommandResponse.None && string.IsNullOrEmpty(response))
                {
                    SmartMessageBox.Show(this, message, "Send Results", RememberQuestion.DontShowAgain, MessageBoxIcon.Asterisk, MessageBoxButtons.OK, "UDPSuccessEmptyResponse");
                }
                else
                {
                    if (!string.IsNullOrEmpty(response))
                        message += "\r\n\r\nResponse from remote server: " + response;

                    DefaultMessageBox.Show(this, message, "Send Results", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void InitializeComponent()
        {
            ExplorerBarGroup explorerBarGroup1 = new ExplorerBarGroup();
            ExplorerBarGroup explorerBarGroup2 = new ExplorerBarGroup();
            this.explorerBarContainerControl1 = new ExplorerBarContainerControl();
            this.btnConnect = new ZenrolioRadButton();
            this.txtServerIP = new Janus.Windows.GridEX.EditControls.EditBox();
            this.label10 = new ZenrolioRadLabel();
            this.explorerBarContainerControl7 = new ExplorerBarContainerControl();
            this.txtCustomCommand = new Janus.Windows.GridEX.EditControls.EditBox();
            this.btnSendCustom = new ZenrolioRadButton();
            this.label11 = new ZenrolioRadLabel();
            this.explorerBar = new ZenrolioUiExplorerBar();
            this.explorerBarContainerControl2 = new ExplorerBarContainerControl();
            this.explorerBarContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnConnect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).BeginInit();
            this.explorerBarContainerControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSendCustom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).BeginInit();
            this.explorerBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // explorerBarContainerControl1
            // 
            this.explorerBarContainerControl1.Controls.Add(this.btnConnect);
            this.explorerBarContainerControl1.Controls.Add(this.txtServerIP);
            this.explorerBarContainerControl1.Controls.Add(this.label10);
            this.explorerBarContainerControl1.Location = new System.Drawing.Point(7, 39);
            this.explorerBarContainerControl1.Name = "explorerBarContainerControl1";
            this.explorerBarContainerControl1.Size = new System.Drawing.Size(226, 62);
            this.explorerBarContainerControl1.TabIndex = 1;
            // 
            // btnConnect
            // 
            this.btnConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConnect.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnConnect.Location = new System.Drawing.Point(140, 36);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.RootElement.UseDefaultDisabledPaint = false;
            this.btnConnect.Size = new System.Drawing.Size(75, 23);
            this.btnConnect.TabIndex = 2;
            this.btnConnect.Text = "Connect";
            this.btnConnect.ThemeName = "CustomDarkTheme";
            this.btnConnect.Click += new EventHandler(this.btnConnect_Click);
            // 
            // txtServerIP
            // 
            this.txtServerIP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtServerIP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtServerIP.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
            this.txtServerIP.ControlThemedAreas = Janus.Windows.GridEX.ControlThemedAreas.None;
            this.txtServerIP.FlatBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
            this.txtServerIP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.txtServerIP.Location = new System.Drawing.Point(76, 8);
            this.txtServerIP.Name = "txtServerIP";
            this.txtServerIP.Size = new System.Drawing.Size(139, 29);
            this.txtServerIP.TabIndex = 1;
            this.txtServerIP.Text = "127.0.0.1";
            this.txtServerIP.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
            // 
            // label10
            // 
            this.label10.AutoSize = false;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label10.Location = new System.Drawing.Point(12, 10);
            this.label10.Name = "label10";
            this.label10.RootElement.UseDefaultDisabledPaint = false;
            this.label10.Size = new System.Drawing.Size(62, 18);
            this.label10.TabIndex = 0;
            this.label10.Text = "Server  IP:";
            this.label10.ThemeName = "CustomDarkTheme";
            // 
            // explorerBarContainerControl7
            // 
            this.explorerBarContainerControl7.Controls.Add(this.txtCustomCommand);
            this.explorerBarContainerControl7.Controls.Add(this.btnSendCustom);
            this.explorerBarContainerControl7.Controls.Add(this.label11);
            this.explorerBarContainerControl7.Location = new System.Drawing.Point(7, 145);
            this.explorerBarContainerControl7.Name = "explorerBarContainerControl7";
            this.explorerBarContainerControl7.Size = new System.Drawing.Size(226, 81);
            this.explorerBarContainerControl7.TabIndex = 8;
            // 
            // txtCustomCommand
            // 
            this.txtCustomCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCustomCommand.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.txtCustomCommand.BorderStyle = Janus.Windows.GridEX.BorderStyle.Flat;
            this.txtCustomCommand.ControlThemedAreas = Janus.Windows.GridEX.ControlThemedAreas.None;
            this.txtCustomCommand.FlatBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(112)))), ((int)(((byte)(112)))));
            this.txtCustomCommand.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.txtCustomCommand.Location = new System.Drawing.Point(12, 24);
            this.txtCustomCommand.Name = "txtCustomCommand";
            this.txtCustomCommand.Size = new System.Drawing.Size(203, 29);
            this.txtCustomCommand.TabIndex = 1;
            this.txtCustomCommand.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
            // 
            // btnSendCustom
            // 
            this.btnSendCustom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSendCustom.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnSendCustom.Location = new System.Drawing.Point(140, 53);
            this.btnSendCustom.Name = "btnSendCustom";
            this.btnSendCustom.RootElement.UseDefaultDisabledPaint = false;
            this.btnSendCustom.Size = new System.Drawing.Size(75, 23);
            this.btnSendCustom.TabIndex = 2;
            this.btnSendCustom.Text = "Send";
            this.btnSendCustom.ThemeName = "CustomDarkTheme";
            this.btnSendCustom.Click += new EventHandler(this.btnSendCustom_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = false;
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label11.Location = new System.Drawing.Point(12, 5);
            this.label11.Name = "label11";
            this.label11.RootElement.UseDefaultDisabledPaint = false;
            this.label11.Size = new System.Drawing.Size(80, 18);
            this.label11.TabIndex = 0;
            this.label11.Text = "Command Text";
            this.label11.ThemeName = "CustomDarkTheme";
            // 
            // explorerBar
            // 
            this.explorerBar.BackgroundFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.explorerBar.BackgroundFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.explorerBar.BorderStyle = Janus.Windows.ExplorerBar.BorderStyle.NoBorders;
            this.explorerBar.Controls.Add(this.explorerBarContainerControl1);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl2);
            this.explorerBar.Controls.Add(this.explorerBarContainerControl7);
            this.explorerBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.explorerBar.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            explorerBarGroup1.Container = true;
            explorerBarGroup1.ContainerControl = this.explorerBarContainerControl1;
            explorerBarGroup1.ContainerHeight = 63;
            explorerBarGroup1.Key = "grpServer";
            explorerBarGroup1.Text = "Server";
            explorerBarGroup2.Container = true;
            explorerBarGroup2.ContainerControl = this.explorerBarContainerControl7;
            explorerBarGroup2.ContainerHeight = 82;
            explorerBarGroup2.Key = "customCommands";
            explorerBarGroup2.Text = "Custom Commands";
            this.explorerBar.Groups.AddRange(new Janus.Windows.ExplorerBar.ExplorerBarGroup[] {
            explorerBarGroup1,
            explorerBarGroup2});
            this.explorerBar.GroupsStateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.explorerBar.GroupsStateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.explorerBar.ItemsStateStyles.HotFormatStyle.FontUnderline = Janus.Windows.ExplorerBar.TriState.True;
            this.explorerBar.Location = new System.Drawing.Point(0, 0);
            this.explorerBar.Name = "explorerBar";
            this.explorerBar.Size = new System.Drawing.Size(240, 1056);
            this.explorerBar.TabIndex = 0;
            this.explorerBar.Text = "explorerBar1";
            this.explorerBar.ThemedAreas = Janus.Windows.ExplorerBar.ThemedArea.None;
            // 
            // explorerBarContainerControl2
            // 
            this.explorerBarContainerControl2.Location = new System.Drawing.Point(0, 0);
            this.explorerBarContainerControl2.Name = "explorerBarContainerControl2";
            this.explorerBarContainerControl2.Size = new System.Drawing.Size(0, 0);
            this.explorerBarContainerControl2.TabIndex = 2;
            // 
            // UdpProtocolTester
            // 
            this.Controls.Add(this.explorerBar);
            this.Name = "UdpProtocolTester";
            this.Size = new System.Drawing.Size(240, 1056);
            this.explorerBarContainerControl1.ResumeLayout(false);
            this.explorerBarContainerControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnConnect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label10)).EndInit();
            this.explorerBarContainerControl7.ResumeLayout(false);
            this.explorerBarContainerControl7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSendCustom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.label11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.explorerBar)).EndInit();
            this.explorerBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
