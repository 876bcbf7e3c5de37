/*
 * Shows the background content registers of the connected system in a grid and adds still images
 * to PixelSpaces. The "AddImage" menu command or AddDefaultItem runs AddStills, which asks for a
 * PixelSpace and file and may freeze Mix Effects that show that PixelSpace's background. It then
 * calls addStills, which hands asyncAddStills to a busy dialog through an AddStillsState. For each
 * file asyncAddStills scales it, uploads it, skips duplicates and registers the still at
 * consecutive registers. While that runs, the shared _isUpdating flag stops OnDataObjectChanged
 * from refreshing the list. Drawing data updates raise PixelSpace change notifications and set air
 * tallies from the cached backgroundContents.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Vista.Drawing;
using Vista.Diagnostics;

using Janus.Windows.UI.CommandBars;

using FenvoRix;
using Vista.Controls.Grids2.Cells;
using Vista.Controls.Grids2.ContentGrids;

using Telerik.WinControls.Themes;
using Vista.Controls.Forms;
using System.Collections.Generic;
using System.Linq;
using Vista.Net;
using Vista.Extensions;
using System.Windows.Threading;
using Vista.SystemManager;

namespace Vista.Controls.Grids2
{
    public class BackgroundContentGrid : ContentBase, IAsyncResponse, IAsyncMessageOnly
    {
        /// <summary>
        /// Cache of the system's background contents, filled by RefreshDefaultList. It is null
        /// until the first refresh, and CreateDefaultInfoFromRegister and the tally callback look
        /// entries up in it by ID.
        /// </summary>
        private SortedCollection<BackgroundContent> backgroundContents;
        /// <summary>
        /// True while asyncAddStills runs, so data change notifications raised by the adds do not
        /// refresh the list part way through.
        /// </summary>
        private bool _isUpdating;
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        /// <summary>
        /// Lets only one file loop in asyncAddStills run at a time on this grid.
        /// </summary>
        private readonly object _lock = new object();

        public BackgroundContentGrid()
            :
            base(typeof(BackgroundContentInfo), RegTypes.BackgroundContent)
        {
            // Copying is switched off, and CopyDefault does nothing to match.
            this.canCopy = false;

            this.infoView = new BackgroundContentInfoView();

        }

        protected override void CopyDefault(InfoBase info, int index)
        {
            // Do nothing.
        }


        protected override void GridMouseDown(MouseEventArgs e)
        {
            base.GridMouseDown(e);
        }

        /// <summary>
        /// The row is ignored: AddStills runs with no preselected PixelSpace and register -1, and
        /// the cells are refilled whether or not a still was added.
        /// </summary>
        protected override void AddDefaultItem(int row)
        {
            AddStills();
            FillCells();

        }


        protected override void RemoveDefaultItem(InfoBase info)
        {
            // Do nothing.
        }

        /// <summary>
        /// Returns null for a register with an empty name, for one whose LookupID matches no cached
        /// content, or when there is no drawing data. A PixelSpace missing from the drawing data
        /// shows as "&lt;Unknown&gt;" and does not hide the row.
        /// </summary>
        protected override InfoBase CreateDefaultInfoFromRegister(Register reg)
        {
            if (reg.Name.IsNullOrEmpty()) return null;

            var data = smc.DrawingData;
            var bc = backgroundContents?.FirstOrDefault(content => content.ID == reg.LookupID);

            if (bc == null || data == null) return null;

            DrawingPixelSpace pixelSpace = data.GetPixelSpace(bc.PixelSpaceID);
            string pixelSpaceName = pixelSpace?.Name;

            if(pixelSpaceName == null)
            {
                pixelSpaceName = "<Unknown>";
            }

            var info = new BackgroundContentInfo(bc, pixelSpaceName);
            return info;
        }

        /// <summary>
        /// Copies the thumbnail's FileInfo into the row's info and repaints the cells. It does
        /// nothing when either the thumbnail or the state object is missing or of the wrong type.
        /// </summary>
        protected void onThumbnailComplete(ThumbnailImage tn, object state)
        {
            BackgroundContentInfo ThumbnailInfo = state as BackgroundContentInfo;

            if (tn == null || ThumbnailInfo == null) return;

            ThumbnailInfo.InfoString = tn.FileInfo;

            InvalidateCellsOnUi();
        }

        /// <summary>
        /// Replaces the whole cache with the contents visible under the current access type.
        /// </summary>
        protected override void RefreshDefaultList()
        {
            backgroundContents = smc.GetBackgroundContents(smc.CurrentAccessType);
        }

        /// <summary>
        /// Undo and redo keep no history for this grid, so these overrides are empty.
        /// </summary>
        protected override void PushUndo()
        {

        }

        protected override void PopUndo()
        {

        }

        protected override void PopRedo()
        {

        }



        public event MessagePostedHandler MessagePosted;
        protected void OnMessagePosted(string message)
        {
            MessagePosted?.Invoke(message);
        }


        /// <summary>
        /// Sizes are shown in whole kilobytes by integer division, e.g. msg "Sync", bytes 1500,
        /// total 10240 gives "Sync (1k / 10k)".
        /// </summary>
        protected void onSyncMessage(long bytes, long total, string msg)
        {
            OnMessagePosted(string.Format("{0} ({1}k / {2}k)", msg, bytes / 1024, total / 1024));
        }

        public event ProgressPostedHandler ProgressPosted;
        protected void OnProgressPosted(int percentComplete)
        {
            ProgressPosted?.Invoke(percentComplete);
        }

        /// <summary>
        /// Sends the list of files to the server's images folder, then adds them as background stills
        /// on the given PixelSpace, starting at the given register.
        /// </summary>
        protected void addStills(PixelSpace pixelSpace, int? registerId, string[] files)
        {
            // A null or empty file list does nothing and shows no dialog.
            if (files?.Length > 0)
            {
                string waitMessage = $"Adding {files.Length} background still image(s) to PixelSpace ID {pixelSpace.ID}.";
                // A missing register ID becomes -1. The state object carries the inputs to
                // asyncAddStills and carries any error back.
                AddStillsState state = new AddStillsState() { PixelSpace = pixelSpace, RegisterID = registerId ?? -1, Files = files };

                BusyDialog.Show(this, asyncAddStills, "Adding background still image(s)", 30, state, this, false);

                // The error is read only after BusyDialog.Show returns, so the message box appears
                // once, after every file has been handled.
                if (!state.ErrorMessage.IsNullOrEmpty())
                {
                    DefaultMessageBox.Show(state.ErrorMessage, "Error Adding Background Stills", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        protected void asyncAddStills(object stateObj)
        {
            // The flag is set before the empty check, so the early return below has to clear it
            // again.
            _isUpdating = true;

            AddStillsState state = (AddStillsState)stateObj;
            string[] files = state.Files;

            if (files == null || files.Length == 0)
            {
                _isUpdating = false;
                return;
            }

            bool errorOccurred = false;

            System.Collections.SortedList registers = smc.GetRegisterList(smc.CurrentAccessType, RegTypes.BackgroundContent);

            lock (_lock)
            {
                int fileCount = files.Length;
                for (int i = 0; i < files.Length; i++)
                {
                    string source = files[i];
                    // Each file is first fitted to the target PixelSpace's pixel size. Scaling is
                    // skipped when that size has a zero side.
                    string scaled = ScaleImageFile(source, state.PixelSpace.Rect.Size);
                    // Uploads the possibly scaled file; allowRename lets the server store it under
                    // another name. The callback turns the transfer percentage into the first half
                    // of this file's progress.
                    string remote = FileManager.AddFileToImages(smc, scaled, (m, prog) =>
                            {
                                int progress = GetStillLoadProgress(i, fileCount, StillLoadProgressStage.QftFileTransfer, prog);
                                OnMessagePosted(m);
                                OnProgressPosted(progress);
                            }, 
                            allowRename: true);

                    // An empty remote name means the upload failed. That counts as an error, and
                    // nothing is registered for the file.
                    if (remote.IsNotNullOrEmpty())
                    {
                        string stillName = Path.GetFileName(remote);

                        // The contents are fetched again for each file rather than taken from the
                        // cache. A file is skipped when a still in the same PixelSpace has the
                        // same file name, ignoring case.
                        var existingStills = smc.GetBackgroundContents(smc.CurrentAccessType);

                        if (existingStills != null && existingStills.OfType<BackgroundStill>()
                                .Any(s => s.PixelSpaceID == state.PixelSpace.ID
                                       && stillName.Equals(s.FileName, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            TraceQueue.Warn(this, $"A background still named {stillName} already exists in PixelSpace ID {state.PixelSpace.ID}.  Skipping this file.");
                            // A skipped duplicate is only traced as a warning and does not set
                            // errorOccurred.
                            continue;
                        }

                        // ID -1 marks a new item. The display name comes from the local source
                        // file without extension, while FileName and Thumbnail use the name the
                        // server stored.
                        BackgroundStill stillInfo = new BackgroundStill
                        {
                            ID = -1,
                            Name = Path.GetFileNameWithoutExtension(source),
                            FileName = Path.GetFileName(remote),
                            Thumbnail = Path.GetFileName(remote),
                            PixelSpaceID = state.PixelSpace.ID
                        };

                        // Marks the file as halfway through its registration stage, e.g. the only
                        // file of one gives 50 + 25 = 75.
                        int progProgress = GetStillLoadProgress(i, fileCount, StillLoadProgressStage.SetBackgroundContent, 50);
                        OnProgressPosted(progProgress);
                        OnMessagePosted($"Applying {stillName} to hardware");

                        // The i-th file goes to register RegisterID + i, so three files from
                        // register 5 target 5, 6 and 7. A skipped file still uses up its offset.
                        int? id = smc.AddBackgroundContent(smc.CurrentAccessType, stillInfo, state.RegisterID + i);

                        // A null or negative ID from the server counts as a failure. The loop goes
                        // on with the remaining files.
                        if (id == null || id.Value < 0)
                        {
                            TraceQueue.Warn(this, $"Failed to set background content {stillName} on the remote system.  Check remote server for additional errors.");
                            errorOccurred = true;
                        }
                    }
                    else
                        errorOccurred = true;
                }
            }

            OnMessagePosted("Updating Still List.");

            if (errorOccurred)
            {
                // One general message covers every failure; the details are only in the trace
                // warnings.
                state.ErrorMessage = "One or more errors occurred sending files to the remote system.  Check Alert Viewer for more information.";
            }

            _isUpdating = false;
        }

        /// <summary>
        /// Checks the height and width of the selected file against the expected size,
        /// and scales it to fit if it doesn't match, returning the path of a scaled image.
        /// </summary>
        private string ScaleImageFile(string file, System.Drawing.Size expectedSize)
        {
            // A missing file or a zero target dimension returns the original path unchanged.
            if (!File.Exists(file) || expectedSize.Width == 0 || expectedSize.Height == 0)
                return file;

            try
            {
                using (Image image = Image.FromFile(file))
                {
                    // An image already at the exact target size is uploaded as it is.
                    if (image.Width == expectedSize.Width && image.Height == expectedSize.Height)
                    {
                        return file;
                    }

                    // The image is stretched to exactly the target width and height. The aspect
                    // ratio is not kept.
                    using (Bitmap scaled = new Bitmap(expectedSize.Width, expectedSize.Height))
                    {
                        using (Graphics gfx = Graphics.FromImage(scaled))
                        {
                            gfx.DrawImage(image, 0, 0, expectedSize.Width, expectedSize.Height);
                            gfx.Flush();
                        }

                        // The new name adds the target size to the original name, e.g. "logo.png"
                        // at 1920x1080 becomes "logo_1920x1080.png"; the extension is kept, and the
                        // copy is written in the source's own format into the temp folder.
                        string updated = Path.Combine(Path.GetTempPath(), $"{Path.GetFileNameWithoutExtension(file)}_{expectedSize.Width}x{expectedSize.Height}{Path.GetExtension(file)}");
                        scaled.Save(updated, image.RawFormat);
                        return updated;
                    }
                }
            }
            catch (Exception ex)
            {
                // If scaling fails, the error is traced and the unscaled original path is
                // returned, so the upload still goes ahead.
                TraceQueue.Error(this, $"Error scaling image file {file}: {ex.Message}");
                return file;
            }
        }

        /// <summary>
        /// The two halves of one file's progress: upload, then registration on the remote system.
        /// </summary>
        private enum StillLoadProgressStage
        {
            QftFileTransfer,
            SetBackgroundContent
        }
        /// <summary>
        /// Maps a stage percentage into 0–50 for the transfer or 50–100 for registration, then adds
        /// the offset of the earlier files (fileIndex × 100 / totalFileCount). E.g. file 0 of 1 at
        /// 40% transfer gives 20.
        /// </summary>
        private int GetStillLoadProgress(int fileIndex, int totalFileCount, StillLoadProgressStage stage, int stageProgressPercent)
        {
            int stageProgress = 0;
            if(stage == StillLoadProgressStage.QftFileTransfer)
            {
                stageProgress = (int)((stageProgressPercent / 100f) * 50);
            }
            else if(stage == StillLoadProgressStage.SetBackgroundContent)
            {
                stageProgress = 50 + (int)((stageProgressPercent / 100f) * 50);
            }
            float perFilePercentSize = 100f / totalFileCount;
            float filePartial = fileIndex * perFilePercentSize;
            float totalProgress = filePartial + stageProgress;

            return (int)totalProgress;
        }


        protected override void InitializeContextMenu(UIContextMenu menu)
        {
            // The add command is put in before the base menu items, so it comes first in the menu.
            menu.Commands.Add(new UICommand("AddImage", "Add Background Image"));
            base.InitializeContextMenu(menu);
        }

        protected override void ContextMenuPopup(UIContextMenu menu)
        {
            BackgroundContentInfo info = popupInfo as BackgroundContentInfo;
            BackgroundStill still = info?.Content as BackgroundStill;

            // Update enables and checks.
            menu.Commands["Delete"].IsEnabled = (still != null || this.popupInfo == null) && smc != null;
            // Adding needs a content row under the cursor, because its PixelSpace is used as the
            // preselection.
            menu.Commands["AddImage"].IsEnabled = info != null && smc != null;
            base.ContextMenuPopup(menu);
        }


        /// <summary>
        /// Refills the cells, then rebuilds an info for each register from the cached contents. The
        /// wait message is not shown.
        /// </summary>
        private void RefreshMyList(string waitMessage)
        {
            FillCells();
            foreach (Register reg in registerList.Values)
                CreateDefaultInfoFromRegister(reg);
        }


        protected override void ContextMenuCommandClick(CommandEventArgs e)
        {
            BackgroundContentInfo info = popupInfo as BackgroundContentInfo;
            switch (e.Command.Key)
            {
                case "AddImage":
                    // The clicked row plus one is used as the register ID, so row 0 targets
                    // register 1. With no content row under the cursor, -1 is passed.
                    int registerId = info != null ? rClickPos.Row + 1 : -1;

                    // If the add still was successful...
                    if (AddStills(info?.PixelSpaceId, registerId))
                    {
                        // AddStills returns true as soon as it calls addStills, even if the upload
                        // then failed. So a failed upload still causes a refresh.
                        RefreshMyList("Refreshing...");
                    }
                    break;
                default:
                    base.ContextMenuCommandClick(e);
                    break;
            }
        }

        /// <summary>
        /// Prompts the user for a PixelSpace. Additionally, if there are any MixEffect inputs on screen
        /// that are using the Paint output which currently has BG Source applied (which is available
        /// because they have an input set associated with this background), the user
        /// will be prompted if they want to freeze the MixEffects first. If they want to, then the still 
        /// will be added to the remote system, and then any necessary updates will have the background source 
        /// set, then the MixEffect will be unfrozen. If the user doesn't want to freeze, the still is not added.
        /// 
        /// If there are no background inputs on screen on the selected PixelSpace's paint output, then the
        /// still is added and set without freezing and prompting.
        /// </summary>
        private bool AddStills(int? pixelSpaceId = null, int? registerId = -1)
        {
            // Without a connection nothing is shown and false is returned.
            if (smc == null)
                return false;

            // A PixelSpace is offered only when it has at least one background content of any
            // kind.
            List<PixelSpace> pixelSpacesOnFrameWithBackground = GetPixelSpacesWithBackgroundSources();
            if (pixelSpacesOnFrameWithBackground == null || pixelSpacesOnFrameWithBackground.Count == 0)
            {
                DefaultMessageBox.Show("No PixelSpaces with background sources are available.", "No PixelSpaces", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            BackgroundStillAdd dialog = new BackgroundStillAdd
            {
                PixelSpaces = pixelSpacesOnFrameWithBackground,
                SelectedPixelSpaceID = pixelSpaceId ?? -1
            };

            // The preselected PixelSpace is locked in the dialog only if it is in the offered
            // list. Otherwise the user may choose freely.
            if(pixelSpaceId.HasValue && pixelSpacesOnFrameWithBackground.Any(ps => ps.ID == pixelSpaceId.Value))
            {
                dialog.SelectedPixelSpaceID = pixelSpaceId.Value;
                dialog.SelectedPixelSpaceIsReadOnly = true;
            }
            else
            {
                dialog.SelectedPixelSpaceIsReadOnly = false;
            }

            IWin32Window parent = ParentForm ?? WindowsHelper.GetActiveWindowOrDefault();

            // Cancel, no PixelSpace chosen, or a chosen file that does not exist all return false
            // before anything is frozen or sent.
            if (dialog.ShowDialog(parent) != DialogResult.OK || dialog.SelectedPixelSpaceID == -1 || dialog.SelectedStillFileName.IsNullOrEmpty() || !File.Exists(dialog.SelectedStillFileName))
                return false;

            bool wasFrozen = false;
            // Finds the PGM or PVW buses that show a background source fed by a frame's first
            // input on this PixelSpace. These are frozen during the load.
            List<(DrawingMixEffect MixEffect, MixEffectBus Bus)> mesUsingBackSource = FindMixEffectsWhereFrameInput1IsOnScreen(dialog.SelectedPixelSpaceID);
            if (mesUsingBackSource != null && mesUsingBackSource.Count > 0)
            {
                string meStr = string.Join(", ", mesUsingBackSource.Select(me => $"{me.MixEffect.Name} {me.Bus}"));
                DialogResult res = DefaultMessageBox.Show(parent, $"To prevent visual artifacts on screen during image loading, one or more Mix Effects ({meStr}) will be frozen on screen while the still is loaded.\r\n\r\nDo you want to continue?", "Freeze Background Source?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                // Declining returns before any bus is frozen, so there is nothing to undo.
                if (res != DialogResult.Yes)
                    return false;

                foreach (var freeze in mesUsingBackSource)
                {
                    smc.SetMixEffectFreeze(smc.CurrentAccessType, freeze.Bus, true, freeze.MixEffect.ID);
                }

                wasFrozen = true;
            }

            // If the PixelSpace cannot be fetched, every bus frozen above is unfrozen before
            // returning, so none stays frozen.
            PixelSpace pixelSpace = smc.GetPixelSpace(smc.CurrentAccessType, dialog.SelectedPixelSpaceID);
            if(pixelSpace == null)
            {
                TraceQueue.Warn(this, $"Selected PixelSpace ID {dialog.SelectedPixelSpaceID} is not valid. Unable to add still.");
                if (wasFrozen)
                {
                    foreach (var freeze in mesUsingBackSource)
                    {
                        smc.SetMixEffectFreeze(smc.CurrentAccessType, freeze.Bus, false, freeze.MixEffect.ID);
                    }
                }
                return false;
            }

            // Only the single chosen file is sent. addStills shows its own error box, so this
            // method does not check the outcome.
            addStills(pixelSpace, registerId, new string[] { dialog.SelectedStillFileName });

            // Buses are unfrozen only after addStills returns, that is after the busy dialog has
            // closed.
            if (wasFrozen)
            {
                foreach (var freeze in mesUsingBackSource)
                {
                    smc.SetMixEffectFreeze(smc.CurrentAccessType, freeze.Bus, false, freeze.MixEffect.ID);
                }
            }

            return true;
        }


        /// <summary>
        /// Uses the first background-type Mix Effect on the PixelSpace. It keeps the sources there
        /// that have any frame's first input among their inputs, and maps a top-content match to
        /// PGM and a bottom-content match to PVW. With no such Mix Effect or no matching source, it
        /// returns an empty list rather than null.
        /// </summary>
        private List<(DrawingMixEffect MixEffect, MixEffectBus Bus)> FindMixEffectsWhereFrameInput1IsOnScreen(int pixelSpaceID)
        {
            var data = smc?.DrawingData;

            DrawingMixEffect me = data?.MixEffects?.Values.FirstOrDefault(m => m.Type == MixEffectType.BackGround && m.BackgroundPixelSpaceId == pixelSpaceID);

            if (me == null)
                return new List<(DrawingMixEffect MixEffect, MixEffectBus Bus)>();

            List<int> firstInputIndexOnEachFrame = GetFirstInputIndexForEachFrame(data);

            List<BackgroundSource> backgroundSources = smc.GetBackgroundContents(smc.CurrentAccessType)
                                                           ?.OfType<BackgroundSource>()
                                                           ?.Where(bc => bc.PixelSpaceID == pixelSpaceID)
                                                           ?.Where(bc => bc.BackgroundInputs.Keys.Any(bi => firstInputIndexOnEachFrame.Contains(bi)))
                                                           ?.ToList();

            if (backgroundSources == null || backgroundSources.Count == 0)
            {
                return new List<(DrawingMixEffect MixEffect, MixEffectBus Bus)>();
            }

            List<(DrawingMixEffect MixEffect, MixEffectBus Bus)> backgroundMixEffects = new List<(DrawingMixEffect MixEffect, MixEffectBus Bus)>();
            foreach(var bgSource in backgroundSources)
            {
                if (me.TopContentName == bgSource.Name)
                    backgroundMixEffects.Add((me, MixEffectBus.PGM));
                else if (me.BottomContentName == bgSource.Name)
                    backgroundMixEffects.Add((me, MixEffectBus.PVW));
            }

            return backgroundMixEffects;
        }

        /// <summary>
        /// Collects the first input ID of each frame. Frames with no inputs add nothing.
        /// </summary>
        private List<int> GetFirstInputIndexForEachFrame(DrawingData data)
        {
            List<int> firstInputs = new List<int>();

            if(data != null)
            {
                foreach(var frame in data.Frames)
                {
                    var inputs = data.GetInputIDs(frame.Key);
                    if (inputs != null && inputs.Count > 0)
                        firstInputs.Add(inputs[0]);
                }
            }
            return firstInputs;
        }

        /// <summary>
        /// Keeps the PixelSpaces that own at least one background content, whether a still or a
        /// source.
        /// </summary>
        private List<PixelSpace> GetPixelSpacesWithBackgroundSources()
        {
            var pixelSpaces = smc.GetPixelSpaces(smc.CurrentAccessType);
            var bgContents = smc.GetBackgroundContents(smc.CurrentAccessType);
            return pixelSpaces.Values.Cast<PixelSpace>().Where(ps => bgContents.Any(bc => bc.PixelSpaceID == ps.ID)).ToList();
        }

        protected override bool removeRegisterIDAndData(List<int> registerIDs)
        {
            // Deletion also passes the user's DeleteLocalStills setting on to the system.
            return smc.RemoveRegisterIDAndData(smc.CurrentAccessType, defaultRegType, GlobalSettings.User.DeleteLocalStills, registerIDs.ToArray());
        }

        /// <summary>
        /// The last PixelSpace list as "ID-Name" strings, e.g. "3-Main". It is used to notice
        /// added, removed or renamed PixelSpaces.
        /// </summary>
        string[] lastDrawingDataPixelSpaces;

        public override void OnDrawingDataUpdate(DrawingData data)
        {
            if (data == null)
                return;

            // Nothing is done until the background contents have been loaded at least once.
            if (backgroundContents == null || backgroundContents.Count == 0)
                return;

            string[] pixelSpaces = data.PixelSpaces?.Values.Select(ps => $"{ps.ID}-{ps.Name}").ToArray();

            // A change in count, order, ID or name, or the first update, raises a PixelSpace
            // change, which in turn refreshes the list through OnDataObjectChanged.
            if (lastDrawingDataPixelSpaces == null || !lastDrawingDataPixelSpaces.SequenceEqual(pixelSpaces))
            {
                lastDrawingDataPixelSpaces = pixelSpaces;
                OnDataObjectChanged(new DataObjectChangedEventArgs(DataTypes.PixelSpace));
            }

            // For each row, only the first Mix Effect whose background PixelSpace matches is
            // checked. Top content means to air and bottom means from air, and the result is
            // returned as (fromAir, toAir).
            setCellTalliesForInfoType<BackgroundContentInfo>(data, (info) =>
            {
                var bc = backgroundContents.FirstOrDefault(content => content.ID == info.ID);

                if(bc != null)
                {
                    foreach (var me in data.MixEffects.Values)
                    {
                        if (me.BackgroundPixelSpaceId == bc.PixelSpaceID)
                        {
                            bool hasToAir = me.TopContentName == bc.Name;
                            bool hasFromAir = me.BottomContentName == bc.Name;

                            return (hasFromAir, hasToAir);
                        }
                    }
                }
                return (false, false);
            });
        }

        public override void OnDataObjectChanged(DataObjectChangedEventArgs e)
        {
            base.OnDataObjectChanged(e);

            // Added or replaced content and PixelSpace changes refresh the list, except while
            // asyncAddStills is running.
            if ((e.ChangeTypes & (DataTypes.PixelSpace | DataTypes.BackgroundContentAdded | DataTypes.BackgroundContentReplaced)) > 0 && !_isUpdating)
            {
                RefreshMyList("Refreshing...");
            }
        }

        /// <summary>
        /// Carries one add request from addStills into asyncAddStills and brings any error message
        /// back out.
        /// </summary>
        private class AddStillsState
        {
            public PixelSpace PixelSpace { get; set; }
            public int RegisterID { get; set; }
            public string[] Files { get; set; }
            public string ErrorMessage { get; set; }
        }
    }
}
