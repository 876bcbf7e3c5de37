using FenvoRix;
using Vista.SystemManager;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Saving output configurations and selecting stereo sources, through SystemMgr on the
	/// Virtual hardware.
	/// </summary>
	public class SystemMgrConfigTests
	{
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
				sys.AddSource(new Source("Stereo", ic.ID, -1, 0));
				LayerBase last = sys.GetLayer(sys.GetLayerCount() - 1);
				Assert.Equal(SourceSelectionResult.Success, sys.SelectSource("Stereo", MixerBus.Program, last.LayerID));
				Assert.Equal("Stereo", last.CurSource);
			});
		}
	}
}
