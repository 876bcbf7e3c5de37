/*
 * Checks test patterns in three ways: a colour pattern generated for a layer through a
 * disconnected SystemMgrClient and decoded from the layer's loaded still, one pixel of
 * TestPatternGenerator's 8-bit gradient, and TestPatternControl's pattern-type list after
 * SetBitmapTPG. The ServerPorts collection keeps these tests from running in parallel with other
 * classes in that xUnit collection.
 */
using System.Linq;
using FenvoRix;
using SkiaSharp;
using Vista.SystemManager;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The layer panel's "load test pattern": the client draws the pattern through SystemMgrClient
	/// and loads it as the layer's still, as LayerPropertiesPanel calls it.
	/// </summary>
	[Collection("ServerPorts")]
	public class TestPatternTests
	{
		[Fact]
		public void A_test_pattern_loaded_on_a_layer_becomes_its_still_in_the_patterns_colours()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				// Uses the first non-background layer found in the drawing data's key frames.
				int layerID = smc.GetDrawingData(smc.CurrentAccessType).DrawingKeyFrames.Values.First(l => !l.IsBackground).LayerID;
				var data = new TestPatternData { Type = TestPatternType.Color, BackgroundColor = 0xFFFF0000, ForegroundColor = 0xFF00FF00, IsOutlineEnabled = true };

				smc.GenerateTestPatternForLayer(smc.CurrentAccessType, data, MixerBus.Program, layerID, true, false, null);

				// LoadedStill is a file path that Skia decodes below.
				string still = smc.GetDrawingData(smc.CurrentAccessType).GetDrawingKeyFrame(MixerBus.Program, layerID).LoadedStill;
				using (var bmp = SKBitmap.Decode(still))
				{
					Assert.Equal(0xFF00FF00u, (uint)bmp.GetPixel(0, 0));   // outline in the foreground colour
					// The centre pixel is away from the outline, so it must carry the background
					// colour.
					Assert.Equal(0xFFFF0000u, (uint)bmp.GetPixel(bmp.Width / 2, bmp.Height / 2));
				}
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void The_8_bit_colour_gradient_sweeps_red_across_and_blue_along_the_diagonal()
		{
			var generator = new TestPatternGenerator { HSize = 512, VSize = 512, Mode = TestPatternMode.ColorGradient8Bit };

			// On a 512 by 512 gradient, the pixel at x 255 on the top row is expected to be R 255,
			// G 0, B 127.
			System.Drawing.Color pixel = generator.GetBitmap().GetPixel(255, 0);

			Assert.Equal(255, pixel.R);
			Assert.Equal(0, pixel.G);
			Assert.Equal(127, pixel.B);
		}

		[Fact]
		public void The_layer_panel_s_bitmap_test_pattern_control_offers_the_patterns_of_a_category()
		{
			using (var control = new Vista.Controls.PropertyPanels.TestPatternControl())
			{
				control.SetBitmapTPG();

				// cbPatternType is private and is read by reflection to see what SetBitmapTPG put
				// in the list.
				var types = (Telerik.WinControls.UI.RadDropDownList)typeof(Vista.Controls.PropertyPanels.TestPatternControl)
					.GetField("cbPatternType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
				Assert.NotEmpty(types.Items);
				Assert.IsType<TestPatternType>(types.SelectedValue);
			}
		}
	}
}
