/*
 * Lists sources by register slot: each register names a source, and rows are built by looking that
 * name up in the source list fetched by RefreshDefaultList. Startup fetches drawing data first,
 * because each SourceInfo is created with it during the fill that base.Startup triggers. The
 * context menu adds source copying, backup switching, configuration mode and input-config name
 * syncing to the base Insert and Delete. Drawing-data updates refresh each cell's info string and
 * set its tally dots and config-mode mark.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Vista.Diagnostics;
using Janus.Windows.UI.CommandBars;

using SourceGrid3;

using FenvoRix;
using Vista.Controller;
using Vista.Controls.Forms;
using Vista.Controls.Grids2.Cells;
using Vista.Extensions;
using Vista.Net;
using Vista.SystemManager.Net;
using Vista.SystemManager;

namespace Vista.Controls.Grids2
{
	/// <summary>
	/// Accepts SourceInfo drags and lists Source registers; the row count comes from MaxSources
	/// through the base getDataRowCount.
	/// </summary>
	public class SourceContent : ContentBase
	{
        /// <summary>
        /// Drawing data fetched at Startup and handed to each SourceInfo; OnDrawingDataUpdate does
        /// not replace it.
        /// </summary>
        private DrawingData data;
        
        /// <summary>
        /// Keyed by source name; null until RefreshDefaultList first runs during a fill with smc
        /// set.
        /// </summary>
        private SourceSortedList sources;

		public SourceContent() : base( typeof(SourceInfo), RegTypes.Source)
		{
		}

        public override void Startup(SystemMgrClient smc)
        {
            if (smc != null)
                data = smc.GetDrawingData(smc.CurrentAccessType);

            // Must follow the fetch, because the base fill creates the SourceInfos that use data.
            base.Startup(smc);
        }

        /// <summary>
        /// Does nothing without smc. Otherwise it clears every source and adds ten named from the
        /// loop index, so i = 0 gives "CAM1" and i = 9 gives "CAM10", then refills.
        /// </summary>
        public override void AddDummyContent()
        {
            if (smc == null)
                return;
           
            smc.ClearData(smc.CurrentAccessType, DataTypes.Sources);

            for (int i = 0; i < 10; i++)
            {
                var src = new Source("CAM" + (i + 1), i, 0, i);
                src.Thumbnail = Constants.DummySourceThumbnailImageFileName;
                smc.AddSource(smc.CurrentAccessType, src);
            }

            FillCells();
        }

        #region ContentBase Overrides 

        /// <summary>
        /// Returns null when the register names a source missing from the list, which gives an
        /// empty cell.
        /// </summary>
        protected override InfoBase CreateDefaultInfoFromRegister(Register reg)
        {
            if (reg != null && sources.ContainsKey(reg.Name))
            {
                Source source = sources[reg.Name];
                if (source != null)
                {
                    SourceInfo defInfo = new SourceInfo(source, data);

                    return defInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// A Ctrl-drop onto a slot copies the source into that slot's register ID.
        /// </summary>
        protected override void CopyDefault(InfoBase info, int index)
        {
            SourceInfo source = info as SourceInfo;
            if (info != null)
                copyToNewSource(source, index);
        }

        /// <summary>
        /// Creates nothing on the server; it raises a NewSourceInfo for the row, and RaiseInfo
        /// forwards it to PropertyInfoClicked listeners.
        /// </summary>
        protected override void AddDefaultItem(int row)
        {
            NewSourceInfo info = new NewSourceInfo(row);
            RaiseInfo(info);
        }

        protected override void RefreshDefaultList()
        {
            sources = smc.GetSources(smc.CurrentAccessType);
        }

        protected override void RemoveDefaultItem(InfoBase info)
        {
            smc.RemoveSource(smc.CurrentAccessType, info.Name);
        }

        protected override void PushUndo() { }

        protected override void PopUndo() { }

        protected override void PopRedo() { }

        #endregion

        /// <summary>
        /// Works from the hovered cell, not the click position. The mouse button is not checked, so
        /// any single click on an empty slot raises a NewSourceInfo without starting a drag.
        /// </summary>
        protected override void GridMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            InfoBase info = hoverInfo;
            if (e.Clicks == 1 && info == null)
            {
                OnPropertyInfoClicked(new NewSourceInfo(hoverPosition.Row));
            }
            else if (e.Clicks == 2 && info is SourceInfo)
            {
                // Needs a layer selection from UserPropertyInfoClicked; with none, a double click
                // does nothing. Each selected layer on the selected bus gets this source.
                if (smc != null && SelectedLayers.Count > 0)
                {
                    SourceInfo sourceInfo = (SourceInfo)info;
                    string ln3Name = sourceInfo.Name;
                    foreach (int layerNumber in SelectedLayers)
                        smc.SelectSources(smc.CurrentAccessType, ln3Name, SelectedBus, layerNumber);
                }
            }
            else
            {
                base.GridMouseDown(e);
            }

            // Gives the grid keyboard focus, so the key handlers receive Delete, Insert and Ctrl+Z
            // after a click.
            this.Focus();

        }

        /// <summary>
        /// Resulting order: Add and Copy, then the base Insert and Delete and any base commands,
        /// then backup, configuration and name-sync entries.
        /// </summary>
        protected override void InitializeContextMenu(UIContextMenu menu)
        {
            // Add existing menu commands
            menu.Commands.Add(new UICommand("Add", "Add new Source"));
            menu.Commands.Add(new UICommand("Copy", "Copy Source"));
            base.InitializeContextMenu(menu);

            menu.Commands.Add(new UICommand("UseBackup", "Use Backup"));
            menu.Commands.Add(new UICommand("ExitBackup", "Exit Backup"));
            menu.Commands.Add(new UICommand() { CommandType = CommandType.Separator });
            menu.Commands.Add(new UICommand("EnterConfig", "Configure Source"));
            menu.Commands.Add(new UICommand("ExitConfig", "Exit Configure Source"));
            menu.Commands.Add(new UICommand() { CommandType = CommandType.Separator });
            menu.Commands.Add(new UICommand("SyncInputConfigNames", "Sync Input Config Names..."));
        }

        /// <summary>
        /// Copy needs a source under the popup. Use Backup needs a backup type other than None that
        /// is not in use, and Exit Backup needs one in use, so a source with BackupType None has
        /// both disabled.
        /// </summary>
        protected override void ContextMenuPopup(UIContextMenu menu)
        {
            SourceInfo info = popupInfo as SourceInfo;

            menu.Commands["Copy"].IsEnabled = (info != null);
            menu.Commands["UseBackup"].IsEnabled = info != null ? info.BackupType != BackupType.None && !info.UseBackup : false;
            menu.Commands["ExitBackup"].IsEnabled = info != null ? info.BackupType != BackupType.None && info.UseBackup : false;

            base.ContextMenuPopup(menu);
        }

        protected override void ContextMenuCommandClick(CommandEventArgs e)
        {
            switch (e.Command.Key)
            {
                case "Add":
                    // The new source targets the row under the popup.
                    OnPropertyInfoClicked(new NewSourceInfo(popupPosition.Row));
                    break;
                
                case "Copy":
                    SourceInfo sourceToCopy = popupInfo as SourceInfo;
                    // No target slot is given, so the copy goes to the slot after the original.
                    copyToNewSource(sourceToCopy);
                    break;

                case "UseBackup":
                    SourceInfo infoUseBackup = popupInfo as SourceInfo;
                    setUseBackup(infoUseBackup, true);
                    break;

                case "ExitBackup":
                    SourceInfo infoExitBackup = popupInfo as SourceInfo;
                    setUseBackup(infoExitBackup, false);
                    break;

                // view control method
                case "EnterConfig":
                    SourceInfo infoEnterConfigMode = popupInfo as SourceInfo;
                    if (infoEnterConfigMode != null && smc != null)
                    {
                        // On failure, config mode is still exited so no layer is left
                        // half-configured.
                        // The configured source is shown on a program layer.
                        if (smc.ConfigHelperConfigSourceMode(smc.CurrentAccessType, infoEnterConfigMode.Name, out int configLayerID, out int configOutputID, out string details))
                        {
                            // Raises a configuration info for the layer ID the server returned,
                            // tagged with this source's name.
                            OnPropertyInfoClicked(new SpyderInputConfigInfo(configLayerID)
                            {
                                Source = infoEnterConfigMode.Name,
                                Bus = MixerBus.Program,
                            });
                        }
                        else
                        {
                            string msg = "Failed to enter configuration mode.\r\n\r\nDetails:\r\n" + details;
                            TraceQueue.Warn(this, "Error entering config mode.  Details: " + details);
                            SmartMessageBox.Show(this, msg, "Unable to configure", RememberQuestion.DontShowAgain, MessageBoxIcon.Exclamation, MessageBoxButtons.OK, "sourceListConfigModeFailure");

                            // make sure the source layers have exited and cleaned up the config mode state
                            smc.ConfigHelperExitConfigSource(smc.CurrentAccessType);
                        }
                    }
                    break;
                // view control method
                case "ExitConfig":
                    if (smc == null) return;
                    smc.ConfigHelperExitConfigSource(smc.CurrentAccessType);
                    // Raises the hovered info, which is null over an empty slot.
                    OnPropertyInfoClicked(hoverInfo);
                    break;
                case "SyncInputConfigNames":
                    if (smc == null) return;
                    string message = "All input configuration names will be updated to reflect the name of the first associated source.\r\n\r\nAre you sure you want to continue?";
                    var resp = DefaultMessageBox.Show(this, message, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // Only an explicit Yes updates the names on the server.
                    if (resp == DialogResult.Yes)
                    {
                        smc.SetInputConfigNamesFromSourceNames(smc.CurrentAccessType);
                        SmartMessageBox.Show(this, "Synchronization Completed.", "Operation Complete", RememberQuestion.DontShowAgain, MessageBoxIcon.Information, MessageBoxButtons.OK, "InputConfigListSyncronized");
                    }
                    break;

                default:
                    base.ContextMenuCommandClick(e);
                    break;
            }
        }

        /// <summary>
        /// Marks the source as using its backup source, or not, and stores it on the server (this
        /// server keeps the flag with the source; it has no separate backup switch).
        /// </summary>
        private void setUseBackup(SourceInfo info, bool useBackup)
        {
            // Reads the current Source from the server rather than the cached list, so the flag is
            // written back on the server's latest fields.
            Source source = (info == null || smc == null) ? null : smc.GetSources(smc.CurrentAccessType)?[info.Name];
            if (source == null)
                return;

            source.UseBackup = useBackup;
            smc.AddSource(smc.CurrentAccessType, source);
        }

        private void copyToNewSource(SourceInfo existingSource)
        {
            // -1 means no target slot was given.
            copyToNewSource(existingSource, -1);
        }

        private void copyToNewSource(SourceInfo existingSource, int newRegisterID)
        {
            // Needs the cached list, a source and smc; the name must also be found in the list.
            if (sources == null || existingSource == null)
                return;

            if (smc == null)
                return;

            Source existingSrc = sources[existingSource.Name];
            
            if (existingSrc == null)
                return;

            // remove (Copy #) from the name
            string sourceName = existingSource.Name;
            // Only a "(Copy " found after position 0 is stripped. For example, "CAM1 (Copy 2)"
            // finds it at 5 and becomes "CAM1", while a name starting with "(Copy " keeps its full
            // text.
            int index = sourceName.IndexOf("(Copy ", StringComparison.CurrentCultureIgnoreCase);
            if (index > 0)
            {
                sourceName = sourceName.Substring(0, index);
                sourceName = sourceName.Trim();    // remove extra whitespace
            }

            // search the list for an unused (Copy #) name
            int numberedName = 1;
            // Tries numbers from 1 upward, so if "CAM1 (Copy 1)" exists the next try is "CAM1
            // (Copy 2)".
            string newSourceName;
            do
            {
                newSourceName = String.Format("{0} (Copy {1})", sourceName, numberedName++);
            } while (sources.ContainsKey(newSourceName));

            // The copy constructor carries the other fields over, and only the name is replaced.
            Source src = new Source(existingSrc);
            src.Name = newSourceName;

            // prompt for copying input config
            if (existingSrc.InputConfigID != -1)
            {
                string infoMsg = "Create new Input Configuration?\r\n\r\nSelecting 'No' will link the input configuration of the new source to the selected source.";
                var msgResp = SmartMessageBox.Show(this, infoMsg, "Create new Input Configuration?", RememberQuestion.RememberMyResponse, MessageBoxIcon.Question, MessageBoxButtons.YesNoCancel, "sourceListCopyInputConfig");
                // Yes duplicates the input config, adding it to the local list and to the server,
                // and reads its ID only after both calls. No shares the original config. Cancel
                // returns before any register or source is written.
                if (msgResp == DialogResult.Yes)
                {
                    // create new configuration
                    var inputConfigs = smc.GetInputConfigs(smc.CurrentAccessType);
                    if (inputConfigs != null)
                    {
                        var existingInputConfig = inputConfigs[existingSrc.InputConfigID];
                        if (existingInputConfig != null)
                        {
                            var newInputConfig = new InputConfig(existingInputConfig);
                            inputConfigs.Add(-1, newInputConfig);
                            smc.AddInputConfig(smc.CurrentAccessType, newInputConfig);
                            src.InputConfigID = newInputConfig.ID;
                        }
                    }
                }
                else if (msgResp == DialogResult.No)
                {
                    // link to existing
                    src.InputConfigID = existingSrc.InputConfigID;
                }
                else
                {
                    // cancel
                    return;
                }
            }

            // if there is a new id then we were cut or copy / pasting, set the destination
            // index to that id, otherwise assume we want to copy the source to an entirely
            // new location
            int regID;
            // For example, copying the source at Index 4 with no target writes slot 5.
            if (newRegisterID == -1)
            {
                regID = existingSource.Index + 1;
            }
            else
            {
                regID = newRegisterID;
            }

            // The register is written before the source is added. With Insert, a register already
            // in the target slot moves down one rather than being overwritten.
            Register reg = new Register(RegTypes.Source, -1, newSourceName);
            smc.SetRegister(smc.CurrentAccessType, RegTypes.Source, regID, reg, RegisterSetOptions.Insert);
            
            smc.AddSource(smc.CurrentAccessType, src);
        }

        #region  IControl Members

        /// <summary>
        /// The parameter hides the data field, so the lambda and the tallies use the incoming data.
        /// </summary>
        public override void OnDrawingDataUpdate(DrawingData data)
        {
            if (data == null)
                return;

            int rowCount = DataRows;
            for (int row = 0; row < rowCount; row++)
            {
                InfoCell cell = GetDataCell(row, 0) as InfoCell;
                SourceInfo info = (cell?.Value as SourceInfo);
                // Only cells whose info string update returns true are repainted.
                if (cell != null && info?.UpdateInfoString(data) == true)
                    cell.Invalidate();
            }

            // redefine the handler here so we don't have to define it more than once
            setCellTalliesForInfoType<SourceInfo>(data, (DrawingKeyFrame dkf, SourceInfo info) =>
            {
                // A layer matches when it shows this source and is not the configuration layer, so
                // a source seen only on the config layer gets no dot.
                bool match = (info.Name == dkf.Source) && (dkf.LayerID != data.ConfigLayer);
                return match;
            });
        }

        #endregion
    }
}
