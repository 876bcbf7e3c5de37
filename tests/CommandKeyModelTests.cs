using FenvoRix;
using Vista.SystemManager;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The command key grid's "Add Multi Script" command: the system makes a key of several
	/// scripts on the given page and cell, which the grid then finds in that page's registers.
	/// </summary>
	[Collection("ServerPorts")]
	public class CommandKeyModelTests
	{
		[Fact]
		public void A_multi_command_key_is_registered_on_its_page_with_a_script_of_its_own()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();

				CommandKey key = smc.AddMultiCommandKey(AccessType.Local, "Multi", 2, 5, Vista.Controller.ScriptType.MIXER_RELATIVE);

				Assert.True(key.IsMultiple);
				Assert.Equal(ScriptType.MultiRelative, key.ScriptType);
				var page = smc.GetRegisterList(AccessType.Local, RegTypes.CmdKey, 2);
				Assert.Equal(key.ID, ((Register)page[2005]).LookupID);
				Assert.Empty(smc.GetRegisterList(AccessType.Local, RegTypes.CmdKey, 3));
				Assert.False(smc.GetScript(AccessType.Local, key.ScriptID).Absolute);

				// Switching the key to absolute is shown as a multi absolute key.
				key.UpdateScriptType(true);
				Assert.Equal(ScriptType.MultiAbsolute, key.ScriptType);
			}
			finally
			{
				smc.Shutdown();
			}
		}
	}
}
