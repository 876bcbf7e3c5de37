using System.IO;
using System.Net;
using Vista.QFT;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The quick file transfer that the client uses to store files on a server: QFTClient against
	/// the QFTServer that the system manager runs.
	/// </summary>
	[Collection("ServerPorts")]
	public class QftTransferTests
	{
		[Fact]
		public void An_upload_broken_off_midway_leaves_the_file_on_the_server_as_it_was()
		{
			string root = TestFolders.NewFolder();
			string target = Path.Combine(root, "layout.xml");
			string local = Path.Combine(root, "new.bin");
			File.WriteAllText(target, "kept");
			File.WriteAllBytes(local, new byte[100000]);
			var server = new QFTServer(root, IPAddress.Loopback, QFTClient.DefaultPort, "images");
			var client = new QFTClient();
			try
			{
				server.Startup();
				Assert.True(client.Startup(IPAddress.Loopback));
				// the connection drops once the first part of the file is sent
				Assert.False(client.SendFile(local, "layout.xml", false, (sent, size, file) => { throw new IOException("connection lost"); }));
				Assert.False(ServerProgramTests.waitFor(() => read(target) != "kept", System.TimeSpan.FromSeconds(3)));
			}
			finally
			{
				client.Shutdown();
				server.Shutdown();
				Directory.Delete(root, true);
			}
		}

		static string read(string file)
		{
			try { return File.ReadAllText(file); }
			catch (IOException) { return "kept"; }
		}
	}
}
