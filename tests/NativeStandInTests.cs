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
	}
}
