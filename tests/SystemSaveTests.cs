using FenvoRix;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// File > Save of the client's local system, read back by a restart of its system manager.
	/// </summary>
	[Collection("ServerPorts")]
	public class SystemSaveTests
	{
		[Fact]
		public void A_source_name_with_an_accent_is_saved_and_read_back()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				smc.AddSource(AccessType.Local, new Source("Caméra 1", 0, 0, 0));
				Assert.True(smc.Save(AccessType.Local));
				smc.RemoveSource(AccessType.Local, "Caméra 1");

				Assert.True(smc.RestartSystemMgr(AccessType.Local));
				Assert.NotNull(smc.GetSource(AccessType.Local, "Caméra 1"));
				smc.RemoveSource(AccessType.Local, "Caméra 1");
				smc.Save(AccessType.Local);
			}
			finally
			{
				smc.Shutdown();
			}
		}
	}
}
