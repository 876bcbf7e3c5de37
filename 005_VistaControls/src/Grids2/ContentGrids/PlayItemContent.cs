/*
 * A content grid whose rows come from DDR registers that point at play items by ID. Each row's
 * info pairs the play item with its default source, both taken from the system manager client smc.
 * RefreshDefaultList reloads the cached playItems and sources lists, which
 * CreateDefaultInfoFromRegister and the context menu read, so it has to run before them. The
 * context menu adds items and sends Stop, Play, Cue and jump commands to the machine manager for
 * the right-clicked item. OnDrawingDataUpdate turns machine status into each row's status text,
 * and undo and redo do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using FenvoRix;
using Vista.Diagnostics;

using Vista.Controls.Generic;
using Vista.Controls.Grids2.Cells;
using FenvoRix;
using Vista.Net;

using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;
using Vista.SystemManager;

namespace Vista.Controls.Grids2.ContentGrids
{
    public class PlayItemContent : ContentBase
    {

        #region Fields

        /// <summary>
        /// Caches filled by RefreshDefaultList; CopyDefault also reloads playItems itself. sources
        /// is checked for null before use.
        /// </summary>
        SourceSortedList sources;
        PlayItemSortedList playItems;

        #endregion

        #region Initialization

        /// <summary>
        /// Registers this grid for PlayItemInfo rows backed by DDR registers.
        /// </summary>
        public PlayItemContent() : base(typeof(PlayItemInfo), RegTypes.DDR) { }

        /// <summary>
        /// Clears all play items for the current access type, adds ten items named "PlayItem 1" to
        /// "PlayItem 10" with the dummy thumbnail, then rebuilds the cells.
        /// </summary>
        public override void AddDummyContent()
        {
            if (smc == null) return;
            smc.ClearData(smc.CurrentAccessType, DataTypes.PlayItems);
            for (int i = 0; i < 10; i++)
            {
                Source src = new Source("CAM" + (i + 1), i, 0, i);
                PlayItem pi = new PlayItem("PlayItem " + (i + 1));
                pi.Thumbnail = Constants.DummyPlayItemThumbnailImageFileName;
                smc.AddPlayItem(smc.CurrentAccessType, pi);
            }
            FillCells();
        }

        #endregion

        #region base overrides


        /// <summary>
        /// Copies a play item under a unique "(Copy n)" name and writes a register for it at the
        /// target row. Example: copying "Intro (Copy 2)" strips the suffix to "Intro". If "Intro
        /// (Copy 1)" and "Intro (Copy 2)" already exist, the loop settles on "Intro (Copy 3)".
        /// </summary>
        protected override void CopyDefault(InfoBase existingPlayItemInfo, int newPositionIndex)
        {
            playItems = smc.GetPlayItems(smc.CurrentAccessType);

            PlayItem pi = playItems[existingPlayItemInfo.ID];
            if (pi == null) return;

            string newNameBase = pi.Name;
            int copyIndex = newNameBase.IndexOf("(Copy ", StringComparison.CurrentCultureIgnoreCase);
            // The check needs copyIndex > 0, so a name that starts with "(Copy " keeps its full
            // text as the base.
            if (copyIndex > 0)
            {
                newNameBase = newNameBase.Substring(0, copyIndex);
                newNameBase = newNameBase.Trim();
            }
            List<string> names = new List<string>();
            foreach (PlayItem p in playItems) names.Add(p.Name);

            int copyNumber = 1;
            string newName;
            do {newName = string.Format("{0} (Copy {1})", newNameBase, copyNumber++); } while (names.Contains(newName));

            PlayItem pItem = new PlayItem(pi);
            pItem.ID = -1; // force ID generation
            pItem.Name = newName;
            playItems.Add(pItem);

            int playIndex;
            // -1 means place the copy on the row directly after the original.
            if (newPositionIndex == -1) { playIndex = existingPlayItemInfo.Index + 1; }
            else { playIndex = newPositionIndex; }

            Register reg = new Register(RegTypes.DDR, pItem.ID, newName);
            // Overwrite replaces whatever register is already at that index.
            smc.SetRegister(smc.CurrentAccessType, RegTypes.DDR, playIndex, reg, RegisterSetOptions.Overwrite);

            smc.AddPlayItem(smc.CurrentAccessType, pItem);
        }

        /// <summary>
        /// The row argument is not used; the item is added with no register, under the name
        /// "Untitled".
        /// </summary>
        protected override void AddDefaultItem(int row)
        {
            PlayItem pi = new PlayItem();
            pi.Name = "Untitled";
            pi.ID = -1; // force ID generation
            smc.AddPlayItem(smc.CurrentAccessType, pi);
        }

        protected override void RemoveDefaultItem(InfoBase info)
        {
            smc.RemovePlayItem(smc.CurrentAccessType,info.ID);
        }

        /// <summary>
        /// Returns null when the register or its name is null, or when its LookupID is not a loaded
        /// play item. The source is null when the sources list is not loaded.
        /// </summary>
        protected override InfoBase CreateDefaultInfoFromRegister(Register reg)
        {
            if (reg != null && reg.Name != null && playItems.ContainsKey(reg.LookupID))
            {
                var pi = playItems[reg.LookupID];

                if (pi != null)
                {
                    Source src = sources == null ? null : sources[pi.DefaultSource];
                    return new PlayItemInfo(pi, src);
                }
            }
            return null;
        }

        protected override void RefreshDefaultList()
        {
            playItems = smc.GetPlayItems(smc.CurrentAccessType);
            sources = smc.GetSources(smc.CurrentAccessType);
        }

        /// <summary>
        /// Undo and redo do nothing for this grid.
        /// </summary>
        protected override void PushUndo() { }
        protected override void PopUndo() { }
        protected override void PopRedo() { }


        /// <summary>
        /// Builds the menu in this order: Add, the base commands, a separator, Stop, Play, Cue and
        /// the Jump submenu. Each jump key carries its seconds after "jump", and
        /// ContextMenuCommandClick parses them.
        /// </summary>
        protected override void InitializeContextMenu(UIContextMenu menu)
        {
            UICommand jump = new UICommand("Jump", "Jump To");
            jump.Commands.Add(new UICommand("jump10", "10 Seconds from out"));
            jump.Commands.Add(new UICommand("jump20", "20 Seconds from out"));
            jump.Commands.Add(new UICommand("jump30", "30 Seconds from out"));
            jump.Commands.Add(new UICommand("jump40", "40 Seconds from out"));
            jump.Commands.Add(new UICommand("jump50", "50 Seconds from out"));
            jump.Commands.Add(new UICommand("jump60", "60 Seconds from out"));
            jump.Commands.Add(new UICommand("jump120", "120 Seconds from out"));
            jump.Commands.Add(new UICommand("jump180", "180 Seconds from out"));

            menu.Commands.Add(new UICommand("Add", "Add"));

            base.InitializeContextMenu(menu);

            UICommand separator = new UICommand();
            separator.CommandType = CommandType.Separator;
            menu.Commands.Add(separator);

            menu.Commands.Add(new UICommand("Stop", "Stop"));
            menu.Commands.Add(new UICommand("Play", "Play"));
            menu.Commands.Add(new UICommand("Cue", "Cue"));
            menu.Commands.Add(jump);
        }

        protected override void ContextMenuPopup(UIContextMenu menu)
        {
            // Only Add stays enabled when the menu opens over a row with no info.
            bool enableCoreCommands = popupInfo != null;
            menu.Commands["Stop"].IsEnabled = enableCoreCommands;
            menu.Commands["Play"].IsEnabled = enableCoreCommands;
            menu.Commands["Cue"].IsEnabled = enableCoreCommands;
            menu.Commands["Jump"].IsEnabled = enableCoreCommands;
        }

        /// <summary>
        /// Finds the play item of the right-clicked row and wraps it in a one-element array for the
        /// machine commands. Each command runs only when both smc and the item exist.
        /// </summary>
        protected override void ContextMenuCommandClick(CommandEventArgs e)
        {
            string key = e.Command.Key;
            InfoBase info = popupInfo;
            PlayItem pi = info == null ? null : playItems[info.ID];
            PlayItem[] cmdItms = new PlayItem[] {pi};
            if (key == "Add")
            {
                if (smc == null) return;

                // The dialog is prefilled with "New PlayItem". Only an OK result with non-empty
                // text creates an item.
                DialogInput dlg = new DialogInput();
                dlg.UserInput = "New PlayItem";
                dlg.ShowDialog(this);
                if (dlg.DialogResult == DialogResult.OK && !string.IsNullOrEmpty(dlg.UserInput))
                {
                    pi = new PlayItem(dlg.UserInput);
                    // The new item goes into the cache under key -1 and then into smc. Its
                    // register then overwrites the clicked row, and the property view opens for
                    // it.
                    playItems.Add(-1, pi); 
                    smc.AddPlayItem(smc.CurrentAccessType, pi);
                    Register reg = new Register(RegTypes.DDR, pi.ID, pi.Name);
                    smc.SetRegister(smc.CurrentAccessType, RegTypes.DDR, popupPosition.Row, reg, RegisterSetOptions.Overwrite);

                    Source src = sources == null?null:sources[pi.DefaultSource];
                    OnPropertyInfoClicked(new PlayItemInfo(pi, src));
                }
            }
            else if (key == "Stop")
            {
                if (smc != null && pi != null) smc.MachineManager.PlayItemCommand(smc.CurrentAccessType, Peripherals.MachineCommand.Stop, cmdItms);
            }
            else if (key == "Cue")
            {
                if (smc != null && pi != null) smc.MachineManager.PlayItemCommand(smc.CurrentAccessType, Peripherals.MachineCommand.CueTo, cmdItms);
            }
            else if (key == "Play")
            {
                if (smc != null && pi != null) smc.MachineManager.PlayItemCommand(smc.CurrentAccessType, Peripherals.MachineCommand.Play, cmdItms);
            }
            else if (key.Contains("jump"))
            {
                if (smc != null && pi != null) 
                {
                    // Example: "jump30" gives 30 seconds. The parent key "Jump" is capitalized,
                    // and the case-sensitive Contains does not match it, so that key falls through
                    // to the base handler.
                    string str = key.Replace("jump", string.Empty);
                    int seconds = int.Parse(str);
                    smc.MachineManager.PlayItemJump(smc.CurrentAccessType,new System.Collections.ArrayList(cmdItms),seconds);
                }
            }
            else
            {
                base.ContextMenuCommandClick(e);
            }
        }

        #region Drawing Data


        /// <summary>
        /// For each data row in column 0, combines the status of every machine assigned to that
        /// row's play item into one status text. The cell is repainted only when that text changes.
        /// </summary>
        public override void OnDrawingDataUpdate(Vista.SystemManager.DrawingData data)
        {
            if (data == null) return;
            try
            {
                int rows = DataRows;
                for (int i = 0; i < rows; i++)
                {
                    var ic = GetDataCell(i, 0) as InfoCell;

                    if (ic != null && ic.Info is PlayItemInfo)
                    {
                        PlayItemInfo pii = (PlayItemInfo)ic.Info;
                        PlayItem pi = pii.PlayItem;

                        if (pi == null) continue;
                     
                        // These flags collect results across all of the item's machines.
                        bool cued = false;
                        bool playing = false;
                        bool preRoll = false;
                        bool rollOut = false;
                        bool canPlay = false;
                        TimeCode time = null;

                        Peripherals.MachineControl.PlayItemStatus status = Peripherals.MachineControl.PlayItemStatus.Unknown;
                        // MachineFlags is a bitmask of machine ports. For example, 5 (binary 101)
                        // selects ports 0 and 2.
                        if (pi.MachineFlags > 0)
                        {
                            int machCount = data.Machines.Count;
                            for (int m = 0; m < machCount; m++)
                            {
                                DrawingDataMachine machine = data.Machines[m];
                                if (machine == null || machine.Status == null || machine.Time == null) continue;
                                if (((1 << machine.Port) & pi.MachineFlags) == 0) continue; // not in our list of machines, skip it;

                                // An assigned machine with status and time counts as able to play,
                                // even if it last played a different item.
                                canPlay = true;
                                if (machine.LastPlayItemID == pi.ID)
                                {
                                    if(machine.Status.Playing) 
                                    {
                                        TimeCode t = machine.Time;
                                        TimeCode PSEudoInTime = pi.InTime;
                                        TimeCode PSEudoOutTime = pi.OutTime;

                                        // Between the in and out points the machine is playing,
                                        // and the time shown is what remains until the out point.
                                        if (t <= PSEudoOutTime && t >= PSEudoInTime) // playing
                                        {
                                            time = PSEudoOutTime - t; // remaining
                                            playing = true;
                                        }
                                        else if (t < PSEudoInTime && t >= PSEudoInTime.Subtract(pi.PrerollFrames))// preroll
                                        {
                                            // In the window from InTime minus PrerollFrames up to
                                            // InTime, the time shown counts down to the in point.
                                            time = PSEudoInTime.Subtract(t); // remaining
                                            preRoll = true;
                                        }
                                        else if (t > PSEudoOutTime && t < PSEudoOutTime.Add(pi.RolloutFrames)) // rollout
                                        {
                                            // The remaining rollout equals RolloutFrames minus the
                                            // frames already past the out point. Example: 50
                                            // rollout frames with t 20 frames past out leaves 30
                                            // frames at the item's FPS.
                                            time = new TimeCode(pi.FPS,pi.RolloutFrames - t.Subtract(PSEudoOutTime).GetFrames()); // remaining
                                            rollOut = true;
                                        }
                                    }
                                    else if(machine.Status.Cued)
                                    {
                                        // A cued machine shows the preroll start point, not a
                                        // countdown.
                                        time = pi.InTime.Subtract(pi.PrerollFrames);
                                        cued = true;
                                    }
                                    else 
                                    {
                                        // Only this branch sets status directly. A machine that is
                                        // idle on this item, neither playing nor cued, ends the
                                        // search and leads to the default info string.
                                        status = Peripherals.MachineControl.PlayItemStatus.Enabled;
                                    }
                                    if (status != Peripherals.MachineControl.PlayItemStatus.Unknown)
                                    {
                                        break;
                                    }
                                }
                            }
                            // When several machines report, Cued wins over Playing, then PreRoll,
                            // then RollOut.
                            if (status == Peripherals.MachineControl.PlayItemStatus.Unknown && pi.MachineFlags > 0) // trying to have some information
                            {
                                if (cued) status = Peripherals.MachineControl.PlayItemStatus.Cued;
                                else if (playing) status = Peripherals.MachineControl.PlayItemStatus.Playing;
                                else if (preRoll) status = Peripherals.MachineControl.PlayItemStatus.PreRoll;
                                else if(rollOut) status = Peripherals.MachineControl.PlayItemStatus.RollOut;
                            }// else it stays Unknown
                        }
                        string str;
                        // Missing decks are reported before any playback state.
                        if (pi.MachineFlags == 0)
                        {
                            str = string.Intern("No decks defined");
                        }
                        else if (!canPlay)
                        {
                            str = string.Intern("No decks enabled");
                        }
                        else if (status == Peripherals.MachineControl.PlayItemStatus.Playing)
                        {
                            str = string.Format("Playing - {0}", time);
                        }
                        else if (status == Peripherals.MachineControl.PlayItemStatus.Cued)
                        {
                            str = "Cued - " + time;
                        }
                        else if (status == Peripherals.MachineControl.PlayItemStatus.PreRoll)
                        {
                            str = "PreRoll - " + time;
                        }
                        else if (status == Peripherals.MachineControl.PlayItemStatus.RollOut)
                        {
                            str = "RollOut - " + time;
                        }
                        else
                        {
                            // Used for the Enabled state and when no machine matched a state.
                            str = pii.GenerateDefaultInfoString();
                        }

                        // Skipping unchanged text avoids repainting every row on each update.
                        if (string.Compare(pii.InfoString, str) != 0)
                        {
                            pii.InfoString = str;
                            ic.Invalidate();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops processing the remaining rows for this update and is logged
                // as an error.
                TraceQueue.Error(this, "Exception in Source list Drawing Data Hander: " + ex.Message);
            }
        }

        #endregion

        #endregion

    }
}
