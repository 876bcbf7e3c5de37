using System;
using System.Collections;
using System.Diagnostics;
using Vista.SystemManager;
using FenvoRix;
using Vista.Diagnostics;

namespace Vista.Controller
{
	/// <summary>
	/// The Mixer (MIX) panel setting objects to transparent and visible to create key/fillsource/outsource (foreground/background) 
	/// mix events or completely hides one source to reveal a preview source in a cut event.
	/// </summary>
	public class Mixer
	{
		//  A static reference to sys is not preferred and should be changed to
		//  an instance member passed into the AutoTrans method at some point in the
		//  future.  For now, we are avoiding the massively complex refactoring that
		//  would be required to make this change.
		private static SystemMgr sysMgr = null;

		//  specifically for managing the flip-flog keyframes during a morph.
		static object flipFlogKeyFrameLock = new object();
		/// <summary>
		/// Both lists are keyed by program layer ID, so a new transition on a layer replaces any
		/// entry left by an earlier one on that same layer.
		/// </summary>
		static SortedList flipFlopKeyFrames = new SortedList();

		//  specifically for managing mixes that must be completed in two stages.
		static SortedList twoStageMixes = new SortedList();
		/// <summary>
		/// Holds half the requested duration per program layer; stage two reads it back and falls
		/// back to 60 frames if no entry exists.
		/// </summary>
		static SortedList twoStageDuration = new SortedList();

		/// <summary>
		/// Public constructor doesn't do anything important - use class as static
		/// </summary>
		public Mixer()
		{
		}

		#region Public Methods

		/// <summary>
		/// Instantly change one Layer from visible to completely hidden and cause another hidden layer to become visible
		///  - aka FLIP
		/// </summary>
		/// <param name="pgmLayer">The layer that will become invisible (On the program bus)</param>
		/// <param name="pvwLayer">The layer that will become visible (On the preview bus)</param>
		public static void Cut(SystemMgr sys, LayerBase pgmLayer, LayerBase pvwLayer)
		{
			if(pgmLayer == null || pvwLayer == null)
				return;

			if(pgmLayer.PixelSpace == null || pvwLayer.PixelSpace == null)
				return;

			LayerBus pgmbus = sys.GetLayerBus(pgmLayer.LayerID);
			LayerBus pvwbus = sys.GetLayerBus(pvwLayer.LayerID);
			int pgmSrcID = pgmLayer.PixelSpace.ID;
			int prvSrcID = pvwLayer.PixelSpace.ID;

			// The branches depend on which bus each layer is currently assigned to; a pair
			// matching none of them leaves the outputs unchanged.
			if(pgmbus == LayerBus.PGM)
			{
				if(pvwbus == LayerBus.PVW)
				{
					sys.LiveShowLayer(MixerBus.Program, pvwLayer.LayerID, pgmSrcID, pvwLayer.KeyFrame);
					sys.LiveShowLayer(MixerBus.Program, pgmLayer.LayerID, prvSrcID, pgmLayer.KeyFrame);
				}
				else if(pvwbus == LayerBus.PGM)
				{
					//keyFrame to assign to the preview layer
					KeyFrame prvKeyFrame = pvwLayer.KeyFrame.Clone() as KeyFrame;

					//  force pgm layer to occupy pvw layer pixelspace.
					sys.LiveShowLayer(MixerBus.Program, pvwLayer.LayerID, prvSrcID, pgmLayer.KeyFrame.Clone() as KeyFrame);
					sys.LiveShowLayer(MixerBus.Program, pgmLayer.LayerID, pgmSrcID, prvKeyFrame);
				}
			}
			else if (pgmbus == LayerBus.PVW)
			{
				KeyFrame pgmKeyFrame = pgmLayer.KeyFrame.Clone() as KeyFrame;

				sys.LiveShowLayer(MixerBus.Program, pgmLayer.LayerID, prvSrcID, pgmKeyFrame);
				sys.LiveShowLayer(MixerBus.Program, pvwLayer.LayerID, pgmSrcID, pvwLayer.KeyFrame);

				// The program layer is forced fully opaque, so a cut never leaves it part-way
				// through a fade.
				pgmLayer.ApplyTransparency(byte.MaxValue);
			}
		}

		/// <summary>
		/// Cause a Program/Preview layer pair to Mix between transparent and visible automatically - or cause a cut
		/// if the transition is not supported by the Program and Preview Layer pair
		/// </summary>
		/// <param name="pgmLayer">Layer on the program bus</param>
		/// <param name="pvwLayer">Layer on the preview bus</param>
		/// <param name="dur">Duration of Mix in frames</param>
		/// <param name="morph">Transition includes morph between keyframes</param>
		/// <param name="thruBlack">Transition uses 'thru black' ie pgmlayer is faded out entirely before the pvwlayer is shown.</param>
		public static void AutoTrans(SystemMgr sys, LayerBase pgmLayer, LayerBase pvwLayer, int dur, bool morph, bool thruBlack)
		{
			// Stored so the static completion handlers can reach the system manager after the
			// transition ends.
			sysMgr = sys;

			if(pvwLayer == null)
				return;

			if(pvwLayer.IsMixing || pvwLayer.EffectRunning)
				return;

			if(pgmLayer == null)
				return;

			if(pgmLayer.IsMixing || pgmLayer.EffectRunning)
				return;

			if(pgmLayer.PixelSpace == null || pvwLayer.PixelSpace == null)
				return;

			PixelSpace pgmPixelSpace = pgmLayer.PixelSpace;
			PixelSpace pvwPixelSpace = pvwLayer.PixelSpace;

			// Blending needs two distinct pixel spaces, with the program one at full scale and the
			// preview one scaled; any other pairing falls back to a cut.
			if(pgmPixelSpace == pvwPixelSpace ||
				pgmPixelSpace.Scale != 1.0f ||
				pvwPixelSpace.Scale == 1.0f)
			{
				Cut(sys, pgmLayer, pvwLayer);
				return;
			}

			// Clones are taken before the preview layer is moved, so the original keyframes stay
			// available as morph targets.
			KeyFrame startKeyFrame = pgmLayer.KeyFrame.Clone() as KeyFrame;	//cache the pgm's keyframe
			KeyFrame pvwKeyFrame = pvwLayer.KeyFrame.Clone() as KeyFrame;	//cache the pvw's keyframe

			// Hidden before it takes over the program pixel space, so its old framing never shows
			// on the live output.
			pvwLayer.IsVisible = false;
			pvwLayer.ApplyPixelSpace(pgmPixelSpace);

			if(morph)
			{
				KeyFrame tempKeyFrame = startKeyFrame.Clone() as KeyFrame;
				// Begins the preview layer at the program framing, offset so both layers look
				// alike despite differing aspect ratios.
				tempKeyFrame.AspectRatioOffset = pgmLayer.AspectRatio + startKeyFrame.AspectRatioOffset - pvwLayer.AspectRatio;
				pvwLayer.ApplyKeyFrame(tempKeyFrame);

				KeyFrame pvwTargetKeyFrame = pvwKeyFrame.Clone() as KeyFrame;
				KeyFrame pgmTargetKeyFrame = pvwTargetKeyFrame.Clone() as KeyFrame;
				pgmTargetKeyFrame.AspectRatioOffset = pvwLayer.AspectRatio + pvwKeyFrame.AspectRatioOffset - pgmLayer.AspectRatio;

				pgmLayer.EffectCompleted += new EventHandler(morphPgmComplete);
				pvwLayer.EffectCompleted += new EventHandler(morphPvwComplete);

				pgmLayer.MorphToKeyFrame(pgmTargetKeyFrame, dur);
				pvwLayer.MorphToKeyFrame(pvwTargetKeyFrame, dur);

				// The completion handler reads this entry from another thread, so every access
				// goes through the same lock.
				lock(flipFlogKeyFrameLock)
				{
					if(flipFlopKeyFrames.ContainsKey(pgmLayer.LayerID))
					{
						flipFlopKeyFrames.Remove(pgmLayer.LayerID);
					}

					flipFlopKeyFrames.Add(pgmLayer.LayerID, pvwKeyFrame);
				}

				// Only the layer on top needs to mix: a higher preview ID fades in over the
				// program, otherwise the program fades out and reveals the preview.
				if (pvwLayer.LayerID > pgmLayer.LayerID)
				{
					pvwLayer.BordShadSuppress = true;
					pvwLayer.MixOn(dur);
				}
				else
				{
					pvwLayer.IsVisible = true;

					pgmLayer.BordShadSuppress = true;
					pgmLayer.MixOff(dur);

				}

			}
			else if(thruBlack)
			{
				TraceQueue.Trace("Beginning 'thru black' mixer transition", TracingLevel.Information);

				if (twoStageMixes.ContainsKey(pgmLayer.LayerID))
				{
					twoStageMixes.Remove(pgmLayer.LayerID);
				}

				if (twoStageDuration.ContainsKey(pgmLayer.LayerID))
				{
					twoStageDuration.Remove(pgmLayer.LayerID);
				}

				// Integer division drops the remainder, so an odd duration loses a frame; for
				// example 31 gives two stages of 15.
				int halfDur = dur / 2;
				twoStageDuration.Add(pgmLayer.LayerID, halfDur);

				twoStageMixes.Add(pgmLayer.LayerID, pvwLayer.LayerID);

				pgmLayer.MadeInVisible += new EventHandler(thruBlackStageOneComplete);
				pgmLayer.MixOff(halfDur);
			}
			else
			{
				// Both fades run together; once the program layer is hidden, the handler moves it
				// to its preview pixel space.
				pgmLayer.MadeInVisible += new EventHandler(mixPgmOffComplete);
				pgmLayer.MixOff(dur);

				pvwLayer.MixOn(dur);
			}
		}

		#endregion

		#region Event Handlers

		private static void mixPgmOffComplete(object sender, EventArgs e)
		{
			if(sysMgr == null)
				return;

			LayerBase layer = sender as LayerBase;
			if(layer != null)
			{	
				// Unsubscribing with a new delegate works because delegate equality compares
				// target and method, so each handler runs once per transition.
				layer.MadeInVisible -= new EventHandler(mixPgmOffComplete);
				PixelSpace pvwSpace = sysMgr.PreviewPixelSpaces.GetPreviewPixelSpace(layer.PixelSpace.ID);
				layer.ApplyPixelSpace(pvwSpace);
				layer.IsVisible = true;
			}
		}

		private static void morphPgmComplete(object sender, EventArgs e)
		{
			if(sysMgr == null)
				return;

			LayerBase pgmLayer = sender as LayerBase;
			if(pgmLayer == null)
				return;

			pgmLayer.EffectCompleted -= new EventHandler(morphPgmComplete);
			
			// Kept hidden while its keyframe and pixel space change, so the intermediate state is
			// never displayed.
			pgmLayer.IsVisible = false;
			pgmLayer.BordShadSuppress = false;

			PixelSpace pgmSpace = sysMgr.PreviewPixelSpaces.GetPreviewPixelSpace(pgmLayer.PixelSpace.ID);
			KeyFrame keyFrameToApply = null;

			lock(flipFlogKeyFrameLock)
			{
				if(flipFlopKeyFrames.ContainsKey(pgmLayer.LayerID))
				{
					keyFrameToApply = flipFlopKeyFrames[pgmLayer.LayerID] as KeyFrame;
				}
			}

			if(keyFrameToApply == null)
				pgmLayer.ApplyKeyFrame(pgmLayer.KeyFrame);
			else
				pgmLayer.ApplyKeyFrame(keyFrameToApply);

			// Clears the morph's aspect compensation so the layer comes to rest at its plain
			// keyframe.
			pgmLayer.KeyFrame.AspectRatioOffset = 0;

			if(pgmSpace != null)
			{
				pgmLayer.ApplyPixelSpace(pgmSpace);
			}

			pgmLayer.IsVisible = true;
		}

		private static void morphPvwComplete(object sender, EventArgs e)
		{
			if(sysMgr == null)
				return;

			LayerBase pvwLayer = sender as LayerBase;
			if(pvwLayer == null)
				return;

			pvwLayer.EffectCompleted -= new EventHandler(morphPvwComplete);
			pvwLayer.BordShadSuppress = false;
			pvwLayer.ApplyKeyFrame(pvwLayer.KeyFrame);
		}

		private static void thruBlackStageOneComplete(object sender, EventArgs e)
		{
			TraceQueue.Trace("Processing 'thru black transition' stage two.", TracingLevel.Information);

			if(sysMgr == null)
			{
				TraceQueue.Trace("Unable to complete 'mix thru black' transition because SystemMgr instance was null", TracingLevel.Warning);
				return;
			}

			LayerBase pgmLayer = sender as LayerBase;
			if(pgmLayer == null)
			{
				TraceQueue.Trace("Unable to complete 'mix thru black' transition because specified program layer was null", TracingLevel.Warning);
				return;
			}

			// Unsubscribed first, so later hide events on this layer do not restart stage two.
			pgmLayer.MadeInVisible -= new EventHandler(thruBlackStageOneComplete);

			if (twoStageMixes.ContainsKey(pgmLayer.LayerID))
			{
				int dur = 60;

				if (twoStageDuration.ContainsKey(pgmLayer.LayerID))
				{
					dur = (int)twoStageDuration[pgmLayer.LayerID];
				}

				int pvwID = (int)twoStageMixes[pgmLayer.LayerID];
				// Removed before stage two starts, so a repeat event finds no entry and does
				// nothing; the duration entry stays until the next thru-black on this layer.
				twoStageMixes.Remove(pgmLayer.LayerID);

				LayerBase pvwLayer = sysMgr.GetLayer(pvwID);
				if(pvwLayer != null)
				{
					PixelSpace pixelSpace = sysMgr.PreviewPixelSpaces.GetPreviewPixelSpace(pgmLayer.PixelSpace.ID);
					if (pixelSpace != null)
						pgmLayer.ApplyPixelSpace(pixelSpace);
					else
					{
						TraceQueue.Trace("Unable to assign pvw pixelspace to program layer in 'mix thru black' transition because pixelspace was null.",
							TracingLevel.Warning);
					}


					// Stage two fades the preview in over black for the remaining half of the
					// duration.
					pvwLayer.MixOn(dur);
					pgmLayer.IsVisible = true;
				}
				else
				{
					TraceQueue.Trace("Unable to complete 'mix thru black' transition because preview layer is null.", TracingLevel.Warning);
				}
			}
		}

		#endregion
	}
}
