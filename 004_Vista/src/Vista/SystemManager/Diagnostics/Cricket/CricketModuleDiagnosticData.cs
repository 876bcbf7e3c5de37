/*
 * Provides the diagnostics shared by Cricket modules and reports module identity from a
 * CricketIdentPacket. Two tests are registered. The status refresh test lazily creates a
 * module-specific status packet through the abstract createStatusPacket, then fills it over the
 * CricketUSB bus found through the SystemMgr passed as state. The firmware test compares the ident
 * packet's build and version numbers with the versions the HAL reports as available. When the
 * status packet collected earlier is a CPStatusPacket or an XPStatusPacket, the firmware test also
 * reports CPLD and power versions. So those two lines appear only if the status test has already
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vista.HAL;
using Vista.Diagnostics;
using Vista.SystemManager.Cricket;

namespace Vista.SystemManager.Diagnostics.Cricket
{
    /// <summary>
    /// Specializes the <see cref="ModuleDiagnosticData" /> for a Cricket module.
    /// </summary>
    [Serializable()]
    public abstract class CricketModuleDiagnosticData : ModuleDiagnosticData
    {
        #region Required Members

            /// <summary>Used <see cref="HardwareModuleBase"/> to read status packet.  This packet is
            /// then used to report the firmware version information.</summary>
            protected Packet rawStatusPacket;
            /// <summary>This contains the expected ident packet and version string for the requested module.</summary>
            protected CricketIdentPacket identPacket;

            /// <summary>
            /// Signature of the comparison lambda in firmwareVersionTest; a null expected value
            /// means the available version is not known.
            /// </summary>
            private delegate void versionCompareHandler(string compareType, int actualVersion, int? expectedVersion);

            /// <summary>Creates the raw status packet for the specific type of module.</summary>
            /// <returns>Returns a status packet specific to the module type.</returns>
            protected abstract Packet createStatusPacket();

            /// <summary>
            /// Frame number supplied to the constructor (0 by default). It selects the bus in
            /// collectStatusPacketRun and is distinct from SlotID.
            /// </summary>
            private int frameID;

        #endregion

        #region Public Properties

            /// <summary>Overrides the base SlotID property, which is unique to Cricket modules.</summary>
            public override int SlotID
            {
                // SlotID comes from the ident packet's FrameID, not from the frameID field, so
                // SlotID and FrameID can differ.
                get { return identPacket.FrameID; }
            }

            public override int FrameID
            {
                get { return frameID; }
            }

            public override string Name
            {
                get
                {
                    // Produces text such as "ModType: Slot 3 Port 1", with the slot taken from the
                    // ident packet's FrameID.
                    return string.Format("{0}: Slot {1} Port {2}", identPacket.ModType, identPacket.FrameID, identPacket.PortID);
                }
            }

            /// <summary>Overrides the base PortID property, which is unique to Cricket modules.</summary>
            public override int PortID
            {
                get { return identPacket.PortID; }
            }

        #endregion

        #region Public Constructors

            /// <summary>
            /// Chains to the two-argument constructor with frame 0.
            /// </summary>
            public CricketModuleDiagnosticData(CricketIdentPacket identPacket)
			:this(0, identPacket)
			{
			}
			
            /// <summary>
            /// The identity properties (SlotID, PortID and Name) all read through the identPacket
            /// stored here.
            /// </summary>
            public CricketModuleDiagnosticData(int frameID, CricketIdentPacket identPacket)
            {
				this.frameID = frameID;
                this.identPacket = identPacket;
            }

        #endregion

        #region Protected Overriden Members

            /// <summary>
            /// The status refresh runs in both run modes and is filed under CollectInformation; the
            /// firmware match runs only in real time.
            /// </summary>
            protected override void initializeTestDefinitions(List<TestDefinition> tests)
            {
                TestDefinition newTest;
                string description;

                description = "Retrieves status information from the module being tested.";
                newTest = new TestDefinition(DiagnosticType.StatusRefresh, RunMode.Both, description, collectStatusPacketRun, TestCategory.CollectInformation);
                tests.Add(newTest);

                description = "Reports the firmware version number(s) running in the current module.";
                newTest = new TestDefinition(DiagnosticType.FirmwareMatch, RunMode.RealTime, description, firmwareVersionTest);
                tests.Add(newTest);
            }

        #endregion

        #region Protected Virtual Members

            private void collectStatusPacketRun(TestDefinition source, object state)
            {
                try
                {
                    // The packet is created once and then refilled on later runs;
                    // firmwareVersionTest inspects its runtime type.
                    if (rawStatusPacket == null)
                    {
                        rawStatusPacket = createStatusPacket();
                    }

                    // The caller must pass the SystemMgr as state; otherwise an Error entry is
                    // recorded and nothing is fetched.
                    SystemMgr mgr = state as SystemMgr;
                    if (mgr == null)
                    {
                        source.LastTestRunInfo.Add("Unable to Collect: SystemMgr is null", DiagnosticStatus.Error);
                        return;
                    }


                    // Any bus for this frame that is not a CricketUSB is treated as an unavailable
                    // link.
                    Vista.HAL.Cricket.CricketUSB cricket = mgr.GetBus(this.FrameID) as Vista.HAL.Cricket.CricketUSB;
                    if (cricket == null)
                    {
                        source.LastTestRunInfo.Add("Unable to collect:  Comm link is unavailable", DiagnosticStatus.Error);
                        return;
                    }


                    // The request is addressed by SlotID and PortID, both from the ident packet,
                    // while the bus was chosen by frameID.
                    bool ok = cricket.GetPacket(rawStatusPacket, this.SlotID, this.PortID, PacketType.Status);

                    // A failed fetch is only a Warning; Error is kept for missing prerequisites
                    // and exceptions.
                    DiagnosticStatus dStatus = (ok?DiagnosticStatus.Normal:DiagnosticStatus.Warning);

                    source.LastTestRunInfo.Add("Status packet retrieve: " + (dStatus == DiagnosticStatus.Normal ? "Success" : "Failure"), dStatus);
                }
                catch (Exception ex)
                {
                    // The exception is traced and recorded as an Error entry instead of being
                    // rethrown.
                    TraceQueue.Trace(string.Format("Exception collecting status packet: {0}", ex.Message), TracingLevel.Warning, this);
                    source.LastTestRunInfo.Add("Unable to Collect: Exception", DiagnosticStatus.Error);
                }
            }

            protected virtual void firmwareVersionTest(TestDefinition source, object state)
            {
                if (identPacket == null)
                {
                    // Without an ident packet there is nothing to compare, so the result is
                    // Unknown rather than Error.
                    source.LastTestRunInfo.Add("Unable to test: Ident packet is null", DiagnosticStatus.Unknown);
                    return;
                }

                CricketFlashVersionListing vInfo = null;
                // vInfo stays null when state is not a SystemMgr or the HAL is not a
                // HALCricketBase. In that case every comparison shows "<Unknown>" with a Warning.
                SystemMgr mgr = state as SystemMgr;
                if (mgr != null)
                {
                    if (mgr.HAL is HALCricketBase)
                    {
                        vInfo = ((HALCricketBase)mgr.HAL).GetAvailableVersionInfo(identPacket.ModType);
                    }
                }

                versionCompareHandler compareHandler = new versionCompareHandler((string compareType, int actual, int? expected) =>
                {
                    string expectedString = (expected.HasValue ? expected.Value.ToString() : "<Unknown>");
                    // A result is Normal only when an expected value exists and matches. For
                    // example, actual 12 against expected 12 is Normal, while actual 12 against
                    // null is a Warning.
                    DiagnosticStatus status = ((expected.HasValue && actual == expected.Value) ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);
                    string statusString = string.Format("{0}: Expected {1}, Actual {2}", compareType, expectedString, actual);

                    source.LastTestRunInfo.Add(statusString, status);
                });

                // Each call adds exactly one entry, so these four lines always appear in this
                // order.
                compareHandler("Fabric Build", identPacket.FabricBuild, (vInfo != null ? vInfo.FabricBuild : null));
                compareHandler("Fabric Revision", identPacket.FabricRevision, (vInfo != null ? vInfo.FabricRevision : null));
                compareHandler("Firmware Build", identPacket.FirmwareBuild, (vInfo != null ? vInfo.FirmwareBuild : null));
                compareHandler("Firmware Version", identPacket.FirmwareVersion, (vInfo != null ? vInfo.FirmwareVersion : null));
                
                //Report the CPLD version, if available
                if (rawStatusPacket is Vista.SystemManager.Cricket.LE.Packets.CPStatusPacket)
                {
                    // Both lines are added as Normal without any comparison; if the status test
                    // never ran, rawStatusPacket is null and neither branch reports anything.
                    Vista.SystemManager.Cricket.LE.Packets.CPStatusPacket cp = (Vista.SystemManager.Cricket.LE.Packets.CPStatusPacket)rawStatusPacket;
                    source.LastTestRunInfo.Add(string.Format("CPLD Version: {0}.{1}", cp.CPLDRevision, cp.CPLDBuild), DiagnosticStatus.Normal);
                    source.LastTestRunInfo.Add(string.Format("Power Version: {0}.{1}", cp.ZM7308Revision, cp.ZM7308Build), DiagnosticStatus.Normal);
                }
                else if (rawStatusPacket is Vista.SystemManager.Cricket.SharedPackets.XPStatusPacket)
                {
                    // The shared XP status packet exposes the same revision and build fields, so
                    // it is reported the same way.
                    Vista.SystemManager.Cricket.SharedPackets.XPStatusPacket cp = (Vista.SystemManager.Cricket.SharedPackets.XPStatusPacket)rawStatusPacket;
                    source.LastTestRunInfo.Add(string.Format("CPLD Version: {0}.{1}", cp.CPLDRevision, cp.CPLDBuild), DiagnosticStatus.Normal);
                    source.LastTestRunInfo.Add(string.Format("Power Version: {0}.{1}", cp.ZM7308Revision, cp.ZM7308Build), DiagnosticStatus.Normal);
                }
            }


            public const int MaxTemperatureInCelsius = 80;
        #endregion
    }
}
