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
	}
}
