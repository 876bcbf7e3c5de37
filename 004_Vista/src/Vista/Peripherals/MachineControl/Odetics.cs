using System;
using System.Collections;
using System.Text;
using FenvoRix;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;

namespace Vista.Peripherals.MachineControl
{
    /// <summary>
    /// Clip-based player control layered on the Bvw75 protocol. Commands are byte frames ending in
    /// the checksum from getCheckSum.
    /// </summary>
    public class Odetics : Bvw75, IClipControl
    {

        public Odetics(ITransport transport)
            : base(transport)
        {
        }

        #region Bvw75 overrides
        /// <summary>
        /// Auto mode is enabled before presetting the in and out points; it stops at the first
        /// command that fails.
        /// </summary>
        public override bool CueTo(TimeCode InPoint, TimeCode OutPoint)
        {
            if (!this.setAutoMode(true))
                return false;
            if (!this.setInPreset(InPoint))
                return false;
            if (!this.setOutPreset(OutPoint))
                return false;
            return true;
        }

        protected bool setAutoMode(bool Enable)
        {
            byte[] cmd = new byte[3];
            cmd[0] = 0x40;
            cmd[1] = (byte)(Enable ? 0x41 : 0x40);
            cmd[2] = getCheckSum(cmd);
            return this.transmit(cmd);
        }

        protected bool setInPreset(TimeCode Timecode)
        {
            byte[] cmd = new byte[7];
            cmd[0] = 0x44;
            cmd[1] = 0x14;

            // Convert timecode to BCD and add to the command
            cmd[2] = (byte)((Timecode.Frames / 10) << 4);
            cmd[2] += (byte)(Timecode.Frames % 10);

            // Convert timecode to BCD and add to the command
            cmd[3] = (byte)((Timecode.Seconds / 10) << 4);
            cmd[3] += (byte)(Timecode.Seconds % 10);

            // Convert timecode to BCD and add to the command
            cmd[4] = (byte)((Timecode.Minutes / 10) << 4);
            cmd[4] += (byte)(Timecode.Minutes % 10);

            // Convert timecode to BCD and add to the command
            cmd[5] = (byte)((Timecode.Hours / 10) << 4);
            cmd[5] += (byte)(Timecode.Hours % 10);

            // add checksum at the end
            cmd[6] = getCheckSum(cmd);

            // transmit the command
            return this.transmit(cmd);
        }

        protected bool setOutPreset(TimeCode TimeCode)
        {
            byte[] cmd = new byte[7];
            cmd[0] = 0x44;
            cmd[1] = 0x15;

            // Convert timecode to BCD and add to the command
            cmd[2] = (byte)((TimeCode.Frames / 10) << 4);
            cmd[2] += (byte)(TimeCode.Frames % 10);

            // Convert timecode to BCD and add to the command
            cmd[3] = (byte)((TimeCode.Seconds / 10) << 4);
            cmd[3] += (byte)(TimeCode.Seconds % 10);

            // Convert timecode to BCD and add to the command
            cmd[4] = (byte)((TimeCode.Minutes / 10) << 4);
            cmd[4] += (byte)(TimeCode.Minutes % 10);

            // Convert timecode to BCD and add to the command
            cmd[5] = (byte)((TimeCode.Hours / 10) << 4);
            cmd[5] += (byte)(TimeCode.Hours % 10);

            // add checksum at the end
            cmd[6] = getCheckSum(cmd);

            // transmit the command
            return this.transmit(cmd);
        }

        /// <summary>
        /// Clip names are sent as up to 8 bytes; shorter names leave trailing zeros and longer
        /// names are cut to 8 characters.
        /// </summary>
        protected byte getClipStatus(string ClipName)
        {
            byte[] rsp = new byte[4];
            byte[] cmd = new byte[11];

            int i = 0;
            cmd[i++] = 0xa8;    // VMS Opcode
            cmd[i++] = 0x18;    // ChipManager Instruction Byte

            // add clip name
            for ( int j = 0; j < 8; j++ )
            {
                // Skips rather than pads, because the command array already holds zeros in the
                // unused name bytes.
                if (j >= ClipName.Length)
                    continue;

                cmd[i++] = (byte)ClipName[j];
            }

            // update checksum
            cmd[cmd.Length - 1] = getCheckSum(cmd);

            // Only a reply starting 0x81 0x18 is accepted; any other reply or a failed read throws
            // instead of returning a status.
            if (this.retrieve(cmd, rsp) && rsp[0] == 0x81 && rsp[1] == 0x18)
                return rsp[2];
            else
                throw new Exception("Failed to query clip status");
        }

        public bool ClipExists(string ClipName)
        {
            // Tests single status bits, so a clip can report both available and loaded at once.
            return (this.getClipStatus(ClipName) & (byte)PlayStatus.Available) > 0 ? true : false;
        }

        public bool ClipIsLoaded(string ClipName)
        {
            return (this.getClipStatus(ClipName) & (byte)PlayStatus.Loaded) > 0 ? true : false;
        }

        /// <summary>
        /// Sends one status query per listed clip, and returns an empty string when none report
        /// loaded.
        /// </summary>
        public string GetLoadedClip()
        {
            foreach (string clip in GetClips("/"))
                if (ClipIsLoaded(clip))
                    return clip;

            return string.Empty;

        }

        public string[] GetDirectories(string Path)
        {
            return new string[] { };
        }

        /// <summary>
        /// The first query uses instruction 0x14 and every later one 0x15; the list ends at the
        /// first failed or unexpected reply.
        /// </summary>
        public string[] GetClips(string Path)
        {
            ArrayList opChips = new ArrayList();

            byte[] cmd = new byte[3];
            cmd[0] = 0xA0;
            cmd[1] = 0x14;
            cmd[2] = getCheckSum(cmd);

            try
            {
                // keep querying until the player stops returning clip entries.
                while (true)
                {
                    // if this is the second query, need to modify
                    // the query field to get the next entry.
                    if (opChips.Count == 1)
                    {
                        cmd[1] = 0x15;      // modify command byte
                        cmd[2] = 0x00;      // clear checksum
                        cmd[2] = getCheckSum(cmd);   // compute checksum
                    }

                    byte[] response = new byte[11];
                    if (this.retrieve(cmd, response))
                    {
                        // ensure the response was accurate.
                        if (response[0] != 0x88 || response[1] != 0x14)
                            break;

                        StringBuilder sb = new StringBuilder(8);
                        byte[] dataBytes = getDataBytes(response);

                        // in case there was an error reading the data bytes
                        if (dataBytes == null)
                            break;

                        // Zero bytes are dropped, so names padded with zeros come back at their
                        // real length.
                        foreach (byte dataByte in dataBytes)
                            if (dataByte != 0x00)
                                sb.Append((char)dataByte);

                        opChips.Add(sb.ToString());
                    }
                    else
                        break;
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception getting clip list: " + ex.Message, TracingLevel.Error, this);
            }

            // A read exception keeps the names gathered so far instead of losing the whole list.
            string[] chipList = new string[opChips.Count];
            for (int i = 0; i < chipList.Length; i++)
                chipList[i] = opChips[i].ToString();
            return chipList;
        }

        /// <summary>
        /// Short-circuits: nothing is sent to the player unless the clip status reports the clip as
        /// available.
        /// </summary>
        public bool LoadClip(string ClipName)
        {
            if ( ClipExists(ClipName) && 
                 setAutoMode(true) && 
                 setInPreset(ClipName) )
                return true;
            return false;
        }


        /// <summary>
        /// Auto mode is cleared before the base stop, and its result is ignored; only the base stop
        /// result is returned.
        /// </summary>
        public override bool Stop()
        {
            setAutoMode(false);
            return base.Stop();
        }

        /// <summary>
        /// Same 8-byte clip name layout as getClipStatus, with no padding needed beyond the zeroed
        /// array.
        /// </summary>
        protected bool setInPreset(string ClipName)
        {
            byte[] cmd = new byte[11];
            int i = 0;
            cmd[i++] = 0x48;
            cmd[i++] = 0x14;
            for (int j = 0; j < 8; j++)
            {
                if(j < ClipName.Length)
                    cmd[i++] = (byte)ClipName[j];
            }
            cmd[cmd.Length - 1] = getCheckSum(cmd);
            return this.transmit(cmd);
        }

        protected bool setInPreview(TimeCode TimeCode)
        {
            byte[] cmd = new byte[7];
            cmd[0] = 0xa4;
            cmd[1] = 0x04;

            // Convert timecode to BCD and add to the command
            cmd[2] = (byte)((TimeCode.Frames / 10) << 4);
            cmd[2] += (byte)(TimeCode.Frames % 10);

            // Convert timecode to BCD and add to the command
            cmd[3] = (byte)((TimeCode.Seconds / 10) << 4);
            cmd[3] += (byte)(TimeCode.Seconds % 10);

            // Convert timecode to BCD and add to the command
            cmd[4] = (byte)((TimeCode.Minutes / 10) << 4);
            cmd[4] += (byte)(TimeCode.Minutes % 10);

            // Convert timecode to BCD and add to the command
            cmd[5] = (byte)((TimeCode.Hours / 10) << 4);
            cmd[5] += (byte)(TimeCode.Hours % 10);

            // add checksum at the end
            cmd[6] = getCheckSum(cmd);

            // transmit the command
            return this.transmit(cmd);
        }

        protected bool setOutPreview(TimeCode TimeCode)
        {
            byte[] cmd = new byte[7];
            cmd[0] = 0xa4;
            cmd[1] = 0x05;

            // Convert timecode to BCD and add to the command
            cmd[2] = (byte)((TimeCode.Frames / 10) << 4);
            cmd[2] += (byte)(TimeCode.Frames % 10);

            // Convert timecode to BCD and add to the command
            cmd[3] = (byte)((TimeCode.Seconds / 10) << 4);
            cmd[3] += (byte)(TimeCode.Seconds % 10);

            // Convert timecode to BCD and add to the command
            cmd[4] = (byte)((TimeCode.Minutes / 10) << 4);
            cmd[4] += (byte)(TimeCode.Minutes % 10);

            // Convert timecode to BCD and add to the command
            cmd[5] = (byte)((TimeCode.Hours / 10) << 4);
            cmd[5] += (byte)(TimeCode.Hours % 10);

            // add checksum at the end
            cmd[6] = getCheckSum(cmd);

            // transmit the command
            return this.transmit(cmd);
        }

        /// <summary>
        /// The low nibble of the first byte is the data count and the data starts at offset 2; a
        /// reply of 3 bytes or fewer returns null.
        /// </summary>
        protected byte[] getDataBytes(byte[] Data)
        {
            try
            {
                if (Data != null && Data.Length > 3)
                {
                    byte dataByteCnt = (byte)(Data[0] & 0x0f);
                    // With a count of 9 in an 11-byte reply this passes, and the data is bytes 2
                    // through 10.
                    if (Data.Length >= (dataByteCnt + 2))
                    {
                        byte[] ret = new byte[dataByteCnt];
                        for (int i = 0; i < dataByteCnt; i++)
                            ret[i] = Data[2 + i];

                        return ret;
                    }
                }
            }
            catch 
            { 
            }

            return null;
        }

        /// <summary>
        /// Cues to a single point by presetting only the in point after enabling auto mode.
        /// </summary>
        public override bool CueTo(TimeCode CuePoint)
        {
            return this.setAutoMode(true) && this.setInPreset(CuePoint);
        }
        #endregion


    }

}
