/*
 * Runs hardware self-tests on one board channel, choosing the set of tests from the module type
 * given to the constructor. CreateElements registers frame buffer loopback handlers and one IC
 * communication handler, and it fills icMultiResult with one result per IC check. Each IC handler
 * later reads that list by position, so the order of the Add calls must match the indices those
 * handlers use. BeforeTesting and AfterTesting disable and re-enable the channel's monitor around
 * a run. All loopback handlers share nextType, so each call tests the next pattern in the
 * sequence, whichever buffer it targets.
 */
using System;
using System.Threading;
using Vista.HAL;
using Vista.HAL.Spider;


namespace Vista.SystemManager.Spider.TestModules
{
	public class TestModuleChannel : TestModuleSpiderBoard
	{

		/// <summary>
		/// Each loopback call advances this value before using it. The first call therefore tests
		/// the member after OnOff, or RampUp if no member follows OnOff.
		/// </summary>
		public FBTestType nextType = FBTestType.OnOff;
		
		/// <summary>
		/// This field chooses which results and handlers CreateElements registers. The constructor
		/// replaces the default.
		/// </summary>
		private ModuleType type = ModuleType.Input;

		public TestModuleChannel(string name, ModuleType type, int portID, IDataIOChannel channel, HALSpider hal)
			: base(name, portID, channel, hal)
		{
			// type must be assigned before CreateElements runs, because that method branches on
			// it.
			this.type = type;

			PortID = portID;
			this.channel = channel;
			this.hal = hal;

			CreateElements();
		}

		/// <summary>
		/// The monitor stays disabled for the whole test run. When there is no channel, neither
		/// hook does anything.
		/// </summary>
		public override void BeforeTesting()
		{
			if(channel != null)
			{
				channel.MonitorDisable(true);
			}

		}

		public override void AfterTesting()
		{
			if(channel != null)
			{
				channel.MonitorDisable(false);
			}
		}

		/// <summary>
		/// The first twelve results are common to every type and occupy indices 0–11. Input adds
		/// three more, giving 15. Output adds twelve DVI-A/B results and one serializer result,
		/// giving 25. OutputDX4 adds twenty-four DVI-A to D results, giving 36. Each total must
		/// cover the highest index its IC handler uses. A type outside these three registers no
		/// handlers at all.
		/// </summary>
		public override void CreateElements()
        {
            icMultiResult.Add(new TestResult("Temp Bus Ready"));
            icMultiResult.Add(new TestResult("Temp Mfg ID"));
            icMultiResult.Add(new TestResult("Temp Read/Write"));
            icMultiResult.Add(new TestResult("One Wire Bus Ready"));
            icMultiResult.Add(new TestResult("One Wire Read"));
            icMultiResult.Add(new TestResult("One Wire Read/Write"));
            icMultiResult.Add(new TestResult("Prom Device Count"));
            icMultiResult.Add(new TestResult("Prom Read 0"));
            icMultiResult.Add(new TestResult("Prom Read 1"));
            icMultiResult.Add(new TestResult("PLL Bus Ready"));
            icMultiResult.Add(new TestResult("PLL Read"));
            icMultiResult.Add(new TestResult("PLL Read/Write"));

            if(type == ModuleType.Input)
            {
                icMultiResult.Add(new TestResult("Deserializer Read/Write"));
                icMultiResult.Add(new TestResult("Motion Processor Read/Write"));
                icMultiResult.Add(new TestResult("Deinterlacer Read/Write"));
                AddElement("Frame Buffer 0 Loopback", new TestElementHandler(frameBuffer0));
                AddElement("Frame Buffer 1 Loopback", new TestElementHandler(frameBuffer1));
                AddElement("FPGA - IC Communication", new TestElementHandler(inputICTest), icMultiResult);
            }

            // Output and OutputDX4 share the DVI-A/B results, then each adds its own entries.
            // OutputDX4 registers four loopback buffers, while Output registers one.
            if(type == ModuleType.OutputDX4 || type == ModuleType.Output)
            {
                icMultiResult.Add(new TestResult("DVI-A Master Bus Ready"));
                icMultiResult.Add(new TestResult("DVI-A Master Read"));
                icMultiResult.Add(new TestResult("DVI-A Master Read/Write"));
                icMultiResult.Add(new TestResult("DVI-A Slave Bus Ready"));
                icMultiResult.Add(new TestResult("DVI-A Slave Read"));
                icMultiResult.Add(new TestResult("DVI-A Slave Read/Write"));
                icMultiResult.Add(new TestResult("DVI-B Master Bus Ready"));
                icMultiResult.Add(new TestResult("DVI-B Master Read"));
                icMultiResult.Add(new TestResult("DVI-B Master Read/Write"));
                icMultiResult.Add(new TestResult("DVI-B Slave Bus Ready"));
                icMultiResult.Add(new TestResult("DVI-B Slave Read"));
                icMultiResult.Add(new TestResult("DVI-B Slave Read/Write"));
                if (type == ModuleType.OutputDX4)
                {
                    icMultiResult.Add(new TestResult("DVI-C Master Bus Ready"));
                    icMultiResult.Add(new TestResult("DVI-C Master Read"));
                    icMultiResult.Add(new TestResult("DVI-C Master Read/Write"));
                    icMultiResult.Add(new TestResult("DVI-C Slave Bus Ready"));
                    icMultiResult.Add(new TestResult("DVI-C Slave Read"));
                    icMultiResult.Add(new TestResult("DVI-C Slave Read/Write"));
                    icMultiResult.Add(new TestResult("DVI-D Master Bus Ready"));
                    icMultiResult.Add(new TestResult("DVI-D Master Read"));
                    icMultiResult.Add(new TestResult("DVI-D Master Read/Write"));
                    icMultiResult.Add(new TestResult("DVI-D Slave Bus Ready"));
                    icMultiResult.Add(new TestResult("DVI-D Slave Read"));
                    icMultiResult.Add(new TestResult("DVI-D Slave Read/Write"));
                    AddElement("Frame Buffer 0 Loopback", new TestElementHandler(frameBuffer0));
                    AddElement("Frame Buffer 1 Loopback", new TestElementHandler(frameBuffer1));
                    AddElement("Frame Buffer 2 Loopback", new TestElementHandler(frameBuffer2));
                    AddElement("Frame Buffer 3 Loopback", new TestElementHandler(frameBuffer3));
                    AddElement("FPGA - IC Communication", new TestElementHandler(outputDX4ICTest), icMultiResult);
                }
                if (type == ModuleType.Output)
                {
                    icMultiResult.Add(new TestResult("Serializer Read/Write"));
                    AddElement("Frame Buffer 0 Loopback", new TestElementHandler(frameBuffer0));
                    AddElement("FPGA - IC Communication", new TestElementHandler(outputICTest), icMultiResult);
                }
            }
        }

		/// <summary>
		/// Returns false without testing when USB is null. The row counter wraps to 0 at 2048 and
		/// is post-incremented, so successive calls test rows 0, 1, … 2047, then 0 again.
		/// Enum.IsDefined is checked on the next numeric value, so the last member or any gap in
		/// the enum's values restarts the pattern cycle at RampUp.
		/// </summary>
		private bool frameBuffer0()
		{
			if(USB == null) return false;
			if(FB0Row >= 2048) FB0Row = 0;

			if(Enum.IsDefined(typeof(FBTestType), nextType + 1))
			{
				nextType = nextType + 1;
			}
			else
			{
				nextType = FBTestType.RampUp;
			}
			return DataIOProcessor.FrameBufferTest(USB, channel, 0, FB0Row++, 0, 2048, nextType);
		}

        
		/// <summary>
		/// Works like frameBuffer0 for buffer 1, with its own row counter. Because nextType is
		/// shared, interleaved calls on different buffers each get a different pattern.
		/// </summary>
		private bool frameBuffer1() {
            if (USB == null) return false;
            if (FB1Row >= 2048) FB1Row = 0;
			if(Enum.IsDefined(typeof(FBTestType), nextType + 1))
			{
				nextType = nextType + 1;
			}
			else
			{
				nextType = FBTestType.RampUp;
			}
			return DataIOProcessor.FrameBufferTest(USB, channel, 1, FB1Row++, 0, 2048, nextType);
		}
		
		/// <summary>
		/// Buffers 2 and 3 follow the same scheme and are registered only for OutputDX4.
		/// </summary>
		private bool frameBuffer2() {
            if (USB == null) return false;
            if (FB2Row >= 2048) FB2Row = 0;
			if(Enum.IsDefined(typeof(FBTestType), nextType + 1))
			{
				nextType = nextType + 1;
			}
			else
			{
				nextType = FBTestType.RampUp;
			}
			return DataIOProcessor.FrameBufferTest(USB, channel, 2, FB2Row++, 0, 2048, nextType);
		}

		private bool frameBuffer3() {
            if (USB == null) return false;
            if (FB3Row >= 2048) FB3Row = 0;
			if(Enum.IsDefined(typeof(FBTestType), nextType + 1))
			{
				nextType = nextType + 1;
			}
			else
			{
				nextType = FBTestType.RampUp;
			}
			return DataIOProcessor.FrameBufferTest(USB, channel, 3, FB3Row++, 0, 2048, nextType);
		}

		/// <summary>
		/// Runs the on-board IC self-test through the status packet. It reads the current packet,
		/// sets the control word to 0xEBC2, writes the packet back with only that word changed, and
		/// then polls until the control word reads 0x0000. Any failed read or write returns false
		/// straight away.
		/// </summary>
		private bool outputICTest() {
            if (USB == null) return false;

            int frame = channel.FrameID;
            int port = channel.PortID;

            Vista.HAL.Spider.OutputStatusPacket statusPacket = new Vista.HAL.Spider.OutputStatusPacket();
            bool pass = USB.GetPacket(statusPacket, frame, port, PacketType.Status, 0, 0, 0);
            if(!pass) return false;

            statusPacket.ICTest_TestControl = 0xEBC2;	// start test
            pass = USB.WritePacket(statusPacket, frame, port, PacketType.Status, 0, 0, 0);
            if(!pass) return false;

            // Polling allows at most five reads. After each of the first four non-zero reads,
            // retry drops through 4, 3, 2 and 1 and the loop sleeps 100 ms. A fifth non-zero read
            // drops retry to 0 and fails without sleeping, so the wait totals about 400 ms.
            int retry = 5;
            while(true) {
                pass = USB.GetPacket(statusPacket, frame, port, PacketType.Status, 0, 0, 0);
                if(!pass) return false;
                if(statusPacket.ICTest_TestControl == 0x0000) break;	// test completed
                retry--;
                if(retry <= 0) return false;
                Thread.Sleep(100);
            }
            // Run and error counts change only after the test completes. Every registered result
            // counts one run, and each false flag adds one error at its fixed index; indices 9–11
            // are the results added as PLL.
            foreach(TestResult result in icMultiResult) {
                result.RunCount++;
            }
            if(statusPacket.ICTEST_Temp_BusReady == false) icMultiResult[0].ErrorCount++;
            if(statusPacket.ICTEST_Temp_MfgID == false) icMultiResult[1].ErrorCount++;
            if(statusPacket.ICTEST_Temp_ReadWrite == false) icMultiResult[2].ErrorCount++;
            if(statusPacket.ICTEST_OneWire_BusReady == false) icMultiResult[3].ErrorCount++;
            if(statusPacket.ICTEST_OneWire_Read == false) icMultiResult[4].ErrorCount++;
            if(statusPacket.ICTEST_OneWire_ReadWrite == false) icMultiResult[5].ErrorCount++;
            if(statusPacket.ICTEST_Prom_DeviceCount == false) icMultiResult[6].ErrorCount++;
            if(statusPacket.ICTEST_Prom_Read0 == false) icMultiResult[7].ErrorCount++;
            if(statusPacket.ICTEST_Prom_Read1 == false) icMultiResult[8].ErrorCount++;
            if(statusPacket.ICTEST_1523_BusReady == false) icMultiResult[9].ErrorCount++;
            if(statusPacket.ICTEST_1523_Read == false) icMultiResult[10].ErrorCount++;
            if(statusPacket.ICTEST_1523_ReadWrite == false) icMultiResult[11].ErrorCount++;
            if(statusPacket.ICTEST_DVIAMaster_BusReady == false) icMultiResult[12].ErrorCount++;
            if(statusPacket.ICTEST_DVIAMaster_Read == false) icMultiResult[13].ErrorCount++;
            if(statusPacket.ICTEST_DVIAMaster_ReadWrite == false) icMultiResult[14].ErrorCount++;
            if(statusPacket.ICTEST_DVIASlave_BusReady == false) icMultiResult[15].ErrorCount++;
            if(statusPacket.ICTEST_DVIASlave_Read == false) icMultiResult[16].ErrorCount++;
            if(statusPacket.ICTEST_DVIASlave_ReadWrite == false) icMultiResult[17].ErrorCount++;
            if(statusPacket.ICTEST_DVIBMaster_BusReady == false) icMultiResult[18].ErrorCount++;
            if(statusPacket.ICTEST_DVIBMaster_Read == false) icMultiResult[19].ErrorCount++;
            if(statusPacket.ICTEST_DVIBMaster_ReadWrite == false) icMultiResult[20].ErrorCount++;
            if(statusPacket.ICTEST_DVIBSlave_BusReady == false) icMultiResult[21].ErrorCount++;
            if(statusPacket.ICTEST_DVIBSlave_Read == false) icMultiResult[22].ErrorCount++;
            if(statusPacket.ICTEST_DVIBSlave_ReadWrite == false) icMultiResult[23].ErrorCount++;
            // Index 24 is the "Serializer Read/Write" result, which is added only for Output.
            if(statusPacket.ICTEST_GS1532_ReadWrite == false) icMultiResult[24].ErrorCount++;
            // true means the test completed, not that every IC passed. Per-IC failures show only
            // in the error counts.
            return true;
        }

		/// <summary>
		/// Uses the same handshake and 500 ms polling limit as outputICTest, but reads the DX4
		/// status packet and maps 36 flags to indices 0–35.
		/// </summary>
		private bool outputDX4ICTest()
		{
			if(USB == null)
				return false;

			int frame = channel.FrameID;
			int port = channel.PortID;

			Vista.HAL.Spider.OutputDX4StatusPacket statusPacket = new Vista.HAL.Spider.OutputDX4StatusPacket();
			bool pass = USB.GetPacket(statusPacket, frame, port, PacketType.Status, 0, 0, 0);
			if(!pass) return false;

			statusPacket.ICTest_TestControl = 0xEBC2;	// start test
			pass = USB.WritePacket(statusPacket, frame, port, PacketType.Status, 0, 0, 0);
			if(!pass) return false;

			int retry = 5;
			while(true) {
				pass = USB.GetPacket(statusPacket, frame, port, PacketType.Status, 0, 0, 0);
				if(!pass) return false;
				if(statusPacket.ICTest_TestControl == 0x0000) break;	// test completed
				retry--;
				if(retry <= 0) return false;
				Thread.Sleep(100);
			}
			foreach(TestResult result in icMultiResult) {
				result.RunCount++;
			}
			if(statusPacket.ICTEST_Temp_BusReady == false) icMultiResult[0].ErrorCount++;
			if(statusPacket.ICTEST_Temp_MfgID == false) icMultiResult[1].ErrorCount++;
			if(statusPacket.ICTEST_Temp_ReadWrite == false) icMultiResult[2].ErrorCount++;
			if(statusPacket.ICTEST_OneWire_BusReady == false) icMultiResult[3].ErrorCount++;
			if(statusPacket.ICTEST_OneWire_Read == false) icMultiResult[4].ErrorCount++;
			if(statusPacket.ICTEST_OneWire_ReadWrite == false) icMultiResult[5].ErrorCount++;
			if(statusPacket.ICTEST_Prom_DeviceCount == false) icMultiResult[6].ErrorCount++;
			if(statusPacket.ICTEST_Prom_Read0 == false) icMultiResult[7].ErrorCount++;
			if(statusPacket.ICTEST_Prom_Read1 == false) icMultiResult[8].ErrorCount++;
			if(statusPacket.ICTEST_1523_BusReady == false) icMultiResult[9].ErrorCount++;
			if(statusPacket.ICTEST_1523_Read == false) icMultiResult[10].ErrorCount++;
			if(statusPacket.ICTEST_1523_ReadWrite == false) icMultiResult[11].ErrorCount++;
			if(statusPacket.ICTEST_DVIAMaster_BusReady == false) icMultiResult[12].ErrorCount++;
			if(statusPacket.ICTEST_DVIAMaster_Read == false) icMultiResult[13].ErrorCount++;
			if(statusPacket.ICTEST_DVIAMaster_ReadWrite == false) icMultiResult[14].ErrorCount++;
			if(statusPacket.ICTEST_DVIASlave_BusReady == false) icMultiResult[15].ErrorCount++;
			if(statusPacket.ICTEST_DVIASlave_Read == false) icMultiResult[16].ErrorCount++;
			if(statusPacket.ICTEST_DVIASlave_ReadWrite == false) icMultiResult[17].ErrorCount++;
			if(statusPacket.ICTEST_DVIBMaster_BusReady == false) icMultiResult[18].ErrorCount++;
			if(statusPacket.ICTEST_DVIBMaster_Read == false) icMultiResult[19].ErrorCount++;
			if(statusPacket.ICTEST_DVIBMaster_ReadWrite == false) icMultiResult[20].ErrorCount++;
			if(statusPacket.ICTEST_DVIBSlave_BusReady == false) icMultiResult[21].ErrorCount++;
			if(statusPacket.ICTEST_DVIBSlave_Read == false) icMultiResult[22].ErrorCount++;
			if(statusPacket.ICTEST_DVIBSlave_ReadWrite == false) icMultiResult[23].ErrorCount++;
			// Indices 24–35 are the DVI-C and DVI-D results, which exist only for OutputDX4.
			if(statusPacket.ICTEST_DVICMaster_BusReady == false) icMultiResult[24].ErrorCount++;
			if(statusPacket.ICTEST_DVICMaster_Read == false) icMultiResult[25].ErrorCount++;
			if(statusPacket.ICTEST_DVICMaster_ReadWrite == false) icMultiResult[26].ErrorCount++;
			if(statusPacket.ICTEST_DVICSlave_BusReady == false) icMultiResult[27].ErrorCount++;
			if(statusPacket.ICTEST_DVICSlave_Read == false) icMultiResult[28].ErrorCount++;
			if(statusPacket.ICTEST_DVICSlave_ReadWrite == false) icMultiResult[29].ErrorCount++;
			if(statusPacket.ICTEST_DVIDMaster_BusReady == false) icMultiResult[30].ErrorCount++;
			if(statusPacket.ICTEST_DVIDMaster_Read == false) icMultiResult[31].ErrorCount++;
			if(statusPacket.ICTEST_DVIDMaster_ReadWrite == false) icMultiResult[32].ErrorCount++;
			if(statusPacket.ICTEST_DVIDSlave_BusReady == false) icMultiResult[33].ErrorCount++;
			if(statusPacket.ICTEST_DVIDSlave_Read == false) icMultiResult[34].ErrorCount++;
			if(statusPacket.ICTEST_DVIDSlave_ReadWrite == false) icMultiResult[35].ErrorCount++;

			return true;
		}

		/// <summary>
		/// Uses the same handshake with the input status packet. Its flags map to indices 0–14, and
		/// the last three are the results added only for Input.
		/// </summary>
		private bool inputICTest()
		{
			if(USB == null)
				return false;

			int frame = channel.FrameID;
			int port = channel.PortID;

			Vista.HAL.Spider.InputStatusPacket statusPacket = new Vista.HAL.Spider.InputStatusPacket();
			bool pass = USB.GetPacket(statusPacket, frame, port, PacketType.Status, 0, 0, 0);
			if(!pass) return false;

			statusPacket.ICTest_TestControl = 0xEBC2;	// start test
			pass = USB.WritePacket(statusPacket, frame, port, PacketType.Status, 0, 0, 0);
			if(!pass) return false;

			int retry = 5;
			while(true) {
				pass = USB.GetPacket(statusPacket, frame, port, PacketType.Status, 0, 0, 0);
				if(!pass) return false;
				if(statusPacket.ICTest_TestControl == 0x0000) break;	// test completed
				retry--;
				if(retry <= 0) return false;
				Thread.Sleep(100);
			}
			foreach(TestResult result in icMultiResult) {
				result.RunCount++;
			}
			if(statusPacket.ICTEST_Temp_BusReady == false) icMultiResult[0].ErrorCount++;
			if(statusPacket.ICTEST_Temp_MfgID == false) icMultiResult[1].ErrorCount++;
			if(statusPacket.ICTEST_Temp_ReadWrite == false) icMultiResult[2].ErrorCount++;
			if(statusPacket.ICTEST_OneWire_BusReady == false) icMultiResult[3].ErrorCount++;
			if(statusPacket.ICTEST_OneWire_Read == false) icMultiResult[4].ErrorCount++;
			if(statusPacket.ICTEST_OneWire_ReadWrite == false) icMultiResult[5].ErrorCount++;
			if(statusPacket.ICTEST_Prom_DeviceCount == false) icMultiResult[6].ErrorCount++;
			if(statusPacket.ICTEST_Prom_Read0 == false) icMultiResult[7].ErrorCount++;
			if(statusPacket.ICTEST_Prom_Read1 == false) icMultiResult[8].ErrorCount++;
			if(statusPacket.ICTEST_1523_BusReady == false) icMultiResult[9].ErrorCount++;
			if(statusPacket.ICTEST_1523_Read == false) icMultiResult[10].ErrorCount++;
			if(statusPacket.ICTEST_1523_ReadWrite == false) icMultiResult[11].ErrorCount++;
			if(statusPacket.ICTEST_GS1561_ReadWrite == false) icMultiResult[12].ErrorCount++;
			if(statusPacket.ICTEST_GF9331_ReadWrite == false) icMultiResult[13].ErrorCount++;
			if(statusPacket.ICTEST_GF9330_ReadWrite == false) icMultiResult[14].ErrorCount++;

			return true;
		}

		private bool neverPass()
		{
			return false;
		}
	}

}
