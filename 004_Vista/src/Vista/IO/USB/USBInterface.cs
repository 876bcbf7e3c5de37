/*
 * Wraps a native USB library through P/Invoke and builds a framed packet protocol on top of it for
 * hardware modules addressed by frame and port. Startup opens the device by index into a
 * USBSafeHandle and sets timeouts on endpoints 0–3. Writes go out on endpoint 2. Reads send a
 * request on endpoint 2 and collect the reply from endpoint 3 in one native call. Any stale
 * replies are drained from endpoint 3 by ClearInPackets. Packet traffic, Startup and Shutdown are
 * serialized on one lock object that callers can also take through Lock. Most of the other members
 * pass the current handle straight to a native export.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Vista.HAL;
using Vista.Diagnostics;
using Vista.HAL.Spider;
using System.Diagnostics;

namespace Vista.IO.USB
{
	public class USBInterface : MarshalByRefObject, IUSBInterface
	{
		/// <summary>
		/// Every import below binds to this library by name, with cdecl calling and SetLastError
		/// enabled.
		/// </summary>
		const string ttdll = "USBLibrary.dll";

		[DllImport(ttdll, EntryPoint = "DllMain", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern uint DllMain();

		[DllImport(ttdll, EntryPoint = "Shutdown", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern void shutdown(USBSafeHandle hDevice);

		[DllImport(ttdll, EntryPoint = "DeviceCount", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern int deviceCount(USBSafeHandle hDevice);

		[DllImport(ttdll, EntryPoint = "Open", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr open(int devID);

		[DllImport(ttdll, EntryPoint = "IsOpen", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern Boolean isOpen(USBSafeHandle hDevice);

		[DllImport(ttdll, EntryPoint = "Close", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern int close(USBSafeHandle hDevice);

		[DllImport(ttdll, EntryPoint = "GetDeviceName", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern unsafe char* deviceName(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetFriendlyName", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern unsafe char* friendlyName(USBSafeHandle hDevice);

		[DllImport(ttdll, EntryPoint = "Reset", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern void reset(USBSafeHandle hDevice);

		[DllImport(ttdll, EntryPoint = "Reconnect", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern Boolean reconnect(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetDriverVersion", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern ulong getDriverVersion(USBSafeHandle hDevice);

		/// <summary>
		/// The data array is marshaled as a pointer to its first element, and dataLen is passed as
		/// a 64-bit length.
		/// </summary>
		[DllImport(ttdll, EntryPoint = "TXVendorRequest", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern int txVendorRequest(USBSafeHandle hDevice, byte code, [MarshalAs(UnmanagedType.LPArray)] byte[] data, long dataLen, ushort val, ushort index);
		[DllImport(ttdll, EntryPoint = "RXVendorRequest", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern int rxVendorRequest(USBSafeHandle hDevice, byte code, [MarshalAs(UnmanagedType.LPArray)] byte[] data, long dataLen, ushort val, ushort index);
		[DllImport(ttdll, EntryPoint = "GetManufacturerName", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern unsafe char* getManufacturerName(USBSafeHandle hDevice);

		[DllImport(ttdll, EntryPoint = "GetProductID", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern ushort getProductID(USBSafeHandle hDevice);

		[DllImport(ttdll, EntryPoint = "GetVendorID", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern ushort getVendorID(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetUSBAddress", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getUSBAddress(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetConfigValue", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getConfigValue(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetConfigCount", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getConfigCount(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetUSBBCD", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern ushort getUSBBCD(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetDeviceBCD", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern ushort getDeviceBCD(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetConfigAttribute", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getConfigAttribute(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetBytesTransferred", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern ulong getBytesTransferred(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetInterfaceCount", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getInterfaceCount(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetAltInterfaceCount", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getAltInterfaceCount(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "EndPointCount", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte endPointCount(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetCurrentConfig", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getCurrentConfig(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "SetCurrentConfig", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern void setCurrentConfig(USBSafeHandle hDevice, byte config);
		[DllImport(ttdll, EntryPoint = "GetCurrentInterface", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getCurrentInterface(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "SetCurrentInterface", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern void setCurrentInterface(USBSafeHandle hDevice, byte iFace);
		[DllImport(ttdll, EntryPoint = "GetDeviceClass", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getDeviceClass(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetDeviceProtocol", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getDeviceProtocol(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetDeviceSubClass", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getDeviceSubClass(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetInterfaceClass", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getInterfaceClass(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetInterfaceProtocol", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getInterfaceProtocol(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetInterfaceSubClass", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getInterfaceSubClass(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetMaxPacketSize", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getMaxPacketSize(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetMaxPower", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getMaxPower(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetUSBDIVersion", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getUSBDIVersion(USBSafeHandle hDevice);
		/// <summary>
		/// Unlike the other name exports, this result is marshaled as a wide (UTF-16) string rather
		/// than read byte by byte.
		/// </summary>
		[DllImport(ttdll, EntryPoint = "GetProductName", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		[return : MarshalAs(UnmanagedType.LPWStr)]
		private static extern string getProductName(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "GetUSBStringLen", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getUSBStringLen(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "AbortAllEndPoints", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern void abortAllEndPoints(USBSafeHandle hDevice);
		[DllImport(ttdll, EntryPoint = "EndPointGetAddress", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte endPointGetAddress(USBSafeHandle hDevice, byte ep);
		[DllImport(ttdll, EntryPoint = "EndPointGetAttributes", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte endPointGetAttributes(USBSafeHandle hDevice, byte ep);
		[DllImport(ttdll, EntryPoint = "EndPointInterval", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte endPointInterval(USBSafeHandle hDevice, byte ep);
		[DllImport(ttdll, EntryPoint = "EndPointLength", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern ushort endPointLength(USBSafeHandle hDevice, byte ep);
		[DllImport(ttdll, EntryPoint = "EndPointReset", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern void endPointReset(USBSafeHandle hDevice, byte ep);
		[DllImport(ttdll, EntryPoint = "EndPointSetTransferSize", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern Boolean endPointSetTransferSize(USBSafeHandle hDevice, byte ep, ulong xferSize);
		/// <summary>
		/// len is an in/out pointer: the caller puts the buffer size in it, and the native side can
		/// write a value back through the same address.
		/// </summary>
		[DllImport(ttdll, EntryPoint = "EndPointXferData", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern unsafe Boolean endPointXferData(USBSafeHandle hDevice, byte ep, [MarshalAs(UnmanagedType.LPArray)] byte[] data, long* len);
		/// <summary>
		/// One call uses two endpoints: txEP carries the request and rxEP the reply, both through
		/// the same buffer and length pointer.
		/// </summary>
		[DllImport(ttdll, EntryPoint = "EndPointGetPacket", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern unsafe int endPointGetPacket(USBSafeHandle hDevice, byte txEP, byte rxEP, [MarshalAs(UnmanagedType.LPArray)] byte[] data, long* len);
		[DllImport(ttdll, EntryPoint = "EndPointAbort", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern Boolean endPointAbort(USBSafeHandle hDevice, byte ep);
		[DllImport(ttdll, EntryPoint = "EndPointGetTimeOut", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern ulong endPointGetTimeOut(USBSafeHandle hDevice, byte ep);
		[DllImport(ttdll, EntryPoint = "EndPointSetTimeOut", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern Boolean endPointSetTimeOut(USBSafeHandle hDevice, byte ep, ulong ms);

		[DllImport(ttdll, EntryPoint = "GetChipVersion", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern byte getChipVersion(USBSafeHandle hDevice);

		/// <summary>
		/// Stays null until Startup runs; IsOpen and Shutdown check for null before using it.
		/// </summary>
		protected USBSafeHandle hDevice;
		public int DeviceID { get; protected set; }
		protected bool verbose;
		/// <summary>
		/// Taken by Startup, Shutdown, ClearInPackets, GetPacket and WritePacket. C# lock is
		/// reentrant, so GetPacket can call ClearInPackets while holding it.
		/// </summary>
		private readonly object usbLock = new Object();
		/// <summary>
		/// Exposes the same monitor so callers can group several operations into one critical
		/// section.
		/// </summary>
		public Object Lock { get { return usbLock; } }
		/// <summary>
		/// Set true by Startup before the open attempt and false by Shutdown. Packet methods need
		/// both this and IsOpen to be true.
		/// </summary>
		public bool IsRunning { get; private set; }



		public bool Verbose
		{
			get { return verbose; }
			set { verbose = value; }
		}

		/// <summary>
		/// Chains to the device index 0.
		/// </summary>
		public USBInterface()
			: this(0)
		{

		}

		/// <summary>
		/// Together with TrapFrame and TrapType this picks one packet type, port and frame.
		/// WritePacket increments TrapCount for each write whose arguments match all three.
		/// </summary>
		public byte TrapPort;
		public byte TrapFrame;
		public int TrapCount;
		/// <summary>
		/// With the defaults, writes of type RealTime to frame 0, port 0 are counted.
		/// </summary>
		public PacketType TrapType = PacketType.RealTime;

		/// <summary>
		/// Only stores the index; nothing is opened until Startup passes it to the native Open.
		/// </summary>
		public USBInterface(int deviceID)
		{

			this.DeviceID = deviceID;

		}


		public byte FWVersion
		{
			get
			{
				byte[] data = new byte[8];
				// Asks for 1 byte into an 8-byte buffer. A return of 0 counts as success, and any
				// other value is logged and mapped to version 0.
				int bRead = RxVendorRequest(0xC2, ref data, 1, 0, 0); //0xc2;

				if (bRead == 0)
					return data[0];

				TraceQueue.Trace("Error Getting FW Version", TracingLevel.Error,this);
				return 0;
			}
		}


		public bool IsHighSpeed
		{
			get
			{
				byte[] data = new byte[1];
				
				// Vendor request 0xC0 returns one byte; only the value 0x01 means true. A failed
				// request is logged and also reads as false.
				int bRead = RxVendorRequest(0xC0, ref data, 1, 0, 0);
				
				if (bRead == 0)
				{
				
					if (data[0] == 0x01)
						return true;
					
					return false;
				}
				TraceQueue.Trace("Error Getting High Speed", TracingLevel.Error,this);
				
				return false;
			}
			set
			{
				byte[] data = new byte[1];
				USBCommands req;
				if (value == true)
					req = USBCommands.HighSpeedON;
				else
					req = USBCommands.HighSpeedOFF;

				// The command value is narrowed to a byte inside TxVendorRequest and sent with no
				// payload (length 0). Any queued replies are then drained from endpoint 3.
				TxVendorRequest((int)req, ref data, 0, 0, 0);
				ClearInPackets();
			}
		}



		public  bool IsConnected
		{
			get
			{
				byte[] data = new byte[8];
				// Only the native return code decides the result; the byte read into data is not
				// looked at.
				int val = RxVendorRequest(0xA3, ref data, 1, 0, 0);
				if (val == 0)
					return true;

				return false;

			}
		}

		public byte PortC
		{
			get
			{
				byte[] data = new byte[8];
				// Returns the first reply byte when the request returns 0. When it fails, 0xCD is
				// returned, which a caller cannot tell apart from a real reading of 0xCD.
				int val = RxVendorRequest(0xC6, ref data, 1, 0, 0);
				if (val == 0)
					return data[0];

				return 0xCD;

			}
			set
			{

				byte[] data = new byte[1];
				data[0] = value;
				// Sends the single byte with request 0xC8, then drains endpoint 3 as the
				// high-speed setter does.
				TxVendorRequest(0xC8, ref data, 1, 0, 0);

				ClearInPackets();
			}
		}

		public int ResetIFDCM()
		{
			TraceQueue.Trace("Resetting IF DCM", TracingLevel.Information, this);
			byte[] data = new byte[1];
			// Sends request 0xAF with a zero-length payload and passes the native return code back
			// unchanged.
			return TxVendorRequest(0xAF, ref data, 0, 0, 0);
		}

		public int Renumerate()
		{
			byte[] data = new byte[1];
			// Passes a negative native code through. If the request succeeds but the reply byte is
			// not 7, it returns -10; otherwise it returns the non-negative code.
			int val = RxVendorRequest(0xA1, ref data, 1, 0, 0);

			if (val < 0)
				return val;

			if (data[0] != 7)
				return -10;

			return val;
		}

		public virtual bool Startup()
		{

			lock (Lock)
			{
				// Closes any handle left from an earlier Startup, so calling Startup again reopens
				// the device instead of leaking the old handle.
				Shutdown();

				IsRunning = true;

				try
				{
					
					// open returns a raw IntPtr that is wrapped at once. If the handle is invalid,
					// no timeouts are set and false is returned.
					hDevice = new USBSafeHandle(open(DeviceID));

					if (hDevice.IsValid)
					{
						// Sets the timeout value 32 on endpoints 0 through 3 (the native parameter
						// is named ms); the return values are ignored.
						EndPointSetTimeOut(0, 32);
						EndPointSetTimeOut(1, 32);
						EndPointSetTimeOut(2, 32);
						EndPointSetTimeOut(3, 32);
					}
					return hDevice.IsValid;
					
				}
				catch (Exception e)
				{
					TraceQueue.Trace("Exception opening USB: " + e.Message, TracingLevel.Error,this);
					return false;
				}

			}
		}

		

		/// <summary>
		/// Does nothing unless the device is running and open.
		/// </summary>
		public virtual void ClearInPackets()
		{

			lock (Lock)
			{
				if (IsRunning == true && IsOpen == true)
				{
					byte[] data = new byte[512];
					long len = 512;
					// Reads up to four 512-byte packets from endpoint 3 and stops at the first
					// failed read. For example, two good reads followed by a failure give count 2
					// and a warning that reads "Cleared 2 In Packets".
					int count = 0;
					for (int i = 0; i < 4; i++)
					{
						bool val = EndPointXferData(3, ref data, ref len);
						if (val == false)
							break;
						count++;
					}
					if (count > 0)
					{
						TraceQueue.Trace("Cleared " + count + " In Packets ", TracingLevel.Warning, this);
						
					}
				}

			}
		}


		/// <summary>
		/// Reads a packet with all three values 0.
		/// </summary>
		public bool GetPacket(Packet pkt, int frameID, int port, PacketType type)
		{
			return GetPacket(pkt, frameID, port, type, 0, 0, 0);
		}
		public bool GetPacket(Packet pkt, int frameID, int port, PacketType type, int val1, int val2, int val3)
		{
			// Each int is narrowed to a byte by an unchecked cast, so values above 255 wrap: for
			// example, 300 becomes 44.
			return GetPacket(pkt, (byte)frameID, (byte)port, type, (byte)val1, (byte)val2, (byte)val3);
		}
		public bool GetPacket(Packet pkt, int frameID, int port, PacketType type, int val1, int val2, int val3, int size)
		{
			return GetPacket(pkt, (byte)frameID, (byte)port, type, (byte)val1, (byte)val2, (byte)val3, (byte)size);
		}
		public virtual bool GetPacket(Packet pkt, byte frameID, byte port, PacketType type, byte val1, byte val2, byte val3)
		{
			// When no size is given, the value 16 is used.
			return GetPacket(pkt, frameID, port, type, val1, val2, val3, (byte)16);
		}
		public bool GetPacket(Packet pkt, byte frameID, byte port, PacketType type, byte val1, byte val2, byte val3, byte size)
		{
			return GetPacket(pkt, frameID, port, type, val1, val2, val3, size, false);
		}
		/// <summary>
		/// Sends a read request on endpoint 2 and receives the reply into pkt.Raw from endpoint 3.
		/// It returns true when the reply header matches the requested frame and port, or when one
		/// of the accepted mismatch cases applies.
		/// </summary>
		public bool GetPacket(Packet pkt, byte frameID, byte port, PacketType type, byte val1, byte val2, byte val3,byte size, bool suppressMisMatchError)
		{

			lock (Lock)
			{
				if (IsRunning == false || IsOpen == false)
					return false;

				// The header is filled in before sending because the same Raw buffer serves as the
				// outgoing request and then holds the reply.
				pkt.FrameID = frameID;
				pkt.PortID = port;
				pkt.Type = type;
				pkt.Value1 = val1;
				pkt.Key0 = 0xBE;
				// The low nibble of the type's numeric value is ORed into 0xE0. For example, a
				// type value of 0x13 gives 0xE0 | 0x03 = 0xE3.
				pkt.Key1 = (byte)(0xE0 | (byte)((int)type & 0x0F));
				pkt.Write = false;
				pkt.Size = size;
				long dataLen = 512;
				//send packet and receive bytes
				int val = EndPointGetPacket(2, 3, ref pkt.Raw, ref dataLen);
				if (val == -1)
				{
					TraceQueue.Trace("Tx Failed to Frame:" + frameID + " Port:" + port + " Type:" + type.ToString(), TracingLevel.Error,this);
					return false;
				}
				if (val == -2)
				{
					return false;
				}
				if (val != 0)
				{
					TraceQueue.Trace("Unexpected response from USB GetPacket operation: " + val, TracingLevel.Warning, this);
					return false;
				}
				// For ident replies from an output module that report firmware 23 with virtual
				// hardware 26, bytes 0 and 2 of the packet are overwritten with 101 and 1 before
				// the caller sees them.
				if (pkt is SpyderIdentPacket)
				{
					SpyderIdentPacket ip = (SpyderIdentPacket)pkt;
					if (ip.ModType == ModuleType.Output)
					{
						if (ip.FirmwareVersion == 23 && ip.VirtualHardwareVersion == 26)
						{
							ip[0] = 101;
							ip[2] = 1;
						}
					}

				}

				bool multiplePacket = false;

				// A reply whose frame or port differs from the request is still accepted in two
				// cases: any ImageIO read, or a reply from frame 0 on the same port when the
				// request was for a frame above 0.
				if (pkt.FrameID != frameID || pkt.PortID != port)
				{
					if (type == PacketType.ImageIO)
						multiplePacket = true;

					if (multiplePacket == false)
					{
						if (frameID > 0 && pkt.FrameID == 0 && pkt.PortID == port)
							multiplePacket = true;
					}

					if (multiplePacket == false)
					{
						if (suppressMisMatchError == false)
							TraceQueue.Trace("Packet Header MisMatch Expected: " + frameID + "," + port + "  Received: " + pkt.FrameID + "," + pkt.PortID, TracingLevel.Error);
						ClearInPackets();
					}

				}
				else
					multiplePacket = true;


				// The header is set back to the requested values, so the caller always sees the
				// frame, port, type and size it asked for, whatever header the reply carried.
				pkt.FrameID = frameID;
				pkt.PortID = port;
				pkt.Type = type;
				pkt.Value1 = val1;
				pkt.Write = false;
				pkt.Size = size;

				return multiplePacket;
			}
		}

		/// <summary>
		/// Writes a packet with all three values 0.
		/// </summary>
		public bool WritePacket(Packet pkt, int frameID, int port, PacketType type)
		{
			// Passes 0 for all three trailing values.
			return WritePacket(pkt, frameID, port, type, 0, 0, 0);
		}
		public bool WritePacket(Packet pkt, int frameID, int port, PacketType type, int val1, int val2, int val3)
		{
			return WritePacket(pkt, (byte)frameID, (byte)port, type, (byte)val1, (byte)val2, (byte)val3);
		}
		public bool WritePacket(Packet pkt, byte frameID, byte port, PacketType type, byte val1, byte val2, byte val3)
		{

			// In verbose mode only Status, Ident and PgmPacket writes are logged.
			if (verbose == true)
			{
				switch (type)
				{
					case PacketType.Status:
					case PacketType.Ident:
					case PacketType.PgmPacket:
						TraceQueue.Trace("Writing " + type.ToString() + " Frame: " + frameID + " Port:" + port, TracingLevel.Information,this);
						break;
				}
			}

			// This check runs before the lock and before the running/open test, so writes that
			// later return false are still counted.
			if (type == TrapType && port == TrapPort && frameID == TrapFrame)
			{
				TrapCount++;
			}


			lock (Lock)
			{
				if (IsRunning == false || IsOpen == false)
					return false;

				// Builds the same header as GetPacket, with Write set true and Size left
				// unchanged. It then sends the 512-byte Raw buffer on endpoint 2 and reports only
				// whether the transfer succeeded.
				pkt.FrameID = frameID;
				pkt.PortID = port;
				pkt.Type = type;
				pkt.Value1 = val1;
				pkt.Key0 = 0xBE;
				pkt.Key1 = (byte)(0xE0 | (byte)((int)type & 0x0F));
				pkt.Write = true;
				long dataLen = 512;
				bool val = EndPointXferData(2, ref pkt.Raw, ref dataLen);

				if (val == false)
				{
					return false;
				}
				return true;
			}
		}




		/// <summary>
		/// Returns null when the read fails, and also when the reply header does not match any
		/// accepted case.
		/// </summary>
		public virtual IdentPacket GetIdent(int frameID, int portID)
		{
			IdentPacket pkt = new IdentPacket();

			bool found = GetPacket(pkt, frameID, portID, PacketType.Ident, 0, 0, 0);
			if (found == false)
				return null;

			return pkt;
		}




        

       
		/// <summary>
		/// Clears IsRunning first so packet methods refuse work even if the handle cannot be
		/// closed. The handle object is kept, not set to null.
		/// </summary>
		public virtual void Shutdown()
		{
			lock (Lock)
			{

				IsRunning = false;

				if (hDevice != null && hDevice.IsValid)
					close(hDevice);

			}
		}

		
		/// <summary>
		/// Passes the current handle, which is null before Startup.
		/// </summary>
		public int DeviceCount
		{
			get
			{
				return deviceCount(hDevice);
			}
		}

		
		public bool IsOpen
		{
			// The null check keeps a null handle away from the native isOpen call.
			get { return hDevice != null && isOpen(hDevice); }
		}

		
		public unsafe string DeviceName
		{
			get
			{
				// Copies exactly 64 bytes, widening each byte to a char, and does not stop at a
				// terminator. The result is always 64 characters long, including any NUL
				// characters after the name. A null pointer gives an empty string.
				string ret = "";


				byte* s = (byte*)deviceName(hDevice);
				if ((IntPtr)s == IntPtr.Zero)
					return "";
				int i;
				for (i = 0; i < 64; i++)
				{
					ret += ((char)s[i]);

				}
				return ret;
			}
		}

		
		public unsafe string FriendlyName
		{
			get
			{
				// Reads the same way as DeviceName: exactly 64 bytes, each widened to a char.
				string ret = "";


				byte* s = (byte*)friendlyName(hDevice);
				if ((IntPtr)s == IntPtr.Zero)
					return "";
				int i;
				for (i = 0; i < 64; i++)
				{
					ret += ((char)s[i]);

				}
				return ret;
			}
		}

		
		public void Reset()
		{
			reset(hDevice);
		}

		
		/// <summary>
		/// Maps the native Boolean result to 0 for success and -1 for failure.
		/// </summary>
		public int Reconnect() //returns 0 if success
		{
			if (reconnect(hDevice) == true)
				return 0;
			return -1;
		}

		
		public int DriverVersion
		{
			get
			{
				
				// The 64-bit native value is narrowed to int by an unchecked cast, which keeps
				// only the low 32 bits.
				return (int)getDriverVersion(hDevice);
			}
		}

		
		/// <summary>
		/// The request code is narrowed to a byte, so only its low 8 bits are sent. dataLen is
		/// capped at 255 by its byte type.
		/// </summary>
		public int TxVendorRequest(int code, ref byte[] data, byte dataLen, ushort val, ushort index)
		{
			return txVendorRequest(hDevice, (byte)code, data, dataLen, val, index);
		}

		
		public int RxVendorRequest(int code, ref byte[] data, byte dataLen, ushort val, ushort index)
		{
			byte lcode = (byte)code;
			return rxVendorRequest(hDevice, lcode, data, dataLen, val, index);
		}

		
		public unsafe string ManufacturerName
		{
			get
			{
				// Copies exactly 32 bytes without stopping at a terminator, as DeviceName does
				// with 64.
				string ret = "";


				byte* s = (byte*)getManufacturerName(hDevice);
				if ((IntPtr)s == IntPtr.Zero)
					return "";
				int i;
				for (i = 0; i < 32; i++)
				{
					ret += ((char)s[i]);

				}
				return ret;
			}
		}

		
		public ushort ProductID
		{
			get { return getProductID(hDevice); }
		}

		
		public ushort VendorID
		{
			get { return getVendorID(hDevice); }
		}

		
		public byte USBAddress
		{
			get { return getUSBAddress(hDevice); }
		}
		
		public byte ConfigValue
		{
			get { return getConfigValue(hDevice); }
		}
		
		public byte ConfigCount
		{
			get { return getConfigCount(hDevice); }
		}
		
		public ushort USBBcd
		{
			get { return getUSBBCD(hDevice); }
		}
		
		public ushort DeviceBcd
		{
			get { return getDeviceBCD(hDevice); }
		}
		
		public byte ConfigAttrib
		{
			get { return getConfigAttribute(hDevice); }
		}
		
		public ulong BytesTransferred
		{
			get { return getBytesTransferred(hDevice); }
		}
		
		public byte InterfaceCount
		{
			get { return getInterfaceCount(hDevice); }
		}
		
		public byte AltInterfaceCount
		{
			get { return getAltInterfaceCount(hDevice); }
		}
		
		public byte EndPointCount
		{
			get { return endPointCount(hDevice); }
		}
		
		public byte CurrentConfig
		{
			get { return getCurrentConfig(hDevice); }
			set { setCurrentConfig(hDevice, value); }
		}
		
		public byte CurrentInterface
		{
			get { return getCurrentInterface(hDevice); }
			set { setCurrentInterface(hDevice, value); }
		}
		
		public byte DeviceClass
		{
			get { return getDeviceClass(hDevice); }
		}
		
		public byte DeviceProtocol
		{
			get { return getDeviceProtocol(hDevice); }
		}
		
		public byte DeviceSubClass
		{
			get { return getDeviceSubClass(hDevice); }
		}
		
		public byte InterfaceClass
		{
			get { return getInterfaceClass(hDevice); }
		}
		
		public byte InterfaceProtocol
		{
			get { return getInterfaceProtocol(hDevice); }
		}
		
		public byte InterfaceSubClass
		{
			get { return getInterfaceSubClass(hDevice); }
		}
		
		public byte MaxPacketSize
		{
			get { return getMaxPacketSize(hDevice); }
		}
		
		public byte MaxPower
		{
			get { return getMaxPower(hDevice); }
		}
		
		public byte USBDIVersion
		{
			get { return getUSBDIVersion(hDevice); }
		}
		
		public string ProductName
		{
			get { return getProductName(hDevice); }
		}
		
		public byte USBStringLen
		{
			get { return getUSBStringLen(hDevice); }
		}
		
		public void AbortAllEndPoints()
		{
			abortAllEndPoints(hDevice);
		}
		
		public byte EndPointGetAddress(byte ep)
		{
			return endPointGetAddress(hDevice, ep);
		}
		
		public byte EndPointGetAttributes(byte ep)
		{
			return endPointGetAttributes(hDevice, ep);
		}
		
		public byte EndPointGetInterval(byte ep)
		{
			return endPointInterval(hDevice, ep);
		}
		
		public ushort EndPointGetLength(byte ep)
		{
			return endPointLength(hDevice, ep);
		}
		
		public void EndPointReset(byte ep)
		{
			endPointReset(hDevice, ep);
		}
		
		public bool EndPointSetTransferSize(byte ep, ulong xferSize)
		{
			return endPointSetTransferSize(hDevice, ep, xferSize);
		}
		
		/// <summary>
		/// fixed pins len for the length of the call so the native side can write through the
		/// pointer into the caller's variable.
		/// </summary>
		public unsafe bool EndPointXferData(byte ep, ref byte[] buf, ref long len)
		{
			fixed (long* l1 = &len)
				return endPointXferData(hDevice, ep, buf, l1);
		}
		
		/// <summary>
		/// Returns the native status code that GetPacket checks for 0, -1 and -2.
		/// </summary>
		public unsafe int EndPointGetPacket(byte txEP, byte rxEP, ref byte[] buf, ref long len)
		{
			fixed (long* l1 = &len)
				return endPointGetPacket(hDevice, txEP, rxEP, buf, l1);
		}
		
		public bool EndPointAbort(byte ep)
		{
			return endPointAbort(hDevice, ep);
		}

		
		/// <summary>
		/// Treats the endpoint count as a range of indices and resets 0 through count-1. A count of
		/// 0 resets nothing.
		/// </summary>
		public void EndPointResetAll()
		{
			byte cnt = EndPointCount;
			for (byte i = 0; i < cnt; i++)
				EndPointReset(i);
		}

		
		public ulong EndPointGetTimeOut(byte ep)
		{
			// Keeps only the low 16 bits of the native value. For example, 0x12345 is returned as
			// 0x2345.
			ulong t = endPointGetTimeOut(hDevice, ep);
			return t & 0xFFFF;
		}
		
		public bool EndPointSetTimeOut(byte ep, ulong ms)
		{
            return endPointSetTimeOut(hDevice, ep, ms);
		}

		

		
		public byte ChipVersion
		{
			get { return getChipVersion(hDevice); }
		}
	}

	
}
