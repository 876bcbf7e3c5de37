using System.Diagnostics;
using FenvoRix;
using Vista.SystemManager;
using Xunit;

namespace Tests
{
	/// <summary>
	/// An effect run on a layer of the Virtual system through SystemMgr.RunEffect, as effect keys
	/// and scripts start it; the hardware's field loop moves the layer.
	/// </summary>
	public class LayerEffectTests
	{
		[Fact]
		public void A_velocity_effect_with_no_ease_moves_the_layer_through_real_positions()
		{
			var sys = new SystemMgr();
			sys.Post();
			sys.AppInit();
			try
			{
				LayerBase layer = sys.GetLayer(2);
				var effect = new Effect(900) { MotionType = CalcType.Velocity, SpeedType = CalcType.Linear, IsLoop = true };
				effect.KeyFrames.Add(new KeyFrame { HPos = 0f, Duration = 10 });
				effect.KeyFrames.Add(new KeyFrame { HPos = 0.5f, Duration = 10 });
				sys.AddEffect(effect);
				sys.RunEffect(effect.ID, layer.LayerID);

				int moved = 0;
				var watch = Stopwatch.StartNew();
				while (watch.ElapsedMilliseconds < 1000)
				{
					float h = layer.KeyFrame.HPos;
					Assert.False(float.IsNaN(h), "the layer's position is not a number");
					if (h > 0f && h < 0.5f)
						moved++;
				}
				Assert.True(moved > 0);
			}
			finally
			{
				sys.Shutdown();
			}
		}
	}
}
