/*
 * Runs a small TCP file server that serves and stores files under a root folder, and watches one
 * folder to raise FileChanged events. Startup opens the listener and the watcher, and each
 * accepted connection gets its own background thread running processRetrievalRequest. That thread
 * reads commands framed as '?' + four-character command + path + '\r', keeps each path inside the
 * root, and answers each command on the same stream until the client closes, goes idle or the
 * server stops. Uploads go through a temporary ".qft" file, which the watcher handlers ignore. The
 * running flag and the lock-guarded clientCount are shared between all client threads and
 * Shutdown.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Vista.Diagnostics;
using Xceed.Compression;


namespace Vista.QFT
{
	/// <summary>
	/// Each client thread only reads the fields set by the constructor. Per-connection state, such
	/// as the decompress flag, lives in locals of processRetrievalRequest.
	/// </summary>
	public class QFTServer
	{
		/// <summary>
		/// Chunk size for both sendFile and receiveFile, so changing it affects both directions. It
		/// must stay positive, or the receive loop would request zero bytes and stop early.
		/// </summary>
		public static int BufferLength = 8192;
		private const int defaultPort = 7280;
		/// <summary>
		/// Extension of the in-progress upload file. The watcher handlers filter on the same value,
		/// so renaming it changes both sides at once.
		/// </summary>
		private const string tempExt = "qft";
		private const string defaultWatcherPath = @"Spyder\images";
		/// <summary>
		/// Compared against the time since the last received byte in the command read loop. Any
		/// incoming byte resets that timer.
		/// </summary>
		private const int disconnectClientAfterInactivitySeconds = 60;

		private System.IO.FileSystemWatcher fileSystemWatcher = null;

		/// <summary>
		/// Set to null by Shutdown; onClientConnect checks for null so that a callback fired after
		/// Stop does nothing.
		/// </summary>
		TcpListener listener = null;

		protected Thread processThread;
		protected IPAddress addrin;
		protected int portin;
		protected string rootPath;
		/// <summary>
		/// Read by every client loop, so clearing it in Shutdown ends each session at its next loop
		/// check.
		/// </summary>
		private bool running;
		/// <summary>
		/// Count of live client threads, changed only under clientCountLock. Shutdown polls it to
		/// wait for sessions to end.
		/// </summary>
		private int clientCount;
		protected string watcherPath;

		public string WatcherPath
		{
			get { return watcherPath; }
		}

		/// <summary>
		/// Startup calls Shutdown, and Shutdown clears this event, so handlers must be attached
		/// after Startup or they are dropped.
		/// </summary>
		public event FileChangedHandler FileChanged;

		protected void OnFileChanged(FileChangedArgs args)
		{
			if (FileChanged != null)
				FileChanged(this, args);
		}

		private object clientCountLock = new object();

		/// <summary>
		/// WatcherPath is taken relative to RootPath, unless it is itself rooted, in which case
		/// Path.Combine returns it unchanged.
		/// </summary>
		public QFTServer(string RootPath, IPAddress RetrievalAddress, int RetrievalPort, string WatcherPath)
		{
			rootPath = RootPath;
			addrin = RetrievalAddress;
			portin = RetrievalPort;
			watcherPath = Path.Combine(rootPath, WatcherPath);
		}

		/// <summary>
		/// When RootPath is absolute, the inner Path.Combine already yields a rooted path, and the
		/// outer combine leaves it as is.
		/// </summary>
		public QFTServer(string RootPath) 
			: this(RootPath, IPAddress.Any, defaultPort, Path.Combine(RootPath, defaultWatcherPath)) { }

        public QFTServer()
            // The root of the system drive ("C:\"); the file system root where there is no system
            // folder (Mono on Linux gives an empty path).
            : this(Environment.GetFolderPath(Environment.SpecialFolder.System).Length >= 3 ?
                Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 3) : System.IO.Path.DirectorySeparatorChar.ToString())
        {
        }
	

		/// <summary>
		/// Safe to call again: it first tears down any earlier listener and watcher. If the
		/// listener cannot start, the watcher is not created either.
		/// </summary>
		public void Startup()
		{
			Shutdown();
			running = true;

			// Begin accepting client connections.
			try
			{
				listener = new TcpListener(addrin, portin);
				listener.Start();
				// Only one accept is pending at a time; onClientConnect re-arms it after each
				// connection.
				listener.BeginAcceptTcpClient(new AsyncCallback(onClientConnect), null);
			}
			catch (Exception ex)
			{
				TraceQueue.Trace("Failed to start local QFT listener: " + ex.Message,TracingLevel.Warning,this);
				Shutdown();
				return;
			}

			// Enable the file watcher.
			try
			{
				// A missing watcher folder is not an error; the server then runs with no
				// FileChanged events.
				if (watcherPath != null && Directory.Exists(watcherPath) == true)
				{
					fileSystemWatcher = new System.IO.FileSystemWatcher(watcherPath);
					fileSystemWatcher.Renamed += new System.IO.RenamedEventHandler(fileSystemWatcher_Renamed);
					fileSystemWatcher.Created += new System.IO.FileSystemEventHandler(fileSystemWatcher_Created);
					fileSystemWatcher.Changed += new System.IO.FileSystemEventHandler(fileSystemWatcher_Changed);
					fileSystemWatcher.Deleted += new System.IO.FileSystemEventHandler(fileSystemWatcher_Deleted);
					fileSystemWatcher.IncludeSubdirectories = false;
					fileSystemWatcher.NotifyFilter = System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.Size | System.IO.NotifyFilters.LastWrite | System.IO.NotifyFilters.CreationTime;
					fileSystemWatcher.EnableRaisingEvents = true;
				}
			}
			catch (Exception ex)
			{
				TraceQueue.Trace("Exception starting QFT File Watcher: " + ex.Message, TracingLevel.Warning, this);
			}
		}

		/// <summary>
		/// Clears subscribers, stops accepting, disposes the watcher, then waits up to 10 seconds
		/// for client threads to notice that running is false. Sessions that are still busy after
		/// that are left running on their background threads.
		/// </summary>
		public void Shutdown()
		{
			FileChanged = null;

			running = false;

			if (listener != null)
			{
				listener.Stop();
				listener = null;
			}

			if (fileSystemWatcher != null)
			{
				fileSystemWatcher.EnableRaisingEvents = false;
				fileSystemWatcher.Renamed -= new System.IO.RenamedEventHandler(fileSystemWatcher_Renamed);
				fileSystemWatcher.Created -= new System.IO.FileSystemEventHandler(fileSystemWatcher_Created);
				fileSystemWatcher.Changed -= new System.IO.FileSystemEventHandler(fileSystemWatcher_Changed);
				fileSystemWatcher.Deleted -= new System.IO.FileSystemEventHandler(fileSystemWatcher_Deleted);
				fileSystemWatcher.Dispose();
				fileSystemWatcher = null;
			}
			// Wait for clients to complete within 10 seconds.
			DateTime waitStopTime = DateTime.Now.AddSeconds(10);
			// Example: with two clients still active, this checks every 100 ms until clientCount
			// reaches 0 or the deadline passes.
			while (DateTime.Now < waitStopTime)
			{
				lock (clientCountLock)
				{
					if (clientCount > 0)
						// Wait 100ms and check again.
						Thread.Sleep(100);
					else
						break;
				}
			}
		}
	

		// Called when a client connects to the listener thread.
		private void onClientConnect(IAsyncResult ar)
		{
			//If the server is no longer running or listening. Don't do anything.
			if (running == false || listener == null)
				return;
			
			// Each accepted client is handed to a new background thread, so one slow transfer does
			// not block new connections. Clients whose remote endpoint is not an IP endpoint get
			// no thread.
			try
			{
				TcpClient client = listener.EndAcceptTcpClient(ar);
				if (client != null)
				{
					Socket cSocket = client.Client;
					if (cSocket != null)
					{
						IPEndPoint iP = cSocket.RemoteEndPoint as IPEndPoint;
						if (iP != null && iP.Address != null)
						{
							string clientIPAddress = iP.Address.ToString();
							Thread clientThread =
								new Thread(new ParameterizedThreadStart(processRetrievalRequest));
							clientThread.IsBackground = true;
							clientThread.Name =
								"QFT Client Processor: " + clientIPAddress;
							clientThread.Start(client);
						}
					}
				}
			}
			catch (Exception ex)
			{
                TraceQueue.Trace("Exception processing QFT connection request: " + ex.Message, TracingLevel.Warning, this);
			}
			finally
			{
				// The next accept is re-armed even when handling this one failed. After Stop,
				// running is false and the loop ends.
				if(running)
				{
					try
					{
						listener.BeginAcceptTcpClient(new AsyncCallback(onClientConnect), null);
					}
					catch(InvalidOperationException) //If the socket gets forced closed, an exception will be thrown, but no problem.
					{}
					catch(Exception ex)
					{
						TraceQueue.Trace("Exception starting listener for QFT Client: " + ex.Message, TracingLevel.Warning, this);
					}
				}
			}
		}


		/// <summary>
		/// Serves one connection until CREF, a disconnect, 60 seconds of silence, an invalid
		/// command, or server shutdown. clientCount is raised here and lowered in the finally
		/// block, so Shutdown sees this thread for as long as it runs.
		/// </summary>
		private void processRetrievalRequest(Object State)
		{
			// The increment happens on the client thread, so a Shutdown that runs just after the
			// accept may see zero clients.
			lock (clientCountLock)
			{
				clientCount++;
			}

			// Cast Client Thread State Object
			TcpClient TcpClt = (TcpClient)State;

			// Input/Output Client Stream
			NetworkStream networkStream = TcpClt.GetStream();
			try
			{
				// Keep connection open until client sends command to shutdown
				// Keep timestamp of last command to detect closed/inactive connections
				DateTime timeStamp = DateTime.Now;
				bool decompress = false; // Whether or not to decompress the file after receiving it.
				while (running)
				{
					// Create a command buffer and wait for connection
					bool firstByteReceived = false;
					// Bytes stored so far in cmdBuf. It also gives the command length used to find
					// where the path ends.
					int i = 0;

                    string FileName = string.Empty, FileNameWithoutServerRoot = string.Empty;
					// Holds at most 2047 bytes: the check stores only while i < 2047, and a longer
					// line disconnects the client.
					byte[] cmdBuf = new byte[2048];

					while (running)
					{
						if (networkStream == null || networkStream.CanRead == false)
						{
							return;
						}
						else if (networkStream.DataAvailable)
						{
							timeStamp = DateTime.Now;

							// The stream is polled with DataAvailable and 20 ms sleeps rather than
							// a blocking read, so the loop can check running and the idle timeout.
							int bufferByte = networkStream.ReadByte();
							if (bufferByte == -1)
							{
								TraceQueue.Trace("QFT client disconnected.",TracingLevel.Information, this);
								return;
							}
							else if (bufferByte == '\r')
							{
								break;
							}
							else if (i < cmdBuf.Length - 1)
							{
                                // Every '?' restarts the buffer, and bytes before the first '?'
                                // are dropped. Example: "xx?CRE2a.jpg\r" gives cmd "CRE2" and path
                                // "a.jpg". A '?' inside a path restarts the command at that point.
                                if ((char)bufferByte == '?')
								{
									firstByteReceived = true;
									i = 0;
								}
								else if (firstByteReceived == true)
								{
									cmdBuf[i++] = (byte)bufferByte;
								}
							}
							else
							{
								TraceQueue.Trace("command buffer overflow.  Disconnecting...",TracingLevel.Warning, this);
								return;
							}
							continue;
						}
						// Reached only when no data is waiting. The idle time counts from the last
						// byte read, or from the start of the session.
						DateTime transferTime = DateTime.Now;
						TimeSpan ts = transferTime.Subtract(timeStamp);
						if (ts.TotalSeconds >= disconnectClientAfterInactivitySeconds)
						{
							string timeoutDescription = string.Format("Disconnecting client after {0} seconds of inactivity.",
								disconnectClientAfterInactivitySeconds);
							TraceQueue.Trace(timeoutDescription,
								TracingLevel.Information, this);

							return;
						}

						Thread.Sleep(20);
					}
					// The first four bytes are read even when fewer were received. Unset bytes are
					// zero, so "?CR\r" gives a cmd that fails the "CRE" test below.
					string cmd = Encoding.ASCII.GetString(cmdBuf, 0, 4).ToUpper();

					if (cmd.StartsWith("CRE") == false)
					{
						TraceQueue.Trace("Invalid command received: " + cmd, TracingLevel.Warning, this);
						return;
					}

					// For "?CRE\r", i is 3 and packetLength is -1, so the line is ignored and
					// reading starts again.
					int packetLength = i - 4;
					if (packetLength < 0)
					{
						// Wait for data to show up on the connection.
						Thread.Sleep(100);
						continue;
					}

					// Forward slashes are turned into backslashes before the path is combined with
					// rootPath. An empty path skips both the validity check and the root check.
					FileNameWithoutServerRoot = Encoding.ASCII.GetString(cmdBuf, 4, packetLength)
						.Replace("/", @"\");
					if (string.IsNullOrEmpty(FileNameWithoutServerRoot) == false)
					{
						if (isValidPath(FileNameWithoutServerRoot) == true)
							FileName = Path.Combine(rootPath, FileNameWithoutServerRoot);
						else
						{
							TraceQueue.Trace("Invalid characters in path: " + FileNameWithoutServerRoot
								, TracingLevel.Warning, this);
							return;
						}

						// For CREE the path carries ":<filetime>" at its end, which is cut off
						// here so that only the file part is checked against the root.
						string pathToCheck = FileName;
						if (cmd == "CREE")
						{
							int timeSplit = FileName.LastIndexOf(':');
							if (timeSplit > 0)
								pathToCheck = FileName.Substring(0, timeSplit);
						}
						if (isUnderRoot(pathToCheck) == false)
						{
							TraceQueue.Trace("Path outside of root folder: " + FileNameWithoutServerRoot
								, TracingLevel.Warning, this);
							return;
						}
					}


					switch (cmd)
					{
						// Replies with 8 bytes, least significant first, and 0 for a missing file.
						// Example: 1024 bytes gives 00 04 00 00 00 00 00 00.
						case "CRE0":	//Query file size
							long fileSize = File.Exists(FileName) ? new FileInfo(FileName).Length : 0;
							byte[] cre0_buffer = new byte[8];
							for (int j = 0; j < 8; j++)
							{
								cre0_buffer[j] = (byte)((fileSize >> (j * 8)) & 0xFF);
							}
							networkStream.Write(cre0_buffer, 0, cre0_buffer.Length);
							break;
						case "CRE1":	//upload file
							TraceQueue.Trace(string.Format("Processing storage request from {0} requesting {1}", RemoteIPFromSocket(TcpClt), FileName),
								TracingLevel.Information, this);

							// Receive file size
							byte[] cre1_buffer = new byte[8];
							for (int j = 0; j < 8; j++)
							{
								cre1_buffer[j] = (byte)networkStream.ReadByte();
							}
							// The size arrives as 8 ASCII decimal digits, not binary. Example:
							// "00001024" parses to 1024, and text that does not parse is caught by
							// the outer handler, which ends the session.
							long filesize = long.Parse(Encoding.ASCII.GetString(cre1_buffer, 0, Marshal.SizeOf(typeof(long))));
							receiveFile(networkStream, FileName, filesize, decompress);
							break;
						// Sends the raw file bytes with no length header. A missing file sends
						// nothing.
						case "CRE2":	//retrieve file
							TraceQueue.Trace(string.Format("Processing retrieve request from {0}", RemoteIPFromSocket(TcpClt)),
								TracingLevel.Information, this);
							sendFile(networkStream, FileName);
							break;
						// Replies 1 only when an existing file was deleted, and 0 when it was
						// missing or the delete failed.
						case "CRE3":	//delete file
							bool patchSuccessful = false;
							try
							{
								if (File.Exists(FileName) == true)
								{
									File.Delete(FileName);
									patchSuccessful = true;
								}
							}
							catch(Exception ex)
							{
								TraceQueue.Trace("Error deleting file: " + ex.Message, TracingLevel.Warning, this);
								patchSuccessful = false;
							}
							networkStream.WriteByte(patchSuccessful ? (byte)1 : (byte)0);
							break;
						case "CRE4":	// File.Exists
							networkStream.WriteByte(File.Exists(FileName) ? (byte)1 : (byte)0);
							break;
						case "CRE5":	// Current server time-of-day
							DateTime timeOfDay = DateTime.Now;
							double timeofday = timeOfDay.ToOADate();
							byte[] stime = BitConverter.GetBytes(timeofday);
							networkStream.Write(stime, 0, stime.Length);
							break;
						case "CRE6":	//Directory enumeration
							StringBuilder dirBuilder = new StringBuilder();
							if (Directory.Exists(FileName))
							{
								string[] dirNames = Directory.GetDirectories(FileName);
								for (int j = 0; j < dirNames.Length; j++)
								{

									dirBuilder.Append(new DirectoryInfo(dirNames[j]).Name);
									if (j < dirNames.Length - 1)
										dirBuilder.Append('\\');
								}
							}
							// Reply layout: bytes 0–3 hold the name length least significant
							// first, bytes 4–7 stay zero, then one byte per character. Names are
							// joined with '\\'. Example: "a" and "bc" give length 4 and the text
							// "a\bc".
							byte[] dir01 = new byte[8 + dirBuilder.Length];
							for (int j = 0; j < 4; j++)
								dir01[j] = (byte)((dirBuilder.Length >> (j * 8)) & 0xFF);
							for (int j = 0; j < dirBuilder.Length; j++)
							{
								dir01[j + 8] = (byte)dirBuilder[j];
							}
							networkStream.Write(dir01, 0, dir01.Length);
							break;
						case "CRE7":	//File enumeration
							StringBuilder fileBuilder = new StringBuilder();
							if (Directory.Exists(FileName))
							{
								string[] fileNames = Directory.GetFiles(FileName);
								for (int j = 0; j < fileNames.Length; j++)
								{

									fileBuilder.Append(new FileInfo(fileNames[j]).Name);
									if (j < fileNames.Length - 1)
										fileBuilder.Append('\\');
								}
							}
							// Same layout as CRE6, but listing file names instead of
							// subdirectories.
							byte[] file01 = new byte[8 + fileBuilder.Length];
							for (int j = 0; j < 4; j++)
								file01[j] = (byte)((fileBuilder.Length >> (j * 8)) & 0xFF);
							for (int j = 0; j < fileBuilder.Length; j++)
							{
								file01[j + 8] = (byte)fileBuilder[j];
							}
							networkStream.Write(file01, 0, file01.Length);
							break;
						case "CRE8":	//Creation time of file
							DateTime creationTime = File.GetCreationTime(FileName);
							// Times are sent as 8-byte UTC FILETIME values in BitConverter byte
							// order.
							Int64 creationTime2 = creationTime.ToFileTimeUtc();
							byte[] cre8_buffer = BitConverter.GetBytes(creationTime2);
							networkStream.Write(cre8_buffer, 0, cre8_buffer.Length);
							break;
						case "CRE9":	//Last write time of file
							DateTime writeTime = File.GetLastWriteTime(FileName);
							Int64 writeTime2 = writeTime.ToFileTimeUtc();
							byte[] cre9_buffer = BitConverter.GetBytes(writeTime2);
							networkStream.Write(cre9_buffer, 0, cre9_buffer.Length);
							break;
						// Always answers 1 without touching the disk, and is the one command left
						// out of the trace below.
						case "CREA":	// Directory.Exists of root QFT Directory
							networkStream.WriteByte(1);
							
							break;
						case "CREB":	// Directory.Exists
							networkStream.WriteByte(Directory.Exists(FileName) ? (byte)1 : (byte)0);
							break;
						// Reports success also when the directory already existed.
						case "CREC":	// Directory.CreateDirectory
							bool patxhSuccessful = false;
							try
							{
								if (Directory.Exists(FileName) == false)
									Directory.CreateDirectory(FileName);
								patxhSuccessful = true;
							}
							catch(Exception ex)
							{
								TraceQueue.Trace("Error creating directory: " + ex.Message, TracingLevel.Warning, this);
								patxhSuccessful = false;
							}
							networkStream.WriteByte(patxhSuccessful ? (byte)1 : (byte)0);
							break;
						// Deletes the whole tree. A directory that is already missing still counts
						// as success.
						case "CRED":	// Directory.Delete
							bool delSuccessful = false;
							bool recursive = true;
							try
							{
								if (Directory.Exists(FileName) == true)
									Directory.Delete(FileName, recursive);
								delSuccessful = true;
							}
							catch(Exception ex)
							{
								TraceQueue.Trace("Error deleting directory: " + ex.Message, TracingLevel.Warning, this);
								delSuccessful = false;
							}
							networkStream.WriteByte(delSuccessful ? (byte)1 : (byte)0);
							break;
						case "CREE":	// Set the last write time of a file.
							bool writeTimeSuccessful = false;
							try
							{
								// The last ':' splits the path from a decimal FILETIME. Example:
								// "img\a.jpg:<ticks>" sets a.jpg's last write time from that UTC
								// value.
								int writeTimeSplit = FileName.LastIndexOf(':');
								if (writeTimeSplit > 0)
								{
									string file = FileName.Substring(0, writeTimeSplit);
									if (File.Exists(file) == true)
									{
										string fileTimeText = FileName.Substring(writeTimeSplit + 1, FileName.Length - (writeTimeSplit + 1))
											.Replace("\r", string.Empty);
										long fileTime = long.Parse(fileTimeText);
										DateTime newWriteTime = DateTime.FromFileTimeUtc(fileTime);
										File.SetLastWriteTime(file, newWriteTime);
										writeTimeSuccessful = true;
									}
									else
										writeTimeSuccessful = false;
								}
								else
									writeTimeSuccessful = false;
							}
							catch(Exception ex)
							{
								TraceQueue.Trace("Exception in CREE: " + ex.Message, TracingLevel.Warning, this);
								writeTimeSuccessful = false;
							}
							networkStream.WriteByte(writeTimeSuccessful ? (byte)1 : (byte)0);
							break;
						// Acknowledges before the finally block closes the stream and client.
						// Because of the return, the trace after the finally block is skipped.
						case "CREF":	// Close the connection
							networkStream.WriteByte(1);
							return;
						// Applies to every later CRE1 or CREI upload on this connection only;
						// there is no command here that turns it off.
						case "CREG":	// Decompress files received from now on
							decompress = true;
							networkStream.WriteByte(1);
							break;
						case "CREI":	//upload file, binary file size
							TraceQueue.Trace(string.Format("Processing storage request from {0} requesting {1}", RemoteIPFromSocket(TcpClt), FileName),
								TracingLevel.Information, this);

							// Receive file size, most significant byte first
							long binaryFileSize = 0;
							// Unlike CRE0's reply, this size is read most significant byte first.
							// Example: 00 00 00 00 00 00 04 00 gives 1024.
							for (int j = 0; j < 8; j++)
							{
								byte sizeByte = (byte)networkStream.ReadByte();
								binaryFileSize |= (long)sizeByte << ((7 - j) * 8);
							}
							receiveFile(networkStream, FileName, binaryFileSize, decompress);
							break;
						default:
							break;
					}

					// Unknown commands that start with "CRE" fall through the switch silently and
					// are still traced here.
					if (cmd != "CREA")
					{
						TraceQueue.Trace(string.Format("{0}:  File \"{1}\" command {2} processed.", RemoteIPFromSocket(TcpClt), FileNameWithoutServerRoot, cmd),
							TracingLevel.Information, this);
					}
				}
			}
			catch (SocketException ex)
			{
				// 10054 is the Windows socket code for a connection reset by the peer, so it is
				// logged as a normal disconnect.
				if (ex.ErrorCode == 10054)
				{
					TraceQueue.Trace(string.Format("{0} : QFT Client Disconnected", RemoteIPFromSocket(TcpClt)), TracingLevel.Information, this);
					return;
				}
				TraceQueue.Trace("Socket exception in QFT Server: " + ex.ErrorCode.ToString(), TracingLevel.Warning, this);
				Thread.Sleep(100);
			}
			catch (IOException)
			{
				TraceQueue.Trace("IO Exception occurred communicating with client.  Connection closed.", TracingLevel.Warning, this);
				return;
			}
			catch (ThreadAbortException)
			{
				return;
			}
			catch (Exception ex)
			{
				TraceQueue.Trace(string.Format("Exception processing {0}:  {1}", RemoteIPFromSocket(TcpClt), ex.Message), TracingLevel.Warning, this);
				Thread.Sleep(100);
			}
			finally
			{
				// Runs on every exit path, including CREF and timeouts, so the socket is always
				// closed and the count always lowered.
				if (networkStream != null)
					networkStream.Dispose();

				if (TcpClt != null)
					TcpClt.Close();

				lock (clientCountLock)
				{
					clientCount--;
				}
			}

			TraceQueue.Trace(string.Format("{0}: QFT client disconnected.", RemoteIPFromSocket(TcpClt)), TracingLevel.Information, this);
		}

		/// <summary>
		/// Streams the file in BufferLength chunks. Example: 20000 bytes with BufferLength 8192
		/// writes 8192, 8192 and then 3616, and then the loop stops at 0. An empty file makes a
		/// single zero-length write.
		/// </summary>
		private bool sendFile(Stream stream, string FileToSend)
		{
			FileStream fileStream = null;
			byte[] buffer = new byte[BufferLength];

			if (File.Exists(FileToSend) == false)
			{
				TraceQueue.Trace("Failed to send non-existant file: " + FileToSend, TracingLevel.Warning, this);
				return false;
			}

			try
			{
				fileStream = new FileStream(FileToSend, FileMode.Open, FileAccess.Read, FileShare.Read);
				// The length is cast to int, so the loop arithmetic is in 32 bits.
				int bytesRemaining = (int)fileStream.Length;
				int chunkLength = bytesRemaining > BufferLength ? BufferLength : bytesRemaining;
				do
				{
					fileStream.Read(buffer, 0, chunkLength);
					stream.Write(buffer, 0, chunkLength);
					bytesRemaining -= chunkLength;
					if (bytesRemaining < chunkLength)
						chunkLength = bytesRemaining;
				} while (chunkLength > 0);
			}
			catch (Exception ex)
			{
				TraceQueue.Trace("Exception in sendfile: " + ex.Message, TracingLevel.Warning, this);
				return false;
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
					fileStream = null;
				}
			}

			TraceQueue.Trace(string.Format("{0}:  File \"{1}\" sent.", RemoteIPFromSocket(null), FileToSend), TracingLevel.Success, this);
			return true;
		}

		private void receiveFile(Stream networkStream, string fileName, long fileSize, bool enableCompression)
		{
			// The data is first written to "<name>.qft" and reaches the final name only after the
			// whole upload has arrived.
			string tempFileName = fileName + "." + tempExt;
			byte[] buffer = new byte[BufferLength];

			try
			{
				// Removes a leftover temp file so that the new upload starts from an empty file.
				if (File.Exists(tempFileName))
					File.Delete(tempFileName);

				string directory = Path.GetDirectoryName(fileName);
				if (Directory.Exists(directory) == false)
					Directory.CreateDirectory(directory);

				using (FileStream fileStream = new FileStream(tempFileName, FileMode.Create, FileAccess.Write, FileShare.None))
				{
					int bytesRead = 0;
					// Reads exactly fileSize bytes, never past the end of the upload, so the next
					// command on the stream stays intact. A read of 0 means the peer closed the
					// connection.
					while (fileSize > 0 && networkStream.CanRead)
					{
						if (fileSize < buffer.Length)
							bytesRead = networkStream.Read(buffer, 0, (int)fileSize);
						else
							bytesRead = networkStream.Read(buffer, 0, buffer.Length);

						if (bytesRead > 0)
						{
							fileStream.Write(buffer, 0, bytesRead);
							fileSize -= bytesRead;
						}
						else
						{
							// Connection closed before the whole file arrived.
							break;
						}
					}
				}

				// A short upload returns without sending "done" and leaves any earlier final file
				// untouched; the finally block removes the temp file.
				if (fileSize > 0)
				{
					TraceQueue.Trace("Failed to receive entire file: " + fileSize + " bytes failed to receive.", TracingLevel.Warning, this);
					return;
				}

				// Inflates the raw deflate stream from the temp file into the final file,
				// replacing any existing one.
				if (enableCompression)
				{
					Xceed.Compression.Licenser.LicenseKey = Vista.Properties.Resources.XceedCompressionLicenseKey;
					using (FileStream compressedStream = File.Open(tempFileName, FileMode.Open))
					{
						using (System.IO.Compression.DeflateStream deflateStream = new System.IO.Compression.DeflateStream(compressedStream, System.IO.Compression.CompressionMode.Decompress))
						{
							using (FileStream outputStream = File.Create(fileName))
							{
								deflateStream.CopyTo(outputStream);
							}
						}
					}
				}
				else
				{
					// Overwrites any existing target.
					File.Copy(tempFileName, fileName, true);
					File.Delete(tempFileName);
				}

				// A zero-byte result is deleted and not acknowledged. Example: an upload with size
				// 0 reads nothing, copies an empty file, then lands here.
				if (new FileInfo(fileName).Length <= 0)
				{
					TraceQueue.Trace(string.Format("{0}: File \"{1}\" failed to create", RemoteIPFromSocket(null), fileName), TracingLevel.Warning, this);
					File.Delete(fileName);
					return;
				}

				// "done" is sent only after the file is complete and non-empty; on any exception
				// the client gets no reply.
				File.SetAttributes(fileName, FileAttributes.Normal);
				TraceQueue.Trace(string.Format("{0}:  File \"{1}\" created.", RemoteIPFromSocket(null), fileName), TracingLevel.Information, this);

				// Acknowledge with "done".
				buffer[0] = (byte)'d';
				buffer[1] = (byte)'o';
				buffer[2] = (byte)'n';
				buffer[3] = (byte)'e';
				networkStream.Write(buffer, 0, 4);
			}
			catch (Exception ex)
			{
				TraceQueue.Trace(string.Format("{0}:  {1}.", RemoteIPFromSocket(null), ex.Message), TracingLevel.Warning, this);
			}
			finally
			{
				// Cleanup failure is only logged, so it never hides the result of the transfer.
				try
				{
					if (File.Exists(tempFileName))
						File.Delete(tempFileName);
				}
				catch
				{
					TraceQueue.Trace("Failed to delete temporary QFT File: " + tempFileName, TracingLevel.Warning, this);
				}
			}
		}

		public string RemoteIPFromSocket(TcpClient remoteSocket)
		{
			try
			{
				return string.Empty;
			}
			catch
			{
				return "0.0.0.0";
			}
		}

		/// <summary>
		/// Returns true when path resolves to rootPath itself or to something below it, with ".."
		/// segments resolved first. Example: with root "D:\data", "D:\data\x" passes and
		/// "D:\database\x" fails, because the trailing separator is added before the prefix test.
		/// Any exception counts as outside.
		/// </summary>
		private bool isUnderRoot(string path)
		{
			try
			{
				string separator = Path.DirectorySeparatorChar.ToString();
				// An empty root falls back to the process's current directory.
				string basePath = string.IsNullOrEmpty(rootPath) ? Directory.GetCurrentDirectory() : Path.GetFullPath(rootPath);
				if (basePath.EndsWith(separator) == false)
					basePath += separator;
				string fullPath = Path.GetFullPath(path);
				// Matches the root folder itself when it is given without a trailing separator.
				if (fullPath.EndsWith(separator) == false && string.Equals(fullPath + separator, basePath, StringComparison.OrdinalIgnoreCase))
					return true;
				return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Only checks for characters the platform forbids in paths. Whether the path stays under
		/// the root is checked separately, in isUnderRoot.
		/// </summary>
		private bool isValidPath(string path)
		{
			if (string.IsNullOrEmpty(path))
				return true;

			foreach (char invalidChar in Path.GetInvalidPathChars())
			{
				if (path.IndexOf(invalidChar) >= 0)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Ignores thumbs.db (case-sensitive) and renames to a ".qft" name. A rename away from
		/// ".qft" is reported as a new file, and any other rename carries both the new and the old
		/// full path.
		/// </summary>
		private void fileSystemWatcher_Renamed(object sender, System.IO.RenamedEventArgs e)
		{
			if (string.Compare(e.Name, "thumbs.db") == 0)
				return;

			if (string.Compare(Path.GetExtension(e.Name), "." + tempExt) == 0)
				return;

			// A temporary transfer file renamed to its final name is a new file.
			if (string.Compare(Path.GetExtension(e.OldName), "." + tempExt, true) == 0)
			{
				OnFileChanged(new FileChangedArgs(FileChangeType.Created, e.FullPath));
				return;
			}

			OnFileChanged(new FileChangedArgs(FileChangeType.Renamed, e.FullPath, Path.Combine(Path.GetDirectoryName(e.FullPath), e.OldName)));
		}

		private void fileSystemWatcher_Created(object sender, System.IO.FileSystemEventArgs e)
		{
			if (string.Compare(e.Name, "thumbs.db") == 0)
				return;

			if (string.Compare(Path.GetExtension(e.Name), "." + tempExt) == 0)
				return;

			OnFileChanged(new FileChangedArgs(FileChangeType.Created, e.FullPath));
		}

		/// <summary>
		/// Same filters as Created. A change whose type is Deleted is reported as a deletion
		/// instead of a change.
		/// </summary>
		private void fileSystemWatcher_Changed(object sender, System.IO.FileSystemEventArgs e)
		{
			if (string.Compare(e.Name, "thumbs.db") == 0)
				return;

			if (string.Compare(Path.GetExtension(e.Name), "." + tempExt) == 0)
				return;

			if (e.ChangeType == System.IO.WatcherChangeTypes.Deleted)
			{
				OnFileChanged(new FileChangedArgs(FileChangeType.Deleted, e.FullPath));
				return;
			}

			OnFileChanged(new FileChangedArgs(FileChangeType.Changed, e.FullPath));
		}

		/// <summary>
		/// Only thumbs.db is filtered here, so deletions of ".qft" files are passed on to
		/// FileChanged.
		/// </summary>
		private void fileSystemWatcher_Deleted(object sender, System.IO.FileSystemEventArgs e)
		{
			if (string.Compare(e.Name, "thumbs.db") != 0)
				OnFileChanged(new FileChangedArgs(FileChangeType.Deleted, e.FullPath));
		}
	}

	/// <summary>
	/// Payload of FileChanged. FileName is a full path.
	/// </summary>
	public class FileChangedArgs
	{
		public FileChangeType Type;
		public string FileName;
		/// <summary>
		/// Set only for renames, to the old full path; it is null otherwise.
		/// </summary>
		public string OrigonalName;

		public FileChangedArgs()
		{
		}

		public FileChangedArgs(FileChangeType type, string fileName, string origonalName)
		{
			Type = type;
			FileName = fileName;
			OrigonalName = origonalName;
		}

		public FileChangedArgs(FileChangeType type, string fileName)
		{
			Type = type;
			FileName = fileName;
		}
	}
}
