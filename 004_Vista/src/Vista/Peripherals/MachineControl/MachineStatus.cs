/*
 * Holds a machine's transport flags decoded from status bytes 0 to 2 of a 9-pin status sense
 * reply. Parse builds a fresh instance from a slice of reply bytes. The copy constructor and
 * CopyFrom duplicate all eighteen flags one by one, so a copy never shares state with its source.
 */
using System;

namespace Vista.Peripherals.MachineControl
{
    /// <summary>
    /// Transport state of a machine, one flag per state bit of the 9-pin status sense reply.
    /// </summary>
    public class MachineStatus
    {
        public bool Cued;
        public bool Ejecting;
        public bool FastForwarding;
        public bool Jog;
        public bool Local;
        public bool Playing;
        public bool Recording;
        public bool Rewinding;
        public bool ServoLock;
        public bool ServoRefMissing;
        public bool Shuttle;
        public bool Standby;
        public bool Still;
        public bool Stopped;
        public bool TapeDir;
        public bool TapeOut;
        public bool TsoMode;
        public bool Var;

        /// <summary>
        /// All flags start false, which Parse relies on for bytes it does not read.
        /// </summary>
        public MachineStatus()
        {
        }

        public MachineStatus(MachineStatus source)
        {
            CopyFrom(source);
        }

        public void CopyFrom(MachineStatus source)
        {
            // A null source leaves every flag as it was, so the copy constructor given null yields
            // an all-false status.
            if (source == null)
                return;

            Cued = source.Cued;
            Ejecting = source.Ejecting;
            FastForwarding = source.FastForwarding;
            Jog = source.Jog;
            Local = source.Local;
            Playing = source.Playing;
            Recording = source.Recording;
            Rewinding = source.Rewinding;
            ServoLock = source.ServoLock;
            ServoRefMissing = source.ServoRefMissing;
            Shuttle = source.Shuttle;
            Standby = source.Standby;
            Still = source.Still;
            Stopped = source.Stopped;
            TapeDir = source.TapeDir;
            TapeOut = source.TapeOut;
            TsoMode = source.TsoMode;
            Var = source.Var;
        }

        /// <summary>
        /// Reads count status bytes from data, starting at offset, where the first byte read is
        /// status byte firstByte of the status sense reply (bytes 0 to 3).
        /// </summary>
        public static MachineStatus Parse(byte[] data, int offset, int firstByte, int count)
        {
            // Flags of status bytes outside the read range stay false in the result.
            MachineStatus s = new MachineStatus();
            // The loop stops after count bytes or at the end of data, whichever comes first, so a
            // short buffer yields a partly filled status instead of throwing.
            for (int i = 0; i < count && offset + i < data.Length; i++)
            {
                byte b = data[offset + i];
                // The case is the byte's position in the reply, not in data: with firstByte 1 and
                // count 2, data[offset] decodes as byte 1 and data[offset + 1] as byte 2.
                // Positions 3 and up match no case and are skipped.
                switch (firstByte + i)
                {
                    case 0:
                        // Each flag is one bit: b = 0x21 sets Local and TapeOut and clears
                        // ServoRefMissing.
                        s.Local = (b & 0x01) != 0;
                        s.ServoRefMissing = (b & 0x10) != 0;
                        s.TapeOut = (b & 0x20) != 0;
                        break;
                    case 1:
                        s.Playing = (b & 0x01) != 0;
                        s.Recording = (b & 0x02) != 0;
                        s.FastForwarding = (b & 0x04) != 0;
                        s.Rewinding = (b & 0x08) != 0;
                        s.Ejecting = (b & 0x10) != 0;
                        s.Stopped = (b & 0x20) != 0;
                        // Bit 0x40 of byte 1 sets no flag.
                        s.Standby = (b & 0x80) != 0;
                        break;
                    case 2:
                        s.Cued = (b & 0x01) != 0;
                        s.Still = (b & 0x02) != 0;
                        s.TapeDir = (b & 0x04) != 0;
                        s.Var = (b & 0x08) != 0;
                        s.Jog = (b & 0x10) != 0;
                        s.Shuttle = (b & 0x20) != 0;
                        s.TsoMode = (b & 0x40) != 0;
                        s.ServoLock = (b & 0x80) != 0;
                        break;
                }
            }
            return s;
        }
    }
}
