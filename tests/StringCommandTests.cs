/*
 * Runs text commands through a StringCommandProcessor against a started SystemMgr on the Virtual
 * hardware, then checks layer 2's key frame and screen rectangle. Each test hands a lambda to run,
 * which builds the system, shapes the layer, passes in the system, processor and layer, and shuts
 * the system down afterwards.
 */
using System.Drawing;
using FenvoRix;
using Vista.SystemManager;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The server's text commands (the UDP and serial control protocol), through the
	/// StringCommandProcessor the remoting interface starts, on SystemMgr with the Virtual hardware.
	/// </summary>
	public class StringCommandTests
	{
		/// <summary>
		/// The processor starts only after layer 2's key frame is applied, so each command acts on
		/// a layer 800 wide, at its pixel space's corner, with a 0.1 left crop.
		/// </summary>
		static void run(System.Action<SystemMgr, StringCommandProcessor, LayerBase> test)
		{
			var sys = new SystemMgr();
			sys.Post();
			sys.AppInit();
			try
			{
				// A second pixel space, beside the first on the screen.
				var ps = new PixelSpace(-1, "Right", new Rectangle(1920, 0, 1920, 1080));
				sys.AddPixelSpace(ps);
				sys.AssignLayerToPixelSpace(2, ps.ID);
				LayerBase layer = sys.GetLayer(MixerBus.Program, 2);
				KeyFrame kf = sys.GetKeyFrameFromLayer(MixerBus.Program, 2);
				kf.HSize = 800;
				kf.HPos = 0;
				kf.VPos = 0;
				kf.LeftCrop = 0.1f;
				sys.ApplyKeyFrame(MixerBus.Program, 2, kf);

				var processor = new StringCommandProcessor();
				processor.Startup(sys);
				test(sys, processor, layer);
			}
			finally
			{
				// Shutdown runs in finally, so a failed assertion still stops the system.
				sys.Shutdown();
			}
		}

		[Fact]
		public void AIR_resizes_a_cropped_layer_and_keeps_its_crop()
		{
			run((sys, processor, layer) =>
			{
				Assert.Equal(StringCommandError.Success, processor.ProcessCommand("AIR 1 0 100 2", out _));
				// 900 is the 800 width set in run plus 100.
				Assert.Equal(900, layer.KeyFrame.HSize);
				Assert.Equal(0.1f, layer.KeyFrame.LeftCrop);
			});
		}

		[Fact]
		public void KPS_offset_mode_moves_the_layer_from_its_edge_and_absolute_mode_places_it_on_the_screen()
		{
			run((sys, processor, layer) =>
			{
				Rectangle before = layer.GetAbsoluteRectangle();
				Assert.Equal(StringCommandError.Success, processor.ProcessCommand("KPS 0 100 50 2", out _));
				Rectangle moved = layer.GetAbsoluteRectangle();
				// One pixel either way is accepted around the 100 and 50 offsets.
				Assert.InRange(moved.Left - before.Left, 99, 101);
				Assert.InRange(moved.Top - before.Top, 49, 51);

				// 2000 lies in the Right pixel space, which starts at 1920, so absolute placement
				// takes whole-screen coordinates.
				Assert.Equal(StringCommandError.Success, processor.ProcessCommand("KPS 1 2000 40 2", out _));
				Rectangle placed = layer.GetAbsoluteRectangle();
				Assert.InRange(placed.Left, 1999, 2001);
				Assert.InRange(placed.Top, 39, 41);
			});
		}
	}
}
