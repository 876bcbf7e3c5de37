/*
 * Tests how SystemMgrClient sends calls for each access type. In most tests, connect puts a second
 * SystemMgr into the client's private remoteSystemMgr field, so remote calls run in this process
 * without a network. Recorder logs the names of the calls it overrides and gives fixed results,
 * including a failed Save and configuration. Panel records front panel buttons. The final test
 * starts a real local remoting server and connects to it by this machine's address.
 */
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
		/// <summary>
		/// Records each button index it receives. Locking and refreshing are overridden to do
		/// nothing, so no panel has to exist.
		/// </summary>
		class Panel : InteractiveFrontPanel
		{
			public readonly List<int> Pressed = new List<int>();
			public override void LockFrontPanel() { }
			protected override void refreshPanels() { }
			public override void ButtonAction(int portID, int buttonIndex, bool pressed) { Pressed.Add(buttonIndex); }
		}

		/// <summary>
		/// A system manager whose front panel is a Panel, so the test can read the buttons it
		/// received.
		/// </summary>
		class Remote : SystemMgr
		{
			protected override InteractiveFrontPanel createFrontPanel(SystemConfigFile config) { return new Panel(); }
		}

		/// <summary>
		/// Save returns false and ConfigHelperParallelConfiguration fails with "failed". Shutdown,
		/// Post and AppInit only record their names, so a restart leaves the record in call order.
		/// </summary>
		class Recorder : SystemMgr
		{
			public readonly List<string> Calls = new List<string>();
			public override void Shutdown(bool shutdownRemoting) { Calls.Add("Shutdown"); }
			public override int Post(bool loadData) { Calls.Add("Post"); return 0; }
			public override int AppInit() { Calls.Add("AppInit"); return 0; }
			public override bool Save() { Calls.Add("Save"); return false; }
			public override bool ConfigHelperParallelConfiguration(ParallelConfiguration configuration, out string result) { result = "failed"; return false; }
			public override void AutoSync(MixerBus bus, int layerID) { Calls.Add("AutoSync"); }
			public override void BumpWindows(List<int> layerIDs, LayerResizeOptions resizeOptions) { Calls.Add("BumpWindows"); }
			public override SourceSelectionResult SelectSource(string name, MixerBus bus, int layerID, bool updateElement, bool clearConfigMode)
			{
				Calls.Add("SelectSource");
				return SourceSelectionResult.Success;
			}
		}

		/// <summary>
		/// Sets the client's private remoteSystemMgr field, making remote calls go straight to this
		/// in-process manager.
		/// </summary>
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
				// Port 0, button 7, pressed. The remote Panel should record only 7.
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
				// localSystemMgr is reached directly to confirm that the local manager was changed
				// as well.
				Assert.False(smc.localSystemMgr.OpMonOverlay);
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void A_failed_save_or_configuration_of_a_system_reached_by_address_is_reported()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				var remote = new Recorder();
				// Adds a server entry by address string that is active and backed by the Recorder,
				// so calls made by address reach it.
				smc.RemotingClient.ServerList["192.0.2.9"] = new RemotedSystemManager { Active = true, sys = remote };
				Assert.False(smc.Save(System.Net.IPAddress.Parse("192.0.2.9")));
				Assert.Equal(new[] { "Save" }, remote.Calls);
				// Both the false return and the out string come from the Recorder.
				Assert.False(smc.ConfigHelperParallelConfiguration(System.Net.IPAddress.Parse("192.0.2.9"), new ParallelConfiguration(), out string result));
				Assert.Equal("failed", result);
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
				// Only the remote key is removed, so key 5 added by Both stays on the local
				// manager.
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
				// A virtual 4x4 router with ID 90 added only to the local system. The output read
				// next is the value the remote switches must leave alone.
				var router = new RouterData { ID = 90, Name = "Local", RouterType = "Virtual", Inputs = 4, Outputs = 4 };
				Assert.True(smc.AddRouters(AccessType.Local, new List<RouterData> { router }));
				int before = smc.GetRouterOutput(AccessType.Local, 90, 1);
				connect(smc, new SystemMgr());
				smc.Switch(AccessType.Remote, 90, 1, 3);
				var salvo = new RouterSalvo { RouterID = 90 };
				salvo.AddSalvo(1, 2);
				// A salvo is a second way of switching, and it too must reach only the remote
				// system.
				smc.Switch(AccessType.Remote, salvo);
				Assert.Equal(before, smc.GetRouterOutput(AccessType.Local, 90, 1));
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void Routers_added_for_both_systems_while_disconnected_reach_the_local_one()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				var router = new RouterData { ID = 91, Name = "Both", RouterType = "Virtual", Inputs = 4, Outputs = 4 };
				Assert.True(smc.AddRouters(AccessType.Both, new List<RouterData> { router }));
				Assert.Contains(smc.GetRouters(AccessType.Local), r => r.ID == 91);
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void The_system_manager_restarted_for_both_systems_restarts_the_remote_one()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				var remote = new Recorder();
				connect(smc, remote);
				Assert.True(smc.RestartSystemMgr(AccessType.Both));
				// A restart runs Shutdown, then Post, then AppInit, in that order.
				Assert.Equal(new[] { "Shutdown", "Post", "AppInit" }, remote.Calls);
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void A_layer_synced_for_both_systems_is_synced_on_the_local_one()
		{
			var local = new Recorder();
			// No Startup here: localSystemMgr is set directly, so only the two Recorders receive
			// calls.
			var smc = new SystemMgrClient { localSystemMgr = local };
			connect(smc, new Recorder());
			smc.AutoSync(AccessType.Both, MixerBus.Program, 0);
			// The remote Recorder also gets the call, but only the local record is checked.
			Assert.Equal(new[] { "AutoSync" }, local.Calls);
		}

		[Fact]
		public void A_source_selected_and_windows_bumped_for_both_systems_reach_both_of_them()
		{
			var local = new Recorder();
			var remote = new Recorder();
			var smc = new SystemMgrClient { localSystemMgr = local };
			connect(smc, remote);
			smc.SelectSources(AccessType.Both, "Source", MixerBus.Program, 0);
			smc.BumpWindows(AccessType.Both, new List<int> { 0 }, new LayerResizeOptions());
			Assert.Equal(new[] { "SelectSource", "BumpWindows" }, local.Calls);
			Assert.Equal(new[] { "SelectSource", "BumpWindows" }, remote.Calls);
		}

		[Fact]
		public void A_remote_script_change_is_not_announced_as_a_local_one()
		{
			var smc = new CachingSystemMgrClient();
			var local = new List<int>();
			var remote = new List<int>();
			smc.LocalScriptModified += (sender, scriptID) => local.Add(scriptID);
			smc.RemoteScriptModified += (sender, scriptID) => remote.Add(scriptID);
			// A remote script change should fire only RemoteScriptModified.
			smc.FireRemoteScriptModified(4);
			Assert.Empty(local);
			Assert.Equal(new[] { 4 }, remote);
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
				// Retries the connect every 200 ms for up to 20 seconds, while the local server
				// comes up.
				while (wait.ElapsedMilliseconds < 20000 && !smc.ConnectToServer(address))
					Thread.Sleep(200);
				Assert.True(smc.IsConnected);

				// The still is in the cache and sent to the server; then its original is gone.
				cached = Path.Combine(smc.ImageFolder, "cached-still.bmp");
				// 64 zero bytes are enough for a file to exist in the image cache.
				File.WriteAllBytes(cached, new byte[64]);
				Assert.True(smc.EnsureStillAtServer(ref cached));
				// The same file name in a new, empty folder, so no file exists at this path.
				string gone = Path.Combine(TestFolders.NewFolder(), "cached-still.bmp");

				// Expected to succeed because a still with this name is already in the cache and
				// on the server.
				Assert.True(smc.EnsureStillAtServer(ref gone));
			}
			finally
			{
				// Removes the still from the server and from the cache only if it was created.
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
