extern alias nf2;
using System.IO;
using System.Linq;
using Xunit;
using Nf2Processor = nf2::NetFramework2Updater.ExtractedFileProcessor;
using X20Processor = X20FrameworkUpdater.ExtractedFileProcessor;

namespace Tests
{
	/// <summary>The replacement-file rules of X20FrameworkUpdater (002) and NetFramework2Updater (006).</summary>
	public class FrameworkUpdaterTests
	{
		[Fact]
		public void X20_AFileWithNoCopyOnDiskIsInstalled()
		{
			string folder = TestFolders.NewFolder();
			string target = Path.Combine(folder, "absent.dll");
			File.WriteAllText(target + ".new", "update");
			bool restart = false;

			Assert.True(X20Processor.MoveFile(target + ".new", target, ref restart));
			Assert.Equal("update", File.ReadAllText(target));
			Assert.False(File.Exists(target + ".new"));
			Assert.False(restart);
		}

		[Fact]
		public void X20_TheProductVersionDecidesWhetherAnAssemblyIsReplaced()
		{
			// Two real assemblies, read through version.dll (stubs/Native): X20FrameworkUpdater.exe
			// (0.0.0.0) is the file on disk, SharpZipLib (1.4.2) the extracted update.
			string folder = TestFolders.NewFolder();
			string target = Path.Combine(folder, "Library.dll");
			string older = new System.Uri(typeof(X20Processor).Assembly.CodeBase).LocalPath;
			string newer = typeof(ICSharpCode.SharpZipLib.Zip.ZipFile).Assembly.Location;
			Assert.NotEqual(X20Processor.GetVersion(older), X20Processor.GetVersion(newer));
			bool restart = false;

			// Same version, other bytes: left as it is, the ".new" file stays.
			File.Copy(older, target);
			File.WriteAllBytes(target + ".new", File.ReadAllBytes(older).Concat(new byte[16]).ToArray());
			Assert.True(X20Processor.MoveFile(target + ".new", target, ref restart));
			Assert.Equal(new FileInfo(older).Length, new FileInfo(target).Length);
			Assert.True(File.Exists(target + ".new"));

			// Another version: moved in.
			File.Copy(newer, target + ".new", true);
			Assert.True(X20Processor.MoveFile(target + ".new", target, ref restart));
			Assert.Equal(File.ReadAllBytes(newer), File.ReadAllBytes(target));
			Assert.False(File.Exists(target + ".new"));
			Assert.False(restart);
		}

		[Fact]
		public void NetFramework2_ProgramReplacesFilesAndHandsOnTheUpdate()
		{
			// Under mono its Windows paths name entries of the working folder: the framework folder
			// says the framework is there, and "c:\" stands for the root of drive C:.
			string root = TestFolders.NewFolder();
			string bin = Directory.CreateDirectory(Path.Combine(root, "bin")).FullName;
			string program = TestFolders.CopyProgram(new System.Uri(typeof(Nf2Processor).Assembly.CodeBase).LocalPath, bin);
			Directory.CreateDirectory(Path.Combine(root, @"c:\windows\microsoft.net\framework\v2.0.50727"));
			string target = Path.Combine(root, @"c:\", "Applications", "panel.ini");
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.WriteAllText(target, "old");
			TestFolders.WriteZip(Path.Combine(bin, "ReplacementFiles.zip"), new[] { "Applications/panel.ini", "new" });
			TestFolders.WriteZip(Path.Combine(bin, "Version 1.0.1.zip"), new[] { "Applications/readme.txt", "update" });

			string output;
			int exitCode = TestFolders.Run(program, root, out output);

			Assert.True(exitCode == 0, output);
			Assert.Equal("new", File.ReadAllText(target));
			Assert.True(File.Exists(Path.Combine(root, @"c:\applications\newupdate", "Version 1.0.1.zip")), output);
		}

		[Fact]
		public void NetFramework2_ProgramMakesTheFoldersOfReplacementFiles()
		{
			string root = TestFolders.NewFolder();
			string bin = Directory.CreateDirectory(Path.Combine(root, "bin")).FullName;
			string program = TestFolders.CopyProgram(new System.Uri(typeof(Nf2Processor).Assembly.CodeBase).LocalPath, bin);
			Directory.CreateDirectory(Path.Combine(root, @"c:\windows\microsoft.net\framework\v2.0.50727"));
			string drive = Path.Combine(root, @"c:\");
			// A folder entry, a file in it, and a file in a folder that has no entry: none is on disk yet.
			TestFolders.WriteZip(Path.Combine(bin, "ReplacementFiles.zip"), new[] { "Fonts/", "" }, new[] { "Fonts/panel.fnt", "font" }, new[] { "Skins/blue.ini", "blue" });

			string output;
			int exitCode = TestFolders.Run(program, root, out output);

			Assert.True(exitCode == 0, output);
			Assert.Equal("font", File.ReadAllText(Path.Combine(drive, "Fonts", "panel.fnt")));
			Assert.Equal("blue", File.ReadAllText(Path.Combine(drive, "Skins", "blue.ini")));
		}

		/// <summary>A run folder of the X20 updater: its program in bin/ with ReplacementFiles.zip and an update zip, a file of the "C: drive" (c:\ here) to replace, and NewUpdateDirectory set in its config.</summary>
		static string x20RunFolder(out string program, out string target)
		{
			string root = TestFolders.NewFolder();
			string bin = Directory.CreateDirectory(Path.Combine(root, "bin")).FullName;
			program = TestFolders.CopyProgram(new System.Uri(typeof(X20Processor).Assembly.CodeBase).LocalPath, bin);
			string config = program + ".config";
			File.WriteAllText(config, File.ReadAllText(config).Replace(@"<value>c:\applications\newupdate</value>", "<value>" + Path.Combine(root, "NewUpdate") + "</value>"));
			target = Path.Combine(root, @"c:\", "Applications", "panel.ini");
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.WriteAllText(target, "old");
			TestFolders.WriteZip(Path.Combine(bin, "ReplacementFiles.zip"), new[] { "Applications/panel.ini", "new" });
			TestFolders.WriteZip(Path.Combine(bin, "Version 1.0.1.zip"), new[] { "Applications/readme.txt", "update" });
			return root;
		}

		[Fact]
		public void X20_ProgramExtractsReplacementsAndHandsOnTheUpdate()
		{
			string program, target;
			string root = x20RunFolder(out program, out target);
			Directory.CreateDirectory(Path.Combine(root, @"c:\windows\microsoft.net\framework\v4.0.30319"));

			string output;
			int exitCode = TestFolders.Run(program, root, out output);

			Assert.True(exitCode == 0, output);
			Assert.Equal("new", File.ReadAllText(target));
			Assert.True(File.Exists(Path.Combine(root, "NewUpdate", "Version 1.0.1.zip")), output);
			Assert.DoesNotContain("Installing", output);
		}

		[Fact]
		public void X20_ProgramMakesTheFoldersOfReplacementFiles()
		{
			string program, target;
			string root = x20RunFolder(out program, out target);
			Directory.CreateDirectory(Path.Combine(root, @"c:\windows\microsoft.net\framework\v4.0.30319"));
			string drive = Path.Combine(root, @"c:\");
			TestFolders.WriteZip(Path.Combine(Path.GetDirectoryName(program), "ReplacementFiles.zip"), new[] { "Fonts/", "" }, new[] { "Fonts/panel.fnt", "font" }, new[] { "Skins/blue.ini", "blue" });

			string output;
			int exitCode = TestFolders.Run(program, root, out output);

			Assert.True(exitCode == 0, output);
			Assert.Equal("font", File.ReadAllText(Path.Combine(drive, "Fonts", "panel.fnt")));
			Assert.Equal("blue", File.ReadAllText(Path.Combine(drive, "Skins", "blue.ini")));
		}

		[Fact]
		public void X20_MissingFrameworkIsInstalledThenARestartIsAsked()
		{
			string program, target;
			string root = x20RunFolder(out program, out target);
			string config = program + ".config";
			File.WriteAllText(config, File.ReadAllText(config).Replace("<value>dotNetFx40_Full_x86_x64.exe</value>", "<value>install-framework.exe</value>"));
			// The installer is a copy of the Shutdown stand-in: it only notes that it ran.
			string shutdown = Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(X20Processor).Assembly.CodeBase).LocalPath), "Shutdown.exe");
			File.Copy(shutdown, Path.Combine(Path.GetDirectoryName(program), "install-framework.exe"));
			File.Copy(shutdown, Path.Combine(root, "Shutdown.exe"));

			using (var process = System.Diagnostics.Process.Start(TestFolders.StartInfo(program, root)))
			{
				string asked = Path.Combine(root, "restart-requested.txt");
				try
				{
					// The installer writes the file first ("/q /norestart"), the restart adds "-r -f -t 1".
					for (int i = 0; i < 600 && !(File.Exists(asked) && File.ReadAllText(asked).Contains("-r")); i++)
						System.Threading.Thread.Sleep(100);
					Assert.Contains("(/q /norestart)", File.ReadAllText(asked));
					Assert.Contains("Restart requested (-r -f -t 1)", File.ReadAllText(asked));
					Assert.False(process.HasExited);   // it waits for the restart
				}
				finally
				{
					if (!process.HasExited) process.Kill();
				}
			}
			Assert.True(File.Exists(Path.Combine(root, @"c:\temp\Net4 Install Time.txt")));
			Assert.True(File.Exists(Path.Combine(root, "NewUpdate", "Version 1.0.1.zip")));
		}
	}
}
