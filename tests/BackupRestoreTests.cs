/*
 * Starts a copy of the server program in a new folder whose settings name the Virtual hardware
 * type, connects a client to it, and checks that a backup taken while a source exists brings that
 * source back after it was removed and saved. Cleanup shuts the client down, kills the server if
 * it is still running, and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Calrevel.Spyder.Server;
using FenvoRix;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// File > Backup and File > Restore as BackupRestoreHelper runs them: the client's Backup and
	/// Restore, against the server program running on this machine.
	/// </summary>
	[Collection("ServerPorts")]
	public class BackupRestoreTests
	{
		[Fact]
		public void A_backup_restores_onto_the_server_which_restarts_with_it()
		{
			string folder = TestFolders.NewFolder();
			string program = TestFolders.CopyProgram(typeof(ServerMaster).Assembly.Location, folder);
			File.WriteAllText(Path.Combine(folder, "SystemSettings.xml"), "<SystemConfigFile><HalType>Virtual</HalType></SystemConfigFile>");
			var info = TestFolders.StartInfo(program, folder);
			// Under mono this makes the server's Windows-style paths resolve in the test folder.
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			string address = Vista.Net.Utilities.GetFirstLocalIPAddress();
			string file = Path.Combine(folder, "backup.vap");
			var smc = new SystemMgrClient();
			using (var server = Process.Start(info))
			{
				// The server's output is read and dropped so that a full pipe cannot stall it.
				server.OutputDataReceived += (s, e) => { };
				server.ErrorDataReceived += (s, e) => { };
				server.BeginOutputReadLine();
				server.BeginErrorReadLine();
				try
				{
					// The client starts only once port 11112 accepts connections, and connecting
					// is retried because the server may still be starting.
					Assert.True(ServerProgramTests.waitFor(() => ServerProgramTests.listening(address, 11112), TimeSpan.FromSeconds(90)));
					smc.Startup();
					smc.StartupRemotingClient();
					Assert.True(ServerProgramTests.waitFor(() => smc.ConnectToServer(address), TimeSpan.FromSeconds(30)));

					smc.AddSource(smc.CurrentAccessType, new Source("Backed up", 0, 0, 0));
					Assert.True(smc.Backup(smc.CurrentAccessType, file, false));
					// Removing and saving leaves the server without the source, so only the
					// restore can bring it back.
					smc.RemoveSource(smc.CurrentAccessType, "Backed up");
					Assert.True(smc.Save(smc.CurrentAccessType));
					Assert.Null(smc.GetSource(AccessType.Remote, "Backed up"));

					Assert.True(smc.Restore(smc.CurrentAccessType, file));
					Assert.NotNull(smc.GetSource(AccessType.Remote, "Backed up"));
					smc.RemoveSource(AccessType.Remote, "Backed up");
					smc.Save(AccessType.Remote);
				}
				finally
				{
					smc.Shutdown();
					if (!server.HasExited) server.Kill();
					server.WaitForExit(10000);
					// Errors are ignored because files in the folder may still be held open.
					try { Directory.Delete(folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
				}
			}
		}
	}
}
