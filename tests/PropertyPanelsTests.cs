/*
 * Exercises the client's property panels and the data they edit. Private controls and handlers are
 * reached through reflection, and the model objects the panel writes to are then checked. Panels
 * that need a client get a SystemMgrClient that is started and then disconnected from its server.
 * Every client is shut down in finally. File tests write to a unique name in the temp folder and
 * delete it afterwards. Editors must report no change while a value is being shown, then store or
 * report one once a control is changed.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using FenvoRix;
using Vista.Controls.PropertyPanels.CommonControls;
using Vista.SystemManager;
using Vista.SystemManager.Net;
using Xunit;

namespace Tests
{
	/// <summary>Data the client's property panels edit, the black level editor of the DX4 output panel, and the script element panels.</summary>
	public class PropertyPanelsTests
	{
		[Fact]
		public void Frame_settings_keep_the_new_settings_and_the_sync_source_is_saved_as_the_genlock_flag()
		{
			// The GUID in the name keeps repeated or parallel runs from sharing one file.
			string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SystemSettings" + Guid.NewGuid().ToString("N") + ".xml");
			try
			{
				var config = new SystemConfigFile(file);
				config.SyncSource = SyncSource.Genlock;
				// Setting SyncSource to Genlock must turn IsGenlockEnabled on at once.
				Assert.True(config.IsGenlockEnabled);
				config.ApplyStatusDataFromHardware = true;
				config.TemperatureDisplay = TemperatureFormat.Celsius;
				config.UseLegacyApi = true;
				Assert.True(config.Save(file));
				// The saved XML must not name SyncSource at all. Loading must still give Genlock
				// back, from the stored genlock flag.
				Assert.DoesNotContain("SyncSource", System.IO.File.ReadAllText(file));

				var loaded = new SystemConfigFile(file);
				Assert.Equal(SyncSource.Genlock, loaded.SyncSource);
				Assert.True(loaded.ApplyStatusDataFromHardware);
				Assert.Equal(TemperatureFormat.Celsius, loaded.TemperatureDisplay);
				Assert.True(loaded.UseLegacyApi);
			}
			finally
			{
				System.IO.File.Delete(file);
			}
		}

		[Fact]
		public void The_key_frame_editor_shows_a_key_frame_and_gives_it_back_as_edited()
		{
			using (var editor = new KeyFrameEditor())
			{
				var kf = new KeyFrame
				{
					Duration = 30, HPos = 0.25f, VPos = -0.5f, HSize = 800, AspectRatioOffset = 0.1f,
					TopCrop = 0.1f, LeftCrop = 0.2f, Zoom = 1.5f, PanH = 12, PanV = -7,
					CloneMode = CloneMode.Offset, CloneOffset = 0.5f, EaseIn = 0.3f, EaseOut = 0.4f,
					UseDefaultMotionValues = false, Transparency = 100, BorderOutsideSoftTop = false,
				};
				// changes counts KeyFrameChanged events, so the test can tell showing a key frame
				// from editing it.
				int changes = 0;
				editor.KeyFrameChanged += (s, e) => changes++;
				editor.PushToControls(kf, 1.5f, new PixelSpace { Rect = new System.Drawing.Rectangle(0, 0, 1920, 1080) }, InputStereoMode.Off);

				// Showing a key frame reports no change, and reading it back gives the same values.
				Assert.Equal(0, changes);
				// Assert.Equal compares kf with the key frame the editor builds back from its
				// controls.
				Assert.Equal(kf, editor.KeyFrame);

				var duration = (NumericUpDown)typeof(KeyFrameEditor).GetField("udDuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
				// Changing only the duration box must raise the event and leave the other fields,
				// such as HSize, as they were shown.
				duration.Value = 45;
				Assert.True(changes > 0);
				Assert.Equal(45, editor.KeyFrame.Duration);
				Assert.Equal(800, editor.KeyFrame.HSize);
			}
		}

		[Fact]
		public void Resetting_the_motion_values_sets_the_ease_boxes_the_key_frame_is_read_from()
		{
			using (var editor = new KeyFrameEditor())
			{
				editor.PushToControls(new KeyFrame { EaseIn = 0.3f, EaseOut = 0.4f, UseDefaultMotionValues = false }, 1.5f, null, InputStereoMode.Off);
				// The reset handler is called directly with a null sender. The key frame is then
				// read back from the ease boxes it set.
				typeof(KeyFrameEditor).GetMethod("btnResetMotion_Click", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(editor, new object[] { null, EventArgs.Empty });

				Assert.Equal(0f, editor.KeyFrame.EaseIn);
				Assert.Equal(0f, editor.KeyFrame.EaseOut);
			}
		}

		[Fact]
		public void An_unlocked_width_whose_ratio_is_beyond_the_offset_range_is_not_kept()
		{
			using (var editor = new KeyFrameEditor())
			{
				editor.PushToControls(new KeyFrame { HSize = 800, AspectRatioOffset = 0.1f }, 1.5f, null, InputStereoMode.Off);
				var flags = BindingFlags.NonPublic | BindingFlags.Instance;
				((Telerik.WinControls.UI.RadToggleButton)typeof(KeyFrameEditor).GetField("tbArLock", flags).GetValue(editor)).ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;

				// 16000 by 500 would need an offset of 30.5; the offset box stops at 20.
				((Vista.Controls.ControlBaseClasses.ZenrolioSpinEditorValueWrapper)typeof(KeyFrameEditor).GetField("udWidth", flags).GetValue(editor)).Value = 16000;
				// With the lock off, a new width becomes an aspect ratio offset. Because that
				// offset cannot be held, HSize and the offset must stay at 800 and 0.1.
				Assert.Equal(800, editor.KeyFrame.HSize);
				Assert.Equal(0.1f, editor.KeyFrame.AspectRatioOffset);
			}
		}

		[Fact]
		public void The_blend_control_loads_and_edits_a_plain_output()
		{
			var dx4 = new OutputConfigDX4();
			dx4.BlendsA.Right.BlendSize = 300;
			var plain = new OutputConfig();
			plain.Blends.Right.BlendSize = 400;
			using (var control = new OutputBlendControl())
			{
				var size = (Vista.Controls.Generic.UpDownControl)typeof(OutputBlendControl).GetField("udSize", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
				// The trailing 0 selects the DX4's first channel, BlendsA, so the box shows its
				// right blend of 300.
				control.SetBlendToControls(null, dx4, null, 0);
				Assert.Equal(300, size.Value);

				// Loaded with a plain output, the box must show that output's Blends and write
				// edits back to it, leaving the DX4 object at 300.
				control.SetBlendToControls(null, plain, null);
				Assert.Equal(400, size.Value);
				size.Value = 500;
				Assert.Equal(500, plain.Blends.Right.BlendSize);
				Assert.Equal(300, dx4.BlendsA.Right.BlendSize);
			}
		}

		[Fact]
		public void A_router_salvo_key_without_a_salvo_keeps_its_new_name()
		{
			var smc = new SystemMgrClient();
			try
			{
				// Starting and then disconnecting gives a client with no server for the panel to
				// work against.
				smc.Startup();
				smc.DisconnectFromServer();
				// Salvo starts null. After the write-back, the stored key must hold a salvo, and
				// that salvo must carry the new name too.
				var key = new RouterSalvoKey { ID = 5, Salvo = null };
				smc.AddFunctionKey(smc.CurrentAccessType, key);
				using (var panel = new Vista.Controls.PropertyPanels.FunctionKeyPanel())
				{
					panel.Startup(smc);
					panel.InfoObject = new Vista.Controls.FunctionKeyInfo(key);
					var type = typeof(Vista.Controls.PropertyPanels.FunctionKeyPanel);
					((Control)type.GetField("txtName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).Text = "Renamed";
					// setFromControls is the panel's private write-back, called directly rather
					// than waiting for a control event.
					type.GetMethod("setFromControls", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, null);

					var stored = (RouterSalvoKey)smc.GetFunctionKey(smc.CurrentAccessType, 5);
					Assert.Equal("Renamed", stored.Name);
					Assert.Equal("Renamed", stored.Salvo.Name);
				}
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void Edits_made_after_inserting_a_key_frame_in_the_effect_panel_are_saved()
		{
			var smc = new Vista.SystemManager.Net.SystemMgrClient();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				var effect = new Effect(900);
				effect.KeyFrames.Add(new KeyFrame());
				smc.AddEffect(smc.CurrentAccessType, effect);
				using (var panel = new Vista.Controls.PropertyPanels.EffectPropertyPanel())
				{
					panel.Startup(smc);
					panel.InfoObject = new Vista.Controls.EffectInfo("effect", 0, 900) { LayerID = 2 };
					typeof(Vista.Controls.PropertyPanels.EffectPropertyPanel).GetMethod("btnAddKeyframe_Click", BindingFlags.NonPublic | BindingFlags.Instance)
						.Invoke(panel, new object[] { null, EventArgs.Empty });
					// Inserting a key frame must reach the client's stored effect, which then
					// holds two frames.
					Assert.Equal(2, smc.GetEffect(smc.CurrentAccessType, 900).KeyFrames.Count);

					var loop = (CheckBox)typeof(Vista.Controls.PropertyPanels.EffectPropertyPanel).GetField("chkLoop", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
					// The loop flag set after the insert must still reach the stored effect, so
					// edits made after an insert must not be lost.
					loop.CheckState = CheckState.Checked;
					Assert.True(smc.GetEffect(smc.CurrentAccessType, 900).IsLoop);
				}
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void Ticking_a_slave_layer_keeps_the_slaves_of_an_element_set_before_startup()
		{
			var smc = new Vista.SystemManager.Net.SystemMgrClient();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				var element = new Vista.SystemManager.ElementSource { StartLayer = 2 };
				element.Slaves.Add(3, new SlaveLayerConfig(3));
				using (var control = new SlaveLayerConfigControl())
				{
					// The element panels set the element before they start the control.
					control.SelectedElement = element;
					// Startup runs after SelectedElement is set, so the control must keep the
					// slaves it was given rather than rebuild them empty.
					control.Startup(smc);
					var grid = (Janus.Windows.GridEX.GridEX)typeof(SlaveLayerConfigControl).GetField("grid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
					// Column 0 holds the layer number and column 1 the tick. Ticking layer 4 must
					// add it next to the existing slave 3, giving keys 3 and 4 in order.
					for (int i = 0; i < grid.RowCount; i++)
						if ((int)grid.GetRow(i).Cells[0].Value == 4)
							grid.GetRow(i).Cells[1].Value = true;

					Assert.Equal(new[] { 3, 4 }, element.Slaves.Keys);
				}
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void The_last_layer_pair_offered_for_a_mixer_device_is_the_pair_stored()
		{
			var smc = new Vista.SystemManager.Net.SystemMgrClient();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				smc.localSystemMgr.GetDevice(0);
				int layers = smc.GetLayerCount(smc.CurrentAccessType);
				using (var panel = new Vista.Controls.PropertyPanels.DeviceConfigurationPanel())
				{
					panel.Startup(smc);
					panel.InfoObject = new Vista.Controls.DeviceInfo(0);
					var list = (Telerik.WinControls.UI.RadDropDownList)typeof(Vista.Controls.PropertyPanels.DeviceConfigurationPanel)
						.GetField("cbLayers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
					// Choosing the last entry must store the last two layers as the device's
					// bottom and top, and must leave the selection on that entry.
					list.SelectedIndex = list.Items.Count - 1;

					// Layers 0 and 1 are the backgrounds, so the last pair is the last two layers.
					var device = smc.localSystemMgr.GetDevice(0);
					Assert.Equal(layers - 2, device.BotLayer);
					Assert.Equal(layers - 1, device.TopLayer);
					Assert.Equal(list.Items.Count - 1, list.SelectedIndex);
				}
			}
			finally
			{
				smc.Shutdown();
			}
		}

		[Fact]
		public void The_user_options_panel_builds_and_shows_the_user_options()
		{
			using (var panel = new Vista.Controls.PropertyPanels.UserOptionsPropertyPanel())
			{
				var grid = (Telerik.WinControls.UI.RadPropertyGrid)typeof(Vista.Controls.PropertyPanels.UserOptionsPropertyPanel)
					.GetField("grid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
				// The grid must show the shared GlobalSettings.User instance itself, so edits made
				// in the grid reach it directly.
				Assert.Same(Vista.Controls.GlobalSettings.User, grid.SelectedObject);

				// Selecting the preferred network interface offers this machine's addresses.
				GridItem root = grid.SelectedGridItem;
				// Climbs to the root item, then searches two levels, categories and then their
				// properties, for PreferredNIC.
				while (root.Parent != null)
					root = root.Parent;
				GridItem nic = null;
				foreach (GridItem category in root.GridItems)
					foreach (GridItem item in category.GridItems)
						if (item.PropertyDescriptor?.Name == nameof(Vista.Controls.UserOptions.PreferredNIC))
							nic = item;
				Assert.NotNull(nic);
				nic.Select();
				// The converter must offer a fixed list of values, and every entry must parse as
				// an IP address.
				var converter = nic.PropertyDescriptor.Converter;
				Assert.True(converter.GetStandardValuesSupported(null));
				foreach (string address in converter.GetStandardValues(null))
					Assert.True(System.Net.IPAddress.TryParse(address, out _));
			}
		}

		[Fact]
		public void User_options_are_saved_and_read_back()
		{
			string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "UserOptions" + Guid.NewGuid().ToString("N") + ".xml");
			try
			{
				var options = new Vista.Controls.UserOptions();
				// A nested HotSyncOptions field and the DialogResponses dictionary are both set,
				// so the round trip covers nested and keyed data.
				options.HotSyncOptions.BackupServerIP = "10.1.2.3";
				options.HotSyncOptions.PushRouters = false;
				options.DialogResponses["question"] = "Yes";
				Assert.True(options.Save(file));

				var loaded = new Vista.Controls.UserOptions();
				Assert.True(loaded.Load(file));
				Assert.Equal("10.1.2.3", loaded.HotSyncOptions.BackupServerIP);
				Assert.False(loaded.HotSyncOptions.PushRouters);
				Assert.Equal("Yes", loaded.DialogResponses["question"]);
			}
			finally
			{
				System.IO.File.Delete(file);
			}
		}

		[Fact]
		public void The_black_level_editor_edits_the_selected_channel_and_reports_the_change()
		{
			var output = new OutputConfigDX4();
			output.BlendsC.BlackLevel = 12;
			using (var editor = new BlackLevelEditor())
			{
				int changes = 0;
				editor.ValueChanged += (s, e) => changes++;
				// The channel is chosen before the output is set. Channel 2 is BlendsC, so its 12
				// must show in the box.
				editor.SelectedDX4Channel = 2;
				editor.CurrentOutput = output;
				var spin = (NumericUpDown)typeof(BlackLevelEditor).GetField("udBlackLevel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);

				// Showing the output reports nothing.
				Assert.Equal(12, spin.Value);
				Assert.Equal(0, changes);

				spin.Value = 40;
				Assert.Equal(40, output.BlendsC.BlackLevel);
				Assert.Equal(0, output.BlendsA.BlackLevel);
				// One edit must raise exactly one change event and change only the selected
				// channel's black level.
				Assert.Equal(1, changes);

				editor.SelectedDX4Channel = 0;
				// Switching to channel 0 must show BlendsA's level, which is 0.
				Assert.Equal(0, spin.Value);
			}
		}

		[Fact]
		public void A_black_level_ramp_edited_in_the_DX4_output_grid_is_kept()
		{
			// The DX4 output panel's property grid edits its output through this wrapper.
			var output = new OutputConfigDX4();
			// Properties are reached by name through TypeDescriptor, the same way a property grid
			// reaches them.
			var wrapper = new Vista.Controls.PropertyPanels.OutputConfigDX4PropertyWrapper(output);
			var properties = System.ComponentModel.TypeDescriptor.GetProperties(wrapper);
			// The end is set before the start, and both values must be kept on output C's right
			// ramp.
			properties["RampEndOutputCRight"].SetValue(wrapper, 400);
			properties["RampStartOutputCRight"].SetValue(wrapper, 300);

			Assert.Equal(300, output.BlendsC.Right.BlcRampStart);
			Assert.Equal(400, output.BlendsC.Right.BlcRampEnd);
			// Output A's right ramp end must read 258 after the edits to output C.
			Assert.Equal(258, output.BlendsA.Right.BlcRampEnd);
		}

		[Fact]
		public void Selecting_a_script_element_shows_its_panel_the_first_time()
		{
			var smc = new SystemMgrClient();
			try
			{
				smc.Startup();
				smc.DisconnectFromServer();
				var types = new[] { ElementType.Source, ElementType.Mixer, ElementType.Still,
					ElementType.InputArray, ElementType.Off };
				var script = new ScriptFile { ID = smc.GetNextScriptID(AccessType.Local), Name = "Script" };
				for (int i = 0; i < types.Length; i++)
					script.AddElement(types[i], i * 2, 2);
				smc.SetScript(AccessType.Local, script);
				// ViewScriptID makes this script the one GetViewScript returns, which the display
				// then shows.
				smc.ViewScriptID = script.ID;

				using (var display = new Vista.Controls.PropertyPanels.ScriptElementPanels.ScriptElementPanelDisplay())
				{
					display.Startup(smc);
					var elements = smc.GetViewScript(AccessType.Local).Elements.Values;
					Assert.Equal(types.Length, elements.Count);
					foreach (ElementBase element in elements)
					{
						// Each type's panel is made on its first selection and comes to the front holding it.
						var info = new Vista.Controls.ScriptElementBaseInfo(script.ID, element);
						display.InfoObject = info;
						// Controls[0] is the panel at the front of the z-order. It must hold this
						// very info object, not an earlier one.
						Assert.Same(info, (display.Controls[0] as Vista.Controls.PropertyPanels.PropertyPanelBase)?.InfoObject);
					}
				}
			}
			finally
			{
				smc.Shutdown();
			}
		}
	}
}
