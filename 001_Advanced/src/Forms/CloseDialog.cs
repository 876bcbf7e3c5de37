using System;
using System.Drawing;
using System.Windows.Forms;
using Vista.SystemManager.Net;

namespace Advanced.Forms
{
    /// <summary>
    /// Asked when the main window closes while it is connected to a remote frame: OK goes on
    /// closing (and so disconnects from that frame), Cancel keeps the window open.
    /// </summary>
    public class CloseDialog : Form
    {
        private Label lblQuestion;

        public CloseDialog()
        {
            Text = "Close";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 110);

            lblQuestion = new Label { Location = new Point(12, 12), Size = new Size(356, 50) };
            Button btnClose = new Button { Text = "Close", DialogResult = DialogResult.OK, Location = new Point(212, 74) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(293, 74) };
            Controls.AddRange(new Control[] { lblQuestion, btnClose, btnCancel });
            AcceptButton = btnClose;
            CancelButton = btnCancel;
        }

        /// <summary>The client whose remote connection the question is about.</summary>
        public SystemMgrClient SystemMgrClient { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string server = SystemMgrClient != null && SystemMgrClient.CurrentServer != null ? SystemMgrClient.CurrentServer.ToString() : "a remote frame";
            lblQuestion.Text = string.Format("You are connected to {0}. Closing will disconnect from it.\r\n\r\nDo you want to close?", server);
        }
    }
}
