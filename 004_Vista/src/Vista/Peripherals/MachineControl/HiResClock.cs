using System;
using FenvoRix;
using Vista.SystemManager;
using Vista.SystemManager.Net;

namespace Vista.Peripherals.MachineControl
{
    /// <summary>
    /// A high-resolution timecode class.  Requires the SystemMgrClient object to poll the hardware for the latest timecode data.
    /// </summary>
    public class HiResClock
    {
        /// <summary>
        /// One bad update is tolerated. GetTime treats a single failure as stale, while GetStatus
        /// needs more than one.
        /// </summary>
        private const int MAX_FAIL_COUNT = 1;

        private FieldRate fieldRate;

        private SystemMgrClient smc;
        /// <summary>
        /// Counts data updates that arrived with a missing time or status; it is reset by the first
        /// good one.
        /// </summary>
        private int failCount; // we fail slowly
        private TimeCode lastTime;
        private MachineStatus lastStatus;

        private object syncLock = new object();
        /// <summary>
        /// dataLock guards lastTime, lastStatus and fieldRate against updates arriving on the
        /// drawing-data and thread-pool threads.
        /// </summary>
        private object dataLock = new object();


        #region Public Properties

        private int __port = -1;

        public HiResClock()
        {
            lastStatus = new MachineStatus();
            lastTime = new TimeCode();
        }

        /// <summary>
        /// Must be called to startup the HiResClock component.
        /// </summary>
        /// <param name="smc"></param>
        public void Startup(SystemMgrClient smc)
        {
            // A repeat call unhooks any earlier client first, so handlers are never attached
            // twice.
            Shutdown();
            this.smc = smc;
            if (smc != null)
            {
                smc.LocalDrawingUpdate += new DrawingDataUpdateHandler(smc_LocalDrawingUpdate);
                smc.RemoteDrawingUpdate += new DrawingDataUpdateHandler(smc_RemoteDrawingUpdate);
            }
        }

        /// <summary>
        /// Should be called to shutdown the component.
        /// </summary>
        public void Shutdown()
        {
            if (smc != null)
            {
                smc.LocalDrawingUpdate -= new DrawingDataUpdateHandler(smc_LocalDrawingUpdate);
                smc.RemoteDrawingUpdate -= new DrawingDataUpdateHandler(smc_RemoteDrawingUpdate);
                smc = null;
            }
            // Resetting the port clears the stored time and status.
            Port = -1;
        }

        /// <summary>
        /// Sets the port to poll for the machine information
        /// </summary>
        public int Port
        {
            get { return __port; }
            set
            {
                int lastPort = __port;
                // Only ports 0 to 7 are valid; anything else turns polling off.
                if (value < 0 || value > 7) // -1 allows for this timer to be shutdown
                {
                    __port = -1;
                }
                else
                    __port = value;
                // This compares the requested value, so an out-of-range value that leaves -1
                // unchanged still resets the state.
                if (lastPort != value)
                {
                    lastTime = new TimeCode();// reset time status
                    lastStatus = new MachineStatus();
                }
                sync();
            }
        }

        protected ushort machineFlags
        {
            get
            {
                if (Port == -1) return 0;
                // Example: port 3 gives flags 0x0008.
                return (ushort)(1 << Port);
            }
        }


        #endregion Public Properties

        #region Protected Methods

        protected void sync()
        {
            SystemMgrClient client = smc;
            if (client != null)
            {
                sync(client.GetDrawingData(client.CurrentAccessType));
            }
        }

        /// <summary>
        /// Called to synchronize the clock's machine time and status to the current drawing data.
        /// </summary>
        /// <param name="data">The drawing data.</param>
        protected void sync(DrawingData data)
        {
            DrawingDataMachine ddm = null;
            // data must not be null here, because it is enumerated before the null check below.
            foreach (DrawingDataMachine _ddm in data.Machines)
            {
                if (_ddm.Port == Port) // Found our machine
                {
                    ddm = _ddm;
                    break;
                }
            }

            // With no matching machine the clock reads stopped at zero.
            if (Port < 0 || Port > 7 || smc == null || ddm == null)
            {
                lock (dataLock)
                {
                    lastStatus.CopyFrom(new MachineStatus());
                    lastStatus.Stopped = true;
                    lastTime.CopyFrom(new TimeCode(0, 0, 0, 0));
                }
                return;
            }

            MachineStatus status = ddm.Status;
            TimeCode time = ddm.Time;
            if (time != null && status != null && data != null) // good data
            {
                lock (dataLock)
                {
                    fieldRate = time.FPS;
                    lastTime.CopyFrom(time);
                    lastStatus.CopyFrom(status);
                    failCount = 0;
                }
            }
            else
                failCount++;
        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Based upon the last received data, gets the time of the specified machine.  Used when the clock is not synchronized to the received timecode.
        /// </summary>
        public TimeCode GetTime()
        {
            if (Port < 0 || Port > 7 || smc == null)
                return null;

            // While playing on fresh data a locked copy is returned; otherwise the shared instance
            // is returned, and callers must not change it.
            if (failCount < MAX_FAIL_COUNT && lastStatus.Playing)
            {
                TimeCode time = new TimeCode();
                lock (dataLock)
                {
                    time.CopyFrom(lastTime);
                }
                return time;
            }
            else
                return lastTime;
        }

        public MachineStatus GetStatus()
        {
            MachineStatus s = new MachineStatus();
            // A single failure still reports the last status; only two or more report stopped.
            if (failCount > MAX_FAIL_COUNT || lastStatus == null)
            {
                s.Stopped = true;
                return s;
            }
            lock (dataLock)
            {
                s.CopyFrom(lastStatus);
            }
            return s;
        }

        #endregion Public Methods

        #region Command Methods

        private int[] getMachinePorts(ushort MachineFlags)
        {
            System.Collections.ArrayList t = new System.Collections.ArrayList();
            // Only the low 8 bits are examined, matching ports 0 to 7.
            for (int i = 0; i < 8; i++)
                if ((MachineFlags & 1 << i) > 0)
                    t.Add(i);
            if (t.Count > 0)
                return (int[])t.ToArray(typeof(int));
            return new int[] { };
        }

        /// <summary>
        /// Cues the machines in the flags to the specified timecode.
        /// </summary>
        /// <param name="Flags"></param>
        /// <param name="Timecode"></param>
        public void Cue(ushort Flags, TimeCode Timecode)
        {
            if (smc != null && Flags > 0)
            {
                // Commands run on the thread pool so the caller does not block on the machine; the
                // clock then refreshes from the latest drawing data.
                SystemMgrClient client = smc;
                System.Threading.ThreadPool.QueueUserWorkItem(delegate(object state)
                {
                    client.MachineManager.MachineCommand(client.CurrentAccessType, MachineCommand.CueTo, Flags, Timecode);
                    sync();
                });
            }
        }

        /// <summary>
        /// Cues the current port machine to the timecode.
        /// </summary>
        /// <param name="Timecode"></param>
        public void Cue(TimeCode Timecode)
        {
            // When the port is -1 the flags are 0, so nothing is sent.
            Cue(machineFlags, Timecode);
        }

        /// <summary>
        /// Stops the machines of the given machine flags.
        /// </summary>
        /// <param name="MachineFlags"></param>
        public void Stop(ushort MachineFlags)
        {
            if (smc != null && MachineFlags > 0)
            {
                SystemMgrClient client = smc;
                System.Threading.ThreadPool.QueueUserWorkItem(delegate(object state)
                {
                    client.MachineManager.MachineCommand(client.CurrentAccessType, MachineCommand.Stop, MachineFlags, null);
                    sync();
                });
            }
        }

        /// <summary>
        /// Stops the current port machine of the timer.
        /// </summary>
        public void Stop()
        {
            Stop(machineFlags);
        }

        /// <summary>
        /// Puts the machines of the given machine flags in still mode
        /// </summary>
        /// <param name="MachineFlags"></param>
        public void Still(ushort MachineFlags)
        {
            if (smc != null && MachineFlags > 0)
            {
                SystemMgrClient client = smc;
                System.Threading.ThreadPool.QueueUserWorkItem(delegate(object state)
                {
                    client.MachineManager.MachineCommand(client.CurrentAccessType, MachineCommand.Still, MachineFlags, null);
                    sync();
                });
            }
        }

        /// <summary>
        /// Puts the current port machine in still mode.
        /// </summary>
        public void Still()
        {
            Still(machineFlags);
        }

        /// <summary>
        /// Puts all machines of the given machine flags into play
        /// </summary>
        /// <param name="MachineFlags"></param>
        public void Play(ushort MachineFlags)
        {
            if (smc != null && MachineFlags > 0)
            {
                SystemMgrClient client = smc;
                System.Threading.ThreadPool.QueueUserWorkItem(delegate(object state)
                {
                    client.MachineManager.MachineCommand(client.CurrentAccessType, MachineCommand.Play, MachineFlags, null);
                    sync();
                });
            }
        }

        /// <summary>
        /// Puts the current port machine into play mode.
        /// </summary>
        public void Play()
        {
            Play(machineFlags);
        }

        /// <summary>
        /// Puts all machines of the given machine flags in fast forward mode
        /// </summary>
        /// <param name="MachineFlags"></param>
        public void FastForward(ushort MachineFlags)
        {
            if (smc != null && MachineFlags > 0)
            {
                SystemMgrClient client = smc;
                System.Threading.ThreadPool.QueueUserWorkItem(delegate(object state)
                {
                    client.MachineManager.MachineCommand(client.CurrentAccessType, MachineCommand.FastForward, MachineFlags, null);
                    sync();
                });
            }
        }

        /// <summary>
        /// Puts the current port machine in fast forward mode
        /// </summary>
        public void FastForward()
        {
            FastForward(machineFlags);
        }

        /// <summary>
        /// Puts all machines of the given machine flags in rewind mode.
        /// </summary>
        /// <param name="MachineFlags"></param>
        public void Rewind(ushort MachineFlags)
        {
            if (smc != null && MachineFlags > 0)
            {
                SystemMgrClient client = smc;
                System.Threading.ThreadPool.QueueUserWorkItem(delegate(object state)
                {
                    client.MachineManager.MachineCommand(client.CurrentAccessType, MachineCommand.Rewind, MachineFlags, null);
                    sync();
                });
            }
        }

        /// <summary>
        /// Puts the current port machine in rewind mode.
        /// </summary>
        public void Rewind()
        {
            Rewind(machineFlags);
        }

        /// <summary>
        /// Shuttles the machines of the given machine flags to some multiplier.  Positive numbers are forward multipliers.  Negative numbers are rewind.
        /// </summary>
        /// <param name="Multiplier"></param>
        /// <param name="MachineFlags"></param>
        public void Shuttle(int Multiplier, ushort MachineFlags)
        {
            if (smc != null && MachineFlags > 0)
            {
                SystemMgrClient client = smc;
                System.Threading.ThreadPool.QueueUserWorkItem(delegate(object state)
                {
                    client.MachineManager.MachineCommand(client.CurrentAccessType, MachineCommand.Shuttle, MachineFlags, Multiplier);
                    sync();
                });
            }
        }

        /// <summary>
        /// Shuttles the current machine to the given multiplier. Positive numbers are forward multipliers.  Negative numbers are rewind.
        /// </summary>
        /// <param name="Multiplier"></param>
        public void Shuttle(int Multiplier)
        {
            Shuttle(Multiplier, machineFlags);
        }
        #endregion Command Methods

        #region Drawing Data Methods
        /// <summary>
        /// Synchronizes the component to the local or remote drawing data changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Vista.SystemManager.DrawingData"/> instance containing the event data.</param>
        void smc_LocalDrawingUpdate(object sender, DrawingData e)
        {
            // Local updates are used only under purely local control; remote updates are used for
            // remote and both.
            if (smc != null && smc.CurrentAccessType == AccessType.Local) // only if local controlled
                drawingDataUpdate(e);
        }

        /// <summary>
        /// Smcs the remote drawing update.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Vista.SystemManager.DrawingData"/> instance containing the event data.</param>
        void smc_RemoteDrawingUpdate(object sender, DrawingData e)
        {
            if (smc != null)
            {
                if (smc.CurrentAccessType == AccessType.Remote || smc.CurrentAccessType == AccessType.Both)
                    drawingDataUpdate(e);
            }
        }

        /// <summary>
        /// Called when [drawing data update].
        /// </summary>
        /// <param name="data">The data.</param>
        void drawingDataUpdate(DrawingData data)
        {
            sync(data);
        }

        #endregion Drawing Data Methods


    }

}
