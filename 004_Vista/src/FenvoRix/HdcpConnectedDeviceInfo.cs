/*
 * Collects what is known about HDCP receivers downstream of an output: the deepest repeater level
 * seen, bit masks of output connections and authentications, and a list of receiver keys. AddKeys
 * accepts only keys that are exactly KeySizeInBytes long with exactly 20 bits set, logging and
 * skipping the rest, and by default it also skips keys already in the list. Add merges another
 * instance by taking the larger depth, OR-ing both masks, and passing its keys through AddKeys
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Vista.Diagnostics;
using System.Windows;
using Vista.Properties;
using System.Diagnostics;
using Vista.SystemManager;

#pragma warning disable

namespace FenvoRix
{
    public class HdcpConnectedDeviceInfo
    {
        #region Public Constants
        public const int KeySizeInBytes = 5;
        /// <summary>
        /// Limits tested by the two Exceeded properties; a value equal to a limit still passes, for
        /// example a depth of 7 or 127 receivers.
        /// </summary>
        public const int MaxRepeaterDepth = 7;
        public const int MaxReceivers = 127;
        #endregion

        public int RepeaterDepth { get; set; }
        public UInt16 OutputConnections { get; set; }
        public UInt16 OutputAuthentications { get; set; }

        /// <summary>
        /// Counts list entries, so when duplicates are allowed the same key is counted more than
        /// once.
        /// </summary>
        public int ReceiverCount { get { return ReceiverKeys.Count; } }

        // if true, the hardware board will have HDCP connection issues
        public bool ReceiverCountExceeded { get { return ReceiverCount > MaxReceivers; } }

        // if true, the hardware board will have HDCP connection issues
        public bool RepeaterDepthExceeded { get { return RepeaterDepth > MaxRepeaterDepth; } }

        /// <summary>
        /// Readonly fixes only the reference; callers can still add to or clear the list directly,
        /// which skips the checks in AddKeys.
        /// </summary>
        public readonly List<Byte[]> ReceiverKeys = new List<Byte[]>();

        public void AddKeys(IEnumerable<Byte[]> keys, bool ignoreDuplicates = true)
        {
            foreach (var key in keys)
            {
                if (key.Length != KeySizeInBytes)
                {
                    string message = string.Format("Invalid key size (received {0} bytes).  Key will be ignored", key.Length);
                    TraceQueue.Trace(message, TracingLevel.Warning, this);
                    continue;
                }

                // Example: bytes FF FF 0F 00 00 have 8 + 8 + 4 = 20 bits set and pass; FF FF FF 00
                // 00 has 24 and is logged and skipped.
                int numBits = getNumberOfBitsSet(key);
                if (numBits != 20) // 20 is the correct number of bits that need to be set for the key to be valid
                {
                    var sb = new StringBuilder();
                    sb.Append("Invalid HDCP Key:");
                    foreach (byte c in key) { sb.AppendFormat(" {0:X}", c); }
                    sb.Append(".  Key will be ignored");
                    TraceQueue.Trace(sb.ToString(), TracingLevel.Warning, this);
                    continue;
                }

                if (!ignoreDuplicates) { ReceiverKeys.Add(key); continue; }  // don't check for duplicates, just add

                // otherwise check for duplicates before adding
                if (!ReceiverKeys.Any(deviceKey => deviceKey.SequenceEqual(key))) { ReceiverKeys.Add(key); }
            }
        }

        /// <summary>
        /// Passing this same instance with ignoreDuplicatKeys false throws, because AddKeys would
        /// add to ReceiverKeys while enumerating it.
        /// </summary>
        public void Add(HdcpConnectedDeviceInfo info, bool ignoreDuplicatKeys = true)
        {
            if (info == null) return;

            if (info.RepeaterDepth > RepeaterDepth) RepeaterDepth = info.RepeaterDepth;
            // Example: 0x0003 | 0x0005 gives 0x0007. A merge only ever sets bits and never clears
            // them.
            OutputConnections |= info.OutputConnections;
            OutputAuthentications |= info.OutputAuthentications;
            AddKeys(info.ReceiverKeys, ignoreDuplicatKeys);
        }

        protected int getNumberOfBitsSet(byte[] bytes)
        {
            int numset = 0;
            foreach (byte b in bytes)
            {
                for (int bit = 0; bit < 8; ++bit)
                {
                    if ((b & (1 << bit)) > 0) numset++;
                }
            }
            return numset;
        }
    }
}
