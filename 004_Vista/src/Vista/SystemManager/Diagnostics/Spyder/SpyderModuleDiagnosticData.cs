/*
 * Runs diagnostics on one Spyder module, addressed by frame and port, using its ident packet and a
 * status packet fetched over the HAL's USB link. collectStatusPacketRun fills the status packet,
 * and for frame 0 port 0 it also publishes that packet in a static field shared by every instance,
 * so output modules can compare against the control board. resetErrorCounters collects a fresh
 * packet and snapshots the link error, boot and loop counters as baselines, and the SATA and
 * firmware-execution tests report against them. The temperature, calibration, SATA and
 * firmware-execution tests read the last collected packet, so a collection must run before them.
 */
using System;
using System.Collections.Generic;
using Vista.HAL;
using Vista.HAL.Spider;

namespace Vista.SystemManager.Diagnostics.Spyder
{
    [Serializable]
    public class SpyderModuleDiagnosticData : ModuleDiagnosticData
    {
        #region Class Members
        /// <summary>
        /// Static, so it is shared by every instance; only the instance at frame 0, port 0 sets it,
        /// and it becomes null if that module's packet is not a ControlStatusPacket.
        /// </summary>
        protected static ControlStatusPacket masterControlStatusPacket;
        /// <summary>
        /// Stays null until the first collection run. After that the same object is refilled on
        /// every collection.
        /// </summary>
        protected StatusPacket statusPacket;
        protected SpyderIdentPacket identPacket;

        protected int framePeriod;
        /// <summary>
        /// Baseline MGT receive error counts, taken by resetErrorCounters; each stays 0 until that
        /// runs.
        /// </summary>
        protected int mgtRXError1;
        protected int mgtRXError2;
        protected int mgtRXError3;
        protected int mgtRXError4;
        protected int mgtRXError5;
        protected int mgtRXError6;
        protected int mgtRXError7;
        protected int mgtRXError8;
        /// <summary>
        /// Baseline boot counts, compared with the packet's current counts to detect restarts.
        /// </summary>
        protected int ppc0Boot;
        protected int ppc1Boot;

        /// <summary>
        /// Loop counts seen on the previous firmware-execution run. They are also set by
        /// resetErrorCounters.
        /// </summary>
        protected int ppc0LoopCount;
        protected int ppc1LoopCount;

        private int frameID;
        private int portID;
        /// <summary>
        /// Threshold compared against the raw LocalTemp value, not against the Fahrenheit figure
        /// that the temperature test reports.
        /// </summary>
        private int maxLocalTemp = 66;
        #endregion

        #region Public Properties
        public int MaxTemperature
        {
            get { return this.maxLocalTemp; }
        }
        /// <summary>
        /// Returns -1 until a status packet exists, so callers can tell "not collected" apart from
        /// a real reading.
        /// </summary>
        public int Temperature
        {
            get
            {
                if (this.statusPacket != null)
                    return this.statusPacket.LocalTemp;

                return -1;
            }
        }
        /// <summary>
        /// Falls back to Control8x when no ident packet was supplied, which also sets what Name
        /// reports.
        /// </summary>
        public ModuleType SpyderModuleType
        {
            get
            {
                if (this.identPacket != null)
                {
                    return this.identPacket.ModType;
                }
                
                return ModuleType.Control8x;
            }
        }
        public override int PortID
        {
            get { return this.portID; }
        }
        /// <summary>
        /// Returns the port number, so slot and port are the same value for these modules.
        /// </summary>
        public override int SlotID
        {
            get { return this.portID; }
        }
        public override int FrameID
        {
            get
            {
                return this.frameID;
            }
        }
        public override string Name
        {
            get
            {
                return this.SpyderModuleType.ToString();
            }
        }
        #endregion

        #region Constructors

        public SpyderModuleDiagnosticData(int frameID, int portID, SpyderIdentPacket identPacket)
        {
            this.frameID = frameID;
            this.portID = portID;
            this.identPacket = identPacket;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Returns null when sys is null or its HAL is not a HALSpider; otherwise returns that
        /// HAL's USB object.
        /// </summary>
        protected SpiderUSB getUSB(SystemMgr sys)
        {
            if (sys == null)
                return null;

            HALSpider hal = sys.HAL as HALSpider;

            if (hal == null)
                return null;

            return hal.USB;
        }
        /// <summary>
        /// Runs the CollectInformation tests, which registers the status refresh here, and then
        /// records the fresh counters as baselines. Later SATA and restart reports are therefore
        /// differences since this call. Returns false and leaves the old baselines in place if
        /// collection fails, if no packet exists, or if an exception is thrown; exceptions are
        /// traced as warnings.
        /// </summary>
        protected override bool resetErrorCounters(SystemMgr sys)
        {
            try
            {
                bool success = this.runTestsInCategory(TestCategory.CollectInformation, sys, RunMode.Both);
                if (!success)
                    return false;

                if (this.statusPacket == null)
                    return false;

                this.mgtRXError1 = this.statusPacket.MGT1RX_ErrorCount;
                this.mgtRXError2 = this.statusPacket.MGT2RX_ErrorCount;
                this.mgtRXError3 = this.statusPacket.MGT3RX_ErrorCount;
                this.mgtRXError4 = this.statusPacket.MGT4RX_ErrorCount;
                this.mgtRXError5 = this.statusPacket.MGT5RX_ErrorCount;
                this.mgtRXError6 = this.statusPacket.MGT6RX_ErrorCount;
                this.mgtRXError7 = this.statusPacket.MGT7RX_ErrorCount;
                this.mgtRXError8 = this.statusPacket.MGT8RX_ErrorCount;
                this.ppc0Boot = statusPacket.PPC0_BootCount;
                this.ppc1Boot = statusPacket.PPC1_BootCount;

                this.ppc0LoopCount = statusPacket.PPC0_LoopCount;
                this.ppc1LoopCount = statusPacket.PPC1_LoopCount;

                return true;
            }
            catch (Exception ex)
            {
                Vista.Diagnostics.TraceQueue.Trace("Exception clearing diagnostic data: " + ex.Message, Vista.Diagnostics.TracingLevel.Warning, this);
            }

            return false;
        }

        /// <summary>
        /// Virtual so subclasses can supply a more specific packet type. collectStatusPacketRun
        /// calls it once, when it first needs a packet.
        /// </summary>
        protected virtual StatusPacket createStatusPacket()
        {
            return new StatusPacket();
        }
        #endregion

        #region Test Run Handlers

        #region Base Class Tests
        /// <summary>
        /// Registers seven tests. The status refresh is the only one in the CollectInformation
        /// category and runs in both modes. The other six are real-time checks that rely on the
        /// ident packet or on the collected status packet.
        /// </summary>
        protected override void initializeTestDefinitions(List<TestDefinition> tests)
        {
            TestDefinition testDef;
            string description;

            description = "Retrieves status information from the module being tested.";
            testDef = new TestDefinition(DiagnosticType.StatusRefresh, RunMode.Both, description, new TestRunHandler(this.collectStatusPacketRun), TestCategory.CollectInformation);
            tests.Add(testDef);

            //Temperature Test
            description = "Monitors temperature sensors available on the board, and alerts of overheating conditions.";
            testDef = new TestDefinition(DiagnosticType.Temperature, RunMode.RealTime, description, new TestRunHandler(this.temperatureTestRun));
            tests.Add(testDef);

            //Sata Link Test
            description = "Monitors each of the module's SATA connectors for receive failures, indicating communication issues between boards.";
            testDef = new TestDefinition(DiagnosticType.VideoConnection, RunMode.RealTime, description, new TestRunHandler(this.sataLinkTestRun));
            tests.Add(testDef);
            
            //Firmware Test
            description = "Monitors the module's FPGA for unexpected module resets or non-incrementing loop counters.";
            testDef = new TestDefinition(DiagnosticType.FirmwareExecution, RunMode.RealTime, description, new TestRunHandler(ppcRunningTestRun));
            tests.Add(testDef);

            //Firmware Version Mismatch
            description = "Checks to ensure module firmware is running expected version.";
            testDef = new TestDefinition(DiagnosticType.FirmwareMatch, RunMode.RealTime, description, new TestRunHandler(this.firmwareVersionTest));
            tests.Add(testDef);

            //Ensure no "control board" in slot other than 0
            description = "Ensures a module is not identified as a control board in a non-zero slot.";
            testDef = new TestDefinition(DiagnosticType.ModuleType, RunMode.RealTime, description, new TestRunHandler(this.moduleTypeTestRun));
            tests.Add(testDef);

            //Calibration Eeprom
            description = "Ensures calibration packet was loaded from onboard EEPROM on startup.";
            testDef = new TestDefinition(DiagnosticType.Calibration, RunMode.RealTime, description, new TestRunHandler(this.calibrationLoadTestRun));
            tests.Add(testDef);
        }

        /// <summary>
        /// Port 0 must hold a Control8x module and every other port must not. For example, a
        /// Control8x in port 3 gives a Warning, and so does a non-control module in port 0.
        /// </summary>
        protected void moduleTypeTestRun(TestDefinition source, object state)
        {
            if (this.identPacket == null)
            {
                source.LastTestRunInfo.Add("Unable to test: Ident packet is null", DiagnosticStatus.Unknown);
                return;
            }
            DiagnosticStatus status = DiagnosticStatus.Normal;

            if (this.portID == 0)
            {
                if (this.identPacket.ModType != HAL.ModuleType.Control8x)
                    status = DiagnosticStatus.Warning;
            }
            else
            {
                if (this.identPacket.ModType == HAL.ModuleType.Control8x)
                    status = DiagnosticStatus.Warning;
            }

            source.LastTestRunInfo.Add("Module in Port: " + this.identPacket.ModType, status);
        }

        /// <summary>
        /// Builds the expected firmware file name from the ident packet's module type and hardware
        /// version, then compares its version fields against what the module reports.
        /// </summary>
        protected void firmwareVersionTest(TestDefinition source, object state)
        {
            if (this.identPacket == null)
            {
                source.LastTestRunInfo.Add("Unable to test: Ident packet is null", DiagnosticStatus.Unknown);
                return;
            }
            SystemMgr sys = state as SystemMgr;

            if (sys == null)
            {
                source.LastTestRunInfo.Add("Unable to test: SystemMgr is null", DiagnosticStatus.Unknown);
                return;
            }
            HALSpider hal = sys.HAL as HALSpider;

            if (hal == null)
            {
                source.LastTestRunInfo.Add("Unable to test: HAL is null", DiagnosticStatus.Unknown);
                return;
            }

            // 'F' and the trailing 0 are passed through to the HAL unchanged.
            string file = hal.GetBinaryFileName(this.identPacket.ModType, 'F', this.identPacket.HardwareVersion, 0);

            if (string.IsNullOrEmpty(file))
            {
                source.LastTestRunInfo.Add("Failed to get file name", DiagnosticStatus.Unknown);
                return;
            }
            // Removes any directory part so that underscores in folder names cannot affect the
            // split.
            file = System.IO.Path.GetFileName(file);

            //File is in format: ModType_Major_Minor_Release.bit
            string[] splitVals = file.Split('_');

            if (splitVals == null || splitVals.Length < 3)
            {
                source.LastTestRunInfo.Add("Failed to parse file", DiagnosticStatus.Unknown);
                return;
            }

            int major;
            int minor;
            // For "Mod_3_12_0.bit" this gives major 3 and minor 12. A name like "Mod_3_12.bit"
            // leaves "12.bit" in the third field, which fails to parse.
            if (!int.TryParse(splitVals[1], out major) || !int.TryParse(splitVals[2], out minor))
            {
                source.LastTestRunInfo.Add("Failed to parse version info", DiagnosticStatus.Unknown);
                return;
            }

            DiagnosticStatus status = DiagnosticStatus.NotRun;

            // Major is compared with the virtual hardware version and minor with the firmware
            // version; both must match for Normal.
            if (this.identPacket.FirmwareVersion == minor && this.identPacket.VirtualHardwareVersion == major)
                status = DiagnosticStatus.Normal;
            else
                status = DiagnosticStatus.Warning;

            string msg = string.Format("Expected: {0}.{1}  Actual: {2}.{3}", 
                                        major, minor, 
                                        this.identPacket.VirtualHardwareVersion, this.identPacket.FirmwareVersion);
            source.LastTestRunInfo.Add(msg, status);
        }

        /// <summary>
        /// Checks that each processor is still looping and has not rebooted. The labels are
        /// 1-based: "PPC 1" reports the PPC0 fields.
        /// </summary>
        protected void ppcRunningTestRun(TestDefinition source, object state)
        {
            if (this.statusPacket == null)
            {
                source.LastTestRunInfo.Add("Unable to run test: Status packet is null", DiagnosticStatus.Warning);
                return;
            }

            if (this.identPacket == null)
            {
                source.LastTestRunInfo.Add("Unable to run test: Ident packet is null", DiagnosticStatus.Warning);
            }
            else
            {
                // Warns when the loop count has not changed since the last run. Counts of 500 on
                // one run and 500 again on the next give a Warning.
                source.LastTestRunInfo.Add("PPC 1 Loop(s): " + this.statusPacket.PPC0_LoopCount, this.statusPacket.PPC0_LoopCount == this.ppc0LoopCount ? DiagnosticStatus.Warning : DiagnosticStatus.Normal);
                // Any difference from the boot count baseline is reported as a restart and gives a
                // Warning, for example a baseline of 2 and a current count of 3.
                source.LastTestRunInfo.Add("PPC 1 Restart(s): " + (this.statusPacket.PPC0_BootCount - this.ppc0Boot), this.statusPacket.PPC0_BootCount == this.ppc0Boot ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);

                // The second processor is not reported for OutputDX4 modules. Its loop count is
                // always reported as Normal.
                if (identPacket.ModType != ModuleType.OutputDX4)
                {
                    source.LastTestRunInfo.Add("PPC 2 Loop(s): " + this.statusPacket.PPC1_LoopCount, DiagnosticStatus.Normal);
                    source.LastTestRunInfo.Add("PPC 2 Restart(s): " + (this.statusPacket.PPC1_BootCount - this.ppc1Boot), this.statusPacket.PPC1_BootCount == this.ppc1Boot ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);
                }
            }

            // These are stored even when the ident packet is null, so the next run compares
            // against this run.
            this.ppc0LoopCount = statusPacket.PPC0_LoopCount;
            this.ppc1LoopCount = statusPacket.PPC1_LoopCount;
        }

        /// <summary>
        /// Each link reports errors since the baseline and warns once the absolute difference
        /// reaches 100. With a baseline of 40, a count of 139 is Normal and 140 is a Warning.
        /// </summary>
        protected void sataLinkTestRun(TestDefinition source, object state)
        {
            if (this.statusPacket == null)
            {
                source.LastTestRunInfo.Add("Unable to test: Status packet is null", DiagnosticStatus.Unknown);
                return;
            }

            source.LastTestRunInfo.Add("Link 1 Checksum Warnings: " + (this.statusPacket.MGT1RX_ErrorCount - this.mgtRXError1), Math.Abs(this.statusPacket.MGT1RX_ErrorCount - this.mgtRXError1) < 100 ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);
            source.LastTestRunInfo.Add("Link 2 Checksum Warnings: " + (this.statusPacket.MGT2RX_ErrorCount - this.mgtRXError2), Math.Abs(this.statusPacket.MGT2RX_ErrorCount - this.mgtRXError2) < 100 ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);
            source.LastTestRunInfo.Add("Link 3 Checksum Warnings: " + (this.statusPacket.MGT3RX_ErrorCount - this.mgtRXError3), Math.Abs(this.statusPacket.MGT3RX_ErrorCount - this.mgtRXError3) < 100 ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);
            source.LastTestRunInfo.Add("Link 4 Checksum Warnings: " + (this.statusPacket.MGT4RX_ErrorCount - this.mgtRXError4), Math.Abs(this.statusPacket.MGT4RX_ErrorCount - this.mgtRXError4) < 100 ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);
            source.LastTestRunInfo.Add("Link 5 Checksum Warnings: " + (this.statusPacket.MGT5RX_ErrorCount - this.mgtRXError5), Math.Abs(this.statusPacket.MGT5RX_ErrorCount - this.mgtRXError5) < 100 ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);
            source.LastTestRunInfo.Add("Link 6 Checksum Warnings: " + (this.statusPacket.MGT6RX_ErrorCount - this.mgtRXError6), Math.Abs(this.statusPacket.MGT6RX_ErrorCount - this.mgtRXError6) < 100 ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);
            source.LastTestRunInfo.Add("Link 7 Checksum Warnings: " + (this.statusPacket.MGT7RX_ErrorCount - this.mgtRXError7), Math.Abs(this.statusPacket.MGT7RX_ErrorCount - this.mgtRXError7) < 100 ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);
            source.LastTestRunInfo.Add("Link 8 Checksum Warnings: " + (this.statusPacket.MGT8RX_ErrorCount - this.mgtRXError8), Math.Abs(this.statusPacket.MGT8RX_ErrorCount - this.mgtRXError8) < 100 ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);
        }

        protected void collectStatusPacketRun(TestDefinition source, object state)
        {
            try
            {
                // The packet is created before the checks on sys and the HAL, so it exists even
                // when collection then fails.
                if (this.statusPacket == null)
                    this.statusPacket = createStatusPacket();
                SystemMgr sys = state as SystemMgr;
                if (sys == null)
                {
                    source.LastTestRunInfo.Add("Unable to Collect: SystemMgr is null", DiagnosticStatus.Error);
                    return;
                }
                HALSpider hal = sys.HAL as HALSpider;
                if (hal == null || hal.USB == null)
                {
                    source.LastTestRunInfo.Add("Unable to Collect: HAL is null", DiagnosticStatus.Error);
                    return;
                }

                // Fills the existing packet in place. Failure is only a Warning, and the packet
                // keeps whatever it held before.
                bool success = hal.USB.GetPacket(this.statusPacket, this.frameID, this.portID, PacketType.Status, 0, 0, 0);

                DiagnosticStatus status = success ? DiagnosticStatus.Normal : DiagnosticStatus.Warning;
                source.LastTestRunInfo.Add("Status packet retrieve: " + (status == DiagnosticStatus.Normal ? "Success" : "Failure"), status);

                // Publishes the control board's packet for output modules' frame-period
                // comparison. This is done even when retrieval failed.
                if (this.frameID == 0 && this.portID == 0)
                    SpyderModuleDiagnosticData.masterControlStatusPacket = this.statusPacket as ControlStatusPacket;
            }
            catch (Exception ex)
            {
                Vista.Diagnostics.TraceQueue.Trace("Exception collecting status packet: " + ex.Message, Vista.Diagnostics.TracingLevel.Warning, this);
                source.LastTestRunInfo.Add("Unable to Collect: Exception", DiagnosticStatus.Error);
                return;
            }
        }

        /// <summary>
        /// LocalTemp is converted with F = C × 9/5 + 32 and rounded, so 66 is shown as 151F
        /// (150.8). The warning uses the raw value, so 67 (153F) warns and 66 does not.
        /// </summary>
        protected void temperatureTestRun(TestDefinition source, object state)
        {
            I2CTestResult i2cStatus = this.statusPacket.EepromICTest;

            string message = "Communication Test: " + i2cStatus.ToString();
            DiagnosticStatus status = i2cStatus == I2CTestResult.Passed ? DiagnosticStatus.Normal : DiagnosticStatus.Warning;
            source.LastTestRunInfo.Add(message, status);

            string actual = (Math.Round((double)(this.statusPacket.LocalTemp * 9.0F / 5.0F + 32.0F), 0)).ToString() + "F";
            string localText = "Local Temperature: " + actual;
            DiagnosticStatus localStatus = this.statusPacket.LocalTemp > this.maxLocalTemp ? DiagnosticStatus.Warning : DiagnosticStatus.Normal;
            source.LastTestRunInfo.Add(localText, localStatus);
        }

        /// <summary>
        /// Reports the EEPROM communication result and the hardware version. Only a hardware
        /// version of 1 is treated as Normal.
        /// </summary>
        protected void calibrationLoadTestRun(TestDefinition source, object state)
        {
            I2CTestResult i2cStatus = this.statusPacket.EepromICTest;
            string message = "Communication Test: " + i2cStatus;
            DiagnosticStatus status = i2cStatus == I2CTestResult.Passed ? DiagnosticStatus.Normal : DiagnosticStatus.Warning;
            source.LastTestRunInfo.Add(message, status);

            if (this.identPacket == null)
            {
                source.LastTestRunInfo.Add("HW Version: <Unknown>", DiagnosticStatus.Warning);
            }
            else
            {
                source.LastTestRunInfo.Add("HW Version: " + this.identPacket.HardwareVersion, 
                    this.identPacket.HardwareVersion == 1 ? DiagnosticStatus.Normal : DiagnosticStatus.Warning);
            }
        }
        #endregion
        #endregion
        #region Overridden Members
        /// <summary>
        /// Produces text such as "Port 3 (Unknown)" when no ident packet is present.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Port {0} ({1})", this.portID, this.identPacket == null ? "Unknown" : this.identPacket.ModType.ToString());
        }
        #endregion
    }
}
