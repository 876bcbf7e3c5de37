/*
 * Forwards machine control requests to the machine HAL obtained from a SystemMgrClient for a given
 * AccessType. Startup stores the client and Shutdown drops it. Between those calls, each public
 * method traces its call, checks that the client and its HAL for that access type exist, validates
 * its arguments (ports must be 0 to 7), then makes one HAL call. Exceptions from the forwarded
 * call are traced as warnings and swallowed, and the method yields null, an empty list or nothing.
 * GetClips builds on GetMachine to confirm the machine before requesting clips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Peripherals;
using Vista.Peripherals.MachineControl;

namespace Vista.SystemManager.Net
{
    /// <summary>
    /// Its only state is the client reference, so after Shutdown it works again once Startup is
    /// given a client.
    /// </summary>
    public class SystemMachineMgr
    {
        /// <summary>
        /// Null before Startup and after Shutdown; while it is null, every public method stops with
        /// a warning.
        /// </summary>
        private SystemMgrClient smc = null;

        /// <summary>
        /// Gate used by every public method. It returns false, each case with its own warning, when
        /// there is no client or when GetMachineHal(t) returns null. Callers fetch the HAL again
        /// for the actual call, so it is not held between the check and the use.
        /// </summary>
        private bool machineHalRunning(AccessType t)
        {
            if (this.smc == null)
            {
                this.trace("SystemMgrClient is not running.  Machine related call cancelled.", TracingLevel.Warning);
                return false;
            }
            if (this.smc.GetMachineHal(t) == null)
            {
                this.trace("Machine HAL is not enabled.  Machine related call cancelled.", TracingLevel.Warning);
                return false;
            }
            return true;
        }

        public SystemMachineMgr()
        {
        }

        private void trace(string message, TracingLevel level)
        {
            TraceQueue.Trace(message, level, this);
        }


        /// <summary>
        /// Only stores the client; passing null leaves every call disabled.
        /// </summary>
        public void Startup(SystemMgrClient smc)
        {
            this.smc = smc;
        }


        public void Shutdown()
        {
            this.smc = null;
        }



        /// <summary>
        /// A null machine or a port outside 0 to 7 is rejected before the HAL is touched. For
        /// example, port 8 is refused and port 7 is accepted.
        /// </summary>
        public void AddMachine(AccessType t, MachineData machine)
        {
            this.trace("MachineManager call to AddMachine", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return;

            if (machine == null || machine.Port < 0 || machine.Port > 7)
            {
                this.trace("Invalid machine passed to AddMachine.  Exiting.", TracingLevel.Warning);
                return;
            }

            try
            {
                // Send the machine to Machine HAL.
                this.smc.GetMachineHal(t).AddMachine(machine);
            }
            catch
            {
                // Only the fact of failure is traced, not the exception details.
                this.trace("Exception in AddMachine.", TracingLevel.Warning);
                return;
            }
        }


        /// <summary>
        /// Uses the same 0 to 7 port range as AddMachine.
        /// </summary>
        public void RemoveMachine(AccessType t, int machinePort)
        {
            this.trace("MachineManager call to RemoveMachine", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return;

            if (machinePort < 0 || machinePort > 7)
            {
                this.trace("Invalid machine passed to RemoveMachine.  Exiting.", TracingLevel.Warning);
                return;
            }

            try
            {
                // Remove the machine from Machine HAL.
                this.smc.GetMachineHal(t).RemoveMachine(machinePort);
            }
            catch
            {
                this.trace("Exception in RemoveMachine.", TracingLevel.Warning);
                return;
            }
        }


        public void ClearMachines(AccessType t)
        {
            // Needs no argument checks; it asks the HAL for this access type to clear its
            // machines.
            this.trace("MachineManager call to ClearMachines", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return;

            try
            {
                // Clear all machines from Machine HAL.
                this.smc.GetMachineHal(t).ClearMachines();
            }
            catch
            {
                this.trace("Exception in ClearMachines.", TracingLevel.Warning);
                return;
            }
        }


        /// <summary>
        /// Returns null for every failure: no client, no HAL, bad port or a HAL exception. Callers
        /// cannot tell these cases apart from a port with no machine.
        /// </summary>
        public MachineData GetMachine(AccessType t, int machinePort)
        {
            this.trace("MachineManager call to GetMachine", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return null;

            if (machinePort < 0 || machinePort > 7)
            {
                this.trace("Invalid machinePort passed to GetMachine.  Exiting.", TracingLevel.Warning);
                return null;
            }

            try
            {
                // Get machine from Machine HAL.
                return this.smc.GetMachineHal(t).GetMachineData(machinePort);
            }
            catch
            {
                this.trace("Exception in GetMachine.", TracingLevel.Warning);
                return null;
            }
        }


        /// <summary>
        /// Returns the Values of the collection from GetMachinesData; any failure yields a new
        /// empty list rather than null.
        /// </summary>
        public IEnumerable<MachineData> GetMachines(AccessType t)
        {
            this.trace("MachineManager call to GetMachines", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return new List<MachineData>();

            try
            {
                // Get machines from Machine HAL.
                return this.smc.GetMachineHal(t).GetMachinesData().Values;
            }
            catch
            {
                this.trace("Exception in GetMachines.", TracingLevel.Warning);
                return new List<MachineData>();
            }
        }


        /// <summary>
        /// Returns null on any failed check or HAL exception, like GetMachine.
        /// </summary>
        public TimeCode GetTime(AccessType t, int machinePort)
        {
            this.trace("MachineManager call to GetTime", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return null;

            if (machinePort < 0 || machinePort > 7)
            {
                this.trace("Invalid machinePort passed to GetTime.  Exiting.", TracingLevel.Warning);
                return null;
            }

            try
            {
                // Get machine time from Machine HAL.
                return this.smc.GetMachineHal(t).GetMachineTime(machinePort);
            }
            catch
            {
                this.trace("Exception calling GetTime in SystemMachineMgr.", TracingLevel.Warning);
                return null;
            }
        }


        /// <summary>
        /// Returns null on any failed check or HAL exception, like GetTime.
        /// </summary>
        public MachineStatus GetStatus(AccessType t, int machinePort)
        {
            this.trace("MachineManager call to GetStatus", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return null;

            if (machinePort < 0 || machinePort > 7)
            {
                this.trace("Invalid machinePort passed to GetStatus.  Exiting.", TracingLevel.Warning);
                return null;
            }

            try
            {
                // Get machine status from Machine HAL.
                return this.smc.GetMachineHal(t).GetMachineStatus(machinePort);
            }
            catch
            {
                this.trace("Exception calling GetStatus in SystemMachineMgr.", TracingLevel.Warning);
                return null;
            }
        }


        /// <summary>
        /// Handles transport commands that may take a TimeCode. cueTo is read only for CueTo, which
        /// requires it to be non-null, and machineFlags go to the HAL unchanged. Shuttle is not
        /// handled in this overload and falls to the default branch.
        /// </summary>
        public void MachineCommand(AccessType t, MachineCommand command, ushort machineFlags, TimeCode cueTo)
        {
            this.trace("MachineManager call to MachineCommand", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return;

            if (command == Vista.Peripherals.MachineCommand.CueTo && cueTo == null)
            {
                this.trace("Cannot call MachineCommand because specified cue time was null.", TracingLevel.Warning);
                return;
            }

            try
            {
                switch (command)
                {
                    case Vista.Peripherals.MachineCommand.FastForward:
                        this.smc.GetMachineHal(t).FastForward(machineFlags);
                        break;
                    
                    case Vista.Peripherals.MachineCommand.CueTo:
                        this.smc.GetMachineHal(t).Cue(machineFlags, cueTo);
                        break;

                    case Vista.Peripherals.MachineCommand.Play:
                        this.smc.GetMachineHal(t).Play(machineFlags);
                        break;
                    
                    case Vista.Peripherals.MachineCommand.Rewind:
                        this.smc.GetMachineHal(t).Rewind(machineFlags);
                        break;
                    
                    case Vista.Peripherals.MachineCommand.Still:
                        this.smc.GetMachineHal(t).Still(machineFlags);
                        break;
                    
                    case Vista.Peripherals.MachineCommand.Stop:
                        this.smc.GetMachineHal(t).Stop(machineFlags);
                        break;

                    // Commands not listed, Shuttle among them, are traced and ignored.
                    default:
                        this.trace("MachineCommand not supported.", TracingLevel.Warning);
                        break;
                }
            }
            catch
            {
                this.trace("Exception calling MachineCommand in SystemMachineMgr.", TracingLevel.Warning);
            }
        }


        /// <summary>
        /// Handles only Shuttle. The HAL receives Multiplier first and flags second, the reverse of
        /// this method's parameter order.
        /// </summary>
        public void MachineCommand(AccessType t, MachineCommand command, ushort machineFlags, int Multiplier)
        {
            this.trace("MachineManager call to MachineCommand", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return;

            try
            {
                switch (command)
                {
                    case Vista.Peripherals.MachineCommand.Shuttle:
                        this.smc.GetMachineHal(t).Shuttle(Multiplier, machineFlags);
                        break;

                    default:
                        this.trace("MachineCommand not supported.", TracingLevel.Warning);
                        break;
                }
            }
            catch
            {
                this.trace("Exception calling MachineCommand in SystemMachineMgr.", TracingLevel.Warning);
            }
        }




        /// <summary>
        /// For Remote or Both, the client must also be connected; otherwise an empty list comes
        /// back. Both branches make the same HAL call and differ only in that check and the warning
        /// text. The HAL's string array is copied into a new ArrayList, so two names give a
        /// two-element list.
        /// </summary>
        public ArrayList GetMachineTypes(AccessType t)
        {
            this.trace("MachineManager call to GetMachineTypes", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return new ArrayList(1);

            if (t == AccessType.Remote || t == AccessType.Both)
            {
                // Returns an empty list, not null, when the client is disconnected.
                if (!this.smc.IsConnected)
                    return new ArrayList();

                try
                {
                    ArrayList returnMe = new ArrayList();
                    string[] machineTypes = this.smc.GetMachineHal(t).GetMachineTypes();
                    foreach (string type in machineTypes)
                    {
                        returnMe.Add(type);
                    }
                    return returnMe;
                }
                catch
                {
                    this.trace("Failed to get remote list in GetMachineTypes", TracingLevel.Warning);
                    return new ArrayList(1);
                }
            }

            // access type is local
            try
            {
                // Request machine types from Machine HAL
                ArrayList returnMe = new ArrayList();
                string[] machineTypes = this.smc.GetMachineHal(t).GetMachineTypes();
                foreach (string type in machineTypes)
                {
                    returnMe.Add(type);
                }
                return returnMe;
            }
            catch
            {
                this.trace("Failed to get local list in GetMachineTypes.", TracingLevel.Warning);
                return new ArrayList();
            }
        }


        /// <summary>
        /// Calls GetMachine, which repeats the HAL and port checks, to confirm that a machine
        /// exists on the port and is clip controlled before asking for clips. Every failed check
        /// returns null.
        /// </summary>
        public ArrayList GetClips(AccessType t, int machinePort, string path)
        {
            this.trace("MachineManager call to GetClips", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return null;

            if (machinePort < 0 || machinePort > 7)
            {
                this.trace("Invalid machinePort passed to GetClips.  Exiting.", TracingLevel.Warning);
                return null;
            }

            // If the machine is null or not clip controlled, we can't proceed.
            MachineData machine = GetMachine(t, machinePort);
            if (machine == null)
            {
                this.trace("Machine on specified port ID was not found.  Exiting.", TracingLevel.Warning);
                return null;
            }

            if (!machine.IsClipControlled)
            {
                this.trace("Unable to retrieve a list of machine clips, because the specified machine does not support clip control.", TracingLevel.Warning);
                return null;
            }

            // We need a valid path.
            if (path == null || path.Length == 0)
                path = "/";

            try
            {
                // Request machine clips from Machine HAL
                string[] clips = this.smc.GetMachineHal(t).GetClips(machinePort, path);
                // A null or empty result from the HAL is reported as null, not as an empty list.
                if (clips == null || clips.Length == 0)
                    return null;

                ArrayList clipList = new ArrayList(clips.Length);
                foreach (string clip in clips)
                {
                    clipList.Add(clip);
                }

                return clipList;
            }
            catch
            {
                this.trace("Exception calling GetClips in SystemMachineMgr.", TracingLevel.Warning);
                return null;
            }
        }


        /// <summary>
        /// Checks only the clip name; machineFlags go to the HAL unchanged.
        /// </summary>
        public void LoadClip(AccessType t, ushort machineFlags, string clipName)
        {
            this.trace("MachineManager call to LoadClip", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return;

            if (clipName == null || clipName.Length == 0)
            {
                this.trace("Unable to load clip, because no clip was specified.", TracingLevel.Warning);
                return;
            }

            try
            {
                // Load the machine's clip.
                this.smc.GetMachineHal(t).LoadClip(machineFlags, clipName);
            }
            catch
            {
                this.trace("Exception calling LoadClip in SystemMachineMgr.", TracingLevel.Warning);
            }
        }


        /// <summary>
        /// An ArrayList of FenvoRix.PlayItem Objects
        /// </summary>
        public void PlayItemJump(AccessType t, ArrayList playItems, int seconds)
        {
            this.trace("MachineManager call to PlayItemJump", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return;

            if (playItems == null || playItems.Count == 0)
            {
                this.trace("Unable to process PlayItemJump, because supplied playItem list was null or empty.", TracingLevel.Warning);
                return;
            }

            try
            {
                // The ArrayList is converted to a PlayItem array inside the try, so an element of
                // another type raises InvalidCastException, which is traced with its message.
                // seconds goes to the HAL's Cue along with the items.
                this.smc.GetMachineHal(t).Cue(seconds, (FenvoRix.PlayItem[])playItems.ToArray(typeof(FenvoRix.PlayItem)));
            }
            catch (Exception e)
            {
                this.trace("Eception in PlayItemJump: " + e.Message, TracingLevel.Warning);
            }
        }


        /// <summary>
        /// An ArrayList of FenvoRix.PlayItem Objects
        /// </summary>
        public void PlayItemCommand(AccessType t, MachineCommand command, ArrayList playItems)
        {
            this.trace("MachineManager call to PlayItemCommand", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return;

            if (playItems == null || playItems.Count == 0)
            {
                this.trace("Unable to process PlayItemCommand, because supplied playItem list was null or empty.", TracingLevel.Warning);
                return;
            }

            // This conversion runs outside any try, so an element that is not a PlayItem throws
            // InvalidCastException to the caller. The params overload then repeats the HAL check
            // and the empty check.
            this.PlayItemCommand(t, command, (FenvoRix.PlayItem[])playItems.ToArray(typeof(FenvoRix.PlayItem)));
        }


        /// <summary>
        /// An Array of FenvoRix.PlayItem Objects
        /// </summary>
        public void PlayItemCommand(AccessType t, MachineCommand command, params FenvoRix.PlayItem[] playItems)
        {
            this.trace("MachineManager call to PlayItemCommand", TracingLevel.Information);

            if (!this.machineHalRunning(t))
                return;

            // Calling with no items gives an empty params array, which is refused here like null.
            if (playItems == null || playItems.Length == 0)
            {
                this.trace("Unable to process PlayItemCommand, because supplied playItem list was null", TracingLevel.Warning);
                return;
            }

            try
            {
                // For play items, only Play, Stop and CueTo are supported. CueTo here takes no
                // time code, unlike the machine-flags overload.
                switch (command)
                {
                    case Vista.Peripherals.MachineCommand.Play:
                        this.smc.GetMachineHal(t).Play(playItems);
                        break;
                    
                    case Vista.Peripherals.MachineCommand.Stop:
                        this.smc.GetMachineHal(t).Stop(playItems);
                        break;

                    case Vista.Peripherals.MachineCommand.CueTo:
                        this.smc.GetMachineHal(t).Cue(playItems);
                        break;

                    default:
                        this.trace("MachineCommand not supported.", TracingLevel.Warning);
                        break;
                }
            }
            catch
            {
                this.trace("Exception calling PlayItemCommand in SystemMachineMgr.", TracingLevel.Warning);
            }
        }
    }
}
