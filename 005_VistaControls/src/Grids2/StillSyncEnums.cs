using System;

namespace Vista.Controls.Grids2
{
    /// <summary>Which side's stills are copied to the other.</summary>
    public enum StillSyncType
    {
        ServerToClient,
        ClientToServer
    }

    /// <summary>
    /// Whether files that only the receiving side has are kept (Merge) or deleted so that both
    /// folders hold the same files (MakeSame).
    /// </summary>
    public enum StillDirectoryOptions
    {
        Merge,
        MakeSame
    }

    /// <summary>
    /// What to do with a still file that has no register: make a register for it, or delete the
    /// file.
    /// </summary>
    public enum StillRegisterOption
    {
        CreateANewRegister,
        DeleteFile
    }

    /// <summary>The side a file operation is carried out on.</summary>
    public enum FileLocation
    {
        Local,
        Remote
    }

    /// <summary>
    /// The operations a still sync carries out on one file; several may be set at once.
    /// </summary>
    [Flags]
    public enum FileOption
    {
        None = 0,
        CreateRegister = 1 << 0,
        DeleteFile = 1 << 1,
        DeleteFromLocal = 1 << 2,
        DeleteFromRemote = 1 << 3,
        DownloadFile = 1 << 4,
        PullFromServer = 1 << 5,
        PushToServer = 1 << 6,
        SendFile = 1 << 7
    }
}
