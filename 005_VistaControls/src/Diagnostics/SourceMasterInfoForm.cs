/*
 * Builds a fixed dialog in code and fills one label with the SourceMaster master address, slave
 * address and last error: once when the form loads, and again on each Refresh click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vista.Peripherals.Transports;

namespace Vista.Controls.Diagnostics
{
    /// <summary>
    /// "Vista IP Device Info": what the program knows of the SourceMaster serial-over-IP units:
    /// the master and slave addresses it talks to, and the last error they reported.
    /// </summary>
    public class SourceMasterInfoForm : Form
    {
        private readonly Label lblInfo;

        public SourceMasterInfoForm()
        {
            Text = "Vista IP Device Info";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 150);

            lblInfo = new Label { Location = new Point(12, 12), Size = new Size(336, 96) };
            Button btnRefresh = new Button { Text = "Refresh", Location = new Point(192, 116) };
            // Close carries DialogResult.Cancel and is also the CancelButton, so both a click and
            // Escape close the modal dialog without a handler.
            Button btnClose = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(273, 116) };
            btnRefresh.Click += (s, e) => showInfo();
            Controls.AddRange(new Control[] { lblInfo, btnRefresh, btnClose });
            CancelButton = btnClose;
        }

        /// <summary>
        /// The info is read only when the form loads, after the base has raised Load, and not in
        /// the constructor.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            showInfo();
        }

        private void showInfo()
        {
            // Each call asks SourceMaster.Create() again instead of keeping a device in a field.
            SourceMaster device = SourceMaster.Create();
            // Tabs line the values up after their captions, and a null or empty last error shows
            // as "none".
            lblInfo.Text = string.Format("Master address:\t{0}\r\nSlave address:\t{1}\r\nLast error:\t{2}",
                device.MasterIP, device.SlaveIP,
                string.IsNullOrEmpty(device.LastErrorMessage) ? "none" : device.LastErrorMessage);
        }
    }
}
