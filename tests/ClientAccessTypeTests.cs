using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using FenvoRix;
using Vista.Peripherals.Routers;
using Vista.SystemManager;
using Vista.SystemManager.FrontPanel;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The client's commands sent with an access type: Local, Remote or Both reach the systems
	/// they name. The remote system is a second system manager in this process.
	/// </summary>
	[Collection("ServerPorts")]
	public class ClientAccessTypeTests
	{
		class Panel : InteractiveFrontPanel
		{
			public readonly List<int> Pressed = new List<int>();
			public override void LockFrontPanel() { }
			protected override void refreshPanels() { }
			public override void ButtonAction(int portID, int buttonIndex, bool pressed) { Pressed.Add(buttonIndex); }
		}

		class Remote : SystemMgr
		{
			protected override InteractiveFrontPanel createFrontPanel(SystemConfigFile config) { return new Panel(); }
		}

		static void connect(SystemMgrClient smc, SystemMgr remote)
		{
			typeof(SystemMgrClient).GetField("remoteSystemMgr", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(smc, remote);
		}

		[Fact]
		public void A_front_panel_button_pressed_for_both_systems_reaches_the_remote_one()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				var remote = new Remote();
				connect(smc, remote);
				smc.FrontPanelButtonAction(AccessType.Both, 0, 7, true);
				Assert.Equal(new[] { 7 }, ((Panel)remote.FrontPanelInterface).Pressed);
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void The_operator_monitor_overlay_set_for_both_systems_changes_the_local_one()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				var remote = new SystemMgr();
				connect(smc, remote);
				smc.SetOpMonOverlay(AccessType.Both, false);
				Assert.False(remote.OpMonOverlay);
				Assert.False(smc.localSystemMgr.OpMonOverlay);
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void A_function_key_removed_from_the_remote_system_stays_on_the_local_one()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				var remote = new SystemMgr();
				connect(smc, remote);
				smc.AddFunctionKey(AccessType.Both, 5, new FreezeLayerKey());
				smc.RemoveFunctionKey(AccessType.Remote, 5);
				Assert.False(remote.FunctionKeys.ContainsKey(5));
				Assert.True(smc.localSystemMgr.FunctionKeys.ContainsKey(5));
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void A_router_switched_on_the_remote_system_stays_as_it_was_on_the_local_one()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				var router = new RouterData { ID = 90, Name = "Local", RouterType = "Virtual", Inputs = 4, Outputs = 4 };
				Assert.True(smc.AddRouters(AccessType.Local, new List<RouterData> { router }));
				int before = smc.GetRouterOutput(AccessType.Local, 90, 1);
				connect(smc, new SystemMgr());
				smc.Switch(AccessType.Remote, 90, 1, 3);
				var salvo = new RouterSalvo { RouterID = 90 };
				salvo.AddSalvo(1, 2);
				smc.Switch(AccessType.Remote, salvo);
				Assert.Equal(before, smc.GetRouterOutput(AccessType.Local, 90, 1));
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void A_still_whose_original_is_gone_is_found_in_the_cache_and_on_the_server()
		{
			var smc = new SystemMgrClient();
			string cached = null;
			try
			{
				smc.Startup();
				smc.TEST_StartupLocalSystemAsRemote();
				string address = Vista.Net.Utilities.GetFirstLocalIPAddress();
				var wait = Stopwatch.StartNew();
				while (wait.ElapsedMilliseconds < 20000 && !smc.ConnectToServer(address))
					Thread.Sleep(200);
				Assert.True(smc.IsConnected);

				// The still is in the cache and sent to the server; then its original is gone.
				cached = Path.Combine(smc.ImageFolder, "cached-still.bmp");
				File.WriteAllBytes(cached, new byte[64]);
				Assert.True(smc.EnsureStillAtServer(ref cached));
				string gone = Path.Combine(TestFolders.NewFolder(), "cached-still.bmp");

				Assert.True(smc.EnsureStillAtServer(ref gone));
			}
			finally
			{
				if (cached != null)
				{
					smc.RemoveFile(cached);
					File.Delete(cached);
				}
				smc.Shutdown();
			}
		}
	}
}
