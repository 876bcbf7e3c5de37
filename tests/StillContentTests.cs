/*
 * Exercises still content against a SystemMgrClient that is started and then disconnected, so
 * registers and scripts are written and read through local access. Private steps such as
 * setFromControls, asyncAddStills and ScaleImageFile are reached by reflection with the Flags
 * binding. The tests check three things: the still panel keeps a still name that has a folder
 * part, added stills skip occupied registers, and the background grid scales a still to a temp
 * file in the still's own format. Each test removes its TestFolders folder and the files it
 * produced in a finally block.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using FenvoRix;
using Vista.Controls.Grids2;
using Vista.SystemManager;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>Still content: the still element panel's choice of still, the still grid's added stills, and the background grid's resized stills.</summary>
	public class StillContentTests
	{
		/// <summary>
		/// Private instance binding, shared by every reflected lookup in this class.
		/// </summary>
		const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Instance;

		[Fact]
		public void A_still_chosen_from_a_register_with_a_folder_part_is_kept_by_the_next_edit()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				// After disconnecting, the Local calls below act on the client's own data with no
				// server involved.
				smc.DisconnectFromServer();
				// The register name has a folder part, and the element's FileName below is the
				// same whole string, so the panel has to match the name with its folder part.
				smc.SetRegister(AccessType.Local, RegTypes.Still, 0, new Register(RegTypes.Still, 0, "sub/logo.png"), RegisterSetOptions.Overwrite);
				var script = new ScriptFile { ID = smc.GetNextScriptID(AccessType.Local), Name = "Script" };
				var element = (ElementStill)script.AddElement(ElementType.Still, 0, 2);
				element.FileName = "sub/logo.png";
				smc.SetScript(AccessType.Local, script);
				smc.ViewScriptID = script.ID;

				using (var panel = new Vista.Controls.PropertyPanels.ScriptElementPanels.StillElementPropertiesPanel())
				{
					panel.Startup(smc);
					panel.InfoObject = new Vista.Controls.ScriptElementBaseInfo(script.ID, element);
					// Invoking the private setFromControls acts as an edit that writes the
					// controls back into Current. If the folder part were lost in that step, the
					// assertion would fail.
					panel.GetType().GetMethod("setFromControls", Flags).Invoke(panel, null);

					Assert.Equal("sub/logo.png", panel.Current.FileName);
				}
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void Stills_added_at_an_occupied_row_go_to_the_free_rows_after_it()
		{
			var smc = new SystemMgrClient();
			string folder = TestFolders.NewFolder();
			// Each name embeds the unique folder's name, so the copies cannot clash with other
			// files in the shared image folder.
			string[] files = { Path.Combine(folder, "c" + Path.GetFileName(folder) + ".png"), Path.Combine(folder, "d" + Path.GetFileName(folder) + ".png") };
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				Directory.CreateDirectory(Vista.Controls.Constants.ImageFolder);
				// Registers 500 and 501 are taken, so adding at 500 must skip past both of them.
				smc.SetRegister(AccessType.Local, RegTypes.Still, 500, new Register(RegTypes.Still, 500, "a.png"), RegisterSetOptions.Overwrite);
				smc.SetRegister(AccessType.Local, RegTypes.Still, 501, new Register(RegTypes.Still, 501, "b.png"), RegisterSetOptions.Overwrite);
				foreach (string file in files)
					File.WriteAllText(file, file);

				using (var grid = new StillContent())
				{
					grid.Startup(smc);
					var position = typeof(ContentBase).GetField("rClickPos", Flags);
					// The position is built from the field's own type with 500 and 0, which stands
					// in for a right-click at row 500.
					position.SetValue(grid, Activator.CreateInstance(position.FieldType, 500, 0));
					// The add runs synchronously on the test thread, so the registers are final
					// once the grid is disposed.
					typeof(StillContent).GetMethod("asyncAddStills", Flags).Invoke(grid, new object[] { files });
				}

				var registers = smc.GetRegisterList(AccessType.Local, RegTypes.Still);
				// Expected names: 500 a.png, 501 b.png, then 502 and 503 take the two new files in
				// order. A missing register yields null through ?. and fails the assertion.
				Assert.Equal(new[] { "a.png", "b.png", Path.GetFileName(files[0]), Path.GetFileName(files[1]) },
					Enumerable.Range(500, 4).Select(id => (registers[id] as Register)?.Name));
			}
			finally
			{
				// The same file names are removed from the image folder, where the add may have
				// placed them.
				foreach (string file in files)
					File.Delete(Path.Combine(Vista.Controls.Constants.ImageFolder, Path.GetFileName(file)));
				Directory.Delete(folder, true);
				smc.Shutdown();
			}
		}

		/// <summary>Has the background grid scale a new still of the given format from 10 by 10 to 20 by 20; gives the scaled file's path.</summary>
		static string ScaleStill(string folder, string name, ImageFormat format)
		{
			string file = Path.Combine(folder, name);
			// The 10 by 10 source is saved in the requested format, so the scaled output's format
			// can be compared with it.
			using (var bmp = new Bitmap(10, 10))
				bmp.Save(file, format);
			using (var grid = new BackgroundContentGrid())
				return (string)typeof(BackgroundContentGrid).GetMethod("ScaleImageFile", Flags).Invoke(grid, new object[] { file, new Size(20, 20) });
		}

		[Fact]
		public void A_resized_jpeg_still_is_saved_as_jpeg()
		{
			string folder = TestFolders.NewFolder();
			string scaled = null;
			try
			{
				scaled = ScaleStill(folder, "photo" + Path.GetFileName(folder) + ".jpg", ImageFormat.Jpeg);
				using (var image = Image.FromFile(scaled))
					Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
			}
			finally
			{
				// scaled stays null if ScaleStill threw, and the scaled file lives in the temp
				// folder rather than under folder, so it is deleted separately.
				if (scaled != null)
					File.Delete(scaled);
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void A_resized_still_is_written_to_the_temp_folder()
		{
			string folder = TestFolders.NewFolder();
			string scaled = null;
			try
			{
				string name = "logo" + Path.GetFileName(folder);
				scaled = ScaleStill(folder, name + ".png", ImageFormat.Png);
				// For example, logoX.png scaled to 20 by 20 gives logoX_20x20.png directly under
				// Path.GetTempPath().
				Assert.Equal(Path.Combine(Path.GetTempPath(), name + "_20x20.png"), scaled);
				Assert.True(File.Exists(scaled));
			}
			finally
			{
				if (scaled != null)
					File.Delete(scaled);
				Directory.Delete(folder, true);
			}
		}
	}
}
