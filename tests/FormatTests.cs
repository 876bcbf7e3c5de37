using FenvoRix;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The factory output formats and the input format catalogue that the output and input
	/// panels list and the input measurement matches against.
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

			InputConfig match = formats.GetBestMatchSDI(2);

			Assert.Equal(3300, match.HTotal);
			Assert.Equal(30f, match.VerticalFreq);
			Assert.Equal(1650, formats[VideoFormatType.VF_720p_60].HTotal);
			Assert.Equal(60f, formats[VideoFormatType.VF_720p_60].VerticalFreq);
		}
	}
}
