namespace Vista.SystemManager.Net
{
    /// <summary>
    /// Which system manager a SystemMgrClient call goes to: the one in this process (Local), the
    /// one on the connected server (Remote), or both. None means no server is chosen yet.
    /// </summary>
    public enum AccessType
    {
        None = 0,
        Unconnected = None,
        Local = 1,
        Remote = 2,
        Both = Local | Remote,
        /// <summary>A still server, reached over the network as a remote server is.</summary>
        Still = 4,
        /// <summary>
        /// The local system manager acting as the master frame, which panels treat as Local access.
        /// A value of its own, so that Local keeps its name; no client is set to it here.
        /// </summary>
        LocalMaster = 8,
        /// <summary>
        /// A client that only reads from the connected server; the simulator then fetches the
        /// textures it lacks from the server. A value of its own; no client is set to it here.
        /// </summary>
        Read = 16,
        /// <summary>
        /// A client driven over GPI, which keeps no captured files of its own. No client is set to
        /// it here.
        /// </summary>
        Gpi = 32
    }
}
