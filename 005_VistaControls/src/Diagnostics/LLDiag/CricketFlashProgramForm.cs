/*
 * Erases, programs, verifies or blank-checks regions of a flash device reached through a
 * CricketUSB connection. Choosing a binary file, and optionally a map file, loads a
 * CricketFlashMap whose listings fill a checkable list kept in start-address order. Clicking an
 * action copies the checked listings, slot, delays and mode checkboxes into a WorkerState and
 * hands it to a BackgroundWorker. On the worker thread each operation walks the chosen address
 * ranges, sends one CricketProgramPacket at a time and polls the reply until it signals
 * completion, returns an error code or passes five seconds. Progress reaches the UI through
 * updateStatus, and the completed handler turns the WorkerState into a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Vista.Diagnostics;
using Vista.HAL;
using Vista.HAL.Cricket;
using Vista.SystemManager.Cricket;

namespace Vista.Controls.Diagnostics.LLDiag
{
    public class CricketFlashProgramForm : Form
    {
        /// <summary>
        /// Holds 131072, a count of bytes (128 × 1024). workerErase steps through each listing in
        /// blocks of this many bytes.
        /// </summary>
        public const int BlockSizeKB = 1024 * 128;
        /// <summary>
        /// Disposed together with the form in Dispose, but only when it is not null.
        /// </summary>
        private IContainer components;
        private Panel pnlOptions;
        private Label label2;
        private Label label1;
        private TextBox txtMap;
        private TextBox txtBinary;
        private Button btnBrowseMap;
        private Button btnBrowseBinary;
        private Panel panel2;
        private LinkLabel lnkVerify;
        private ListView lvItems;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private LinkLabel lnkErase;
        private LinkLabel lnkProgram;
        private NumericUpDown udSlot;
        private Label label3;
        private CheckBox chkUseMap;
        private Label label5;
        private NumericUpDown udDelayBeforeWrite;
        private Label label6;
        private NumericUpDown udDelayBeforeRead;
        private Label label7;
        private CheckBox chkStep;
        private Label label8;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar progressBar;
        private ToolStripStatusLabel lblStatus;
        private ToolStripDropDownButton btnCancel;
        private CheckBox chkRecoverOnFail;
        private Label label4;
        private LinkLabel lnkBlankCheck;

        /// <summary>
        /// Supplied by the constructor and used by every worker method on the background thread.
        /// Each operation starts by clearing its queue of incoming packets.
        /// </summary>
        protected CricketUSB usb;
        /// <summary>
        /// Replaced on every refreshMapListing call. The list items keep their own references to
        /// its listings through their Tag.
        /// </summary>
        protected CricketFlashMap map;

        /// <summary>
        /// Orders list items by the StartAddress of the CricketFlashMapListing stored in each Tag.
        /// Rows therefore appear in address order whatever order the map source lists them in.
        /// Objects that are not ListViewItems compare as equal.
        /// </summary>
        protected class CustomColumnSorter : System.Collections.IComparer {
            #region IComparer Members
            public int Compare(object x, object y) {                
                ListViewItem item1 = x as ListViewItem;
                ListViewItem item2 = y as ListViewItem;

                if (item1 == null || item2 == null)
                    return 0;

                // The casts depend on every item's Tag holding a CricketFlashMapListing, which
                // holds because refreshMapListing is the only code that adds items.
                int first = ((CricketFlashMapListing)item1.Tag).StartAddress;
                int second = ((CricketFlashMapListing)item2.Tag).StartAddress;

                return first.CompareTo(second);
            }
            #endregion
        }

        /// <summary>
        /// Snapshot of the UI settings, taken on the UI thread so the worker never reads controls.
        /// It is also the channel for results: the worker fills ResultMessage and Error, then
        /// returns the same object through e.Result.
        /// </summary>
        private class WorkerState {
            public bool AutoRecoverOnError { get; set; }
            public bool StepMode { get; set; }
            public int DelayBeforeRead { get; set; }
            public int DelayBeforeWrite { get; set; }
            public int Slot { get; set; }
            /// <summary>
            /// Slots 0–7 map to port 10 and slots 8–15 to port 14, so slot 9 uses port 14. DoWork
            /// applies the same split at 8 when it checks the file name against the slot.
            /// </summary>
            public int Port { get { return Slot < 8 ? 10 : 14; } }
            public WorkerOperation Operation { get; set; }
            public List<CricketFlashMapListing> FlashMaps { get; set; }
            public string FlashFileName { get; set; }
            /// <summary>
            /// File position at which flash address 0 begins. Every seek adds it and every packet
            /// address subtracts it. A value of -1 makes DoWork refuse to run.
            /// </summary>
            public int FlashFileOffset { get; set; }
            public string ResultMessage { get; set;}
            public bool Error { get; set; }
            public WorkerState() {
                this.FlashMaps = new List<CricketFlashMapListing>();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the events. Both browse buttons share btnBrowse_Click, and
        /// the map browse button starts disabled until chkUseMap is checked. The slot spinner
        /// allows 0–15 and both delay spinners allow 0–65535 ms. The worker is created with
        /// cancellation enabled so that the Cancel button can work.
        /// </summary>
        private void InitializeComponent() {
            this.pnlOptions = new Panel();
            this.udDelayBeforeRead = new NumericUpDown();
            this.udDelayBeforeWrite = new NumericUpDown();
            this.chkStep = new CheckBox();
            this.chkRecoverOnFail = new CheckBox();
            this.chkUseMap = new CheckBox();
            this.udSlot = new NumericUpDown();
            this.label7 = new Label();
            this.label6 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label8 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label1 = new Label();
            this.txtMap = new TextBox();
            this.txtBinary = new TextBox();
            this.btnBrowseMap = new Button();
            this.btnBrowseBinary = new Button();
            this.panel2 = new Panel();
            this.lnkBlankCheck = new LinkLabel();
            this.lnkErase = new LinkLabel();
            this.lnkProgram = new LinkLabel();
            this.lnkVerify = new LinkLabel();
            this.lvItems = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.statusStrip1 = new StatusStrip();
            this.btnCancel = new ToolStripDropDownButton();
            this.progressBar = new ToolStripProgressBar();
            this.lblStatus = new ToolStripStatusLabel();
            this.pnlOptions.SuspendLayout();
            ((ISupportInitialize)(this.udDelayBeforeRead)).BeginInit();
            ((ISupportInitialize)(this.udDelayBeforeWrite)).BeginInit();
            ((ISupportInitialize)(this.udSlot)).BeginInit();
            this.panel2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOptions
            // 
            this.pnlOptions.Controls.Add(this.udDelayBeforeRead);
            this.pnlOptions.Controls.Add(this.udDelayBeforeWrite);
            this.pnlOptions.Controls.Add(this.chkStep);
            this.pnlOptions.Controls.Add(this.chkRecoverOnFail);
            this.pnlOptions.Controls.Add(this.chkUseMap);
            this.pnlOptions.Controls.Add(this.udSlot);
            this.pnlOptions.Controls.Add(this.label7);
            this.pnlOptions.Controls.Add(this.label6);
            this.pnlOptions.Controls.Add(this.label2);
            this.pnlOptions.Controls.Add(this.label3);
            this.pnlOptions.Controls.Add(this.label8);
            this.pnlOptions.Controls.Add(this.label4);
            this.pnlOptions.Controls.Add(this.label5);
            this.pnlOptions.Controls.Add(this.label1);
            this.pnlOptions.Controls.Add(this.txtMap);
            this.pnlOptions.Controls.Add(this.txtBinary);
            this.pnlOptions.Controls.Add(this.btnBrowseMap);
            this.pnlOptions.Controls.Add(this.btnBrowseBinary);
            this.pnlOptions.Dock = DockStyle.Top;
            this.pnlOptions.Location = new Point(0, 0);
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Size = new Size(574, 137);
            this.pnlOptions.TabIndex = 0;
            // 
            // udDelayBeforeRead
            // 
            this.udDelayBeforeRead.Location = new Point(323, 106);
            this.udDelayBeforeRead.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.udDelayBeforeRead.Name = "udDelayBeforeRead";
            this.udDelayBeforeRead.Size = new Size(48, 20);
            this.udDelayBeforeRead.TabIndex = 8;
            // 
            // udDelayBeforeWrite
            // 
            this.udDelayBeforeWrite.Location = new Point(136, 106);
            this.udDelayBeforeWrite.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.udDelayBeforeWrite.Name = "udDelayBeforeWrite";
            this.udDelayBeforeWrite.Size = new Size(48, 20);
            this.udDelayBeforeWrite.TabIndex = 7;
            // 
            // chkStep
            // 
            this.chkStep.AutoSize = true;
            this.chkStep.CheckAlign = ContentAlignment.MiddleRight;
            this.chkStep.Location = new Point(240, 15);
            this.chkStep.Name = "chkStep";
            this.chkStep.Size = new Size(15, 14);
            this.chkStep.TabIndex = 4;
            this.chkStep.UseVisualStyleBackColor = true;
            // 
            // chkRecoverOnFail
            // 
            this.chkRecoverOnFail.AutoSize = true;
            this.chkRecoverOnFail.CheckAlign = ContentAlignment.MiddleRight;
            this.chkRecoverOnFail.Location = new Point(494, 11);
            this.chkRecoverOnFail.Name = "chkRecoverOnFail";
            this.chkRecoverOnFail.Size = new Size(15, 14);
            this.chkRecoverOnFail.TabIndex = 3;
            this.chkRecoverOnFail.UseVisualStyleBackColor = true;
            // 
            // chkUseMap
            // 
            this.chkUseMap.AutoSize = true;
            this.chkUseMap.CheckAlign = ContentAlignment.MiddleRight;
            this.chkUseMap.Location = new Point(352, 12);
            this.chkUseMap.Name = "chkUseMap";
            this.chkUseMap.Size = new Size(15, 14);
            this.chkUseMap.TabIndex = 3;
            this.chkUseMap.UseVisualStyleBackColor = true;
            this.chkUseMap.CheckedChanged += new EventHandler(this.chkUseMap_CheckedChanged);
            // 
            // udSlot
            // 
            this.udSlot.Location = new Point(82, 12);
            this.udSlot.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.udSlot.Name = "udSlot";
            this.udSlot.Size = new Size(74, 20);
            this.udSlot.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.Location = new Point(190, 103);
            this.label7.Name = "label7";
            this.label7.Size = new Size(130, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "Delay Before Read(ms):";
            this.label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new Point(3, 103);
            this.label6.Name = "label6";
            this.label6.Size = new Size(130, 23);
            this.label6.TabIndex = 0;
            this.label6.Text = "Delay Before Write (ms):";
            this.label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new Point(4, 65);
            this.label2.Name = "label2";
            this.label2.Size = new Size(72, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "Map File:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new Point(12, 10);
            this.label3.Name = "label3";
            this.label3.Size = new Size(64, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "Slot:";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new Point(162, 10);
            this.label8.Name = "label8";
            this.label8.Size = new Size(72, 23);
            this.label8.TabIndex = 0;
            this.label8.Text = "Step Mode:";
            this.label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new Point(392, 6);
            this.label4.Name = "label4";
            this.label4.Size = new Size(96, 23);
            this.label4.TabIndex = 0;
            this.label4.Text = "Recover on Fail:";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new Point(274, 7);
            this.label5.Name = "label5";
            this.label5.Size = new Size(72, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "Use Map File:";
            this.label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new Point(4, 36);
            this.label1.Name = "label1";
            this.label1.Size = new Size(72, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Binary File:";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtMap
            // 
            this.txtMap.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMap.Location = new Point(82, 67);
            this.txtMap.Name = "txtMap";
            this.txtMap.ReadOnly = true;
            this.txtMap.Size = new Size(424, 20);
            this.txtMap.TabIndex = 1;
            // 
            // txtBinary
            // 
            this.txtBinary.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtBinary.Location = new Point(82, 38);
            this.txtBinary.Name = "txtBinary";
            this.txtBinary.ReadOnly = true;
            this.txtBinary.Size = new Size(424, 20);
            this.txtBinary.TabIndex = 1;
            // 
            // btnBrowseMap
            // 
            this.btnBrowseMap.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowseMap.Enabled = false;
            this.btnBrowseMap.Location = new Point(512, 65);
            this.btnBrowseMap.Name = "btnBrowseMap";
            this.btnBrowseMap.Size = new Size(59, 23);
            this.btnBrowseMap.TabIndex = 6;
            this.btnBrowseMap.Text = "Browse...";
            this.btnBrowseMap.UseVisualStyleBackColor = true;
            this.btnBrowseMap.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // btnBrowseBinary
            // 
            this.btnBrowseBinary.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowseBinary.Location = new Point(512, 36);
            this.btnBrowseBinary.Name = "btnBrowseBinary";
            this.btnBrowseBinary.Size = new Size(59, 23);
            this.btnBrowseBinary.TabIndex = 5;
            this.btnBrowseBinary.Text = "Browse...";
            this.btnBrowseBinary.UseVisualStyleBackColor = true;
            this.btnBrowseBinary.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lnkBlankCheck);
            this.panel2.Controls.Add(this.lnkErase);
            this.panel2.Controls.Add(this.lnkProgram);
            this.panel2.Controls.Add(this.lnkVerify);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(0, 320);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new Padding(0, 5, 0, 0);
            this.panel2.Size = new Size(574, 22);
            this.panel2.TabIndex = 1;
            // 
            // lnkBlankCheck
            // 
            this.lnkBlankCheck.AutoSize = true;
            this.lnkBlankCheck.Dock = DockStyle.Right;
            this.lnkBlankCheck.Location = new Point(238, 5);
            this.lnkBlankCheck.Name = "lnkBlankCheck";
            this.lnkBlankCheck.Padding = new Padding(5, 0, 0, 0);
            this.lnkBlankCheck.Size = new Size(73, 13);
            this.lnkBlankCheck.TabIndex = 12;
            this.lnkBlankCheck.TabStop = true;
            this.lnkBlankCheck.Text = "Blank Check";
            this.lnkBlankCheck.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkBlankCheck_LinkClicked);
            // 
            // lnkErase
            // 
            this.lnkErase.AutoSize = true;
            this.lnkErase.Dock = DockStyle.Right;
            this.lnkErase.Location = new Point(311, 5);
            this.lnkErase.Name = "lnkErase";
            this.lnkErase.Padding = new Padding(5, 0, 0, 0);
            this.lnkErase.Size = new Size(84, 13);
            this.lnkErase.TabIndex = 9;
            this.lnkErase.TabStop = true;
            this.lnkErase.Text = "Erase Selected";
            this.lnkErase.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkErase_LinkClicked);
            // 
            // lnkProgram
            // 
            this.lnkProgram.AutoSize = true;
            this.lnkProgram.Dock = DockStyle.Right;
            this.lnkProgram.Location = new Point(395, 5);
            this.lnkProgram.Name = "lnkProgram";
            this.lnkProgram.Padding = new Padding(5, 0, 0, 0);
            this.lnkProgram.Size = new Size(96, 13);
            this.lnkProgram.TabIndex = 10;
            this.lnkProgram.TabStop = true;
            this.lnkProgram.Text = "Program Selected";
            this.lnkProgram.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkProgram_LinkClicked);
            // 
            // lnkVerify
            // 
            this.lnkVerify.AutoSize = true;
            this.lnkVerify.Dock = DockStyle.Right;
            this.lnkVerify.Location = new Point(491, 5);
            this.lnkVerify.Name = "lnkVerify";
            this.lnkVerify.Padding = new Padding(5, 0, 0, 0);
            this.lnkVerify.Size = new Size(83, 13);
            this.lnkVerify.TabIndex = 11;
            this.lnkVerify.TabStop = true;
            this.lnkVerify.Text = "Verify Selected";
            this.lnkVerify.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkVerify_LinkClicked);
            // 
            // lvItems
            // 
            this.lvItems.CheckBoxes = true;
            this.lvItems.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2,
                this.columnHeader3});
            this.lvItems.Dock = DockStyle.Fill;
            this.lvItems.FullRowSelect = true;
            this.lvItems.GridLines = true;
            this.lvItems.Location = new Point(0, 137);
            this.lvItems.Name = "lvItems";
            this.lvItems.Size = new Size(574, 183);
            this.lvItems.TabIndex = 0;
            this.lvItems.UseCompatibleStateImageBehavior = false;
            this.lvItems.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Block Name";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Start Address";
            this.columnHeader2.Width = 80;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "End Address";
            this.columnHeader3.Width = 80;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.btnCancel,
                this.progressBar,
                this.lblStatus});
            this.statusStrip1.Location = new Point(0, 342);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(574, 22);
            this.statusStrip1.TabIndex = 10;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // btnCancel
            // 
            this.btnCancel.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnCancel.ImageTransparentColor = Color.Magenta;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.ShowDropDownArrow = false;
            this.btnCancel.Size = new Size(47, 20);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_ButtonClick);
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(100, 16);
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(39, 17);
            this.lblStatus.Text = "Ready";
            // 
            // CricketFlashProgramForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(574, 364);
            this.Controls.Add(this.lvItems);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pnlOptions);
            this.Controls.Add(this.statusStrip1);
            this.Name = "CricketFlashProgramForm";
            this.Text = "Program Cricket Flash";
            this.FormClosing += new FormClosingEventHandler(this.CricketFlashProgramForm_FormClosing);
            this.pnlOptions.ResumeLayout(false);
            this.pnlOptions.PerformLayout();
            ((ISupportInitialize)(this.udDelayBeforeRead)).EndInit();
            ((ISupportInitialize)(this.udDelayBeforeWrite)).EndInit();
            ((ISupportInitialize)(this.udSlot)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        /// <summary>
        /// The sorter is installed before any item exists, so every later Add is placed in address
        /// order.
        /// </summary>
        public CricketFlashProgramForm(CricketUSB usb) {
            InitializeComponent();
            this.usb = usb;
            lvItems.ListViewItemSorter = new CustomColumnSorter();
            // A progress of 100 reaches the bar's default Maximum, so this call hides the bar and
            // the Cancel button and shows "Ready".
            updateStatus(100, string.Empty);
        }

        /// <summary>
        /// Clears the list, then chooses a loader. It uses the map file when chkUseMap is checked;
        /// otherwise it uses the binary loader for a ".bin" name in any letter case and the POF
        /// loader for every other name. Any exception from a loader reaches the calling event
        /// handler. The finally block still runs EndUpdate, so the list is not left frozen.
        /// </summary>
        private void refreshMapListing() {
            try {
                lvItems.BeginUpdate();
                lvItems.Items.Clear();
                if (chkUseMap.Checked)
                    map = CricketFlashMap.LoadFromMapFile(txtMap.Text);
                else if(txtBinary.Text.ToLower().EndsWith(".bin"))
                    map = CricketFlashMap.LoadFromBinFile(txtBinary.Text);
                else
                    map = CricketFlashMap.LoadFromPOFFile(txtBinary.Text);
                // A null map leaves the cleared list empty, and EndUpdate still runs in the
                // finally block.
                if (map == null)
                    return;

                foreach (CricketFlashMapListing listing in map.Listings) {
                    // Addresses are shown in hex; a start of 131072 appears as "0x20000".
                    string[] data = new string[] { listing.Name,
                                                   string.Format("0x{0:X}", listing.StartAddress),
                                                   string.Format("0x{0:X}", listing.EndAddress)};
                    ListViewItem listItem = new ListViewItem(data);
                    // The Tag is what both CustomColumnSorter and SelectedListings read back.
                    listItem.Tag = listing;
                    lvItems.Items.Add(listItem);
                }
            }
            finally {
                lvItems.EndUpdate();
            }
        }

        /// <summary>
        /// Uses the checked boxes, not the highlighted rows, and returns a new list on each call.
        /// The worker therefore gets its own copy in list order, which the sorter keeps as address
        /// order.
        /// </summary>
        private List<CricketFlashMapListing> SelectedListings {
            get {
                List<CricketFlashMapListing> result = new List<CricketFlashMapListing>();
                foreach (ListViewItem item in lvItems.CheckedItems)
                    result.Add((CricketFlashMapListing)item.Tag);
                return result;
            }
        }

        #region SELF GENERATED EVENTS
        /// <summary>
        /// One handler serves both browse buttons. The sender chooses both the file filter and
        /// which text box receives the chosen path.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e) {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.AutoUpgradeEnabled = true;
            if (sender == btnBrowseBinary) {
                ofd.Filter = "Programming Files (*.POF)|*.POF|Raw Binary Files (*.bin)|*.bin|Zip Files (*.Zip)|*.ZIP|All Files (*.*)|*.*";
            }
            else {
                ofd.Filter = "Memory Map Files (*.MAP)|*.MAP|All Files (*.*)|*.*";
            }

            // Cancelling the dialog leaves the text boxes and the list unchanged.
            if (ofd.ShowDialog(this) != DialogResult.OK)
                return;

            TextBox tb = (sender == btnBrowseBinary) ? txtBinary : txtMap;
            tb.Text = ofd.FileName;
            // Places the caret at the last character so the end of a long path scrolls into view.
            // The path is not empty after a dialog result of OK, so the index is at least 0.
            tb.SelectionStart = tb.Text.Length - 1;
            // Rebuilding after either path changes keeps the list in step with whichever file the
            // loader choice in refreshMapListing now points to.
            refreshMapListing();
        }

        /// <summary>
        /// A click while the worker is busy is ignored, so only one operation runs against the
        /// device at a time.
        /// </summary>
        private void runWorkerOperation(WorkerOperation operation) {
            if (backgroundWorker.IsBusy)
                return;

            // Every value is read here on the UI thread. The file offset is worked out once,
            // before the worker starts. With no rows checked, FlashMaps is empty and DoWork
            // returns without doing anything.
            backgroundWorker.RunWorkerAsync(new WorkerState() {
                AutoRecoverOnError = chkRecoverOnFail.Checked,
                StepMode = chkStep.Checked,
                DelayBeforeWrite = (int)udDelayBeforeWrite.Value,
                DelayBeforeRead = (int)udDelayBeforeRead.Value,
                Slot = (int)udSlot.Value,
                FlashFileName = txtBinary.Text,
                FlashFileOffset = CricketFlashMap.GetFileAddressOffset(txtBinary.Text),
                FlashMaps = SelectedListings,
                Operation = operation
            });
        }

        private void lnkErase_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            runWorkerOperation(WorkerOperation.Erase);
        }

        private void lnkProgram_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            runWorkerOperation(WorkerOperation.Program);
        }

        private void lnkVerify_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            runWorkerOperation(WorkerOperation.Verify);
        }
        
        private void lnkBlankCheck_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            runWorkerOperation(WorkerOperation.BlankCheck);
        }

        private void chkUseMap_CheckedChanged(object sender, EventArgs e) {
            btnBrowseMap.Enabled = chkUseMap.Checked;
            refreshMapListing();
        }
        #endregion

        #region WORKER THREAD
        /// <summary>
        /// Runs on the worker thread. The early returns for a missing state, a missing file or no
        /// selection leave e.Result null, so the completed handler shows no message.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
            WorkerState state = e.Argument as WorkerState;
            if (state == null)
                return;

            if (!File.Exists(state.FlashFileName))
                return;

            if (state.FlashMaps == null || state.FlashMaps.Count == 0)
                return;

            // Matches the file name against the slot range. A name starting with "URS_IPB" on
            // slots 0–7, or "URS_OPB" on slots 8–15, asks for confirmation, and any answer other
            // than Yes stops the run.
            if (state.Slot < 8 && Path.GetFileName(state.FlashFileName).StartsWith("URS_IPB")) {
                if (MessageBox.Show("You appear to be trying to use an input board file with an output slot.  Are you sure you want to continue?",
                                    "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;
            }                
            else if (state.Slot >= 8 && Path.GetFileName(state.FlashFileName).StartsWith("URS_OPB")) {
                if (MessageBox.Show("You appear to be trying to use an output board file with an input slot.  Are you sure you want to continue?",
                                    "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;

            }
            // -1 is the value runWorkerOperation stored when no start offset was found in the
            // file.
            if (state.FlashFileOffset == -1) {
                MessageBox.Show("Failed to find correct file offset for flash.  Possibly the 'Vista' header block is missing from the file?",
                                "Unable to proceed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Verify and BlankCheck share workerVerify, which changes only the expected byte.
            if (state.Operation == WorkerOperation.Erase) {
                workerErase(state);
            }
            else if (state.Operation == WorkerOperation.Program) {
                workerProgram(state);
            }
            else if(state.Operation == WorkerOperation.Verify || state.Operation == WorkerOperation.BlankCheck){
                workerVerify(state);
            }
            // The state is returned even after errors so the completed handler can report them. A
            // pending cancel sets e.Cancel, which makes the completed handler skip its message.
            e.Result = state;
            if(backgroundWorker.CancellationPending)
                e.Cancel = true;
        }

        /// <summary>
        /// Runs on the UI thread once DoWork returns or throws. An exception thrown on the worker
        /// thread arrives here as e.Error.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            try {
                // Cancelled and Error must be tested before Result is read, because Result throws when
                // the work was cancelled or failed.
                if (e.Cancelled)
                    return;

                if (e.Error != null) {
                    MessageBox.Show(this, e.Error.Message, "Error(s)", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                WorkerState state = e.Result as WorkerState;
                if (state != null) {
                    string text;
                    // A specific ResultMessage takes priority, then a generic error line, then a
                    // success line naming the operation.
                    if (!string.IsNullOrEmpty(state.ResultMessage))
                        text = state.ResultMessage;
                    else if (state.Error)
                        text = "Errors encountered during " + state.Operation + " operation.  Check alert log for details";
                    else
                        text = state.Operation + " operation completed successfully.";

                    MessageBox.Show(this, text, state.Error ? "Error(s)" : "Success", MessageBoxButtons.OK,
                                        state.Error ? MessageBoxIcon.Error : MessageBoxIcon.Information);
                }
            }
            finally {
                // Always resets the status strip to "Ready", even when a message box above throws.
                updateStatus(100, string.Empty);
            }
        }

        /// <summary>
        /// For each listing it works out the block count, then for each block sends an Erase packet
        /// and polls until the device reports it finished.
        /// </summary>
        private void workerErase(WorkerState state) {
            List<CricketFlashMapListing> listings = state.FlashMaps;

            usb.ClearInPackets();

            foreach (CricketFlashMapListing curListing in listings) {
                CricketProgramPacket packet = new CricketProgramPacket();
                packet.Location = 100;
                // Integer division runs before the conversion to float, and the remainder check
                // rounds up. For a Length of 300000: 300000 / 131072 = 2, the remainder is
                // non-zero, so the total is 3.0.
                float totalBlocks = curListing.Length/BlockSizeKB;
                if (curListing.Length%BlockSizeKB != 0)
                    totalBlocks += 1.0f;

                int blockNum = 0;
                while (blockNum < totalBlocks) {
                    // Checked before every block. An Error set while handling one listing
                    // therefore also stops the first block of the next listing.
                    if (backgroundWorker.CancellationPending || state.Error)
                        return;

                    // Fraction of blocks finished in this listing. Block 1 of 3 gives (1 / 3.0) ×
                    // 100 = 33.
                    int progress = (int)((blockNum / totalBlocks) * 100.0f);
                    updateStatus(progress, curListing.Name);

                    // The packet carries half the byte address, as the ×2 in the step-mode message
                    // shows. A start of 0x40000 with blockNum 1 gives (0x40000 + 0x20000) / 2 =
                    // 0x30000.
                    packet.StartAddress = ((curListing.StartAddress + BlockSizeKB * blockNum) / 2);
                    packet.WriteOperation = WriteOperation.Erase;

                    if(state.StepMode && MessageBox.Show(string.Format("Erase block {0} of {1}\r\nAddress: 0x{2:X}\r\n\r\nPress OK to continue, or Cancel to abort.", 
                                                         blockNum + 1, totalBlocks, packet.StartAddress*2), "Step Mode", MessageBoxButtons.OKCancel, 
                                                         MessageBoxIcon.Question) != DialogResult.OK)
                            return;
                    Thread.Sleep(state.DelayBeforeWrite);
                    // With auto-recover on, a failed send waits 100 ms and retries the same block,
                    // because blockNum is unchanged. Without it, the run is marked as failed and
                    // the block loop ends.
                    if (!usb.WritePacket(packet, state.Slot, state.Port, PacketType.Cricket_Diag)) {
                        if (state.AutoRecoverOnError) {
                            string msg = string.Format("Retry required to erase block {0} of {1}", blockNum, totalBlocks);
                            TraceQueue.Trace(msg, TracingLevel.Error, this);
                            Thread.Sleep(100);
                            continue;
                        }

                        TraceQueue.Trace("Error sending erase command.  Exiting", TracingLevel.Error, this);
                        state.Error = true;
                        break;
                    }

                    // The five-second limit below is measured from this moment, which is after the
                    // send.
                    DateTime start = DateTime.Now;
                    // Reads each reply into the same packet. WriteOperation None means the erase
                    // finished and moves on to the next block. Erase means the device is still
                    // busy, so polling continues. Any other value is an error code from the
                    // device.
                    while (true) {
                        Thread.Sleep(state.DelayBeforeRead);
                        // With auto-recover on, a read failure waits 1 s, clears the incoming
                        // queue and polls again; without it, the run ends with a timeout message.
                        if (!usb.GetPacket(packet, state.Slot, state.Port, PacketType.Cricket_Diag)) {

                            // If packet read failed clean out packet queue and retry
                            if (state.AutoRecoverOnError) {
                                string msg = string.Format("Retrying block {0} of {1} after packet read fail.", blockNum, totalBlocks);
                                TraceQueue.Trace(msg, TracingLevel.Error, this);
                                Thread.Sleep(1000);
                                usb.ClearInPackets();
                                continue;
                            }

                            state.ResultMessage = "USB timeout getting read packet.";
                            state.Error = true;
                            return;
                        }

                        if (packet.WriteOperation == WriteOperation.None) {
                            string msg = string.Format("Erasing block took {0}ms", DateTime.Now.Subtract(start).TotalMilliseconds);
                            TraceQueue.Trace(msg, TracingLevel.Information, this);
                            ++blockNum;
                            break;
                        }
                        else if (packet.WriteOperation == WriteOperation.Erase) {
                            // Past five seconds the poll loop ends without advancing blockNum.
                            // Error is set, so the check at the top of the block loop then
                            // returns.
                            if (DateTime.Now.Subtract(start).TotalSeconds > 5.0) {
                                state.ResultMessage = "Timed out waiting for write flag to be cleared";
                                state.Error = true;
                                break;
                            }
                            else
                                continue;
                        }
                        else {
                            string err = string.Format("Erase {0} block at 0x{1:X}, received error code: 0x{2:X}.  Exiting...",
                                                        curListing.Name, packet.StartAddress / 2, (int)(ushort)packet.WriteOperation);
                            // With auto-recover on, the error code is only traced and polling
                            // continues for the same block.
                            if (state.AutoRecoverOnError) {
                                TraceQueue.Trace(err, TracingLevel.Error, this);
                                continue;
                            }
                            state.ResultMessage = err;
                            state.Error = true;
                            break;
                        }
                    }
                }
                TraceQueue.Trace("Completed erase procedure for " + curListing.Name, TracingLevel.Success, this);
            } // end foreach (CricketFlashMapListing curListing in listings)
        }

        /// <summary>
        /// Streams the file through GetStreamForPOFFile. For each chunk it sends a Write packet and
        /// waits until the reply's WriteOperation returns to None. The using block closes the
        /// stream on every return path.
        /// </summary>
        private void workerProgram(WorkerState state) {            
            usb.ClearInPackets();
            
            // One buffer and one packet are reused for every chunk of every listing.
            byte[] buffer = new byte[492];
            CricketProgramPacket packet = new CricketProgramPacket();

            using (Stream part = CricketFlashMap.GetStreamForPOFFile(state.FlashFileName)) {
                foreach(CricketFlashMapListing curListing in state.FlashMaps) {
                    // Moves to the listing's bytes in the file. An offset of 0x100 and a start of
                    // 0x2000 give position 0x2100.
                    part.Seek(state.FlashFileOffset + curListing.StartAddress, SeekOrigin.Begin);
                    // EndAddress is treated as inclusive. Each pass reads a 492-byte chunk,
                    // which is 246 words, and the last chunk is trimmed at EndAddress.
                    while (part.Position - state.FlashFileOffset <= curListing.EndAddress) {
                        if (backgroundWorker.CancellationPending)
                            return;

                        // Bytes already passed in this listing divided by its Length. 246 of 492
                        // bytes gives 50.
                        int progress = (int)(((float)(part.Position - state.FlashFileOffset - curListing.StartAddress) / curListing.Length) * 100);
                        updateStatus(progress, curListing.Name);

                        // Clearing means the bytes after a short read are zero rather than left
                        // over from the previous chunk. Both the all-0xFF test and SetDataBytes
                        // look at the whole buffer.
                        Array.Clear(buffer, 0, buffer.Length);
                        long curPos = part.Position;
                        int numbytes = part.Read(buffer, 0, buffer.Length);
                        // Read returns 0 only at end of file, which here happens before EndAddress
                        // was reached.
                        if (numbytes <= 0) {
                            state.ResultMessage = "End of file reached unexpectedly while writing " + curListing.Name;
                            state.Error = true;
                            return;
                        }

                        // Trims the count by how far the read went past offset + EndAddress. With
                        // offset 0 and EndAddress 511, a chunk read from 492 to 984 keeps 492 −
                        // (984 − 511) = 19 bytes.
                        int maxFilePos = state.FlashFileOffset + curListing.EndAddress;
                        if (part.Position >= maxFilePos)
                            numbytes -= (int)(part.Position - maxFilePos);
                        // A count of zero or less ends this listing's loop.
                        if (numbytes <= 0)
                            break;

                        // No reason to write block to flash if it is
                        if (Array.TrueForAll<byte>(buffer, (byte b) => { return (b == 0xFF); })) 
                            continue;

                        packet.Location = 100;
                        packet.WriteOperation = WriteOperation.Write;
                        // Word address relative to the file offset. A curPos of 0x2100 with offset
                        // 0x100 gives 0x2000 / 2 = 0x1000.
                        packet.StartAddress = (int)((curPos - state.FlashFileOffset) / 2);
                        // The whole 492-byte buffer is copied, and NumOfWords limits how much of
                        // it counts. An odd count rounds up, so 19 bytes gives 9 + 1 = 10 words.
                        packet.SetDataBytes(buffer, 0, buffer.Length);
                        packet.NumOfWords = (ushort)(numbytes / 2);
                        if (numbytes % 2 != 0)
                            packet.NumOfWords += 1;
                        // Answering Cancel returns without setting Error.
                        if (state.StepMode && MessageBox.Show(string.Format("Programing {0} bytes at 0x{1:X}\r\n\r\nPress OK to continue, or Cancel to abort.",
                            numbytes, packet.StartAddress * 2), "Step Mode", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                            return;
                        Thread.Sleep(state.DelayBeforeWrite);
                        // With auto-recover on, a failed send rewinds to curPos so that the same
                        // chunk is read and sent again. Without it, the message is stored and the
                        // run ends.
                        if (!usb.WritePacket(packet, state.Slot, state.Port, PacketType.Cricket_Diag)) {
                            string err = "Error sending program command (USB TX Failure).";
                            if (state.AutoRecoverOnError) {
                                TraceQueue.Trace("Retry required: " + err, TracingLevel.Error, this);
                                part.Seek(curPos, SeekOrigin.Begin);
                                continue;
                            }
                            else
                                state.ResultMessage = err;
                            state.Error = true;
                            return;
                        }

                        DateTime start = DateTime.Now;
                        // WriteOperation None means the chunk was written, and Write means it is
                        // still pending. Past five seconds with auto-recover on, the stream is
                        // rewound and the loop ends, so the outer loop resends the chunk.
                        while (true) {
                            Thread.Sleep(state.DelayBeforeRead);
                            if (!usb.GetPacket(packet, state.Slot, state.Port, PacketType.Cricket_Diag)) {
                                if (state.AutoRecoverOnError) {
                                    TraceQueue.Trace("Retrying USB Read packet", TracingLevel.Error, this);
                                    Thread.Sleep(1000);
                                    usb.ClearInPackets();
                                    continue;
                                }
                                state.ResultMessage = "USB timeout getting read packet.";
                                state.Error = true;
                                return;
                            }

                            if (packet.WriteOperation == WriteOperation.None) {
                                break;                                
                            }
                            else if (packet.WriteOperation == WriteOperation.Write) {
                                if (DateTime.Now.Subtract(start).TotalSeconds > 5.0) {
                                    if (state.AutoRecoverOnError) {
                                        TraceQueue.Trace("Retrying after 5 second timeout reached waiting for write confirmation.",
                                                         TracingLevel.Error, this);
                                        part.Seek(curPos, SeekOrigin.Begin);                                        
                                        break;
                                    }
                                    state.ResultMessage = "Timed out waiting for write flag to be cleared";
                                    state.Error = true;
                                    return;
                                }
                                else
                                    continue;
                            }
                            else {
                                string err = string.Format("Error response writing {0} block at 0x{1:X}, received response: 0x{2:X}.",
                                                           curListing.Name, packet.StartAddress, (int)(ushort)packet.WriteOperation);
                                // With auto-recover on, the error is traced and the stream is
                                // rewound. Polling then continues, and once it ends the outer loop
                                // re-reads the same chunk from curPos.
                                if (state.AutoRecoverOnError) {
                                    TraceQueue.Trace(err, TracingLevel.Error, this);
                                    part.Seek(curPos, SeekOrigin.Begin);                                    
                                    continue;
                                }
                                
                                state.ResultMessage = err;
                                state.Error = true;
                                return;
                            }
                        }
                    } // while( (part.Position - state.FlashFileOffset) <= end ) 
                    // Traced once per listing.
                    TraceQueue.Trace("Programming completed successfully for " + curListing.Name, TracingLevel.Information, this);
                } // foreach (CricketFlashMapListing curListing in listings)
            } // using (Stream part = CricketFlashMap.GetStreamForPOFFile(flashFile)) 
        } // private void workerProgram(WorkerState state)

        /// <summary>
        /// Serves both Verify and BlankCheck. For each chunk it asks the device to read the same
        /// words, polls until ReadFlag is Success, then compares the returned bytes with the file
        /// (Verify) or with 0xFF (BlankCheck). Mismatches are counted across all listings.
        /// </summary>
        private void workerVerify(WorkerState state) {
            usb.ClearInPackets();
            int failures = 0;
            // Checks use failures > maxFailures, so BlankCheck stops at the second mismatch and
            // Verify at the twenty-sixth.
            int maxFailures = (state.Operation == WorkerOperation.BlankCheck) ? 1 : 25;

            using (Stream part = CricketFlashMap.GetStreamForPOFFile(state.FlashFileName)) {
                byte[] fileBuffer = new byte[492];
                foreach (CricketFlashMapListing curListing in state.FlashMaps) {
                    // Once the limit is passed, the remaining listings are skipped.
                    if (failures > maxFailures)
                        break;

                    part.Seek(state.FlashFileOffset + curListing.StartAddress, SeekOrigin.Begin);
                    CricketProgramPacket packet = new CricketProgramPacket();
                    while ((part.Position - state.FlashFileOffset) <= curListing.EndAddress && failures <= maxFailures) {
                        if (backgroundWorker.CancellationPending)
                            return;

                        int progress = (int)(((float)(part.Position - state.FlashFileOffset - curListing.StartAddress) / curListing.Length) * 100);
                        updateStatus(progress, curListing.Name);

                        // Set again for each chunk because the previous reply wrote its own flag
                        // into the same packet.
                        packet.ReadFlag = DataIOReadFlag.RequestRead;
                        long curPos = part.Position;
                        // The file chunk is read in both modes. In BlankCheck only its length is
                        // used, so the chunk sizes and trimming match the program path.
                        int numbytes = part.Read(fileBuffer, 0, fileBuffer.Length);
                        int maxFilePos = state.FlashFileOffset + curListing.EndAddress;
                        if (part.Position >= maxFilePos)
                            numbytes -= (int)(part.Position - maxFilePos);

                        // Covers both end of file and a chunk trimmed away by EndAddress.
                        if (numbytes <= 0)
                            break;

                        packet.Location = 100;
                        packet.StartAddress = (int)((curPos - state.FlashFileOffset) / 2);
                        packet.NumOfWords = (ushort)(numbytes / 2);
                        if (numbytes % 2 != 0)
                            packet.NumOfWords += 1;
                        if (state.StepMode && MessageBox.Show(string.Format("Verifying {0} bytes at 0x{1:X}\r\n\r\nPress OK to continue, or Cancel to abort.",
                            numbytes, packet.StartAddress * 2), "Step Mode", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                            return;
                        Thread.Sleep(state.DelayBeforeWrite);
                        if (!usb.WritePacket(packet, state.Slot, state.Port, PacketType.Cricket_Diag)) {
                            string err = "Error sending program command (USB TX Failure).";
                            if (state.AutoRecoverOnError) {
                                TraceQueue.Trace("Retry required: " + err, TracingLevel.Error, this);
                                part.Seek(curPos, SeekOrigin.Begin);
                                continue;
                            }
                            state.ResultMessage = err;
                            state.Error = true;
                            return;                            
                        }

                        DateTime start = DateTime.Now;
                        bool readStatus = false;
                        while (true) {
                            Thread.Sleep(state.DelayBeforeRead);
                            if (!usb.GetPacket(packet, state.Slot, state.Port, PacketType.Cricket_Diag)) {
                                if (state.AutoRecoverOnError) {
                                    TraceQueue.Trace("Retrying USB Read packet", TracingLevel.Error, this);
                                    Thread.Sleep(1000);
                                    usb.ClearInPackets();
                                    continue;
                                }
                                state.ResultMessage = "USB timeout getting read packet.";
                                state.Error = true;
                                return;
                            }

                            // Success means the packet now holds the flash data. RequestRead means
                            // the read is still pending. Any other flag is an error from the
                            // device.
                            if (packet.ReadFlag == DataIOReadFlag.Success) {
                                readStatus = true;
                                break;
                            }
                            else if (packet.ReadFlag == DataIOReadFlag.RequestRead) {
                                if (DateTime.Now.Subtract(start).TotalSeconds > 5.0) {
                                    // After a timeout with auto-recover on, readStatus stays
                                    // false. The comparison is skipped and the rewound stream
                                    // makes the outer loop request the chunk again.
                                    if (state.AutoRecoverOnError) {
                                        TraceQueue.Trace("Retrying after 5 second timeout reached waiting for write confirmation.",
                                                         TracingLevel.Error, this);
                                        part.Seek(curPos, SeekOrigin.Begin);        
                                        break;
                                    }
                                    state.ResultMessage = "Timed out waiting for write flag to be cleared";
                                    state.Error = true;
                                    return;
                                }
                                else
                                    continue;
                            }
                            else {
                                string err = string.Format("Failed to read {0} block at 0x{1:X}, received response: {2}.  Exiting...",
                                                           curListing.Name, packet.StartAddress, (int)packet.ReadFlag);
                                if (state.AutoRecoverOnError) {
                                    TraceQueue.Trace(err, TracingLevel.Error, this);
                                    part.Seek(curPos, SeekOrigin.Begin);
                                    continue;
                                }
                                state.ResultMessage = err;
                                state.Error = true;
                                return;
                            }
                        }

                        if (readStatus) {
                            // Compares only the first numbytes bytes. A mismatch at i = 3 with
                            // word address 0x1000 is reported at byte address 0x2003.
                            byte[] arrBuf = packet.GetDataBytes();
                            for (int i = 0; i < numbytes; ++i) {
                                int fileVal = (state.Operation == WorkerOperation.BlankCheck) ? 0xFF : fileBuffer[i];
                                byte byBuf = (byte)fileVal;
                                byte bySide = arrBuf[i];
                                if (byBuf != bySide) {
                                    string msg = string.Format("Expected 0x{0:X} Received 0x{1:X} at 0x{2:X}. {3}.",
                                                                byBuf, bySide, packet.StartAddress * 2 + i, curListing.Name);                                    
                                    TraceQueue.Trace(msg, TracingLevel.Error, this);
                                    ++failures;
                                    if (failures > maxFailures)
                                        break;
                                }
                            }
                            packet.StartAddress += packet.NumOfWords;
                        }
                    }
                    TraceQueue.Trace("Verification complete for " + curListing.Name, TracingLevel.Information, this);
                }
            }

            // An Error set during the run replaces any specific message with a pointer to the
            // alert log. Otherwise the failure count decides. When no failures occurred,
            // ResultMessage stays empty and the completed handler reports success.
            if(state.Error)
                state.ResultMessage = "Encountered an error programming.  Check alert log for details.";
            else if (failures > maxFailures) {
                state.Error = true;
                state.ResultMessage = "Maximum number of verification failures reached.  Cleck alert log for details.";
            }
            else if(failures > 0) {
                state.Error = true;
                state.ResultMessage = "One or more files did not match the flash values.  Check alert log for details.";
            }
        }

        #endregion

        private delegate void StatusHandler(int progress, string msg);
        /// <summary>
        /// Called from both threads. On the worker thread, Invoke blocks until the UI thread has
        /// applied the update. A value from Minimum up to Maximum − 1 shows the bar, the Cancel
        /// button and the message, while 100 or more returns the strip to its idle "Ready" state.
        /// </summary>
        private void updateStatus(int progress, string msg) {
            if (InvokeRequired) {
                Invoke(new StatusHandler(updateStatus), new object[] { progress, msg });
                return;                
            }

            if (progress< progressBar.Minimum || progress >= progressBar.Maximum) {
                progressBar.Visible = false;
                btnCancel.Visible = false;
                lblStatus.Text = "Ready";
            }
            else {
                progressBar.Visible = true;
                btnCancel.Visible = true;
                progressBar.Value = progress;
                lblStatus.Text = msg;
            }
        }

        /// <summary>
        /// Closing is refused while the worker runs, because it still calls updateStatus through
        /// Invoke on this form.
        /// </summary>
        private void CricketFlashProgramForm_FormClosing(object sender, FormClosingEventArgs e) {
            if (backgroundWorker.IsBusy) {
                MessageBox.Show(this, "A flash operation is currently in progress.  Wait for this operation to complete before " + 
                                "closing the form.", "Operation(s) in process", MessageBoxButtons.OK, MessageBoxIcon.Information);                  
                e.Cancel = true;
            }
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending. The worker notices it at the next block or
        /// chunk, and DoWork then marks the run as cancelled.
        /// </summary>
        private void btnCancel_ButtonClick(object sender, EventArgs e) {
            if (backgroundWorker.IsBusy) {
                backgroundWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Erase is 0 and the rest follow in order. The names appear in the completion messages
        /// through string concatenation.
        /// </summary>
        private enum WorkerOperation { Erase=0, Program, Verify, BlankCheck }
    }
}
