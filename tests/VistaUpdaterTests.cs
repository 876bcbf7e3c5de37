/*
 * Drives AppUpdater against temporary folders. Each test makes a folder, makes it the current
 * directory, writes an AppStart.xml there with writeConfig, and restores the old directory in
 * finally. Update zips named after a version go into NewUpdate, with entries under the update root
 * and that version. The tests then check where files land, whether a reboot is requested and which
 * executable path results. The last test runs the updater program itself under mono in a copied
 * folder.
 */
using System.IO;
using Vista.Updater;
using Xunit;

namespace Tests
{
	/// <summary>VistaUpdater (003): AppStart.xml lives in the current directory, so these run one at a time.</summary>
	[Collection("CurrentDirectory")]
	public class VistaUpdaterTests
	{
		/// <summary>Writes an AppStart.xml in the folder whose paths all lie in it; returns the build root.</summary>
		static string writeConfig(string root, string curBuild, string executable)
		{
			// The config file name is relative, so SaveToFile writes it into whichever folder is
			// current.
			var cf = new AppStartConfigFile("AppStart.xml");
			cf.UpdateRoot = "Applications/SpyderServer/";
			// Each folder ends in a slash, and the tests later combine the returned build root
			// with a version folder.
			cf.BuildRoot = Path.Combine(root, "SpyderServer") + "/";
			cf.UpdateDirectory = Path.Combine(root, "NewUpdate") + "/";
			cf.UpdatesProcessedDirectory = Path.Combine(root, "UpdatesProcessed") + "/";
			cf.CurBuild = curBuild;
			cf.AppExecutable = executable;
			Assert.True(cf.SaveToFile());
			return cf.BuildRoot;
		}

		[Fact]
		public void MissingConfigIsCreatedThenLoaded()
		{
			string saved = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(TestFolders.NewFolder());
			try
			{
				var client = new AppUpdater();
				// A fresh folder holds no AppStart.xml, so the first updater finds none.
				Assert.False(client.ConfigFileExists);
				client.CreateConfigFile();
				Assert.True(client.ConfigFileExists);

				// A second AppUpdater reads the file the first one created; its defaults give
				// build Version 0.0.0 and the server program.
				var next = new AppUpdater();
				Assert.True(next.LoadConfigFile());
				Assert.EndsWith(Path.Combine("Version 0.0.0", "Vista.Spider.Server.exe"), next.GetExecPath());
			}
			finally { Directory.SetCurrentDirectory(saved); }
		}

		[Fact]
		public void EnvironmentFoldersAreMadeWhenMissing()
		{
			string saved = Directory.GetCurrentDirectory();
			string root = TestFolders.NewFolder();
			Directory.SetCurrentDirectory(root);
			try
			{
				writeConfig(root, "Version 1.0.0", "server.sh");
				var client = new AppUpdater();
				Assert.True(client.LoadConfigFile());
				// EnsureEnvironmentIsValid creates the build, update and processed folders named
				// in the config; NewUpdate is new and empty, so no update is available.
				client.EnsureEnvironmentIsValid();
				Assert.True(Directory.Exists(Path.Combine(root, "SpyderServer")));
				Assert.True(Directory.Exists(Path.Combine(root, "NewUpdate")));
				Assert.True(Directory.Exists(Path.Combine(root, "UpdatesProcessed")));
				Assert.False(client.IsUpdateAvail);
			}
			finally { Directory.SetCurrentDirectory(saved); }
		}

		[Fact]
		public void UpdateZipIsAppliedWithReplacementAndBatchFiles()
		{
			string saved = Directory.GetCurrentDirectory();
			string root = TestFolders.NewFolder();
			Directory.SetCurrentDirectory(root);
			try
			{
				string buildRoot = writeConfig(root, "Version 1.0.0", "server.sh");
				// The replacement target folder is the C: drive root, c:\ - here a folder of that name in the current directory.
				string drive = Path.Combine(root, @"c:\");
				Directory.CreateDirectory(drive);
				// Only the existing panel.ini is expected to be replaced; absent.ini has no file
				// in place and must stay uninstalled.
				File.WriteAllText(Path.Combine(drive, "panel.ini"), "old");
				const string build = "Applications/SpyderServer/Version 2.0.0/";
				// The four entries are the new program, two replacement files and an install
				// script; its .bat name makes WriteZip mark it executable, and it writes
				// installed.txt beside itself.
				TestFolders.WriteZip(Path.Combine(root, "NewUpdate", "Version 2.0.0.zip"),
					new[] { build + "server.sh", "#!/bin/sh\nexit 0\n" },
					new[] { build + "ReplacementFiles/panel.ini", "new settings" },
					new[] { build + "ReplacementFiles/absent.ini", "not installed" },
					new[] { build + "InstallBatchFiles/install.bat", "#!/bin/sh\necho done > \"$(dirname \"$0\")/installed.txt\"\n" });

				var client = new AppUpdater();
				Assert.True(client.LoadConfigFile());
				client.EnsureEnvironmentIsValid();
				Assert.True(client.IsUpdateAvail);
				bool reboot = false;
				Assert.True(client.Update(ref reboot));

				Assert.False(reboot);
				Assert.False(client.IsUpdateAvail);
				// The zip is expected in UpdatesProcessed with no update left, and the executable
				// path now points into the Version 2.0.0 build.
				Assert.True(File.Exists(Path.Combine(root, "UpdatesProcessed", "Version 2.0.0.zip")));
				Assert.Equal(Path.Combine(buildRoot, "Version 2.0.0", "server.sh"), client.GetExecPath());
				Assert.True(File.Exists(client.GetExecPath()));
				Assert.Equal("new settings", File.ReadAllText(Path.Combine(drive, "panel.ini")));
				Assert.False(File.Exists(Path.Combine(drive, "absent.ini")));
				Assert.True(File.Exists(Path.Combine(buildRoot, "Version 2.0.0", "InstallBatchFiles", "installed.txt")));

				// A fresh updater reading AppStart.xml gets the same path, so Update saved the new
				// build to the config.
				var reloaded = new AppUpdater();
				Assert.True(reloaded.LoadConfigFile());
				Assert.Equal(client.GetExecPath(), reloaded.GetExecPath());
			}
			finally { Directory.SetCurrentDirectory(saved); }
		}

		[Fact]
		public void ChangedRebootReplacementFileRequestsARestart()
		{
			string saved = Directory.GetCurrentDirectory();
			string root = TestFolders.NewFolder();
			Directory.SetCurrentDirectory(root);
			try
			{
				writeConfig(root, "Version 1.0.0", "server.sh");
				string drive = Directory.CreateDirectory(Path.Combine(root, @"c:\")).FullName;
				File.WriteAllText(Path.Combine(drive, "driver.sys"), "old");
				// A changed file under ReplacementFilesRequiringReboot is expected to set reboot
				// and leave restart-requested.txt in the current directory.
				TestFolders.WriteZip(Path.Combine(root, "NewUpdate", "Version 2.0.0.zip"),
					new[] { "Applications/SpyderServer/Version 2.0.0/ReplacementFilesRequiringReboot/driver.sys", "new driver" });

				var client = new AppUpdater();
				Assert.True(client.LoadConfigFile());
				client.EnsureEnvironmentIsValid();
				bool reboot = false;
				Assert.True(client.Update(ref reboot));

				Assert.True(reboot);
				Assert.Contains("Restart requested", File.ReadAllText(Path.Combine(root, "restart-requested.txt")));
			}
			finally { Directory.SetCurrentDirectory(saved); }
		}

		[Fact]
		public void AReplacementFileOfTheSameSizeWithNewContentIsCopied()
		{
			string saved = Directory.GetCurrentDirectory();
			string root = TestFolders.NewFolder();
			Directory.SetCurrentDirectory(root);
			try
			{
				writeConfig(root, "Version 1.0.0", "server.sh");
				string drive = Directory.CreateDirectory(Path.Combine(root, @"c:\")).FullName;
				// "old settings" and "new settings" are both 12 characters, so only their content
				// tells them apart.
				File.WriteAllText(Path.Combine(drive, "panel.ini"), "old settings");
				TestFolders.WriteZip(Path.Combine(root, "NewUpdate", "Version 2.0.0.zip"),
					new[] { "Applications/SpyderServer/Version 2.0.0/ReplacementFiles/panel.ini", "new settings" });

				var client = new AppUpdater();
				Assert.True(client.LoadConfigFile());
				client.EnsureEnvironmentIsValid();
				bool reboot = false;
				Assert.True(client.Update(ref reboot));

				Assert.Equal("new settings", File.ReadAllText(Path.Combine(drive, "panel.ini")));
			}
			finally { Directory.SetCurrentDirectory(saved); }
		}

		[Fact]
		public void ExecutablePathFollowsTheRedirectFile()
		{
			string saved = Directory.GetCurrentDirectory();
			string root = TestFolders.NewFolder();
			Directory.SetCurrentDirectory(root);
			try
			{
				string buildRoot = writeConfig(root, "Version 3.0.0", "Vista.Spider.Server.exe");
				string build = Path.Combine(buildRoot, "Version 3.0.0");
				Directory.CreateDirectory(build);
				// The redirect names a bin folder relative to the build folder, so the path
				// becomes the build folder, then bin, then Vista.Spider.Server.exe.
				File.WriteAllText(Path.Combine(build, "AppStartRedirect.xml"),
					"<ServerRedirect><ServerPath>bin</ServerPath><PathIsRelative>true</PathIsRelative></ServerRedirect>");

				var client = new AppUpdater();
				Assert.True(client.LoadConfigFile());
				Assert.Equal(Path.Combine(build, "bin", "Vista.Spider.Server.exe"), client.GetExecPath());
			}
			finally { Directory.SetCurrentDirectory(saved); }
		}

		[Fact]
		public void ProgramAppliesTheUpdateThenLaunchesAndWaitsForTheServer()
		{
			string root = TestFolders.NewFolder();
			// The updater's assembly and its libraries are copied into root/bin, so the program
			// runs from a folder of its own.
			string program = TestFolders.CopyProgram(new System.Uri(typeof(AppUpdater).Assembly.CodeBase).LocalPath, Directory.CreateDirectory(Path.Combine(root, "bin")).FullName);
			string saved = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(root);
			// writeConfig needs root as the current directory for AppStart.xml; Run gives the
			// program root as its working folder, so the old directory is restored at once.
			try { writeConfig(root, "Version 0.0.0", "server.sh"); }
			finally { Directory.SetCurrentDirectory(saved); }
			// The server writes where it ran, then exits with a non-zero code, which ends the updater's loop.
			TestFolders.WriteZip(Path.Combine(root, "NewUpdate", "Version 4.0.0.zip"),
				new[] { "Applications/SpyderServer/Version 4.0.0/server.sh", "#!/bin/sh\npwd > ran.txt\nexit 3\n" });

			string output;
			int exitCode = TestFolders.Run(program, root, out output);
			// The updater is expected to exit with 0 even though the server script exits with 3.
			Assert.True(exitCode == 0, output);

			string build = Path.Combine(root, "SpyderServer", "Version 4.0.0");
			// ran.txt holds the script's working folder and is found in the new build folder, so
			// the server was started there.
			Assert.True(File.Exists(Path.Combine(build, "ran.txt")), output);
			Assert.Contains("Server process has exited.", output);
			Assert.True(File.Exists(Path.Combine(root, "UpdatesProcessed", "Version 4.0.0.zip")));
		}
	}
}
