/*
 * Runs the client's basic presets with the client disconnected, so every call goes to the local
 * system. One test drives a copy-drop through the list control's grid. The others test applying
 * the list by access type and removing an element by index.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenvoRix;
using SourceGrid2;
using Vista.Controls;
using Vista.Controls.Grids.ComponentList;
using Vista.SystemManager;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>The client's basic presets: a preset dragged onto a row that holds another preset, the list applied, an element removed.</summary>
	[Collection("ServerPorts")]
	public class BasicPresetListTests
	{
		[Fact]
		public void A_preset_copied_onto_an_occupied_row_moves_the_row_down_and_keeps_its_preset()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				// While disconnected, the client's local access type applies, so presets are read
				// and written on the local manager.
				smc.DisconnectFromServer();
				// Applying an empty list clears any presets already present, so rows 0 and 1 hold
				// exactly A and B.
				smc.ApplyBasicPresets(AccessType.Local, new BasicPresetSortedList());
				smc.AddBasicPreset(AccessType.Local, 0, new BasicPreset("A", 0));
				smc.AddBasicPreset(AccessType.Local, 1, new BasicPreset("B", 1));

				using (var form = new Form { ClientSize = new Size(300, 600) })
				using (var list = new BasicPresetList { Dock = DockStyle.Fill })
				{
					form.Controls.Add(list);
					form.Show();
					list.Startup(smc);
					// The grid is a private field of the ComponentList base, so it is read by
					// reflection.
					var grid = (Grid)typeof(ComponentList).GetField("grid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list);
					Rectangle row1 = grid.PositionToRectangle(new Position(1, 0));
					// The centre of row 1, column 0 is converted to screen coordinates, because
					// DragEventArgs carries screen coordinates.
					Point drop = grid.PointToScreen(new Point(row1.X + row1.Width / 2, row1.Y + row1.Height / 2));
					// The data format is the full type name of BasicPresetInfo, wrapping a copy of
					// preset A from row 0.
					var data = new DataObject(typeof(BasicPresetInfo).FullName, new BasicPresetInfo(smc.GetBasicPresets(AccessType.Local)[0]));

					// The drop as the list's panel receives it, Ctrl held (a copy).
					typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
						.Invoke(grid.ScrollablePanel, new object[] { new DragEventArgs(data, 8, drop.X, drop.Y, DragDropEffects.All, DragDropEffects.Copy) });
				}

				var presets = smc.GetBasicPresets(AccessType.Local);
				// The copied A takes row 1 and pushes B down to row 2. The ?. makes a missing row
				// compare as null instead of throwing.
				Assert.Equal(new[] { "A", "A", "B" }, new[] { presets[0]?.Name, presets[1]?.Name, presets[2]?.Name });
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void Presets_applied_to_both_systems_or_to_a_remote_one_while_disconnected_reach_the_local_system()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				var presets = new BasicPresetSortedList();
				presets.Add(0, new BasicPreset("Both", 0));
				// With no server connected, Both still writes to the local system.
				smc.ApplyBasicPresets(AccessType.Both, presets);
				Assert.Equal("Both", smc.GetBasicPresets(AccessType.Local)[0]?.Name);

				presets[0].Name = "Remote";
				// Remote while disconnected also falls back to the local system, so the renamed
				// preset shows up locally.
				smc.ApplyBasicPresets(AccessType.Remote, presets);
				Assert.Equal("Remote", smc.GetBasicPresets(AccessType.Local)[0]?.Name);
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void Removing_an_element_by_index_takes_it_out_of_the_list()
		{
			var list = new BasicPresetElementArrayList();
			list.Add(new BasicPresetElement(1, true, new KeyFrame(), 0));
			list.Add(new BasicPresetElement(2, true, new KeyFrame(), 0));
			// Remove(0) removes by position: the element at index 0, whose LayerID is 1.
			list.Remove(0);
			Assert.Equal(new[] { 2 }, list.Cast<BasicPresetElement>().Select(e => e.LayerID).ToArray());
		}
	}
}
