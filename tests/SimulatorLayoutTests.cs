using System.Drawing;
using FenvoRix;
using Vista.SystemManager;
using Vista.SystemManager.Net.Bindable;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The display simulator hit-tests and drags in screen units: BindableDrawingData lays a
	/// bus's pixel spaces out by the view origin and the zoom, and draws a preview matte where
	/// its program pixel space is. (Layers go the same way; their key frame wrapper needs WPF,
	/// which does not load under Mono.)
	/// </summary>
	public class SimulatorLayoutTests
	{
		static DrawingData twoMattes()
		{
			var data = new DrawingData();
			data.PixelSpaces.Add(1, new DrawingPixelSpace { ID = 1, Name = "PGM", Rect = new Rectangle(1920, 0, 1920, 1080), Scale = 1f });
			data.PixelSpaces.Add(2, new DrawingPixelSpace { ID = 2, Name = "PVW", Rect = new Rectangle(0, 2000, 960, 540), Scale = 0.5f });
			data.PreviewPixelSpaceIDs.Add(1, 2);
			return data;
		}

		[Fact]
		public void Pixel_spaces_are_moved_by_the_origin_and_zoomed_and_a_preview_matte_is_drawn_where_its_program_pixel_space_is()
		{
			var program = new BindableDrawingData(MixerBus.Program);
			program.Update(twoMattes(), 0.5, new Point(1920, 0));
			var preview = new BindableDrawingData(MixerBus.Preview);
			preview.Update(twoMattes(), 0.5, new Point(1920, 0));

			var pgm = Assert.Single(program.PixelSpaces);
			var pvw = Assert.Single(preview.PixelSpaces);
			Assert.Equal((1, MixerBus.Program, new Rectangle(0, 0, 960, 540)), (pgm.ID, pgm.Bus, pgm.Rect));
			Assert.Equal((2, MixerBus.Preview, new Rectangle(0, 0, 960, 540)), (pvw.ID, pvw.Bus, pvw.Rect));
		}
	}
}
