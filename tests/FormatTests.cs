/*
 * Checks the format tables and conversions without hardware. Each factory output timing must leave
 * a back porch. SDI and analog matches are checked against the input catalogue. Pixel-space
 * rectangles must join into one boundary. A refresh rate must convert under a culture whose
 * decimal mark is a comma. Each test makes its own lists, so the Remove in the analog test reaches
 * no other test.
 */
using System.Drawing;
using System.Globalization;
using System.Threading;
using FenvoRix;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The factory output formats and the input format catalogue that the output and input
	/// panels list and the input measurement matches against, and the pixel-space output boundary.
	/// </summary>
	public class FormatTests
	{
		[Fact]
		public void Every_factory_output_format_leaves_a_horizontal_back_porch()
		{
			foreach (OutputConfigBase config in new OutputConfigFactorySortedList())
				Assert.True(config.HTotal > config.HActive + config.HFrontPorch + config.HSyncWidth, config.Name);
		}

		[Fact]
		public void An_SDI_match_at_another_720p_rate_leaves_the_catalogue_s_720p_60_entry_as_it_was()
		{
			var formats = new VideoFormatSortedList();

			// The match has twice the 720p 60 line length at half its rate. The catalogue's own
			// entry must still read 1650 and 60, so the match has to be a separate object.
			InputConfig match = formats.GetBestMatchSDI(2);

			Assert.Equal(3300, match.HTotal);
			Assert.Equal(30f, match.VerticalFreq);
			Assert.Equal(1650, formats[VideoFormatType.VF_720p_60].HTotal);
			Assert.Equal(60f, formats[VideoFormatType.VF_720p_60].VerticalFreq);
		}

		[Fact]
		public void The_output_boundary_reaches_the_bottom_of_a_region_placed_below_another()
		{
			var spaces = new PixelSpaceSortedList();
			spaces.Add(-1, new PixelSpace(0, "top", new Rectangle(0, 0, 1920, 1080)));
			spaces.Add(-1, new PixelSpace(0, "bottom", new Rectangle(0, 1080, 1920, 1080)));

			Assert.Equal(new Rectangle(0, 0, 1920, 2160), spaces.GetOutBoundryRect());
		}

		[Fact]
		public void A_fractional_refresh_rate_converts_under_a_comma_decimal_culture()
		{
			CultureInfo saved = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				// The culture is put back in finally, so later tests on this thread keep the old
				// one.
				Assert.Equal(59.94f, VerticalRefreshRate.FR_59_94.ToFloat());
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = saved;
			}
		}

		[Fact]
		public void An_analog_match_skips_a_candidate_removed_from_the_catalogue()
		{
			var formats = new VideoFormatSortedList();
			formats.Remove(VideoFormatType.VF_1080i_25);

			// The 1080i 25 entry is removed, so these analog arguments must fall to the 1080i(30)
			// entry and not to the removed candidate.
			InputConfig match = formats.GetBestMatchAnalog(33750, 1125, 1080, true);

			Assert.Equal("1080i(30)", match.Name);
		}
	}
}
