using Vista.Licensing;
using Xunit;

namespace Tests
{
	/// <summary>The licence check that the server's start runs (GetLicensedOptions, Version3).</summary>
	public class LicenceTests
	{
		[Fact]
		public void Without_a_licence_file_on_this_machine_Version3_is_not_enabled()
		{
			var options = new SpyderLicensedOptions();
			Assert.False(options.ProcessLicenseFile(false));
			Assert.False(options.Version3);
		}
	}
}
