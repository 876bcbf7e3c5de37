using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenvoRix;
using Vista.Controls.ParallelConfiguration;
using Vista.Diagnostics;
using Vista.Peripherals.Routers;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The parallel configuration guesser of 005 (Configuration.GenerateVIAndHardwareConfiguration)
	/// with its partition and frame measurements, and the collection and router helpers it and
	/// the device controller use.
	/// </summary>
	[Collection("ParallelConfiguration")]
	public class ParallelConfigurationTests
	{
		static SpyderConfiguration newConfiguration(int frames, params PixelSpaceSetup[] setups)
		{
			var config = new SpyderConfiguration();
			for (int i = 0; i < frames; i++)
				config.SpyderFrames.Add(i, new SpyderFrame(i, SpyderModels.Spyder_344));
			for (int i = 0; i < setups.Length; i++)
				config.PixelSpaceSetups.Add(i, setups[i]);
			Configuration.SetSpyderConfig(config);
			return config;
		}

		[Fact]
		public void The_guesser_puts_setups_that_fit_one_VI_into_one_partition_on_the_first_frame()
		{
			var config = newConfiguration(2,
				new PixelSpaceSetup("A", FactoryOutputFormat.SXGA_59, 1, 0, 1, 0, 2),
				new PixelSpaceSetup("B", FactoryOutputFormat.SXGA_59, 1, 0, 1, 0, 2));

			List<TracingEvent> messages;
			bool genericError;
			bool ok = Configuration.GenerateVIAndHardwareConfiguration(out messages, false, out genericError);

			Assert.True(ok, string.Join("; ", messages.Select(m => m.Message)));
			Assert.False(genericError);
			Assert.Equal(new[] { 0 }, config.VIRenewalPoints.Keys.ToArray());
			Assert.Equal(0, config.HardwareAllocations[0]);
			Assert.All(config.PixelSpaceSetups.Values, s => Assert.Equal(0, s.VIPartitionID));
		}

		[Fact]
		public void The_guesser_refuses_setups_needing_more_layers_than_the_frames_have()
		{
			newConfiguration(1, new PixelSpaceSetup("A", FactoryOutputFormat.SXGA_59, 1, 0, 1, 0, 1000));

			List<TracingEvent> messages;
			bool genericError;
			Assert.False(Configuration.GenerateVIAndHardwareConfiguration(out messages, false, out genericError));
			Assert.Contains(messages, m => m.Message.Contains("layers are required"));
		}

		[Fact]
		public void Partition_measurements_add_widths_with_the_canvas_spacing_and_count_line_sequential_outputs_twice()
		{
			newConfiguration(0);
			var setup = new PixelSpaceSetup("A", FactoryOutputFormat.SXGA_59, 2, 0, 1, 0, 3);
			int width = setup.GetRectangle().Width;

			var partition = new PixelSpaceMeasurements();
			partition.Add(setup, PixelSpaceSetupMode.Normal);
			partition.Add(setup, PixelSpaceSetupMode.LineSequential);

			Assert.Equal(2 * width + Configuration.PixelSpaceSpacing, partition.Width);
			Assert.Equal(6, partition.Inputs);
			Assert.Equal(2 + 4, partition.Outputs);
			Assert.True(partition.isValid(partition.Width));
			Assert.False(partition.isValid(partition.Width - 1));

			var frames = new SpyderFrameMeasurements(true);
			frames.Add(new SpyderFrame(0, SpyderModels.Spyder_344));
			Assert.Equal(frames.Inputs >= 6 && frames.TotalOutputs - 1 >= 6, frames.IsValidFor(partition));
		}

		[Fact]
		public void A_unity_router_patch_sends_each_output_to_the_same_input_downstream()
		{
			var router = new RouterData(0, 4, 4, "Virtual");
			router.SetRouterOutputPatchUnity(-1, 3);

			Assert.Equal(new[] { 0, 1, 2 }, router.Patch.Keys.ToArray());
			Assert.All(router.Patch.Values, p => Assert.Equal(-1, p.DownstreamRouterID));
			Assert.Equal(2, router.FindConnectedOutput(-1, 2));
			Assert.Equal(-1, router.FindConnectedOutput(-1, 3));
		}
	}
}
