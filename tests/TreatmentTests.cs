/*
 * Checks treatments stored and applied through SystemMgr on the Virtual hardware: one stored again
 * under the default ID stays the default, and applying one copies its shadow colour onto a layer.
 */
using System.Diagnostics;
using System.Linq;
using FenvoRix;
using Vista.SystemManager;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Treatments as the treatment grid stores and applies them, through SystemMgr on the Virtual
	/// hardware.
	/// </summary>
	public class TreatmentTests
	{
		[Fact]
		public void A_treatment_saved_again_under_the_default_ID_stays_the_default()
		{
			var sys = new SystemMgr();
			sys.Post();
			sys.AppInit();
			try
			{
				sys.AddTreatment(3, new Treatment { Name = "Drop" });
				sys.SetTreatmentDefault(3);
				// The default is expected to follow ID 3 to the newly stored treatment.
				sys.AddTreatment(3, new Treatment { Name = "Drop 2" });

				Assert.Equal("Drop 2", sys.Treatments.DefaultTreatment?.Name);
			}
			finally
			{
				sys.Shutdown();
			}
		}

		[Fact]
		public void Applying_a_treatment_gives_the_layer_its_shadow_colour()
		{
			var sys = new SystemMgr();
			sys.Post();
			sys.AppInit();
			try
			{
				LayerBase layer = sys.HAL.Layers.Cast<LayerBase>().First(l => !l.IsBackground);
				var t = new Treatment(layer.KeyFrame) { Name = "Red shadow", ShadowRed = 200, ShadowGreen = 10, ShadowBlue = 20 };
				sys.AddTreatment(3, t);

				sys.ApplyTreatment(MixerBus.Program, layer.LayerID, 3, false);

				// The layer is polled every 20 ms for up to 3 s until its red reaches 200; then
				// all three channels are checked.
				var watch = Stopwatch.StartNew();
				while (layer.KeyFrame.ShadowRed != 200 && watch.ElapsedMilliseconds < 3000)
					System.Threading.Thread.Sleep(20);
				Assert.Equal((200, 10, 20), (layer.KeyFrame.ShadowRed, layer.KeyFrame.ShadowGreen, layer.KeyFrame.ShadowBlue));
				// Matches compares the stored treatment with the layer's key frame after it was
				// applied.
				Assert.True(sys.GetTreatment(3).Matches(layer.KeyFrame));
			}
			finally
			{
				sys.Shutdown();
			}
		}
	}
}
