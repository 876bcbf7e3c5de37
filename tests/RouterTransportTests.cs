using System.Net;
using System.Reflection;
using Vista.Peripherals.Routers;
using Vista.Peripherals.Transports;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Routers and transports with no device: a Sierra router's batched switch over a link whose
	/// every exchange fails, and the SourceMaster serial ports' multicast sends, which fail with
	/// the unit and port they were meant for.
	/// </summary>
	public class RouterTransportTests
	{
		/// <summary>A link whose every send and exchange fails.</summary>
		class FailingTransport : ITransport
		{
			public object SyncRoot { get; } = new object();
			public bool Transmit(byte[] TransmitBuffer, params string[] Options) { return false; }
			public bool Retrieve(byte[] txData, byte[] rxData, TerminationType terminationType, int terminationValue, int timeout, params string[] Options) { return false; }
			public bool Startup() { return true; }
			public void Shutdown() { }
		}

		[Fact]
		public void A_failed_batched_switch_on_a_Sierra_raises_a_communication_failure()
		{
			var router = new Sierra();
			typeof(RouterBase).GetField("transport", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(router, new FailingTransport());
			int failures = 0;
			router.CommunicationFailure += (s, e) => failures++;

			router.StartStacking();
			router.SetOutput(0, 2);
			Assert.Equal(0, failures);
			router.SendStack();
			Assert.Equal(1, failures);
		}

		[Fact]
		public void A_multicast_send_from_one_SourceMaster_port_goes_to_the_listed_ports()
		{
			var own = new SourceMasterSerialPort(0);
			var listed = new IMulticastTransport[] { new SourceMasterSerialPort(6) };
			SourceMaster device = SourceMaster.Create();
			// Both units are addresses of this machine, where nothing answers.
			device.MasterIP = IPAddress.Loopback;
			device.SlaveIP = IPAddress.Parse("127.0.0.2");
			try
			{
				Assert.False(own.Transmit(new byte[] { 1 }, listed));
				Assert.Equal("SourceMaster transmit to 127.0.0.2 failed.", device.LastErrorMessage);
				Assert.False(own.Retrieve(new byte[] { 1 }, new byte[4], TerminationType.Length, 4, 10, listed));
				Assert.Equal("SourceMaster retrieve from 127.0.0.2 port 6 failed.", device.LastErrorMessage);
			}
			finally
			{
				device.MasterIP = null;
				device.SlaveIP = null;
			}
		}
	}
}
