using System.Net;
using System.Threading;
using Vista.HAL.Spider;
using Vista.Timers;
using Xunit;

namespace Tests
{
	/// <summary>The server's Windows-only calls, answered by the stand-ins of stubs/Native.</summary>
	public class NativeStandInTests
	{
		[Fact]
		public void HighResTimer_measures_time_through_the_kernel32_stand_in()
		{
			var timer = new HighResTimer();
			timer.Start();
			Thread.Sleep(50);
			timer.Stop();
			Assert.InRange(timer.Milliseconds, 45, 5000);
		}

		[Fact]
		public void Utilities_reads_the_MAC_address_of_this_machine_through_the_Iphlpapi_stand_in()
		{
			string ip = Vista.Net.Utilities.GetFirstLocalIPAddress();
			if (ip == null) return;   // no network interface here
			string mac = Vista.Net.Utilities.GetMacAddress(IPAddress.Parse(ip));
			Assert.Matches("^[0-9A-F]{2}(-[0-9A-F]{2}){5}$", mac);
		}

		[Fact]
		public void PortAccess_reads_back_what_was_written_through_the_inpout32_stand_in()
		{
			PortAccess.Output(0x378, 0x5A);
			Assert.Equal(0x5A, PortAccess.Input(0x378));
		}
	}
}
