/*
 * Saves two treatments that point at one border image through FileManager, then checks that the
 * zip holds that image once under Images/ plus the treatments file.
 */
using System.IO;
using System.Linq;
using FenvoRix;
using Vista.Controls;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>The treatment grid's Save to File: FileManager packs the treatments with their border images.</summary>
	public class TreatmentPackageTests
	{
		[Fact]
		public void Treatments_sharing_a_border_image_are_saved_with_the_image_once()
		{
			string folder = TestFolders.NewFolder();
			// The image name carries the temporary folder's unique name, so it cannot clash with
			// other files in the shared image folder.
			string image = Path.Combine(Constants.ImageFolder, "shape-" + Path.GetFileName(folder) + ".png");
			try
			{
				Directory.CreateDirectory(Constants.ImageFolder);
				File.WriteAllText(image, "shape");
				var treatments = Enumerable.Range(1, 2).Select(i => new Treatment { ID = i, BorderShapeSource = ShapeSource.CustomFile, BorderShapeFile = Path.GetFileName(image) }).ToList();
				string package = Path.Combine(folder, "treatments.zip");

				Assert.True(FileManager.SaveTreatments(new SystemMgrClient(), treatments, package));
				using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(package))
					Assert.Equal(new[] { "Images/" + Path.GetFileName(image), FileManager.TreatmentsFileName }, zip.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>().Select(e => e.Name).OrderBy(n => n));
			}
			finally
			{
				// The image sits outside the temporary folder, so it needs its own delete.
				File.Delete(image);
				Directory.Delete(folder, true);
			}
		}
	}
}
