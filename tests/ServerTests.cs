using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using FenvoRix;
using Vista.SystemManager;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The server's jobs (ServerMaster.initSystem and its shutdown) through 004's classes, on the
	/// Virtual hardware that the shipped SystemSettings.xml selects.
	/// </summary>
	public class ServerTests
	{
		static string appFolder => Path.GetDirectoryName(typeof(SystemMgr).Assembly.Location);

		[Fact]
		public void The_shipped_settings_select_the_Virtual_hardware()
		{
			var config = new SystemConfigFile(Path.Combine(appFolder, "SystemSettings.xml"));
			Assert.Equal(HardwareType.Virtual, config.HalType);
			Assert.Equal(11112, config.MarshallingPort);
		}

		[Fact]
		public void The_system_manager_starts_its_remoting_interface_which_answers_a_SystemMgrClient_and_saves_on_shutdown()
		{
			string address = Vista.Net.Utilities.GetFirstLocalIPAddress();
			Assert.NotNull(address);

			// what the server's init worker does
			var sys = new SystemMgr();
			Assert.Equal(HardwareType.Virtual, sys.HardwareType);
			sys.Post();
			sys.AppInit();
			Assert.True(sys.StartupRemotingInterface());

			// the server's data explorer: one row per frame configuration
			var data = new Vista.SystemManager.Config.SystemConfigData();
			data.FillDataSet(sys.GetDataObjectData());
			Assert.NotEmpty(sys.GetDataObjectData().FrameConfigs);
			Assert.Equal(sys.GetDataObjectData().FrameConfigs.Count, data.Tables["FrameConfigs"].Rows.Count);
			new Calrevel.Spyder.Server.Controls.DataExplorer().Startup(sys);
			try
			{
				var client = new SystemMgrClient();
				client.Startup();
				client.StartupRemotingClient();
				try
				{
					var watch = Stopwatch.StartNew();
					bool connected = false;
					while (!connected && watch.Elapsed < TimeSpan.FromSeconds(30))
					{
						connected = client.ConnectToServer(address);
						if (!connected) Thread.Sleep(500);
					}
					Assert.True(connected, "the client finds no server at " + address);
					SystemMgr remote = client.GetCurrentRemoteServer();
					Assert.Equal(HardwareType.Virtual, remote.HardwareType);
					Assert.Equal(sys.GetLayerCount(), remote.GetLayerCount());
				}
				finally
				{
					client.ShutdownRemotingClient();
					client.Shutdown();
				}
			}
			finally
			{
				// what the server's shutdown worker does
				string saved = sys.SystemDataFileName;
				if (File.Exists(saved)) File.Delete(saved);
				Assert.True(sys.Save());
				sys.Shutdown();
				Assert.True(File.Exists(saved));
			}
		}

		[Fact]
		public void The_published_system_manager_still_answers_once_a_remoting_lease_would_have_run_out()
		{
			// remoting leases of one second, in an application domain of its own
			var domain = AppDomain.CreateDomain("lease", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				var run = (IdleServer)domain.CreateInstanceAndUnwrap(typeof(IdleServer).Assembly.FullName, typeof(IdleServer).FullName);
				Assert.Equal(HardwareType.Virtual, run.AskAfterIdle());
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		public class IdleServer : MarshalByRefObject
		{
			public HardwareType AskAfterIdle()
			{
				LifetimeServices.LeaseTime = LifetimeServices.RenewOnCallTime = TimeSpan.FromSeconds(1);
				LifetimeServices.LeaseManagerPollTime = TimeSpan.FromMilliseconds(100);
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				var sys = new SystemMgr();
				sys.ConfigFile.MarshallingPort = port;
				var remoting = new ServerRemotingInterface(sys);
				remoting.Startup();
				try
				{
					Thread.Sleep(3000);
					var remote = (SystemMgr)Activator.GetObject(typeof(SystemMgr), "tcp://127.0.0.1:" + port + "/" + ServerRemotingInterface.ObjectUri);
					return remote.HardwareType;
				}
				finally
				{
					remoting.Shutdown();
				}
			}
		}
	}
}
