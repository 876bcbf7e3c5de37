using Vista.Controller.Packets;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The status packet of the local event controllers (ControllerChannel reads it over USB).
	/// </summary>
	public class ControllerStatusTests
	{
		[Fact]
		public void A_queued_UI_command_is_read_after_the_queue_count_not_from_the_port_status_words()
		{
			var status = new ControllerStatus();
			status[0] = 0x0101;
			status[1] = 0x0202;
			status.UIQueCmdCount = 1;
			status[65] = 0x0305;
			status[66] = 0x1234;

			byte port, control;
			ushort value;
			status.GetUICueCmd(0, out port, out control, out value);

			Assert.Equal(3, port);
			Assert.Equal(5, control);
			Assert.Equal(0x1234, value);
			Assert.Equal(0x0101, status.GetPortStatus(0));
		}
	}
}
