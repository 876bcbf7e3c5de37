/*
 * Builds three packets in memory and reads them back. A controller status must read its queued UI
 * command from the words after the queue count. A cloned calibration packet must not share its
 * words with the original. A router packet with the default session must parse back from its own
 * byte array.
 */
using Vista.Controller.Packets;
using Vista.HAL.Spider;
using Vista.Peripherals.Routers;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The status packet of the local event controllers (ControllerChannel reads it over USB), and
	/// the calibration and router packets.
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
			// Queue entry 0 is expected to come from word 65, with port 3 in its high byte and
			// control 5 in its low byte, and its value from word 66. Word 0 still reads as port
			// status.
			status.GetUICueCmd(0, out port, out control, out value);

			Assert.Equal(3, port);
			Assert.Equal(5, control);
			Assert.Equal(0x1234, value);
			Assert.Equal(0x0101, status.GetPortStatus(0));
		}

		[Fact]
		public void A_word_written_on_a_cloned_calibration_packet_leaves_the_original_as_it_was()
		{
			var original = new CalibrationPacket();
			original.FB1RdClkPhase = 9;

			var clone = (CalibrationPacket)original.Clone();
			clone.FB1RdClkPhase = 5;

			Assert.Equal(9, original.FB1RdClkPhase);
			Assert.Equal(5, clone.FB1RdClkPhase);
		}

		[Fact]
		public void A_router_packet_with_the_default_session_parses_back_with_the_same_session()
		{
			var sent = new EncorePacket("RC");

			var received = new EncorePacket(sent.ToArray());

			Assert.Equal(sent.SessionID, received.SessionID);
			Assert.Equal("RC", received.Message);
		}
	}
}
