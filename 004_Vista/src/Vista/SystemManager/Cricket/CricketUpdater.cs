/*
 * Updates firmware on Cricket modules reached through CricketSlot channels: main flash, backup
 * flash, CPLD and power chip. Each public Program or Erase method packs its request into a
 * WorkerState and hands it to one BackgroundWorker, which refuses a second job while busy.
 * worker_DoWork runs the stages in a fixed order and moves modules between boot and main proms
 * with jumpToProms as each stage needs. Flash and CPLD stages run one thread-pool task per slot
 * through runWorkInParallel and wait on per-slot events, while power chip commands go out one slot
 * at a time. The block helpers exchange packets through DataIOProcessor, and
 * worker_RunWorkerCompleted raises the completion event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;

using FenvoRix;
using Vista.Diagnostics;
using Vista.HAL;
using Vista.HAL.Cricket;
using Vista.SystemManager.Cricket.LE.Packets;

namespace Vista.SystemManager.Cricket
{
    /// <summary>
    /// One BackgroundWorker is created in the constructor and kept for the instance's lifetime, so
    /// only one update job can run per instance. Callers learn that a job ended through
    /// ProgrammingComplete or EraseComplete, not through the return value of the Program methods.
    /// </summary>
    public class CricketUpdater
    {
        /// <summary>
        /// Result of getCurrentRunningFlashState. Mixed means some slots report main flash and
        /// others backup flash. Unknown covers an empty channel list, a channel that is not a
        /// CricketSlot, or a slot whose IsRunningInMainFlash has no value. worker_DoWork compares
        /// only against AllInBackupFlash and AllInMainFlash, so Mixed and Unknown both trigger a
        /// reset.
        /// </summary>
        protected enum FlashState
        {
            AllInMainFlash,
            AllInBackupFlash,
            Mixed,
            Unknown
        }

        #region Public Events

        /// <summary>
        /// Raised from worker_RunWorkerCompleted after a job that was not EraseOnly finishes
        /// without an exception escaping worker_DoWork.
        /// </summary>
        public event EventHandler ProgrammingComplete;
        /// <summary>
        /// Raised instead of ProgrammingComplete when the finished job came from EraseFlash.
        /// Neither event fires if worker_DoWork threw.
        /// </summary>
        public event EventHandler EraseComplete;

        #endregion // Public Events

        #region Public Properties

        /// <summary>
        /// Mirrors the worker's IsBusy, which is true from RunWorkerAsync until worker_DoWork has
        /// returned. The constructor always assigns worker, so the null test only matters if that
        /// changes.
        /// </summary>
        public bool FlashOperationInProgress
        {
            get { return (worker != null && worker.IsBusy); }
        }

        #endregion // Public Properties

        #region Constructor
        /// <summary>
        /// Handlers are attached once here and reused by every job. The provider is stored as
        /// given. GetVersionMap and the per-slot flash and CPLD workers call it without a null
        /// test; only the front-panel writes in worker_DoWork check it.
        /// </summary>
        public CricketUpdater(ICricketUpdaterHalProvider hal)
        {
            this.hal = hal;
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }
        #endregion // Constructor

        #region Startup and Shutdown
        /// <summary>
        /// Calls Shutdown first and always reports true. Shutdown has an empty body, so neither
        /// method touches the worker or cancels a job in progress.
        /// </summary>
        public bool Startup()
        {
            Shutdown();
            return true;
        }
        public void Shutdown()
        {
        }
        #endregion // Startup and Shutdown

        #region Public Methods

        /// <summary>
        /// Stores the caller's list itself, whereas ProgramSystem, ProgramFlash and EraseFlash copy
        /// it, so the list should stay unchanged until the job ends. With only BackupFlash set,
        /// worker_DoWork skips the main flash stage and returns modules to main proms. It then
        /// rewrites backup flash on every slot, skips CPLD and power chip, and ends with a reset
        /// into main proms and FirmwareUpdateComplete.
        /// </summary>
        public CricketUpdaterError ProgramBackupFlash(List<IDataIOChannel> channels, bool updateAll)
        {
            return enqueueWork(new WorkerState()
            { 
                Channels = channels, 
                ForceUpdateAll = updateAll,
                Target = CricketUpdateTarget.BackupFlash
            });
        }
        /// <summary>
        /// Slots are picked only when AllowCpldUpdate is set and either updateAll is true or the
        /// package CPLD is newer. Each picked slot has its backup flash rewritten in main proms
        /// before the CPLD stage runs in boot proms. With no slot picked, the job only resets into
        /// main proms.
        /// </summary>
        public CricketUpdaterError ProgramCPLD(List<IDataIOChannel> channels, bool updateAll)
        {
            return enqueueWork(new WorkerState()
            { 
                Channels = channels, 
                ForceUpdateAll = updateAll,
                Target = CricketUpdateTarget.CPLD
            });
        }

        /// <summary>
        /// Picks slots the same way through GetPowerChipUpdateAvailable and AllowPowerChipUpdate.
        /// When any slot is picked, the job ends in boot proms with DeepPowerCycleRequired on the
        /// front panel instead of jumping back to main proms.
        /// </summary>
        public CricketUpdaterError ProgramPowerChip(List<IDataIOChannel> channels, bool updateAll)
        {
            return enqueueWork(new WorkerState()
            { 
                Channels = channels, 
                ForceUpdateAll = updateAll,
                Target = CricketUpdateTarget.PowerChip
            });
        }

        /// <summary>
        /// Combines the main flash, CPLD and power chip stages on a copy of the list. BackupFlash
        /// is not set, so backup flash is rewritten only on slots picked for CPLD or power chip.
        /// </summary>
        public CricketUpdaterError ProgramSystem(List<IDataIOChannel> channels, bool updateAll)
        {
            return enqueueWork(new WorkerState()
            { 
                Channels = new List<IDataIOChannel>(channels), 
                EraseOnly = false,
                ForceUpdateAll = updateAll,
                Target = CricketUpdateTarget.MainFlash | CricketUpdateTarget.CPLD | CricketUpdateTarget.PowerChip
            });
        }

        /// <summary>
        /// Main flash stage only. Since no later stage has work, worker_DoWork returns modules to
        /// main proms and shows FirmwareUpdateComplete. updateAll makes every main flash block be
        /// written even when verify would pass.
        /// </summary>
        public CricketUpdaterError ProgramFlash(List<IDataIOChannel> channels, bool updateAll)
        {
            return enqueueWork(new WorkerState()
            { 
                Channels = new List<IDataIOChannel>(channels), 
                EraseOnly = false,
                ForceUpdateAll = updateAll,
                Target = CricketUpdateTarget.MainFlash
            });
        }

        /// <summary>
        /// Sets EraseOnly, so mainFlashUpdateWorker erases each MainFlash block and writes nothing.
        /// In that branch the worker does not consult updateAll, though the flag is still passed to
        /// hal.GetUpdatesAvailable. The job ends with EraseComplete rather than
        /// ProgrammingComplete.
        /// </summary>
        public CricketUpdaterError EraseFlash(List<IDataIOChannel> channels, bool updateAll)
        {
            return enqueueWork(new WorkerState()
            { 
                Channels = new List<IDataIOChannel>(channels), 
                EraseOnly = true,
                ForceUpdateAll = updateAll,
                Target = CricketUpdateTarget.MainFlash
            });
        }

        #endregion // Public Methods

        #region Private and Protected Methods

        /// <summary>
        /// The busy test comes first, so a busy worker reports Busy even for an empty request.
        /// Success only means the job was queued: RunWorkerAsync returns at once, and results
        /// arrive through the completion events.
        /// </summary>
        protected CricketUpdaterError enqueueWork(WorkerState state)
        {
            if (worker.IsBusy)
            {
                TraceQueue.Trace("Updater is Busy, can't perform new actions until done ", TracingLevel.Error, this);
                return CricketUpdaterError.Busy;
            }
            if (state == null || state.Channels == null || state.Channels.Count == 0)
            {
                TraceQueue.Trace("No channels to update", TracingLevel.Warning, this);
                return CricketUpdaterError.NoChannelToUpdate;
            }
            worker.RunWorkerAsync(state);
            return CricketUpdaterError.Success;
        }

        /// <summary>
        /// Loads Versions.xml from the provider's binary path into a new map object on each call,
        /// or returns null when the file is absent. GetUpdatesAvailable prunes the map it receives,
        /// so each call starts from a newly built one.
        /// </summary>
        public CricketFlashVersionMap GetVersionMap()
        {
            string path = Path.Combine(hal.GetBinaryPath(), "Versions.xml");
            if (File.Exists(path))
            {
                return new CricketFlashVersionMap(path);
            }
            return null;
        }

        /// <summary>
        /// Compares the package's power chip revision and build for this slot's module type with
        /// what the chip reports; frameID is not used. Returns false in each of these cases:
        /// updates are disabled, Versions.xml is missing, no update file lists the module type, the
        /// listing is not a CP/XP listing, or the query fails.
        /// </summary>
        public bool GetPowerChipUpdateAvailable(CricketUSB usb, int frameID, int slotID)
        {
            if (!DataIOProcessor.Settings.AllowPowerChipUpdate)
            {
                return false;
            }

            CricketFlashVersionMap map = GetVersionMap();
            if (map != null)
            {
                // Slot numbers below 8 are read as CP modules and the rest as XP: slot 7 gives
                // CricketCP, slot 8 gives CricketXP.
                ModuleType moduleType = slotID < 8 ? ModuleType.CricketCP : ModuleType.CricketXP;
                // Only the first update file that lists this module type is consulted.
                CricketFlashModuleListing listing = map.UpdateFiles.FirstOrDefault((file) => { return file.Modules.ContainsKey(moduleType); });
                if (listing != null)
                {
                    CricketCPXPFlashVersionListing cpxpListing = listing.Modules[moduleType] as CricketCPXPFlashVersionListing;
                    if (cpxpListing != null)
                    {
                        int currentPowerChipRevision, currentPowerChipBuild;
                        if (usb.QueryPowerChip(slotID, out currentPowerChipRevision, out currentPowerChipBuild))
                        {
                            // Revision decides first and build breaks a tie, and only a strictly
                            // newer package counts. Package 3.2 against chip 3.1 is true, package
                            // 2.9 against chip 3.0 is false, and 3.1 against 3.1 is false.
                            if ((cpxpListing.PowerChipRevision > currentPowerChipRevision) ||
                                ((cpxpListing.PowerChipRevision == currentPowerChipRevision) && (cpxpListing.PowerChipBuild > currentPowerChipBuild)))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // A failed query is logged and treated as no update available.
                            TraceQueue.Trace("Failed to query for power chip version information.", TracingLevel.Warning, this);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same lookup and comparison as GetPowerChipUpdateAvailable, but on CPLD revision and
        /// build and gated by AllowCpldUpdate; frameID is likewise unused.
        /// </summary>
        public bool GetCpldUpdateAvailable(CricketUSB usb, int frameID, int slotID)
        {
            if (!DataIOProcessor.Settings.AllowCpldUpdate)
            {
                return false;
            }

            CricketFlashVersionMap map = GetVersionMap();
            if (map != null)
            {
                ModuleType moduleType = slotID < 8 ? ModuleType.CricketCP : ModuleType.CricketXP;
                CricketFlashModuleListing listing = map.UpdateFiles.FirstOrDefault((file) => { return file.Modules.ContainsKey(moduleType); });
                if (listing != null)
                {
                    CricketCPXPFlashVersionListing cpxpListing = listing.Modules[moduleType] as CricketCPXPFlashVersionListing;
                    if (cpxpListing != null)
                    {
                        int currentCpldRevision, currentCpldBuild;
                        // The version comes from the module over USB, so every call makes a
                        // hardware query.
                        if (usb.QueryCPLD(slotID, out currentCpldRevision, out currentCpldBuild))
                        {
                            if ((cpxpListing.CPLDRevision > currentCpldRevision) ||
                                ((cpxpListing.CPLDRevision == currentCpldRevision) && (cpxpListing.CPLDBuild > currentCpldBuild)))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            TraceQueue.Trace("Failed to query for CPLD version information.", TracingLevel.Warning, this);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the package's single update file, trimmed to the module types that need work, or
        /// null. Module types come from the idents plus companion types, the map is pruned to them,
        /// and exactly one file must remain. Unless includeMatchingVersions is set, a type reported
        /// by the idents is removed when every ident of that type matches on each target named in
        /// updateTypes.
        /// </summary>
        public CricketFlashModuleListing GetUpdatesAvailable(CricketUSB usb, IList<CricketIdentPacket> moduleIdents, bool includeMatchingVersions, CricketUpdateTarget updateTypes = CricketUpdateTarget.MainFlash)
        {
            if (moduleIdents == null || moduleIdents.Count == 0 || usb == null)
            {
                return null;
            }

            CricketFlashVersionMap map = GetVersionMap();
            if (map == null)
            {
                return null;
            }

            // Distinct module types, kept in the order first seen.
            List<ModuleType> moduleTypes = new List<ModuleType>();
            foreach (CricketIdentPacket ident in moduleIdents)
            {
                if (!moduleTypes.Contains(ident.ModType))
                {
                    moduleTypes.Add(ident.ModType);
                }
            }
            // A CP pulls in Output and VIC, and an XP pulls in FRC and Input; each base type is
            // then moved to the end. Trace for idents [XP, CP]: after the CP step the list is [XP,
            // Output, VIC, CP], and after the XP step it is [Output, VIC, CP, FRC, Input, XP].
            if (moduleTypes.Contains(ModuleType.CricketCP))
            {
                if (!moduleTypes.Contains(ModuleType.CricketOutput))
                {
                    moduleTypes.Add(ModuleType.CricketOutput);
                }
                if (!moduleTypes.Contains(ModuleType.CricketVIC))
                {
                    moduleTypes.Add(ModuleType.CricketVIC);
                }
                moduleTypes.Remove(ModuleType.CricketCP);
                moduleTypes.Add(ModuleType.CricketCP);
            }
            if (moduleTypes.Contains(ModuleType.CricketXP))
            {
                if (!moduleTypes.Contains(ModuleType.CricketFRC))
                {
                    moduleTypes.Add(ModuleType.CricketFRC);
                }
                if (!moduleTypes.Contains(ModuleType.CricketInput))
                {
                    moduleTypes.Add(ModuleType.CricketInput);
                }
                moduleTypes.Remove(ModuleType.CricketXP);
                moduleTypes.Add(ModuleType.CricketXP);
            }
            // Drops every module of another type from this call's map object.
            map.RemoveModulesNotOfType(moduleTypes);

            // we've standardized on a single package with all the
            // applicable binaries for all modules, so if we didn't
            // get back exactly 1, then we obviously don't have either
            // the right versions file or the right package.
            if (map.UpdateFiles.Count != 1)
            {
                return null;
            }

            // Later removals change this object, which is also what is returned.
            CricketFlashModuleListing file = map.UpdateFiles[0];
            if (!includeMatchingVersions)
            {
                // Each type in the file starts at true only if some ident has that type. Companion
                // types such as Output or VIC that no ident reports start false and are never
                // removed, so they stay in the result whenever the file lists them.
                SortedList<ModuleType, bool> matches = new SortedList<ModuleType, bool>();
                foreach (ModuleType type in file.Modules.Keys)
                {
                    matches.Add(type, moduleIdents.Any((ident) => { return ident.ModType == type; }));
                }

                // A type becomes false as soon as one of its idents differs, so it is dropped only
                // when all idents of that type match. Example: two CP idents at firmware 5 and 4
                // with the package at 5 keep CP in the result.
                foreach (CricketIdentPacket ident in moduleIdents)
                {
                    bool versionMatched = true;
                    ModuleType moduleType = ident.ModType;
                    if (file.Modules.ContainsKey(moduleType))
                    {
                        // Main flash counts as matched only if fabric revision, fabric build,
                        // firmware version and firmware build all equal the listing.
                        if (updateTypes.HasFlag(CricketUpdateTarget.MainFlash))
                        {
                            CricketFlashVersionListing listing = file.Modules[moduleType];
                            if (listing.FabricRevision != ident.FabricRevision ||
                                listing.FabricBuild != ident.FabricBuild ||
                                listing.FirmwareVersion != ident.FirmwareVersion ||
                                listing.FirmwareBuild != ident.FirmwareBuild)
                            {
                                versionMatched = false;
                            }
                        }
                        // Each ident triggers its own hardware query here when CPLD or PowerChip
                        // is in updateTypes.
                        if (updateTypes.HasFlag(CricketUpdateTarget.CPLD) &&
                            GetCpldUpdateAvailable(usb, ident.FrameID, ident.SlotID))
                        {
            			 	versionMatched = false;
                        }
                        if (updateTypes.HasFlag(CricketUpdateTarget.PowerChip) && 
                            GetPowerChipUpdateAvailable(usb, ident.FrameID, ident.SlotID))
                        {
                            versionMatched = false;
                        }
                        if (!versionMatched)
                        {
                            matches[ident.ModType] = false;
                        }
                    }
                }

                // Types still true matched everywhere and are removed, leaving only the ones to
                // update.
                foreach (KeyValuePair<ModuleType, bool> pair in matches)
                {
                    if (pair.Value)
                    {
                        file.Modules.Remove(pair.Key);
                    }
                }
            }

            // Null when every module type matched.
            return file.Modules.Count > 0 ? file : null;
        }

        /// <summary>
        /// Returns the listing from the first update file that contains this type. Returns null
        /// when Versions.xml is missing or no file lists the type.
        /// </summary>
        public CricketFlashVersionListing GetAvailableVersionInfo(ModuleType moduleType)
        {
            CricketFlashVersionMap map = GetVersionMap();
            if (map == null)
            {
                return null;
            }

            foreach (CricketFlashModuleListing listing in map.UpdateFiles)
            {
                if (listing.Modules.ContainsKey(moduleType))
                {
                    return listing.Modules[moduleType];
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the USB device behind each CricketSlot channel once, in first-seen order, so a
        /// device shared by several slots is shut down and reset once. Other channel types are
        /// skipped.
        /// </summary>
        private List<CricketUSB> getAllUsbDevices(IEnumerable<IDataIOChannel> channels)
        {
            List<CricketUSB> usbDevices = new List<CricketUSB>();
            foreach (IDataIOChannel channel in channels)
            {
                CricketUSB usb = getUsbDevice(channel);
                if (usb != null && !usbDevices.Contains(usb))
                {
                    usbDevices.Add(usb);
                }
            }
            return usbDevices;
        }

        private CricketUSB getUsbDevice(IDataIOChannel channel)
        {
            CricketSlot slot = channel as CricketSlot;
            if (slot != null)
            {
                return slot.USB;
            }
            return null;
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread and performs the whole job in order: main flash in
        /// boot proms, return to main proms, backup flash on selected slots, CPLD in boot proms,
        /// then power chip commands. Each flash stage blocks until its per-slot tasks signal, so
        /// stages never overlap. An exception escaping here ends the job and reaches
        /// worker_RunWorkerCompleted as e.Error.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            WorkerState state = e.Argument as WorkerState;
            // A request without channels finishes with no Result, which worker_RunWorkerCompleted
            // logs as a null state without raising an event. enqueueWork already rejects such
            // requests.
            if (state == null || state.Channels == null || state.Channels.Count == 0)
            {
                return;
            }

            List<CricketUSB> usbDevices = getAllUsbDevices(state.Channels);
            // Interrupt monitors on every device are stopped before any reset; this class has no
            // call that restarts them.
            usbDevices.ForEach((usb) => { usb.ShutdownInterruptMonitor(); });

            // Changes the filter on the shared current trace queue, and it stays changed after the
            // job.
            TraceQueue.CurrentQueue.TraceFilter = TracingLevel.Success;

            if (state.Target.HasFlag(CricketUpdateTarget.MainFlash))
            {
                // Main flash is written while modules run from backup flash. Any state other than
                // AllInBackupFlash, including Mixed or Unknown, resets every device into boot
                // proms.
                if (getCurrentRunningFlashState(state.Channels) != FlashState.AllInBackupFlash)
                {
                    jumpToBootProms(usbDevices);
                }
                // Runs one mainFlashUpdateWorker per slot on the thread pool and returns only when
                // every slot has signalled.
                runWorkInParallel(state.Channels, state, mainFlashUpdateWorker);
            }

            // Runs for every target, so the CPLD and power chip version queries below happen with
            // modules in main proms, either already or after this jump.
            if (getCurrentRunningFlashState(state.Channels) != FlashState.AllInMainFlash)
            {
                jumpToMainProms(usbDevices);
            }

            List<IDataIOChannel> powerChipUpgradablechannels = new List<IDataIOChannel>();
            List<IDataIOChannel> cpldUpgradablechannels = new List<IDataIOChannel>();
            List<IDataIOChannel> allChannels = new List<IDataIOChannel>();
            // The foreach casts each channel to CricketSlot, so any other channel type throws
            // InvalidCastException here and ends the job.
            foreach (CricketSlot slot in state.Channels)
            {
                // A slot is picked when the setting allows it, the target includes the stage, and
                // either updateAll is set or the package is newer. Example: ProgramSystem without
                // updateAll, a chip CPLD at 2.5 and a package at 2.6 picks the slot.
                bool cpldUpgrade = DataIOProcessor.Settings.AllowCpldUpdate && state.Target.HasFlag(CricketUpdateTarget.CPLD) && (state.ForceUpdateAll || GetCpldUpdateAvailable(slot.USB, slot.FrameID, slot.SlotID));
                bool powerChipUpgrade = DataIOProcessor.Settings.AllowPowerChipUpdate && state.Target.HasFlag(CricketUpdateTarget.PowerChip) && (state.ForceUpdateAll || GetPowerChipUpdateAvailable(slot.USB, slot.FrameID, slot.SlotID));
                if (cpldUpgrade)
                {
                    cpldUpgradablechannels.Add(slot);
                }
                if (powerChipUpgrade)
                {
                    powerChipUpgradablechannels.Add(slot);
                }
                // Backup flash is rewritten on any slot picked for CPLD or power chip, and on
                // every slot when BackupFlash is targeted.
                if (cpldUpgrade || powerChipUpgrade || state.Target.HasFlag(CricketUpdateTarget.BackupFlash))
                {
                    allChannels.Add(slot);
                }
            }

            if (allChannels.Count > 0)
            {
                // Backup flash is written while modules run in main proms, after the jump above.
                runWorkInParallel(allChannels, state, backupFlashUpdateWorker);
            }

            if (cpldUpgradablechannels.Count > 0)
            {
                // CPLD programming needs boot proms again. The state is read again here because
                // earlier stages changed it.
                if (getCurrentRunningFlashState(state.Channels) != FlashState.AllInBackupFlash)
                {
                    jumpToBootProms(usbDevices);
                }
                runWorkInParallel(cpldUpgradablechannels, state, cpldUpdateWorker);
            }

            if (powerChipUpgradablechannels.Count > 0)
            {
                if (getCurrentRunningFlashState(state.Channels) != FlashState.AllInBackupFlash)
                {
                    jumpToBootProms(usbDevices);
                }
                // Front panel messages are skipped when no provider was given.
                if (hal != null)
                {
                    hal.WriteFrontPanelMessage(FrontPanelDisplayCommand.DeepPowerCycleRequired);
                }
                // Highest SlotID first: slots 3, 9 and 5 are handled as 9, 5, 3. The cast holds
                // because the list was filled from CricketSlot values in the loop above.
                IEnumerable<IDataIOChannel> workItems = powerChipUpgradablechannels.OrderBy((channel) => { return ((CricketSlot)channel).SlotID; }).Reverse();
                foreach (IDataIOChannel channel in workItems)
                {
                    WorkerState slotState = new WorkerState(state)
                    {
                        Channels = new List<IDataIOChannel>() { channel },
                    };
                    // Called directly on this thread, one slot at a time. CompletedEvent is not
                    // set, and nothing waits on it for this stage.
                    powerChipUpdateWorker(slotState);
                }
                // Fixed ten-second pause after the last power chip command before the job
                // completes.
                Thread.Sleep(TimeSpan.FromSeconds(10));
            }

            // When any power chip was commanded, modules stay in boot proms and
            // DeepPowerCycleRequired remains the front panel message. Otherwise they return to
            // main proms, even if the main-prom jump above already ran, and FirmwareUpdateComplete
            // is shown.
            if (powerChipUpgradablechannels.Count == 0)
            {
                jumpToMainProms(usbDevices);

                if (hal != null)
                {
                    hal.WriteFrontPanelMessage(FrontPanelDisplayCommand.FirmwareUpdateComplete);
                }
            }

            // The original state goes back as Result so worker_RunWorkerCompleted can pick the
            // event by EraseOnly.
            e.Result = state;
            e.Cancel = false;
        }

        /// <summary>
        /// Gives each channel its own WorkerState copy holding only that channel and a fresh
        /// CompletedEvent, queues the work on the thread pool, and by default blocks until every
        /// event is set. Each work callback must set its event on every path, or WaitAll never
        /// returns. WaitHandle.WaitAll accepts at most 64 handles, so one call covers at most 64
        /// channels.
        /// </summary>
        private void runWorkInParallel(IEnumerable<IDataIOChannel> channels, WorkerState state, WaitCallback work, bool waitForComplete = true)
        {
            List<WaitHandle> workerEvents = new List<WaitHandle>();
            foreach (IDataIOChannel channel in channels)
            {
                WorkerState slotState = new WorkerState(state)
                {
                    Channels = new List<IDataIOChannel>() { channel },
                };
                // The event is collected before queuing. A ManualResetEvent stays set, so a task
                // that finishes at once is still seen by WaitAll.
                workerEvents.Add(slotState.CompletedEvent);
                ThreadPool.QueueUserWorkItem(work, slotState);
            }

            if (waitForComplete)
            {
                WaitHandle.WaitAll(workerEvents.ToArray());
            }
        }

        /// <summary>
        /// allInMainFlash and allInBackupFlash each become true when any one slot is seen in that
        /// state. One non-slot channel, or one slot with no reading, returns Unknown at once.
        /// Examples: [main, backup] gives Mixed, [main, main] gives AllInMainFlash, and an empty
        /// list gives Unknown.
        /// </summary>
        protected FlashState getCurrentRunningFlashState(IEnumerable<IDataIOChannel> channels)
        {
            bool allInMainFlash = false;
            bool allInBackupFlash = false;
            foreach (IDataIOChannel channel in channels)
            {
                CricketSlot slot = channel as CricketSlot;
                if (slot == null)
                {
                    return FlashState.Unknown;
                }
                bool? isRunningInMainFlash = slot.IsRunningInMainFlash;
                if (isRunningInMainFlash.HasValue)
                {
                    if (isRunningInMainFlash.Value)
                    {
                        allInMainFlash = true;
                    }
                    else
                    {
                        allInBackupFlash = true;
                    }
                }
                else
                {
                    return FlashState.Unknown;
                }
            }
            
            if (allInBackupFlash && allInMainFlash)
            {
                return FlashState.Mixed;
            }
            if (allInMainFlash)
            {
                return FlashState.AllInMainFlash;
            }
            if (allInBackupFlash)
            {
                return FlashState.AllInBackupFlash;
            }
            
            return FlashState.Unknown;
        }

        /// <summary>
        /// Thread-pool task for one slot. It fetches this slot's update listing from the provider
        /// and walks every MainFlash block of every module section. For EraseOnly jobs it erases
        /// each block. Otherwise it skips a block when verify passes and updateAll is off, and
        /// writes it through writeBlock when not. Erase and write retry once a second with no
        /// limit, so the stage ends only when every block succeeds.
        /// </summary>
        private void mainFlashUpdateWorker(object stateObject)
        {
            WorkerState state = stateObject as WorkerState;
            // runWorkInParallel always passes a WorkerState, so this return is not reached from
            // there; it would skip CompletedEvent.
            if (state == null)
            {
                return;
            }

            try
            {
                // Returns inside the try still reach the finally, so the event is set.
                if (state.Channels == null || state.Channels.Count != 1)
                {
                    return;
                }
                CricketSlot slot = state.Channels[0] as CricketSlot;
                if (slot == null)
                {
                    return;
                }

                // ForceUpdateAll is passed to the provider together with the MainFlash target.
                CricketFlashModuleListing values = hal.GetUpdatesAvailable(slot.FrameID, slot.SlotID, state.ForceUpdateAll, CricketUpdateTarget.MainFlash);
                if (values == null || values.Modules.Count == 0)
                {
                    return;
                }
                // A missing binary skips this slot with a warning; the other slots continue.
                if (!File.Exists(values.BinaryFileName))
                {
                    TraceQueue.Trace("Missing binary file required for update: " + values.BinaryFileName, TracingLevel.Warning, this);
                    return;
                }

                // One stream serves every block of this slot; verifyBlock and writeBlock seek it
                // to each block themselves.
                using (FileStream fileStream = File.OpenRead(values.BinaryFileName))
                {
                    foreach (CricketFlashVersionListing section in values.Modules.Values)
                    {
                        foreach (CricketFlashMapListing block in section.FlashBlocks)
                        {
                            if (block.Type == CricketFlashMapListingType.MainFlash)
                            {
                                if (state.EraseOnly)
                                {
                                    while (!eraseBlock(block, slot))
                                    {
                                        Thread.Sleep(1000);
                                    }
                                }
                                else if (!state.ForceUpdateAll && verifyBlock(fileStream, block, slot))
                                {
                                    string message = String.Format("Skipping {0} on Frame {1} Slot {2} because flash verify succeeded.", block.Name, slot.FrameID, slot.SlotID);
                                    TraceQueue.Trace(message, TracingLevel.Information, this);
                                }
                                else
                                {
                                    do
                                    {
                                        if (section.ModuleType == ModuleType.CricketCP || section.ModuleType == ModuleType.CricketXP)
                                        {
                                            // Programming requires flash unlocked for CPs and XPs
                                            // We need to make sure we remember to lock it afterwards, so the CFC won't
                                            // accidentally destroy the flash
                                            slot.IsFlashLocked = false;
                                        }
                                        // writeBlock returns true only after its own readback
                                        // verify passes, so a failed verify repeats the whole
                                        // erase and write.
                                        if (writeBlock(fileStream, block, slot))
                                        {
                                            // For CPs and XPs, we've just update their main flash, so lets mark it protected again
                                            if (section.ModuleType == ModuleType.CricketCP || section.ModuleType == ModuleType.CricketXP)
                                            {
                                                slot.IsFlashLocked = true;
                                            }
                                            break;
                                        }
                                        else
                                        {
                                            Thread.Sleep(1000);
                                        }
                                    } while (true);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception ends only this slot's work and is not passed back to worker_DoWork,
                // so the job still counts as complete.
                TraceQueue.Trace("Exception in main flash update worker: " + e.Message, TracingLevel.Error, this);
            }
            finally
            {
                // Releases the WaitAll in runWorkInParallel for this slot.
                state.CompletedEvent.Set();
            }
        }

        /// <summary>
        /// Thread-pool task for one slot that writes its BackupFlash blocks. The provider is asked
        /// for the full-system listing with the third argument fixed to true, while updateAll still
        /// decides whether verified blocks are skipped. Flash is unlocked before each write for
        /// every module type and relocked once after all blocks, even on exception.
        /// </summary>
        private void backupFlashUpdateWorker(object stateObject)
        {
            WorkerState state = stateObject as WorkerState;
            if (state == null)
            {
                return;
            }

            try
            {
                if (state.Channels == null || state.Channels.Count != 1)
                {
                    return;
                }
                CricketSlot slot = state.Channels[0] as CricketSlot;
                if (slot == null)
                {
                    return;
                }

                CricketFlashModuleListing values = hal.GetUpdatesAvailable(slot.FrameID, slot.SlotID, true, CricketUpdateTarget.FullSystem);
                if (values == null || values.Modules.Count == 0)
                {
                    return;
                }
                if (!File.Exists(values.BinaryFileName))
                {
                    TraceQueue.Trace("Missing binary file required for update: " + values.BinaryFileName, TracingLevel.Warning, this);
                    return;
                }

                try
                {
                    using (FileStream fileStream = File.OpenRead(values.BinaryFileName))
                    {
                        foreach (CricketFlashVersionListing section in values.Modules.Values)
                        {
                            foreach (CricketFlashMapListing block in section.FlashBlocks)
                            {
                                if (block.Type == CricketFlashMapListingType.BackupFlash)
                                {
                                    if (!state.ForceUpdateAll && verifyBlock(fileStream, block, slot))
                                    {
                                        string message = String.Format("Skipping {0} on Frame {1} Slot {2} because flash verify succeeded.", block.Name, slot.FrameID, slot.SlotID);
                                        TraceQueue.Trace(message, TracingLevel.Information, this);
                                    }
                                    else
                                    {
                                        do
                                        {
                                            slot.IsFlashLocked = false;
                                            if (writeBlock(fileStream, block, slot))
                                            {
                                                break;
                                            }
                                            Thread.Sleep(1000);
                                        } while (true);
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Runs before the outer catch, so the slot is relocked whether the loop
                    // finished, returned or threw.
                    slot.IsFlashLocked = true;
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed; the outer finally still signals the
                // waiting stage.
                TraceQueue.Trace("Exception in backup flash update worker: " + e.Message, TracingLevel.Error, this);
            }
            finally
            {
                state.CompletedEvent.Set();
            }
        }

        /// <summary>
        /// Sends one power chip command to one slot. It runs directly on the worker_DoWork thread.
        /// The write result is not examined, so whenever no exception occurs, the second trace
        /// follows a one-second pause.
        /// </summary>
        private void powerChipUpdateWorker(WorkerState stateObject)
        {
            WorkerState state = stateObject;
            if (state == null)
            {
                return;
            }
            // The setting is checked again here, so a disabled setting skips the slot with a
            // warning.
            if (!DataIOProcessor.Settings.AllowPowerChipUpdate)
            {
                TraceQueue.Trace("Skipping power chip update because it is disabled in DataIOSettings file", TracingLevel.Warning, this);
                return;
            }

            try
            {
                if (state.Channels == null || state.Channels.Count != 1)
                {
                    return;
                }
                CricketSlot slot = state.Channels[0] as CricketSlot;
                if (slot == null)
                {
                    return;
                }

                // Input slots use port 14 and every other slot type uses port 10, the same rule as
                // GetFlashPort.
                int DataIORegisterPort = slot.SlotType == CricketSlotType.Input ? 14 : 10;
                // The packet's FrameID field is filled with the slot's SlotID, as in the CPLD
                // packets.
                DataIOPacket powerChipUpdatePacket = new DataIOPacket()
                {
                    FrameID = (byte)slot.SlotID,
                    PortID = (byte)DataIORegisterPort,
                    Type = PacketType.ImageIO,
                    Location = 103,
                    StartColAddr = 0,
                    RowAddr = 0,
                    WriteFlag = DataIOWriteFlag.WriteEdid,
                    NumOfWords = 16
                };

                // Ten fixed command words are set; words 10 through 15 of the sixteen are left as
                // the new packet holds them.
                powerChipUpdatePacket.SetData(0, 0x0000);
                powerChipUpdatePacket.SetData(1, 0x0000);
                powerChipUpdatePacket.SetData(2, 0xAAAA);
                powerChipUpdatePacket.SetData(3, 0x1ACB);
                powerChipUpdatePacket.SetData(4, 0xA1DF);
                powerChipUpdatePacket.SetData(5, 0x0953);
                powerChipUpdatePacket.SetData(6, 0x6708);
                powerChipUpdatePacket.SetData(7, 0x3BC2);
                powerChipUpdatePacket.SetData(8, 0x7528);
                powerChipUpdatePacket.SetData(9, 0xAAAA);

                TraceQueue.Trace(String.Format("Beginning power chip update on frame {0} slot {1}...",
                    slot.FrameID,
                    slot.SlotID),
                    TracingLevel.Information,
                    this);
                // Zeros are passed where the CPLD and PROM calls pass their delay and poll-count
                // settings.
                DataIOProcessor.WriteDataIOPacket(slot.USB, slot.SlotID, DataIORegisterPort, PacketType.ImageIO, powerChipUpdatePacket, 0, 0, 0);
                Thread.Sleep(1000);

                TraceQueue.Trace(String.Format("Power chip update command sent to frame {0} slot {1}...",
                    slot.FrameID,
                    slot.SlotID),
                    TracingLevel.Information,
                    this);
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in power chip update worker: " + e.Message, TracingLevel.Error, this);
            }
        }

        /// <summary>
        /// Thread-pool task for one slot that programs its CPLD in two phases. First the CPLD and
        /// OptionBits blocks from the binary are written to flash, as the backup worker does. Then
        /// a loop reads a status word at the CPLD block's address and, until it reads 0, sends a
        /// fixed update command and reads again. The loop has no iteration limit and ends only on a
        /// status of 0 or an exception.
        /// </summary>
        private void cpldUpdateWorker(object stateObject)
        {
            WorkerState state = stateObject as WorkerState;
            if (state == null)
            {
                return;
            }
            if (!DataIOProcessor.Settings.AllowCpldUpdate)
            {
                TraceQueue.Trace("Skipping CPLD update because it is disabled in DataIOSettings file", TracingLevel.Warning, this);
                return;
            }

            try
            {
                if (state.Channels == null || state.Channels.Count != 1)
                {
                    return;
                }
                CricketSlot slot = state.Channels[0] as CricketSlot;
                if (slot == null)
                {
                    return;
                }

                // Same full-system request as the backup worker, so ForceUpdateAll affects only
                // the verify skips below.
                CricketFlashModuleListing values = hal.GetUpdatesAvailable(slot.FrameID, slot.SlotID, true, CricketUpdateTarget.FullSystem);
                if (values == null || values.Modules.Count == 0)
                {
                    return;
                }
                if (!File.Exists(values.BinaryFileName))
                {
                    TraceQueue.Trace("Missing binary file required for update: " + values.BinaryFileName, TracingLevel.Warning, this);
                    return;
                }

                CricketFlashMapListing listingBlock = null;
                int DataIORegisterPort = -1;
                // Port and CPLD block come from the module types in the listing, not from the slot
                // type as in GetFlashPort. CP is checked first, so a listing with both uses port
                // 10 and CP's block.
                if (values.Modules.ContainsKey(ModuleType.CricketCP))
                {
                    DataIORegisterPort = 10;

                    listingBlock = values.Modules[ModuleType.CricketCP].FlashBlocks.FirstOrDefault((block) => { return block.Type == CricketFlashMapListingType.CPLD; });
                }
                else if (values.Modules.ContainsKey(ModuleType.CricketXP))
                {
                    DataIORegisterPort = 14;

                    listingBlock = values.Modules[ModuleType.CricketXP].FlashBlocks.FirstOrDefault((block) => { return block.Type == CricketFlashMapListingType.CPLD; });
                }

                // Without a CPLD block neither phase runs; the finally still sets the event.
                if (listingBlock == null)
                {
                    TraceQueue.Trace("Failed to find CPLD update block in binary file.", TracingLevel.Warning, this);
                    return;
                }


                try
                {
                    using (FileStream fileStream = File.OpenRead(values.BinaryFileName))
                    {
                        // Phase one: every CPLD and OptionBits block of every section is verified
                        // and written like a backup block, and the slot is relocked in the
                        // finally.
                        foreach (CricketFlashVersionListing section in values.Modules.Values)
                        {
                            foreach (CricketFlashMapListing block in section.FlashBlocks)
                            {
                                if (block.Type == CricketFlashMapListingType.CPLD || block.Type == CricketFlashMapListingType.OptionBits)
                                {
                                    if (!state.ForceUpdateAll && verifyBlock(fileStream, block, slot))
                                    {
                                        string message = String.Format("Skipping {0} on Frame {1} Slot {2} because flash verify succeeded.", block.Name, slot.FrameID, slot.SlotID);
                                        TraceQueue.Trace(message, TracingLevel.Information, this);
                                    }
                                    else
                                    {
                                        do
                                        {
                                            slot.IsFlashLocked = false;
                                            if (writeBlock(fileStream, block, slot))
                                            {
                                                break;
                                            }
                                            Thread.Sleep(1000);
                                        } while (true);
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    slot.IsFlashLocked = true;
                }

                // Word address of the CPLD block, later split into its low 16 bits and the bits
                // above. Example: StartAddress 0x40000 gives StartAddr 0x20000, so StartColAddr is
                // 0x0000 and RowAddr is 0x0002.
                int StartAddr = listingBlock.StartAddress / 2;
                // True only on the first pass. Without updateAll, the first pass reads the status
                // and stops at once if it is 0, logging that no update was needed. With updateAll,
                // the first pass skips the read and goes straight to the update command.
                bool skipVerify = true;

                while (true)
                {
                    if (skipVerify && state.ForceUpdateAll)
                    {
                        // no-op since we're doing a force all
                        skipVerify = false;
                    }
                    else
                    {
                        // Update CPLD Read
                        DataIOPacket CpldUpdateReadPkt = new DataIOPacket()
                        {
                            FrameID = (byte)slot.SlotID,
                            Type = PacketType.ImageIO,
                            PortID = (byte)DataIORegisterPort,
                            Location = 102,
                            StartColAddr = (ushort)(StartAddr),
                            RowAddr = (ushort)(StartAddr >> 16),
                            ReadFlag = DataIOReadFlag.ReadData,
                            NumOfWords = 3
                        };

                        TraceQueue.Trace(String.Format("Beginning CPLD verify on frame {0} slot {1}...",
                            slot.FrameID,
                            slot.SlotID),
                            TracingLevel.Information,
                            this);

                        // Uses the CPLD read delay and poll settings. A negative result counts as
                        // a failed read and falls through to the write.
                        int success = DataIOProcessor.ReadDataIOPacket(slot.USB, slot.SlotID, DataIORegisterPort, PacketType.ImageIO, CpldUpdateReadPkt,
                            DataIOProcessor.Settings.CpldReadDelayBeforePoll,
                            DataIOProcessor.Settings.CpldReadDelayBetweenPolls,
                            DataIOProcessor.Settings.CpldReadPollCount);
                        if (success < 0)
                        {
                            TraceQueue.Trace("Failed to verify CPLD against flash.", TracingLevel.Warning, this);
                            skipVerify = false;
                        }
                        else
                        {
                            // Word 2 of the response is the status. A 0 ends the loop, and the
                            // message depends on whether this was the first pass.
                            int StatusOption = CpldUpdateReadPkt.GetData(2);
                            if (StatusOption == 0)
                            {
                                string message;
                                if (skipVerify)
                                {
                                    message = String.Format("Skipping CPLD on frame {0} slot {1} update becuase it appears to already be updated.",
                                        slot.FrameID,
                                        slot.SlotID);
                                }
                                else
                                {
                                    message = String.Format("Successfully completed CPLD write and verify on frame {0} slot {1}",
                                        slot.FrameID,
                                        slot.SlotID);
                                }
                                TraceQueue.Trace(message, TracingLevel.Success, true);
                                // done!
                                skipVerify = false;
                                break;
                            }

                            // only verify once then go to update
                            if (!skipVerify)
                            {
                                string message = String.Format("Verify failed on frame {0} slot {1}.  Will retry...",
                                    slot.FrameID,
                                    slot.SlotID);
                                TraceQueue.Trace(message, TracingLevel.Warning, this);
                            }
                            skipVerify = false;
                        }
                    }

                    // Update CPLD Write
                    DataIOPacket CpldUpdatePkt = new DataIOPacket()
                    {
                        FrameID = (byte)slot.SlotID,
                        PortID = (byte)DataIORegisterPort,
                        Type = PacketType.ImageIO,
                        Location = 102,
                        StartColAddr = (ushort)(StartAddr),
                        RowAddr = (ushort)(StartAddr >> 16),
                        WriteFlag = DataIOWriteFlag.WriteEdid,
                        NumOfWords = 16
                    };

                    // A new packet with the same fixed words is built on every pass, so nothing
                    // carries over between attempts.
                    CpldUpdatePkt.SetData(0, 0x0000);
                    CpldUpdatePkt.SetData(1, 0x0000);
                    CpldUpdatePkt.SetData(2, 0xAAAA);
                    CpldUpdatePkt.SetData(3, 0x2875);
                    CpldUpdatePkt.SetData(4, 0xC23B);
                    CpldUpdatePkt.SetData(5, 0x0867);
                    CpldUpdatePkt.SetData(6, 0x5309);
                    CpldUpdatePkt.SetData(7, 0xDFA1);
                    CpldUpdatePkt.SetData(8, 0xCB1A); 
                    CpldUpdatePkt.SetData(9, 0xAAAA);

                    TraceQueue.Trace(String.Format("Beginning CPLD update on frame {0} slot {1}...",
                        slot.FrameID, 
                        slot.SlotID), 
                        TracingLevel.Information, 
                        this);

                    // Uses the CPLD write delay and poll settings.
                    int writeResult = DataIOProcessor.WriteDataIOPacket(slot.USB, slot.SlotID, DataIORegisterPort, PacketType.ImageIO, CpldUpdatePkt,
                        DataIOProcessor.Settings.CpldWriteDelayBeforePoll,
                        DataIOProcessor.Settings.CpldWriteDelayBetweenPolls,
                        DataIOProcessor.Settings.CpldWritePollCount);

                    // A failed write waits 10 ms. Either way the loop goes back to read the status
                    // again.
                    if (writeResult < 0)
                    {
                        TraceQueue.Trace("Failed to write CPLD DataIO write packet.  Will Retry...", TracingLevel.Warning, this);
                        Thread.Sleep(10);
                    }

                    // go try again!
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in CPLD update worker: " + e.Message, TracingLevel.Error, this);
            }
            finally
            {
                state.CompletedEvent.Set();
            }
        }

        /// <summary>
        /// Input slots map to port 14 and other CricketSlots to port 10. Any other channel gets -1,
        /// which each caller treats as failure.
        /// </summary>
        private int GetFlashPort(IDataIOChannel channel)
        {
            CricketSlot slot = channel as CricketSlot;
            if (slot != null)
            {
                return slot.SlotType == CricketSlotType.Input ? 14 : 10;
            }
            return -1;
        }

        /// <summary>
        /// Compares one block of the binary file with the slot's flash. The block is read in
        /// 492-byte chunks, the same range is requested from the module by word address, and the
        /// bytes are compared one by one. A failed read request returns false at once; otherwise
        /// the result is true only when no byte differed. Mismatches stop the scan once more than
        /// 25 are counted.
        /// </summary>
        private bool verifyBlock(Stream fileStream, CricketFlashMapListing block, IDataIOChannel channel)
        {
            CricketSlot slot = channel as CricketSlot;
            if (slot == null || slot.USB == null)
            {
                return false;
            }
            CricketUSB usb = slot.USB;

            int numberOfFailures = 0;
            int DataIORegisterPort = GetFlashPort(channel);
            if (DataIORegisterPort == -1)
            {
                return false;
            }

            string message = String.Format("Beginning verify on {0}", block.Name);
            TraceQueue.Trace(message, TracingLevel.Information, this);

            // Block addresses are relative to this offset into the file; a negative offset means
            // it could not be found.
            int fileOffset = CricketFlashMap.GetFileAddressOffset(fileStream);
            if (fileOffset < 0)
            {
                TraceQueue.Trace("Failed to find file offset for specified binary file.", TracingLevel.Warning, this);
                return false;
            }

            fileStream.Seek(fileOffset + block.StartAddress, SeekOrigin.Begin);
            ProgramPacket packet = new ProgramPacket();
            // 0x1EC bytes is 492, or 246 words per request; writeBlock uses the same chunk size.
            byte[] readBytes = new byte[0x1EC];
            // The scan continues while the chunk start, relative to fileOffset, is at or before
            // EndAddress and no more than 25 mismatches were seen.
            while (((fileStream.Position - fileOffset) <= block.EndAddress) && numberOfFailures <= 25)
            {
                long startPosition = fileStream.Position;
                int read = fileStream.Read(readBytes, 0, readBytes.Length);
                // Trims a chunk that runs past fileOffset plus EndAddress. Example: fileOffset
                // 0x100, StartAddress 0 and EndAddress 0x300 give blockEnd 0x400. The second chunk
                // starts at 0x2EC and the read ends at 0x4D8, so 0xD8 bytes are cut, leaving 276.
                // The two chunks cover relative bytes 0 through 0x2FF, and the next loop test
                // stops at relative 0x3D8.
                int blockEnd = fileOffset + block.EndAddress;
                if (fileStream.Position >= blockEnd)
                {
                    read -= (int)(fileStream.Position - blockEnd);
                }
                // A short file or a fully trimmed chunk ends the scan.
                if (read <= 0)
                {
                    break;
                }

                packet.Location = 100;
                packet.ReadFlag = DataIOReadFlag.ReadData;
                // The byte offset is halved into a word address: relative 0x1EC becomes 0xF6.
                packet.StartAddress = (int)((startPosition - fileOffset) / 2);
                packet.NumOfWords = (ushort)(read / 2);
                // An odd byte count rounds the word count up: 275 bytes request 138 words.
                if (read % 2 != 0)
                {
                    ++packet.NumOfWords;
                }

                int success = DataIOProcessor.ReadDataIOPacket(usb, slot.SlotID, DataIORegisterPort, PacketType.ImageIO, packet,
                    DataIOProcessor.Settings.PromReadDelayBeforePoll,
                    DataIOProcessor.Settings.PromReadDelayBetweenPolls,
                    DataIOProcessor.Settings.PromReadPollCount);
                // A negative result and one at or above the configured poll count both count as a
                // failed read.
                if (success < 0 || success >= DataIOProcessor.Settings.PromReadPollCount)
                {
                    message = String.Format("Verify Failed for {0}. Error sending read request ({1}).", block.Name, success);
                    TraceQueue.Trace(message, TracingLevel.Warning, this);
                    return false;
                }

                byte[] dataBytes = packet.GetDataBytes();

                // Only the first read bytes are compared, so trimmed bytes past the block end are
                // ignored.
                for (int n = 0; n < read; ++n)
                {
                    byte fileByte = readBytes[n];
                    byte flashByte = dataBytes[n];
                    if (fileByte != flashByte)
                    {
                        ++numberOfFailures;
                        // Leaves this chunk early; the outer test then sees more than 25 and ends
                        // the scan.
                        if (numberOfFailures > 25)
                        {
                            break;
                        }
                    }
                }
            }

            // The message switches at 25 mismatches, while any nonzero count returns false.
            if (numberOfFailures >= 25)
            {
                message = "Maximum verification failures reached for " + block.Name;
            }
            else
            {
                message = String.Format("Verification completed for {0} with {1} errors.",
                    block.Name, numberOfFailures);
            }
            TraceQueue.Trace(message, (numberOfFailures == 0 ? TracingLevel.Success : TracingLevel.Error), this);

            return numberOfFailures == 0;
        }

        /// <summary>
        /// Erases a block in 0x20000-byte sectors, rounding up so a partial last sector is erased
        /// too. Example: Length 0x50000 is 2 full sectors plus a remainder, so 3 erases are sent.
        /// Each sector gets up to five attempts 100 ms apart. A fifth failure returns false without
        /// touching later sectors.
        /// </summary>
        private bool eraseBlock(CricketFlashMapListing block, IDataIOChannel channel)
        {
            CricketSlot slot = channel as CricketSlot;
            if (slot == null || slot.USB == null)
            {
                return false;
            }
            CricketUSB usb = slot.USB;
            int DataIORegisterPort = GetFlashPort(slot);
            if (DataIORegisterPort == -1)
            {
                return false;
            }

            int eraseBlockLength = 0x00020000;
            int eraseCount = block.Length / eraseBlockLength;
            if (block.Length % eraseBlockLength != 0)
            {
                ++eraseCount;
            }

            TraceQueue.Trace("Beginning erase on " + block.Name, TracingLevel.Information, this);
            ProgramPacket programpacket = new ProgramPacket();
            for (int eraseSector = 0; eraseSector < eraseCount; ++eraseSector)
            {
                for (int n = 0; n < 5; ++n)
                {
                    programpacket.Location = 100;
                    // The sector's byte address is halved to a word address, like the read and
                    // write packets. Example: StartAddress 0x40000 with sector 1 gives byte
                    // 0x60000, sent as 0x30000.
                    programpacket.StartAddress = (block.StartAddress + (eraseBlockLength * eraseSector)) / 2;
                    programpacket.WriteFlag = DataIOWriteFlag.Erase;

                    int success = DataIOProcessor.WriteDataIOPacket(usb, slot.SlotID, DataIORegisterPort, PacketType.ImageIO, programpacket,
                        DataIOProcessor.Settings.PromEraseDelayBeforePoll,
                        DataIOProcessor.Settings.PromEraseDelayBetweenPolls,
                        DataIOProcessor.Settings.PromErasePollCount);
                    if (success >= 0)
                    {
                        break;
                    }
                    else
                    {
                        TraceQueue.Trace(String.Format("Error sending erase command on frame {0} slot {1} port {2}.  Retrying...",
                            slot.FrameID, slot.SlotID, DataIORegisterPort), TracingLevel.Warning, this);
                        // n reaches 4 on the fifth attempt, which returns without a final sleep.
                        if (n >= 4)
                        {
                            return false;
                        }
                        Thread.Sleep(100);
                    }
                }
            }

            TraceQueue.Trace("Erase completed for " + block.Name, TracingLevel.Success, this);
            return true;
        }


        /// <summary>
        /// Erases the whole block, writes it from the file in 492-byte chunks, and returns the
        /// result of verifyBlock over the same block, so true means the flash reads back equal to
        /// the file. Each chunk gets up to five write attempts 10 ms apart. A chunk that still
        /// fails, an erase failure or an unexpected end of file returns false.
        /// </summary>
        private bool writeBlock(Stream fileStream, CricketFlashMapListing block, IDataIOChannel channel)
        {
            CricketSlot slot = channel as CricketSlot;
            if (fileStream == null || slot == null || slot.USB == null)
            {
                return false;
            }
            CricketUSB usb = slot.USB;

            int DataIORegisterPort = GetFlashPort(channel);
            if (DataIORegisterPort == -1)
            {
                return false;
            }

            // Erasing first means chunks skipped below stay as the erase left them.
            if (!eraseBlock(block, channel))
            {
                return false;
            }

            TraceQueue.Trace("Beginning programming for " + block.Name, TracingLevel.Information, this);
            byte[] packetdata = new byte[0x1EC];
            // Same file offset as verifyBlock, so both address the block identically.
            int fileOffset = CricketFlashMap.GetFileAddressOffset(fileStream);
            ProgramPacket programPacket = new ProgramPacket();

            fileStream.Seek(fileOffset + block.StartAddress, SeekOrigin.Begin);
            // Unlike in verifyBlock, chunks are not trimmed at EndAddress: a chunk starting at or
            // before EndAddress is sent with every byte that was read.
            while ((fileStream.Position - fileOffset) <= block.EndAddress)
            {
                // Clearing first means a short last read leaves zeros after its data, so that
                // buffer can never pass the all-0xFF test below.
                Array.Clear(packetdata, 0, packetdata.Length);

                long lastPosition = fileStream.Position;
                int read = fileStream.Read(packetdata, 0, packetdata.Length);
                if (read <= 0)
                {
                    TraceQueue.Trace("Unexpected end of file encountered", TracingLevel.Error, this);
                    return false;
                }
                // A chunk whose 492 bytes are all 0xFF is not sent. The loop moves on because the
                // stream has already advanced past it.
                if (Array.TrueForAll(packetdata, (b) => { return b == 0xFF; }))
                {
                    continue;
                }

                bool success = false;
                int blockStart = 0;
                for (int n = 0; n < 5; ++n)
                {
                    programPacket.Location = 100;
                    programPacket.WriteFlag = DataIOWriteFlag.WriteDataCricket;
                    // Word address of this chunk, from the position saved before the read;
                    // relative 0x3D8 gives 0x1EC.
                    programPacket.StartAddress = (int)(lastPosition - fileOffset) / 2;
                    programPacket.SetDataBytes(packetdata, 0, packetdata.Length);
                    // Word count from the bytes actually read, rounded up for an odd count. The
                    // whole buffer is copied in, but only NumOfWords words are requested.
                    programPacket.NumOfWords = (ushort)(read / 2);
                    if (read % 2 != 0)
                    {
                        ++programPacket.NumOfWords;
                    }

                    blockStart = programPacket.StartAddress;
                    int resultCode = DataIOProcessor.WriteDataIOPacket(usb, slot.SlotID, DataIORegisterPort, PacketType.ImageIO, programPacket,
                        DataIOProcessor.Settings.PromWriteDelayBeforePoll,
                        DataIOProcessor.Settings.PromWriteDelayBetweenPolls,
                        DataIOProcessor.Settings.PromWritePollCount);
                    if (resultCode < 0)
                    {
                        if (programPacket.WriteFlag == DataIOWriteFlag.WriteData)
                        {
                            TraceQueue.Trace("Error sending program command.  Retrying...", TracingLevel.Warning, this);
                        }
                        else
                        {
                            string message = String.Format("Received 0x{0:X} response when writing {1} block at 0x{2:X}.  Retrying...",
                                (int)programPacket.WriteFlag, block.Name, blockStart);
                            TraceQueue.Trace(message, TracingLevel.Warning, this);
                        }
                        Thread.Sleep(10);
                    }
                    else
                    {
                        success = true;
                        break;
                    }
                }

                // Five failed attempts on one chunk abandon the block. The retry loops in the main
                // flash, backup and CPLD workers then call writeBlock again, which starts over
                // with a new erase.
                if (!success)
                {
                    string message = String.Format("Failed to write {0} block at 0x{1:X}.  Exiting...", block.Name, blockStart);
                    TraceQueue.Trace(message, TracingLevel.Error, this);
                    return false;
                }

                programPacket.StartAddress += programPacket.NumOfWords;
            }

            TraceQueue.Trace("Successfully completed writing " + block.Name, TracingLevel.Success, this);
            // verifyBlock seeks the stream itself, so the position left by writing does not
            // matter.
            return verifyBlock(fileStream, block, channel);
        }

        /// <summary>
        /// BackgroundWorker raises this on the synchronization context captured by RunWorkerAsync,
        /// or on a pool thread when there is none. Reading Result throws when Error is set, so
        /// Result is read only in the else branch. After an error no event is raised.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WorkerState state = null;
            if (e.Error != null)
            {
                TraceQueue.Trace("Exception in update worker: " + e.Error.Message, TracingLevel.Error, this);
            }
            else
            {
                state = e.Result as WorkerState;
            }
            if (state != null)
            {
                // EraseOnly chooses between the two events, so erase jobs never raise
                // ProgrammingComplete.
                if (state.EraseOnly)
                {
                    TraceQueue.Trace("Erase operation completed", TracingLevel.Information, this);
                    if (EraseComplete != null)
                    {
                        EraseComplete(this, EventArgs.Empty);
                    }
                }
                else
                {
                    TraceQueue.Trace("Program / Verify operation completed", TracingLevel.Information, this);
                    if (ProgrammingComplete != null)
                    {
                        ProgrammingComplete(this, EventArgs.Empty);
                    }
                }
            }
            else
            {
                // Reached after an exception in worker_DoWork or after a job without channels.
                TraceQueue.Trace("Update worker complete event received a null state object.", TracingLevel.Warning, this);
            }
        }

        private void jumpToBootProms(List<CricketUSB> usbDevices)
        {
            jumpToProms(true, usbDevices);
        }

        private void jumpToMainProms(List<CricketUSB> usbDevices)
        {
            jumpToProms(false, usbDevices);
        }

        /// <summary>
        /// Switches every listed device into boot proms when bootProms is true, or into main proms
        /// when it is false. All device locks are taken before any reset and released in the
        /// finally, so other holders of those locks wait through the whole switch. Each device gets
        /// DisableMainBoot set and is reset. The thread then waits 10 ms plus the configured delay,
        /// clears incoming packets and logs idents. Without a front panel, the three calibration
        /// port types are then set to Disabled on each device.
        /// </summary>
        private void jumpToProms(bool bootProms, List<CricketUSB> usbDevices)
        {
            string promType = bootProms ? "Boot" : "Main";
            TraceQueue.Trace("Jumping All Modules into " + promType + " Proms");

            try
            {
                // Locks are taken in list order and released in the same order.
                usbDevices.ForEach((usb) => { Monitor.Enter(usb.Lock); });
                foreach (CricketUSB usb in usbDevices)
                {
                    usb.DisableMainBoot = bootProms;
                    usb.ResetSystem();
                }

                Thread.Sleep(10);

                TraceQueue.Trace("Waiting for Boot into " + promType + " Proms ");
                {
                    // The wait is the configured delay for the direction of the jump; no readiness
                    // check is made.
                    int delay = bootProms ? DataIOProcessor.Settings.UpdaterDelayForJumpToBootProms : DataIOProcessor.Settings.UpdaterDelayForJumpToMainProms;
                    Thread.Sleep(delay);
                }

                // Clear and print new identifiers
                foreach (CricketUSB usb in usbDevices)
                {
                    // Runs after the wait, so it acts on the devices as they come up in the new
                    // proms.
                    usb.ClearInPackets();
                    usb.PrintIdentFromModules();
                }

                // The configuration is loaded anew on each jump.
                SystemConfigFile cfg = new SystemConfigFile();
                if (!cfg.UseFrontPanel)
                {
                    foreach (CricketUSB usb in usbDevices)
                    {
                        CPCalibrationPacket packet = new CPCalibrationPacket();
                        // Read, modify, write: a failed read skips the write for that device.
                        if (usb.GetPacket(packet, 0, 10, Vista.HAL.PacketType.Calibration, 0, 0, 0))
                        {
                            packet.Port0Type = CalBoardType.Disabled;
                            packet.Port1Type = CalBoardType.Disabled;
                            packet.Port2Type = CalBoardType.Disabled;
                            usb.WritePacket(packet, 0, 10, Vista.HAL.PacketType.Calibration, 0, 0, 0);
                        }
                    }
                }
            }
            finally
            {
                usbDevices.ForEach((usb) => { Monitor.Exit(usb.Lock); });
            }
            TraceQueue.Trace("Running in " + promType + " Proms ", TracingLevel.Success);
        }

        #endregion // Private And Protected Methods

        #region Private Variables

        /// <summary>
        /// Supplies the binary path for Versions.xml, the per-slot update listings and the front
        /// panel output.
        /// </summary>
        private ICricketUpdaterHalProvider hal;
        /// <summary>
        /// Created once and reused for every job; its IsBusy gates enqueueWork.
        /// </summary>
        private BackgroundWorker worker;

        #endregion // Private Variables

        /// <summary>
        /// Carries one job's request, and also each per-slot copy handed to thread-pool tasks. Each
        /// instance creates its own unsignalled ManualResetEvent, which the copy constructor does
        /// not share, so every slot copy signals separately. Target defaults to MainFlash.
        /// </summary>
        protected class WorkerState
        {
            private ManualResetEvent completedEvent = new ManualResetEvent(false);
            private CricketUpdateTarget target = CricketUpdateTarget.MainFlash;

            public WorkerState()
            {
            }

            /// <summary>
            /// Copies the Channels reference, not the list. runWorkInParallel and worker_DoWork
            /// replace it right after with a one-slot list.
            /// </summary>
            public WorkerState(WorkerState copyFrom)
            {
                Channels = copyFrom.Channels;
                ForceUpdateAll = copyFrom.ForceUpdateAll;
                EraseOnly = copyFrom.EraseOnly;
                target = copyFrom.target;
            }
            public ManualResetEvent CompletedEvent
            {
                get
                {
                    return completedEvent;
                }
            }
            public List<IDataIOChannel> Channels
            {
                get;
                set;
            }
            public bool ForceUpdateAll
            {
                get;
                set;
            }
            public bool EraseOnly
            {
                get;
                set;
            }
            public CricketUpdateTarget Target
            {
                get
                {
                    return target;
                }
                set
                {
                    target = value;
                }
            }
        }
    }
}
