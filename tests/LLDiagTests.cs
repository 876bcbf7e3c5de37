/*
 * Drives the LL Diag MainForm with no device attached, reaching its private fields and methods
 * through reflection. Every test makes its form through newForm, which points the form's app and
 * script paths at a new temporary folder. In finally, each test disposes the form and deletes that
 * folder. The call helper picks a method by the runtime types of its arguments and unwraps the
 * reflection wrapper, so a failure inside the form surfaces as its own exception. Some tests show
 * the form before using its lists, and the run test keeps pumping the message loop while a script
 * thread works.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Vista.Controls.Diagnostics.LLDiag;
using Xunit;

namespace Tests
{
	/// <summary>The server's LL Diag window (005's LLDiag MainForm) with no device: its script tree, its script run and single step, its view interval and its Port C menu.</summary>
	public class LLDiagTests
	{
		const BindingFlags any = BindingFlags.NonPublic | BindingFlags.Instance;

		static object call(MainForm form, string method, params object[] args)
		{
			// The overload is looked up from each argument's GetType, so no argument may be null.
			// Rethrowing InnerException lets a test see the exception the form itself threw.
			try { return typeof(MainForm).GetMethod(method, any, null, Array.ConvertAll(args, a => a.GetType()), null).Invoke(form, args); }
			catch (TargetInvocationException ex) { throw ex.InnerException; }
		}

		/// <summary>An LL Diag window whose data folder is a new temporary folder.</summary>
		static MainForm newForm(out string folder)
		{
			folder = TestFolders.NewFolder();
			var form = new MainForm();
			// Both paths point at the temporary folder, so anything the form reads or writes under
			// them stays in a folder the test deletes.
			typeof(MainForm).GetField("appPath", any).SetValue(form, folder);
			typeof(MainForm).GetField("scriptPath", any).SetValue(form, folder);
			return form;
		}

		[Fact]
		public void Scripts_that_inline_each_other_show_in_the_script_tree()
		{
			MainForm form = newForm(out string folder);
			try
			{
				((Script)call(form, "getScript", "A")).ScriptElements.Add(new ScriptElement("B"));
				((Script)call(form, "getScript", "B")).ScriptElements.Add(new ScriptElement("A"));
				// A inlines B and B inlines A, forming a cycle. The tree must show A, then B under
				// it, and stop there with no third level.
				typeof(MainForm).GetField("topScript", any).SetValue(form, "A");
				call(form, "updateScriptTree");
				var tree = (TreeView)typeof(MainForm).GetField("tree", any).GetValue(form);
				Assert.Equal("A", tree.Nodes[0].Text);
				Assert.Equal("B", tree.Nodes[0].Nodes[0].Text);
				Assert.Empty(tree.Nodes[0].Nodes[0].Nodes);
			}
			finally
			{
				form.Dispose();
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void A_script_run_goes_on_when_its_list_is_cleared_meanwhile()
		{
			MainForm form = newForm(out string folder);
			try
			{
				// curScript selects S as the script that updateScriptList puts in the list view.
				typeof(MainForm).GetField("curScript", any).SetValue(form, "S");
				form.Show();
				var script = (Script)call(form, "getScript", "S");
				for (int i = 0; i < 5; i++)
					script.ScriptElements.Add(new ScriptElement((ushort)200));
				call(form, "updateScriptList");
				// The window's script thread (Startup starts it) and its request to run the list.
				Exception error = null;
				// An exception on another thread would not fail the test by itself, so it is kept
				// in error for the assert. IsBackground keeps the still-running worker from
				// holding the process open.
				var worker = new Thread(() =>
				{
					try { call(form, "scriptProcessorEntry"); }
					catch (Exception ex) { error = ex; }
				}) { IsBackground = true };
				worker.Start();
				// run is called the way a click handler is, with the form as sender.
				call(form, "run", form, EventArgs.Empty);
				// The list is cleared while the first wait runs; the run then ends its five waits.
				pump(300);
				((ListView)typeof(MainForm).GetField("listScript", any).GetValue(form)).Items.Clear();
				// pump keeps the UI thread handling messages during the wait instead of blocking
				// it.
				pump(1500);
				Assert.Null(error);
				// The worker must still be running after the run ends, so the cleared list must
				// not have ended scriptProcessorEntry.
				Assert.True(worker.IsAlive);
			}
			finally
			{
				form.Dispose();
				Directory.Delete(folder, true);
			}
		}

		static void pump(int milliseconds)
		{
			// Waits in 5 ms slices, calling DoEvents between them so Windows Forms timers and
			// posted messages still run on this thread.
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(5);
			}
		}

		[Fact]
		public void A_view_interval_below_one_keeps_the_interval_in_force()
		{
			MainForm form = newForm(out string folder);
			try
			{
				var box = (ToolStripTextBox)typeof(MainForm).GetField("txtViewInterval", any).GetValue(form);
				var timer = (System.Windows.Forms.Timer)typeof(MainForm).GetField("viewIntervalTimer", any).GetValue(form);
				// 250 must reach the timer. 0 is below one, so the timer must keep 250 after the
				// second Leave.
				box.Text = "250";
				call(form, "txtViewInterval_Leave", form, EventArgs.Empty);
				Assert.Equal(250, timer.Interval);
				box.Text = "0";
				call(form, "txtViewInterval_Leave", form, EventArgs.Empty);
				Assert.Equal(250, timer.Interval);
			}
			finally
			{
				form.Dispose();
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void Stepping_a_port_element_beyond_the_port_box_range_leaves_the_box_as_it_was()
		{
			MainForm form = newForm(out string folder);
			try
			{
				typeof(MainForm).GetField("curScript", any).SetValue(form, "S");
				form.Show();
				((Script)call(form, "getScript", "S")).ScriptElements.Add(new ScriptElement(ScriptElementType.InputPort) { Value = 500 });
				call(form, "updateScriptList");
				// The element's value 500 lies beyond this box's range, so stepping the element
				// must leave the box's value unchanged.
				var box = (NumericUpDown)typeof(MainForm).GetField("udCricketInputPort", any).GetValue(form);
				decimal before = box.Value;
				call(form, "stepOneScriptElement");
				Assert.Equal(before, box.Value);
			}
			finally
			{
				form.Dispose();
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void A_selected_view_row_that_is_read_shows_the_value_read()
		{
			MainForm form = newForm(out string folder);
			try
			{
				form.Show();
				var config = new LLDiagConfig();
				// The config is set through its field, so the view row is looked up in this
				// register map.
				typeof(MainForm).GetField("config", any).SetValue(form, config);
				// The low byte is written into the packet after the whole word, so reading the word gives 0x1256.
				var word = new DataElement("Word", 0, 0, 16, "") { LastValue = 0x1234 };
				var map = new RegMap();
				map.DataElements.Add(0, word);
				map.DataElements.Add(1, new DataElement("Low", 0, 0, 8, "") { LastValue = 0x56 });
				config.ControlRegMaps.Add(0, map);
				var view = (ListView)typeof(MainForm).GetField("listViewElements", any).GetValue(form);
				call(form, "addViewItem", view, new ViewElement(Vista.HAL.ModuleType.Control8x, 0, 0, 0, 0));
				view.Items[0].Selected = true;
				call(form, "readSelectedViewElements", view, EventArgs.Empty);
				Assert.Equal(0x1256, word.LastValue);
				// The row's sixth column must hold the text ValueString gives for the negation of
				// DisplayValuesInHex.
				Assert.Equal(word.ValueString(!config.DisplayValuesInHex), view.Items[0].SubItems[5].Text);
			}
			finally
			{
				form.Dispose();
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void A_port_C_bit_clicked_with_no_device_does_nothing()
		{
			// Passes when PerformClick returns without throwing. There is no assert.
			MainForm form = newForm(out string folder);
			try
			{
				((MenuItem)typeof(MainForm).GetField("cricketPortCBit1", any).GetValue(form)).PerformClick();
			}
			finally
			{
				form.Dispose();
				Directory.Delete(folder, true);
			}
		}
	}
}
