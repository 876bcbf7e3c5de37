/*
 * Talks to a quick file transfer server over one TCP connection. Startup connects, Shutdown and
 * failed I/O close it, and every request method writes a command with sendCommand, then reads its
 * answer on the same stream. Because requests and answers share one stream in strict sequence,
 * each request runs under syncRoot. The compression mode is connection state, so it is reset
 * whenever the connection is opened or closed. SyncFolder composes the single-file calls into a
 * folder comparison.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Vista.Diagnostics;

namespace Vista.QFT
{
    /// <summary>
    /// The client side of the quick file transfer protocol that QFTServer serves on TCP port
    /// 7280. Each request is "?CRE" + a command character + a path relative to the root of the
    /// server (its system drive) + "\r"; the server answers with a byte, a fixed size value, a
    /// list or the file data, depending on the command. One connection carries many requests.
    /// </summary>
    public class QFTClient
    {
        public const int DefaultPort = 7280;
        /// <summary>
        /// Send and receive timeout in milliseconds (30 s) for each blocking socket call.
        /// </summary>
        private const int timeout = 30000;

        /// <summary>
        /// Guards the connection fields and serializes requests, so two threads never interleave
        /// commands and read each other's answers.
        /// </summary>
        private readonly object syncRoot = new object();
        private TcpClient client;
        private NetworkStream stream;
        /// <summary>
        /// Set once the server has agreed to inflate uploads; it applies to every later upload
        /// until the connection closes.
        /// </summary>
        private bool compressionEnabled;

        public QFTClient()
        {
            Port = DefaultPort;
        }

        public int Port { get; set; }

        /// <summary>The server of the current connection, null when not connected.</summary>
        public IPAddress ServerAddress { get; private set; }

        public bool Connected
        {
            get
            {
                lock (syncRoot)
                {
                    return client != null && client.Connected && stream != null;
                }
            }
        }

        public bool Startup(string address)
        {
            IPAddress ip;
            // Text that is not an IP address is resolved by DNS and the first address returned is
            // used; resolution errors are traced and give false.
            if (!IPAddress.TryParse(address, out ip))
            {
                try
                {
                    IPAddress[] found = Dns.GetHostAddresses(address);
                    if (found.Length == 0)
                    {
                        return false;
                    }
                    ip = found[0];
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("QFT cannot resolve " + address + ": " + ex.Message, TracingLevel.Warning, this);
                    return false;
                }
            }
            return Startup(ip);
        }

        /// <summary>Connects to the QFT server at the address; true when connected.</summary>
        public bool Startup(IPAddress address)
        {
            // Any existing connection is closed first, so calling Startup again reconnects; a null
            // address leaves the client disconnected.
            Shutdown();
            if (address == null)
            {
                return false;
            }
            lock (syncRoot)
            {
                try
                {
                    client = new TcpClient();
                    IAsyncResult connect = client.BeginConnect(address, Port, null, null);
                    // Waits at most 5 s for the connect before giving up.
                    if (!connect.AsyncWaitHandle.WaitOne(5000) || !client.Connected)
                    {
                        client.Close();
                        client = null;
                        TraceQueue.Trace("QFT connection to " + address + " timed out", TracingLevel.Warning, this);
                        return false;
                    }
                    // Completes the connect and throws if it failed, which the catch below turns
                    // into false.
                    client.EndConnect(connect);
                    client.ReceiveTimeout = timeout;
                    client.SendTimeout = timeout;
                    stream = client.GetStream();
                    ServerAddress = address;
                    compressionEnabled = false;
                    return true;
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("QFT connection to " + address + " failed: " + ex.Message, TracingLevel.Warning, this);
                    // Drops a half-opened client or stream so later calls see a disconnected
                    // client.
                    closeConnection();
                    return false;
                }
            }
        }

        /// <summary>Says goodbye to the server and closes the connection.</summary>
        public void Shutdown()
        {
            lock (syncRoot)
            {
                if (stream != null)
                {
                    try
                    {
                        // Sends the goodbye command and waits for one answer byte, whose value is
                        // ignored; errors here do not stop the close.
                        sendCommand('F', string.Empty);
                        stream.ReadByte();
                    }
                    catch (Exception)
                    {
                        // The connection is closed anyway.
                    }
                }
                closeConnection();
            }
        }

        /// <summary>True when the server still answers on the connection.</summary>
        public bool Ping()
        {
            lock (syncRoot)
            {
                try
                {
                    if (stream == null)
                    {
                        return false;
                    }
                    sendCommand('A', string.Empty);
                    // The server is alive only when it answers 1; any exception also closes the
                    // connection.
                    return stream.ReadByte() == 1;
                }
                catch (Exception)
                {
                    closeConnection();
                    return false;
                }
            }
        }

        /// <summary>
        /// The path as the server sees it: the same path without its drive, because the server
        /// serves the root of its system drive.
        /// </summary>
        public string ConvertAbsolutePathToRelative(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            // Example: "C:\Data\a.txt" has root "C:\" and becomes "Data\a.txt"; a path with no
            // root is only trimmed of leading slashes.
            string root = Path.GetPathRoot(path);
            string relative = string.IsNullOrEmpty(root) ? path : path.Substring(root.Length);
            return relative.TrimStart('\\', '/');
        }

        public bool FileExists(string remoteFile)
        {
            // These commands answer one byte, and 1 means yes or success (see askYesNo).
            return askYesNo('4', remoteFile);
        }

        public bool DeleteFile(string remoteFile)
        {
            return askYesNo('3', remoteFile);
        }

        public bool CreateDirectory(string remoteDirectory)
        {
            return askYesNo('C', remoteDirectory);
        }

        /// <summary>The last write time of the file on the server, DateTime.MinValue on failure.</summary>
        public DateTime GetModifiedTime(string remoteFile)
        {
            lock (syncRoot)
            {
                try
                {
                    sendCommand('9', remoteFile);
                    // The answer is an 8-byte UTC file time in the machine's byte order, returned
                    // as local time.
                    byte[] data = readExactly(8);
                    return DateTime.FromFileTimeUtc(BitConverter.ToInt64(data, 0)).ToLocalTime();
                }
                catch (Exception ex)
                {
                    fail("GetModifiedTime", ex);
                    return DateTime.MinValue;
                }
            }
        }

        /// <summary>The names of the files in a folder of the server.</summary>
        public string[] GetFiles(string remoteDirectory)
        {
            return getList('7', remoteDirectory);
        }

        /// <summary>The names of the folders in a folder of the server.</summary>
        public string[] GetDirectories(string remoteDirectory)
        {
            return getList('6', remoteDirectory);
        }

        public bool SendFile(string localFile, string remoteFile)
        {
            return SendFile(localFile, remoteFile, false, null);
        }

        public bool SendFile(string localFile, string remoteFile, bool compress)
        {
            return SendFile(localFile, remoteFile, compress, null);
        }

        /// <summary>
        /// Stores a local file on the server. With compress the file travels deflated and the
        /// server inflates it. True when the server acknowledged the whole file.
        /// </summary>
        public bool SendFile(string localFile, string remoteFile, bool compress, FileProgressDelegate progress)
        {
            if (!File.Exists(localFile))
            {
                TraceQueue.Trace("QFT cannot send a missing file: " + localFile, TracingLevel.Warning, this);
                return false;
            }
            lock (syncRoot)
            {
                string tempFile = null;
                try
                {
                    // Compression is requested only on the first compressed upload of a
                    // connection; a refusal returns false before anything is sent.
                    if (compress && !compressionEnabled)
                    {
                        sendCommand('G', string.Empty);
                        if (stream.ReadByte() != 1)
                        {
                            return false;
                        }
                        compressionEnabled = true;
                    }
                    string toSend = localFile;
                    if (compressionEnabled)
                    {
                        // Once asked for, the server inflates every later upload of the connection.
                        tempFile = Path.GetTempFileName();
                        // The deflated copy is written to a temp file first so its length is known
                        // for the size header.
                        using (FileStream input = File.OpenRead(localFile))
                        using (FileStream output = File.Create(tempFile))
                        using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress))
                        {
                            input.CopyTo(deflate);
                        }
                        toSend = tempFile;
                    }

                    // The header carries the size of the bytes actually sent, which is the
                    // compressed size when compressing.
                    long size = new FileInfo(toSend).Length;
                    sendCommand('I', remoteFile);
                    byte[] sizeBytes = new byte[8];
                    for (int i = 0; i < 8; i++)
                    {
                        // Most significant byte first: size 1000 (0x3E8) gives 00 00 00 00 00 00
                        // 03 E8.
                        sizeBytes[i] = (byte)(size >> ((7 - i) * 8));
                    }
                    stream.Write(sizeBytes, 0, 8);

                    byte[] buffer = new byte[QFTServer.BufferLength];
                    long sent = 0;
                    using (FileStream input = File.OpenRead(toSend))
                    {
                        int read;
                        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            stream.Write(buffer, 0, read);
                            sent += read;
                            if (progress != null)
                            {
                                // Progress counts the bytes sent, which with compression are
                                // compressed bytes measured against the compressed size.
                                progress(sent, size, localFile);
                            }
                        }
                    }
                    // Success needs the four ASCII bytes "done"; any other text gives false.
                    byte[] ack = readExactly(4);
                    return Encoding.ASCII.GetString(ack) == "done";
                }
                catch (Exception ex)
                {
                    fail("SendFile", ex);
                    return false;
                }
                finally
                {
                    // The temp file is removed on every path, including early returns and
                    // exceptions.
                    if (tempFile != null && File.Exists(tempFile))
                    {
                        File.Delete(tempFile);
                    }
                }
            }
        }

        public bool ReceiveFile(string remoteFile, string localFile)
        {
            return ReceiveFile(remoteFile, localFile, true, null);
        }

        public bool ReceiveFile(string remoteFile, string localFile, bool overwrite)
        {
            return ReceiveFile(remoteFile, localFile, overwrite, null);
        }

        /// <summary>
        /// Copies a file of the server to the local file; an existing local file is kept unless
        /// overwrite is set. True when the whole file arrived.
        /// </summary>
        public bool ReceiveFile(string remoteFile, string localFile, bool overwrite, FileProgressDelegate progress)
        {
            // An existing local file is left alone without contacting the server when overwrite is
            // off.
            if (!overwrite && File.Exists(localFile))
            {
                return false;
            }
            lock (syncRoot)
            {
                // The data lands in a ".qft" side file and replaces localFile only when complete,
                // so a broken transfer leaves any existing local file as it was.
                string tempFile = localFile + ".qft";
                try
                {
                    // The first request gets the size as 8 bytes in the machine's byte order; a
                    // size of zero or less returns false and writes nothing.
                    sendCommand('0', remoteFile);
                    long size = BitConverter.ToInt64(readExactly(8), 0);
                    if (size <= 0)
                    {
                        return false;
                    }
                    // The second request starts a stream of exactly size bytes.
                    sendCommand('2', remoteFile);

                    string directory = Path.GetDirectoryName(Path.GetFullPath(localFile));
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    byte[] buffer = new byte[QFTServer.BufferLength];
                    long remaining = size;
                    using (FileStream output = File.Create(tempFile))
                    {
                        while (remaining > 0)
                        {
                            // Never asks for more than the remaining bytes, so nothing belonging
                            // to a later answer is consumed.
                            int read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining));
                            if (read <= 0)
                            {
                                break;
                            }
                            output.Write(buffer, 0, read);
                            remaining -= read;
                            if (progress != null)
                            {
                                progress(size - remaining, size, localFile);
                            }
                        }
                    }
                    // A stream that ended early leaves the connection out of step with the
                    // protocol, so it is closed.
                    if (remaining > 0)
                    {
                        closeConnection();
                        return false;
                    }
                    File.Copy(tempFile, localFile, true);
                    return true;
                }
                catch (Exception ex)
                {
                    fail("ReceiveFile", ex);
                    return false;
                }
                finally
                {
                    if (File.Exists(tempFile))
                    {
                        File.Delete(tempFile);
                    }
                }
            }
        }

        /// <summary>
        /// Brings a local folder and a folder of the server in step, file by file (not sub
        /// folders): in a direction towards a side, a file missing there or older there is
        /// copied to it; with Both, the newer copy wins. True when every copy succeeded.
        /// </summary>
        public bool SyncFolder(string localDirectory, string remoteDirectory, ReplicationDirection direction, FileProgressDelegate progress)
        {
            if (!Directory.Exists(localDirectory))
            {
                Directory.CreateDirectory(localDirectory);
            }
            // When the 'B' command answers no for the remote folder, the folder is created;
            // failing both ends the sync.
            if (!askYesNo('B', remoteDirectory) && !CreateDirectory(remoteDirectory))
            {
                return false;
            }

            // File names are compared without regard to case on both sides.
            Dictionary<string, DateTime> localFiles = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
            foreach (string file in Directory.GetFiles(localDirectory))
            {
                localFiles[Path.GetFileName(file)] = File.GetLastWriteTime(file);
            }
            HashSet<string> remoteFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string name in GetFiles(remoteDirectory))
            {
                if (!string.IsNullOrEmpty(name))
                {
                    remoteFiles.Add(name);
                }
            }

            bool ok = true;
            bool toServer = direction == ReplicationDirection.ClientToServer || direction == ReplicationDirection.Both;
            bool toClient = direction == ReplicationDirection.ServerToClient || direction == ReplicationDirection.Both;

            foreach (KeyValuePair<string, DateTime> local in localFiles)
            {
                string remoteFile = Path.Combine(remoteDirectory, local.Key);
                // A file missing on the server gets DateTime.MinValue, so it always counts as
                // older there.
                DateTime remoteTime = remoteFiles.Contains(local.Key) ? GetModifiedTime(remoteFile) : DateTime.MinValue;
                // Times must differ by more than 2 s: local 10:00:05 against remote 10:00:04
                // copies nothing, while local 10:00:07 uploads.
                if (toServer && local.Value > remoteTime.AddSeconds(2))
                {
                    string localFile = Path.Combine(localDirectory, local.Key);
                    // After the upload the local write time is sent with the path as a UTC file
                    // time, and the sync counts as failed if that command is refused.
                    ok &= SendFile(localFile, remoteFile, false, progress) && askYesNo('E', remoteFile + ":" + local.Value.ToUniversalTime().ToFileTimeUtc());
                }
                else if (toClient && remoteTime > local.Value.AddSeconds(2))
                {
                    string localFile = Path.Combine(localDirectory, local.Key);
                    ok &= ReceiveFile(remoteFile, localFile, true, progress);
                    if (ok)
                    {
                        File.SetLastWriteTime(localFile, remoteTime);
                    }
                }
            }
            // Second pass, only when copying to the client: files that exist only on the server
            // are fetched.
            if (toClient)
            {
                foreach (string name in remoteFiles)
                {
                    if (localFiles.ContainsKey(name))
                    {
                        continue;
                    }
                    string remoteFile = Path.Combine(remoteDirectory, name);
                    string localFile = Path.Combine(localDirectory, name);
                    // The remote time is read before the download so the local copy can be stamped
                    // with it; the next sync then sees both sides as equal.
                    DateTime remoteTime = GetModifiedTime(remoteFile);
                    if (ReceiveFile(remoteFile, localFile, true, progress))
                    {
                        File.SetLastWriteTime(localFile, remoteTime);
                    }
                    else
                    {
                        ok = false;
                    }
                }
            }
            return ok;
        }

        #region Protocol

        /// <summary>
        /// Sends one command and reads a one-byte answer; on an exception fail logs it and may
        /// close the connection.
        /// </summary>
        private bool askYesNo(char command, string path)
        {
            lock (syncRoot)
            {
                try
                {
                    sendCommand(command, path);
                    return stream.ReadByte() == 1;
                }
                catch (Exception ex)
                {
                    fail("command " + command, ex);
                    return false;
                }
            }
        }

        /// <summary>Reads a list: a 4-byte length, 4 more bytes, then the names separated by '\'.</summary>
        private string[] getList(char command, string path)
        {
            lock (syncRoot)
            {
                try
                {
                    sendCommand(command, path);
                    // Of the 8 header bytes, the first 4 are the text length in the machine's byte
                    // order, and the other 4 are skipped.
                    byte[] header = readExactly(8);
                    int length = BitConverter.ToInt32(header, 0);
                    if (length <= 0)
                    {
                        return new string[0];
                    }
                    string text = Encoding.ASCII.GetString(readExactly(length));
                    // A separator at the end yields an empty name, which SyncFolder skips.
                    return text.Split('\\');
                }
                catch (Exception ex)
                {
                    fail("list", ex);
                    return new string[0];
                }
            }
        }

        private void sendCommand(char command, string path)
        {
            if (stream == null)
            {
                throw new InvalidOperationException("QFT is not connected");
            }
            // FileExists("Data/a.txt") sends "?CRE4Data\a.txt\r"; forward slashes become
            // backslashes, and ASCII encoding turns any non-ASCII character into '?'.
            byte[] data = Encoding.ASCII.GetBytes("?CRE" + command + (path ?? string.Empty).Replace('/', '\\') + "\r");
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }

        private byte[] readExactly(int count)
        {
            byte[] data = new byte[count];
            int offset = 0;
            while (offset < count)
            {
                // Read may return fewer bytes than asked, so the loop keeps reading; 0 means the
                // server closed the stream.
                int read = stream.Read(data, offset, count - offset);
                if (read <= 0)
                {
                    throw new IOException("QFT connection closed");
                }
                offset += read;
            }
            return data;
        }

        private void fail(string what, Exception ex)
        {
            TraceQueue.Trace("QFT " + what + " failed: " + ex.Message, TracingLevel.Warning, this);
            // Only these exception types close the connection; other exceptions are logged and
            // leave it open.
            if (ex is IOException || ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                closeConnection();
            }
        }

        private void closeConnection()
        {
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
            if (client != null)
            {
                client.Close();
                client = null;
            }
            ServerAddress = null;
            // A new connection must ask for compression again.
            compressionEnabled = false;
        }

        #endregion
    }
}
