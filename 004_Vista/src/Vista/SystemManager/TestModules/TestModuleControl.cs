/*
 * Tests one control board over its USB link as a set of named TestElements. CreateElements
 * registers six pass/fail handlers and one IC test whose nine sub-results share icMultiResult.
 * BeforeTesting stops the USB interrupt monitor and disables hal monitoring, and AfterTesting
 * undoes both. Handlers keep state from one pass to the next: a rolling loopback byte, frame
 * buffer row counters and a cycling pattern type per buffer.
 */
using System;
using System.Threading;
using Vista.Diagnostics;
using Vista.HAL;
using Vista.HAL.Spider;
using Vista.SystemManager.Spider.TestModules;

namespace Vista.SystemManager.TestModules
{
	public class TestModuleControl : TestModuleSpiderBoard
	{
		/// <summary>
		/// A loopback payload shared by both loopback tests; it increases after each send and wraps
		/// from 255 to 0.
		/// </summary>
		byte key;
		/// <summary>
		/// Each frame buffer pass steps to the next enum value, wrapping to RampUp when that value
		/// is not defined, so this field holds the type used on the latest pass.
		/// </summary>
		FBTestType nextType0 = FBTestType.OnOff;
		FBTestType nextType1 = FBTestType.OnOff;

		public TestModuleControl(string name, int portID, IDataIOChannel channel, HALSpider hal)
			: base(name, portID, channel, hal)
		{
			CreateElements();
		}

		public override void AfterTesting()
		{
			// Reverses BeforeTesting: hal monitoring comes back first, then the USB interrupt
			// monitor restarts, with any exception from the restart ignored.
			hal.MonitorDisable(false);
			try
			{
				this.USB.StartInterruptMonitor();
			}
			catch { }
		}

		public override void BeforeTesting()
		{
			// A failure to stop the USB monitor is ignored, so hal monitoring is still disabled.
			try
			{
				this.USB.ShutdownInterruptMonitor();
			}
			catch { }
			hal.MonitorDisable(true);
		}

		public override void CreateElements()
		{
			AddElement("CPU - USB Loopback", new TestElementHandler(this.usbVersion));
			AddElement("USB - FPGA Loopback", new TestElementHandler(this.usbFPGALoopback));
			AddElement("Local Port Loopback", new TestElementHandler(localPortTest));
			AddElement("Expansion Port Loopback", new TestElementHandler(expansionPortTest));
			AddElement("Frame Buffer 0 Loopback", new TestElementHandler(frameBuffer0));
			AddElement("Frame Buffer 1 Loopback", new TestElementHandler(frameBuffer1));

			// Order matters: icTest updates these sub-results by index 0-8, so the names must stay
			// in the same order as the checks there.
			icMultiResult.Add(new TestResult("Temp Bus Ready"));
			icMultiResult.Add(new TestResult("Temp Mfg ID"));
			icMultiResult.Add(new TestResult("Temp Read/Write"));
			icMultiResult.Add(new TestResult("One Wire Bus Ready"));
			icMultiResult.Add(new TestResult("One Wire Read"));
			icMultiResult.Add(new TestResult("One Wire Read/Write"));
			icMultiResult.Add(new TestResult("Prom Bus Ready"));
			icMultiResult.Add(new TestResult("Prom Read"));
			icMultiResult.Add(new TestResult("Prom Read Write"));


			AddElement("FPGA - IC Communication", new TestElementHandler(icTest), icMultiResult);
		}

		bool usbFPGALoopback()
		{
			int res;

			USB.GetIdent(0, 0);

			// send a couple of bytes to the FPGA
			res = USB.LoopbackTest(0, 0, key++);

			// Passes only when LoopbackTest returns 0.
			return ((res == 0) ? true : false);
		}

		bool usbVersion()
		{
			byte[] extras = new byte[8];
			int res = USB.RxVendorRequest(0xC2, ref extras, 1, 0, 0);
			// Passes only when the request returns 0; the bytes read back are not inspected.
			return ((res == 0) ? true : false);
		}

		bool frameBuffer0()
		{
			// Rows 0-2047 are tested one per call, and the counter advances after each test and
			// wraps at 2048.
			if (FB0Row >= 2048)
				FB0Row = 0;

			// Adding 1 to an enum can produce a value with no name, so IsDefined decides when to
			// wrap back to RampUp.
			if (Enum.IsDefined(typeof(FBTestType), nextType0 + 1))
				nextType0 = nextType0 + 1;
			else
				nextType0 = FBTestType.RampUp;

			return DataIOProcessor.FrameBufferTest(USB, hal, 0, FB0Row++, 0, 4096, nextType0);
		}

		bool frameBuffer1()
		{
			if (FB1Row >= 2048)
				FB1Row = 0;

			if (Enum.IsDefined(typeof(FBTestType), nextType1 + 1))
				nextType1 = nextType1 + 1;
			else
				nextType1 = FBTestType.RampUp;

			return DataIOProcessor.FrameBufferTest(USB, hal, 1, FB1Row++, 0, 4096, nextType1);
		}

		bool localPortTest()
		{
			//Check if Port is connected to another Module
			for (int i = 0; i < 8; i++)
			{
				// Checks ports 1-8; only ports reported valid are asked for an ident, and the
				// first missing ident fails the test.
				if (USB.IsLocalPortValid(i + 1))
				{
					IdentPacket ident = USB.GetIdent(USB.LocalFrameID, i + 1);
					if (ident == null)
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
			int res;

			// send a couple of bytes to the FPGA
			res = USB.LoopbackTest(1, 0, key++);

			// Works like the USB-FPGA loopback but passes 1 as the first argument, using and
			// advancing the same key byte.
			return ((res == 0) ? true : false);
		}

		bool icTest()
		{
			// Handshake: read the status, write 0xEC02 into ICTest_TestControl, then poll until
			// the field reads 0.
			ControlStatusPacket statusPkt = new ControlStatusPacket();

			if (!USB.GetPacket(statusPkt, 0, 0, PacketType.Status, 0, 0, 0))
				return false;

			statusPkt.ICTest_TestControl = 0xEC02;

			if (!USB.WritePacket(statusPkt, 0, 0, PacketType.Status, 0, 0, 0))
				return false;

			// Allows up to 8 reads with a 100 ms sleep between each, so about 700 ms of waiting
			// passes before the timeout returns false.
			int tries = 2 * 4;
			bool success;
			while (true)
			{
				success = USB.GetPacket(statusPkt, 0, 0, PacketType.Status, 0, 0, 0);

				if (!success)
					return false;

				if (statusPkt.ICTest_TestControl == 0) // test finished
					break; // continue with the results verification

				--tries;
				if (tries <= 0) // timed out?
					return false;

				Thread.Sleep(100);
			}

			// Run counts rise only once the test finishes; a failed read or a timeout returns
			// false without touching the sub-results.
			foreach (TestResult tr in icMultiResult)
				++tr.RunCount;

			// Each false flag adds one error to the sub-result at the matching index set up in
			// CreateElements.
			if (!statusPkt.ICTEST_Temp_BusReady)
				++icMultiResult[0].ErrorCount;

			if (!statusPkt.ICTEST_Temp_MfgID)
				++icMultiResult[1].ErrorCount;

			if (!statusPkt.ICTEST_Temp_ReadWrite)
				++icMultiResult[2].ErrorCount;

			if (!statusPkt.ICTEST_OneWire_BusReady)
				++icMultiResult[3].ErrorCount;

			if (!statusPkt.ICTEST_OneWire_Read)
				++icMultiResult[4].ErrorCount;

			if (!statusPkt.ICTEST_OneWire_ReadWrite)
				++icMultiResult[5].ErrorCount;

			if (!statusPkt.ICTEST_Prom_BusReady)
				++icMultiResult[6].ErrorCount;

			if (!statusPkt.ICTEST_Prom_Read)
				++icMultiResult[7].ErrorCount;

            if (!statusPkt.ICTEST_Prom_ReadWrite)
				++icMultiResult[8].ErrorCount;

			// Returns true even when sub-tests failed; those failures show only in the
			// icMultiResult error counts.
			return true;
		}

		bool neverPass()
		{
			return false;
		}
	}
}
