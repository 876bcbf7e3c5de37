using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;
using FenvoRix;
using Vista.Diagnostics;
using Vista.QFT;


namespace Vista.SystemManager.Net
{
    /// <summary>
    /// Provides utility methods for tasks like configuring slaves in an expansion chain or checking
    /// software versions on remote servers.
    /// </summary>
    public class FrameConfigurationUtility
    {
        /// <summary>
        /// Only one of smc or listManager is set, depending on which constructor ran. Every lookup
        /// below tries smc first and uses listManager only when smc or its RemotingClient is null.
        /// </summary>
        SystemMgrClient smc;
        ServerListManager listManager;      //  May use this instead of smc


        /// <summary>
        /// Initializes the FrameConfigurationUtility to an instance of the SystemMgrClient class.
        /// </summary>
        /// <param name="smc">SystemMgrClient to use</param>
        public FrameConfigurationUtility( SystemMgrClient smc )
        {
            this.smc = smc;
        }


        public FrameConfigurationUtility( ServerListManager listManager )
        {
            this.listManager = listManager;
        }


        /// <summary>
        /// Initializes the FrameConfigurationUtility to a remoting client alone, for callers that
        /// have no SystemMgrClient; it answers as the SystemMgrClient constructor's does.
        /// </summary>
        public FrameConfigurationUtility( ClientRemotingInterface remoting )
        {
            this.remoting = remoting;
        }

        ClientRemotingInterface remoting;   //  Set by the remoting-client constructor

        /// <summary>The remoting client of smc, else the one given alone.</summary>
        ClientRemotingInterface remotingClient => smc != null ? smc.RemotingClient : remoting;


        /// <summary>
        /// Returns a string array of all Master and Slave frames available.
        /// </summary>
        /// <returns>String array containing IPAddresses of all active Master and Slave servers found</returns>
        public string[] GetMasterAndSlaveFrameList()
        {
            // Active servers are listed first, then active slaves. Each group comes out in its
            // SortedList key order, so the result is not sorted as a whole.
            var frames = new ArrayList();

            if( remotingClient != null )
            {
                SortedList servers = remotingClient.ServerList;
                for( int i = 0; i < servers.Count; i++ )
                {
                    string key = servers.GetKey( i ).ToString();

                    RemotedSystemManager sys = (RemotedSystemManager) servers[ key ];
                    if( sys.Active )
                        frames.Add( key );
                }

                SortedList slaves = remotingClient.SlaveList;
                if( slaves != null )
                {
                    for( int i = 0; i < slaves.Count; i++ )
                    {
                        string key = slaves.GetKey( i ).ToString();

                        SlaveServer slave = (SlaveServer) slaves[ key ];
                        if( slave.Active )
                            frames.Add( key );
                    }
                }

                return (string[]) frames.ToArray( typeof( string ) );
            }
            else if( listManager != null )
            {
                // With no remoting client, the list comes entirely from the list manager, and the
                // argument true is passed through unchanged.
                return listManager.GetServersAsStrings( true );
            }

            // If neither source is available, this returns an empty array rather than null.
            return new string[ 0 ];
        }


        /// <summary>
        /// Checks if the remote server specified is running the latest compiled software version.
        /// </summary>
        /// <param name="frameIP">System.Net.IPAddress to query</param>
        /// <returns>Returns true if the remote frame needs to be updated.</returns>
        public bool FrameRequiresUpdate( IPAddress frameIP )
        {
            // Only the smc path is allowed here. A utility built with a ServerListManager always
            // throws at this point, even though GetFrameVersion could answer through the list
            // manager.
            if( remotingClient == null )
            {
                throw new NullReferenceException( "SystemMgrClient has not been initialized." );
            }


            int local_major, local_minor, local_build;
            int remote_major, remote_minor, remote_build;
            GetFrameVersion( frameIP, out remote_major, out remote_minor, out remote_build );


            VersionPathUtility.GetLocalVersion( out local_major, out local_minor, out local_build );
            // A version of 0.0 on either side counts as unknown, so the frame is reported as
            // current rather than pushing an update blind. For example, a remote 0.0.5 against a
            // local 3.2.1 returns false.
            if( ( remote_major == 0 && remote_minor == 0 ) || ( local_major == 0 && local_minor == 0 ) )
                return false;


            // Any difference at all counts as needing an update, including a remote that is newer
            // than the local version. For example, 3.2.2 against local 3.2.1 returns true.
            return ( ( remote_major != local_major ) ||
                     ( remote_minor != local_minor ) ||
                     ( remote_build != ( local_build ) ) );
        }


        /// <summary>
        /// Determines if any of the specified frame IPs require update
        /// </summary>
        /// <param name="frameIPs">Array of IPAddress objects to check</param>
        /// <returns>True if any of the frames need to be updated, false otherwise</returns>
        public bool FrameRequiresUpdate( params IPAddress[] frameIPs )
        {
            if( frameIPs == null || frameIPs.Length == 0 )
                return false;


            // This stops at the first frame that needs an update. A frame that is not found makes
            // FrameRequiresUpdate throw, and that exception propagates out of this loop.
            foreach( IPAddress frameIP in frameIPs )
            {
                if( FrameRequiresUpdate( frameIP ) )
                    return true;
            }

            return false;
        }


        /// <summary>
        /// The path a live remoted manager reports is preferred. Otherwise the path is built from
        /// hardware type and version, so a frame that is not found can throw from GetFrameVersion.
        /// </summary>
        public string GetServerApplicationPath( IPAddress frameIP )
        {
            if( remotingClient != null )
            {
                SortedList servers = remotingClient.ServerList;
                if( servers != null )
                {
                    for( int i = 0; i < servers.Count; i++ )
                    {
                        RemotedSystemManager sys = (RemotedSystemManager) servers.GetByIndex( i );
                        // Addresses are matched by their string form, and the lookup here checks
                        // only ServerList, not SlaveList.
                        if( sys != null && sys.Address.ToString() == frameIP.ToString() )
                        {
                            return sys.sys.GetApplicationPath();
                        }
                    }
                }
            }

            HardwareType hardwareType = GetHardwareType( frameIP );
            int major, minor, build;
            GetFrameVersion( frameIP, out major, out minor, out build );


            // Cricket hardware uses the cricketserver folder. Every other type, including the
            // Virtual fallback, uses the spyderserver folder. For example, version 3.2.1 gives
            // "...\spyderserver\Version 3.2.1".
            if( hardwareType == HardwareType.Cricket )
            {
                return string.Format( @"c:\applications\cricketserver\Version {0}.{1}.{2}", major, minor, build );
            }
            else
            {
                return string.Format( @"c:\applications\spyderserver\Version {0}.{1}.{2}", major, minor, build );
            }
        }


        public HardwareType GetHardwareType( IPAddress frameIP )
        {
            if( remotingClient != null )
            {
                SortedList servers = remotingClient.ServerList;
                if( servers != null )
                {
                    for( int i = 0; i < servers.Count; i++ )
                    {
                        RemotedSystemManager sys = (RemotedSystemManager) servers.GetByIndex( i );
                        if( sys != null && sys.Address.ToString() == frameIP.ToString() )
                        {
                            return sys.HardwareType;
                        }
                    }
                }

                SortedList slaves = remotingClient.SlaveList;
                if( slaves != null )
                {
                    for( int i = 0; i < slaves.Count; i++ )
                    {
                        string key = slaves.GetKey( i ).ToString();
                        SlaveServer slave = (SlaveServer) slaves[ key ];
                        if( slave != null && slave.Address.ToString() == frameIP.ToString() )
                        {
                            return slave.HardwareType;
                        }
                    }
                }
            }
            else if( listManager != null )
            {
                var server = listManager.GetServer( frameIP.ToString() );
                if( server != null )
                    return server.HardwareType;
            }

            // Virtual is returned when the frame is found in no list.
            return HardwareType.Virtual;
        }


        /// <summary>
        /// Returns the software version of a frame.
        /// </summary>
        /// <param name="frameIP">Server to query</param>
        /// <param name="major">Server major version</param>
        /// <param name="minor">Server minor version</param>
        /// <param name="build">Server build version</param>
        public void GetFrameVersion( IPAddress frameIP, out int major, out int minor, out int build )
        {
            // Lookup order is ServerList, then SlaveList, then the list manager. The all-zero
            // result only happens when no source exists at all. When a source exists but the frame
            // is missing from it, this throws instead.
            if( remotingClient != null )
            {
                SortedList servers = remotingClient.ServerList;
                if( servers != null )
                {
                    for( int i = 0; i < servers.Count; i++ )
                    {
                        RemotedSystemManager sys = (RemotedSystemManager) servers.GetByIndex( i );
                        if( sys != null && sys.Address.ToString() == frameIP.ToString() )
                        {
                            major = sys.VersionMajor;
                            minor = sys.VersionMinor;
                            build = sys.VersionBuild;
                            return;
                        }
                    }
                }

                SortedList slaves = remotingClient.SlaveList;
                if( slaves != null )
                {
                    for( int i = 0; i < slaves.Count; i++ )
                    {
                        string key = slaves.GetKey( i ).ToString();
                        SlaveServer slave = (SlaveServer) slaves[ key ];
                        if( slave != null && slave.Address.ToString() == frameIP.ToString() )
                        {
                            major = slave.MajorVersion;
                            minor = slave.MinorVersion;
                            build = slave.BuildVersion;
                            return;
                        }
                    }
                }
            }
            else if( listManager != null )
            {
                var server = listManager.GetServer( frameIP.ToString() );
                if( server != null )
                {
                    major = server.MajorVersion;
                    minor = server.MinorVersion;
                    build = server.BuildVersion;
                    return;
                }
            }
            else
            {
                // Zeros here make FrameRequiresUpdate treat the version as unknown and report that
                // no update is needed.
                major = 0;
                minor = 0;
                build = 0;
                return;
            }

            throw new Exception( "Specified server was not found in the SystemMgrClient list of available servers" );
        }


        /// <summary>
        /// This formats the version as "major.minor.build", for example "3.2.1". It throws when
        /// GetFrameVersion throws.
        /// </summary>
        public string GetFrameVersion( IPAddress frame )
        {
            int build, major, minor;
            GetFrameVersion( frame, out major, out minor, out build );

            return string.Format( "{0}.{1}.{2}", major, minor, build );
        }


        #region Class FrameUpdateState
        /// <summary>
        /// This object is shared between the caller and one pool worker. The worker writes
        /// CompletedSuccessfully and then signals CompletedTrigger, and the caller reads the result
        /// only after waiting on that trigger.
        /// </summary>
        public class FrameUpdateState
        {
            public bool RestartWhenComplete;
            public bool CompletedSuccessfully;
            public bool ForceUpdate;
            public IPAddress ServerIP;
            public ManualResetEvent CompletedTrigger;


            public FrameUpdateState( IPAddress serverIP, ManualResetEvent completedTrigger, bool restartWhenComplete, bool forceUpdate )
            {
                CompletedTrigger = completedTrigger;
                ServerIP = serverIP;
                RestartWhenComplete = restartWhenComplete;
                ForceUpdate = forceUpdate;
            }
        }
        #endregion


        /// <summary>
        /// Thread pool worker method will collects info from state object, pushes software update to specificed frames
        /// and reboots them when complete.
        /// </summary>
        /// <param name="state">FrameUpdateState object describing the state of the update operation</param>
        protected void updateFrameVersionWorker( Object state )
        {
            // The trigger is set in the finally block, so the waiting caller is released on every
            // exit path. That includes early returns and exceptions.
            var updateState = state as FrameUpdateState;
            // The update archive name is fixed. It is looked up in the local application path and
            // sent into Applications\NewUpdate on the frame.
            var localFilePath = "Version 1.98.zip";
            var fullLocalFilePath = Path.Combine( VersionPathUtility.GetApplicationPath( ), localFilePath );
            var remoteFile = @"Applications\NewUpdate\" + localFilePath;

            QFTClient remote = new QFTClient( );
            ClientUdpInterface powerCycle = new ClientUdpInterface( );

            try
            {
                if( updateState == null )
                {
                    TraceQueue.Trace( "Cannot update remote server because no state object was specified.", TracingLevel.Warning, this );
                    return;
                }


                // The result is reset to failure first, so any return before the last step reports
                // failure.
                updateState.CompletedSuccessfully = false;


                IPAddress serverIP = updateState.ServerIP;
                if( !File.Exists( fullLocalFilePath ) )
                {
                    TraceQueue.Trace( string.Format( "{0}: Cannot update remote server because local update file was not found.", serverIP ), TracingLevel.Warning, this );
                    return;
                }


                // The version check runs again here because the frame's version may have changed
                // since the caller checked.
                if( !updateState.ForceUpdate && !FrameRequiresUpdate( serverIP ) )
                {
                    TraceQueue.Trace( string.Format( "{0}: Frame does not require update.", serverIP ), TracingLevel.Information, this );
                    updateState.CompletedSuccessfully = true;
                    return;
                }


                //  Connect to remote frame
                if( remote.Startup( serverIP ) )
                {
                    //  Sleep a second after connecting
                    Thread.Sleep( 1000 );
                    // If the file cannot be sent, the frame is not restarted.
                    if( !remote.SendFile( fullLocalFilePath, remoteFile, false ) )
                    {
                        TraceQueue.Trace( string.Format( "{0}: Failed to send update file to remote frame", serverIP ), TracingLevel.Warning, this );
                        return;
                    }
                }
                else
                {
                    TraceQueue.Trace( string.Format( "{0}: Failed to connect to remote frame to send update file", serverIP ), TracingLevel.Warning, this );
                    return;
                }


                //  Restart remote frame
                if( !powerCycle.Startup( serverIP ) || !powerCycle.ServerRestart( ) )
                {
                    TraceQueue.Trace( string.Format( "{0}: Failed to restart remote frame after uploading file.", serverIP ), TracingLevel.Warning, this );
                    return;
                }


                if( updateState.RestartWhenComplete )
                {
                    //  Determine if we should wait for this frame to restart (through the sys mgr client)
                    if( remotingClient != null )
                    {
                        // The 30 second pause gives the restarting frame time to drop out of the
                        // server list before polling begins. Otherwise a stale entry could match
                        // too early.
                        Thread.Sleep( 30000 );

                        int major, minor, build;
                        VersionPathUtility.GetLocalVersion( out major, out minor, out build );


                        string serverIPStr = serverIP.ToString( );
                        ClientRemotingInterface remoting = remotingClient;


                        //  Don't wait longer than 1 hour for frame to respond
                        DateTime timeout = DateTime.Now.Add( new TimeSpan( 1, 0, 0 ) );
                        // Polling every 5 seconds ends once the frame is listed, reports the local
                        // version and is active, or after one hour. Reaching the timeout is not
                        // treated as a failure.
                        while( DateTime.Now < timeout )
                        {
                            if( remoting.ServerList.Contains( serverIPStr ) )
                            {
                                int remote_major, remote_minor, remote_build;
                                GetFrameVersion( serverIP, out remote_major, out remote_minor, out remote_build );
                                if( remote_major == major && remote_minor == minor && remote_build == build )
                                {
                                    RemotedSystemManager sys = remoting.GetRemotedSystemManager( serverIP );
                                    if( sys != null && sys.Active )
                                        break;
                                }
                            }


                            Thread.Sleep( 5000 );
                        }
                    }


                    // After the wait there is a fixed six minute pause and then a power cycle,
                    // which is the step that refreshes the reported software version.
                    Thread.Sleep( new TimeSpan( 0, 0, 6, 00 ) );

                    //  Refresh the software version
                    if( !powerCycle.ServerPowerCycle( ) )
                    {
                        TraceQueue.Trace( string.Format( "{0}: Failed to restart remote frame after update process completed.  Manually power cycle Spyder now.", serverIP ), TracingLevel.Warning, this );
                        return;
                    }
                }

                //  Wait a minute or so for frame to restart and send its messages
                Thread.Sleep( new TimeSpan( 0, 0, 1, 0 ) );
                updateState.CompletedSuccessfully = true;
            }
            catch( Exception ex )
            {
                TraceQueue.Trace( "Exception encountered updating frame: " + ex.Message, TracingLevel.Warning, this );
            }
            finally
            {
                if( powerCycle != null )
                {
                    powerCycle.Shutdown( );
                    powerCycle = null;
                }

                if( remote != null )
                {
                    remote.Shutdown( );
                    remote = null;
                }

                if( updateState != null )
                {
                    if( updateState.CompletedTrigger != null )
                        updateState.CompletedTrigger.Set( );
                }
            }
        }


        /// <summary>
        /// Sends the latest software version to all specified frames and restarts them.
        /// </summary>
        /// <param name="frameIP">A list of the frames to update</param>
        /// <returns>True if all frames specified were updated.  false otherwise.</returns>
        public bool UpdateFrameVersion( params IPAddress[] frameIP )
        {
            return UpdateFrameVersion( true, frameIP );
        }


        public bool UpdateFrameVersion( bool restartWhenFinished, params IPAddress[] frameIP )
        {
            return UpdateFrameVersion( restartWhenFinished, false, frameIP );
        }


        public bool UpdateFrameVersion( bool restartWhenFinished, bool forceUpdate, params IPAddress[] frameIP )
        {
            // An empty list counts as success.
            if( frameIP == null || frameIP.Length == 0 )
                return true;

            var handles = new ArrayList( frameIP.Length );
            var states = new ArrayList( frameIP.Length );

            //  Queue up worker threads to update all frames specified
            for( int i = 0; i < frameIP.Length; i++ )
            {
                // Frames that are current and not forced are skipped completely, and they do not
                // count against the result. The version check runs here on the calling thread and
                // can throw if a frame is unknown.
                if( FrameRequiresUpdate( frameIP[ i ] ) || forceUpdate )
                {
                    var handle = new ManualResetEvent( false );
                    var state = new FrameUpdateState( frameIP[ i ], handle, restartWhenFinished, forceUpdate );

                    handles.Add( handle );
                    states.Add( state );
                    ThreadPool.QueueUserWorkItem( updateFrameVersionWorker, state );
                }
            }

            // This blocks until every queued worker has signalled. WaitAll is limited to 64
            // handles, and it also fails on an STA thread when more than one handle is passed.
            if( states.Count > 0 )
                WaitHandle.WaitAll( (ManualResetEvent[]) handles.ToArray( typeof( ManualResetEvent ) ) );

            // The result is true only if every queued update succeeded.
            for( int i = 0; i < states.Count; i++ )
            {
                if( !( (FrameUpdateState) states[ i ] ).CompletedSuccessfully )
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Setups up an expansion chain between the specified frames.
        /// </summary>
        /// <param name="rate">24 or 25 FPS</param>
        /// <param name="frameIPAddresses">A list of IPAddress objects that will be setup for the expansion chain, starting with the Master</param>
        /// <returns>True if the chain was setup successfully.  If the servers passed are accessible and have the proper software, this should return true.</returns>
        public bool CreateExpansionChain( FieldRate rate, params IPAddress[] frameIPAddresses )
        {
            return CreateExpansionChain( out _, rate, frameIPAddresses );
        }


        /// <summary>
        /// configWasAlreadySet comes back false if any frame's settings had to be rewritten.
        /// </summary>
        public bool CreateExpansionChain( out bool configWasAlreadySet, FieldRate rate, params IPAddress[] frameIPAddresses )
        {
            configWasAlreadySet = true;

            if( frameIPAddresses == null || frameIPAddresses.Length == 0 )
                return false;


            //  Case of only one frame, its the only server (or its master)
            if( frameIPAddresses.Length == 1 )
                return CreateIndividualFrame( out configWasAlreadySet, RestartOptions.RestartIfNeeded, rate, frameIPAddresses[ 0 ] );

            //  Reload the software on all frames first (will restart them only if they actually need updating).
            UpdateFrameVersion( frameIPAddresses );

            bool success = true;
            int frames = frameIPAddresses.Length;
            // Slaves get IDs 1 to n-1 with no downstream count. Each one restarts only if its
            // configuration changed.
            for( int i = 1; i < frames; i++ )
            {
                // thisResult is assigned even when SetFrameID returns false, because setFrameID
                // sets it before doing any work.
                if( !SetFrameID( frameIPAddresses[ i ], i, rate, 0, RestartOptions.RestartIfNeeded, out var thisResult ) )
                    success = false;
                if( !thisResult )
                    configWasAlreadySet = false;
            }


            //  Wait a little bit, them restart to enable the settings changes on the slaves that
            //  were updated above (config won't have been already set in this case, so will force update always)
            Thread.Sleep( 10000 );

            // The master goes last with ID 0 and n-1 downstream frames. If any slave changed, the
            // master is forced to restart. Otherwise it restarts only if its own configuration
            // changed.
            var restartOp = configWasAlreadySet ? RestartOptions.RestartIfNeeded : RestartOptions.ForceRestart;
            if( !SetFrameID( frameIPAddresses[ 0 ], 0, rate, frames - 1, restartOp, out var result ) )
                success = false;
            if( !result )
                configWasAlreadySet = false;


            return success;
        }


        public bool SetFrameID( IPAddress frame, int frameID, FieldRate rate, int downstreamFrames, RestartOptions restart, out bool configWasAlreadySet  )
        {
            if( !setFrameID( frame, frameID, rate, downstreamFrames, out configWasAlreadySet ) )
                return false;


            // ForceRestart always restarts. RestartIfNeeded restarts only when the configuration
            // was written. Any other option never restarts.
            if( restart == RestartOptions.ForceRestart || ( restart == RestartOptions.RestartIfNeeded && !configWasAlreadySet ) )
            {
                if( !RestartFrame( frame ) )
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Configures a frame that is not attached with slave servers.  Updates the frame version,
        /// ensures the frame is setup as a master with no downstream servers, then restarts as necessary.
        /// </summary>
        /// <param name="restart">Option to restart remote frame after configuration (always, never, if needed)</param>
        /// <param name="rate">24 or 25 frames per second</param>
        /// <param name="frameIP">Frame to configure</param>
        /// <returns>True on success, or false on error</returns>
        public bool CreateIndividualFrame( RestartOptions restart, FieldRate rate, params IPAddress[] frameIP )
        {
            return CreateIndividualFrame( out _, restart, rate, frameIP );
        }


        public bool CreateIndividualFrame( out bool configWasAlreadySet, RestartOptions restart, FieldRate rate, params IPAddress[] frameIP )
        {
            configWasAlreadySet = true;


            // An empty list counts as success here, while CreateExpansionChain returns false for
            // the same input.
            if( frameIP == null || frameIP.Length == 0 )
                return true;


            bool success = true;


            //  Update the server version, but restart only if needed at this point
            if( !UpdateFrameVersion( frameIP ) )
                success = false;


            foreach( IPAddress address in frameIP )
            {
                // The out value is overwritten on each pass, so it reflects only the last frame in
                // the list.
                if( !SetFrameID( address, 0, rate, 0, restart, out configWasAlreadySet ) )
                    success = false;
            }

            return success;
        }


        protected bool setFrameID( IPAddress frame, int frameID, FieldRate rate, int downstreamFrames, out bool configurationWasAlreadySet )
        {
            configurationWasAlreadySet = false;

            if( frame == null )
                return false;


            SystemConfigFile config = GetConfigFile( frame );
            if( config == null )
            {
                TraceQueue.Trace( "Failed to retrieve configuration file from " + frame.ToString( ), TracingLevel.Warning, this );
                return false;
            }

            // Only the master (ID 0) carries a downstream count, and slaves always store 0. The
            // write is skipped when ID, count and rate already match, which avoids a needless
            // restart.
            int framesToSend = ( frameID == 0 ) ? downstreamFrames : 0;
            if( config.DownStreamFrameCount == framesToSend && config.FrameID == frameID && config.FieldRate == rate )
            {
                configurationWasAlreadySet = true;
                return true;
            }



            config.FieldRate = rate;
            config.DownStreamFrameCount = ( frameID == 0 ) ? downstreamFrames : 0;
            config.FrameID = frameID;


            if( !SetConfigFile( frame, config ) )
            {
                TraceQueue.Trace( "Failed to send updated configuration file to " + frame.ToString( ), TracingLevel.Warning, this );
                return false;
            }

            return true;
        }


        /// <summary>
        /// Retrieves DataIOSettings file from remote frame.  This is the (read-only) settings file containing the
        /// IP addresses of all sync frames, stepper motor frame, sync out device, etc., along with the DataIO version.
        /// </summary>
        /// <param name="frameIP">Server to retrieve file from</param>
        /// <returns>DataIOSettings object on success, or null on failure.</returns>
        public DataIOSettings GetDataIOSettingsFile( IPAddress frameIP )
        {
            // The temporary copy is deleted only after a successful load. If loading throws, the
            // file is left behind.
            string localFile = getRemoteFileInServerDirectory( frameIP, "DataIOSettings.xml" );
            if( string.IsNullOrEmpty( localFile ) )
                return null;


            try
            {
                var file = new DataIOSettings();
                file.LoadFromFile( localFile );
                File.Delete( localFile );
                return file;
            }
            catch( Exception ex )
            {
                TraceQueue.Trace( "Exception loading DataIOSettings file: " + ex.Message, TracingLevel.Warning, this );
                return null;
            }
        }


        /// <summary>
        /// Retrieves the xml system configuration file that contains database information, IP addresses, server type, etc.
        /// </summary>
        /// <param name="frameIP">Server to retrieve file from</param>
        /// <returns>SystemConfigFile object on success, or null on failure.</returns>
        public SystemConfigFile GetConfigFile( IPAddress frameIP )
        {
            string localFile = getRemoteFileInServerDirectory( frameIP, "SystemSettings.xml" );
            if( string.IsNullOrEmpty( localFile ) )
                return null;


            try
            {
                var file = new SystemConfigFile( localFile );
                File.Delete( localFile );
                return file;
            }
            catch( Exception ex )
            {
                TraceQueue.Trace( "Exception loading SystemSettings file: " + ex.Message, TracingLevel.Warning, this );
                return null;
            }
        }


        /// <summary>
        /// Uses QFT to read a given file from the application server directory on a remote frame.
        /// Must be deleted after read.
        /// </summary>
        /// <param name="frameIP">Remote frame</param>
        /// <param name="fileName">Name of file to retrieve</param>
        /// <returns>The full path to the retrieved file, or null on failure</returns>
        private string getRemoteFileInServerDirectory( IPAddress frameIP, string fileName )
        {
            // GetTempFileName creates an empty file right away. On a failure path that file is not
            // deleted.
            string tempFile = Path.GetTempFileName();
            var qftClient = new QFTClient();


            try
            {
                if( qftClient.Startup( frameIP ) )
                {
                    string appPath = GetServerApplicationPath( frameIP );
                    if( string.IsNullOrEmpty( appPath ) )
                        return null;


                    string serverPath = Path.Combine( appPath, fileName );
                    // The absolute server path is converted to one relative to the QFT root before
                    // the transfer.
                    serverPath = qftClient.ConvertAbsolutePathToRelative( serverPath );


                    if( qftClient.ReceiveFile( serverPath, tempFile ) )
                    {
                        return tempFile;
                    }
                }
            }
            catch( Exception ex )
            {
                TraceQueue.Trace( "Exception retrieving file from remote frame: " + ex.Message, TracingLevel.Warning, this );
                return null;
            }
            finally
            {
                qftClient.Shutdown();
                qftClient = null;
            }


            TraceQueue.Trace( "Failed to retrieve file: " + fileName, TracingLevel.Warning, this );
            return null;
        }


        /// <summary>
        /// Sets the DataIOSettings file on a remote frame.
        /// </summary>
        /// <param name="frameIP">Remote frame to sent file to</param>
        /// <param name="file">Config file to send to server</param>
        /// <returns>True on success, or false on error.</returns>
        public bool SetDataIOSettingsFile( IPAddress frameIP, DataIOSettings file )
        {
            if( frameIP == null || file == null )
                return false;


            string tempFile = Path.GetTempFileName();
            try
            {
                file.SaveToFile( tempFile );
                return setRemoteFileInServerDirectory( frameIP, tempFile, "DataIOSettings.xml", true );
            }
            catch( Exception ex )
            {
                TraceQueue.Trace( "Exception setting DataIOSettings file: " + ex.Message, TracingLevel.Warning, this );
                return false;
            }
        }


        /// <summary>
        /// Sets the xml system configuration file to the remote frame specified.
        /// </summary>
        /// <param name="frameIP">Remote frame to sent file to</param>
        /// <param name="file">Config file to send to server</param>
        /// <returns>True on success, or false on error.</returns>
        public bool SetConfigFile( IPAddress frameIP, SystemConfigFile file )
        {
            if( frameIP == null || file == null )
                return false;


            string tempFile = Path.GetTempFileName();
            try
            {
                file.Save( tempFile );
                return setRemoteFileInServerDirectory( frameIP, tempFile, "SystemSettings.xml", true );
            }
            catch( Exception ex )
            {
                TraceQueue.Trace( "Exception settings config file: " + ex.Message, TracingLevel.Warning, this );
                return false;
            }
        }


        /// <summary>
        /// Uses QFT to send the specified file to the root directory of the server's app path.
        /// </summary>
        /// <param name="frameIP">Remote frame</param>
        /// <param name="localFile">Local file to send</param>
        /// <param name="remoteFileName">Name of file on remote frame</param>
        /// <param name="deleteLocalFileWhenDone">If this is true the local file will be deleted after being sent to the remote frame</param>
        /// <returns>True after sending file successfully, false on error</returns>
        private bool setRemoteFileInServerDirectory( IPAddress frameIP, string localFile, string remoteFileName, bool deleteLocalFileWhenDone )
        {
            // The local file must already exist. The remote file always goes into the server's
            // application directory.
            if( frameIP == null || string.IsNullOrEmpty( localFile ) || !File.Exists( localFile ) || string.IsNullOrEmpty( remoteFileName ) )
                return false;


            var qftClient = new QFTClient();
            try
            {
                if( qftClient.Startup( frameIP ) )
                {
                    string appPath = GetServerApplicationPath( frameIP );
                    if( string.IsNullOrEmpty( appPath ) )
                        return false;

                    string serverPath = Path.Combine( appPath, remoteFileName );
                    serverPath = qftClient.ConvertAbsolutePathToRelative( serverPath );

                    if( qftClient.SendFile( localFile, serverPath ) )
                    {
                        return true;
                    }
                }
            }
            catch( Exception ex )
            {
                TraceQueue.Trace( "Exception sending system configuration file to remote frame: " + ex.Message, TracingLevel.Warning, this );
                return false;
            }
            finally
            {
                qftClient.Shutdown();
                qftClient = null;

                // When requested, the local file is deleted on every path, including failure, so
                // callers must not reuse it afterwards.
                if( deleteLocalFileWhenDone )
                {
                    try
                    {
                        File.Delete( localFile );
                    }
                    catch( Exception )
                    {
                        TraceQueue.Trace( "Failed to delete local file after trying to send to server: " + localFile, TracingLevel.Warning, this );
                    }
                }
            }


            TraceQueue.Trace( "Failed to send system configuration file to remote frame", TracingLevel.Warning, this );
            return false;
        }


        /// <summary>
        /// This sends a restart request and returns true only if both the connection and the
        /// request succeed. Exceptions are logged and reported as false.
        /// </summary>
        public bool RestartFrame( IPAddress frame )
        {
            var restart = new ClientUdpInterface();
            try
            {
                if( restart.Startup( frame ) && restart.ServerRestart() )
                {
                    return true;
                }
            }
            catch( Exception ex )
            {
                TraceQueue.Trace( "Failed to restart remote server: " + ex.Message, TracingLevel.Warning, this );
            }
            finally
            {
                restart.Shutdown();
                restart = null;
            }

            return false;
        }
    }
}
