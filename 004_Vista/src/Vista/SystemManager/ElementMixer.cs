/*
 * Drives a fixed pair of layers, StartLayer and StartLayer + 1, as a program/preview mixer across
 * a script's cues. Run blocks the calling thread in 16 ms sleep loops while layers mix, run
 * effects or load borders. In preview-only scripting, Run loads the driving cue onto one preview
 * layer. Otherwise cue 0 hands the non-program layer to the base run, and middle cues
 * auto-transition preview to program and then load the next driving cue onto preview. Past the
 * last cue, Run morphs and mixes off. UpdateElementKeyFrame writes live edits back into KeyFrames,
 * using the LastElement and LastCueOffset values that Run stamps on both layers.
 */
using System;
using System.Diagnostics;
using System.Drawing.Design;
using System.Linq;
using System.Threading;

using FenvoRix;
using Vista.Diagnostics;
using Vista.Peripherals.Routers;
using Vista.SystemManager.CommandProcessor;
using Vista.SystemManager.Cricket.LE;
using Vista.SystemManager.Net;

namespace Vista.SystemManager
{
	[Serializable]
	public class ElementMixer : ElementBase
	{
		/// <summary>
		/// Passed to Mixer.AutoTrans together with Morph when a middle cue transitions, and copied
		/// by CopyFrom from another mixer.
		/// </summary>
		public bool ThruBlack;

		public bool Morph = true;

		#region constructors
		public ElementMixer()
			: base( ElementType.Mixer )
		{
		}

		public ElementMixer( ElementBase copyFrom )
			: base( ElementType.Mixer )
		{
			CopyFrom( copyFrom );
		}

		#endregion

		#region public IElement Members

		public override void Run( SystemMgr sys, LayerBase layer, int scriptID, int cueOffset )
		{
			this.sys = sys; //Used for internal helper functions

			bool previewOnlyEnabled = sys.PreviewOnlyScriptingEnabled;

			if( Disabled )
				return;

			//We don't have enough information to proceed.  We're done.
			if( layer == null || layer.IsBackground )
				return;

			// A preview layer does anything only when it is the start layer and preview-only
			// scripting is on. In every other case it is hidden.
			if( layer.IsPreviewLayer )
			{
				if( layer.LayerID == StartLayer && previewOnlyEnabled )
				{
					LayerBase firstLayer = sys.GetLayer( StartLayer );
					LayerBase secondLayer = sys.GetLayer( StartLayer + 1 );
					string previewSource = GetDrivingSourceNameAtCueOffset( sys, cueOffset );
					KeyFrame previewKeyFrame = GetDrivingKeyFrameAtCueOffset( cueOffset );
					PixelSpace previewPixelSpace = sys.GetPreviewPixelSpace( PixelSpaceID );

					// If any input is missing, the preview layer is hidden rather than left
					// showing old content.
					if( firstLayer == null || secondLayer == null || string.IsNullOrEmpty( previewSource ) || previewKeyFrame == null || previewPixelSpace == null )
					{
						layer.IsVisible = false;
						return;
					}

					// If both mixer layers are at scale 1, the preview layer itself is used. If
					// only the first is, the second mixer layer is used; otherwise the first.
					// Example: first at 1 and second at 0.5 gives the second layer.
					LayerBase targetLayer;
					if( firstLayer.PixelSpace != null && firstLayer.PixelSpace.Scale == 1f && secondLayer.PixelSpace != null && secondLayer.PixelSpace.Scale == 1f )
						targetLayer = layer;
					else if( firstLayer.PixelSpace != null && firstLayer.PixelSpace.Scale == 1f )
						targetLayer = secondLayer;
					else
						targetLayer = firstLayer;

					bool changed = false;
					// The layer is hidden before the pixel-space change. The changed flag makes
					// border settings reapply once, after all updates.
					if( targetLayer.PixelSpace == null || targetLayer.PixelSpace.ID != previewPixelSpace.ID )
					{
						targetLayer.IsVisible = false;
						targetLayer.ApplyPixelSpace( previewPixelSpace );
						changed = true;
					}
					if( string.Compare( previewSource, targetLayer.CurSource, true ) != 0 )
					{
						sys.SelectSource( previewSource, targetLayer );
						changed = true;
					}
					if( !targetLayer.KeyFrame.Equals( previewKeyFrame ) )
					{
						targetLayer.ApplyKeyFrame( previewKeyFrame );
						changed = true;
					}
					if( changed )
						targetLayer.ApplyBorderSettings( false );
					if( !targetLayer.IsVisible )
						targetLayer.IsVisible = true;
					return;
				}

				layer.IsVisible = false;
				return;
			}

			// Only the start layer drives the pair, so a call for the second layer does nothing,
			// and preview-only mode leaves the program layers alone.
			if( layer.LayerID != StartLayer || previewOnlyEnabled )
				return;

			ControlDevice device = new ControlDevice();
			device.TopLayer = StartLayer;
			device.BotLayer = StartLayer + 1;
			device.NormalizeDevice( sys );

			LayerBus topBus, bottomBus;
			sys.GetMixerBus( device, out topBus, out bottomBus );

			LayerBase top = sys.GetLayer( device.TopLayer );
			LayerBase bottom = sys.GetLayer( device.BotLayer );
			// Blocks until neither layer is busy. Top and bottom are then re-read after
			// NormalizeDevice so they follow the device's current layer IDs.
			while( layerIsBusy( top ) || layerIsBusy( bottom ) )
				Thread.Sleep( 16 );

			device.NormalizeDevice( sys );
			top = sys.GetLayer( device.TopLayer );
			bottom = sys.GetLayer( device.BotLayer );

			// UpdateElementKeyFrame depends on these stamps to route live key-frame edits back to
			// this element.
			top.LastScript = scriptID;
			top.LastCueOffset = cueOffset;
			top.LastElement = this;
			bottom.LastScript = scriptID;
			bottom.LastCueOffset = cueOffset;
			bottom.LastElement = this;

			// Without both pixel spaces, Run returns here, after the layers have been stamped but
			// before any visual change.
			PixelSpace programSpace = sys.PixelSpaces[PixelSpaceID];
			PixelSpace previewSpace = sys.GetPreviewPixelSpace( PixelSpaceID );
			if( programSpace == null || previewSpace == null )
				return;

			KeyFrame keyFrame = GetDrivingKeyFrameAtCueOffset( cueOffset );
			string sourceName = GetDrivingSourceNameAtCueOffset( sys, cueOffset );

			//Clear out layers that belong to another pixel space
			if( top.PixelSpace != previewSpace && top.PixelSpace != programSpace )
			{
				// A visible layer at scale 1 in a foreign pixel space is mixed off over 60; any
				// other is set to transparency 255 at once.
				if( top.IsVisible && top.PixelSpace != null && top.PixelSpace.Scale == 1f )
					top.MixOff( 60 );
				else
					top.ApplyTransparency( 255 );
			}
			if( bottom.PixelSpace != programSpace && bottom.PixelSpace != previewSpace )
			{
				if( bottom.IsVisible && bottom.PixelSpace != null && bottom.PixelSpace.Scale == 1f )
					bottom.MixOff( 60 );
				else
					bottom.ApplyTransparency( 255 );
			}

			while( layerIsBusy( top ) || layerIsBusy( bottom ) )
				Thread.Sleep( 16 );

			// At cue 0, the layer visible in program space is treated as current and the other one
			// gets the base element's content. An Absolute script first mixes the current layer
			// off, and Run waits for that mix-off to finish.
			if( cueOffset == 0 )
			{
				LayerBase nextLayer = null;
				LayerBase currentLayer = null;
				if( top.IsVisible && top.PixelSpace == programSpace )
				{
					nextLayer = bottom;
					currentLayer = top;
				}
				else
				{
					nextLayer = top;
					currentLayer = bottom;
				}

				ScriptFile script = sys.ScriptManager.GetScript( scriptID );
				if( script != null && script.Absolute && currentLayer.IsVisible )
					currentLayer.MixOff( 60 );

				base.Run( sys, nextLayer, scriptID, cueOffset );

				while( currentLayer.IsMixingOff )
					Thread.Sleep( 16 );
				return;
			}

			if( cueOffset < NumCues )
			{
				if( top.IsVisible && top.PixelSpace == programSpace )
				{
					// A transition happens only if program differs from the cue's key frame or
					// source, or still has a still loaded, since stills are not allowed with
					// mixers.
					if( !top.KeyFrame.Equals( keyFrame ) || top.CurSource != sourceName || ( top.LoadedStill != null && top.LoadedStill.Length > 0 ) )
					{
						// A preview layer that is hidden or in the wrong space is rebuilt. If it
						// is visible, it is first mixed off and waited on.
						if( bottom.PixelSpace != previewSpace || !bottom.IsVisible )
						{
							if( bottom.IsVisible )
							{
								bottom.MixOff( 60 );
								do
								{
									Thread.Sleep( 16 );
								} while( bottom.IsMixing );
							}
							bottom.ApplyPixelSpace( previewSpace );
							bottom.ApplyTransparency( 0 );
							bottom.ApplyKeyFrame( keyFrame );
						}
						// The key frame is applied on both paths, so preview always matches the
						// target before AutoTrans.
						bottom.ApplyKeyFrame( keyFrame );

						if( bottom.CurSource != sourceName || ( bottom.LoadedStill != null && bottom.LoadedStill.Length > 0 ) )
						{
							sys.SelectSource( sourceName, bottom );
							// After a source change, Run waits 50 ms in the simulator and 500 ms
							// otherwise before transitioning.
							if( sys.Environment.Type == EnvironmentType.Simulator )
								Thread.Sleep( 50 );
							else
								Thread.Sleep( 500 );
						}

						Vista.Controller.Mixer.AutoTrans( sys, top, bottom, keyFrame.Duration, Morph, ThruBlack );
					}
				}
				else
				{
					// Program is not showing in program space, so top is hidden and rebuilt in
					// program space.
					top.IsVisible = false;
					top.ApplyPixelSpace( programSpace );

					if( top.CurSource != sourceName || ( top.LoadedStill != null && top.LoadedStill.Length > 0 ) )
					{
						sys.SelectSource( sourceName, top );
						if( sys.Environment.Type == EnvironmentType.Simulator )
							Thread.Sleep( 50 );
						else
							Thread.Sleep( 500 );
					}

					// Cue 1 starts top at key frame 0. It then morphs to key frame 1 if one
					// exists, else runs the slide on-effect, else the stored on-effect, and then
					// mixes on. Bottom is prepared with cue 2's key frame.
					if( cueOffset == 1 )
					{
						top.ApplyKeyFrame( KeyFrames[0] );
						if( KeyFrames.Contains( 1 ) )
						{
							KeyFrame firstKeyFrame = KeyFrames[1];
							top.MorphToKeyFrame( firstKeyFrame, firstKeyFrame.Duration );
						}
						else if( OnEffectType != SlideTransitionType.None )
						{
							SlideEffectBuilder builder = new SlideEffectBuilder();
							SlideTargetDefinition target = SlideTargetDefinition.BuildForSource( sys, Sources[0], PixelSpaceID, GetDrivingKeyFrameAtCueOffset( 0 ) );
							target.TransitionType = OnEffectType;
							target.MixDuration = MixOnRate;
							target.TransitionDuration = MixOnRate;
							Effect onEffect = builder.BuildEffect( sys, target );
							if( onEffect != null )
								top.RunEffect( onEffect );
						}
						else if( OnEffectID != -1 )
						{
							Effect onEffect = sys.GetEffect( OnEffectID );
							if( onEffect != null )
								top.RunEffect( onEffect );
						}

						top.MixOn( MixOnRate );

						bottom.ApplyPixelSpace( previewSpace );
						bottom.ApplyKeyFrame( GetDrivingKeyFrameAtCueOffset( cueOffset + 1 ), false );
						bottom.IsVisible = true;
					}
					else
						sys.SetMixerBus( device, LayerBus.PGM, 60 );
				}

				//Wait for the layers to settle on PGM and PVW
				int waitCount = 0;
				// Busy polls don't count toward the limit. The loop ends when both buses are on
				// and differ. After 60 idle polls, about 960 ms of sleep, it traces a warning and
				// continues.
				while( true )
				{
					LayerBus currentTopBus = sys.GetLayerBus( device.TopLayer );
					LayerBus currentBottomBus = sys.GetLayerBus( device.BotLayer );

					if( layerIsBusy( top ) || layerIsBusy( bottom ) )
					{
						Thread.Sleep( 16 );
						continue;
					}

					if( currentTopBus != LayerBus.OFF && currentBottomBus != LayerBus.OFF && currentTopBus != currentBottomBus )
						break;

					Thread.Sleep( 16 );
					waitCount++;
					if( waitCount > 60 )
					{
						TraceQueue.Trace( "ElementMixer timed out waiting for layers to complete transitioning. Continuing...", TracingLevel.Warning, this );
						break;
					}
				}

				// The layers are re-read so the preparation below targets the device's current
				// bottom layer.
				device.NormalizeDevice( sys );
				top = sys.GetLayer( device.TopLayer );
				bottom = sys.GetLayer( device.BotLayer );

				//Prepare the preview layer with the next cue's content
				int nextOffset = getNextDrivingCueOffset( cueOffset );
				string nextSource = GetDrivingSourceNameAtCueOffset( sys, nextOffset );
				KeyFrame nextKeyFrame = GetDrivingKeyFrameAtCueOffset( nextOffset );

				if( !bottom.PixelSpace.Equals( previewSpace ) )
					bottom.ApplyPixelSpace( previewSpace );
				if( !bottom.IsVisible )
					bottom.IsVisible = true;
				if( !bottom.KeyFrame.Equals( nextKeyFrame ) )
					bottom.ApplyKeyFrame( nextKeyFrame );
				if( bottom.CurSource != nextSource || ( bottom.LoadedStill != null && bottom.LoadedStill.Length > 0 ) )
					sys.SelectSource( nextSource, MixerBus.Program, bottom.LayerID );
				return;
			}

			// Past the last cue, any key frame at this offset is morphed to. The shorter of
			// mix-off and morph starts later, by the difference in 16 ms ticks, so both end
			// together. Example: mix 60 and morph 30 starts the mix, sleeps 480 ms, then morphs
			// for 30.
			KeyFrame finalKeyFrame = KeyFrames[cueOffset];
			if( finalKeyFrame != null )
			{
				int mixRate = MixOffRate;
				int morphDuration = finalKeyFrame.Duration;
				if( mixRate > morphDuration )
				{
					int delay = Math.Abs( mixRate - morphDuration );
					sys.SetMixerBus( device, LayerBus.OFF, mixRate );
					Thread.Sleep( delay * 16 );
					top.MorphToKeyFrame( finalKeyFrame, morphDuration );
					return;
				}

				int morphDelay = Math.Abs( morphDuration - mixRate );
				top.MorphToKeyFrame( finalKeyFrame, morphDuration );
				Thread.Sleep( morphDelay * 16 );
				sys.SetMixerBus( device, LayerBus.OFF, mixRate );
				return;
			}

			// With no final key frame, the slide reverse effect is preferred over the stored
			// off-effect. Then top mixes off and bottom is hidden.
			if( OffEffectType != SlideTransitionType.None )
			{
				SlideEffectBuilder builder = new SlideEffectBuilder();
				SlideTargetDefinition target = SlideTargetDefinition.BuildForSource( sys, GetDrivingSourceName( sys, cueOffset ), PixelSpaceID, GetDrivingKeyFrameAtCueOffset( cueOffset ) );
				target.TransitionType = OffEffectType;
				target.MixDuration = MixOffRate;
				target.TransitionDuration = MixOffRate;
				Effect offEffect = builder.BuildReverseEffect( sys, target );
				if( offEffect != null )
					top.RunEffect( offEffect );
			}
			else if( OffEffectID != -1 )
			{
				Effect offEffect = sys.GetEffect( OffEffectID );
				if( offEffect != null )
					top.RunEffect( sys.GetEffect( OffEffectID ) );
			}

			top.MixOff( MixOffRate );
			bottom.IsVisible = false;
		}

		/// <summary>
		/// A null layer counts as idle, so the wait loops do not block on a layer that is missing.
		/// A cricket layer also counts as busy while its bitmap border is applying or loading.
		/// </summary>
		protected bool layerIsBusy( LayerBase layer )
		{
			if( layer == null )
				return false;
			if( layer.IsMixing || layer.EffectRunning )
			{
				return true;
			}

			LayerCricket lc = layer as LayerCricket;
			if( lc != null )
				if( lc.BitmapBorderCurrentState == LayerCricket.BitmapBorderState.Applying
					|| lc.BitmapBorderCurrentState == LayerCricket.BitmapBorderState.LoadingImage )
				{
					return true;
				}
			return false;
		}

		protected override bool isContentMatched( SystemMgr sys, LayerBase layer, int cueOffset )
		{
			string expectedSourceName = GetDrivingSourceNameAtCueOffset( sys, cueOffset );

			return isContentMatched( sys, layer, expectedSourceName, cueOffset );
		}

		/// <summary>
		/// The source name is compared case-sensitively here. Camera sources (InputConfigID -1) are
		/// rejected only when cueOffset is -1; other sources must match the layer's input config.
		/// Patches are checked against Program at cue 0 or in preview-only mode, otherwise against
		/// Preview.
		/// </summary>
		protected bool isContentMatched( SystemMgr sys, LayerBase layer, string expectedSource, int cueOffset )
		{
			Source expectedSourceObj = sys.Sources[expectedSource];

			//Layer has wrong souce, not the same
			if( expectedSourceObj == null )
				return false;
			if( string.Compare( layer.CurSource, expectedSource ) != 0 )
				return false;

			//Frozen, requires a refresh
			if( cueOffset == 0 && layer.IsFrozen )
				return false;
			//Still is no allowed with mixers
			if( !string.IsNullOrEmpty( layer.LoadedStill ) )
				return false;

			if( expectedSourceObj.InputConfigID == -1 )
			{
				//-1 means camera sources -- not compatible with mixers
				if( cueOffset == -1 )
					return false;
			}
			else if( !layer.InputConfig.Equals( sys.InputConfigs[expectedSourceObj.InputConfigID] ) )
				return false;

			//Patches are verified using PGM as conditional source
			MixerBus conditionalBus = cueOffset == 0 || sys.PreviewOnlyScriptingEnabled ? MixerBus.Program : MixerBus.Preview;
			if( !RouterPatchHelper.SourcePatchIsValid( sys, conditionalBus, layer.LayerID ) )
				return false;

			return true;
		}

		/// <summary>
		/// After a router patch failure, Run retries once after a 60 ms sleep and a wait for all
		/// layers to finish mixing. Any result other than Success counts as failure.
		/// </summary>
		protected override bool loadContent( SystemMgr sys, LayerBase layer, int cueOffset )
		{
			string source = GetDrivingSourceNameAtCueOffset( sys, cueOffset );

			SourceSelectionResult result = sys.SelectSource( source, layer );

			//This could be because it failed to patch.  MIXERS PGM and PVW must be on two layers, so both of them can't be the same.
			if( result == SourceSelectionResult.RouterPatchFailed )
			{
				TraceQueue.Trace( "Unable to select source.  Waiting for other layers to complete transitioning before retry", TracingLevel.Warning, this );
				Thread.Sleep( 60 );
				waitForAllLayersToCompleteMixing( sys );
				result = sys.SelectSource( source, layer );
			}

			return result == SourceSelectionResult.Success;
		}

		public override object Clone()
		{
			return new ElementMixer( this );
		}

		/// <summary>
		/// Always forces the Mixer type and two layers. A source element's single source replaces
		/// Sources at offset 0, while its key frames come from the base copy.
		/// </summary>
		public override void CopyFrom( ElementBase e )
		{
			base.CopyFrom( e );

			Type = ElementType.Mixer;
			//Force 2 layers
			NumLayers = 2;

			if( e is ElementMixer )
			{
				ElementMixer mix = ( ElementMixer )e;
				Morph = mix.Morph;
				ThruBlack = mix.ThruBlack;
				return;
			}
			if( e is ElementSource )
			{
				ElementSource es = ( ElementSource )e;
				Sources.Clear();
				Sources.Add( 0, es.Source );
				return;
			}
			return;
		}

        /// <summary>
        /// The edit is ignored unless this element last ran the layer and live updates are on.
        /// Example: LastCueOffset 3 on PVW targets offset 4. If 4 has no key frame, the offset
        /// walks down through 3, 2 and so on to 0. If KeyFrames is empty, a clone is added at 0.
        /// </summary>
        public override void UpdateElementKeyFrame(SystemMgr sys, LayerBase layer, KeyFrame keyframe)
        {
            if ((sys == null) || (layer == null))
                return;
            if (layer.LastElement != this)
                return; //Safe guard.  If this happens a serious problem exists.
            if (!sys.LiveUpdatesEnabled)
                return;
            int offset = layer.LastCueOffset;

            //NOTE: the bus check is to prevent the first column from being edited.
            if (layer.LastCueOffset > 0)
            {
                LayerBus bus = sys.GetLayerBus(layer.LayerID);
                if (bus == LayerBus.PVW)
                    offset++;   //Adjust index to back the stationary frame entry
            }


            if (offset < 0)
                offset = 0;

            while (offset > 0 && !KeyFrames.Contains(offset))
                offset--;       //If we end up back at zero, everything's cool since that one definitely exists.

            if (KeyFrames.Count == 0)
            {
                KeyFrames.Add(0, keyframe.Clone() as KeyFrame);
                offset = 0;
            }

            KeyFrames[offset].CopyFrom(keyframe);
        }

		#endregion

		/// <summary>
		/// Returns the first later offset below NumCues that has a key frame or source, else
		/// cueOffset itself. Example: cue 2 with NumCues 6 and entries only at 4 gives 4; no
		/// entries gives 2.
		/// </summary>
		protected int getNextDrivingCueOffset( int cueOffset )
		{
			for( int offset = cueOffset + 1 ; offset < NumCues ; offset++ )
				if( KeyFrames.ContainsKey( offset ) || Sources.ContainsKey( offset ) )
					return offset;
			return cueOffset;
		}

	}
}
