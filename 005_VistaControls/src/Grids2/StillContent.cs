using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;
using Vista.Extensions;
using Janus.Windows.ExplorerBar;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Tab;
using FenvoRix;
using Vista.Extensions;
using Vista.Controls.Extensions;
using Vista.Controls.Forms;
using Vista.Controls.Generic;
using Vista.Net;
using Vista.QFT;
using System.Threading.Tasks;
using Vista.SystemManager;

namespace Vista.Controls.Grids2
{
    /// <summary>
    /// Still store content.
    /// </summary>
    public partial class StillContent : ContentBase, IAsyncResponse, IAsyncMessageOnly
    {
        #region Private Members

        private bool _isUpdating;
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        private readonly object _lock = new object();

        #endregion  // Private Members

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="StillContent"/> class. It sets it up for image stills via the <see cref="StillInfo"/> type.
        /// </summary>
        public StillContent()
            : base(typeof(StillInfo), RegTypes.Still)
        {
            // Copy is turned off for stills, and CopyDefault is an empty method.
            this.canCopy = false;
        }

        protected override void CopyDefault(InfoBase info, int index)  {/**/}

        protected override void GridMouseDown(MouseEventArgs e)
        {
            // double-click loads the still onto the selected layer
            if (e.Clicks == 2)
            {
                // The item under the mouse is used, not the selection, so a double-click over an
                // empty area does nothing.
                var info = this.hoverInfo;
                if (!(info is StillInfo)) { return; } // only works for StillInfos
                foreach (int layer in this.SelectedLayers)
                {
                    // The thumbnail value is what DrawingData reports back as the loaded still,
                    // which the tally check in OnDrawingDataUpdate compares against.
                    this.smc.LoadStillOnLayer(this.smc.CurrentAccessType, this.SelectedBus, layer, info.Thumbnail);
                }
            }
            else
                base.GridMouseDown(e);
        }

        protected override void AddDefaultItem(int row)
        {
            string[] fileNames = OpenSaveDialog.OpenFiles(ParentForm, FileType.Image);
            if (fileNames?.Length > 0)
            {
                this.addStills(fileNames);
                this.FillCells();
            }
        }
        
        protected override void RemoveDefaultItem(InfoBase info)  {/**/}

        /// <summary>
        /// Creates the info object from a register and sets it up properly.
        /// </summary>
        /// <param name="reg">The register to create/get the info from.</param>
        protected override InfoBase CreateDefaultInfoFromRegister(Register reg)
        {
            if (reg.Name.IsNullOrEmpty()) return null;
            
            // This is the same path given to StillInfo; the thumbnail is made from the still image
            // file itself.
            var thumbnailFile = Path.Combine(this.smc.ImageFolder, reg.Name);
            
            var info = new StillInfo(reg.Name, Path.Combine(smc.ImageFolder, reg.Name), String.Empty);

            // Only the queuing of the thumbnail load runs in the background. The info is returned
            // at once with an empty info string, and the string is filled in when the thumbnail
            // completes.
            Task.Run(() =>
            {
                // This shares the lock held by asyncAddStills, so during an add, new thumbnail
                // requests wait until all the files are registered.
                lock (this._lock)
                {
                    // Don't need the image until we're ready to draw and we background the thumbnail load so the UI is responsive
                    ThumbnailManager.GetThumbnailAsync(
                        thumbnailFile, 
                        this.onThumbnailComplete,
                        info);
                }
            });
                               
            return info;
        }

        protected void onThumbnailComplete(ThumbnailImage tn, object state)
        {
            var info = state as StillInfo;
            // The load can finish with no image, or with a state of another type. In either case
            // the cell keeps its current text.
            if (tn == null || info == null) return;
            
            // Update the still content with the thumbnail image 
            info.InfoString = tn.FileInfo;
            
            // Needs to be called on the UI thread.
            this.InvalidateCellsOnUi();
        }

        protected override void RefreshDefaultList()  {/**/} 

        protected override void PushUndo()  {/**/}
        protected override void PopUndo()  {/**/}
        protected override void PopRedo()  {/**/}
        #endregion  // Public Methods

        #region Events

        public event MessagePostedHandler MessagePosted;
        protected void OnMessagePosted(string message)
        {
            MessagePosted?.Invoke(message);
        }

        protected void onSyncMessage(long bytes, long total, string msg)
        {
            // Integer division truncates, so values under 1024 bytes show as 0k.
            OnMessagePosted($"{msg} ({bytes / 1024}k / {total / 1024}k)");
        }

        public event ProgressPostedHandler ProgressPosted;
        protected void OnProgressPosted(int percentComplete)
        {
            if (this.ProgressPosted != null)
                this.ProgressPosted(percentComplete);
        }

        #endregion  // Events
        #region Protected Methods
        
        protected void addStills(string[] files)
        {
            if (files?.Length > 0)
                BusyDialog.Show(this, asyncAddStills, "Adding Still Store Image(s)", 30, files,
                    this, /*ShowCancelButton*/ false);
        }

        protected void asyncAddStills(object state)
        {
            // Set first so OnDataObjectChanged does not refresh the grid while the files are being
            // copied and registered.
            this._isUpdating = true;
            
            string[] files = (string[])state;
            // This early return leaves _isUpdating set to true, so storage change notifications
            // stop triggering refreshes until a later update clears it.
            if (files == null || smc == null) return;

            // get the next available Still slot
            bool foundError = false;
            // Slots start at the row that was right-clicked, skip slots that already hold a
            // register, and rise by one for each register actually created. Skipped duplicates and
            // failed files do not use up a slot, so three files with one duplicate fill the first
            // two free slots from the start row on.
            int nextSlot = this.rClickPos.Row;

            // This list is read once before the loop. Registers created in this loop are not in
            // it, so two chosen files with the same name both get registers.
            var registers = this.smc.GetRegisterList(smc.CurrentAccessType, RegTypes.Still)?.Values.Cast<Register>() ?? Enumerable.Empty<Register>();
            lock (_lock)
            {
                foreach (string fileName in files)
                {
                    string pathAndFileName = FileManager.AddFileToImages(smc, fileName,
                        (string message, int percentComplete) =>
                        {
                            OnMessagePosted(message);
                            OnProgressPosted(percentComplete);
                        }, true);

                    if (pathAndFileName.IsNotNullOrEmpty())
                    {
                        // now need to add to a register after checking if a register with this name already exists
                        var stillName = Path.GetFileName(pathAndFileName);

                        // don't create a new register if it already exists in the list
                        if (registers.Any(s => stillName != null && stillName.Equals(s.Name, StringComparison.InvariantCultureIgnoreCase))) continue;

                        while (registers.Any(r => r.RegisterID == nextSlot)) nextSlot++;
                        Register reg = new Register(RegTypes.Still, nextSlot, stillName);
                        // The register is only written here. Pushing it elsewhere is left to sync
                        // or automap.
                        this.smc.SetRegister(this.smc.CurrentAccessType, RegTypes.Still, nextSlot, reg, RegisterSetOptions.Overwrite);

                        nextSlot++; // Prepare for next time, if there is one
                    }
                    else
                        foundError = true;
                }
            }

            OnMessagePosted("Updating Still List.");

            if (foundError)
            {
                var message = "One or more errors occurred sending files to the remote system.  Check Alert Viewer for more information.";
                DefaultMessageBox.Show(message, "Error Sending Files.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            this._isUpdating = false;
        }

        protected void syncFiles()
        {
            BusyDialog.Show(this, syncFiles, "Syncronizing Still Store Images", 30, null,
                this, /*ShowCancelButton*/ true);
        }

        protected void syncFiles(object state)
        {
            if (this.smc != null)
            {
                // The file sync must finish before automap, so registers are made for the files it
                // brought over.
                this.smc.SyncDirectory(this.smc.ImageFolder, ReplicationDirection.ClientToServer, this.onSyncMessage);
                this.smc.RegisterDataAutoMap(this.smc.CurrentAccessType, RegTypes.Still);
            }
        }
        #endregion
        //---------------------------------------------------------------- 

        #region Context Menu

        /// <summary>
        /// Initializes the context menu. This is called once for EACH grid that uses a menu, so if you have two Logo Store grids, and <see cref="InitializeContextMenu"/> adds a <see cref="UICommand"/> with the Key <c>Add</c>, this will be called once for each menu and there will be 2 <see cref="UICommand"/>s in each menu with the key <c>Add</c>.
        /// </summary>
        /// <param name="menu">The context menu to set up.</param>
        protected override void InitializeContextMenu(UIContextMenu menu)
        {
            menu.Commands.Add(new UICommand("Sync",  "Sync Files..."));
            menu.Commands.Add(new UICommand("Rebuild", "Rebuild"));
            menu.Commands.AddSeparator();
            menu.Commands.Add(new UICommand("Add", "Add Image(s)"));
            
            base.InitializeContextMenu(menu);
        }

        /// <summary>
        /// Occurs when the context menu is popped up.
        /// </summary>
        /// <param name="menu">The context menu being popped up.</param>
        protected override void ContextMenuPopup(UIContextMenu menu)
        {
            base.ContextMenuPopup(menu);
        }
        
        private void RefreshMyList(string waitMessage)
        {
            BusyDialog.Show(
                this,
                state =>
                {
                    // The returned infos are discarded; each call only starts a background
                    // thumbnail load for that register. FillCells then runs after the dialog
                    // returns.
                    foreach (Register register in this.registerList.Values)
                    {
                        this.CreateDefaultInfoFromRegister(register);
                    }
                },
                waitMessage ?? "", 10, true,
                null, false);
            
            FillCells();
        }

        /// <summary>
        /// Occurs when a <see cref="UICommand"/> is clicked.
        /// </summary>
        /// <param name="e">The <see cref="Janus.Windows.UI.CommandBars.CommandEventArgs"/> instance containing the event data.</param>
        protected override void ContextMenuCommandClick(CommandEventArgs e)
        {
            switch (e.Command.Key)
            {
                case "Add":
                    this.AddStill();
                    // The add runs in its own busy dialog and already calls FillCells, so this
                    // refresh reloads the thumbnails for the new registers.
                    this.RefreshMyList("Refreshing...");
                    break;

                case "Rebuild":
                    {
                        DialogResult result = DefaultMessageBox.Show(this,
                        "\r\nYou are about to rebuild the entire still register list.\r\n\r\n" +
                        "This will remove all existing registers then recreate them using the \r\navailable image files.\r\n\r\n" +
                        "(No still image files will be removed as part of this process)\r\n\r\n" +
                        "Would you like to continue?\r\n\r\n",
                        "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (result != DialogResult.Yes)
                            break;

                        // Automap rebuilds the registers from the image files. With no smc, the
                        // list is still refreshed from the existing registers.
                        this.smc?.RegisterDataAutoMap(this.smc.CurrentAccessType, RegTypes.Still);
 
                        this.RefreshMyList("Rebuilding...");
                    }
                    break;

                case "Sync":
                {
                    if (this.smc == null) return;
                    
                    // The flag blocks automatic refreshes while the sync dialog is open. A single
                    // refresh is done afterward instead.
                    _isUpdating = true;

                    var form = new StillSyncOptionsDialog(this.smc);
                    form.ShowDialog(this.ParentForm);

                    _isUpdating = false;

                    this.RefreshMyList("Refreshing...");
                }
                break;
                case "Delete":
                    base.ContextMenuCommandClick(e);
                    break;
                default: base.ContextMenuCommandClick(e);
                    break;
            }
        }

        private void AddStill()
        {
            if (this.smc == null) return;

            string[] fileNames = OpenSaveDialog.OpenFiles(ParentForm, FileType.Image);
            if (fileNames?.Length > 0)
                this.addStills(fileNames);
        }

        protected override bool removeRegisterIDAndData(List<int> registerIDs)
        {
            return this.smc.RemoveRegisterIDAndData(this.smc.CurrentAccessType, this.defaultRegType, 
                GlobalSettings.User.DeleteLocalStills, registerIDs.ToArray());
        }
        #endregion

        /// <summary>Called when data has been received from the drawing data notification (StatusNotify).</summary>
        /// <param name="data">The drawing data.</param>
        /// <remarks>
        /// Use this method to update progress bars and other dynamic items, or to do something on a drawing finish.
        /// </remarks>
        public override void OnDrawingDataUpdate(DrawingData data)
        {
            if (data == null) return;
            
            this.setCellTalliesForInfoType<StillInfo>(
                data,
                (dkf, info) =>
                {
                    // A cell is tallied when its still is the one currently loaded in the drawing
                    // data.
                    return info.Thumbnail == dkf.LoadedStill;
                });
        }

        /// <summary>
        /// Called when something about the stills changes.
        /// </summary>
        /// <param name="e">The <see cref="FenvoRix.DataObjectChangedEventArgs" /> instance containing the event data.</param>
        public override void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            base.OnDataObjectChanged(e);

            // Only storage changes trigger a refresh, and not while this control is adding stills
            // or syncing.
            if ((e.ChangeTypes & DataTypes.Stills) > 0 && !_isUpdating)
                this.RefreshMyList("Refreshing...");
        }
    }
    
    public class StillSyncOptions
    {
        #region Private Members

        private StillSyncType syncType = StillSyncType.ServerToClient;
        private StillRegisterOption registerOption = StillRegisterOption.CreateANewRegister;

        #endregion  // Private Members

        #region  Public Members

        public bool FileOperationsGenerated;

        public StillSyncType SyncType
        {
            get { return this.syncType; }
            set { this.syncType = value; }
        }

        public StillDirectoryOptions DirectoryOptions { get; set; }

        public StillRegisterOption RegisterOption
        {
            get { return this.registerOption; }
            set { this.registerOption = value; }
        }

        // Local File Operations
        public SortedList<string, FileOption> LocalFileOperations = new SortedList<string, FileOption>();
        public SortedList<string, FileOption> RemoteFileOperations = new SortedList<string, FileOption>();

        #endregion  // Public Members
        #region Public Methods

        public void Reset()
        {
            this.FileOperationsGenerated = false;
            this.LocalFileOperations.Clear();
            this.RemoteFileOperations.Clear();
        }

        public void SetFileOperation(FileLocation location, string fileName, FileOption operation)
        {
            SortedList<string, FileOption> operations = location == FileLocation.Local
                ? this.LocalFileOperations
                : this.RemoteFileOperations;

            // Keys are compared with the SortedList default comparer, so names differing only in
            // case become separate entries. This holds even though every lookup in
            // GenerateOperations ignores case.
            if (!operations.ContainsKey(fileName))
                operations.Add(fileName, FileOption.None);

            // Flags accumulate rather than replace, so one file can carry several operations at
            // once, for example PullFromServer combined with CreateRegister. A name seen for the
            // first time starts at None before the flag is OR-ed in.
            operations[fileName] = operations[fileName] | operation;
        }

        public void GenerateOperations(System.Collections.SortedList localStillRegisters, List<string> localFiles,
            System.Collections.SortedList remoteStillRegisters, List<string> remoteFiles)
        {
            // Clear existing operations
            this.Reset();

            // Operations are cleared before this check, so missing local data leaves empty lists
            // and FileOperationsGenerated stays false.
            if (localFiles == null || localStillRegisters == null) return;

            // Convenient lengthy references to the registers
            var localRegisters = localStillRegisters.Values.Cast<Register>();
            // Both server lists must be present. If either is null, the local-only branch runs.
            bool remoteDataExists = remoteStillRegisters != null && remoteFiles != null;

            if (remoteDataExists)
            {
                var remoteRegisters = remoteStillRegisters.Values.Cast<Register>();

                switch (this.SyncType)
                {
                    #region Server To Client
                    case StillSyncType.ServerToClient:

                        // Check for register/file made on server not on client
                        foreach (string fileName in remoteFiles)
                        {
                            // if (remote file && !local register) { Pull file from server + create local register } 
                            bool remoteRegisterExists = remoteRegisters.Any(reg => String.Compare(fileName, reg.Name, StringComparison.OrdinalIgnoreCase) == 0);

                            if (!remoteRegisterExists)
                            {
                                this.SetFileOperation(FileLocation.Remote, fileName,
                                    this.RegisterOption == StillRegisterOption.CreateANewRegister
                                        ? FileOption.CreateRegister
                                        : FileOption.DeleteFile);

                                // exit if it doesn't exist in the remote register list and it's not to create a new register on the remote server.
                                if (!remoteRegisterExists && this.RegisterOption != StillRegisterOption.CreateANewRegister)
                                    continue;
                            }

                            // This step is reached for files that already have a server register,
                            // and for unregistered ones when new registers are being created.
                            if (!this.ListContains(fileName, localFiles))
                                this.SetFileOperation(FileLocation.Local, fileName, FileOption.PullFromServer);
                            
                            bool localRegisterExists = localRegisters.Any(reg => String.Compare(fileName, reg.Name, StringComparison.OrdinalIgnoreCase) == 0);
                            if (!localRegisterExists)
                                this.SetFileOperation(FileLocation.Local, fileName, FileOption.CreateRegister);
                        }

                        // Check for file on client not on server and local register
                        if (this.SyncType == StillSyncType.ServerToClient &&
                            this.DirectoryOptions == StillDirectoryOptions.MakeSame)
                        {
                            // if (!remote file && local file) { Remove local file }
                            foreach (string localFile in localFiles)
                            {
                                // file remove
                                if (!this.ListContains(localFile, remoteFiles))
                                    this.SetFileOperation(FileLocation.Local, localFile, FileOption.DeleteFile);
                            }
                        }

                        break;
                    #endregion
                    
                    #region Client To Server
                    case StillSyncType.ClientToServer:

                        // Check for register/file made on client not on server
                        foreach (string fileName in localFiles)
                        {
                            // if (local file && !remote register) { Push file and register }    
                            bool localRegisterExists = localRegisters.Any(reg =>
                                String.Compare(fileName, reg.Name, StringComparison.OrdinalIgnoreCase) == 0);

                            if (!localRegisterExists)
                            {
                                this.SetFileOperation(FileLocation.Local, fileName,
                                    this.RegisterOption == StillRegisterOption.CreateANewRegister
                                        ? FileOption.CreateRegister
                                        : FileOption.DeleteFile);

                                // exit if it doesn't exist in the 'local' register list and it's not to create a new register on the remote server.
                                if (!localRegisterExists && this.RegisterOption != StillRegisterOption.CreateANewRegister)
                                    continue;
                            }

                            // PushToServer is recorded under the local list, because the push
                            // starts from the client copy.
                            if (!this.ListContains(fileName, remoteFiles))
                                this.SetFileOperation(FileLocation.Local, fileName, FileOption.PushToServer);

                            bool remoteRegisterExists = remoteRegisters.Any(reg =>
                                String.Compare(fileName, reg.Name, StringComparison.OrdinalIgnoreCase) == 0);
                            // The remote register is created even when the local one was missing.
                            // In that case the local file also carries CreateRegister from above.
                            if (!remoteRegisterExists)
                                this.SetFileOperation(FileLocation.Remote, fileName, FileOption.CreateRegister);
                        }
                        break;
                    #endregion

                }
            }
            else  // !remoteDataExists
            {
                // Delete files that don't have registers on the local machine
                foreach (var fileName in localFiles)
                {
                    if (localRegisters.All(
                        reg => String.Compare(fileName, reg.Name, StringComparison.OrdinalIgnoreCase) != 0))
                    {
                        this.SetFileOperation(FileLocation.Local, fileName,
                            this.RegisterOption == StillRegisterOption.CreateANewRegister
                                ? FileOption.CreateRegister
                                : FileOption.DeleteFile);
                    }
                }
            }
            // This is set only when the method returns normally, including when no operations were
            // needed.
            this.FileOperationsGenerated = true;
        }

        /// <summary>
        /// Matching is ordinal and ignores case, the same as the register name checks. A null list
        /// throws.
        /// </summary>
        public bool ListContains(string searchText, List<string> list)
        {
            foreach (string item in list)
            {
                if (string.Compare(searchText, item, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }

            return false;
        }

        #endregion  // Public Methods
    }

    //----------------------------------------------------------------
}
