#region Using Directives

using System.Net.Sockets;
using Vista.HAL;

#endregion

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// Contains information related to a pending transaction
    /// </summary>
    public class PendingTransaction
    {
        /// <summary>
        /// The Frame ID (Slot)
        /// </summary>
        public int FrameID { get; set; }
        /// <summary>
        /// The Port being transacted, or zero for frame-relative
        /// </summary>
        public int PortID { get; set; }
        /// <summary>
        /// The RegMap without a port index (in case it's a global)
        /// </summary>
        public RegMap RegMap { get; set; }

        /// <summary>
        /// The packet containing all the Set operations
        /// </summary>
        public Packet Packet { get; private set; }

        /// <summary>
        /// Initialize this object with the specified values
        /// </summary>
        public PendingTransaction(MainForm lldiag, int frameID, int portID, RegMap regMap)
        {
            this.FrameID = frameID;
            this.PortID = portID;
            this.RegMap = regMap;
            // The packet is read at construction, so it holds the registers as they were when the
            // transaction opened. Anything the read throws leaves the constructor, and lldiag must
            // not be null.
            this.Packet = lldiag.readRegMapFromUSB(regMap, frameID, portID);
        }
    }
}
