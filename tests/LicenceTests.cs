using Vista.HAL.Spider;
using Xunit;

namespace Tests
{
	/// <summary>The licence check that the server's start runs (the hardware layer's GetLicensedOptions, Version3).</summary>
	public class LicenceTests
	{
		[Fact]
		public void On_Spider0806_without_a_licence_file_Version3_is_not_enabled()
		{
			var options = new HALSpider(null, null).GetLicensedOptions();
			Assert.True(options == null || !options.Version3);
		}
	}
}
