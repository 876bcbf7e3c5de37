/*
 * Runs SystemMgr tests through a helper that posts, initializes and then shuts down a fresh
 * manager around each test body. The tests cover copying an output into another configuration
 * slot, selecting a stereo source onto the last layer, the layers' gamma after start-up, and
 * editing or clearing sources while RegDataMap is null. Every test that nulls the map puts it back
 * in a finally block. The slave test starts a SystemMgrSlave directly and expects Startup to
 * return false.
 */
using System.Linq;
using FenvoRix;
using Vista.SystemManager;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Saving output configurations, selecting stereo sources, layer gamma after start-up and
	/// source edits without a register map, through SystemMgr on the Virtual hardware; a slave's
	/// start-up with no USB device attached.
	/// </summary>
	public class SystemMgrConfigTests
	{
		/// <summary>
		/// Post and AppInit run in that order before the body, and Shutdown runs even when an
		/// assertion throws.
		/// </summary>
		static void run(System.Action<SystemMgr> test)
		{
			var sys = new SystemMgr();
			sys.Post();
			sys.AppInit();
			try
			{
				test(sys);
			}
			finally
			{
				sys.Shutdown();
			}
		}

		[Fact]
		public void Saving_an_output_into_a_configuration_slot_stores_it_under_that_slot()
		{
			run(sys =>
			{
				OutputConfigBase first = sys.GetOutputConfig(0);
				sys.SaveOutputAsConfig(0, 5);
				Assert.NotNull(sys.GetOutputConfig(5));
				// Assert.Same checks identity, so saving into slot 5 must leave the very same slot
				// 0 object in place.
				Assert.Same(first, sys.GetOutputConfig(0));
			});
		}

		[Fact]
		public void An_active_stereo_source_selected_onto_the_last_layer_is_selected()
		{
			run(sys =>
			{
				var ic = new InputConfig { ID = 7, StereoMode = InputStereoMode.ActiveLeft };
				sys.AddInputConfig(ic);
				// The source refers to the stereo input configuration by its ID, 7.
				sys.AddSource(new Source("Stereo", ic.ID, -1, 0));
				// The last layer's index is the count minus one.
				LayerBase last = sys.GetLayer(sys.GetLayerCount() - 1);
				Assert.Equal(SourceSelectionResult.Success, sys.SelectSource("Stereo", MixerBus.Program, last.LayerID));
				Assert.Equal("Stereo", last.CurSource);
			});
		}

		[Fact]
		public void After_start_up_every_layer_has_its_configured_gamma()
		{
			run(sys =>
			{
				// Background layers are skipped, and each other layer's gamma must equal 1 to four
				// decimal places.
				foreach (LayerBase layer in sys.HAL.Layers.Cast<LayerBase>().Where(l => !l.IsBackground))
					Assert.Equal(1f, layer.InputConfig.Gamma, 4);
			});
		}

		[Fact]
		public void A_source_is_edited_without_a_register_map()
		{
			run(sys =>
			{
				sys.AddSource(new Source("Old", 0, -1, 0));
				RegisterDataMap map = sys.RegDataMap;
				sys.RegDataMap = null;
				try
				{
					sys.EditSource("Old", new Source("New", 0, -1, 0));
					Assert.True(sys.Sources.ContainsKey("New"));
					// Both flags must be set together in the last change type.
					Assert.Equal(DataTypes.Sources | DataTypes.SourcePropertyModified, sys.DataObjectLastChangeType);
				}
				finally
				{
					sys.RegDataMap = map;
				}
			});
		}

		[Fact]
		public void Sources_are_cleared_without_a_register_map()
		{
			run(sys =>
			{
				sys.AddSource(new Source("Old", 0, -1, 0));
				RegisterDataMap map = sys.RegDataMap;
				sys.RegDataMap = null;
				try
				{
					bool raised = false;
					sys.DataObjectChanged += (s, e) => raised = true;
					sys.ClearSources();
					Assert.Equal(0, sys.Sources.Count);
					Assert.True(raised);
				}
				finally
				{
					sys.RegDataMap = map;
				}
			});
		}

		[Fact]
		public void A_slave_start_up_without_a_control_board_reports_failure()
		{
			var slave = new SystemMgrSlave();
			try
			{
				// Returns false here and must not throw, and Shutdown is still called afterwards.
				Assert.False(slave.Startup(null, 1, false, false, false));
			}
			finally
			{
				slave.Shutdown();
			}
		}
	}
}
