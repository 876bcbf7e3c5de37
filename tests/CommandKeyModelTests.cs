/*
 * Tests command and function keys through a disconnected SystemMgrClient and the command key and
 * function key grids. Register indexes follow page * 1000 + cell: page 2, cell 5 is 2005, and page
 * 1, cell 3 is 1003. Some tests repeat the steps of the unused-script cleanup, which casts every
 * command key to CommandKeyScript. A dialog timer accepts the name prompt that a paste opens.
 * Private grid members are reached by reflection to run the rename handler.
 */
using System.Linq;
using FenvoRix;
using Vista.SystemManager;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The command key grid's "Add Multi Script" command: the system makes a key of several
	/// scripts on the given page and cell, which the grid then finds in that page's registers; Tools >
	/// Remove Unused Scripts reads every command key, a multi key too, as a script key; a command
	/// or function key that the grid moves to another page takes that page and a cell on it, and a
	/// key renamed there renames its own register.
	/// </summary>
	[Collection("ServerPorts")]
	public class CommandKeyModelTests
	{
		[Fact]
		public void A_multi_command_key_is_registered_on_its_page_with_a_script_of_its_own()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();

				// Name "Multi", page 2, cell 5. A mixer-relative type makes a relative multi key.
				CommandKey key = smc.AddMultiCommandKey(AccessType.Local, "Multi", 2, 5, Vista.Controller.ScriptType.MIXER_RELATIVE);

				Assert.True(key.IsMultiple);
				Assert.Equal(ScriptType.MultiRelative, key.ScriptType);
				var page = smc.GetRegisterList(AccessType.Local, RegTypes.CmdKey, 2);
				// 2 * 1000 + 5 = 2005 is where the key's register sits, and its LookupID points
				// back at the key.
				Assert.Equal(key.ID, ((Register)page[2005]).LookupID);
				// Page 3 has no registers, so the key is registered on its own page only.
				Assert.Empty(smc.GetRegisterList(AccessType.Local, RegTypes.CmdKey, 3));
				// The script made for the key is relative, matching MIXER_RELATIVE.
				Assert.False(smc.GetScript(AccessType.Local, key.ScriptID).Absolute);

				// Switching the key to absolute is shown as a multi absolute key.
				key.UpdateScriptType(true);
				Assert.Equal(ScriptType.MultiAbsolute, key.ScriptType);
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void Remove_unused_scripts_with_a_multi_key_present_removes_only_the_scripts_no_key_runs()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				CommandKey key = smc.AddMultiCommandKey(AccessType.Local, "Multi", 1, 1, Vista.Controller.ScriptType.ABSOLUTE);
				// A script no key refers to, given the next free ID. It should be the only one
				// removed.
				smc.SetScript(AccessType.Local, new ScriptFile { ID = smc.GetNextScriptID(AccessType.Local), Name = "Unused" });

				// The steps of MainForm.removeUnusedScriptFiles (MainForm does not load under Mono).
				var inUse = new System.Collections.Generic.List<int>();
				// foreach casts each key to CommandKeyScript. A multi key that was not one would
				// throw here, so this loop proves the multi key is read as a script key.
				foreach (CommandKeyScript scr in smc.GetCommandKeys(AccessType.Local).Values)
					inUse.Add(scr.ScriptID);
				var remove = smc.GetScripts(AccessType.Local).Values.Cast<ScriptFile>().Where(sf => !inUse.Contains(sf.ID)).ToList();
				foreach (ScriptFile sf in remove)
					smc.RemoveScript(AccessType.Local, sf.ID);

				// Single requires exactly one script to be removed, and it must be the unused one.
				Assert.Equal("Unused", remove.Single().Name);
				Assert.NotNull(smc.GetScript(AccessType.Local, key.ScriptID));
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void A_command_key_pasted_in_the_grid_is_a_script_key_running_its_own_copy_of_the_script()
		{
			var smc = new SystemMgrClient();
			var grid = new Vista.Controls.Grids.CommandKeyGrid.CommandKeyGrid();
			// Accepts the name dialog the paste opens, keeping the offered name.
			var ok = new System.Windows.Forms.Timer { Interval = 50 };
			ok.Tick += (s, e) =>
			{
				foreach (var dlg in System.Windows.Forms.Application.OpenForms.OfType<Vista.Controls.Generic.DialogInput>().ToList())
					dlg.DialogResult = System.Windows.Forms.DialogResult.OK;
			};
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				CommandKeyScript original = smc.LearnCommandKey(AccessType.Local, "Original", 0, 0, false, false, false, false);
				grid.Startup(smc);

				ok.Start();
				// Pastes the key at row 0, column 1, a cell next to the original.
				grid.PasteMultipleItems(new System.Collections.Generic.List<CommandKey> { original }, new SourceGrid2.Position(0, 1), false);
				ok.Stop();

				// Single requires exactly one key besides the original, namely the pasted one.
				CommandKey pasted = smc.GetCommandKeys(AccessType.Local).Values.Cast<CommandKey>().Single(k => k.ID != original.ID);
				Assert.IsType<CommandKeyScript>(pasted);
				Assert.Equal("Original", pasted.DisplayText);
				// A different ScriptID shows that the paste copied the script rather than sharing
				// it.
				Assert.NotEqual(original.ScriptID, pasted.ScriptID);

				// The steps of MainForm.removeUnusedScriptFiles keep the pasted key's script.
				var inUse = new System.Collections.Generic.List<int>();
				foreach (CommandKeyScript scr in smc.GetCommandKeys(AccessType.Local).Values)
					inUse.Add(scr.ScriptID);
				foreach (ScriptFile sf in smc.GetScripts(AccessType.Local).Values.Cast<ScriptFile>().Where(sf => !inUse.Contains(sf.ID)).ToList())
					smc.RemoveScript(AccessType.Local, sf.ID);
				Assert.NotNull(smc.GetScript(AccessType.Local, pasted.ScriptID));
			}
			finally
			{
				ok.Dispose();
				grid.Dispose();
				smc.Shutdown();
			}
		}

		[Fact]
		public void A_command_key_moved_to_another_page_takes_that_page_and_a_cell_on_it()
		{
			var smc = new SystemMgrClient();
			var grid = new Vista.Controls.Grids.CommandKeyGrid.CommandKeyGrid();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				CommandKeyScript key = smc.LearnCommandKey(AccessType.Local, "Key", 0, 3, false, false, false, false);
				grid.Startup(smc);

				// MoveItemsToPage returns the new cell of each moved key. Here there is one key,
				// so Single takes its cell.
				var moved = grid.MoveItemsToPage(new System.Collections.Generic.List<CommandKey> { key }, 2).Single();

				CommandKey back = smc.GetCommandKey(AccessType.Local, key.ID);
				Assert.Equal(2, back.Page);
				Assert.Equal(moved.Cell, back.KeyID);
				// The register sits at 2000 + KeyID on page 2 and points back at the key.
				Assert.Equal(key.ID, ((Register)smc.GetRegisterList(AccessType.Local, RegTypes.CmdKey, 2)[2000 + back.KeyID]).LookupID);
			}
			finally
			{
				grid.Dispose();
				smc.Shutdown();
			}
		}

		[Fact]
		public void A_command_key_renamed_on_a_later_page_renames_its_own_register()
		{
			var smc = new SystemMgrClient();
			var grid = new Vista.Controls.Grids.CommandKeyGrid.CommandKeyGrid();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				smc.LearnCommandKey(AccessType.Local, "First", 0, 3, false, false, false, false);
				CommandKeyScript key = smc.LearnCommandKey(AccessType.Local, "Second", 1, 3, false, false, false, false);
				grid.Startup(smc);
				// The grid shows page 1, where "Second" is registered at 1 * 1000 + 3 = 1003.
				grid.Page = 1;

				// What the grid's cell editor does when the key's text is edited.
				key.DisplayText = "Renamed";
				// Runs the grid's private name-changed handler with the edited key as sender.
				typeof(Vista.Controls.Grids.CommandKeyGrid.CommandKeyGrid).GetMethod("commandKeyDataModel_NameChanged",
					System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { key, System.EventArgs.Empty });

				var registers = smc.GetRegisterList(AccessType.Local, RegTypes.CmdKey);
				// "First", at index 3 on page 0, must keep its name. The rename must touch only
				// the second key's register.
				Assert.Equal("First", ((Register)registers[3]).Name);
				Assert.Equal("Renamed", ((Register)registers[1003]).Name);
			}
			finally
			{
				grid.Dispose();
				smc.Shutdown();
			}
		}

		[Fact]
		public void A_function_key_moved_to_another_page_takes_that_page_and_a_cell_on_it()
		{
			var smc = new SystemMgrClient();
			// The function key grid's constructor takes an event aggregator.
			var grid = new Vista.Controls.Grids.FunctionKeyGrid.FunctionKeyGrid(new Prism.Events.EventAggregator());
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				smc.AddFunctionKey(AccessType.Local, 7, new FreezeLayerKey { ID = 7, KeyID = 3, Name = "Freeze" });
				// Registers function key 7 at cell 3 on page 0, so the grid has a cell from which
				// to move it.
				smc.SetRegister(AccessType.Local, RegTypes.FuncKey, 3, new Register(RegTypes.FuncKey, 7, "Freeze"), RegisterSetOptions.Overwrite);
				grid.Startup(smc);

				var moved = grid.MoveItemsToPage(new System.Collections.Generic.List<FunctionKey> { smc.GetFunctionKey(AccessType.Local, 7) }, 2).Single();

				FunctionKey back = smc.GetFunctionKey(AccessType.Local, 7);
				Assert.Equal(2, back.Page);
				Assert.Equal(moved.Cell, back.KeyID);
			}
			finally
			{
				grid.Dispose();
				smc.Shutdown();
			}
		}

		[Fact]
		public void The_script_database_keeps_a_command_key_s_colour_and_scripts()
		{
			var smc = new SystemMgrClient();
			string file = System.IO.Path.Combine(TestFolders.NewFolder(), "Scripts.xml");
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				CommandKey key = smc.AddMultiCommandKey(AccessType.Local, "Multi", 0, 1, Vista.Controller.ScriptType.ABSOLUTE);
				key.HasCustomColor = true;
				// ARGB(255, 10, 20, 30) is written as #FF0A141E, the form checked after the
				// reload.
				key.CustomColor = CDS.Drawing.Color.FromArgb(10, 20, 30);
				// The order 4, 2 is kept as given; the reload must return it unsorted.
				key.ScriptIds = new System.Collections.Generic.List<int> { 4, 2 };
				smc.SetCommandKey(AccessType.Local, key);

				ScriptManager saved = smc.localSystemMgr.ScriptManager;
				saved.FileName = file;
				Assert.True(saved.Save());
				// A new ScriptManager reads the saved file, so the values checked below come only
				// from disk.
				var loaded = new ScriptManager(smc.localSystemMgr) { FileName = file };
				loaded.Load();

				CommandKey back = loaded.GetCommandKey(key.ID);
				Assert.True(back.IsMultiple);
				Assert.True(back.Absolute);
				Assert.True(back.HasCustomColor);
				Assert.Equal("#FF0A141E", back.CustomColor.ToString());
				Assert.Equal(new[] { 4, 2 }, back.ScriptIds);
			}
			finally
			{
				smc.Shutdown();
			}
		}
	}
}
