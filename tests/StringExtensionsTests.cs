/*
 * Checks that ClipOrPad returns exactly the asked length (space padding, clipping, or only spaces
 * for null) and that image files are recognised by extension.
 */
using Vista.Extensions;
using Xunit;

namespace Tests
{
	public class StringExtensionsTests
	{
		[Fact]
		public void ClipOrPadGivesExactlyTheLineLength()
		{
			Assert.Equal("ab  ", "ab".ClipOrPad(4));
			Assert.Equal("abcd", "abcdef".ClipOrPad(4));
			Assert.Equal("    ", ((string)null).ClipOrPad(4));
		}

		[Fact]
		public void ImageFilesAreKnownByExtensionInAnyCase()
		{
			Assert.True("still.PNG".IsSupportedImageFile());
			Assert.False("movie.avi".IsSupportedImageFile());
			Assert.False("noextension".IsSupportedImageFile());
		}
	}
}
