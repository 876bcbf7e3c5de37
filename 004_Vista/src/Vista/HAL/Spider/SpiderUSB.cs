/*
 * Drives a USB link to a frame controller. It opens the base USB transport, switches the link to
 * master mode, programs the local frame ID and port mask, and primes Ident and Status packet
 * headers for the control module and for each port. It then finds control modules across frames,
 * and modules on ports, by repeating Ident queries. Hardware switches such as loopbacks, simulated
 * interrupts, master mode and main boot are each one vendor request to read and one to write,
 * while a background thread, started only for frame 0, polls endpoint 1 for interrupt counters and
 * raises Interrupt. Startup must run before the queries, since it sets the local frame ID that
 * they and the packet writes use.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using FenvoRix;
using Vista.Diagnostics;
using Vista.IO.USB;
using Vista.SystemManager;

namespace Vista.HAL.Spider
{
    /// <summary>
    /// Adds frame and port discovery, packet-header setup, communication recovery and interrupt
    /// polling to the USBInterface transport it derives from.
    /// </summary>
    [Serializable]
    public class SpiderUSB : USBInterface, IUSBLoopback
	{
		/// <summary>
		/// Upper bound on frames scanned by QueryControlModules when an expansion is installed;
		/// without one only frame 0 is scanned.
		/// </summary>
		public const int MaxFrames = 13;
		/// <summary>
		/// Module ports per frame, numbered 1 to 8; port 0 is the control module, so loops that
		/// cover every address run from 0 to MaxPorts inclusive, nine addresses in all.
		/// </summary>
		public const int MaxPorts = 8;
		/// <summary>
		/// Frame ID this link programs into the control module; config and realtime packets go to
		/// it, and it decides which frame gets local port filtering in the queries.
		/// </summary>
		private ushort localFrameID;
		private int deviceID;

        /// <summary>
        /// Supplies PortFlags (one bit per port, a set bit meaning the port is excluded) and
        /// ExpansionInstalled; created once in the constructor.
        /// </summary>
        private SpiderFrameInfo frameInfo;

		// Interrupt Processing
		private bool processInterrupts = false;
		/// <summary>
		/// Thread running intPoll; null when no monitor runs, which both Start and Shutdown check
		/// to decide whether there is a thread to stop.
		/// </summary>
		private Thread interruptMonitor;

        /// <summary>
        /// Raised on the polling thread, not the caller's, after each successful endpoint 1 read;
        /// polling resumes only once every handler has returned.
        /// </summary>
        public event EventHandler Interrupt;
		/// <summary>
		/// Replaced, not accumulated, on each interrupt packet; each holds a 16-bit device counter
		/// widened to ulong.
		/// </summary>
		private ulong interruptCount = 0;
		private ulong missedInterruptCount = 0;

		public ushort LocalFrameID 
		{
			get {return localFrameID;}
			set {localFrameID = value;}
		}
		public bool SimulateInterrupt
		{
			// Only a successful request whose first byte is 1 gives true; a failed request is
			// traced and read as off, so false does not tell "off" from "no answer".
			get 
			{
				byte[] data = new byte[8];
                int ret = RxVendorRequest((int)SpiderUSBCommands.SimulateIntStatus, ref data, 1, 0, 0);
				if (ret == 0 /* SpiderUSBCmd_Successful */)
				{
					if (data[0] == 1) //On
						return true;
					else
						return false;
				}
				TraceQueue.Trace("Error Getting Simulator Status",TracingLevel.Error,this);
				return false;
			}
			// Sends the On or Off command with no payload and ignores the result, so only the
			// getter can confirm the change.
			set
			{
				byte[] data = new byte[8];

				SpiderUSBCommands cmd = SpiderUSBCommands.SimulateIntOff; // Default
				if (value) // if selecting on, then use on command
					cmd = SpiderUSBCommands.SimulateIntOn;
				TxVendorRequest( (int)cmd, ref data, 0, 0, 0);
			}
		}

		public bool LoopBackEP1
		{
			// Queries the device on each read; a failed request reads as false without any trace.
			get 
			{
				byte[] data = new byte[1];
                int ret = RxVendorRequest((int)SpiderUSBCommands.LoopBackEP1Status, ref data, 1, 0, 0);
				if (ret == 0 /* SpiderUSBCmd_Successful */)
				{
					if (data[0] == 1) //On
						return true;
					else
						return false;
				}
				return false;
			}
			// The On assignment below is overwritten in both branches; Off is sent only when value
			// is false.
			set
			{
				byte[] data = new byte[1];
                SpiderUSBCommands cmd = SpiderUSBCommands.LoopBackEP1On;
				if (value) // if selecting on, then use on command
                    cmd = SpiderUSBCommands.LoopBackEP1On;
				else
                    cmd = SpiderUSBCommands.LoopBackEP1Off;
				TxVendorRequest( (int)cmd, ref data, 0, 0, 0);
			}
		}


		public bool LoopBackFPGA
		{
			get 
			{
				byte[] data = new byte[1];
                int ret = RxVendorRequest((int)SpiderUSBCommands.FPGALoopbackStatus, ref data, 1, 0, 0);
				if (ret == 0 /* SpiderUSBCmd_Successful */)
				{
					if (data[0] == 1) 
						return true;
					else
						return false;
				}
				return false;
			}
			set
			{
				// The IN pipe is drained after both on and off, so nothing queued before the
				// switch is read afterwards.
				byte[] data = new byte[1];
                SpiderUSBCommands cmd = SpiderUSBCommands.FPGALoopbackON;
				if (value) // if selecting on, then use on command
					cmd = SpiderUSBCommands.FPGALoopbackON;
				else
					cmd = SpiderUSBCommands.FPGALoopbackOFF;
				TxVendorRequest( (int)cmd, ref data, 0, 0, 0);
				ClearInPackets(); // Make Sure we clear IN Packets after turning this on
			}
		}

		public bool IsIFDCMLocked
		{
			// Read-only; true only when the request succeeds and returns 1, and any request
			// failure is traced as an error.
			get 
			{
				byte[] data = new byte[1];
                int ret = RxVendorRequest((int)SpiderUSBCommands.DCMLockStatus, ref data, 1, 0, 0);
				if (ret == 0 /* SpiderUSBCmd_Successful */)
				{
					if (data[0] == 1) 
						return true;
					else
						return false;
				}
				TraceQueue.Trace("Error Getting DCM Status",TracingLevel.Error,this);
				return false;
			}
			
		}

		/// <summary>
		/// Last value written through DisableMainBoot; the getter never asks the device.
		/// </summary>
		private bool mainBootDisabled= false;

		public bool DisableMainBoot
		{
			get 
			{
				return mainBootDisabled;
			}
			set 
			{
				// The cache changes before the request is sent and the result is discarded, so the
				// getter reports the requested value even if the device refused it.
				mainBootDisabled = value;
				byte[] data = new byte[1];
                SpiderUSBCommands cmd = SpiderUSBCommands.DisableMainBoot;
				if (value) // if selecting on, then use on command
                    cmd = SpiderUSBCommands.DisableMainBoot;
				else
                    cmd = SpiderUSBCommands.EnableMainBoot;
				TxVendorRequest( (int)cmd, ref data, 0, 0, 0);

			}

		}
		/// <summary>
		/// Startup sets this on before packet traffic, and sendProgramPacket and establishComm
		/// force it back on, so most packet exchanges below assume it is true.
		/// </summary>
		public bool MasterMode
		{
			get 
			{
				byte[] data = new byte[8];
                int ret = RxVendorRequest((int)SpiderUSBCommands.MasterModeStatus, ref data, 1, 0, 0);
				if (ret == 0 /* SpiderUSBCmd_Successful */)
				{
					if (data[0] == 1) 
						return true;
					else
						return false;
				}
				TraceQueue.Trace("Error Getting MasterMode",TracingLevel.Error,this);
				return false;
			}
			// Each change drains IN packets afterwards, so the off-then-on toggle in establishComm
			// also empties the receive pipe.
			set
			{
				byte[] data = new byte[8];
				SpiderUSBCommands cmd = SpiderUSBCommands.MasterModeOFF; // Default
				if (value) // if selecting on, then use on command
				{
					cmd = SpiderUSBCommands.MasterModeON;
					TraceQueue.Trace("MasterMode Turning On", TracingLevel.Information, this);
				}
				else
				{
					TraceQueue.Trace("MasterMode Turning Off", TracingLevel.Information, this);
				}
				TxVendorRequest( (int)cmd, ref data, 0, 0, 0);
				ClearInPackets();
			}
		}
		/// <summary>
		/// True from StartInterruptMonitor until ShutdownInterruptMonitor; intPoll checks it once
		/// per loop to decide whether to go on.
		/// </summary>
		public bool ProcessInterrupts
		{
			get {return processInterrupts;}
		}

		public bool LoopBackEP26
		{
			get 
			{
				byte[] data = new byte[1];
                int ret = RxVendorRequest((int)SpiderUSBCommands.LoopBackEP26Status, ref data, 1, 0, 0);
				if (ret == 0 /* SpiderUSBCmd_Successful */)
				{
					if (data[0] == 1) //On
						return true;
					else
						return false;
				}
				TraceQueue.Trace("Error Getting LoopBackEP26",TracingLevel.Error,this);
				return false;
			}
			// Same pattern as LoopBackEP1, except that a failed status read in the getter is
			// traced.
			set
			{
				byte[] data = new byte[1];
                SpiderUSBCommands cmd = SpiderUSBCommands.LoopBackEP26On;
				if (value) // if selecting on, then use on command
                    cmd = SpiderUSBCommands.LoopBackEP26On;
				else
                    cmd = SpiderUSBCommands.LoopBackEP26Off;
				TxVendorRequest( (int)cmd, ref data, 0, 0, 0);
			}
		}

        public ulong InterruptCount
        {
            // Written on the polling thread without locking and read here by any thread.
            get { return interruptCount; }
        }

        public ulong MissedInterruptCount
        {
            get { return missedInterruptCount; }
        }

        /// <summary>
        /// Uses device 0.
        /// </summary>
        public SpiderUSB()
            :
            this(0)
        {
        }

		/// <summary>
		/// Sent to the control module by sendProgramPacket; NTSC until Startup overwrites it with
		/// its rate argument.
		/// </summary>
		private FenvoRix.FieldRate localFieldRate = FieldRate.NTSC;
        public SpiderUSB(int deviceID)
            : base(deviceID)
        {			
			// Only builds frameInfo; the device is not opened until Startup.
			frameInfo = new SpiderFrameInfo();            
		}


		public override void Shutdown()
		{
			// The poller is asked to stop and waited on for up to ten seconds before the base link
			// closes; IN packets are drained both before and after that wait.
			TraceQueue.Trace("USB Shutting Down", TracingLevel.Information,this);
			ClearInPackets();
			ShutdownInterruptMonitor();
			base.ClearInPackets();
			base.Shutdown();

		}

		/// <summary>
		/// USB Startup method
		/// </summary>
		/// <returns></returns>
		public override bool Startup()
		{
			// Frame 0 at FR_60 on device 0; being frame 0, it also starts the interrupt monitor
			// and scans for control modules.
			return Startup(0,FenvoRix.FieldRate.FR_60);		
		}

		public bool Startup(int frameID, int deviceID, FenvoRix.FieldRate rate)
		{
			return Startup(frameID, deviceID, rate, true);
		}

		public bool Startup(int frameID, int deviceID, FenvoRix.FieldRate rate, bool create)
		{
			// The order of steps matters: the base link opens first, master mode goes on before
			// any packet is sent, and headers are primed before the main-prom check issues Ident
			// queries. Frame 0 hosts the interrupt monitor and searches for control modules across
			// frames, while any other frame sets up only its own ports, turns genlock on and then
			// leaves master mode.
			this.deviceID = deviceID;
			this.localFieldRate = rate;
			localFrameID = (ushort) frameID;			
			TraceQueue.Trace("Creating USB Interface to Spider Hardware ",TracingLevel.Information,this);			            
            if (!base.Startup())
            {
                TraceQueue.Trace("USB Failed to Open", TracingLevel.Error, this);
                // On a failed open everything is torn down, including any IN packets, before
                // returning false.
                Shutdown();
                return false;
            }			

			if (frameID == 0)
			{
				// Only frame 0 polls interrupts; other frames never start the thread.
				StartInterruptMonitor();
			}

			TraceQueue.Trace("USB Opened Successfully ", TracingLevel.Success,this);
			ResetIFDCM();
			// Short pause after the DCM reset before the link is switched to master mode.
			Thread.Sleep(100);

			MasterMode = true;
			localFrameID = (ushort) frameID;
			InitializeAllPacketHeaders();
			// If any local module reports a version below 100, every valid port is reset and its
			// headers rebuilt before discovery goes on.
			if (!AreNonControlModulesInMainProms())
			{
				JumpNonControlModulesToMainProms();
			}


			// The results of the init calls are not checked; once the base link opened, Startup
			// returns true.
			if (frameID == 0)
			{
				initControlModuleCommunication();
				initLocalModuleCommunication();
			}
			else
			{
				initLocalModuleCommunication();
				setGenlockEnabled();
				// Frames other than 0 end in slave mode with genlock on, while frame 0 stays
				// master.
				MasterMode = false;
			}
			// Main boot is re-enabled at the end of each Startup, whatever DisableMainBoot held
			// before.
			DisableMainBoot = false;

			return true;
		}

		public bool Startup(int frameID, FenvoRix.FieldRate rate)
		{
			return Startup(frameID, 0, rate);
		}


		public void InitializeAllPacketHeaders()
		{
			// The program packet goes first so the control module has its frame ID and port mask,
			// then an Ident and Status header pair is written for port 0 and for ports 1 to 8,
			// nine pairs each after a 1 ms pause, and finally the router is pointed back at frame
			// 0. Header writes ignore PortFlags.
			lock(Lock)
			{
				ClearInPackets();
				sendProgramPacket();

				for (int i = 0; i <= MaxPorts; i++)
				{
					Thread.Sleep(1);
                    initializeModulePacketHeaders(localFrameID, i);				
				}

                setRouterReceive(0);
			}

		}

		public void EnableReceivers(bool ena)
		{
			if (verbose)
			{
				TraceQueue.Trace("Disabling Module Channel Receivers", TracingLevel.Information , this);
			}
			// Writes a program packet to address 0,0 with the local frame ID. Enabling restores
			// frameInfo.PortFlags, and disabling sets every bit, which excludes every port because
			// IsLocalPortValid treats a set bit as invalid.
			ProgramPacket pkt = new ProgramPacket();
			pkt.FrameIDWrite = LocalFrameID;

			if (ena)
			{
				pkt.PortFlags= frameInfo.PortFlags;     
			}
			else
			{
				pkt.PortFlags= 0xFFFF;  //Set all to 1, which disables..
			}

			WritePacket(pkt,0,0,PacketType.PgmPacket);
		}

		public SpyderIdentPacket QueryControlModule(int frameID)
		{
            // Port 0 addresses the given frame's control module.
            return GetSpyderIdent(frameID, 0);
		}

		public ArrayList QueryControlModules()
		{
			traceVerbose("Querying Control Modules");
			// Frames are probed in order from 0 and the scan stops at the first frame that does
			// not answer, so only a contiguous run is found: if frames 0, 1 and 2 answer and 3
			// does not, three frames are returned and frames 4 to 12 are never asked. A silent
			// frame 0 gives an empty list, and each failed probe also runs the recovery in
			// GetSpyderIdent.
			lock(Lock)
			{
				ArrayList frames = new ArrayList();// This is of type SpiderFrames only.
				// Up to 13 frames with an expansion, otherwise only frame 0.
				int maxFrame = frameInfo.ExpansionInstalled ? MaxFrames : 1;

                for (int i = 0; i < maxFrame; i++)
                {
                    traceVerbose("Querying Frame " + i);
                    IdentPacket idp = GetIdent(i, 0);

                    if (idp != null)
                    {
                        TraceQueue.Trace("Control Module Found at FrameID " + i, TracingLevel.Success);
                        SpiderFrame fr = new SpiderFrame(i, this);
                        frames.Add(fr);
                    }
                    else
                    {
                        if (i == 0)
                        {
                            TraceQueue.Trace("No Control Module Found on FrameID Zero", TracingLevel.Error , this);
                            break;
                        }
                        else
                        {
                            traceVerbose(i + "Frames Found ");
                            break;
                        }
                    }

                }
				return frames;
			}
		}

        public ArrayList QueryModules(int frameID)
        {
            traceVerbose("Querying Modules on Frame " + frameID);
            // Probes ports 1 to 8 of one frame. On the local frame, ports masked off in PortFlags
            // are skipped, while ports on other frames are all probed. A reply is kept only when
            // it arrived, its type is not None and its value is a defined ModuleType; kept packets
            // get FrameID and PortID overwritten with the address that was asked.
            lock (Lock)
            {
                ArrayList mods = new ArrayList();
                int maxPort = MaxPorts;

                for (int i = 0; i < maxPort; i++)
                {
                    int portID = i + 1;
                    if (frameID != localFrameID || IsLocalPortValid(portID))
                    {
                        SpyderIdentPacket idp = GetSpyderIdent(frameID, portID);
                        if (idp == null)
                        {
                            TraceQueue.Trace("No Module Found on frame:" + frameID);
                        }
                        else if (idp.ModType == ModuleType.None)
                        {
                            TraceQueue.Trace(idp.ModType.ToString() + " Module Found at port:" + portID +
                                " (non-Zero", TracingLevel.Error);
                        }
                        else if (!Enum.IsDefined(typeof(ModuleType), idp.ModType))
                        {
                            TraceQueue.Trace(idp.ModType.ToString() + " Invalid Module Type", TracingLevel.Error);
                        }
                        else
                        {
                            TraceQueue.Trace(idp.ModType.ToString() + " Module Found on frame:" + frameID + " port:" + idp.PortID, TracingLevel.Success);
                            idp.FrameID = (byte)frameID;
                            idp.PortID = (byte)portID;
                            mods.Add(idp);
                        }
                    }
                }

                return mods;
            }
        }

        public override IdentPacket GetIdent(int frameID, int portID)
        {
            return GetSpyderIdent(frameID, portID);
        }


		public SpyderIdentPacket GetSpyderIdent(int frameID, int portID)
		{
			// This should just get the module info...
			// Local Configuration of Local Control Modules 
			// is handled elsewhere
			SpyderIdentPacket pkt = new SpyderIdentPacket();

			// Reads one Ident packet and, on failure, tries to restore communication before
			// returning. For a module port it first tries that port's frame and falls back to
			// frame 0; for port 0 it goes straight to frame 0. The packet is not read again after
			// recovery, so the caller still gets null and must repeat the query.
			bool success=  GetPacket(pkt,frameID,portID,PacketType.Ident);
			if (!success)
			{
				lock(Lock)
				{
					string errMsg = "Error Getting Ident Packet from Frame:" + frameID + " Port:" + portID;
					if (verbose) 
						TraceQueue.Trace(errMsg,TracingLevel.Warning);

					bool commOk = false;
					if (portID != 0)
					{
						commOk = establishComm(frameID);
					}

					if (portID == 0 ||  !commOk)
					{
						commOk = establishComm(0);
					}


					if (!commOk)
					{
						TraceQueue.Trace("Error Reestablishing Communication after Ident Failure",TracingLevel.Error,this);
						
					}

				}
			}
			if (!success)
			{
				return null;
			}
			else
			{
				return pkt;
			}
		}

		public void PrintIdentFromModules(int frameID, int portID)
		{
			// Traces the Ident details of one address, or a warning when nothing answers there.
			SpyderIdentPacket pkt = GetSpyderIdent(frameID,portID);
			if (pkt != null)
			{
                TraceQueue.Trace("Good Ident Type: " + pkt.ModType + " Frame: " + frameID + " Port:" + portID +
                          " VHWVer: " + pkt.VirtualHardwareVersion +
                          " FWVer: " + pkt.FirmwareVersion + " Ser: " + pkt.SerialNumber + " HWVer: " + pkt.HardwareVersion, TracingLevel.Success, this);
			}
			else
			{
				TraceQueue.Trace("Nothing on Frame: " + frameID + " Port:" + portID,TracingLevel.Warning,this);
			}

		}

		public void PrintIdentFromModules(int frameID)
		{
			lock(Lock)
			{
				// Control module first, then ports 1 to 8, with the same local-mask filter as
				// QueryModules.
				PrintIdentFromModules(frameID,0); // control module
				
                for (int i = 1; i <= MaxPorts; i++)
                {
                    if (frameID != localFrameID || IsLocalPortValid(i))
                    {
                        PrintIdentFromModules(frameID, i);
                    }
                }
			}
		}

		public void PrintIdentFromModulesFound()
		{
			lock(Lock)
			{
				// Only frames found by QueryControlModules are printed, so frames past the first
				// silent one are left out.
				ArrayList cms = QueryControlModules();
				foreach (SpiderFrame fr in cms) 
				{
					PrintIdentFromModules(fr.FrameID);
				}
			}

		}

		public void JumpNonControlModulesToMainProms()
		{
			// Receivers are disabled while the FPGA on each valid local port is reset, then the
			// code waits the configured delay for the modules to boot before enabling receivers
			// again and rebuilding all headers; the final print shows whether each module came
			// back.
			TraceQueue.Trace("Jumping All Modules into Main Proms");
			ClearInPackets();
			EnableReceivers(false);

			for (int i = 1; i <=MaxPorts ; i++)
			{
				if (IsLocalPortValid(i))
				{
					DataIOProcessor.ResetFPGA(this, localFrameID,i);
				}
			}

			TraceQueue.Trace("Waiting for boot into Main Proms");
			Thread.Sleep(DataIOProcessor.Settings.UpdaterDelayForJumpToMainProms);

			ClearInPackets();
			EnableReceivers(true);
			InitializeAllPacketHeaders();
			
			TraceQueue.Trace("Checking if Running in Main Proms ", TracingLevel.Information);
			PrintIdentFromModules( localFrameID);
		}

		/// <summary>
		/// This function checks if any non-zero modules are installed, and if they are in main proms.  This does
		/// not take into account a major downgrade in modules such as if the modules by themselves are at
		/// the same revision, however, the hardware revision is much newer
		/// </summary>
		/// <returns></returns>
		public bool AreNonControlModulesInMainProms()
		{
			// A module with firmware or virtual hardware version below 100 makes the result false:
			// firmware 120 with virtual hardware 95 fails. An empty module list, including a frame
			// where no port answers, returns true.
			ArrayList mods = QueryModules(localFrameID);
			bool ret = true;

			foreach (SpyderIdentPacket pkt in mods) 
			{
				if (pkt.FirmwareVersion < 100 || pkt.VirtualHardwareVersion < 100 )
				{
					ret = false;
					break;
				}
			}
			return ret;
		}
		public override void ClearInPackets()
		{
			// Takes Lock so the drain cannot interleave with a locked packet exchange on another
			// thread.
			lock(Lock)
			{
				if (verbose) 
					TraceQueue.Trace("Clearing In Packets ", TracingLevel.Information,this);
				base.ClearInPackets();
			}
		}

		public bool IsLocalPortValid(int port)
		{
			// Port 0 is always valid; port n is valid when bit n-1 of PortFlags is clear. With
			// PortFlags 0x0005 ports 1 and 3 are invalid and port 2 is valid; with every bit set,
			// every port but 0 is invalid.
			if (port == 0)
				return true;
			if ( (frameInfo.PortFlags &  ( 1 << (port-1))) == 0)
				return true;
			return false;

		}


		private bool initLocalModuleCommunication()
		{
			// Loops until two back-to-back QueryModules passes on the local frame find the same
			// number of modules, then puts the control module's Ident at index 0 and hands the
			// list to calibration. A mismatch takes two from the counter of five, so at most three
			// passes run: 5 to 3, 3 to 1, then 1 to 0 returns false.
			int retryCounter = 5;
			while (true)
			{
				//Routes everything to the Control Module
				IdentPacket cm = QueryControlModule(localFrameID);
				// Up to three attempts in all to read the control module's Ident.
				if (cm == null)
				{
					// Try 2 more times
					cm = QueryControlModule(localFrameID);
					if (cm == null)
					{
						cm = QueryControlModule(localFrameID);
					}		
				}
				// Two passes of local modules enables read Opid/calibration to happen on valid
				// Modules
				ArrayList identPacketArray = QueryModules(localFrameID);
				ArrayList second = QueryModules(localFrameID);
				
				if (identPacketArray.Count == second.Count)
				{
					TraceQueue.Trace("Modules Found:" + identPacketArray.Count);
					identPacketArray.Insert(0,cm); // First in the list is the control module
					  
					checkCalibration(identPacketArray);
					
					return true;
				}
				else
				{
					retryCounter--;
					if (retryCounter <= 0)
						return false;
					TraceQueue.Trace("Local Module Query - FirstPass:"  + identPacketArray.Count + " SecondPass:" + second.Count);
				}
				retryCounter--;
			}
		}

		private bool initControlModuleCommunication()
		{
			// With an expansion, repeats the full control module scan until two scans agree on the
			// count; without one, it only needs frame 0's control module to answer. Either way a
			// failure costs two from five, which allows three attempts.
			int retryCounter = 5;
            while (true)
            {
                if (frameInfo.ExpansionInstalled)
                {
                    ArrayList _controlModules = QueryControlModules();
                    ArrayList controlModules2nd = QueryControlModules();

                    if (_controlModules.Count == controlModules2nd.Count)
                    {
                        TraceQueue.Trace("Control Modules Modules Found:" + _controlModules.Count);
                        return true;
                    }
                    else
                    {
                        retryCounter--;
                        if (retryCounter <= 0)
                            return false;
                        TraceQueue.Trace("Control Module Query - FirstPass:" + _controlModules.Count + " SecondPass:" + controlModules2nd.Count);

                        retryCounter--;
                    }
                }
                else
                {
                    IdentPacket pkt = QueryControlModule(0);
                    if (pkt != null)
                    {
                        TraceQueue.Trace("Control Modules Found: 1");
                        return true;
                    }
                    else
                    {
                        retryCounter--;
                        if (retryCounter <= 0)
                            return false;
                        retryCounter--;
                    }
                }
            }			
		}

		#region Private Methods	

		/// <summary>
		/// This method enables genlock on the module.
		/// </summary>
		private void setGenlockEnabled()
		{
			// Read-modify-write of the local control module's config: only GenlockEnabled changes
			// and every other field keeps the value read back. If the read fails nothing is
			// written.
			ControlConfigPacket cfgPacket = new ControlConfigPacket();
			if (!GetPacket(cfgPacket, localFrameID, 0, PacketType.Config, 0, 0, 0))
			{
				traceVerbose("Failed to get config packet to apply genlock.");
                return;
			}

			cfgPacket.GenlockEnabled = true;

            if (!WritePacket(cfgPacket, localFrameID, 0, PacketType.Config))
			{
				traceVerbose("Failed to set genlock in config packet");
			}
		}

		private void sendProgramPacket()
		{
			TraceQueue.Trace("Setting Local FrameID:" + LocalFrameID);
			// Forces master mode on before writing anything, since the program packet to address
			// 0,0 assigns the frame ID and port mask.
			if (!MasterMode)
			{
				MasterMode = true;
			}
			ProgramPacket pkt = new ProgramPacket();
			pkt.FrameIDWrite = LocalFrameID;
			pkt.PortFlags= frameInfo.PortFlags;     

			WritePacket(pkt,0,0,PacketType.PgmPacket);
			// Two-second wait after programming the frame ID, before the first packet is addressed
			// to that frame.
			Thread.Sleep(2000);


			ControlConfigPacket cfgPacket = new ControlConfigPacket();
            // Write the frame rate to the control module.
            if (GetPacket(cfgPacket, localFrameID, 0, PacketType.Config))
            {
                // The field rate is written by read-modify-write of the config packet, and is
                // skipped when the read fails.
                cfgPacket.FrameRate = localFieldRate;
                WritePacket(cfgPacket, localFrameID, 0, PacketType.Config);
            }

            // Need this for port to port crosspoints to be correct in remote frames
            if (localFrameID != 0)
            {
                ControlRTDPacket pkt3 = new ControlRTDPacket();			                
                pkt3.Win1Transparency= 0;
                pkt3.Win2Transparency= 0;                
                WritePacket(pkt3, localFrameID, 0, PacketType.RealTime);
            }

		}
		private void initializeModulePacketHeaders(int frameID, int portID)
		{
			 string msg = "Initializing Ident Packet Header " + frameID + "," + portID;
			// Writes a blank Ident and then a blank Status packet to one address. Each write gets
			// one retry after the IN pipe is drained, and a second failure is traced only in
			// verbose mode, never reported to the caller.
			bool good = WritePacket(new IdentPacket(),frameID,portID,PacketType.Ident);
			if (!good)
			{
				if (verbose) TraceQueue.Trace("Error " + msg, TracingLevel.Error,this);
				ClearInPackets();
				good = WritePacket(new IdentPacket(),frameID,portID,PacketType.Ident);
				if (!good)
				{
					if (verbose) TraceQueue.Trace("Error Retrying " + msg, TracingLevel.Error,this);
				}
			}
			
			msg = "Initializing Status Packet Header " + frameID + "," + portID;
			bool good2 = WritePacket(new StatusPacket(),frameID,portID,PacketType.Status);
			if (!good2)
			{
				if (verbose) TraceQueue.Trace("Error " + msg, TracingLevel.Error,this);
				ClearInPackets();
				good2 = WritePacket(new StatusPacket(),frameID,portID,PacketType.Status);
				if (!good2)
				{
					if (verbose) TraceQueue.Trace("Error Retrying " + msg, TracingLevel.Error,this);
				}
			}
		}

		private void initializeModulePacketHeaders(int frameID)
		{
			// Port 0 and ports 1 to 8 of one frame, with no PortFlags filtering.
			initializeModulePacketHeaders(frameID, 0); //Local Control Module
			for (int i = 1; i <= MaxPorts; i++) //Local Modules 
			{
				initializeModulePacketHeaders(frameID, i);
			}	
		}

		private void traceVerbose(string msg)
		{
			if (verbose)
			{
				TraceQueue.Trace(msg, TracingLevel.Information, this);
			}
		}

		/// <summary>
		/// This method is used to configure the router to receive on the specified IOControl Frame 
		/// </summary>
		/// <param name="frameID"></param>
		private void setRouterReceive(int frameID)
		{
			// Set Router in LocalFrame to ReceiveFrom:frameID
			if (verbose) 
				TraceQueue.Trace("Setting the router to FrameID: " + frameID);
			// The Ident read carries the Receiver flag; its result is discarded, and the IN pipe
			// is drained afterwards, so nothing it left queued reaches the next exchange.
			GetPacket(new IdentPacket(), (byte)frameID, 0, PacketType.Ident,
                0, 0, 0, (byte)ModuleFlags.Receiver, true);
			
			ClearInPackets();
		}

		private bool establishComm(int frameID)
		{
			// Holds Lock for the whole ladder; callers such as GetSpyderIdent already hold it,
			// which works because a C# lock can be re-entered by the thread that owns it.
			lock(Lock)
			{
				string da = "Re-establishing Comm with Control on Frame:";
				if (verbose)
					TraceQueue.Trace(da + frameID, TracingLevel.Information);

				setRouterReceive(frameID); // check the Local Frame Control

				int controlFrame = frameID;
			
				IdentPacket pkt = new IdentPacket();
				// Tries reads until one succeeds: a Receiver-flagged read of frameID, a plain read
				// of frameID, a plain read of frame 0, a second frame-0 read after another router
				// reset, and finally a master-mode off/on cycle, which also drains IN packets,
				// followed by one more frame-0 read. It returns false only if all five fail, and
				// success on frame 0 counts even when another frame was asked.
				bool success = GetPacket(pkt, 
					(byte)frameID, 0, PacketType.Ident, 0, 0, 
					0, (byte)ModuleFlags.Receiver, !verbose);
				
				if (!success)
				{
					if (verbose)
						TraceQueue.Trace("Problem " + da + frameID, TracingLevel.Warning);
					setRouterReceive(controlFrame); // check the local Frame
					success = GetPacket(pkt,controlFrame,0,PacketType.Ident);
					if (!success)
					{
						if (verbose)
							TraceQueue.Trace("Problem " + da + controlFrame, TracingLevel.Warning);

						setRouterReceive(controlFrame); // internally resets
						controlFrame = 0;
						success = GetPacket(pkt,controlFrame,0,PacketType.Ident);
						if (!success)
						{
							if (verbose)
								TraceQueue.Trace("Error " + da + controlFrame, TracingLevel.Error);
							setRouterReceive(controlFrame); // check internal
							success = GetPacket(pkt,controlFrame,0,PacketType.Ident);
							if (!success)
							{
								MasterMode = false;
								MasterMode = true;
								success = GetPacket(pkt,controlFrame,0,PacketType.Ident);
								if (!success)
								{
									return false;
								}
							}
						}
					}
				}
				if (success)
				{
					if (verbose)
						TraceQueue.Trace("Success " + da + controlFrame, TracingLevel.Success);
				}
				else
				{
					TraceQueue.Trace("Error " + da + controlFrame, TracingLevel.Error);
				}
				return success;
			}
		}


		#endregion


		#region Calibration

		private void checkCalibration(ArrayList idents)
		{
            // DQS validation runs on each call. If a calibration file exists on the C: root it is
            // loaded with every DQS clock phase set to 248, pushed to the modules, and verified
            // after the configured delay. A verified file is renamed to .old, replacing any
            // earlier .old, so it is applied once; if verification fails it is pushed again with
            // the other flag. Any exception in that branch is traced and dropped, so Startup goes
            // on.
            SpiderCalibrationStorage.ValidateDQS(this, idents);

			// This is done so that the file calls are only executed when calibration is desired.
			if (File.Exists("c:\\SpyderCalibration.xml"))
			{
				try 
				{
					TraceQueue.Trace("Calibration File Found, Loading values", TracingLevel.Information);
					SpiderCalibrationStorage storage = new SpiderCalibrationStorage();
					storage.LoadFromFile("c:\\SpyderCalibration.xml");

					// To be sure this is true, set the DqsClockphase to system default

					TraceQueue.Trace("Setting DQS Clock Phase to Defaults",TracingLevel.Information);
					storage.ControlCalibration.DQSClockPhase = 248;
					foreach (InputCalibrationPacket pkt in storage.InputCalibrations.Values)
					{
						pkt.DQSClockPhase = 248;
					}
                    

					TraceQueue.Trace("Pushing Calibration File Values to Modules",TracingLevel.Information);
					storage.PushToModules(this, idents, true);

					Thread.Sleep(DataIOProcessor.Settings.CalToPromDelayAfterWrite);
					TraceQueue.Trace("Verifying Prom Contents against Calibration File", TracingLevel.Information);
					if (storage.VerifyModules(this, idents))
					{
						TraceQueue.Trace("Prom contents verified, renaming Calibration File", TracingLevel.Success);
						if (File.Exists("c:\\SpyderCalibration.old"))
							File.Delete("c:\\SpyderCalibration.old");

						File.Move("c:\\SpyderCalibration.xml", "c:\\SpyderCalibration.old");
					}
					else
					{
						TraceQueue.Trace("Prom contents did not verify with File, using file values",
							TracingLevel.Warning);
						storage.PushToModules(this, idents, false);
					}
				} 
				catch(Exception ex) 
				{
					TraceQueue.Trace(("Exception checking Calibration File: " + ex.Message), TracingLevel.Error, this);
				}
			}


			// Quick way to dump settings from each module
			if (!File.Exists("c:\\SpyderCalibration.cal"))
			{
				// A .cal dump is pulled from the modules only when none exists, so it reflects the
				// first startup after that file is removed.
				SpiderCalibrationStorage storage = new SpiderCalibrationStorage();
				storage.PullFromModules(this,idents);
				storage.SaveToFile("c:\\SpyderCalibration.cal");
			}	
		}

		#endregion Calibration




		/// <summary>
		/// Returns the number of Packets with errors
		/// </summary>
		public int ResetInterruptCounters()
		{
			byte []data = new Byte[1];
            // Sends ClearInterruptCounts with no payload and returns the request's result
            // unchanged; the getters in this class treat 0 as success.
            return TxVendorRequest((int)SpiderUSBCommands.ClearInterruptCounts, ref data, 0, 0, 0); 
		}

		public void StartInterruptMonitor()
		{
			// Stops any running monitor first, so each instance has at most one poller thread.
			if (interruptMonitor != null)
				ShutdownInterruptMonitor();
			TraceQueue.Trace("Starting Interrupt Monitoring", TracingLevel.Information, this);
			// Set before Start so the new loop does not exit at once; as a background thread it
			// does not keep the process alive.
			processInterrupts = true;
			interruptMonitor = new Thread(new ThreadStart(intPoll));
			interruptMonitor.IsBackground = true;
			interruptMonitor.Name = "USB Interrupt Processing Thread";
			interruptMonitor.Priority = ThreadPriority.Highest;
			interruptMonitor.Start();
		}

		public void ShutdownInterruptMonitor()
		{
			if (interruptMonitor != null)
			{
				// Clearing the flag lets intPoll leave its loop at its next check; Join waits up
				// to ten seconds, and the reference is dropped even if the thread has not finished
				// by then.
				processInterrupts = false;
				TraceQueue.Trace("Shutting Down Interrupt Monitoring", TracingLevel.Information,this);
				try 
				{
					interruptMonitor.Join(10000);
				}
				catch(Exception ex) 
				{
					TraceQueue.Trace(("Exception joining interruptMonitor thread: " + ex.Message), TracingLevel.Warning, this);
				}
				interruptMonitor = null;
			}
		}

		/// <summary>
		/// This method resets the control board.  Only used when attached to Control board
		/// </summary>
		/// <returns></returns>
		public int ResetControlBoard()
		{

			TraceQueue.Trace("Resetting Control Board", TracingLevel.Information,this);
			byte[] dat = new Byte[1];

			// Sends ResetIOProcessor with no payload and returns the request's result as is.
			int ret = TxVendorRequest((int)SpiderUSBCommands.ResetIOProcessor, ref dat, 0, 0, 0);
			return ret;
		}

		public int LoopbackTest(byte frameID, byte portID, byte key)
		{
			// Sends one 512-byte buffer out on endpoint 2 and reads 512 bytes back on endpoint 3.
			// It returns -1 if the send fails, -2 if the read fails, and otherwise the count of
			// differing bytes, with 0 meaning an exact echo.
			byte[] outBuffer = new Byte[512];
			byte[] inBuffer = new Byte[512];
			long length = 512;
			bool pass = false;
			bool pass2 = false;
			int retVal = 0;

			// Fills the first 256 bytes as key and offset pairs: with key 0x5A, bytes 4 and 5
			// become 0x5A and 0x04. Bytes 256 to 511 stay zero.
			for (int i = 0; i < 0x100; i+=2)
			{
				outBuffer[i] = key;
				outBuffer[i+1] = (byte)i;
			}

			// Header bytes then overwrite part of the pattern: the target frame and port in bytes
			// 0 and 1, and fixed values in bytes 2, 6 and 7.
			outBuffer[0] = frameID;
			outBuffer[1] = portID;
			outBuffer[2] = 0xff;
			outBuffer[6] = 0xbe;
			outBuffer[7] = 0xef;

			lock(Lock)
			{
				// Lock keeps any other packet exchange from running between the send and the read.
				pass = EndPointXferData(2, ref outBuffer, ref length);
				if (pass)
				{
					// The length left by the send is passed to the read.
					pass2 = EndPointXferData(3, ref inBuffer, ref length);
					if (pass2)
					{
						for (int i = 0; i < 512; i++)
						{
							if (outBuffer[i] != inBuffer[i])
								retVal++;
						}
					}
				}
			}

			if (!pass)
				return -1;
			else if (!pass2)
				return -2;
			else if (retVal > 0)
				return retVal;
			else
				return 0;
		}

		private void intPoll()
		{
			// Runs on the monitor thread. After a one-second start delay it reads a 4-byte packet
			// from endpoint 1 about every 5 ms while the link is open, stores both 16-bit counters
			// and raises Interrupt; while the link is closed it checks once a second. An exception
			// is traced and the loop goes on, without the 5 ms pause on that path.
			byte[] data = new byte[4];
			long length = 4;
			bool ret;
			ulong messageCounter = 0;
			// The FPGA won't startup for the first 750ms after poweron
			Thread.Sleep(1000);
			while(processInterrupts)
			{
				if (IsOpen)
				{
					try 
					{
						ret = EndPointXferData(1,ref data,ref length);
						if (ret)
						{	// count is low byte first 
							// Builds the count with data[0] as the low byte and data[1] as the
							// high byte, and casts through ushort so it wraps at 65535. For
							// example, bytes 0x2C,0x01 give 300.
							interruptCount = (ushort)((data[0] + (data[1] << 8)));
							// missed interrupts (caused by lsb of interruptCount)
							missedInterruptCount = (ushort)(data[2] + (data[3] << 8));
							
							// The delegate is copied first, so a handler removed by another thread
							// between the null test and the call cannot cause a null invocation.
							EventHandler handler = Interrupt;
							if (handler != null)
							{
								handler(this, new EventArgs());
							}
						}
						else
						{
							// A failed read is traced at information level, and polling goes on
							// after the usual 5 ms pause.
							TraceQueue.Trace("Error Getting Interrupt Packet", TracingLevel.Information, this);
							messageCounter++;
						}
						Thread.Sleep(5);
					}
					catch 
					{
						TraceQueue.Trace("Exception in Interrupt Polling Thread");
					}
				}
				else
				{
					Thread.Sleep(1000);
				}
			}

			// Reached once processInterrupts is cleared; the flag is checked only between reads,
			// so one read can still finish after shutdown was asked.
			TraceQueue.Trace("Exiting interrupt processing loop.", TracingLevel.Information, this);
		}
	}
}
