using System;
using System.Collections.Generic;
using System.Text;
using Vista.Diagnostics;

namespace Vista.SystemManager
{
    /// <summary>
    /// Lets an edit controller or switcher drive the system as an Odetics clip player over the
    /// serial (or TCP) control port. The clips are the command keys, named by their display text
    /// (the first 8 characters), of the command key page chosen in the configuration
    /// (SerialOdeticsCommandKeyPage; -1 offers the keys of every page). Loading a clip selects
    /// its command key and Play executes it.
    /// </summary>
    /// <remarks>
    /// Frames are Sony 9-pin: CMD1 (group in the high nibble, data count in the low nibble),
    /// CMD2, the data bytes and a checksum (sum of the other bytes). Understood commands, as the
    /// Odetics machine driver sends them:
    /// 20 00 stop, 20 01 play, 40 40/41 auto mode off/on, 44 14/15 in/out preset (timecode,
    /// ignored), 48 14 in preset by clip name (load), A8 18 clip status, A0 14/15 first/next
    /// clip of the list, 61 20 status sense, 61 0C time sense, 00 11 device type.
    /// Other commands with a valid checksum are acknowledged without effect; a bad checksum is
    /// answered with NAK 04.
    /// </remarks>
    public class OdeticsCommandProcessor : ICommandProcessor
    {
        private const int ClipNameLength = 8;
        private const int MaxFrameLength = 3 + 15;
        /// <summary>
        /// A partial frame older than this is dropped when the next byte arrives.
        /// </summary>
        private static readonly TimeSpan FrameTimeout = TimeSpan.FromMilliseconds(100);

        private static readonly byte[] Ack = new byte[] { 0x10, 0x01, 0x11 };

        private const byte NakUndefinedCommand = 0x01;
        private const byte NakChecksumError = 0x04;

        private readonly SystemMgr sys;
        private readonly List<byte> frame = new List<byte>(MaxFrameLength);
        private DateTime lastByteTime = DateTime.MinValue;

        private CommandKey loadedKey;
        private bool autoMode;
        private bool playing;
        private int clipListIndex;

        public OdeticsCommandProcessor(SystemMgr sys)
        {
            this.sys = sys;
        }

        #region ICommandProcessor

        public byte[] ProcessCommand(byte[] cmd, SystemMgr sys, out StringCommandError result)
        {
            if (cmd == null || cmd.Length < 3)
            {
                result = StringCommandError.Empty;
                return new byte[0];
            }
            return processFrame(cmd, sys ?? this.sys, out result);
        }

        public byte[] ProcessChars(byte[] buffer, int startIndex, int length, SystemMgr sys, out StringCommandError result, out int bytesProcessed)
        {
            result = StringCommandError.Success;
            bytesProcessed = 0;
            if (buffer == null || length <= 0)
                return new byte[0];

            DateTime now = DateTime.Now;
            if (frame.Count > 0 && now - lastByteTime > FrameTimeout)
                frame.Clear();
            lastByteTime = now;

            for (int i = startIndex; i < startIndex + length && i < buffer.Length; i++)
            {
                frame.Add(buffer[i]);
                bytesProcessed = i - startIndex + 1;

                int expected = (frame[0] & 0x0F) + 3;
                if (frame.Count >= expected)
                {
                    byte[] complete = frame.ToArray();
                    frame.Clear();
                    return processFrame(complete, sys ?? this.sys, out result);
                }
            }

            // No complete frame yet; everything given was taken into the pending frame.
            bytesProcessed = Math.Max(bytesProcessed, 1);
            return new byte[0];
        }

        public void Shutdown()
        {
            frame.Clear();
            loadedKey = null;
            playing = false;
            autoMode = false;
        }

        #endregion

        private byte[] processFrame(byte[] data, SystemMgr sys, out StringCommandError result)
        {
            int dataCount = data[0] & 0x0F;
            int checksumIndex = dataCount + 2;
            if (data.Length <= checksumIndex || data[checksumIndex] != checksum(data, 0, checksumIndex))
            {
                result = StringCommandError.Checksum;
                return nak(NakChecksumError);
            }

            result = StringCommandError.Success;
            byte cmd1 = (byte)(data[0] & 0xF0);
            byte cmd2 = data[1];

            try
            {
                switch (cmd1)
                {
                    case 0x00:
                        if (cmd2 == 0x11)           // device type request
                            return reply(0x12, 0x11, new byte[] { 0x20, 0x10 });
                        break;

                    case 0x20:
                        if (cmd2 == 0x00)           // stop
                        {
                            playing = false;
                            return Ack;
                        }
                        if (cmd2 == 0x01)           // play
                        {
                            play(sys);
                            return Ack;
                        }
                        break;

                    case 0x40:
                        if (cmd2 == 0x40 || cmd2 == 0x41)   // auto mode off / on
                        {
                            autoMode = cmd2 == 0x41;
                            return Ack;
                        }
                        if (cmd2 == 0x14 && dataCount == ClipNameLength)   // in preset by clip name: load
                        {
                            CommandKey key = findClip(sys, clipName(data, 2, dataCount));
                            if (key == null)
                            {
                                result = StringCommandError.ArgValue;
                                return nak(NakUndefinedCommand);
                            }
                            loadedKey = key;
                            playing = false;
                            return Ack;
                        }
                        if (cmd2 == 0x14 || cmd2 == 0x15)   // in / out preset by timecode
                            return Ack;
                        break;

                    case 0xA0:
                        if (cmd2 == 0x14 || cmd2 == 0x15)   // first / next clip of the list
                        {
                            List<CommandKey> clips = getClips(sys);
                            clipListIndex = cmd2 == 0x14 ? 0 : clipListIndex + 1;
                            if (clipListIndex >= clips.Count)
                                return Ack;         // end of the list: no clip entry
                            return reply(0x80, 0x14, clipNameBytes(clips[clipListIndex].DisplayText));
                        }
                        if (cmd2 == 0x18)           // clip status
                        {
                            string name = clipName(data, 2, dataCount);
                            CommandKey key = findClip(sys, name);
                            byte status = 0;
                            if (key != null)
                                status |= 0x01;     // available
                            if (key != null && loadedKey != null && key.ID == loadedKey.ID)
                                status |= 0x02;     // loaded
                            return reply(0x80, 0x18, new byte[] { status });
                        }
                        break;

                    case 0x60:
                        if (cmd2 == 0x20)           // status sense
                            return reply(0x70, 0x20, statusBytes());
                        if (cmd2 == 0x0C)           // time sense: the keys have no timeline
                            return reply(0x70, 0x04, new byte[] { 0, 0, 0, 0 });
                        break;
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception processing Odetics command: " + ex.Message, TracingLevel.Error, this);
                result = StringCommandError.Execution;
                return nak(NakUndefinedCommand);
            }

            // Understood framing, but nothing to do for this command.
            return Ack;
        }

        private void play(SystemMgr sys)
        {
            if (loadedKey == null || sys == null)
                return;

            playing = true;
            loadedKey.ExecuteCommandKey(sys);
            // A command key runs at once, so the clip has played out; in auto mode the player
            // stays cued on it, otherwise it is unloaded.
            playing = false;
            if (!autoMode)
                loadedKey = null;
        }

        private byte[] statusBytes()
        {
            byte[] status = new byte[4];
            status[1] = (byte)(playing ? 0x01 : 0x20);              // playing / stopped
            status[2] = (byte)(loadedKey != null && !playing ? 0x01 : 0x00);   // cued
            return status;
        }

        /// <summary>
        /// The command keys offered as clips, in ID order.
        /// </summary>
        private List<CommandKey> getClips(SystemMgr sys)
        {
            List<CommandKey> clips = new List<CommandKey>();
            if (sys == null)
                return clips;

            int page = sys.ConfigFile == null ? -1 : sys.ConfigFile.SerialOdeticsCommandKeyPage;
            CommandKeySortedList keys = sys.GetCommandKeys();
            if (keys == null)
                return clips;

            foreach (object value in keys.Values)
            {
                CommandKey key = value as CommandKey;
                if (key != null && (page < 0 || key.Page == page) && !string.IsNullOrEmpty(key.DisplayText))
                    clips.Add(key);
            }
            return clips;
        }

        private CommandKey findClip(SystemMgr sys, string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            foreach (CommandKey key in getClips(sys))
            {
                if (string.Equals(clipName(key.DisplayText), name, StringComparison.OrdinalIgnoreCase))
                    return key;
            }
            return null;
        }

        private static string clipName(string displayText)
        {
            string name = (displayText ?? string.Empty).Trim();
            return name.Length > ClipNameLength ? name.Substring(0, ClipNameLength) : name;
        }

        private static string clipName(byte[] data, int offset, int count)
        {
            StringBuilder sb = new StringBuilder(count);
            for (int i = offset; i < offset + count && i < data.Length; i++)
            {
                if (data[i] != 0)
                    sb.Append((char)data[i]);
            }
            return sb.ToString().Trim();
        }

        private static byte[] clipNameBytes(string displayText)
        {
            byte[] name = new byte[ClipNameLength];
            string text = clipName(displayText);
            for (int i = 0; i < text.Length; i++)
                name[i] = (byte)text[i];
            return name;
        }

        private static byte[] reply(byte cmd1Group, byte cmd2, byte[] data)
        {
            byte[] frame = new byte[data.Length + 3];
            frame[0] = (byte)(cmd1Group | (data.Length & 0x0F));
            frame[1] = cmd2;
            Array.Copy(data, 0, frame, 2, data.Length);
            frame[frame.Length - 1] = checksum(frame, 0, frame.Length - 1);
            return frame;
        }

        private static byte[] nak(byte error)
        {
            return reply(0x10, 0x12, new byte[] { error });
        }

        private static byte checksum(byte[] data, int offset, int count)
        {
            int sum = 0;
            for (int i = offset; i < offset + count; i++)
                sum += data[i];
            return (byte)(sum & 0xFF);
        }
    }
}
