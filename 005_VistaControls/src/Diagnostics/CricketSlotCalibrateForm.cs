/*
 * Reads and programs the serial number and hardware revision of one frame and slot through the
 * given HAL. The slot is read when the form loads, when Read is clicked, and again after each
 * successful write, so the fields and the status line show what the slot holds. Write checks the
 * revision format and that the serial is not blank, then sends the trimmed values with SetSlotInfo
 * and traces the change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vista.Diagnostics;
using Vista.SystemManager.Cricket.LE;

namespace Vista.Controls.Diagnostics
{
    /// <summary>
    /// Factory set-up of a Cricket RX or TX board (the Hardware Explorer's Calibrate command): the
    /// serial number and hardware revision (the version number and the revision letters, for example 3F) that the slot
    /// keeps in its slot information block, read with HALCricket.GetSlotInfo and programmed with
    /// SetSlotInfo. HDCP key programming needs a revision programmed here.
    /// </summary>
    public class CricketSlotCalibrateForm : Form
    {
        private readonly HALCricket hal;
        private readonly int frameID;
        private readonly int slotID;

        private Label labelSerial;
        private Label labelRevision;
        private TextBox textSerial;
        private TextBox textRevision;
        private Button buttonRead;
        private Button buttonWrite;
        private Button buttonClose;
        private Label labelStatus;

        public CricketSlotCalibrateForm(HALCricket hal, int frameID, int slotID)
        {
            this.hal = hal;
            this.frameID = frameID;
            this.slotID = slotID;
            InitializeComponent();
            Text = string.Format("Calibrate Frame {0} Slot {1}", frameID, slotID);
            Load += (s, e) => readSlot();
        }

        /// <summary>The status line: what the last read or write did.</summary>
        public string Status
        {
            get { return labelStatus.Text; }
        }

        private void readSlot()
        {
            // A missing HAL and a failed read both end here, and the text boxes keep whatever they
            // held.
            CricketSlotInfo info = hal == null ? null : hal.GetSlotInfo(frameID, slotID);
            if (info == null)
            {
                labelStatus.Text = "Unable to read the slot information.";
                return;
            }
            // For an unprogrammed slot both fields are cleared, so no values from an earlier read
            // remain on screen.
            if (!info.IsDataValid)
            {
                textSerial.Text = string.Empty;
                textRevision.Text = string.Empty;
                labelStatus.Text = "The slot has not been programmed.";
                return;
            }
            textSerial.Text = info.SerialNumber;
            textRevision.Text = info.HardwareRevision;
            labelStatus.Text = "Read.";
        }

        private void writeSlot()
        {
            int hardware;
            string revision;
            // The parsed number and letters are not used further; the call only checks the format,
            // so "3F" passes.
            if (!CricketSlotInfo.TryParseHardwareRevision(textRevision.Text, out hardware, out revision))
            {
                MessageBox.Show(this, "The hardware revision is the version number followed by the revision letters, for example 3F.",
                    "Invalid Revision", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (textSerial.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Enter the board's serial number.", "Invalid Serial Number",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            CricketSlotInfo info = new CricketSlotInfo();
            info.SerialNumber = textSerial.Text.Trim();
            // The revision is sent as the trimmed text, not rebuilt from the parsed parts.
            info.HardwareRevision = textRevision.Text.Trim();
            if (hal != null && hal.SetSlotInfo(frameID, slotID, info))
            {
                TraceQueue.Trace(string.Format("Frame {0} slot {1}: serial {2}, revision {3} programmed",
                    frameID, slotID, info.SerialNumber, info.HardwareRevision), TracingLevel.Information, this);
                // Re-reading shows what the slot now holds and sets the status to "Read.".
                readSlot();
            }
            else
            {
                labelStatus.Text = "Unable to write the slot information.";
            }
        }

        /// <summary>
        /// The text boxes cap the serial at 20 characters and the revision at 10.
        /// </summary>
        private void InitializeComponent()
        {
            labelSerial = new Label();
            labelRevision = new Label();
            textSerial = new TextBox();
            textRevision = new TextBox();
            buttonRead = new Button();
            buttonWrite = new Button();
            buttonClose = new Button();
            labelStatus = new Label();
            SuspendLayout();

            labelSerial.Text = "Serial Number:";
            labelSerial.Location = new Point(12, 15);
            labelSerial.Size = new Size(110, 20);
            textSerial.Location = new Point(128, 12);
            textSerial.Size = new Size(160, 20);
            textSerial.MaxLength = 20;

            labelRevision.Text = "Hardware Revision:";
            labelRevision.Location = new Point(12, 43);
            labelRevision.Size = new Size(110, 20);
            textRevision.Location = new Point(128, 40);
            textRevision.Size = new Size(160, 20);
            textRevision.MaxLength = 10;

            buttonRead.Text = "Read";
            buttonRead.Location = new Point(52, 72);
            buttonRead.Size = new Size(75, 23);
            buttonRead.Click += (s, e) => readSlot();

            buttonWrite.Text = "Write";
            buttonWrite.Location = new Point(133, 72);
            buttonWrite.Size = new Size(75, 23);
            buttonWrite.Click += (s, e) => writeSlot();

            buttonClose.Text = "Close";
            buttonClose.Location = new Point(214, 72);
            buttonClose.Size = new Size(75, 23);
            buttonClose.Click += (s, e) => Close();

            labelStatus.Location = new Point(12, 104);
            labelStatus.Size = new Size(276, 20);

            CancelButton = buttonClose;
            ClientSize = new Size(300, 130);
            Controls.AddRange(new Control[] { labelSerial, textSerial, labelRevision, textRevision,
                buttonRead, buttonWrite, buttonClose, labelStatus });
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
