using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Lifetime;
using System.Security;
using System.Threading;
using FenvoRix;
using Vista.SystemManager;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The client program's connection to a server on this machine: its SystemMgrClient starts
	/// the local system manager's remoting server (the debug menu's local remoting server), finds
	/// it among the servers it hears, and connects to it by this machine's address.
	/// </summary>
	[Collection("ServerPorts")]
	public class ClientConnectionTests
	{
		[Fact]
		public void The_client_connects_to_the_server_on_this_machine()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				smc.TEST_StartupLocalSystemAsRemote();
				string address = Vista.Net.Utilities.GetFirstLocalIPAddress();

				var wait = Stopwatch.StartNew();
				while (wait.ElapsedMilliseconds < 20000)
				{
					var servers = smc.GetServersAvailableAsStrings();
					if (servers != null && servers.Contains(address))
						break;
					Thread.Sleep(200);
				}

				Assert.True(smc.ConnectToServer(address));
				Assert.True(smc.IsConnected);
				Assert.Equal(AccessType.Remote, smc.CurrentAccessType);
				Assert.Equal(address, smc.CurrentServer.ToString());

				smc.DisconnectFromServer();
				Assert.Equal(AccessType.Local, smc.CurrentAccessType);
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void The_client_still_finds_a_server_that_was_unreachable_when_it_first_pinged()
		{
			var smc = new SystemMgrClient();
			ServerUDPInterface early = new ServerUDPInterface(command => "0");
			try
			{
				smc.Startup();
				// the server's pings start before its remoting interface listens, so the first connect fails
				var config = smc.localSystemMgr.ConfigFile;
				early.Startup(0, HardwareType.Virtual, config.UdpEventPort, config.UdpControlPort, config.AllowEventMulticast);
				Thread.Sleep(3000);
				early.Shutdown();
				smc.TEST_StartupLocalSystemAsRemote();
				string address = Vista.Net.Utilities.GetFirstLocalIPAddress();

				var wait = Stopwatch.StartNew();
				var servers = smc.GetServersAvailableAsStrings();
				while (wait.ElapsedMilliseconds < 20000 && (servers == null || !servers.Contains(address)))
				{
					Thread.Sleep(200);
					servers = smc.GetServersAvailableAsStrings();
				}
				Assert.Contains(address, servers.Cast<string>());
			}
			finally
			{
				early.Shutdown();
				smc.Shutdown();
			}
		}

		[Fact]
		public void The_published_system_manager_still_answers_once_a_remoting_lease_would_have_run_out()
		{
			// remoting leases of one second, in an application domain of its own
			// The domain is left loaded, as the server program test's is.
			var domain = AppDomain.CreateDomain("lease", null, AppDomain.CurrentDomain.SetupInformation);
			var run = (IdleServer)domain.CreateInstanceAndUnwrap(typeof(IdleServer).Assembly.FullName, typeof(IdleServer).FullName);
			Assert.Equal(HardwareType.Virtual, run.AskAfterIdle());
		}

		[Fact]
		public void The_published_system_manager_takes_no_event_handler_from_a_client()
		{
			// its clients hear its events by UDP; over remoting it reads data, not callbacks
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
				var remote = (SystemMgr)Activator.GetObject(typeof(SystemMgr), "tcp://127.0.0.1:" + port + "/" + ServerRemotingInterface.ObjectUri);
				Assert.Equal(HardwareType.Virtual, remote.HardwareType);
				Assert.Throws<SecurityException>(() => remote.PixelSpacesChanged += pixelSpacesChanged);
			}
			finally
			{
				remoting.Shutdown();
			}
		}

		static void pixelSpacesChanged(object sender, EventArgs e) { }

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

	/// <summary>Tests that open the system manager's network ports run one at a time.</summary>
	[CollectionDefinition("ServerPorts", DisableParallelization = true)]
	public class ServerPortsCollection { }
}
