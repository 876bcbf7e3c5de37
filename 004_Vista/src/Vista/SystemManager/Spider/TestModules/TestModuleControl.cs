/*
 * Defines a board test module that registers seven named test functions in CreateElements and runs
 * them against the board over the USB channel and the HAL. BeforeTesting stops the USB interrupt
 * monitor and disables HAL monitoring, and AfterTesting turns both back on. The loopback tests
 * pass when the USB call returns 0. The frame buffer tests step through rows and test patterns,
 * keeping their position between calls. The IC test has the board run a self-test, then records
 * nine sub-results by fixed position.
 */
using System;
using Vista.HAL;
using Vista.Diagnostics;
using System.Threading;
using Vista.HAL.Spider;
using FenvoRix;


namespace Vista.SystemManager.Spider.TestModules
{
    /// <summary>
    /// Object which encapsulate the table of test functions and their description
    /// </summary>
	public class TestModuleControl : TestModuleSpiderBoard
	{
        /// <summary>
        /// Sent with each loopback test and incremented afterwards. It is shared by the USB-FPGA
        /// and expansion tests and wraps from 255 to 0.
        /// </summary>
        byte key = 0;

		public TestModuleControl(string name, int portID, IDataIOChannel channel, HALSpider hal)
			: base(name, portID, channel, hal)
        {
            CreateElements();
        }

		/// <summary>
		/// Undoes BeforeTesting in reverse order. Any exception from restarting the interrupt
		/// monitor is swallowed, so monitoring is still re-enabled.
		/// </summary>
		public override void AfterTesting()
		{
            hal.MonitorDisable(false);
            
			try 
            { 
                USB.StartInterruptMonitor(); 
            } 
            catch { }
			
		}

		/// <summary>
		/// Stops the interrupt monitor first, ignoring any failure, and then disables HAL
		/// monitoring so neither competes with the tests for the channel.
		/// </summary>
		public override void  BeforeTesting()
		{
            try
            {
                USB.ShutdownInterruptMonitor();
            }
            catch { }

            hal.MonitorDisable(true);
        }

		/// <summary>
		/// The nine icMultiResult entries must stay in this order, because icTest updates them by
		/// index 0 to 8.
		/// </summary>
		public override void CreateElements()
		{
            AddElement("CPU - USB Loopback", usbVersion);
            AddElement("USB - FPGA Loopback", usbFPGALoopback);
            AddElement("Local Port Loopback", localPortTest);
            AddElement("Expansion Port Loopback", expansionPortTest);
            AddElement("Frame Buffer 0 Loopback", frameBuffer0);
            AddElement("Frame Buffer 1 Loopback", frameBuffer1);

            icMultiResult.Add(new TestResult("Temp Bus Ready"));
            icMultiResult.Add(new TestResult("Temp Mfg ID"));
            icMultiResult.Add(new TestResult("Temp Read/Write"));

            icMultiResult.Add(new TestResult("One Wire Bus Ready"));
            icMultiResult.Add(new TestResult("One Wire Read"));
            icMultiResult.Add(new TestResult("One Wire Read/Write"));

            icMultiResult.Add(new TestResult("Prom Bus Ready"));
            icMultiResult.Add(new TestResult("Prom Read"));
            icMultiResult.Add(new TestResult("Prom Read Write"));

            AddElement("FPGA - IC Communication", icTest, icMultiResult);
		}

        /// <summary>
        /// The GetIdent result is discarded. Only the loopback return code decides the outcome.
        /// </summary>
        bool usbFPGALoopback()
        {
            USB.GetIdent(0, 0);

            int err = USB.LoopbackTest(0, 0, key++);

            if (err == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The request reads into an 8-byte buffer, and only the return code matters; the data is
        /// not checked.
        /// </summary>
        bool usbVersion()
        {
            byte[] data = new byte[8];
            int result = USB.RxVendorRequest(0xC2, ref data, 1, 0, 0);

            if (result == 0)
                return true;
            else
                return false;
        }

		/// <summary>
		/// Pattern for frame buffer 0. Each call moves to the enum value one above the current one
		/// if it is defined, and otherwise restarts at RampUp.
		/// </summary>
		FBTestType nextType0 = FBTestType.OnOff;
		bool frameBuffer0()
		{
			// FB0Row is post-incremented on each call and reset here, so tested rows run 0 to 2047
			// and then repeat.
			if (FB0Row >= 2048)
				FB0Row = 0;

			if (Enum.IsDefined(typeof(FBTestType), nextType0 + 1))
				nextType0 += 1;
			else
				nextType0 = FBTestType.RampUp;

			return DataIOProcessor.FrameBufferTest(USB, hal, 0, FB0Row++, 0, 0x1000, nextType0);
		}

		FBTestType nextType1 = FBTestType.OnOff;
		bool frameBuffer1()
		{
			if (FB1Row >= 2048)
				FB1Row = 0;

			if (Enum.IsDefined(typeof(FBTestType), nextType1 + 1))
				nextType1 += 1;
			else
				nextType1 = FBTestType.RampUp;

			return DataIOProcessor.FrameBufferTest(USB, hal, 1, FB1Row++, 0, 0x1000, nextType1);
		}
        
        /// <summary>
        /// Probes local ports 1 to 8 and queries only those reported valid. The first valid port
        /// with no ident traces an error and fails the test. If no port is valid, the test passes.
        /// </summary>
        bool localPortTest()
        {
            for (int i = 0; i < 8; i++)
            {
                if (USB.IsLocalPortValid(i + 1))
                {
                    IdentPacket pkt = USB.GetIdent(USB.LocalFrameID, i + 1);
                    if (pkt == null)
                    {
                        TraceQueue.Trace("Could not get Ident Packet from Module on Port " + (i + 1), TracingLevel.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        bool expansionPortTest()
        {
            int result = USB.LoopbackTest(1, 0, key++);
            if (result == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Reads the status packet, writes it back with the test control word set, then polls until
        /// the board clears that word. There are at most 8 reads with 100 ms sleeps between them,
        /// so it gives up after about 700 ms. Any read or write failure returns false before
        /// counting.
        /// </summary>
        bool icTest()
        {
            ControlStatusPacket pkt = new ControlStatusPacket();
            if (!USB.GetPacket(pkt, 0, 0, PacketType.Status, 0, 0, 0))
                return false;

            pkt.ICTest_TestControl = 0xec02;

            if (!USB.WritePacket(pkt, 0, 0, PacketType.Status, 0, 0, 0))
            {
                return false;
            }

            int timeout = 8;
            while (true)
            {
                bool result = USB.GetPacket(pkt, 0, 0, PacketType.Status, 0, 0, 0);
                if (!result)
                {
                    return false;
                }

                if (pkt.ICTest_TestControl == 0)
                    break;

                timeout--;
                if (timeout <= 0)
                {
                    return false;                    
                }

                System.Threading.Thread.Sleep(100);

            }
                    
            // Once the board finishes, every sub-result counts a run, and each flag that reads
            // false adds an error to its slot. The method still returns true, so per-IC failures
            // show only in icMultiResult.
            foreach(TestResult res in icMultiResult)
            {
                res.RunCount++;
            }

            if (!pkt.ICTEST_Temp_BusReady)
            {
                icMultiResult[0].ErrorCount++;
            }

            if (!pkt.ICTEST_Temp_MfgID)
            {
                icMultiResult[1].ErrorCount++;
            }

            if (!pkt.ICTEST_Temp_ReadWrite)
            {
                icMultiResult[2].ErrorCount++;
            }

            if (!pkt.ICTEST_OneWire_BusReady)
            {
                icMultiResult[3].ErrorCount++;
            }

            if (!pkt.ICTEST_OneWire_Read)
            {
                icMultiResult[4].ErrorCount++;
            }

            if (!pkt.ICTEST_OneWire_ReadWrite)
            {
                icMultiResult[5].ErrorCount++;
            }

            if (!pkt.ICTEST_Prom_BusReady)
            {
                icMultiResult[6].ErrorCount++;
            }

            if (!pkt.ICTEST_Prom_Read)
            {
                icMultiResult[7].ErrorCount++;
            }

            if (!pkt.ICTEST_Prom_ReadWrite)
            {
                icMultiResult[8].ErrorCount++;
            }


            return true;
             
        }

        bool neverPass()
        {
            return false;
        }
	}  // TestModuleControl
}
