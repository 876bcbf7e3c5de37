using FenvoRix;
using FenvoRix.TestPatterns;
using Xunit;

namespace Tests
{
	public class TestPatternRenderingTests
	{
		[Fact]
		public void A_pattern_sent_as_data_draws_at_the_asked_size_with_its_colours_and_outline()
		{
			var data = new TestPatternData { Type = FenvoRix.TestPatternType.Color, BackgroundColor = 0xFFFF0000, ForegroundColor = 0xFF00FF00, IsOutlineEnabled = true };
			var tp = new TestPattern(data);
			Assert.Equal(FenvoRix.TestPatterns.TestPatternType.Color, tp.Type);
			Assert.Equal(FenvoRix.TestPatternType.Color, tp.Type.ToDataTestPatternType());

			using (var bmp = new TestPatternGenerator().GetBitmap(tp, 64, 32))
			{
				Assert.Equal(64, bmp.Width);
				Assert.Equal(32, bmp.Height);
				Assert.Equal(0xFF00FF00u, (uint)bmp.GetPixel(0, 0));   // outline in the foreground colour
				Assert.Equal(0xFFFF0000u, (uint)bmp.GetPixel(32, 16)); // background inside
			}
		}
	}
}
