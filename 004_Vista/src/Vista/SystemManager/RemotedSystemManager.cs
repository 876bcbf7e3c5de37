#region Using - Libraries
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime;
using System.Net;
using System.Collections.Concurrent;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
#endregion //Using - Libraries

#region Using - Project Specific
using Vista.HAL.Spider;
using Vista.Diagnostics;
using Common = FenvoRix;
#endregion //Using - Project Specific

namespace Vista.SystemManager
{
    public class RemotedSystemManager
    {
        #region Public Data
        /// <summary>
        /// Holds the IP address associated with the registered system manager
        /// </summary>
        public IPAddress Address;

        /// <summary>
        /// Holds the SystemMgr version number information.
        /// </summary>
        public int VersionMajor = 0;
        public int VersionMinor = 0;
        public int VersionBuild = 0;

        /// <summary>
        /// Holds the hardware type associated with the beefy box hosting the system manager
        /// </summary>
        public Common.HardwareType HardwareType;

        /// <summary>
        /// Holds the scheduled frame ID in the case of a pono master
        /// </summary>
        public int FrameID = 0;

        /// <summary>
        /// Holds the time that this system was last active (pinged)
        /// </summary>
        public DateTime LastPing;

        /// <summary>
        /// flag indicating that we are or are not signed up for event notifications
        /// </summary>
        public bool Active = false;

        /// <summary>
        /// Holds the data being sent to the specified system manager
        /// </summary>
        public Common.ServerEventTypes Event;
        public ushort Data = new ushort();
        public byte[] StatusData;
        public ushort SecurityCode = 254;

        /// <summary>The version the server announced, as Major.Minor.Build.</summary>
        public Version Version { get { return new Version(VersionMajor, VersionMinor, VersionBuild); } }

        /// <summary>The frame's name, asked of the server while connected; null otherwise.</summary>
        public string Name { get { return (Active && sys != null) ? sys.FrameName : null; } }
        #endregion //Public Data

        #region Private Data
        /// <summary>
        /// Holds the TCP Channel that is opened to the specified system manager in order to
        /// wave event notifications.
        /// </summary>
        public TcpChannel channel;

        /// <summary>
        /// Holds the SystemMgr (ServerEventNotification object) that is returned.
        /// </summary>
        public SystemMgr sys;
        #endregion //Private Data

        #region Constructor(s)
        // empty ctor used for serialization
        public RemotedSystemManager()
        {
            Address = IPAddress.None;
            LastPing = DateTime.Now;
            StatusData = new byte[6];
        }

        public RemotedSystemManager(IPAddress addr, DateTime time, ushort SecurityCode, int Major, int Minor, int Build, int FrameID, Common.HardwareType hardwareType)
        {
            Address = addr;
            VersionMajor = Major;
            VersionMinor = Minor;
            VersionBuild = Build;
            this.FrameID = FrameID;
            HardwareType = hardwareType;
            LastPing = time;
            this.SecurityCode = SecurityCode;
            this.StatusData = new byte[6];
        }
        #endregion //Constructor

        #region Destructor
        // destructor
        ~RemotedSystemManager()
        {
            Disconnect();
        }
        #endregion //Destructor

        #region Public Methods
        /// <summary>
        /// Method used to establish a connection with this remote system manager.  The method connects
        /// to specified system manager. 
        /// </summary>
        /// <returns>true if the connection was established</returns>
        public bool Connect()
        {
            Disconnect();

            try
            {
                // Configure the channel for sending events back to this system manager, and then register it.
                try
                {
                    if (channel == null)    // the channel is created once and re-used for later connections
                    {
                        IDictionary ids = new Hashtable();
                        ids["name"] = Guid.NewGuid().ToString();
                        ids["typeFilterLevel"] = TypeFilterLevel.Low;

                        channel = new TcpChannel(
                            ids,
                            new BinaryClientFormatterSinkProvider(),
                            null);

                        ChannelServices.RegisterChannel(channel, false);
                    }
                }
                catch (Exception e)
                {
                    Vista.Diagnostics.TraceQueue.Trace("Exception Registering Channel " + e.Message, TracingLevel.Information, this);
                    if (channel != null)
                    {
                        try
                        {
                            ChannelServices.UnregisterChannel(channel);
                        }
                        catch (Exception e2)
                        {
                            Vista.Diagnostics.TraceQueue.Trace("Exception Unregistering Channel " + e2.Message, TracingLevel.Information, this);
                        }
                        return false;
                    }
                }

                // Start a connection back to the remote system manager.
                try
                {
                    String address = Address.ToString();
                    sys = (Vista.SystemManager.SystemMgr)Activator.GetObject(typeof(Vista.SystemManager.SystemMgr), "tcp://" + address + ":11112/SystemMgr.tcp");
                }
                catch (Exception e)
                {
                    Vista.Diagnostics.TraceQueue.Trace("Exception (" + e.Message + ") Establishing Remote Server Connection", TracingLevel.Error, this);
                    Disconnect();
                    return false;
                }

                // Attempt to send a notification back to the remote system manager.
                try
                {
                    sys.MasterIPAddress = String.Empty;
                }
                catch (Exception e)
                {
                    Vista.Diagnostics.TraceQueue.Trace("Exception (" + e.Message + ") Testing New Remote Server Connection.", TracingLevel.Error, this);
                    Disconnect();
                    return false;
                }

                // Signal that the connection / registration is all set up. 
                Active = true;

                return true;
            }
            catch (Exception e)
            {
                // catch all other exceptions
                Vista.Diagnostics.TraceQueue.Trace("Exception (" + e.Message + ") Connecting to Remote Server", TracingLevel.Error, this);
                Disconnect();
                return false;
            }
        }

        /// <summary>
        /// Disconnect this remote on the system manager.  This method releases the interface
        /// to the remote SystemMgr.  Note that the channel object is retained and re-used for
        /// any subsequent connection activity that may transpire.  
        /// </summary>
        public void Disconnect()
        {
            if (Active)
            {
                Active = false;
            }

            sys = null;

            if (channel != null)
            {
                // since we are going to retain this channel for any subsequent connections to this
                // same host, we leave it registered.
                Vista.Diagnostics.TraceQueue.Trace("Leaving the channel registered", TracingLevel.Information, this);
            }
        }
        #endregion //Public Methods
    }
}
