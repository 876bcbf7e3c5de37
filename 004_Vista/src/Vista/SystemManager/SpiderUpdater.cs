/*
 * Drives mass programming or erasing of the proms on a frame's modules through a HALSpider.
 * ProgramProms or EraseProms refuses work while a run is in progress, stops the USB interrupt
 * monitor, copies the channels into chanList and queues programPromsStart on the thread pool. That
 * work item jumps the modules into boot proms, then queues one programSingleChannel per channel so
 * channels run in parallel; each writes, erases or verifies its proms and removes itself from
 * chanList under chanLock. The worker removing the last channel jumps back to main proms, restarts
 * the interrupt monitor and raises the completion event on its pool thread.
 */
using System;
using System.Collections;
using FenvoRix;
using System.Threading;
using System.Collections.Generic;
using Vista.Diagnostics;
using Vista.HAL;
using Vista.HAL.Spider;

namespace Vista.SystemManager
{
    public class SpiderUpdater
    {
        HALSpider hal;

        /// <summary>
        /// A run counts as in progress while any channel is left in chanList; the list empties when
        /// the last worker removes its channel, which happens just before the final jump to main
        /// proms.
        /// </summary>
        bool isBusy
        {
            get { return chanList.Count > 0;}
        }

        public bool IsBusy { get { return isBusy; } }

        /// <summary>
        /// Each worker removes its own channel from this list, and the worker that empties it runs
        /// the final jump and the completion events. Pool threads change this list only under chanLock.
        /// </summary>
        ArrayList chanList = new ArrayList();

        readonly object chanLock = new object();

        /// <summary>
        /// Set by ProgramProms or EraseProms before the work item is queued, and read by every
        /// worker of that run to choose erasing over writing.
        /// </summary>
        bool erase;
        EventHandler programmingComplete;
        public event EventHandler ProgrammingComplete
        {
            add { programmingComplete += value; }
            remove { programmingComplete -= value; }
        }
        EventHandler eraseComplete;
        public event EventHandler EraseComplete
        {
            add { eraseComplete += value; }
            remove { eraseComplete -= value; }
        }


        public SpiderUpdater(HALSpider hal)
        {
            this.hal = hal;

        }

        public void Startup()
        {
        }

        /// <summary>
        /// called to cleanup
        /// </summary>
        public void Shutdown()
        {
            // Dropping the handlers means a run still finishing after Shutdown raises no
            // completion event.
            programmingComplete = null;
            eraseComplete = null;
            
        }

        /// <summary>
        /// programs all modules with prom1
        /// </summary>
        /// <returns></returns>
        public SpiderUpdaterError ProgramProms(ArrayList channels)
        {

            // A run still going keeps its channel list; the new request is refused.
            if (isBusy)
            {
                TraceQueue.Trace("Spyder Updater is Busy, can't perform new actions until done ", TracingLevel.Error, this);
                return SpiderUpdaterError.ProgrammingError;
            }


            // The interrupt monitor is stopped after the empty-list check. Only a run that reaches
            // its end starts it again.
            if (channels == null || channels.Count == 0)
            {
                return SpiderUpdaterError.NoChannelToUpdate;
            }

            hal.USB.ShutdownInterruptMonitor();

            // A copy is taken so that workers removing channels never change the caller's list.
            chanList = new ArrayList(channels);

            erase = false;
            // The boot-prom jump and the per-channel work run on the pool; this call returns
            // Success as soon as the work is queued, and the outcome is reported only through the
            // trace log and the completion events.
            ThreadPool.UnsafeQueueUserWorkItem(programPromsStart, null);

            return SpiderUpdaterError.Success;

        }

        /// <summary>
        /// Same flow as ProgramProms, but with erase set so every worker erases its proms instead
        /// of writing them.
        /// </summary>
        public SpiderUpdaterError EraseProms(ArrayList channels)
        {
            if (isBusy)
            {
                TraceQueue.Trace("Spyder Updater is Busy, can't perform new actions until done ", TracingLevel.Error, this);
                return SpiderUpdaterError.EraseError;
            }

            if (channels == null || channels.Count == 0)
            {
                return SpiderUpdaterError.NoChannelToUpdate;
            }

            hal.USB.ShutdownInterruptMonitor();
            chanList = new ArrayList(channels);

            erase = true;

            ThreadPool.UnsafeQueueUserWorkItem(programPromsStart, null);

            return SpiderUpdaterError.Success;

        }

        /// <summary>
        /// returns all the output and input channels
        /// </summary>
        /// <returns></returns>
        public ArrayList GetAllChannels()
        {
            // Holds non-background layers and outputs on hal's current frame, in that order, then
            // hal itself for the control module; this local shadows the chanList field.
            ArrayList chanList = new ArrayList();

            foreach (LayerBase layer1 in hal.Layers)
            {
                LayerSpider layer = (LayerSpider)layer1;

                if (!layer.IsBackground && hal.FrameID == layer.FrameID)
                {
                    chanList.Add(layer);
                }
            }
            foreach (OutputBase output1 in hal.Outputs)
            {
                if (hal.FrameID == output1.FrameID)
                {
                    // Outputs are cast to IDataIOChannel so every entry can be handled through
                    // that interface; the cast requires each output on the frame to implement it.
                    chanList.Add((IDataIOChannel) output1);
                }
            }

            chanList.Add(hal);
            
            return chanList;
        }

        /// <summary>
        /// returns the input and output channels and the control module for which an update is available
        /// </summary>
        /// <returns></returns>
        public ArrayList GetChannelsWithUpdateAvailable()
        {
            ArrayList chanList = new ArrayList();
            
            foreach (LayerBase layer1 in hal.Layers)
            {
                LayerSpider layer = (LayerSpider)layer1;

                if (!layer.IsBackground && hal.FrameID == layer.FrameID &&
                    hal.UpdateAvailable(layer.FrameID,layer.PortID))
                {
                    chanList.Add(layer);
                }
            }
            foreach (OutputBase output1 in hal.Outputs)
            {
                
                if (hal.FrameID == output1.FrameID &&
                    hal.UpdateAvailable(output1.FrameID, output1.PortID))
                {
                    chanList.Add((IDataIOChannel)output1);
                }
            }

            // The control module is checked at port 0 of the current frame.
            if (hal.UpdateAvailable(hal.FrameID,0))
            {
                chanList.Add(hal);
            }

            return chanList;
        }

        /// <summary>
        /// calls read all packets on all input channels and outputs.
        /// </summary>
        public void ReInitAllChannels()
        {
            if (isBusy)
            {
                TraceQueue.Trace("Spyder Updater is Busy, can't perform new actions until done ", TracingLevel.Error, this);
                return;
            }

            ArrayList chanList = GetAllChannels();

            foreach (IDataIOChannel chan in chanList)
            {
                // Re-reads the packets of every channel. Like the other entry points, it does
                // nothing while a run is in progress.
                chan.ReadAllPackets();
            }
        }

        /// <summary>
        /// reboots all non control modules so they are running in main proms
        /// </summary>
        public void JumpNonControlModulesToMainProms()
        {
            if (isBusy)
            {
                TraceQueue.Trace("Spyder Updater is Busy, can't perform new actions until done ", TracingLevel.Error, this);
                return;
            }

            TraceQueue.Trace("Jumping All Modules into Main Proms");

            // Stale packets are dropped before the modules are queried so the ident list reflects
            // only current replies.
            hal.USB.ClearInPackets();

            ArrayList identPackets = hal.USB.QueryModules(hal.FrameID);
            hal.USB.EnableReceivers(false);
            foreach (IdentPacket ident in identPackets)
            {
                // Only the modules that answered the query are reset; the control board itself is
                // not reset here, unlike in jumpToMainProms.
                hal.ResetFPGA(hal.FrameID, ident.PortID);
            }

            TraceQueue.Trace("Waiting for boot into Main Proms");
            System.Threading.Thread.Sleep(DataIOProcessor.Settings.UpdaterDelayForJumpToMainProms);

            hal.USB.ClearInPackets();

            hal.USB.InitializeAllPacketHeaders();

            TraceQueue.Trace("Checking if Running in Main Proms ", TracingLevel.Information);

            hal.USB.PrintIdentFromModules(hal.FrameID);

        }

        void jumpToBootProms()
        {
            TraceQueue.Trace("Jumping All Modules into Boot Proms");

            // Setting DisableMainBoot before resetting the control board makes the modules come up
            // in boot proms.
            hal.USB.DisableMainBoot = true;
            // wait for little to just let the packet get transfered.
            System.Threading.Thread.Sleep(10);
            hal.USB.ResetControlBoard();

            
            TraceQueue.Trace("Waiting for Boot into Boot Proms ");
            System.Threading.Thread.Sleep(DataIOProcessor.Settings.UpdaterDelayForJumpToBootProms );

            // Packets that arrived during the reboot are discarded and headers rebuilt before any
            // module is queried.
            hal.USB.ClearInPackets();

            hal.USB.InitializeAllPacketHeaders();

            hal.USB.PrintIdentFromModules(0);

            #region verification

            // Verification only logs: a channel whose ident cannot be read is traced and left out,
            // and programming goes on regardless.
            ArrayList channels = GetAllChannels();
            ArrayList identList = new ArrayList();

            for (int i = 0; i < channels.Count; i++)
            {
                IDataIOChannel chan = ((IDataIOChannel)channels[i]);
                
                SpyderIdentPacket ident = new SpyderIdentPacket();                

                bool ret = this.hal.USB.GetPacket(ident, chan.FrameID, chan.PortID, PacketType.Ident, 0, 0, 0);

                if (!ret)
                {
                    TraceQueue.Trace("Error Getting Ident Packet from Frame " + chan.FrameID + " Port " + chan.PortID);
                }
                else
                {
                    identList.Add(ident);
                }
            }


            #endregion



            TraceQueue.Trace("Loading Idents from modules",TracingLevel.Information);

            foreach (SpyderIdentPacket ident in identList)
            {
                TraceQueue.Trace("Ident on Port " + ident.PortID + " HWVer: " + ident.VirtualHardwareVersion + " FWVer: " + ident.FirmwareVersion);
            }

            TraceQueue.Trace("Poll of Idents Completed ",TracingLevel.Success);

            TraceQueue.Trace("Running in Boot Proms ",TracingLevel.Success);
        }

        void jumpToMainProms()
        {
            TraceQueue.Trace("Jumping All Modules into Main Proms");

            // Clearing DisableMainBoot lets the control board boot its main proms on reset; the
            // other modules are then reset one by one.
            hal.USB.DisableMainBoot = false;
            // wait for little to just let the packet get transfered.
            System.Threading.Thread.Sleep(10);
            hal.USB.ResetControlBoard();

            System.Threading.Thread.Sleep(DataIOProcessor.Settings.UpdaterDelayForJumpToMainProms);
            
            hal.USB.ClearInPackets();

            ArrayList channels = GetAllChannels();

            foreach(IDataIOChannel chan in channels)
            {
                // HALSpider stands for the control module, already rebooted by ResetControlBoard,
                // so only the other channels get an FPGA reset.
                if (!(chan is HALSpider ))
                {
                    hal.ResetFPGA(chan.FrameID, chan.PortID);
                }
            }

            TraceQueue.Trace("Waiting for boot into Main Proms");
            System.Threading.Thread.Sleep(DataIOProcessor.Settings.UpdaterDelayForJumpToMainProms);

            hal.USB.ClearInPackets();
            hal.USB.InitializeAllPacketHeaders();

            hal.USB.PrintIdentFromModules(((SpiderFrame)(hal.Frames[0])).FrameID);

            


            #region verification

            bool allGood = true;
            foreach (IDataIOChannel chan in channels)
            {
                // Any channel that still reports an update available counts as a failure, whatever
                // its ident shows; the ident only decides which message is logged, and either
                // version below 10 is logged as still running boot proms.
                if (hal.UpdateAvailable(chan.FrameID, chan.PortID))
                {
                    SpyderIdentPacket ident = hal.USB.GetSpyderIdent(chan.FrameID, chan.PortID);

                    if (ident != null)
                    {
                        if (ident.VirtualHardwareVersion < 10 ||
                            ident.FirmwareVersion < 10)
                        {
                            TraceQueue.Trace("Module at Port " + chan.PortID + " is running in boot proms", TracingLevel.Error);
                        }
                        else
                        {
                            TraceQueue.Trace("Module at Port " + chan.PortID + " is running VHWVer: " + ident.VirtualHardwareVersion + "FWVer: " + ident.FirmwareVersion, TracingLevel.Error);
                        }
                    }
                    else
                    {
                        TraceQueue.Trace("Module at Port " + chan.PortID + " Failed to update, no ident received after update", TracingLevel.Error);
                    }

                    allGood = false;
                }
            }

            if (allGood)
            {
                TraceQueue.Trace("Running in Main Proms ", TracingLevel.Success);
            }
            else
            {
                TraceQueue.Trace("UpdateError ",TracingLevel.Failure);
            }
            #endregion


        }

        /// <summary>
        /// Runs on a pool thread; the per-channel workers are queued only after the jump into boot
        /// proms has returned.
        /// </summary>
        void programPromsStart(object obj)
        {
            jumpToBootProms();
            programAllChannels();
        }

        DataIOMessage getDataIOMessage(IDataIOChannel channel, DataIOAction action, ushort hwVer, int promID)
        {
            ModuleType type;

            // The first matching type wins; any other type gets null, but getPromInfo gives such
            // channels no proms, so programSingleChannel never asks for one.
            if (channel is HALSpider)
            {
                type = ModuleType.Control8x;
            }
            else if (channel is LayerSpider)
            {
                type = ModuleType.Input;
            }
            else if (channel is OutputSpider)
            {
                type = ModuleType.Output;
            }
            else if (channel is OutputDX4Spider)
            {
                type = ModuleType.OutputDX4;
            }
            else
            {
                return null;
            }

            // promID arrives as 100 plus the prom index and the file lookup takes the index back:
            // promID 101 asks for file index 1 for that module type and hardware version.
            return new DataIOMessage(action, channel, hal.GetBinaryFileName(type, 'F', hwVer, (ushort)(promID-100)), promID );
        }

        bool getPromInfo(IDataIOChannel channel, out int promCount, out SpyderIdentPacket ident)
        {
            promCount = 0;

            // Control, input and plain output modules have two proms and DX4 outputs three; any
            // other type keeps zero.
            if ( channel is HALSpider ||
                 channel is LayerSpider ||
                 channel is OutputSpider)
            {
                promCount = 2;
            }
            else if (channel is OutputDX4Spider)
            {
                promCount = 3;
            }

            ident = hal.USB.GetSpyderIdent(channel.FrameID, channel.PortID);

            // A channel is skipped when its ident cannot be read or its type has no proms; the
            // ident supplies the hardware version used for file names.
            if (ident == null ||  promCount == 0)
                return false;
            else
                return true;

        }

        void programSingleChannel(object obj)
        {
            bool done = false;

            if (obj is IDataIOChannel)
            {
                IDataIOChannel chan = obj as IDataIOChannel;
            
                List<DataIOMessage> dataIOList = new List<DataIOMessage>();
                    
                int promCount;
                SpyderIdentPacket ident;

                bool ret = getPromInfo(chan, out promCount, out ident);

                // A skipped channel must still be removed from chanList, otherwise the list never
                // empties and the run never completes. If it is the last one, it goes on with no
                // prom to write and finishes the run below.
                if ( ret == false )
                {
                    lock (chanLock)
                    if ( chanList.Contains(chan) )
                    {
                        // Count is read before Remove, so done is true only for the worker taking
                        // the last channel out.
                        done = chanList.Count == 1;
                        chanList.Remove(chan);            
                    }
                    if (!done)
                        return;
                    // With done set and promCount zero, both loops below do nothing and the worker
                    // goes straight to the final jump; ident may be null here, which is harmless
                    // because it is not read.
                    promCount = 0;
                }

                // For a DX4 output, promCount 3 builds messages for promIDs 100, 101 and 102.
                for (int promID =0; promID < promCount; promID++)
                {		
                    DataIOMessage msg = getDataIOMessage(chan, DataIOAction.WriteProm,ident.HardwareVersion, 100+ promID);

                    if (erase)
                    {
                        // In erase mode the file name is cleared; the message still names the
                        // channel and prom for ErasePromNoThreading.
                        msg.FileName = "";
                    }

                    dataIOList.Add(msg );
                }

                foreach(DataIOMessage msg in dataIOList)
                {
                    if (erase)
                    {
                        DataIOProcessor.ErasePromNoThreading(msg);
                    }
                    else
                    {
                        DataIOProcessor.WritePromNoThreading(msg);

                        // verification after programming
                        if (hal.ConfigFile.VerifyPromsAfterProgram)
                        {
                            // Verification runs only when the config file asks for it, right after
                            // each prom is written.
                            DataIOProcessor.VerifyPromNoThreading(msg);
                        }
                    

                    }
                }
               
                // Removal and the last-channel test happen together under chanLock so only one
                // worker sees the list go from one entry to none.
                lock (chanLock)
                if (chanList.Contains(chan))
                {
                    done = chanList.Count == 1;
                    chanList.Remove(chan);            
                }
             
            }

            // Only the worker that removed the last channel from the list runs the final jump.
            if (done)
            {

                TraceQueue.Trace("Mass Programming of prom 1 Complete",TracingLevel.Information);

                jumpToMainProms();

                TraceQueue.Trace("Mass Prom Program Completed",TracingLevel.Success);

                hal.USB.StartInterruptMonitor();

                // The completion event fires on this pool thread after the jump to main proms,
                // whatever its verification logged.
                if (!erase && programmingComplete != null)
                {
                    programmingComplete(this, EventArgs.Empty);
                }

                if (erase && eraseComplete != null)
                {
                    eraseComplete(this, EventArgs.Empty);
                }
               
            }

        }

        void programAllChannels()
        {

                        
            // Workers queued here remove entries from chanList while this loop runs, so the loop
            // walks a copy; enumerating the live ArrayList could throw once it changes.
            foreach (IDataIOChannel chan in new ArrayList(chanList))
            {
                
                ThreadPool.UnsafeQueueUserWorkItem(programSingleChannel, chan);
            }

        }
    }
}
