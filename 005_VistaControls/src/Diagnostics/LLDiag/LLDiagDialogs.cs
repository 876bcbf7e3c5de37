/*
 * Small windows for the low-level diagnostics tools. Most of them derive from LLDiagDialogBase,
 * which lays labelled controls out in a two-column table and closes with OK only when the
 * subclass's Accept returns true, so each dialog's checks and its hardware work run inside Accept.
 * Dialogs that reach hardware get their USB connection either through the constructor or through a
 * Startup call that must come before OK. The flash save form sends one read request per block and
 * polls for the reply. ConsoleIPDiag instead runs a ConsoleServer and updates its list from status
 * events until the form closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Vista.Controller;
using Vista.Controller.Net;
using Vista.Diagnostics;
using Vista.HAL;
using Vista.HAL.Cricket;
using Vista.HAL.Spider;
using Vista.SystemManager;
using Vista.SystemManager.Cricket;

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// USB end points the diagnostics form talks to directly: 8 sends a raw request, 9 takes
    /// its reply.
    /// </summary>
    public enum USBPipeType : byte
    {
        EndPoint8 = 8,
        EndPoint9 = 9,
    }

    /// <summary>
    /// Sorts list view items by the text of one column.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        private readonly int column;
        private readonly SortOrder order;

        public ListViewItemComparer(int column, SortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        /// <summary>
        /// Compares case-insensitively in the current culture and negates the result for
        /// Descending; any other order, None included, sorts ascending. For example, "abc" against
        /// "ABD" gives a negative result, which turns positive under Descending.
        /// </summary>
        public int Compare(object x, object y)
        {
            string a = text(x as ListViewItem), b = text(y as ListViewItem);
            int result = string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
            return order == SortOrder.Descending ? -result : result;
        }

        /// <summary>
        /// Returns an empty string for anything that is not a ListViewItem and for an item with too
        /// few sub items, so such items sort as if blank.
        /// </summary>
        private string text(ListViewItem item)
        {
            if (item == null || column >= item.SubItems.Count)
                return string.Empty;
            return item.SubItems[column].Text;
        }
    }

    /// <summary>
    /// Base of the small dialogs below: a two-column table of labelled fields over OK/Cancel.
    /// </summary>
    public class LLDiagDialogBase : Form
    {
        /// <summary>
        /// The table fills row by row, two cells per row, label first. A row with no caption
        /// therefore needs an empty Label in its first cell.
        /// </summary>
        protected readonly TableLayoutPanel Table = new TableLayoutPanel();
        protected readonly Button OkButton = new Button();
        protected readonly Button CancelButtonControl = new Button();

        public LLDiagDialogBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(8);

            Table.ColumnCount = 2;
            Table.AutoSize = true;
            Table.Dock = DockStyle.Fill;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            OkButton.Text = "OK";
            // Enter clicks this too, through AcceptButton. The dialog closes with OK only after
            // Accept succeeds; otherwise it stays open with the entries as typed.
            OkButton.Click += (s, e) => { if (Accept()) { DialogResult = DialogResult.OK; Close(); } };
            CancelButtonControl.Text = "Cancel";
            CancelButtonControl.DialogResult = DialogResult.Cancel;
            // Also shown modeless (Show), where a DialogResult alone does not close the form.
            CancelButtonControl.Click += (s, e) => Close();
            buttons.Controls.Add(CancelButtonControl);
            buttons.Controls.Add(OkButton);

            Controls.Add(Table);
            Controls.Add(buttons);
            AcceptButton = OkButton;
            CancelButton = CancelButtonControl;
        }

        /// <summary>
        /// Adds the caption and the control as the next row and widens narrow controls to 200
        /// pixels. Returning the control lets callers set its value in the same statement.
        /// </summary>
        protected T AddRow<T>(string label, T control) where T : Control
        {
            Label l = new Label();
            l.Text = label;
            l.AutoSize = true;
            l.Anchor = AnchorStyles.Left;
            if (control.Width < 200)
                control.Width = 200;
            Table.Controls.Add(l);
            Table.Controls.Add(control);
            return control;
        }

        /// <summary>Checks and takes over the entries; false keeps the dialog open.</summary>
        protected virtual bool Accept()
        {
            return true;
        }

        /// <summary>
        /// Uses the dialog's title as the caption; the Accept overrides call this just before
        /// returning false.
        /// </summary>
        protected void Error(string message)
        {
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Asks for one whole number, shown and typed in hex or decimal.
    /// </summary>
    public class NumericEntry : LLDiagDialogBase
    {
        private readonly TextBox valueBox = new TextBox();
        private readonly Label detailsLabel = new Label();
        /// <summary>
        /// Changed only by Accept and the UserNumber setter, so typing alone does not change it,
        /// and a cancelled dialog keeps the starting value.
        /// </summary>
        private int userNumber;
        private bool hex;

        public NumericEntry()
        {
            Text = "Enter Value";
            AddRow("Value:", valueBox);
            detailsLabel.AutoSize = true;
            detailsLabel.MaximumSize = new Size(300, 0);
            Table.Controls.Add(detailsLabel);
            Table.SetColumnSpan(detailsLabel, 2);
            // Shows 0 in decimal until UserNumber or Hex is set.
            showNumber();
        }

        /// <summary>The number entered; set it before showing to give the starting value.</summary>
        public int UserNumber
        {
            get { return userNumber; }
            set { userNumber = value; showNumber(); }
        }

        /// <summary>Shows and reads the value in hex (with or without a 0x prefix).</summary>
        public bool Hex
        {
            get { return hex; }
            set { hex = value; showNumber(); }
        }

        /// <summary>Whether a value below zero is accepted.</summary>
        public bool AllowNegativeNumbers { get; set; }

        /// <summary>Notes shown under the value, such as the data element's comments.</summary>
        public string Details
        {
            get { return detailsLabel.Text; }
            set { detailsLabel.Text = value; }
        }

        private void showNumber()
        {
            // Hex shows the two's-complement digits, so -1 appears as 0xFFFFFFFF. Decimal uses the
            // current culture, the same culture Accept parses with.
            valueBox.Text = hex ? "0x" + userNumber.ToString("X") : userNumber.ToString(CultureInfo.CurrentCulture);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Selecting the text first lets the user type straight over the starting value.
            valueBox.SelectAll();
            valueBox.Focus();
        }

        protected override bool Accept()
        {
            string text = valueBox.Text.Trim();
            int value;
            bool ok;
            // Text that begins with 0x is read as hex even when Hex is off, so with Hex false
            // "0x1F" is accepted as 31. With Hex on, the prefix is optional.
            bool isHex = hex || text.StartsWith("0x", StringComparison.OrdinalIgnoreCase);
            if (isHex)
            {
                if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                    text = text.Substring(2);
                // HexNumber allows no sign or prefix, which is why the prefix is stripped first.
                // Eight digits with the top bit set parse as negative: FFFFFFFF becomes -1 and is
                // then refused unless AllowNegativeNumbers is set.
                ok = int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
            }
            else
                ok = int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);

            if (!ok)
            {
                Error("'" + valueBox.Text + "' is not a valid " + (isHex ? "hexadecimal" : "decimal") + " number.");
                return false;
            }
            if (value < 0 && !AllowNegativeNumbers)
            {
                Error("The value may not be negative.");
                return false;
            }
            // The number is taken only after both checks have passed.
            userNumber = value;
            return true;
        }
    }

    /// <summary>
    /// Edits the name, packet type, address values and comments of a register map.
    /// </summary>
    public class RegMapForm : LLDiagDialogBase
    {
        private readonly TextBox nameBox = new TextBox();
        private readonly ComboBox typeBox = new ComboBox();
        private readonly NumericUpDown val1 = new NumericUpDown();
        private readonly NumericUpDown val2 = new NumericUpDown();
        private readonly NumericUpDown val3 = new NumericUpDown();
        private readonly TextBox commentsBox = new TextBox();

        /// <summary>
        /// The controls are filled from rm, but rm itself is written only by Accept.
        /// </summary>
        public RegMapForm(RegMap rm)
        {
            RM = rm;
            Text = "Register Map";
            typeBox.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (PacketType t in Enum.GetValues(typeof(PacketType)))
                typeBox.Items.Add(t);
            // Each value is a byte, so the boxes stop at 255 and show hex digits, for example 1F.
            foreach (NumericUpDown ud in new[] { val1, val2, val3 })
            {
                ud.Maximum = byte.MaxValue;
                ud.Hexadecimal = true;
            }
            commentsBox.Multiline = true;
            commentsBox.Height = 60;

            AddRow("Name:", nameBox).Text = rm.Name;
            // Setting the enum value selects the list entry that equals it; a value missing from
            // the list leaves nothing selected.
            AddRow("Packet type:", typeBox).SelectedItem = rm.PktType;
            AddRow("Value 1:", val1).Value = rm.Val1;
            AddRow("Value 2:", val2).Value = rm.Val2;
            AddRow("Value 3:", val3).Value = rm.Val3;
            AddRow("Comments:", commentsBox).Text = rm.Comments;
        }

        /// <summary>The register map being edited; changed only on OK.</summary>
        public RegMap RM { get; private set; }

        protected override bool Accept()
        {
            // A blank name is refused before any field is written, so a refused OK leaves RM
            // unchanged.
            if (nameBox.Text.Trim().Length == 0)
            {
                Error("The register map needs a name.");
                return false;
            }
            RM.Name = nameBox.Text.Trim();
            // With no packet type selected, the old PktType is kept.
            if (typeBox.SelectedItem != null)
                RM.PktType = (PacketType)typeBox.SelectedItem;
            // The casts lose nothing, because the boxes stop at 255.
            RM.Val1 = (byte)val1.Value;
            RM.Val2 = (byte)val2.Value;
            RM.Val3 = (byte)val3.Value;
            RM.Comments = commentsBox.Text;
            return true;
        }
    }

    /// <summary>
    /// Asks for the PROM page a controller PROM file is burned to or verified against.
    /// </summary>
    public class BurnProm : LLDiagDialogBase
    {
        private readonly NumericUpDown pageBox = new NumericUpDown();

        public BurnProm()
        {
            Text = "PROM Page";
            pageBox.Maximum = 255;
            // PROM 0 is page 100, as the label says. Setting Page above 255 throws, as
            // NumericUpDown does for any out-of-range value.
            pageBox.Value = 100;
            AddRow("Page (100 + PROM number):", pageBox);
        }

        public int Page
        {
            get { return (int)pageBox.Value; }
            set { pageBox.Value = value; }
        }
    }

    /// <summary>
    /// Burns an 8051 PROM file (.FPG) to the GOLD or LEXI PROM of the local controller.
    /// </summary>
    public class Burn8051Prom : LLDiagDialogBase
    {
        private readonly TextBox fileBox = new TextBox();
        private readonly ComboBox promBox = new ComboBox();
        private ControllerUSB usb;

        public Burn8051Prom()
        {
            Text = "Burn 8051 PROM";
            promBox.DropDownStyle = ComboBoxStyle.DropDownList;
            promBox.Items.AddRange(new object[] { "0 - GOLD", "1 - LEXI" });
            // The list index is the PROM number passed to WriteProm: 0 is GOLD and 1 is LEXI. LEXI
            // is selected by default.
            promBox.SelectedIndex = 1;
            AddRow("PROM:", promBox);
            AddRow("File:", fileBox);
            Button browse = new Button();
            browse.Text = "Browse...";
            browse.Click += (s, e) =>
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = "PROM files (*.fpg)|*.fpg|All files (*.*)|*.*";
                    if (ofd.ShowDialog(this) == DialogResult.OK)
                        fileBox.Text = ofd.FileName;
                }
            };
            // An empty label fills the caption column so that Browse sits under the file box.
            Table.Controls.Add(new Label());
            Table.Controls.Add(browse);
            OkButton.Text = "Burn";
        }

        /// <summary>
        /// Must be called before OK; without a connection, Accept reports a failed burn.
        /// </summary>
        public void Startup(ControllerUSB usb)
        {
            this.usb = usb;
        }

        protected override bool Accept()
        {
            if (!File.Exists(fileBox.Text))
            {
                Error("File not found: " + fileBox.Text);
                return false;
            }
            Cursor = Cursors.WaitCursor;
            bool ok;
            // A null connection counts as a failure. The finally restores the cursor even if
            // WriteProm throws.
            try { ok = usb != null && usb.WriteProm(promBox.SelectedIndex, fileBox.Text); }
            finally { Cursor = Cursors.Default; }
            if (!ok)
            {
                Error("Burning the PROM failed; see the trace log.");
                return false;
            }
            // The success message comes first; returning true then closes the dialog with OK.
            MessageBox.Show(this, "PROM burned.", Text);
            return true;
        }
    }

    /// <summary>
    /// Burns a PROM file to one PROM of a Spyder frame through the DataIO processor.
    /// </summary>
    public class BurnSpyderProm : LLDiagDialogBase
    {
        private readonly NumericUpDown frameBox = new NumericUpDown();
        private readonly NumericUpDown promBox = new NumericUpDown();
        private readonly CheckBox verifyBox = new CheckBox();
        private readonly TextBox fileBox = new TextBox();
        private SpiderUSB usb;

        public BurnSpyderProm()
        {
            Text = "Burn Spyder PROM";
            frameBox.Maximum = 255;
            promBox.Maximum = 155;
            AddRow("Frame:", frameBox);
            AddRow("PROM (page is 100 + PROM):", promBox);
            AddRow("File:", fileBox);
            Button browse = new Button();
            browse.Text = "Browse...";
            browse.Click += (s, e) =>
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    if (ofd.ShowDialog(this) == DialogResult.OK)
                        fileBox.Text = ofd.FileName;
                }
            };
            Table.Controls.Add(new Label());
            Table.Controls.Add(browse);
            verifyBox.Text = "Verify after burning";
            verifyBox.Checked = true;
            Table.Controls.Add(new Label());
            Table.Controls.Add(verifyBox);
            OkButton.Text = "Burn";
        }

        public void Startup(SpiderUSB usb)
        {
            this.usb = usb;
        }

        protected override bool Accept()
        {
            if (!File.Exists(fileBox.Text))
            {
                Error("File not found: " + fileBox.Text);
                return false;
            }
            // The frame number and the connection together select the target. The page is 100 plus
            // the PROM number, so PROM 3 goes to page 103.
            SpiderFrame channel = new SpiderFrame((int)frameBox.Value, usb);
            int page = 100 + (int)promBox.Value;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Both calls run here on the UI thread, one after the other, and the dialog stays
                // busy until they return. The verify runs only when its box is checked.
                DataIOProcessor.WritePromNoThreading(new DataIOMessage(DataIOAction.WriteProm, channel, fileBox.Text, page));
                if (verifyBox.Checked)
                    DataIOProcessor.VerifyPromNoThreading(new DataIOMessage(DataIOAction.VerifyProm, channel, fileBox.Text, page));
            }
            finally { Cursor = Cursors.Default; }
            return true;
        }
    }

    /// <summary>
    /// Picks the slot / port pairs the multiple loopback test runs on.
    /// </summary>
    public class SlotPortSelectionDialog : LLDiagDialogBase
    {
        private readonly ListBox list = new ListBox();
        private readonly NumericUpDown slotBox = new NumericUpDown();
        private readonly NumericUpDown portBox = new NumericUpDown();

        public SlotPortSelectionDialog()
        {
            Text = "Loopback Slots and Ports";
            // Slot and port numbers start at 0, so the highest is one below the count.
            slotBox.Maximum = CricketUSB.MaxSlots - 1;
            portBox.Maximum = CricketUSB.MaxPorts - 1;
            list.Height = 120;
            AddRow("Selected:", list);
            AddRow("Slot:", slotBox);
            AddRow("Port:", portBox);
            Button add = new Button();
            add.Text = "Add";
            // Each click adds a new entry, even for a pair that is already listed.
            add.Click += (s, e) =>
            {
                SlotPortCombination c = new SlotPortCombination();
                c.SlotID = (int)slotBox.Value;
                c.PortID = (int)portBox.Value;
                list.Items.Add(new Entry(c));
            };
            Button remove = new Button();
            remove.Text = "Remove";
            remove.Click += (s, e) =>
            {
                if (list.SelectedIndex >= 0)
                    list.Items.RemoveAt(list.SelectedIndex);
            };
            Table.Controls.Add(add);
            Table.Controls.Add(remove);
        }

        /// <summary>The pairs shown; on OK a new list of what the user left in.</summary>
        public List<SlotPortCombination> Items
        {
            // Builds a new list on every get, so changes to that list do not reach the dialog. Set
            // the property before showing the dialog to preload the pairs.
            get
            {
                List<SlotPortCombination> items = new List<SlotPortCombination>();
                foreach (Entry e in list.Items)
                    items.Add(e.Combination);
                return items;
            }
            set
            {
                list.Items.Clear();
                if (value != null)
                    foreach (SlotPortCombination c in value)
                        list.Items.Add(new Entry(c));
            }
        }

        /// <summary>
        /// Wraps a pair so the list box shows text such as "Slot 2, Port 1" through ToString.
        /// </summary>
        private class Entry
        {
            public readonly SlotPortCombination Combination;
            public Entry(SlotPortCombination c) { Combination = c; }
            public override string ToString()
            {
                return string.Format("Slot {0}, Port {1}", Combination.SlotID, Combination.PortID);
            }
        }
    }

    /// <summary>
    /// Generates a Cricket flash version file (Versions.xml): the flash images chosen are
    /// matched against the modules found on the hardware and the result is saved.
    /// </summary>
    public class CricketFlashVersionForm : LLDiagDialogBase
    {
        private readonly CricketUSB usb;
        private readonly ListBox files = new ListBox();

        public CricketFlashVersionForm(CricketUSB usb)
        {
            this.usb = usb;
            Text = "Generate Flash Version File";
            files.Height = 120;
            files.Width = 360;
            AddRow("Flash images:", files);
            Button add = new Button();
            add.Text = "Add...";
            add.Click += (s, e) =>
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Multiselect = true;
                    ofd.Filter = "Flash images (*.pof)|*.pof|All files (*.*)|*.*";
                    if (ofd.ShowDialog(this) == DialogResult.OK)
                        files.Items.AddRange(ofd.FileNames);
                }
            };
            Button remove = new Button();
            remove.Text = "Remove";
            remove.Click += (s, e) =>
            {
                if (files.SelectedIndex >= 0)
                    files.Items.RemoveAt(files.SelectedIndex);
            };
            Table.Controls.Add(add);
            Table.Controls.Add(remove);
            OkButton.Text = "Generate...";
        }

        protected override bool Accept()
        {
            if (usb == null)
            {
                Error("Requires a Cricket USB connection.");
                return false;
            }
            if (files.Items.Count == 0)
            {
                Error("Add at least one flash image.");
                return false;
            }
            // The items are the file name strings added above, so they copy straight into a string
            // array for Generate.
            string[] names = new string[files.Items.Count];
            files.Items.CopyTo(names, 0);

            CricketFlashVersionMap map;
            Cursor = Cursors.WaitCursor;
            try { map = CricketFlashVersionMap.Generate(usb, names); }
            finally { Cursor = Cursors.Default; }
            if (map == null)
            {
                Error("No version data could be generated.");
                return false;
            }
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.FileName = map.DefaultFileName;
                sfd.Filter = "Version files (*.xml)|*.xml";
                // Cancelling the save keeps the dialog open. The generated map is lost, but the
                // file list stays.
                if (sfd.ShowDialog(this) != DialogResult.OK)
                    return false;
                if (!map.Save(sfd.FileName))
                {
                    Error("Saving " + sfd.FileName + " failed.");
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Reads a range of a Cricket module's flash and saves it to a file, with the same
    /// read request the flash verify uses.
    /// </summary>
    public class CricketFlashSaveForm : LLDiagDialogBase
    {
        /// <summary>
        /// 492 is even, so with the even start used below, every block starts on a whole word.
        /// </summary>
        private const int BytesPerPacket = 492;
        private readonly CricketUSB usb;
        private readonly NumericUpDown slotBox = new NumericUpDown();
        private readonly NumericUpDown portBox = new NumericUpDown();
        private readonly NumericUpDown startBox = new NumericUpDown();
        private readonly NumericUpDown lengthBox = new NumericUpDown();
        private readonly ProgressBar progress = new ProgressBar();

        public CricketFlashSaveForm(CricketUSB usb)
        {
            this.usb = usb;
            Text = "Save Cricket Flash";
            slotBox.Maximum = CricketUSB.MaxSlots - 1;
            portBox.Maximum = CricketUSB.MaxPorts - 1;
            foreach (NumericUpDown ud in new[] { startBox, lengthBox })
            {
                ud.Maximum = int.MaxValue;
                ud.Hexadecimal = true;
            }
            // Start and length are typed in hex; the default length of 0x10000 saves 64 KiB.
            lengthBox.Value = 0x10000;
            AddRow("Slot:", slotBox);
            AddRow("Port:", portBox);
            AddRow("Start byte (hex):", startBox);
            AddRow("Length in bytes (hex):", lengthBox);
            AddRow("Progress:", progress);
            OkButton.Text = "Save...";
        }

        protected override bool Accept()
        {
            if (usb == null)
            {
                Error("Requires a Cricket USB connection.");
                return false;
            }
            string fileName;
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "Binary files (*.bin)|*.bin|All files (*.*)|*.*";
                if (sfd.ShowDialog(this) != DialogResult.OK)
                    return false;
                fileName = sfd.FileName;
            }

            // The start is rounded down to an even byte because requests address 16-bit words:
            // 0x1001 becomes 0x1000.
            int start = (int)startBox.Value & ~1, length = (int)lengthBox.Value;
            Cursor = Cursors.WaitCursor;
            try
            {
                using (FileStream file = File.Create(fileName))
                {
                    CricketProgramPacket packet = new CricketProgramPacket();
                    // Drops incoming packets already queued, so the first GetPacket sees the reply
                    // to this read rather than an earlier packet.
                    usb.ClearInPackets();
                    // One request per block. With a length of 0x10000, 133 full blocks of 492
                    // bytes cover 65436 bytes, and a final block takes the remaining 100.
                    for (int done = 0; done < length; done += BytesPerPacket)
                    {
                        int count = Math.Min(BytesPerPacket, length - done);
                        // The same packet is reused and read overwrites it with each reply, so
                        // every request field is set again for each block.
                        packet.ReadFlag = DataIOReadFlag.RequestRead;
                        packet.Location = 100;
                        // Converts bytes to words. Bytes 0x1000 to 0x11EB are 246 words starting
                        // at word 0x800. An odd final count such as 5 asks for 3 words but writes
                        // only 5 bytes.
                        packet.StartAddress = (start + done) / 2;
                        packet.NumOfWords = (ushort)((count + 1) / 2);
                        if (!read(packet))
                        {
                            Error(string.Format("Reading flash at 0x{0:X} failed; see the trace log.", start + done));
                            // Returning here leaves the bytes already written in the file; the
                            // using and the finally still close the file and restore the cursor.
                            return false;
                        }
                        file.Write(packet.GetDataBytes(), 0, count);
                        // Computed in long because 100 times a large length would overflow int.
                        progress.Value = (int)(100L * (done + count) / length);
                        // Repaints at once, since the loop holds the UI thread until the whole
                        // save ends.
                        progress.Update();
                    }
                }
            }
            finally { Cursor = Cursors.Default; }
            MessageBox.Show(this, "Flash saved to " + fileName, Text);
            return true;
        }

        /// <summary>
        /// Sends the request, then polls for replies for up to 5 seconds, 10 ms apart. RequestRead
        /// means the module has not finished yet; Success means the data is now in packet; any
        /// other flag fails at once. Every failure is traced.
        /// </summary>
        private bool read(CricketProgramPacket packet)
        {
            byte slot = (byte)slotBox.Value, port = (byte)portBox.Value;
            if (!usb.WritePacket(packet, slot, port, PacketType.Cricket_Diag))
            {
                TraceQueue.Trace("Flash read request failed (USB TX Failure).", TracingLevel.Error, this);
                return false;
            }
            DateTime begin = DateTime.Now;
            while (DateTime.Now.Subtract(begin).TotalSeconds <= 5.0)
            {
                // A false from GetPacket ends the read at once; it is not retried.
                if (!usb.GetPacket(packet, slot, port, PacketType.Cricket_Diag))
                {
                    TraceQueue.Trace("USB timeout getting read packet.", TracingLevel.Error, this);
                    return false;
                }
                if (packet.ReadFlag == DataIOReadFlag.Success)
                    return true;
                if (packet.ReadFlag != DataIOReadFlag.RequestRead)
                {
                    TraceQueue.Trace("Flash read answered with flag " + (int)packet.ReadFlag, TracingLevel.Error, this);
                    return false;
                }
                Thread.Sleep(10);
            }
            TraceQueue.Trace("Timed out waiting for the flash read.", TracingLevel.Error, this);
            return false;
        }
    }

    /// <summary>
    /// Listens for console status packets on the console UDP port and lists each console
    /// address heard with its packet count and the time of its last packet.
    /// </summary>
    public class ConsoleIPDiag : Form
    {
        private readonly ConsoleServer server = new ConsoleServer();
        private readonly ListView list = new ListView();
        /// <summary>
        /// Maps each console address to its row, so repeated packets update one row instead of
        /// adding new ones.
        /// </summary>
        private readonly Dictionary<string, ListViewItem> rows = new Dictionary<string, ListViewItem>();

        public ConsoleIPDiag()
        {
            Text = "Console IP Diagnostics";
            Size = new Size(420, 260);
            list.Dock = DockStyle.Fill;
            list.View = System.Windows.Forms.View.Details;
            list.FullRowSelect = true;
            list.Columns.Add("Console address", 150);
            list.Columns.Add("Status packets", 100);
            list.Columns.Add("Last status", 140);
            Controls.Add(list);
        }

        public void Startup()
        {
            server.Verbose = true;
            server.RxStatusEvent += onStatus;
            // A false return only shows the message; the form stays open with an empty list.
            if (!server.Startup(null))
                MessageBox.Show("The console UDP ports could not be opened; see the trace log.", Text);
        }

        private void onStatus(string address)
        {
            // A disposed form cannot take BeginInvoke, so packets that arrive late are dropped.
            if (IsDisposed)
                return;
            // The update runs on the form's UI thread, so only that thread touches the list and
            // the dictionary. An address heard for the first time gets a row with a count of 0,
            // which the next step raises to 1.
            BeginInvoke((MethodInvoker)delegate
            {
                ListViewItem row;
                if (!rows.TryGetValue(address, out row))
                {
                    row = list.Items.Add(address);
                    row.SubItems.Add("0");
                    row.SubItems.Add(string.Empty);
                    rows[address] = row;
                }
                // The count is kept only as cell text, so it is parsed back and increased on each
                // packet.
                row.SubItems[1].Text = (int.Parse(row.SubItems[1].Text) + 1).ToString();
                row.SubItems[2].Text = DateTime.Now.ToLongTimeString();
            });
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Unhooked before Shutdown, so no status event reaches the form while it is closing.
            server.RxStatusEvent -= onStatus;
            server.Shutdown();
            base.OnFormClosed(e);
        }
    }
}
