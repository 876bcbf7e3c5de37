/*
 * Builds a configuration of Spyder_344 frames and pixel space setups, installs it through
 * Configuration.SetSpyderConfig, and runs the guesser on it. One test expects both setups to share
 * one VI partition on frame 0; the other expects a refusal whose messages say layers are required.
 * The guesser reads the installed configuration, so the tests share state, and their collection
 * keeps xUnit from running them at the same time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenvoRix;
using Vista.Controls.ParallelConfiguration;
using Vista.Diagnostics;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The parallel configuration guesser of 005 (Configuration.GenerateVIAndHardwareConfiguration).
	/// </summary>
	[Collection("ParallelConfiguration")]
	public class ParallelConfigurationTests
	{
		/// <summary>
		/// Frames and setups are keyed by position from 0, which is why the asserts look up key 0.
		/// </summary>
		static SpyderConfiguration newConfiguration(int frames, params PixelSpaceSetup[] setups)
		{
			var config = new SpyderConfiguration();
			for (int i = 0; i < frames; i++)
				config.SpyderFrames.Add(i, new SpyderFrame(i, SpyderModels.Spyder_344));
			for (int i = 0; i < setups.Length; i++)
				config.PixelSpaceSetups.Add(i, setups[i]);
			// This must run before the guesser, which works on the installed configuration and not
			// on the returned object.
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

			// The guesser's messages become the failure text, so a refusal shows its reason.
			Assert.True(ok, string.Join("; ", messages.Select(m => m.Message)));
			Assert.False(genericError);
			// A single renewal point at key 0 shows that both setups fit one VI.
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
	}
}
