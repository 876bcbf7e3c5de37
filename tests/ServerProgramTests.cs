using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Calrevel.Spyder.Server;
using FenvoRix;
using Vista.SystemManager;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The server program itself (006's ServerMaster and Vista.Spider.Server.exe) on the Virtual
	/// hardware: its window's init worker starts the system and the remoting interface, closing
	/// the window saves, and a second copy of the program refuses to start. (ClientConnectionTests
	/// covers a SystemMgrClient talking to the system manager.)
	/// </summary>
	public class ServerProgramTests
	{
		static string appFolder => Path.GetDirectoryName(typeof(ServerMaster).Assembly.Location);

		/// <summary>ServerMaster, telling when its init worker is done and showing its system.</summary>
		class WatchedServer : ServerMaster
		{
			public readonly ManualResetEvent Initialized = new ManualResetEvent(false);

			public WatchedServer(SystemConfigFile config) : base(config) { }

			public SystemMgr System => sys;

			protected override void init_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
			{
				base.init_RunWorkerCompleted(sender, e);
				Initialized.Set();
			}
		}

		internal static bool listening(string address, int port)
		{
			try
			{
				using (var client = new TcpClient())
				{
					client.Connect(IPAddress.Parse(address), port);
					return true;
				}
			}
			catch (SocketException)
			{
				return false;
			}
		}

		internal static bool waitFor(Func<bool> condition, TimeSpan timeout)
		{
			var watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed > timeout) return false;
				Thread.Sleep(250);
			}
			return true;
		}

		[Fact]
		public void ServerMaster_starts_the_Virtual_system_with_its_remoting_interface_and_saves_when_closed()
		{
			// Mono's Windows Forms posts a BackgroundWorker's completion to the thread that made the
			// process's first control, and other tests make controls on threads that no longer pump;
			// so the server window runs in an application domain of its own, as in its own program.
			// The domain is left loaded: unloading it makes Mono free the assemblies that only it had
			// loaded, and later tests that use their generic types then crash the test host.
			var domain = AppDomain.CreateDomain("server", null, AppDomain.CurrentDomain.SetupInformation);
			var run = (InOwnDomain)domain.CreateInstanceAndUnwrap(typeof(InOwnDomain).Assembly.FullName, typeof(InOwnDomain).FullName);
			string failure = run.Run();
			Assert.True(failure == null, failure);
		}

		public class InOwnDomain : MarshalByRefObject
		{
			public string Run()
			{
				try { startAndClose(); return null; }
				catch (Exception ex) { return ex.ToString(); }
			}
		}

		static void startAndClose()
		{
			var config = new SystemConfigFile();
			Assert.Equal(HardwareType.Virtual, config.HalType);
			string address = Vista.Net.Utilities.GetFirstLocalIPAddress();
			Assert.NotNull(address);

			WatchedServer server = null;
			Exception uiError = null;
			var ui = new Thread(() =>
			{
				try
				{
					server = new WatchedServer(config);
					Application.Run(server);
				}
				catch (Exception ex) { uiError = ex; }
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.IsBackground = true;
			ui.Start();

			string saved = null;
			bool closed = false;
			try
			{
				Assert.True(waitFor(() => server != null && server.Initialized.WaitOne(0), TimeSpan.FromSeconds(90)), "the init worker did not finish");
				SystemMgr sys = server.System;
				Assert.NotNull(sys);
				Assert.Equal(HardwareType.Virtual, sys.HardwareType);
				Assert.True(sys.GetLayerCount() > 2);
				Assert.True(listening(address, config.MarshallingPort), "nothing listens at " + address + ":" + config.MarshallingPort);
				// the title bar the init worker sets once the system is up
				string title = (string)server.Invoke(new Func<string>(() => server.Text));
				Assert.Contains(string.Format("({0} inputs, {1} outputs)", sys.GetLayerCount() - 2, sys.GetOutputCount()), title);

				saved = sys.SystemDataFileName;
				if (File.Exists(saved)) File.Delete(saved);
			}
			finally
			{
				if (server != null && server.IsHandleCreated)
					server.BeginInvoke(new MethodInvoker(server.Close));
				closed = ui.Join(TimeSpan.FromSeconds(60));
			}
			Assert.True(closed, "the window did not close");
			Assert.Null(uiError);
			// the shutdown worker saved and shut the system down
			Assert.Null(server.System);
			Assert.True(File.Exists(saved));
		}

		[Fact]
		public void A_second_copy_of_the_server_program_refuses_to_start()
		{
			// a copy of the program with settings of its own: Virtual hardware, a free port
			string folder = TestFolders.NewFolder();
			string program = TestFolders.CopyProgram(Path.Combine(appFolder, "Vista.Spider.Server.exe"), folder);
			var probe = new TcpListener(IPAddress.Any, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			File.WriteAllText(Path.Combine(folder, "SystemSettings.xml"),
				"<SystemConfigFile><HalType>Virtual</HalType><MarshallingPort>" + port + "</MarshallingPort></SystemConfigFile>");
			string address = Vista.Net.Utilities.GetFirstLocalIPAddress();

			var info = new ProcessStartInfo("mono", "\"" + program + "\"")
			{
				WorkingDirectory = folder,
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			info.EnvironmentVariables["MONO_IOMAP"] = "all";

			using (var first = Process.Start(info))
			{
				first.OutputDataReceived += (s, e) => { };
				first.ErrorDataReceived += (s, e) => { };
				first.BeginOutputReadLine();
				first.BeginErrorReadLine();
				try
				{
					Assert.True(waitFor(() => first.HasExited || listening(address, port), TimeSpan.FromSeconds(90)),
						"the first copy's remoting interface is not listening at " + address + ":" + port);
					Assert.False(first.HasExited, "the first copy ended");

					using (var second = Process.Start(info))
					{
						second.OutputDataReceived += (s, e) => { };
						second.ErrorDataReceived += (s, e) => { };
						second.BeginOutputReadLine();
						second.BeginErrorReadLine();
						bool ended = second.WaitForExit(30000);
						if (!ended) second.Kill();
						Assert.True(ended, "the second copy kept running");
					}
					Assert.False(first.HasExited, "the first copy ended with the second");
				}
				finally
				{
					if (!first.HasExited)
					{
						first.Kill();
						first.WaitForExit(10000);
					}
					try { Directory.Delete(folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
				}
			}
		}
	}
}
