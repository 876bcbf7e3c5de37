namespace Vista.HAL
{
    /// <summary>
    /// An interface definition for objects capable of making USB loopback calls.
    /// </summary>
    public interface IUSBLoopback
    {

        #region definitions
        #endregion

        #region methods
        /// <summary>
        /// Frame, port and key are each limited to one byte.
        /// </summary>
        int LoopbackTest(byte frameID, byte portID, byte key);
        #endregion
        #region properties
        bool LoopBackFPGA { get; set; }
        #endregion
    }
}
