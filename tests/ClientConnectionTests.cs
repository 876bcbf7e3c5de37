using System.Diagnostics;
using System.Threading;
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
	}

	/// <summary>Tests that open the system manager's network ports run one at a time.</summary>
	[CollectionDefinition("ServerPorts", DisableParallelization = true)]
	public class ServerPortsCollection { }
}
