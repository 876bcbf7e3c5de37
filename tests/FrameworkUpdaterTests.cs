extern alias nf2;
using System.IO;
using Xunit;
using Nf2Processor = nf2::NetFramework2Updater.ExtractedFileProcessor;
using X20Processor = X20FrameworkUpdater.ExtractedFileProcessor;

namespace Tests
{
	/// <summary>The replacement-file rules of X20FrameworkUpdater (002) and NetFramework2Updater (006).</summary>
	public class FrameworkUpdaterTests
	{
		[Fact]
		public void X20_AFileWithNoCopyOnDiskIsNeverInstalled()
		{
			string folder = TestFolders.NewFolder();
			string target = Path.Combine(folder, "absent.dll");
			File.WriteAllText(target + ".new", "update");
			bool restart = false;

			Assert.False(X20Processor.MoveFile(target + ".new", target, ref restart));
			Assert.False(File.Exists(target));
			Assert.False(restart);
		}

		[Fact]
		public void X20_FilesOfEqualVersionAreLeftAsTheyAre()
		{
			// Neither file has a version resource: equal (null) versions count as done.
			string folder = TestFolders.NewFolder();
			string target = Path.Combine(folder, "panel.ini");
			File.WriteAllText(target, "old");
			File.WriteAllText(target + ".new", "new");
			bool restart = false;

			Assert.True(X20Processor.MoveFile(target + ".new", target, ref restart));
			Assert.Equal("old", File.ReadAllText(target));
			Assert.False(restart);
		}

		[Fact]
		public void NetFramework2_AnExtractedFileReplacesItsTarget()
		{
			string folder = TestFolders.NewFolder();
			string target = Path.Combine(folder, "panel.ini");
			File.WriteAllText(target, "old");
			File.WriteAllText(target + ".new", "new");
			bool restart = false;

			Assert.True(Nf2Processor.MoveFile(target + ".new", target, ref restart));
			Assert.Equal("new", File.ReadAllText(target));
			Assert.False(File.Exists(target + ".new"));
			Assert.False(restart);

			Assert.False(Nf2Processor.MoveFile(Path.Combine(folder, "x.new"), Path.Combine(folder, "x"), ref restart));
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
	}
}
