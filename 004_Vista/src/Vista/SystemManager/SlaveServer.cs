/*
 * Holds one server's address, version numbers, frame ID, hardware type and application type, plus
 * a last-ping time and an active flag, all as public fields that the constructor fills.
 */
using System;
using FenvoRix;

namespace Vista.SystemManager
{

    /// <summary>
    /// Stores information about a server on the network.
    /// </summary>
    public class SlaveServer
    {
        public DateTime LastPing;
        public bool Active;
        public int FrameID, MajorVersion, MinorVersion, BuildVersion;
        public string Address;
        public HardwareType HardwareType;
        public EnvironmentType ServerApplication;


        public SlaveServer(string Address, int MajorVersion, int MinorVersion, int BuildVersion, int FrameID, HardwareType hardwareType, EnvironmentType serverApplication)
        {
            // A new entry starts stamped with the local construction time and marked active, so it
            // counts as just seen.
            LastPing = DateTime.Now;
            this.Address = Address;
            this.MajorVersion = MajorVersion;
            this.MinorVersion = MinorVersion;
            this.BuildVersion = BuildVersion;
            this.FrameID = FrameID;
            this.Active = true;
            this.HardwareType = hardwareType;
            this.ServerApplication = serverApplication;
        }
    }
}
