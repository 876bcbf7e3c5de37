/*
 * Runs self-tests on one channel module. The constructor records the module type and channel, then
 * calls CreateElements. CreateElements fills icMultiResult with named sub-results in a fixed order
 * and registers the frame-buffer loopback handlers and one IC communication handler that suit that
 * type. BeforeTesting and AfterTesting switch channel monitoring off and back on around a run.
 * Each IC handler starts a test through the status packet, polls until the device clears it, then
 * counts results by list position, so the order in CreateElements and the indices in each handler
 * must stay in step. The frame-buffer handlers share nextType but each keeps its own row counter.
 */
using System;
using Vista.SystemManager.Cricket;
using Vista.HAL;
using Vista.HAL.Spider;
using Vista.SystemManager.Spider.TestModules;

namespace Vista.SystemManager.TestModules
{
    public class TestModuleChannel : TestModuleSpiderBoard
    {
        /// <summary>
        /// Pattern shared by all four frame-buffer handlers. Each call advances it before use, so
        /// the first loopback runs the member whose value follows OnOff, or RampUp if no member has
        /// that value. Enum.IsDefined checks values, not declaration order, so a gap in the
        /// numbering sends the cycle back to RampUp at that gap. Because it is shared, alternating
        /// frameBuffer0 and frameBuffer1 gives each buffer only every other pattern.
        /// </summary>
        public FBTestType nextType = FBTestType.OnOff;
        /// <summary>
        /// Chooses which sub-results and elements CreateElements builds; the constructor always
        /// overwrites this Input default.
        /// </summary>
        private ModuleType type = ModuleType.Input;

        public TestModuleChannel(string name, Vista.HAL.ModuleType type, int portID, IDataIOChannel channel, Vista.HAL.Spider.HALSpider hal)
            : base(name, portID, channel, hal)
        {
            // Must be set before CreateElements runs, since every branch there tests it.
            this.type = type;
            this.PortID = portID;
            this.channel = channel;
            this.hal = hal;
            // Called last so that type, channel and hal are already in place when the elements are
            // built.
            CreateElements();
        }

        /// <summary>
        /// Together with AfterTesting, this is meant to bracket a test run: monitoring stays
        /// disabled for the whole run and is re-enabled afterwards.
        /// </summary>
        public override void BeforeTesting()
        {
            // A null channel skips the call here and in AfterTesting, so neither method throws for
            // a module without a channel.
            if (this.channel != null)
                this.channel.MonitorDisable(true);
        }

        public override void AfterTesting()
        {
            // Undoes the MonitorDisable(true) from BeforeTesting.
            if (this.channel != null)
                this.channel.MonitorDisable(false);
        }

        #region TestModuleSpiderBoard

        /// <summary>
        /// Builds icMultiResult in a fixed order that the IC handlers index by position. Indices
        /// 0–11 are shared. Input adds 12–14, for 15 in all. Output adds DVI-A/B at 12–23 and
        /// Serializer at 24, for 25. OutputDX4 adds DVI-A/B at 12–23 and DVI-C/D at 24–35, for 36.
        /// Any other type gets only the 12 shared results and no test elements.
        /// </summary>
        public override void CreateElements()
        {
            this.icMultiResult.Add(new TestResult("Temp Bus Ready"));
            this.icMultiResult.Add(new TestResult("Temp Mfg ID"));
            this.icMultiResult.Add(new TestResult("Temp Read/Write"));
            this.icMultiResult.Add(new TestResult("One Wire Bus Ready"));
            this.icMultiResult.Add(new TestResult("One Wire Read"));
            this.icMultiResult.Add(new TestResult("One Wire Read/Write"));
            this.icMultiResult.Add(new TestResult("Prom Device Count"));
            this.icMultiResult.Add(new TestResult("Prom Read 0"));
            this.icMultiResult.Add(new TestResult("Prom Read 1"));
            this.icMultiResult.Add(new TestResult("PLL Bus Ready"));
            this.icMultiResult.Add(new TestResult("PLL Read"));
            this.icMultiResult.Add(new TestResult("PLL Read/Write"));

            // Input gets three IC results at 12–14, loopbacks on buffers 0 and 1, and inputICTest
            // reporting into the shared list.
            if (this.type == ModuleType.Input)
            {
                this.icMultiResult.Add(new TestResult("Deserializer Read/Write"));
                this.icMultiResult.Add(new TestResult("Motion Processor Read/Write"));
                this.icMultiResult.Add(new TestResult("Deinterlacer Read/Write"));

                // AddElement keeps each handler as a TestElementHandler, so its bool result
                // becomes the element's pass or fail.
                this.AddElement("Frame Buffer 0 Loopback", new TestElementHandler(this.frameBuffer0));
                this.AddElement("Frame Buffer 1 Loopback", new TestElementHandler(this.frameBuffer1));
                // The IC element receives icMultiResult itself, so the counts that inputICTest
                // raises on that list are the element's sub-results.
                this.AddElement("FPGA - IC Communication", new TestElementHandler(this.inputICTest), this.icMultiResult);
            }

            // Both output types get DVI-A/B at indices 12–23 before the type-specific entries
            // below.
            if (this.type == ModuleType.OutputDX4 || this.type == ModuleType.Output)
            {
                this.icMultiResult.Add(new TestResult("DVI-A Master Bus Ready"));
                this.icMultiResult.Add(new TestResult("DVI-A Master Read"));
                this.icMultiResult.Add(new TestResult("DVI-A Master Read/Write"));
                this.icMultiResult.Add(new TestResult("DVI-A Slave Bus Ready"));
                this.icMultiResult.Add(new TestResult("DVI-A Slave Read"));
                this.icMultiResult.Add(new TestResult("DVI-A Slave Read/Write"));
                this.icMultiResult.Add(new TestResult("DVI-B Master Bus Ready"));
                this.icMultiResult.Add(new TestResult("DVI-B Master Read"));
                this.icMultiResult.Add(new TestResult("DVI-B Master Read/Write"));
                this.icMultiResult.Add(new TestResult("DVI-B Slave Bus Ready"));
                this.icMultiResult.Add(new TestResult("DVI-B Slave Read"));
                this.icMultiResult.Add(new TestResult("DVI-B Slave Read/Write"));

                // OutputDX4 appends DVI-C/D at 24–35 and registers four loopbacks, one per frame
                // buffer 0–3.
                if (this.type == ModuleType.OutputDX4)
                {
                    this.icMultiResult.Add(new TestResult("DVI-C Master Bus Ready"));
                    this.icMultiResult.Add(new TestResult("DVI-C Master Read"));
                    this.icMultiResult.Add(new TestResult("DVI-C Master Read/Write"));
                    this.icMultiResult.Add(new TestResult("DVI-C Slave Bus Ready"));
                    this.icMultiResult.Add(new TestResult("DVI-C Slave Read"));
                    this.icMultiResult.Add(new TestResult("DVI-C Slave Read/Write"));
                    this.icMultiResult.Add(new TestResult("DVI-D Master Bus Ready"));
                    this.icMultiResult.Add(new TestResult("DVI-D Master Read"));
                    this.icMultiResult.Add(new TestResult("DVI-D Master Read/Write"));
                    this.icMultiResult.Add(new TestResult("DVI-D Slave Bus Ready"));
                    this.icMultiResult.Add(new TestResult("DVI-D Slave Read"));
                    this.icMultiResult.Add(new TestResult("DVI-D Slave Read/Write"));

                    this.AddElement("Frame Buffer 0 Loopback", new TestElementHandler(this.frameBuffer0));
                    this.AddElement("Frame Buffer 1 Loopback", new TestElementHandler(this.frameBuffer1));
                    this.AddElement("Frame Buffer 2 Loopback", new TestElementHandler(this.frameBuffer2));
                    this.AddElement("Frame Buffer 3 Loopback", new TestElementHandler(this.frameBuffer3));
                    this.AddElement("FPGA - IC Communication", new TestElementHandler(this.outputDX4ICTest), this.icMultiResult);
                }

                // Output appends Serializer at index 24, which outputICTest fills from its GS1532
                // field, and has a single loopback on buffer 0.
                if (this.type == ModuleType.Output)
                {
                    this.icMultiResult.Add(new TestResult("Serializer Read/Write"));
                    this.AddElement("Frame Buffer 0 Loopback", new TestElementHandler(this.frameBuffer0));
                    this.AddElement("FPGA - IC Communication", new TestElementHandler(this.outputICTest), this.icMultiResult);
                }
            }
        }

        #endregion

        #region Test Elements

        /// <summary>
        /// Row of buffer 0 used by the next loopback. Example: at 2047 the call tests row 2047 and
        /// leaves 2048, and the next call resets it to 0, so rows 0–2047 are visited in turn.
        /// </summary>
        int FB0Row = 0;
        /// <summary>
        /// Returns false at once without a USB link. Otherwise it advances the shared pattern and
        /// runs one loopback on buffer 0 at the current row. It passes 0 and 2048 through
        /// unchanged, and the element's result is whatever FrameBufferTest returns.
        /// </summary>
        private bool frameBuffer0()
        {
            if (this.USB == null)
                return false;

            // The wrap is checked before use, so the counter can rest at 2048 between calls but
            // that row is never tested.
            if (FB0Row >= 2048)
                FB0Row = 0;

            // Move the next test type one higher, cycle around.
            if (Enum.IsDefined(typeof(FBTestType), (FBTestType)((int)nextType + 1)))
                nextType = (FBTestType)((int)nextType + 1);
            else
                nextType = FBTestType.RampUp;

            // The post-increment tests the current row and leaves the counter pointing at the next
            // row for the following call.
            return DataIOProcessor.FrameBufferTest(this.USB, channel, 0, FB0Row++, 0, 2048, nextType);
        }

        /// <summary>
        /// Row counter for buffer 1; it wraps at 2048 like FB0Row.
        /// </summary>
        int FB1Row = 0;
        /// <summary>
        /// Same steps as frameBuffer0, on buffer 1. Its pattern depends on how many other loopbacks
        /// have run since its last call, because nextType is shared.
        /// </summary>
        private bool frameBuffer1()
        {
            if (this.USB == null)
                return false;

            if (FB1Row >= 2048)
                FB1Row = 0;

            // Move the next test type one higher, cycle around.
            if (Enum.IsDefined(typeof(FBTestType), (FBTestType)((int)nextType + 1)))
                nextType = (FBTestType)((int)nextType + 1);
            else
                nextType = FBTestType.RampUp;

            return DataIOProcessor.FrameBufferTest(this.USB, channel, 1, FB1Row++, 0, 2048, nextType);
        }

        /// <summary>
        /// Row counter for buffer 2; only OutputDX4 registers a handler that uses it.
        /// </summary>
        int FB2Row = 0;
        /// <summary>
        /// Same steps as frameBuffer0, on buffer 2.
        /// </summary>
        private bool frameBuffer2()
        {
            if (this.USB == null)
                return false;

            if (FB2Row >= 2048)
                FB2Row = 0;

            // Move the next test type one higher, cycle around.
            if (Enum.IsDefined(typeof(FBTestType), (FBTestType)((int)nextType + 1)))
                nextType = (FBTestType)((int)nextType + 1);
            else
                nextType = FBTestType.RampUp;

            return DataIOProcessor.FrameBufferTest(this.USB, channel, 2, FB2Row++, 0, 2048, nextType);
        }

        /// <summary>
        /// Row counter for buffer 3; only OutputDX4 registers a handler that uses it.
        /// </summary>
        int FB3Row = 0;
        /// <summary>
        /// Same steps as frameBuffer0, on buffer 3.
        /// </summary>
        private bool frameBuffer3()
        {
            if (this.USB == null)
                return false;

            if (FB3Row >= 2048)
                FB3Row = 0;

            // Move the next test type one higher, cycle around.
            if (Enum.IsDefined(typeof(FBTestType), (FBTestType)((int)nextType + 1)))
                nextType = (FBTestType)((int)nextType + 1);
            else
                nextType = FBTestType.RampUp;

            return DataIOProcessor.FrameBufferTest(this.USB, channel, 3, FB3Row++, 0, 2048, nextType);
        }

        /// <summary>
        /// IC test for Output modules; it fills the 25 results that CreateElements builds for that
        /// type.
        /// </summary>
        private bool outputICTest()
        {
            if (this.USB == null)
                return false;

            // Frame and port come from the channel, not from this module's PortID field.
            int frame = this.channel.FrameID;
            int port = this.channel.PortID;
            Vista.HAL.Spider.OutputStatusPacket packet = new Vista.HAL.Spider.OutputStatusPacket();

            // Reads the current status first, so the write below sends back every other field as
            // it was just read, with only the test-control field changed.
            if (this.USB.GetPacket(packet, frame, port, PacketType.Status) == false)
                return false;

            // Puts the start value into the test-control field; the loop below treats a read-back
            // of 0 as the test having finished.
            packet.ICTest_TestControl = 0xec02;

            if (this.USB.WritePacket(packet, frame, port, PacketType.Status) == false)
                return false;

            // Polling budget. Reads 1 to 4 that come back non-zero each count down and sleep 100
            // ms. A fifth non-zero read reaches 0 and returns false, so the wait is at most about
            // 400 ms plus transfer time.
            int waitCount = 5;
            while (true)
            {
                bool result = this.USB.GetPacket(packet, frame, port, PacketType.Status);

                // A failed read, like a write failure or a timeout, returns before any counter
                // changes, so an aborted run adds neither RunCount nor ErrorCount.
                if (result == false)
                    return false;

                // The device has cleared the field, so the result fields read with it are used
                // below.
                if (packet.ICTest_TestControl == 0)
                    break;

                waitCount--;
                if (waitCount <= 0)
                    return false;

                System.Threading.Thread.Sleep(100);
            }

            // Increase the run counters for all elements.
            foreach (TestResult tr in this.icMultiResult)
                tr.RunCount++;

            // Increase the error counters for the failed tests.
            if (packet.ICTEST_Temp_BusReady == false) this.icMultiResult[0].ErrorCount++;
            // Each failed flag adds one error at the index its result holds in CreateElements.
            // Reordering either list would charge errors to the wrong name.
            if (packet.ICTEST_Temp_MfgID == false) this.icMultiResult[1].ErrorCount++;
            if (packet.ICTEST_Temp_ReadWrite == false) this.icMultiResult[2].ErrorCount++;

            if (packet.ICTEST_OneWire_BusReady == false) this.icMultiResult[3].ErrorCount++;
            if (packet.ICTEST_OneWire_Read == false) this.icMultiResult[4].ErrorCount++;
            if (packet.ICTEST_OneWire_ReadWrite == false) this.icMultiResult[5].ErrorCount++;

            if (packet.ICTEST_Prom_DeviceCount == false) this.icMultiResult[6].ErrorCount++;
            if (packet.ICTEST_Prom_Read0 == false) this.icMultiResult[7].ErrorCount++;
            if (packet.ICTEST_Prom_Read1 == false) this.icMultiResult[8].ErrorCount++;

            // The fields named 1523 feed the results named PLL at indices 9–11; the link is by
            // index only.
            if (packet.ICTEST_1523_BusReady == false) this.icMultiResult[9].ErrorCount++;
            if (packet.ICTEST_1523_Read == false) this.icMultiResult[10].ErrorCount++;
            if (packet.ICTEST_1523_ReadWrite == false) this.icMultiResult[11].ErrorCount++;

            // DVI-A and DVI-B fields fill indices 12–23, the same order CreateElements adds them.
            if (packet.ICTEST_DVIAMaster_BusReady == false) this.icMultiResult[12].ErrorCount++;
            if (packet.ICTEST_DVIAMaster_Read == false) this.icMultiResult[13].ErrorCount++;
            if (packet.ICTEST_DVIAMaster_ReadWrite == false) this.icMultiResult[14].ErrorCount++;

            if (packet.ICTEST_DVIASlave_BusReady == false) this.icMultiResult[15].ErrorCount++;
            if (packet.ICTEST_DVIASlave_Read == false) this.icMultiResult[16].ErrorCount++;
            if (packet.ICTEST_DVIASlave_ReadWrite == false) this.icMultiResult[17].ErrorCount++;

            if (packet.ICTEST_DVIBMaster_BusReady == false) this.icMultiResult[18].ErrorCount++;
            if (packet.ICTEST_DVIBMaster_Read == false) this.icMultiResult[19].ErrorCount++;
            if (packet.ICTEST_DVIBMaster_ReadWrite == false) this.icMultiResult[20].ErrorCount++;

            if (packet.ICTEST_DVIBSlave_BusReady == false) this.icMultiResult[21].ErrorCount++;
            if (packet.ICTEST_DVIBSlave_Read == false) this.icMultiResult[22].ErrorCount++;
            if (packet.ICTEST_DVIBSlave_ReadWrite == false) this.icMultiResult[23].ErrorCount++;

            // The GS1532 field counts against index 24, the Serializer Read/Write entry that only
            // Output adds.
            if (packet.ICTEST_GS1532_ReadWrite == false) this.icMultiResult[24].ErrorCount++;

            // Returns true even if sub-tests failed. Failures show only in the ErrorCount values;
            // false means the handshake itself did not complete.
            return true;
        }

        /// <summary>
        /// Same handshake as outputICTest, using OutputDX4StatusPacket. It fills all 36 results
        /// built for OutputDX4.
        /// </summary>
        private bool outputDX4ICTest()
        {
            if (this.USB == null)
                return false;

            int frame = this.channel.FrameID;
            int port = this.channel.PortID;
            Vista.HAL.Spider.OutputDX4StatusPacket packet = new Vista.HAL.Spider.OutputDX4StatusPacket();

            if (this.USB.GetPacket(packet, frame, port, PacketType.Status) == false)
                return false;

            // Same start value and the same zero-means-done handshake as the other IC tests.
            packet.ICTest_TestControl = 0xec02;
            
            if (this.USB.WritePacket(packet, frame, port, PacketType.Status) == false)
                return false;

            // Same budget of five reads with 100 ms sleeps; the fifth non-zero read returns false.
            int waitCount = 5;
            while (true)
            {
                bool result = this.USB.GetPacket(packet, frame, port, PacketType.Status);

                if (result == false)
                    return false;

                if (packet.ICTest_TestControl == 0)
                    break;

                waitCount--;
                if (waitCount <= 0)
                    return false;

                System.Threading.Thread.Sleep(100);
            }

            // Increase the run counters for all elements.
            foreach (TestResult tr in this.icMultiResult)
                tr.RunCount++;

            // Increase the error counters for the failed tests.
            if (packet.ICTEST_Temp_BusReady == false) this.icMultiResult[0].ErrorCount++;
            if (packet.ICTEST_Temp_MfgID == false) this.icMultiResult[1].ErrorCount++;
            if (packet.ICTEST_Temp_ReadWrite == false) this.icMultiResult[2].ErrorCount++;

            if (packet.ICTEST_OneWire_BusReady == false) this.icMultiResult[3].ErrorCount++;
            if (packet.ICTEST_OneWire_Read == false) this.icMultiResult[4].ErrorCount++;
            if (packet.ICTEST_OneWire_ReadWrite == false) this.icMultiResult[5].ErrorCount++;

            if (packet.ICTEST_Prom_DeviceCount == false) this.icMultiResult[6].ErrorCount++;
            if (packet.ICTEST_Prom_Read0 == false) this.icMultiResult[7].ErrorCount++;
            if (packet.ICTEST_Prom_Read1 == false) this.icMultiResult[8].ErrorCount++;

            if (packet.ICTEST_1523_BusReady == false) this.icMultiResult[9].ErrorCount++;
            if (packet.ICTEST_1523_Read == false) this.icMultiResult[10].ErrorCount++;
            if (packet.ICTEST_1523_ReadWrite == false) this.icMultiResult[11].ErrorCount++;

            if (packet.ICTEST_DVIAMaster_BusReady == false) this.icMultiResult[12].ErrorCount++;
            if (packet.ICTEST_DVIAMaster_Read == false) this.icMultiResult[13].ErrorCount++;
            if (packet.ICTEST_DVIAMaster_ReadWrite == false) this.icMultiResult[14].ErrorCount++;

            if (packet.ICTEST_DVIASlave_BusReady == false) this.icMultiResult[15].ErrorCount++;
            if (packet.ICTEST_DVIASlave_Read == false) this.icMultiResult[16].ErrorCount++;
            if (packet.ICTEST_DVIASlave_ReadWrite == false) this.icMultiResult[17].ErrorCount++;

            if (packet.ICTEST_DVIBMaster_BusReady == false) this.icMultiResult[18].ErrorCount++;
            if (packet.ICTEST_DVIBMaster_Read == false) this.icMultiResult[19].ErrorCount++;
            if (packet.ICTEST_DVIBMaster_ReadWrite == false) this.icMultiResult[20].ErrorCount++;

            if (packet.ICTEST_DVIBSlave_BusReady == false) this.icMultiResult[21].ErrorCount++;
            if (packet.ICTEST_DVIBSlave_Read == false) this.icMultiResult[22].ErrorCount++;
            if (packet.ICTEST_DVIBSlave_ReadWrite == false) this.icMultiResult[23].ErrorCount++;

            // DVI-C and DVI-D fields fill indices 24–35, which exist only for OutputDX4. Running
            // this against a shorter list would index past its end.
            if (packet.ICTEST_DVICMaster_BusReady == false) this.icMultiResult[24].ErrorCount++;
            if (packet.ICTEST_DVICMaster_Read == false) this.icMultiResult[25].ErrorCount++;
            if (packet.ICTEST_DVICMaster_ReadWrite == false) this.icMultiResult[26].ErrorCount++;

            if (packet.ICTEST_DVICSlave_BusReady == false) this.icMultiResult[27].ErrorCount++;
            if (packet.ICTEST_DVICSlave_Read == false) this.icMultiResult[28].ErrorCount++;
            if (packet.ICTEST_DVICSlave_ReadWrite == false) this.icMultiResult[29].ErrorCount++;

            if (packet.ICTEST_DVIDMaster_BusReady == false) this.icMultiResult[30].ErrorCount++;
            if (packet.ICTEST_DVIDMaster_Read == false) this.icMultiResult[31].ErrorCount++;
            if (packet.ICTEST_DVIDMaster_ReadWrite == false) this.icMultiResult[32].ErrorCount++;

            if (packet.ICTEST_DVIDSlave_BusReady == false) this.icMultiResult[33].ErrorCount++;
            if (packet.ICTEST_DVIDSlave_Read == false) this.icMultiResult[34].ErrorCount++;
            if (packet.ICTEST_DVIDSlave_ReadWrite == false) this.icMultiResult[35].ErrorCount++;

            // As in outputICTest, true means the handshake completed, not that every sub-test
            // passed.
            return true;
        }

        /// <summary>
        /// Same handshake, using InputStatusPacket. It fills the 15 results built for Input.
        /// </summary>
        private bool inputICTest()
        {
            if (this.USB == null)
                return false;

            int frame = this.channel.FrameID;
            int port = this.channel.PortID;
            Vista.HAL.Spider.InputStatusPacket packet = new Vista.HAL.Spider.InputStatusPacket();

            if (this.USB.GetPacket(packet, frame, port, PacketType.Status) == false)
                return false;

            // Same start value; the loop below waits for the device to clear it to 0.
            packet.ICTest_TestControl = 0xec02;
            
            if (this.USB.WritePacket(packet, frame, port, PacketType.Status) == false)
                return false;

            // Same budget: at most five reads and about 400 ms of sleeping before it gives up with
            // false.
            int waitCount = 5;
            while (true)
            {
                bool result = this.USB.GetPacket(packet, frame, port, PacketType.Status);

                if (result == false)
                    return false;

                if (packet.ICTest_TestControl == 0)
                    break;

                waitCount--;
                if (waitCount <= 0)
                    return false;

                System.Threading.Thread.Sleep(100);
            }

            // Increase the run counters for all elements.
            foreach (TestResult tr in this.icMultiResult)
                tr.RunCount++;

            // Increase the error counters for the failed tests.
            if (packet.ICTEST_Temp_BusReady == false) this.icMultiResult[0].ErrorCount++;
            if (packet.ICTEST_Temp_MfgID == false) this.icMultiResult[1].ErrorCount++;
            if (packet.ICTEST_Temp_ReadWrite == false) this.icMultiResult[2].ErrorCount++;

            if (packet.ICTEST_OneWire_BusReady == false) this.icMultiResult[3].ErrorCount++;
            if (packet.ICTEST_OneWire_Read == false) this.icMultiResult[4].ErrorCount++;
            if (packet.ICTEST_OneWire_ReadWrite == false) this.icMultiResult[5].ErrorCount++;

            if (packet.ICTEST_Prom_DeviceCount == false) this.icMultiResult[6].ErrorCount++;
            if (packet.ICTEST_Prom_Read0 == false) this.icMultiResult[7].ErrorCount++;
            if (packet.ICTEST_Prom_Read1 == false) this.icMultiResult[8].ErrorCount++;

            if (packet.ICTEST_1523_BusReady == false) this.icMultiResult[9].ErrorCount++;
            if (packet.ICTEST_1523_Read == false) this.icMultiResult[10].ErrorCount++;
            if (packet.ICTEST_1523_ReadWrite == false) this.icMultiResult[11].ErrorCount++;

            // These three fields fill indices 12–14, in the order Deserializer, Motion Processor,
            // Deinterlacer from CreateElements.
            if (packet.ICTEST_GS1561_ReadWrite == false) this.icMultiResult[12].ErrorCount++;
            if (packet.ICTEST_GF9331_ReadWrite == false) this.icMultiResult[13].ErrorCount++;
            if (packet.ICTEST_GF9330_ReadWrite == false) this.icMultiResult[14].ErrorCount++;

            // True only reports a completed handshake; per-chip failures are in the ErrorCount
            // values.
            return true;
        }

        /// <summary>
        /// Returns false on every call.
        /// </summary>
        private bool neverPass()
        {
            return false;
        }

        #endregion
    }
}
