using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using FenvoRix;
using Vista.Diagnostics;
using Vista.HAL.Spider;
using Vista.Licensing;
using Vista.QFT;

namespace Vista.SystemManager
{
  /// <summary>
  /// Contains startup and shutdown methods and partial USB packet management
  /// for a Spyder Slave.
  /// </summary>
  public class SystemMgrSlave
  {
    #region Private Members

    /// <summary>
    /// Each component is created by Startup and released and nulled by Shutdown.
    /// </summary>
    SlaveUDPInterface udp;
    QFTServer qft;
    SpiderFrontPanel frontPanel;
    SpiderUSB usb = null;
    SystemConfigFile config;

    public int FrameID;

    public int VersionMajor;
    public int VersionMinor;
    public int VersionBuild;
    #endregion

    #region ShutdownApp Event
    public event EventHandler ShutdownApp;

    public SpiderUSB USB
    {
      get
      {
        return this.usb;
      }
    }
    #endregion

    #region Constructor
    public SystemMgrSlave()
    {
      VersionPathUtility.GetLocalVersion( out VersionMajor, out VersionMinor, out VersionBuild );
      // Settings are read from SystemSettings.xml in the application folder.
      config = new SystemConfigFile( Path.Combine( VersionPathUtility.GetApplicationPath(), "SystemSettings.xml" ) );
    }
    #endregion

    /// <summary>
    /// Performs more complete start-up based upon outside requirements.
    /// If the USB interface is already created, use it, and indicate that we do not need to free it. 
    /// </summary>
    /// <param name="usb"></param>
    /// <param name="frameID"></param>
    /// <param name="startUDP"></param>
    /// <param name="startQFT"></param>
    /// <param name="startFrontPanel"></param>
    public bool Startup( SpiderUSB usb, int frameID, bool startUDP, bool startQFT, bool startFrontPanel )
    {

      // search for a valid ID
      if( frameID > 0 )
      {
        // A positive frameID overrides the configured one; zero or negative falls back to
        // config.FrameID.
        FrameID = frameID;
      }
      else
        FrameID = config.FrameID;

      // Create the Control Panel.
      if( startFrontPanel )
      {
        // Created before the network wait so its progress messages can appear. Requires both the
        // caller's flag and config.UseFrontPanel.
        if( config.UseFrontPanel )
        {
          frontPanel = new SpiderFrontPanel();
          frontPanel.Startup();
        }
      }

      bool gotNetwork = true;
      // Blocks with no timeout, polling once a second until a network connection exists.
      while( Vista.Net.Utilities.NetworkConnectionAvailable() == false )
      {
        gotNetwork = false;
        this.frontPanelMessage( "Initializing...",
                                "Network - Error" );
        System.Threading.Thread.Sleep( 1000 );
      }
      // The success message appears only if the loop had to wait.
      if( gotNetwork == false )
      {
        this.frontPanelMessage( "Initializing...",
                                "Network - Success" );
        System.Threading.Thread.Sleep( 1000 );
      }

      if( startUDP )
        this.udp = new SlaveUDPInterface( this );

      bool manageUSB;
      // A caller-supplied USB link is used as is and flagged as not managed here; only a link
      // created here is marked for management.
      if( usb == null )
      {
        this.usb = new SpiderUSB();
        manageUSB = true;
      }
      else
      {
        this.usb = usb;
        manageUSB = false;
      }

      if( startQFT )
      {
        this.qft = new QFTServer();
      }

      this.frontPanelMessage( "Initializing... ", "Comm" );
      // Receives the resolved FrameID and also the raw argument, which may still be 0.
      bool usbStartupSuccess = this.usb.Startup( this.FrameID, frameID, this.config.FieldRate, manageUSB );
      if( usbStartupSuccess )
      {
        loadControlBoardMailbox();
        this.frontPanelMessage( "Initializing... ", "Comm - OK" );
        this.trace( "USB Initialized Successfully", TracingLevel.Success );
      }
      else
      {
        // A failed USB startup does not stop the sequence: QFT and UDP still start, and the method
        // returns false at the end.
        this.frontPanelMessageForever( "Initilizing... ", "Comm - ERROR" );
        this.trace( "USB Initialization Error ", TracingLevel.Failure );
      }

      // Start the QFT interface
      if( this.qft != null )
        this.qft.Startup();

      // QFT and UDP start only after the USB attempt and the mailbox write.
      if( this.udp != null )
        this.udp.Startup( this.FrameID, this.config.HalType, this.config.UdpEventPort, this.config.UdpControlPort, this.config.AllowEventMulticast );

      // Update the frontpanel.
      string IP = Vista.Net.Utilities.GetFirstLocalIPAddress();
      string msg1 = "Ver:" + VersionPathUtility.GetLocalVersion();
      // Right-aligns the ID so the line fills 20 characters. "Ver:1.2.3" (9 characters) pads the
      // ID text to width 11. If msg1 is longer than 20 characters, the width goes negative and
      // PadLeft throws.
      msg1 += String.Format( "ID: {0}", this.FrameID ).PadLeft( 20 - msg1.Length );
      string msg2 = "IP:" + IP;

      this.frontPanelMessage( msg1, msg2 );
      return usbStartupSuccess;
    }

    /// <summary>
    /// Performs a minimal start-up, mainly creates and shutdown existing objects.  Most systems should use
    /// the more complete version, which was primarily created for management software which needed more
    /// control over the initialization.
    /// </summary>
    public void Startup()
    {
      // Reuses the current USB object. After Shutdown it is null, so a new one is created and
      // managed.
      this.Startup( this.usb, 0, true, true, true );
    }

    public void Shutdown()
    {
      // Order is front panel, UDP, QFT, then USB. Each reference is nulled, so a repeated Shutdown
      // does nothing.
      if( this.frontPanel != null )
      {
        this.frontPanel.Shutdown();
        this.frontPanel = null;
      }

      if( this.udp != null )
      {
        this.udp.Shutdown();
        this.udp = null;
      }
      if( this.qft != null )
      {
        this.qft.Shutdown();
        this.qft = null;
      }
      if( this.usb != null )
      {
        this.usb.Shutdown();
        this.usb = null;
      }
    }

    /// <summary>
    /// Write Licensing and Networking information to control board
    /// </summary>
    /// <returns>Success</returns>
    protected bool loadControlBoardMailbox()
    {


      // License flags are processed even for virtual hardware. There, nothing is written to the
      // board and the result is true.
      try
      {
        SpyderLicensedOptions licensedOptions = new SpyderLicensedOptions();

        bool simulated = (config.HalType == FenvoRix.HardwareType.Virtual);
        // A license failure is only traced; the mailbox write still goes ahead.
        if( licensedOptions.ProcessLicenseFile( simulated ) == false )
        {
          TraceQueue.Trace( 
            "Failed to load license file, all licensed options disabled.",
            TracingLevel.Information, this );
        }

        if( !simulated )
        {
          if( usb == null )
            return false;

          // Master mode is set for the status read and write. The finally block always sets it
          // back to false, not to its earlier value.
          try
          {
            //write the mailbox
            usb.MasterMode = true;
            ControlStatusPacket packet = new ControlStatusPacket();
            // Read-modify-write: the current status packet is fetched first, so fields not set
            // below keep the values read from the board.
            if( usb.GetPacket( packet, FrameID, 0, Vista.HAL.PacketType.Status, 0, 0, 0 ) )
            {
              System.Net.IPAddress localIP;
              // If the local address does not parse, the IP read from the board stays in the
              // packet.
              if( System.Net.IPAddress.TryParse( Vista.Net.Utilities.GetFirstLocalIPAddress(), out localIP ) )
              {
                packet.MailBox_IPAddress = localIP;
              }
              packet.MailBox_LicenseFlags = licensedOptions.ToUshort();
              // FrameID is truncated to 16 bits for the mailbox.
              packet.MailBox_FrameID = (ushort)FrameID;

              Vista.HAL.SpiderFrameInfo frameInfo = new Vista.HAL.SpiderFrameInfo();
              packet.MailBox_PortFlags = frameInfo.PortFlags;

              if( usb.WritePacket( packet, FrameID, 0, Vista.HAL.PacketType.Status, 0, 0, 0 ) )
              {
                TraceQueue.Trace(
                  "Mailbox information written to control board.",
                  TracingLevel.Information, this );
                return true;
              }
            }

            TraceQueue.Trace(
              "Failed to write Mailbox information to control board.",
              TracingLevel.Error, this );

            return false;
          }
          finally
          {
            usb.MasterMode = false;
          }
        }

        return true;
      }
      catch( Exception ex )
      {
        TraceQueue.Trace(
          "Exception loading Mailbox information: " + ex.Message, TracingLevel.Warning, this );

        // Any exception, including one from license processing, yields false after a warning
        // trace.
        return false;
      }

    }

    /// <summary>
    /// Sends a QueryModules command and waits for the event to list off the connected
    /// modules.
    /// </summary>
    /// <returns>null or a list of SpiderModules</returns>
    public ArrayList QueryControlModules()
    {
      return usb.QueryControlModules();
    }

    public ArrayList QueryModules( int frameID )
    {
      return usb.QueryModules( frameID );
    }

    /// <summary>
    /// Prints the identification of the modules in the configured frame.
    /// </summary>
    public void PrintModules()
    {
      // The previous master mode is restored afterwards, unlike the mailbox write, which always
      // leaves it off.
      bool restoreMasterMode = this.usb.MasterMode;
      if( !restoreMasterMode )
      {
        this.usb.MasterMode = true;
      }

      this.usb.PrintIdentFromModules( this.config.FrameID );

      if( this.usb.MasterMode != restoreMasterMode )
        this.usb.MasterMode = restoreMasterMode;
    }

    public bool MasterMode
    {
      get { return this.usb.MasterMode; }
      set { this.usb.MasterMode = value; }
    }
 
    private void trace( string msg, TracingLevel level )
    {
      TraceQueue.Trace( msg, level, this );
    }

    private void trace( string msg )
    {
      this.trace( msg, TracingLevel.Information );
    }

    private void frontPanelMessage( string line0, string line1 )
    {
      if( this.frontPanel != null )
        this.frontPanel.Write( line0, line1 );
    }

    private void frontPanelMessageForever( string line0, string line1 )
    {
      if( this.frontPanel != null )
        this.frontPanel.Write( line0, line1, -1 );
    }

    #region Virtual Methods
    public virtual void PerformShutdownApplication()
    {
      if( ShutdownApp != null )
      {
        // Subscriber exceptions are traced and swallowed so a failing handler cannot break the
        // shutdown request.
        try
        {
          this.ShutdownApp( this, EventArgs.Empty );
        }
        catch
        {
          TraceQueue.Trace( "Exception in ShutdownApp subscriber", TracingLevel.Warning, this );
        }
      }
    }
    #endregion
  }
}
