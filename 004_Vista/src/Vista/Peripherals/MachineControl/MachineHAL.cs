using System;
using System.IO;
using System.Collections;
using System.Threading;
using System.Runtime;
using FenvoRix;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;
using System.Linq;
using System.Collections.Generic;

namespace Vista.Peripherals.MachineControl
{
    /// <summary>
    /// Maps machines to a port and provides high level (machine control) functions for controlling those machines for transport play
    /// operations (cueing, playback, stop, etc.)
    /// </summary>
    public class MachineHAL : MarshalByRefObject, IClockSourceProvider
    {
        private const int MAX_FAIL_COUNT = 1;
        private const int SYNC_RATE = 2000;
        private const int MACHINE_COUNT = 8;    // magic variable that represents the number of machines we can have connected.

        #region Private Members

        private ulong lastVirtualElapsed50;
        private ulong lastVirtualElapsed60;

        private Thread syncThread;
        private Thread pulseThread;
        private Thread monitorThread;

        private bool running;
       
        private AutoResetEvent syncEvent = new AutoResetEvent( false );
        private AutoResetEvent pulseEvent = new AutoResetEvent( false );
        private AutoResetEvent monitorEvent = new AutoResetEvent( false );
        private object lockObject = new object();

        protected object playItemListLock = new object();
        private SortedList userTriggerTimes = new SortedList();

        private SortedList<int, MachineData> machineDataList = new SortedList<int, MachineData>();

        #endregion

        #region Protected Members

        /// <summary>
        /// The underlying list of loaded virtual machines.
        /// </summary>
        protected Machine[] machines;

        /// <summary>
        /// A list of synced frames for each loaded virtual machine.
        /// </summary>
        protected ulong[] syncFrame;

        /// <summary>
        /// The Video timer that runs the show.  This timer provides the average elapsed frames per second and elapsed frame
        /// on which the sync frame point is based.
        /// </summary>
        protected VideoTimer timer;

        /// <summary>
        /// List of machines playing play items in a stop loop.  Each machine is monitored to see if the out point of the playing
        /// play item has been reached.  If so, the stored play item is removed from the list and the machine is stopped.
        /// </summary>
        protected SortedList<int, PlayItem> stopPlayItemList;

        /// <summary>
        /// The number of consecutive times a machine has failed to sync.
        /// </summary>
        protected int[] failCount;

        /// <summary>
        /// Boolean list telling whether a certain machine should be rapidly synced.  When cueing or fast forwarding and rewinding,
        /// certain machines can get caught in sync as stopped while they are actually cueing or fast winding.  The machine
        /// will be marked for a high sync.
        /// </summary>
        protected bool[] highSyncRate;

        #endregion

        #region Events

        public event FenvoRix.ClockSourceEventHandler ClockSourceUpdate;

        protected void OnClockSourceUpdate( ClockSourceEventArgs e )
        {
            if ( ClockSourceUpdate != null )
                ClockSourceUpdate( this, e );
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MachineHAL"/> class.
        /// </summary>
        public MachineHAL()
        {
            running = false;
            machines = new Machine[ MACHINE_COUNT ];
            this.highSyncRate = new bool[ 8 ];
            stopPlayItemList = new SortedList<int, PlayItem>();
            syncFrame = new ulong[ MACHINE_COUNT ];
            failCount = new int[ MACHINE_COUNT ];
        }

        #region Threading Methods

        /// <summary>
        /// Runs on its own thread. On each timer tick it sends every virtual machine one Pulse per
        /// frame elapsed since the last tick, which keeps virtual machines in step with the video
        /// timer.
        /// </summary>
        private void pulseVirtualMachines()
        {
            while ( running )
            {
                try
                {
                    // Set up the thread to wait for pulse and sleep until its been given the ok to run
                    pulseEvent.WaitOne();

                    // Shutdown sets the event to wake this thread, so running is checked again
                    // after the wait before any work is done.
                    if ( !running )
                        return;

                    ulong ef25 = timer.ElapsedFrames25hz;
                    ulong ef30 = timer.ElapsedFrames30hz;

                    for ( int i = 0; i < MACHINE_COUNT; i++ )
                    {
                        try
                        {
                            Machine m = machines[ i ];
                            IVirtualMachine virtMachine = machines[ i ] as IVirtualMachine;

                            if ( virtMachine != null && m != null )
                            {
                                ulong pulses = 0;

                                // Pulses are counted from the timer at the machine's own frame
                                // rate. A machine at any other rate gets zero pulses.
                                if ( m.FrameRate == FieldRate.NTSC )
                                {
                                    // If the timer has not advanced since the last pass, nothing
                                    // is sent, which also guards the unsigned subtraction below
                                    // against wrapping.
                                    if ( lastVirtualElapsed60 >= ef30 )
                                        continue;

                                    pulses = ef30 - lastVirtualElapsed60;
                                }
                                else if ( m.FrameRate == FieldRate.PAL )
                                {
                                    if ( lastVirtualElapsed50 >= ef25 )
                                        continue;

                                    pulses = ef25 - lastVirtualElapsed50;
                                }

                                for ( ulong j = 0; j < pulses; j++ )
                                    virtMachine.Pulse();
                            }
                        }
                        catch ( Exception ex )
                        {
                            TraceQueue.Trace( "Failed to call pulse on machine '" + i.ToString() + "': " + ex.Message, TracingLevel.Warning );
                        }
                    }

                    // The last elapsed values are shared by all machines of the same rate, so they
                    // are updated only after every machine has been pulsed for this tick.
                    lastVirtualElapsed60 = ef30;
                    lastVirtualElapsed50 = ef25;
                }
                catch ( Exception ex )
                {
                    TraceQueue.Trace( "Exception pulsing virtual machines: " + ex.Message, TracingLevel.Warning, this );
                }
            }

            TraceQueue.Trace( "Machine pulse thread exiting normally.", TracingLevel.Information, this );
        }

        /// <summary>
        /// Runs on its own thread and is woken by the timer only while play items are being
        /// monitored. It stops machines whose play item has passed its out point.
        /// </summary>
        private void playItemMonitor()
        {
            while ( running )
            {
                monitorEvent.WaitOne();

                if ( !running )
                    return;

                try
                {
                    ushort stop = 0;
                    int idx;
                    PlayItem pi;
                    int port;
                    TimeCode ptm;

                    lock ( playItemListLock )
                    {
                        // Walks backwards because removePlayItemFromMonitoringList removes entries
                        // from the list being scanned.
                        for ( idx = stopPlayItemList.Count - 1; idx >= 0; idx-- )
                        {
                            pi = stopPlayItemList.Values[ idx ];

                            // Only the first mapped machine's time is checked, so all machines of
                            // one play item are assumed to run in step.
                            port = getFirstMachine( pi.MachineFlags );

                            if ( port != -1 )
                            {
                                // An item is dropped without stopping its machine once that
                                // machine's last play item is another one, so a later cue or play
                                // on the same machine ends monitoring of the earlier item.
                                if ( machineDataList[ port ].LastPlayItem != pi.ID )
                                {
                                    removePlayItemFromMonitoringList( pi );
                                    continue;
                                }

                                ptm = GetMachineTime( port );

                                // The machine is stopped only after the out point plus the rollout
                                // frames. Example: out 00:00:10:00 with 15 rollout frames stops at
                                // 00:00:10:15 or later.
                                if ( ptm != null && ptm >= pi.OutTime.Add( pi.RolloutFrames ) )
                                {
                                    // get our stop command up front because GetMachineTime is very expensive
                                    stop |= pi.MachineFlags;
                                    removePlayItemFromMonitoringList( pi );
                                    continue;
                                }
                            }
                            else
                            {
                                removePlayItemFromMonitoringList( pi );
                                continue;
                            }
                        }
                    }

                    // Stop runs outside the play item lock, after the scan, so the machines of
                    // every item that reached its out point are stopped with a single command.
                    if ( stop > 0 )
                        Stop( stop );
                }
                catch ( Exception ex )
                {
                    alert( TracingLevel.Error, "PlayItem Monitor Thread Exception: " + ex.Message );
                }
            }

            TraceQueue.Trace( "Machine monitoring thread exiting normally", TracingLevel.Information, this );
        }

        #endregion

        #region Internal Utilities

        /// <summary>
        /// Pushes a trace item onto the debug service.
        /// </summary>
        /// <param name="Level">The tracing level of the trace item.</param>
        /// <param name="msg">The message that will appear in the trace item.</param>
        private void alert( TracingLevel Level, string msg )
        {
            TraceQueue.Trace( msg, Level, this );
        }

        /// <summary>
        /// Returns the port of the lowest numbered mapped machine in the flags, or -1 when no
        /// flagged port has a machine.
        /// </summary>
        private int getFirstMachine( ushort MachineFlags )
        {
            for ( int i = 0; i < MACHINE_COUNT; i++ )
            {
                // Bit i of the flags stands for port i. Only the low eight bits are looked at.
                if ( ( MachineFlags & ( 1 << i ) ) > 0 && ( machines[ i ] != null ) )
                {
                    return machines[ i ].Port;
                }
            }

            return -1;
        }

        #endregion
        
        #region Public Properties

        /// <summary>
        /// The virtual video player thread runs while Running is true.
        /// </summary>
        public bool Running
        {
            get { return running; }
        }

        public IList<int> PlayItemsRunning
        {
            get
            {
                if ( !running )
                    return new List<int>( 0 );

                lock ( playItemListLock )
                {
                    IList<int> playItems = new List<int>( stopPlayItemList.Keys );
                    return playItems;
                }
            }
        }

        /// <summary>
        /// Private.  Whether or not HAL is using virtual machines.
        /// </summary>
        private bool isVirtual;

        /// <summary>
        /// Gets whether or not HAL is using virtual machines.
        /// </summary>
        public bool IsVirtual
        {
            get { return isVirtual; }
        }

        /// <summary>
        /// Gets or sets the machine list.  All machines are recreated from the data set here.
        /// </summary>
        /// <value>A dataset of machine data info.</value>
        [RegularXmlArray( typeof( MachineData ), typeof( int ) )]
        public SortedList<int, MachineData> Machines
        {
            get
            {
                return machineDataList;
            }

            set
            {
                machineDataList = value;
                createMachinesFromDataList();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts the virtual video player's main thread.  This method must be called before any other method
        /// on this object can be called.
        /// </summary>
        public void Startup( bool isVirtual )
        {
            // Shutdown if we are going to startup...
            Shutdown();

            this.isVirtual = isVirtual;

            // running must be true before the threads start, or their loops exit at once. It must
            // also be true before createMachinesFromDataList, which does nothing while not
            // running.
            running = true;

            timer = new VideoTimer();
            timer.Elapsed += new EventHandler( timer_Elapsed );

            syncThread = new Thread( new ThreadStart( syncManager ) );
            syncThread.IsBackground = true;
            syncThread.Priority = ThreadPriority.Normal;
            syncThread.Name = "Machine Sync Thread";
            syncThread.Start();

            monitorThread = new Thread( new ThreadStart( playItemMonitor ) );
            monitorThread.IsBackground = true;
            monitorThread.Name = "PlayItem Monitor Thread";
            monitorThread.Priority = ThreadPriority.Normal;
            monitorThread.Start();

            pulseThread = new Thread( new ThreadStart( pulseVirtualMachines ) );
            pulseThread.IsBackground = true;
            pulseThread.Name = "Virtual Machine Pulse Thread";
            pulseThread.Priority = ThreadPriority.Normal;
            pulseThread.Start();

            // The machines are created after the sync thread starts. That way the sync event set
            // by AddMachine for the first machine finds the thread waiting.
            createMachinesFromDataList();

            // The timer starts last, so its Elapsed handler never runs before the machines and
            // threads exist.
            timer.Start( 30 ); //Hz
        }

        /// <summary>
        /// Stops the timer and the worker threads and releases the transport sources.
        /// </summary>
        public void Shutdown()
        {
            // running is cleared before each wait event is set, so every worker sees false when it
            // wakes and returns.
            running = false;

            if ( timer != null )
            {
                timer.Stop();
                timer.Elapsed -= new EventHandler( timer_Elapsed );
            }

            if ( monitorThread != null )
            {
                try
                {
                    monitorEvent.Set();
                    // Each join waits up to 10 seconds. A thread still running after that is
                    // dropped without being aborted.
                    monitorThread.Join( 10000 );
                }
                catch { }

                monitorThread = null;
            }

            if ( pulseThread != null )
            {
                try
                {
                    pulseEvent.Set();
                    pulseThread.Join( 10000 );
                }
                catch { }

                pulseThread = null;
            }

            if ( syncThread != null )
            {
                try
                {
                    syncEvent.Set();
                    syncThread.Join( 10000 );
                }
                catch { }

                syncThread = null;
            }

            timer = null;

            SourceMaster.Destroy();
        }

        private void createMachinesFromDataList()
        {
            // Does nothing until Startup. Setting Machines before Startup only stores the data,
            // and Startup builds the machines from it later.
            if ( !this.running )
                return;

            for ( int i = 0; i < MACHINE_COUNT; i++ )
            {
                if ( machineDataList.ContainsKey( i ) )
                {
                    // AddMachine removes the existing entry for the port and adds a fresh one,
                    // which changes machineDataList while this loop reads it by key.
                    AddMachine( machineDataList[ i ] );
                }
                else
                {
                    RemoveMachine( i );
                }
            }
        }

        public bool IsLoopable( int Port )
        {
            // Ports outside 0 to 7, or ports with no machine data, report not loopable rather than
            // throwing.
            if ( Port < 0 || Port >= 8 || !machineDataList.ContainsKey( Port ) )
                return false;

            return machineDataList[ Port ].IsLoopable;
        }

        public bool IsClipControlled( int Port )
        {
            if ( Port < 0 || Port >= 8 || !machineDataList.ContainsKey( Port ) )
                return false;

            return machineDataList[ Port ].IsClipControlled;
        }

        public PlayItemStatus GetPlayItemStatus( PlayItem pi )
        {
            if ( pi == null || pi.MachineFlags == 0 || machines == null )
                return PlayItemStatus.Unknown;

            // The result is decided by the lowest flagged port alone. An unmapped or unqueried
            // machine there gives Unknown.
            for ( int i = 0; i < MACHINE_COUNT; i++ )
            {
                ushort flag = ( ushort ) ( 1 << i );

                if ( ( pi.MachineFlags & flag ) > 0 )
                {
                    Machine m = machines[ i ];

                    if ( m == null || m.LastStatus == null )
                        return PlayItemStatus.Unknown;

                    // A cued machine counts as cued for this item only if its time code equals the
                    // item's in time less its preroll. Any other cue position reports stopped.
                    if ( m.LastStatus.Cued )
                    {
                        TimeCode precue = pi.InTime.Subtract( pi.PrerollFrames );

                        if ( precue == m.LastTimecode )
                            return PlayItemStatus.Cued;
                        else
                            return PlayItemStatus.Stopped;

                    }
                    else if ( m.LastStatus.Stopped )
                        return PlayItemStatus.Stopped;
                    else if ( m.LastStatus.Playing )
                    {
                        TimeCode m_tm = GetMachineTime( getFirstMachine( pi.MachineFlags ) );

                        if ( m_tm == null )
                            return PlayItemStatus.Unknown;

                        // A time exactly on the in or out point matches none of these tests, so it
                        // falls through to Unknown.
                        if ( m_tm < pi.InTime )
                            return PlayItemStatus.PreRoll;
                        else if ( m_tm > pi.InTime && m_tm < pi.OutTime )
                            return PlayItemStatus.Playing;
                        else if ( m_tm > pi.OutTime )
                            return PlayItemStatus.RollOut;

                        return PlayItemStatus.Unknown;
                    }
                }
            }

            return PlayItemStatus.Unknown;
        }

        /// <summary>
        /// Returns the current frame of the virtual player on
        /// the specified port.
        /// </summary>
        /// <param name="Port">The machine port to query.</param>
        /// <returns>The current frame of the virtual player, or null if requested port is not within bounds.</returns>
        public TimeCode GetMachineTime( int Port )
        {
            if ( Port < 0 || Port >= MACHINE_COUNT ) return null;
            if ( machines[ Port ] == null ) return null;
            if ( machines[ Port ].LastStatus == null ) return null;

            // While the machine is playing and still syncing, the time is extrapolated from the
            // last queried time code plus the timer frames since the sync frame. Example: last
            // time code 00:00:10:00, sync frame 300, now 345 at 30 Hz, returns 00:00:11:15.
            if ( ( failCount[ Port ] < MAX_FAIL_COUNT ) && machines[ Port ].LastStatus.Playing )
            {
                TimeCode current = new TimeCode();
                current.CopyFrom( machines[ Port ].LastTimecode );

                ulong framediff;

                if ( machines[ Port ].FrameRate == FieldRate.NTSC )
                    framediff = timer.ElapsedFrames30hz - syncFrame[ Port ];
                else
                    framediff = timer.ElapsedFrames25hz - syncFrame[ Port ];

                // The elapsed frames are cast to int, and the time code's own frame handling has
                // to carry them into seconds and minutes.
                current.Frames += ( int ) framediff;

                return current;
            }

            // When stopped, stilled or failing, the last queried time code is returned as is, with
            // no extrapolation.
            return machines[ Port ].LastTimecode;
        }

        /// <summary>
        /// Returns the current status of the virtual player on the specified port.
        /// </summary>
        /// <param name="Port">The machine port to query.</param>
        /// <returns>MachineStatus object if within port bounds, null otherwise.</returns>
        public MachineStatus GetMachineStatus( int Port )
        {
            if ( Port < 0 || Port > MACHINE_COUNT - 1 ) return null;

            Machine m = machines[ Port ];

            if ( m == null ) return null;

            // Once the fail count passes MAX_FAIL_COUNT, the cached status is forced to stopped,
            // so callers stop treating an unresponsive machine as playing.
            if ( ( failCount[ Port ] > MAX_FAIL_COUNT ) && ( m.LastStatus != null ) )
            {
                m.LastStatus.Playing = false;
                m.LastStatus.Stopped = true;
            }

            return m.LastStatus;
        }

        /// <summary>
        /// Sets the video player thread to a high sync rate for high speed operations like cueing to a specified frame from
        /// the tape head position.
        /// </summary>
        public void SetHighSyncRate( int Port, bool Enable )
        {
            if ( Port >= 0 && Port <= MACHINE_COUNT - 1 )
            {
                lock ( highSyncRate )
                {
                    highSyncRate[ Port ] = Enable;
                }
            }
        }

        public bool AddMachine( int Port, string machineType )
        {
            MachineData data = new MachineData();
            data.MachineType = machineType;
            data.Port = Port;

            return AddMachine( data );
        }

        public bool AddMachine( Machine NewMachine )
        {
            if ( NewMachine == null )
                return false;

            return AddMachine( new MachineData( NewMachine ) );
        }

        /// <summary>
        /// Adds a machine on the port given by the machine data, replacing any machine already on that port.
        /// When the HAL runs in virtual mode, a virtual machine is used in place of the real one.
        /// </summary>
        /// <param name="data">The data describing the machine to add.</param>
        /// <returns>True if the machine was created and added, false otherwise.</returns>
        public bool AddMachine( MachineData data )
        {
            // Only ports 0 to 7 are accepted, matching the eight bit machine flags.
            if ( data == null || data.Port < 0 || data.Port >= MACHINE_COUNT )
                return false;

            int port = data.Port;

            // Remove the machine at this port
            RemoveMachine( port );

            // Create a new machine that will give us the proper data (cue speeds)
            // and connection type (serial, etc)
            Machine newMachine = Machine.Create( data, false );

            if ( newMachine == null )
                return false;

            // Now that we've created the machine, get its data back from it
            // so that we have the proper data object created for this machine
            // (ie. DeckMkIIIData)
            MachineData md_new = new MachineData( newMachine );

            if ( isVirtual )
                newMachine = new Virtual();

            // Startup is called before the machine is published in the array, so the sync and
            // pulse threads never see a machine that has not started.
            newMachine.Startup();

            lock ( lockObject )
            {
                machines[ port ] = newMachine;
                machineDataList.Add( port, md_new );
            }

            // With no machines the sync thread waits without a timeout, so adding the first one
            // must wake it.
            if ( MachinesDefinedCount() == 1 )
                syncEvent.Set();

            return true;
        }

        /// <summary>
        /// Gets the machine types.
        /// </summary>
        public string[] GetMachineTypes()
        {
            try
            {
                return Machine.GetMachineList();
            }
            catch ( Exception ex )
            {
                alert( TracingLevel.Error, "Failed to get a list of loaded machine types: " + ex.Message );
                return new string[ 0 ];
            }
        }

        /// <summary>
        /// Removes a machine from the specified port.  Does nothing if there isn't a machine on the specified port.
        /// </summary>
        /// <param name="port">The port number of the machine to remove.</param>
        public void RemoveMachine( int port )
        {
            if ( port < 0 || port >= MACHINE_COUNT )
                return;

            lock ( lockObject )
            {
                Machine m = machines[ port ];

                if ( m != null )
                    m.Shutdown();

                machines[ port ] = null;

                if ( machineDataList.ContainsKey( port ) )
                    machineDataList.Remove( port );
            }
        }

        public void ClearMachines()
        {
            // RemoveMachine takes the same lock again. That works because Monitor locks are
            // reentrant on the same thread.
            lock ( lockObject )
            {
                for ( int i = 0; i < MACHINE_COUNT; i++ )
                {
                    RemoveMachine( i );
                }
            }
        }

        /// <summary>
        /// Queries the specified machine for its current time.
        /// </summary>
        private TimeCode queryMachineTime( int Port )
        {
            if ( Port >= 0 && Port <= MACHINE_COUNT - 1 && machines[ Port ] != null )
                return machines[ Port ].GetTime();
            else
                return null;
        }

        /// <summary>
        /// Queries the specified machine for its current status.
        /// </summary>
        private MachineStatus queryMachineStatus( int Port )
        {
            if ( Port >= 0 && Port <= MACHINE_COUNT - 1 && machines[ Port ] != null )
                return machines[ Port ].GetStatus();
            else
                return null;
        }

        private void syncManager()
        {
            // Clock to be used for sync event pulse rates.
            int cycle = 0;

            // Set a default sync rate of 4 FPS for the thread.
            int syncRate = 250; // magic default

            // Endless loop for syncing like we were always taught.
            while ( running )
            {
                // Machine status has just been reset--force a new machine to be selected for status query
                if ( MachinesDefinedCount() == 0 )
                {
                    // Newly added machines are acknowledged right away by setting the sync event,
                    // so there is no need to sync faster here.

                    // Wait for sync signal from previous call or machine table initialization.
                    syncEvent.WaitOne();
                }
                else
                {
                    // Wait for sync signal from previous call.
                    syncEvent.WaitOne( syncRate, false );
                }

                if ( !running )
                    return;

                try
                {
                    // Query one machine loaded on the virtual player, in ascending order.
                    if ( cycle >= 7 )
                    {
                        cycle = 0;
                    }
                    else
                        cycle++;

                    // Only sync if the cooresponding machine mapped to the current cycle is defined.
                    if ( machines[ cycle ] != null )
                        sync( ( ushort ) ( 1 << cycle ) );

                    // Sync each machine port that has a high sync rate set on it.
                    for ( int i = 0; i < MACHINE_COUNT; i++ )
                    {
                        if ( machines[ i ] != null )
                        {
                            // Automatically sync all machines that are set for high sync rate.
                            if ( highSyncRate[ i ] && ( i != cycle ) )
                            {
                                sync( ( ushort ) ( 1 << i ) );

                                // If the machine connection has failed, turn off the high sync rate.
                                if ( failCount[ i ] > MAX_FAIL_COUNT )
                                    SetHighSyncRate( i, false );
                                else
                                {
                                    // We need to make sure all machines appear to be playing, cueing, etc. before
                                    // automatically turning off the high sync rate flag.

                                    if ( machines[ i ].LastStatus != null )
                                    {
                                        // High rate syncing ends once the machine reports a
                                        // settled state, or once it stops responding.
                                        if ( machines[ i ].LastStatus.Playing ||
                                            machines[ i ].LastStatus.Cued ||
                                            machines[ i ].LastStatus.Still ||
                                            machines[ i ].LastStatus.Stopped )
                                        {
                                            SetHighSyncRate( i, false );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch ( Exception ex )
                {
                    TraceQueue.Trace( "Error in Machine HAL sync manager: " + ex.Message, TracingLevel.Error );
                }
            }

            TraceQueue.Trace( "Machine Sync thread exiting normally.", TracingLevel.Information, this );
        }

        /// <summary>
        /// Syncs the specified machine(s) by querying their status and time.  If a machine responds, the sync frame
        /// is set for that machine so that when a player thread reads the current frame, the video timer can
        /// be used to cause the machine to appear as if its moving more frequently.
        /// </summary>
        /// <param name="MachineFlags">Bit flags corresponding to the ports of the machines to sync.</param>
        private void sync( ushort MachineFlags )
        {
            for ( int i = 0; i < MACHINE_COUNT; i++ )
            {
                // The lock is taken per port, so commands on other threads can interleave between
                // ports of one sync.
                lock ( lockObject )
                {
                    if ( ( 1 << i & MachineFlags ) > 0 && ( machines[ i ] != null ) && machineDataList.ContainsKey( i ) )
                    {
                        // Call queryMachineStatus first to get 
                        // interlock state updated before checking if time is null.

                        // Call machine time update method after state
                        // so that it can do what it needs to do when the state is cueing
                        // or tape is being ejected.

                        if ( queryMachineStatus( i ) == null )
                        {
                            // If we don't respond
                            if ( failCount[ i ] <= MAX_FAIL_COUNT )
                                failCount[ i ] += 1;
                        }
                        else if ( queryMachineTime( i ) == null )
                        {
                            // If we don't respond
                            if ( failCount[ i ] <= MAX_FAIL_COUNT )
                                failCount[ i ] += 1;
                        }
                        else
                        {
                            // Verify frame rate
                            if ( ( machines[ i ].FrameRate != FieldRate.NTSC ) && ( machines[ i ].FrameRate != FieldRate.PAL ) )
                            {
                                string msg = string.Format( "Invalid frame rate set for machine port {0}: {1}.  Resetting...", i, machines[ i ].FrameRate );
                                TraceQueue.Trace( msg, TracingLevel.Warning, this );

                                // An unknown frame rate is reset to NTSC on both the machine and
                                // its saved data, so the timer choice in GetMachineTime stays
                                // valid.
                                machines[ i ].FrameRate = FieldRate.NTSC;
                                machineDataList[ i ].FrameRate = FieldRate.NTSC;
                            }

                            // Calculate a really accurate reference point for applying semi-virtual
                            // frame timer encoding.  We turn on this feature in GetMachineTime when
                            // tape is rolling for a machine.

                            // The idea is to be able to control the virtual frame rate based on
                            // actual hardware frame update rates.

                            if ( machines[ i ].FrameRate == FieldRate.NTSC )
                                syncFrame[ i ] = timer.ElapsedFrames30hz;
                            else if ( machines[ i ].FrameRate == FieldRate.PAL )
                                syncFrame[ i ] = timer.ElapsedFrames25hz;

                            // Reset the fail count to zero so the machine gets
                            // the benefit of the doubt.
                            failCount[ i ] = 0;
                        }

                        // always get the machine status before checking playing status - doesn't work otherwise

                        if ( machines[ i ].LastStatus == null || !machines[ i ].LastStatus.Playing )
                            OnClockSourceUpdate( new ClockSourceEventArgs( i, new TimeCode() ) );
                        else
                        {
                            // because we do our timecode queries on sync event, the machine HAL must sync clocks as well; otherwise offsets for cross timecode are thrown off significantly for boundary marking.

                            // based on the HAL video timer - so we only need to update the timecode on each requery and assume a timing tolerance when doing
                            // timecode marking - otherwise we're asking a machine for its current timecode x number of times per second

                            TimeCode tc = new TimeCode( machines[ i ].LastTimecode );

                            // if we're dead on the start, make sure we at least advance one - otherwise players kinda hang out in there...
                            if ( tc.GetTotalFrames() == 0 )
                                tc.Frames += 1;

                            OnClockSourceUpdate( new ClockSourceEventArgs( i, tc ) );
                        }
                    }
                }
            }
        }

        #endregion

        #region Timer events - triggers for multithreading ops

        private void timer_Elapsed( object sender, EventArgs e )
        {
            // With no machines, no worker is woken, so the threads stay idle.
            if ( !MachinesDefined() )
                return;

            if ( pulseEvent != null )
                pulseEvent.Set();

            if ( monitorEvent != null )
            {
                // The monitor is woken only while play items are being tracked, which avoids
                // needless GetMachineTime work.
                if ( stopPlayItemList != null && stopPlayItemList.Count > 0 )
                    monitorEvent.Set();
            }

            if ( syncEvent != null )
            {
                // The sync thread is woken on every timer tick while any port has a high sync
                // rate, instead of waiting out its 250 ms timeout.
                for ( int i = 0; i < highSyncRate.Length; i++ )
                {
                    if ( highSyncRate[ i ] )
                    {
                        syncEvent.Set();
                        break;
                    }
                }
            }
        }

        #endregion

        #region External control methods

        /// <exception cref="T:System.InvalidOperationException">Thrown when startup has not been called.</exception>
        private void ensureRunning()
        {
            if ( !Running )
                throw new InvalidOperationException( "Current call is invalid in its context.  MachineHAL is not initialized.  Call Startup() on this object, and try your request again." );
        }

        private void setPlayItemOnMachines( int playItemID, ushort machineFlags )
        {
            for ( int i = 0; i < MACHINE_COUNT; i++ )
            {
                if ( ( machineFlags & ( 1 << i ) ) > 0 )
                {
                    // Throws KeyNotFoundException if a flagged port has no machine data. Callers
                    // catch it in their own try blocks.
                    machineDataList[ i ].LastPlayItem = playItemID;
                }
            }
        }

        private void addPlayItemToMonitoringList( params PlayItem[] items )
        {
            if ( items == null )
                return;

            // This local shadows the machines field and holds the combined flags of all incoming
            // items.
            ushort machines = 0;

            foreach ( PlayItem pi in items )
            {
                machines |= pi.MachineFlags;
            }

            lock ( playItemListLock )
            {
                // find all previously monitored play items that conflict
                // with any of the new play items coming in
                int i = 0;

                while ( i < stopPlayItemList.Count )
                {
                    PlayItem pi = stopPlayItemList.Values[ i ];

                    // Drops any monitored item that has the same ID or shares a machine with an
                    // incoming item, so each machine is monitored for at most one item and the Add
                    // below does not hit a duplicate key.
                    if ( items.Any( n => n.ID == pi.ID ) || ( pi.MachineFlags & machines ) > 0 )
                        stopPlayItemList.RemoveAt( i );
                    else
                        i++;
                }

                // add new play items
                foreach ( PlayItem pi in items )
                {
                    stopPlayItemList.Add( pi.ID, pi );
                    setPlayItemOnMachines( pi.ID, pi.MachineFlags );
                }
            }
        }

        private void removePlayItemFromMonitoringList( params PlayItem[] items )
        {
            foreach ( PlayItem pi in items )
            {
                lock ( playItemListLock )
                {
                    if ( stopPlayItemList.ContainsKey( pi.ID ) )
                        stopPlayItemList.Remove( pi.ID );
                }

                // Clearing LastPlayItem to -1 stops the monitor from matching this item on those
                // machines.
                setPlayItemOnMachines( -1, pi.MachineFlags );
            }
        }

        /// <summary>
        /// Loads a clip onto any clip controlled machines.  No-op for clips that do not exist or are already loaded.
        /// </summary>
        /// <param name="machineFlags">Bit flags corresponding to the ports of the machines to affect.</param>
        /// <param name="ClipName">The name of the clip to load.</param>
        public void LoadClip( ushort machineFlags, string ClipName )
        {
            ensureRunning();

            ArrayList ma = getMachinesArray( machineFlags );

            foreach ( Machine m in ma )
            {
                if ( m.IsClipControlled )
                {
                    IClipControl icc = ( IClipControl ) m;

                    // Loads only clips the machine has and that are not already loaded.
                    if ( icc.ClipExists( ClipName ) && !icc.ClipIsLoaded( ClipName ) )
                        icc.LoadClip( ClipName );
                }
            }
        }

        public string[] GetClips( int Port, string Path )
        {
            ensureRunning();

            try
            {
                if ( machines[ Port ] != null && machines[ Port ].IsClipControlled )
                    return ( ( IClipControl ) machines[ Port ] ).GetClips( Path );

                return new string[ 0 ];
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to Get Clips: " + ex.Message, TracingLevel.Failure );
                return new string[ 0 ];
            }
        }

        public string GetLoadedClip( int Port )
        {
            ensureRunning();

            try
            {
                if ( machines[ Port ] != null && machines[ Port ].IsClipControlled )
                    return ( ( IClipControl ) machines[ Port ] ).GetLoadedClip();
                else
                    return string.Empty;
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to Get Clips: " + ex.Message, TracingLevel.Failure );
                return string.Empty;
            }
        }

        /// <summary>
        /// Transport wide control functions - play, stop, rewind, etc.
        /// </summary>
        public void Play( ushort machineFlags )
        {
            ensureRunning();

            try
            {
                // Assert transport state on the virtual player(s).
                lock ( lockObject ) { Machine.SyncCommand( GetMachines( machineFlags ), MachineCommand.Play, new TimeCode() ); }

                foreach ( int i in getMachinePorts( machineFlags ) )
                {
                    // The status is set to playing at once, and the sync frame is taken now, so
                    // GetMachineTime extrapolates from the moment of the command instead of
                    // waiting for the next poll.
                    overrideStatus( i, MachineState.Playing );
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to Play: " + ex.Message, TracingLevel.Failure );
            }
        }

        /// <summary>
        /// Plays the machines of the specified play items and monitors them so that they are stopped at the out point.
        /// </summary>
        /// <param name="pi">The play item(s) to play.</param>
        public void Play( params PlayItem[] pi )
        {
            ensureRunning();

            try
            {
                if ( pi != null )
                {
                    ushort machines = 0;

                    foreach ( PlayItem item in pi )
                    {
                        if ( item != null )
                        {
                            // The machines are tagged with the item before the play command and
                            // before monitoring starts. The monitor drops any item whose machine
                            // carries a different ID.
                            setPlayItemOnMachines( item.ID, item.MachineFlags );
                            machines |= item.MachineFlags;
                        }
                    }

                    if ( machines > 0 )
                        Play( machines );

                    // Runs even when every item is null. Null entries would then throw inside
                    // addPlayItemToMonitoringList and be caught below.
                    addPlayItemToMonitoringList( pi );
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to play playItem(s): " + ex.Message, TracingLevel.Failure );
            }
        }

        public void Cue( params PlayItem[] pi )
        {
            Cue( 0, pi );
        }

        /// <summary>
        /// Cues the specified play items to the pre-roll position specified for each item.
        /// The "jumpFromOut" parameter is a punch-roll feature that jumps the machine from
        /// the out point to the pre-roll point intead of reshuttling.  No adjustment is made
        /// for the true pre-roll time unless you add (out - preroll) time as the preroll for
        /// the item coming into this method.
        /// </summary>
        /// <remarks>
        /// Setting the jumpFromOut parameter effectively negates the pre-roll specified in play items.
        /// The pre-roll will simply start at the out point of the play item.
        /// </remarks>
        public void Cue( int jumpFromOut, params PlayItem[] pi )
        {
            ensureRunning();

            try
            {
                if ( pi != null )
                {
                    foreach ( PlayItem item in pi )
                    {
                        if ( item.InTime != null )
                        {
                            // Go to position.  If a jump from the out point is requested
                            // then get the cuepos before the out point, otherwise set it as the
                            // current item preroll position

                            TimeCode cuepos;

                            // A positive jumpFromOut cues to that many seconds before the out
                            // point, and the item's preroll is ignored.
                            if ( jumpFromOut > 0 )
                                cuepos = item.OutTime.Subtract( 0, 0, jumpFromOut, 0 );
                            else
                                cuepos = item.InTime.Subtract( item.PrerollFrames );

                            lock ( lockObject )
                            {
                                // Set the correct framerates and/or clip name
                                foreach ( Machine m in GetMachines( item.MachineFlags ) )
                                {
                                    if ( m != null )
                                    {
                                        // The frame rate and clip are set before the cue command,
                                        // so the machine cues in the item's rate and on the right
                                        // clip.
                                        m.FrameRate = item.FPS;

                                        // Check is our machine is clip controlled
                                        if ( item.ClipName != string.Empty && item.ClipName != null && m.IsClipControlled )
                                            ( ( IClipControl ) m ).LoadClip( item.ClipName );
                                    }
                                }

                                // Cue all machines requested
                                Cue( item.MachineFlags, cuepos );
                            }

                            setPlayItemOnMachines( item.ID, item.MachineFlags );

                            // Override our machine
                            foreach ( int i in getMachinePorts( item.MachineFlags ) )
                            {
                                // Reported as cueing, which overrideStatus turns into stopped with
                                // Playing cleared. Cue has also set a high sync rate, so the real
                                // state arrives soon.
                                overrideStatus( i, MachineState.Cueing );
                            }
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to Cue Play Item(s): " + ex.Message, TracingLevel.Failure );
            }
        }

        /// <summary>
        /// Cues all loopable machines found in the corresponding play items to the play
        /// item in and out points.  If the current machine does not have loop capabilites
        /// no-op is observed.
        /// </summary>
        /// <param name="pi">Loopable play item(s) to cue.</param>
        public void CueLoop( params PlayItem[] pi )
        {
            ensureRunning();

            if ( pi == null )
                return;

            try
            {
                ushort machineFlags = 0;

                foreach ( PlayItem item in pi )
                {
                    if ( item != null )
                        machineFlags |= item.MachineFlags;
                }

                foreach ( PlayItem item in pi )
                {
                    if ( item != null )
                    {
                        // Machines that cannot loop are skipped without error.
                        foreach ( Machine m in getMachinesArray( item.MachineFlags ) )
                        {
                            if ( m != null && m.IsLoopable )
                            {
                                lock ( lockObject )
                                {
                                    ( ( ILoopable ) m ).CueLoop( item.InTime, item.OutTime );

                                    // For the case that some loopable machine in the set of playitems specified
                                    // does not have a corresponding cueloop associated with it
                                    setPlayItemOnMachines( item.ID, item.MachineFlags );
                                }
                            }
                        }
                    }
                }

                // Every flagged port is overridden, including machines that cannot loop.
                foreach ( int i in getMachinePorts( machineFlags ) )
                {
                    overrideStatus( i, MachineState.Cueing );
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to Cue specified play item(s) for loop: " + ex.Message, TracingLevel.Failure );
            }

        }

        /// <summary>
        /// Starts loop play on all loopable machines of the specified play items.
        /// </summary>
        /// <param name="pi">PlayItem(s) to play in a loop.</param>
        public void PlayLoop( params PlayItem[] pi )
        {
            ensureRunning();

            if ( pi == null )
                return;

            try
            {
                ushort machineFlags = 0;

                foreach ( PlayItem item in pi )
                {
                    if ( item != null )
                    {
                        setPlayItemOnMachines( item.ID, item.MachineFlags );
                        machineFlags |= item.MachineFlags;
                    }
                }

                foreach ( Machine m in getMachinesArray( machineFlags ) )
                {
                    if ( m != null && m.IsLoopable )
                    {
                        lock ( lockObject )
                        {
                            ( ( ILoopable ) m ).PlayLoop();
                        }
                    }
                }

                foreach ( int i in getMachinePorts( machineFlags ) )
                {
                    overrideStatus( i, MachineState.Playing );
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to Play play items in a loop: " + ex.Message, TracingLevel.Failure );
            }

        }

        /// <summary>
        /// Cues the specified machines to the specified time.
        /// </summary>
        /// <param name="machineFlags">Bit flags corresponding to the ports of the machines to cue.</param>
        /// <param name="time">The time to cue the machine(s) to.</param>
        public void Cue( ushort machineFlags, TimeCode time )
        {
            ensureRunning();

            try
            {
                if ( machineFlags == 0 || time == null )
                    return;

                lock ( lockObject ) { Machine.SyncCommand( GetMachines( machineFlags ), MachineCommand.CueTo, time ); }

                for ( int i = 0; i < MACHINE_COUNT; i++ )
                {
                    // A cue can take a while. Fast syncing keeps the poll from catching the
                    // machine as stopped while it moves.
                    if ( ( machineFlags & ( 1 << i ) ) > 0 )
                        highSyncRate[ i ] = true;
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to cue machine(s): " + ex.Message, TracingLevel.Failure );
            }
        }

        public void Stop( params PlayItem[] pi )
        {
            ensureRunning();

            try
            {
                if ( pi != null )
                {
                    // stop all machines - the below logic will fail if we stop on a stopped machine...
                    ushort machines = 0;

                    foreach ( PlayItem item in pi )
                    {
                        if ( item != null )
                        {
                            machines |= item.MachineFlags;
                            // Each non-null item is removed from monitoring on its own.
                            removePlayItemFromMonitoringList( item );
                        }
                    }

                    if ( machines > 0 )
                    {
                        lock ( lockObject )
                        {
                            Stop( machines );
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to Stop play item(s): " + ex.Message, TracingLevel.Failure );
            }
        }

        /// <summary>
        /// Asserts "Stop" machine state on all machines corresponding to the bit flags passed to the function.
        /// </summary>
        /// <param name="machineFlags">Bit flags corresponding to the ports of machines to affect.</param>
        public void Stop( ushort machineFlags )
        {
            ensureRunning();

            try
            {
                lock ( lockObject ) { Machine.SyncCommand( GetMachines( machineFlags ), MachineCommand.Stop, new TimeCode() ); }

                // An immediate sync after the command refreshes the status and time of the stopped
                // machines.
                sync( machineFlags );

                foreach ( int i in getMachinePorts( machineFlags ) )
                {
                    overrideStatus( i, MachineState.Stopped );
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to stop machine(s): " + ex.Message, TracingLevel.Failure );
            }
        }

        public void FastForward( ushort machineFlags )
        {
            ensureRunning();

            try
            {
                lock ( lockObject ) { Machine.SyncCommand( GetMachines( machineFlags ), MachineCommand.FastForward, null ); }
                // Only the lowest flagged port gets the high sync rate. With no mapped machine
                // this indexes -1 and throws, which the catch below logs.
                highSyncRate[ getFirstMachine( machineFlags ) ] = true;

                foreach ( int i in getMachinePorts( machineFlags ) )
                {
                    overrideStatus( i, MachineState.Unknown );
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to Fast Forward machine(s): " + ex.Message, TracingLevel.Failure );
            }
        }

        public void Rewind( ushort machineFlags )
        {
            ensureRunning();

            try
            {
                lock ( lockObject ) { Machine.SyncCommand( GetMachines( machineFlags ), MachineCommand.Rewind, null ); }
                highSyncRate[ getFirstMachine( machineFlags ) ] = true;

                foreach ( int i in getMachinePorts( machineFlags ) )
                {
                    overrideStatus( i, MachineState.Unknown );
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to rewind play item(s): " + ex.Message, TracingLevel.Failure );
            }
        }

        /// <summary>
        /// Asserts Still machine state on all machines corresponding to the bit flags passed to the function.
        /// </summary>
        /// <param name="MachineFlags">Bit flags corresponding to the ports of machines to affect.</param>
        public void Still( ushort MachineFlags )
        {
            ensureRunning();

            try
            {
                lock ( lockObject ) { Machine.SyncCommand( GetMachines( MachineFlags ), MachineCommand.Still, null ); }

                sync( MachineFlags );

                foreach ( int i in getMachinePorts( MachineFlags ) )
                {
                    overrideStatus( i, MachineState.Paused );
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to Still machine(s): " + ex.Message, TracingLevel.Failure );
            }
        }

        public void Shuttle( int Multiplier, ushort MachineFlags )
        {
            ensureRunning();

            try
            {
                // Check machines one by one to use the still command if multiplier is 0.
                foreach ( int port in getMachinePorts( MachineFlags ) )
                {
                    if ( machines[ port ] != null )
                    {
                        // A zero multiplier stills all flagged machines, not only this port, and
                        // goes on to the next port.
                        if ( Multiplier == 0 )
                        {
                            lock ( lockObject )
                            {
                                Still( MachineFlags );
                                continue;
                            }
                        }

                        lock ( lockObject )
                        {
                            machines[ port ].Shuttle( Multiplier );
                        }

                        // The high sync rate and status override cover all flagged ports each time
                        // through, so they repeat for every port shuttled.
                        highSyncRate[ getFirstMachine( MachineFlags ) ] = true;

                        foreach ( int i in getMachinePorts( MachineFlags ) )
                        {
                            overrideStatus( i, MachineState.Unknown );
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                TraceQueue.Trace( "Failed to shuttle machine: " + ex.Message, TracingLevel.Failure );
            }
        }

        private int[] getMachinePorts( ushort MachineFlags )
        {
            List<int> ports = new List<int>();

            for ( int i = 0; i < MACHINE_COUNT; i++ )
            {
                if ( ( MachineFlags & ( 1 << i ) ) > 0 )
                    ports.Add( i );
            }

            if ( ports.Count > 0 )
                return ports.ToArray();
            else
                return new int[ 0 ];
        }

        public ushort GetFlagsFromMachines( Machine[] Machines )
        {
            ushort RValue = 0;

            foreach ( Machine M in Machines )
                if ( M != null )
                    RValue |= ( ushort ) ( 1 << M.Port );

            return RValue;
        }

        public ushort GetFlagsFromMachines( ArrayList Machines )
        {
            ushort RValue = 0;

            if ( Machines != null )
            {
                foreach ( Machine M in Machines )
                    if ( M != null )
                        RValue |= ( ushort ) ( 1 << M.Port );
            }

            return RValue;
        }

        protected ArrayList generateMachinesData()
        {

            if ( machines == null )
                return new ArrayList( MACHINE_COUNT );

            ArrayList Mdata = new ArrayList( MACHINE_COUNT );

            for ( int i = 0; i < MACHINE_COUNT; i++ )
            {
                MachineData data = GetMachineData( i );

                if ( data != null )
                    Mdata.Add( data );
            }

            return Mdata;
        }

        public SortedList<int, MachineData> GetMachinesData()
        {
            // A new list is returned, but it holds the same MachineData objects as the live list.
            SortedList<int, MachineData> data = new SortedList<int, MachineData>();

            foreach ( KeyValuePair<int, MachineData> pair in machineDataList )
            {
                data.Add( pair.Key, pair.Value );
            }

            return data;
        }

        public MachineData GetMachineData( int Port )
        {
            // Returns a copy, so changes by the caller do not touch the live data.
            if ( Port >= 0 && Port < MACHINE_COUNT && machines[ Port ] != null && machineDataList.ContainsKey( Port ) )
                return new MachineData( machineDataList[ Port ] );

            return null;
        }

        public void SetMachineData( MachineData Data )
        {
            AddMachine( Data );
        }

        private Machine[] GetMachines( ushort MachineFlags )
        {
            ArrayList ma = getMachinesArray( MachineFlags );

            if ( ma.Count > 0 )
            {
                Machine[] M = new Machine[ ma.Count ];

                for ( int i = 0; i < M.Length; i++ )
                    M[ i ] = ( Machine ) ma[ i ];

                return M;
            }

            return new Machine[ 0 ];
        }

        private ArrayList getMachinesArray( ushort MachineFlags )
        {
            ArrayList ma = new ArrayList();

            for ( int i = 0; i < MACHINE_COUNT; i++ )
            {
                if ( ( MachineFlags & ( 1 << i ) ) != 0 && machines[ i ] != null )
                {
                    ma.Add( machines[ i ] );
                }
            }

            return ma;
        }

        public bool MachinesDefined()
        {
            return ( MachinesDefinedCount() > 0 );
        }

        public int MachinesDefinedCount()
        {
            int Count = 0;

            for ( int i = 0; i < MACHINE_COUNT; i++ )
                if ( machines[ i ] != null )
                    Count++;

            return Count;
        }

        #endregion

        private void overrideStatus( int Port, MachineState NewStatus )
        {
            // Only the cached status flags change. The next sync replaces them with the machine's
            // real state.
            if ( Port >= 0 && Port < MACHINE_COUNT && machines[ Port ] != null && machines[ Port ].LastStatus != null )
            {
                switch ( NewStatus )
                {
                    case MachineState.Paused:
                        machines[ Port ].LastStatus.Playing = false;
                        machines[ Port ].LastStatus.Stopped = false;
                        machines[ Port ].LastStatus.Still = true;
                        break;
                    case MachineState.Playing:
                        machines[ Port ].LastStatus.Playing = true;
                        machines[ Port ].LastStatus.Stopped = false;
                        machines[ Port ].LastStatus.Still = false;
                        // Entering play resets the sync frame to now, so the extrapolated time
                        // starts from the last time code with no stale offset.
                        syncFrame[ Port ] = machines[ Port ].FrameRate == FieldRate.NTSC ? timer.ElapsedFrames30hz : timer.ElapsedFrames25hz;
                        break;
                    default:
                        machines[ Port ].LastStatus.Playing = false;
                        machines[ Port ].LastStatus.Stopped = true;
                        machines[ Port ].LastStatus.Still = false;
                        break;
                }
            }
        }
    }
}
