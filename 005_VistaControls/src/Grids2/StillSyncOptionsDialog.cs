/*
 * A modal form that lets the user choose still-image sync settings, builds a preview of per-file
 * operations and then applies them locally and, when connected, remotely. The three drop-downs are
 * data-bound to the shared _options object, so the user's choices flow straight into it. Preview
 * starts previewWorker, which resets _options, gathers file names and registers and calls
 * GenerateOperations. Its completion handler shows the preview dialog, and an OK result starts
 * syncWorker, which walks the remote then the local operation maps and commits new registers at
 * the end. Closing is refused while either worker is busy.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;

using Vista.Diagnostics;
using Vista.Net;
using FenvoRix;
using Vista.QFT;
using Vista.SystemManager;

namespace Vista.Controls.Grids2
{
    using Vista.Controls.ControlBaseClasses;
using Vista.SystemManager.Net;

    public class StillSyncOptionsDialog : ZenrolioRadForm
    {
        #region Private Fields

        /// <summary>
        /// The client behind every file and register call; its IsConnected value decides whether
        /// remote lists are fetched and remote operations run.
        /// </summary>
        private readonly SystemMgrClient _smc;

        private ZenrolioRadLabel label1;
        private ZenrolioRadLabel label2;
        private ZenrolioRadDropDownList cbSyncDirection;
        private ZenrolioRadDropDownList cbNoRegister;
        private ZenrolioRadButton btnClose;
        private ZenrolioRadButton btnPreview;
        private ZenrolioRadDropDownList cbDirectoryOptions;
        /// <summary>
        /// Shared between the UI and both workers: the drop-downs write to it through binding,
        /// previewWorker fills its operation maps, and syncWorker reads them.
        /// </summary>
        private readonly StillSyncOptions _options = new StillSyncOptions();
        private System.Windows.Forms.StatusStrip statusBar;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;

        private System.ComponentModel.BackgroundWorker previewWorker;
        private System.ComponentModel.BackgroundWorker syncWorker;
        private ZenrolioRadLabel zenrolioRadLabel1;

        #endregion Private Fields

        #region Private Delegates

        /// <summary>
        /// Used with Invoke to re-run updateProgress on the UI thread when a worker calls it.
        /// </summary>
        private delegate void progressHandler(string text, int progress);

        private delegate void enableHandler(bool enable);

        #endregion Private Delegates

        #region Public Constructors

        /// <summary>
        /// InitializeComponent must run first so the drop-downs exist. Each list is filled before
        /// it is bound, so the bound SelectedValue has a matching item. The direction and directory
        /// lists are enabled only if connected at construction and are not re-checked later.
        /// </summary>
        public StillSyncOptionsDialog(SystemMgrClient smc)
        {
            InitializeComponent();
            _smc = smc;

            SetComboBox(cbSyncDirection, typeof(StillSyncType));
            cbSyncDirection.DataBindings.Add("SelectedValue", _options, "SyncType");
            cbSyncDirection.Enabled = smc.IsConnected;

            SetComboBox(cbDirectoryOptions, typeof(StillDirectoryOptions));
            cbDirectoryOptions.DataBindings.Add("SelectedValue", _options, "DirectoryOptions");
            cbDirectoryOptions.Enabled = smc.IsConnected;

            // This list is not gated on connection here; cbSyncDirection_SelectedValueChanged
            // controls whether it is enabled.
            SetComboBox(cbNoRegister, typeof(StillRegisterOption));
            cbNoRegister.DataBindings.Add("SelectedValue", _options, "RegisterOption");

            // The status is set directly here; updateProgress does not use _smc.
            updateProgress("Ready", progressBar.Minimum);
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// Adds one item per enum member, with the name as the text and the parsed enum value as
        /// the value, then selects the first item.
        /// </summary>
        private static void SetComboBox(Telerik.WinControls.UI.RadDropDownList control, Type enumType)
        {
            control.Items.Clear();
            foreach (var name in Enum.GetNames(enumType))
                control.Items.Add(new Telerik.WinControls.UI.RadListDataItem(name, Enum.Parse(enumType, name)));
            control.SelectedIndex = 0;
        }

        /// <summary>
        /// Marshals to the UI thread only once the handle exists. The bar is shown only for values
        /// strictly inside its range: with the default 0..100, a value of 33 shows it, while 0 or
        /// 100 hides it, so "Ready" with 100 leaves only the text.
        /// </summary>
        private void updateProgress(string text, int progress)
        {
            if (InvokeRequired && Created)
            {
                Invoke(new progressHandler(updateProgress), new object[] { text, progress });
                return;
            }

            lblStatus.Text = text;
            if (progress > progressBar.Minimum && progress < progressBar.Maximum)
            {
                progressBar.Visible = true;
                progressBar.Value = progress;
            }
            else
            {
                progressBar.Visible = false;
            }
        }

        /// <summary>
        /// Same marshalling pattern as updateProgress, applied to the Preview button.
        /// </summary>
        private void setPreviewButtonEnabled(bool enable)
        {
            if (InvokeRequired && Created)
                Invoke(new enableHandler(setPreviewButtonEnabled), new object[] { enable });
            else btnPreview.Enabled = enable;
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            // The button is disabled before the worker starts, because calling RunWorkerAsync on a
            // busy BackgroundWorker throws InvalidOperationException. It is re-enabled on preview
            // failure, on a non-OK preview result, or when the sync completes.
            setPreviewButtonEnabled(false);
            previewWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Reset drops operations left from an earlier preview. Any exception is logged and
        /// swallowed, so e.Error stays null, and the completion handler detects failure through
        /// FileOperationsGenerated instead. When disconnected, both remote inputs reach
        /// GenerateOperations as null.
        /// </summary>
        private void previewWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                _options.Reset();

                System.Collections.Generic.List<string> remoteFiles = null;
                System.Collections.SortedList remoteRegisters = null;

                updateProgress("Getting local file info", 33);
                var localStillPaths = removePathAndExcludeFilesFromFileList(System.IO.Directory.GetFiles(_smc.ImageFolder));
                
                var localRegisters = _smc.GetRegisterList(AccessType.Local, RegTypes.Still);

                if (_smc.IsConnected)
                {
                    updateProgress("Getting remote file info", 66);
                    remoteRegisters = _smc.GetRegisterList(AccessType.Remote, RegTypes.Still);
                    // If the server returns no list, remoteFiles stays null rather than becoming
                    // empty.
                    var _remoteFiles = _smc.GetFileList(FileHelpers.ConvertToRelativePath(_smc.ImageFolder));
                    if (_remoteFiles != null)
                    {
                        remoteFiles = removePathAndExcludeFilesFromFileList(_remoteFiles.Cast<string>().ToList());
                    }
                }

                updateProgress("Generating file operations", 99);
                _options.GenerateOperations(localRegisters, localStillPaths, remoteRegisters, remoteFiles);
            }
            catch (Exception ex)
            {
                TraceQueue.Error(this, ex, "Exception generating file sync preview: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns bare file names, with the directory stripped, that pass FileNameIsValidStill.
        /// The order of the input is kept, and a null input gives an empty list.
        /// </summary>
        System.Collections.Generic.List<string> removePathAndExcludeFilesFromFileList(System.Collections.Generic.IReadOnlyList<string> originalList)
        {
            if(originalList == null)
                return new System.Collections.Generic.List<string>();

            // This value is used only as the initial capacity.
            int start_count = originalList.Count;
            var list = new System.Collections.Generic.List<string>(start_count);

            foreach(var path in originalList)
            {
                var name = System.IO.Path.GetFileName(path);
                if (RegisterDataMap.FileNameIsValidStill(name))
                    list.Add(name);
            }

            return list;
        }
        
        /// <summary>
        /// Re-enters itself through Invoke if raised off the UI thread. On OK, the Preview button
        /// stays disabled while syncWorker runs.
        /// </summary>
        private void previewWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Created && InvokeRequired)
                Invoke(new RunWorkerCompletedEventHandler(previewWorker_RunWorkerCompleted), new object[] { sender, e });
            else
            {
                updateProgress("Ready", 100);
                if (_options.FileOperationsGenerated)
                {
                    StillSyncPreviewDialog previewDialog = new StillSyncPreviewDialog(_options);
                    var result = previewDialog.ShowDialog(this);
                    if (result == DialogResult.OK) syncWorker.RunWorkerAsync();
                    else setPreviewButtonEnabled(true);
                }
                else
                {
                    DefaultMessageBox.Show(this, "Failed to generate preview list.  Check alert log for details.",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    setPreviewButtonEnabled(true);
                }
            }
        }

        private void StillSyncOptionsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This also blocks btnClose, whose DialogResult is Cancel, so the form and _smc
            // outlive any running work.
            if (previewWorker.IsBusy || syncWorker.IsBusy) e.Cancel = true;
        }

        /// <summary>
        /// The register option stays user-selectable only for ServerToClient or when offline;
        /// otherwise it is forced to CreateANewRegister and locked.
        /// </summary>
        private void cbSyncDirection_SelectedValueChanged(object sender, EventArgs e)
        {
            if (_options.SyncType == StillSyncType.ServerToClient || _smc.IsConnected == false)
            {
                cbNoRegister.Enabled = true;
                return;
            }

            cbNoRegister.Enabled = false;
            _options.RegisterOption = StillRegisterOption.CreateANewRegister;
        }

        private void syncWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Does nothing unless a successful preview produced operations.
            if (!_options.FileOperationsGenerated) return;
            float progress = 0;
            // Progress counts each processed file across both maps. For example, with 3 remote and
            // 1 local file the steps are 25, 50, 75 and 100, and the bar hides on the last one.
            float total = _options.LocalFileOperations.Count + _options.RemoteFileOperations.Count;

            updateProgress("Starting Sync...", 0);

            // Registers are fetched fresh so new IDs avoid ones that currently exist.
            var localRegisters = _smc.GetRegisterList(AccessType.Local, RegTypes.Still);
            var remoteRegisters = _smc.IsConnected ? _smc.GetRegisterList(AccessType.Remote, RegTypes.Still) : null;

            var tempLocalImages = new System.Collections.Generic.Dictionary<int, string>();
            var tempRemoteImages = new System.Collections.Generic.Dictionary<int, string>();
            // Holds the lowest free remote ID, searched upward from 0. Each use increments it, so
            // the IDs assigned in one run are unique. For example, with existing keys 0, 1 and 3,
            // the new IDs are 2 then 4.
            int nextTempID = 0;

            if (_smc.IsConnected)
            {
                foreach (var fileName in _options.RemoteFileOperations.Keys)
                {
                    updateProgress("Processing Remote: " + fileName, (int)(((++progress) / total) * 100f));
                    string path = System.IO.Path.Combine(_smc.ImageFolder, fileName);

                    var op = _options.RemoteFileOperations[fileName];
                    // FileOption is tested flag by flag, so one file can combine several actions.
                    if ((op & FileOption.CreateRegister) > 0)
                    {
                        while (remoteRegisters != null && remoteRegisters.ContainsKey(nextTempID)) nextTempID++;
                        tempRemoteImages.Add(nextTempID++, fileName);
                    }

                    if ((op & FileOption.DeleteFromRemote) > 0)
                    {
                        if (!_smc.RemoveFile(path))
                            TraceQueue.Warn(this, "Failed to delete remote file " + path);
                    }
                }
            }

            // Free local IDs are allocated with the same scheme, checked against localRegisters.
            int nextlocalID = 0;
            foreach (var fileName in _options.LocalFileOperations.Keys)
            {
                updateProgress("Processing Local: " + fileName, (int)(((++progress) / total) * 100f));
                var op = _options.LocalFileOperations[fileName];
                string path = System.IO.Path.Combine(_smc.ImageFolder, fileName);

                // The order is download, send (only if connected), register, then delete, so a
                // file flagged both to send and to delete is sent before it is removed.
                if ((op & FileOption.DownloadFile) > 0)
                {
                    if (!_smc.GetFile(path, FileHelpers.ConvertToRelativePath(path), null))
                        TraceQueue.Warn(this, "Failed to get local file " + path);
                }
                if ((op & FileOption.SendFile) > 0 && _smc.IsConnected)
                {
                    if (!_smc.SendFile(path, FileHelpers.ConvertToRelativePath(path)))
                        TraceQueue.Warn(this, "Failed to send local file " + path);
                }
                if ((op & FileOption.CreateRegister) > 0)
                {
                    while (localRegisters.ContainsKey(nextlocalID)) nextlocalID++;
                    tempLocalImages.Add(nextlocalID++, fileName);
                }

                if ((op & FileOption.DeleteFromLocal) > 0)
                {
                    // A failed local delete is logged and skipped so the remaining files still
                    // run.
                    try
                    {
                        if (System.IO.File.Exists(path))
                            System.IO.File.Delete(path);
                    }
                    catch (Exception ex)
                    {
                        TraceQueue.Warn(this, "Exception deleting local file " + path + ": " + ex.Message);
                    }
                }
            }

            // Registers are written only after every file step, using the IDs reserved above.
            CommitLocalAndRemoteRegisters(tempLocalImages, tempRemoteImages);

            updateProgress("Updating Register List(s)", 99);
        }

        /// <summary>
        /// Writes remote registers first, then local ones. Each is built from the still type, the
        /// reserved ID and the file name, and written with Overwrite.
        /// </summary>
        private void CommitLocalAndRemoteRegisters(
            System.Collections.Generic.Dictionary<int, string> tempLocal,
            System.Collections.Generic.Dictionary<int, string> tempRemote)
        {
            foreach (var pair in tempRemote)
            {
                _smc.SetRegister(AccessType.Remote, RegTypes.Still, pair.Key,
                    new Register(RegTypes.Still, pair.Key, pair.Value), RegisterSetOptions.Overwrite);
            }

            foreach (var pair in tempLocal)
            {
                _smc.SetRegister(AccessType.Local, RegTypes.Still, pair.Key,
                    new Register(RegTypes.Still, pair.Key, pair.Value), RegisterSetOptions.Overwrite);
            }
        }

        /// <summary>
        /// Runs whatever the outcome, so the Preview button is always re-enabled. e.Error is set
        /// only by an uncaught exception in syncWorker_DoWork; per-file failures there are logged
        /// as warnings and do not reach it.
        /// </summary>
        private void syncWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            setPreviewButtonEnabled(true);
            if (e.Error != null)
            {
                TraceQueue.Error(this, e.Error, "Exception during still sync: " + e.Error.Message);
                updateProgress("Sync failed", 100);
                DefaultMessageBox.Show(this, "Still sync failed.  Check alert log for details.",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            updateProgress("Ready", 100);
        }


        #endregion Private Methods

        #region Designer 

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-tracked components before the base form cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StillSyncOptionsDialog));
            this.label1 = new ZenrolioRadLabel();
            this.label2 = new ZenrolioRadLabel();
            this.cbSyncDirection = new ZenrolioRadDropDownList();
            this.cbNoRegister = new ZenrolioRadDropDownList();
            this.btnClose = new ZenrolioRadButton();
            this.btnPreview = new ZenrolioRadButton();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.previewWorker = new System.ComponentModel.BackgroundWorker();
            this.syncWorker = new System.ComponentModel.BackgroundWorker();
            this.cbDirectoryOptions = new ZenrolioRadDropDownList();
            this.zenrolioRadLabel1 = new ZenrolioRadLabel();
            ((ISupportInitialize)(this.label1)).BeginInit();
            ((ISupportInitialize)(this.label2)).BeginInit();
            ((ISupportInitialize)(this.cbSyncDirection)).BeginInit();
            ((ISupportInitialize)(this.cbNoRegister)).BeginInit();
            ((ISupportInitialize)(this.btnClose)).BeginInit();
            ((ISupportInitialize)(this.btnPreview)).BeginInit();
            this.statusBar.SuspendLayout();
            ((ISupportInitialize)(this.cbDirectoryOptions)).BeginInit();
            ((ISupportInitialize)(this.zenrolioRadLabel1)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // label1
            this.label1.AutoSize = false;
            this.label1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label1.ForeColor = System.Drawing.Color.DarkGray;
            this.label1.Location = new System.Drawing.Point(12, 13);
            this.label1.Name = "label1";
            this.label1.RootElement.UseDefaultDisabledPaint = false;
            this.label1.Size = new System.Drawing.Size(110, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "Sync Direction:";
            this.label1.ThemeName = "CustomDarkTheme";
            // label2
            this.label2.AutoSize = false;
            this.label2.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.label2.ForeColor = System.Drawing.Color.DarkGray;
            this.label2.Location = new System.Drawing.Point(12, 98);
            this.label2.Name = "label2";
            this.label2.RootElement.UseDefaultDisabledPaint = false;
            this.label2.Size = new System.Drawing.Size(202, 18);
            this.label2.TabIndex = 0;
            this.label2.Text = "Images with no associated register:";
            this.label2.ThemeName = "CustomDarkTheme";
            // cbSyncDirection
            this.cbSyncDirection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSyncDirection.AutoSize = false;
            this.cbSyncDirection.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbSyncDirection.Location = new System.Drawing.Point(15, 29);
            this.cbSyncDirection.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbSyncDirection.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbSyncDirection.Name = "cbSyncDirection";
            this.cbSyncDirection.RootElement.UseDefaultDisabledPaint = false;
            this.cbSyncDirection.Size = new System.Drawing.Size(202, 23);
            this.cbSyncDirection.TabIndex = 1;
            this.cbSyncDirection.ThemeName = "CustomDarkTheme";
            this.cbSyncDirection.SelectedValueChanged += new System.EventHandler(this.cbSyncDirection_SelectedValueChanged);
            // cbNoRegister
            this.cbNoRegister.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbNoRegister.AutoSize = false;
            this.cbNoRegister.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbNoRegister.Location = new System.Drawing.Point(15, 114);
            this.cbNoRegister.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbNoRegister.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbNoRegister.Name = "cbNoRegister";
            this.cbNoRegister.RootElement.UseDefaultDisabledPaint = false;
            this.cbNoRegister.Size = new System.Drawing.Size(202, 23);
            this.cbNoRegister.TabIndex = 1;
            this.cbNoRegister.ThemeName = "CustomDarkTheme";
            // btnClose
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnClose.Location = new System.Drawing.Point(254, 44);
            this.btnClose.Name = "btnClose";
            this.btnClose.RootElement.UseDefaultDisabledPaint = false;
            this.btnClose.Size = new System.Drawing.Size(83, 28);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.ThemeName = "CustomDarkTheme";
            // btnPreview
            this.btnPreview.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.btnPreview.Location = new System.Drawing.Point(254, 13);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.RootElement.UseDefaultDisabledPaint = false;
            this.btnPreview.Size = new System.Drawing.Size(83, 28);
            this.btnPreview.TabIndex = 2;
            this.btnPreview.Text = "Preview...";
            this.btnPreview.ThemeName = "CustomDarkTheme";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // statusBar
            this.statusBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.lblStatus});
            this.statusBar.Location = new System.Drawing.Point(0, 169);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(349, 22);
            this.statusBar.SizingGrip = false;
            this.statusBar.TabIndex = 3;
            this.statusBar.Text = "statusStrip1";
            // progressBar
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 16);
            // lblStatus
            this.lblStatus.ForeColor = System.Drawing.Color.DarkGray;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(39, 17);
            this.lblStatus.Text = "Ready";
            // previewWorker
            this.previewWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.previewWorker_DoWork);
            this.previewWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.previewWorker_RunWorkerCompleted);
            // syncWorker
            this.syncWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.syncWorker_DoWork);
            this.syncWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.syncWorker_RunWorkerCompleted);
            // cbDirectoryOptions
            this.cbDirectoryOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDirectoryOptions.AutoSize = false;
            this.cbDirectoryOptions.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.cbDirectoryOptions.Location = new System.Drawing.Point(15, 71);
            this.cbDirectoryOptions.MaximumSize = new System.Drawing.Size(1000, 23);
            this.cbDirectoryOptions.MinimumSize = new System.Drawing.Size(0, 23);
            this.cbDirectoryOptions.Name = "cbDirectoryOptions";
            this.cbDirectoryOptions.RootElement.UseDefaultDisabledPaint = false;
            this.cbDirectoryOptions.Size = new System.Drawing.Size(202, 23);
            this.cbDirectoryOptions.TabIndex = 5;
            this.cbDirectoryOptions.ThemeName = "CustomDarkTheme";
            // zenrolioRadLabel1
            this.zenrolioRadLabel1.AutoSize = false;
            this.zenrolioRadLabel1.Font = new System.Drawing.Font("Roboto Condensed", 8.75F);
            this.zenrolioRadLabel1.ForeColor = System.Drawing.Color.DarkGray;
            this.zenrolioRadLabel1.Location = new System.Drawing.Point(12, 55);
            this.zenrolioRadLabel1.Name = "zenrolioRadLabel1";
            this.zenrolioRadLabel1.RootElement.UseDefaultDisabledPaint = false;
            this.zenrolioRadLabel1.Size = new System.Drawing.Size(110, 18);
            this.zenrolioRadLabel1.TabIndex = 4;
            this.zenrolioRadLabel1.Text = "Directory Option:";
            this.zenrolioRadLabel1.ThemeName = "CustomDarkTheme";
            // StillSyncOptionsDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(349, 191);
            this.Controls.Add(this.cbDirectoryOptions);
            this.Controls.Add(this.zenrolioRadLabel1);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.cbNoRegister);
            this.Controls.Add(this.cbSyncDirection);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StillSyncOptionsDialog";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Still Synchronization Options";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StillSyncOptionsDialog_FormClosing);
            ((ISupportInitialize)(this.label1)).EndInit();
            ((ISupportInitialize)(this.label2)).EndInit();
            ((ISupportInitialize)(this.cbSyncDirection)).EndInit();
            ((ISupportInitialize)(this.cbNoRegister)).EndInit();
            ((ISupportInitialize)(this.btnClose)).EndInit();
            ((ISupportInitialize)(this.btnPreview)).EndInit();
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            ((ISupportInitialize)(this.cbDirectoryOptions)).EndInit();
            ((ISupportInitialize)(this.zenrolioRadLabel1)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion Designer
    }
}
