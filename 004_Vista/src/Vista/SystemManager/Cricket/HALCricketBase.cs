/*
 * Base for hardware layers that run firmware programming through a CricketUpdater and report
 * progress on a front panel. Subclasses implement the abstract bus, channel and update-listing
 * members that the selection methods here use. Each programming or erase request writes a begin
 * message to the front panel and then hands a channel list to the updater. Once Post has
 * subscribed to the updater's completion events, those events write the matching end message.
 * Shutdown detaches the handlers and shuts the updater down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vista.HAL.Cricket;
using Vista.HAL;
using FenvoRix;
using Vista.Diagnostics;
using Vista.SystemManager.FrontPanel;

namespace Vista.SystemManager.Cricket
{
    public abstract class HALCricketBase : HALBase, IFrontPanelHardwareProvider, ICricketUpdaterHalProvider
    {
        //Keep track of our system configuration
        protected SystemConfigFile config;
        //Keep a handle to our updater for later queries
        protected CricketUpdater updater;

        public CricketUpdater Updater
        {
            get { return updater; }
        }

        public HALCricketBase(SystemMgr sys, SystemConfigFile config, HardwareType halType)
            : base(sys, halType)
        {
            this.sys = sys;
            this.config = config;
            // Created from this instance at construction, so FirmwareOperationInProgress and the
            // update methods can use the updater right away.
            this.updater = new CricketUpdater(this);
        }
        /// <summary>
        /// The Cricket HAL needs to watch its updater for notification that its 
        /// done so we can display a message on our front panel if any work was done
        /// </summary>
        public override int Post(object obj)
        {
            // Front panel completion messages depend on these subscriptions; an operation started
            // before Post shows only its begin message.
            updater.ProgrammingComplete += new EventHandler(updater_ProgrammingComplete);
            updater.EraseComplete += new EventHandler(updater_EraseComplete);

            return 0;
        }
        public override void Shutdown()
        {
            base.Shutdown();
            // Removing with a new delegate works because delegates compare equal when they share
            // the same target and method.
            updater.ProgrammingComplete -= new EventHandler(updater_ProgrammingComplete);
            updater.EraseComplete -= new EventHandler(updater_EraseComplete);
            updater.Shutdown();
        }

        public virtual void ValidateInternalRoutersCrosspoints()
        {
            //Not used in Cricket (null implementation)
        }

        public override bool FirmwareOperationInProgress
        {
            get 
            {
                return (updater != null) && (updater.FlashOperationInProgress);
            }
        }

        /// <summary>
        /// Erases the flash of all channels
        /// </summary>
        public override void EraseAllProms()
        {
            WriteFrontPanelMessage(FrontPanelDisplayCommand.ErasePromsBegin);
            updater.EraseFlash(GetAllChannels(), true);
        }

        public override void AutoUpdateBinaries()
        {
            // UpdateBinariesIfPresent gates everything. UpdateBinariesIfSame then chooses between
            // reprogramming every channel (true) and only the channels that report an available
            // update (false).
            if (this.config.UpdateBinariesIfPresent && this.config.UpdateBinariesIfSame)
                AutoUpdateBinaries(true);
            else if (this.config.UpdateBinariesIfPresent && !this.config.UpdateBinariesIfSame)
                AutoUpdateBinaries(false);
            else
                //Trace out that we don't even need to check
                TraceQueue.Trace("UpdateBinariesIfPresent is set to false, which prevents auto updating from here",
                    TracingLevel.Warning);
        }

        public override void AutoUpdateBinaries(bool doAll)
        {
            List<IDataIOChannel> channelCollection;
            if (!doAll)
            {
                TraceQueue.Trace("Finding Modules that have updates available");
                // Update all modules which need a system update
                channelCollection = GetChannelsWithUpdateAvailable();
                TraceQueue.Trace("Found " + channelCollection.Count + " Modules that have updates available");
            }
            else
            {
                TraceQueue.Trace("Updating All Modules");
                channelCollection = GetAllChannels();
            }
            // An empty selection sends no front panel message and starts no programming, so no
            // completion message follows.
            if (channelCollection != null && channelCollection.Count > 0)
            {
                WriteFrontPanelMessage(FrontPanelDisplayCommand.FirmwareUpdateBegin);
                // doAll is forwarded to the updater as well as deciding which channels are
                // selected.
                updater.ProgramSystem(channelCollection, doAll);
            }
        }

        public virtual void UpdateBackupFlash(bool updateAll)
        {
            // Unlike AutoUpdateBinaries, the backup flash, power chip and CPLD paths always take
            // every channel; updateAll is only forwarded to the updater.
            List<IDataIOChannel> channelCollection = GetAllChannels();
            if (channelCollection != null && channelCollection.Count > 0)
            {
                WriteFrontPanelMessage(FrontPanelDisplayCommand.FirmwareUpdateBegin);
                updater.ProgramBackupFlash(channelCollection, updateAll);
            }
        }

        public virtual void UpdatePowerChip(bool updateAll)
        {
            List<IDataIOChannel> channelCollection = GetAllChannels();
            if (channelCollection != null && channelCollection.Count > 0)
            {
                WriteFrontPanelMessage(FrontPanelDisplayCommand.FirmwareUpdateBegin);
                updater.ProgramPowerChip(channelCollection, updateAll);
            }
        }

        public virtual void UpdateCPLD(bool updateAll)
        {
            List<IDataIOChannel> channelCollection = GetAllChannels();
            if (channelCollection != null && channelCollection.Count > 0)
            {
                WriteFrontPanelMessage(FrontPanelDisplayCommand.FirmwareUpdateBegin);
                updater.ProgramCPLD(channelCollection, updateAll);
            }
        }

        public bool UpdateAvailable(int frameID, int slotID)
        {
            // Any non-null listing counts as an available update; matching versions are excluded
            // from the query.
            return (GetUpdatesAvailable(frameID, slotID, false, CricketUpdateTarget.FullSystem) == null) ? false : true;
        }

        private void updater_EraseComplete(object sender, EventArgs e)
        {
            // Pairs with the ErasePromsBegin message written by EraseAllProms.
            WriteFrontPanelMessage(FrontPanelDisplayCommand.ErasePromEnd);
        }

        private void updater_ProgrammingComplete(object sender, EventArgs e)
        {
            TraceQueue.Trace("Hal received update complete notification", TracingLevel.Information, this);
            // Pairs with the FirmwareUpdateBegin message written when programming starts.
            WriteFrontPanelMessage(FrontPanelDisplayCommand.FirmwareUpdateComplete);
        }


        #region ICricketUpdaterHalProvider Members

        public CricketFlashVersionListing GetAvailableVersionInfo(ModuleType moduleType)
        {
            return updater.GetAvailableVersionInfo(moduleType);
        }
        #endregion

        public string GetBinaryPath()
        {
            return config.BinPath;
        }



        #region ICricketUpdaterHalProvider Members

        /// <summary>
        /// Subclasses supply the bus and channel topology and the per-slot update listings used by
        /// the selection methods above.
        /// </summary>
        public abstract CricketUSB GetBus(int deviceID);

        public abstract int GetBusDeviceCount();

        public abstract List<IDataIOChannel> GetAllChannels();

        public abstract List<IDataIOChannel> GetChannelsWithUpdateAvailable();

        public abstract CricketFlashModuleListing GetUpdatesAvailable(int frameID, int slotID, bool includeMatchingVersions, CricketUpdateTarget updateTypes = CricketUpdateTarget.FullSystem);

        #endregion

        #region IFrontPanelHardwareProvider Members

        public event ButtonPressHandler FrontPanelButtonPressed;
        /// <summary>
        /// Called by subclasses when front panel hardware reports a button change; it does nothing
        /// when no handler is attached.
        /// </summary>
        protected void OnFrontPanelButtonPressed(int portID, int buttonIndex, bool pressed)
        {
            if (FrontPanelButtonPressed != null)
                FrontPanelButtonPressed(portID, buttonIndex, pressed);
        }
        #endregion

        #region IFrontPanelHardwareProvider Members

        public abstract void UpdateFrontPanel(FrontPanelPresentation presentation);

        public abstract void UpdateFrontPanel(FrontPanelDisplayCommand command);

        #endregion
    }
}
