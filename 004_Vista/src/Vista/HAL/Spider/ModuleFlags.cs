namespace Vista.HAL.Spider
{
    /// <summary>
    /// Flags sent in the size byte of a request header to the control module.
    /// </summary>
    public enum ModuleFlags : byte
    {
        /// <summary>
        /// Routes the local frame's receive path to the addressed frame.
        /// </summary>
        Receiver = 0x80
    }
}
