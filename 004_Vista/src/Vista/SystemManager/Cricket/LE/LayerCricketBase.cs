/*
 * Keeps a layer's input configuration, pixel space, key frame, transparency and mixing in step
 * with the layer at LayerID + 1 when the input is in left-eye stereo mode or is a dual-link
 * resolution on a valid dual-link primary layer. Incoming configs land in ic, are written through
 * writeInputConfig, and may flag a border reload. SetInput subscribes to the chosen input's
 * InputConfigLoaded event, so later reloads on that input copy into ic and rewrite the key frame.
 * Partner updates go through doOperationToAlternateLayer, which catches and logs any exception a
 * partner raises.
 */
using System;
using System.Linq;

using Vista.Extensions;
using Vista.Diagnostics;
using Common = FenvoRix;

namespace Vista.SystemManager.Cricket.LE
{
    public class LayerCricketBase : Common.LayerBase
    {
        /// <summary>
        /// Hides a base constant of the same name; CanGenerateBorderShadowInHardware compares
        /// viHeight against it.
        /// </summary>
        public new const int StartVIHeightForStillRestrictions = 1851;

        /// <summary>
        /// Flag indicating if the border needs to be updated after 
        /// applying the current input.
        /// </summary>
        public bool BorderReloadRequired
        {
            get;
            protected set;
        }

        /// <summary>
        /// Event that fires when the currently active input object has changed.
        /// </summary>
        public event EventHandler CurrentInputChanged;

        /// <summary>
        /// Read-only view of the name last passed to ApplyLinearKeySource.
        /// </summary>
        public string CurLinearKeySource
        {
            get
            {
                return curLinearKeySource;
            }
        }

        protected string curLinearKeySource;
        /// <summary>
        /// Only records the name; CurrentLinearKeyInput is changed solely by SetLinearKeyInput.
        /// </summary>
        public virtual void ApplyLinearKeySource(string sourceName)
        {
            curLinearKeySource = sourceName;
        }

        public virtual InputCricketBase CurrentLinearKeyInput
        {
            get;
            protected set;
        }

        public virtual InputCricketBase CurrentInput
        {
            get;
            protected set;
        }

        public int SlotID
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sys">The parent system manager.</param>
        /// <param name="frameID">The parent frame ID.</param>
        /// <param name="layerID">The layer ID.</param>
        /// <param name="isPreview">True if this is a preview layer.</param>
        public LayerCricketBase(SystemMgr sys, int frameID, int layerID, bool isPreview)
            : base(sys, frameID, layerID, isPreview)
        {

        }

        /// <summary>
        /// Order matters here: the size check compares the new config with ic before ic is
        /// overwritten further down. BorderReloadRequired is set but never cleared in this method,
        /// so it stays true until something else resets it.
        /// </summary>
        public override void ApplyInputConfig(Common.InputConfig config, bool updateAlternateEyeIfApplicable)
        {
            //Check to see if the border needs to be reloaded if height is changing.
            if (config.HActive != ic.HActive || config.VActive != ic.VActive)
            {
                // A size change forces a border reload only when the current key frame cannot be
                // drawn in hardware.
                if (CanGenerateBorderShadowInHardware(kf) == false)
                {
                    BorderReloadRequired = true;
                }
            }
            if (CurrentInput != null)
            {
                //Apply the input format to the currently active input object.
                CurrentInput.ApplyInputConfig(config);
                // For an even port, the input at the next port on the same frame and slot is
                // treated as its dual-link partner, e.g. port 4 pairs with port 5.
                if (CurrentInput.PortID % 2 == 0)
                {
                    //Get the secondary link input object if it exists
                    HALCricket hal = (sys.HAL as HALCricket);
                    if (hal != null)
                    {
                        InputCricket dualLinkInput = hal.Inputs.FirstOrDefault(input =>
                            input.FrameID == CurrentInput.FrameID &&
                            input.SlotID == CurrentInput.SlotID &&
                            input.PortID == CurrentInput.PortID + 1);
                        if (dualLinkInput != null && dualLinkInput.InputConfig != null)
                        {
                            // The partner gets a generated 1280x720, 59.94 config with ID -1 only
                            // when its own config has dual-link bandwidth.
                            if (dualLinkInput.InputConfig.IsDualLinkBandwidth())
                            {
                                Common.InputConfig nothingConfig = Common.VesaFormats.GenerateInputConfig(1280, 720, false, 59.94f);
                                nothingConfig.ID = -1;
                                dualLinkInput.ApplyInputConfig(nothingConfig);
                            }
                        }
                    }
                }
            }
            //Apply the input config to this layer object.
            ic.CopyFrom(config, true);
            // The ID is copied separately after CopyFrom.
            ic.ID = config.ID;
            AspectRatio = ic.AspectRatio;
            // Runs with updateAlternateEyeIfApplicable passed through, so the caller decides
            // whether the stereo or dual-link partner also gets the config.
            writeInputConfig(updateAlternateEyeIfApplicable);
            frameNeedsUpdate = true;

            //If the border needs to be updated, do that now.
            if (BorderReloadRequired)
            {
                ApplyBorderSettings();
            }
        }

        public virtual void ApplyLinearKeyInputConfig(Common.InputConfig config)
        {
            if (CurrentLinearKeyInput != null)
            {
                CurrentLinearKeyInput.ApplyInputConfig(config);
            }
        }

        /// <summary>
        /// Unsubscribes from the previous input before swapping, so reloads on the old input stop
        /// reaching this layer. Passing null clears the input, leaves ic unchanged and still raises
        /// CurrentInputChanged.
        /// </summary>
        public void SetInput(InputCricketBase input)
        {
            if (CurrentInput != null)
            {
                CurrentInput.InputConfigLoaded -= CurrentInput_InputConfigLoaded;
            }
            CurrentInput = input;
            if (CurrentInput != null)
            {
                CurrentInput.InputConfigLoaded += CurrentInput_InputConfigLoaded;
                ic.CopyFrom(CurrentInput.InputConfig);
                ic.ID = CurrentInput.InputConfig.ID;
            }
            frameNeedsUpdate = true;
            if (CurrentInputChanged != null)
            {
                CurrentInputChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unlike SetInput, subscribes to no event and raises none; only the frame is marked for
        /// update.
        /// </summary>
        public void SetLinearKeyInput(InputCricketBase input)
        {
            CurrentLinearKeyInput = input;
            frameNeedsUpdate = true;
        }

        /// <summary>
        /// Runs whenever the subscribed input reloads its config. Metadata is copied only when the
        /// input's config ID equals the ID already in ic, e.g. 12 and 12 copy metadata, 12 and 15
        /// do not. OnInputConfigLoaded and writeKeyFrame run even if CurrentInput is null.
        /// </summary>
        private void CurrentInput_InputConfigLoaded(object sender, EventArgs e)
        {
            if (CurrentInput != null)
            {
                int oldID = CurrentInput.InputConfig.ID;
                bool copyMetaData = (oldID == ic.ID);
                ic.CopyFrom(CurrentInput.InputConfig, copyMetaData);
                AspectRatio = ic.AspectRatio;
            }
            OnInputConfigLoaded(EventArgs.Empty);
            writeKeyFrame();
        }

        //Apply the new Pixel Space to this layer
        public override void ApplyPixelSpace(Common.PixelSpace ps)
        {
            //Send the update to any corresponding stereo alternate layer as well.
            doOperationToAlternateLayer(delegate(LayerCricketBase alternateLayer)
            {
                // The partner receives the same pixel space first, before this layer changes its
                // own.
                alternateLayer.ApplyPixelSpace(ps);
            }
            );
            bool restillOnZoom = false;
            if (this.PixelSpace != null && ps != null)
            {
                // A reload is needed only when the scale moves to or away from 1: 1 to 2 or 2 to 1
                // sets it, 2 to 3 does not.
                if ((ps.Scale == 1 && this.PixelSpace.Scale != 1) || (ps.Scale != 1 && this.PixelSpace.Scale == 1))
                {
                    restillOnZoom = true;
                }
            }

            // Every pixel space change flags a border reload, whether or not the scale moved.
            BorderReloadRequired = true;
            frameNeedsUpdate = true;
            base.ApplyPixelSpace(ps);
            // Reload the still, to re-write the pixel space into the crop window
            if (restillOnZoom == true)
            {
                if (!String.IsNullOrEmpty(LoadedStill))
                {
                    LoadStill(LoadedStill);

                    // Blocks the calling thread, polling every 60 ms until DataIOProcessor reports
                    // idle.
                    while (DataIOProcessor.IsIdle == false)
                        System.Threading.Thread.Sleep(60);
                }
                else
                {
                    // With no still loaded, the layer is switched again to its current source.
                    this.sys.SwitchToLayer(this.sys.GetSource(curSource), this);
                }
                LayerCricketBase previewLayer = this.previewLayer as LayerCricketBase;
                // The preview layer is refreshed only when the new scale is exactly 1.
                if (ps.Scale == 1 && previewLayer != null)
                {
                    if (String.IsNullOrEmpty(loadedStill) == false)
                    {
                        previewLayer.LoadStill(loadedStill);
                    }
                    else
                    {
                        this.sys.SwitchToLayer(this.sys.GetSource(curSource), previewLayer);
                    }
                    previewLayer.frameNeedsUpdate = true;
                }
            }
        }

        public override void PerformHD15RasterAdjustment()
        {
            if (this.CurrentInput != null)
            {
                this.CurrentInput.PerformHD15RasterAdjustment();
            }
        }

        /// <summary>
        /// updateAndWriteRTD runs first, then partner syncing, then the base write.
        /// </summary>
        protected override void writeKeyFrame()
        {
            updateAndWriteRTD();
            if (sys != null)
            {
                // A null ic counts as stereo Off, so only the dual-link branch can apply.
                Common.InputStereoMode ism = ic == null ? Common.InputStereoMode.Off : ic.StereoMode;
                if (ism == Common.InputStereoMode.ActiveLeft ||
                    ism == Common.InputStereoMode.PassiveLeft)
                {
                    Common.LayerBase right = sys.GetLayer(ActiveBus, LayerID + 1);
                    if (right != null && right.InputConfig != null)
                    {
                        // While a still is loaded the right-eye layer is hidden instead of
                        // mirrored.
                        bool isStillActive = !String.IsNullOrEmpty(loadedStill);
                        if (isStillActive)
                        {
                            if ((right.IsVisible) == true) { right.IsVisible = false; }
                        }
                        else
                        {
                            // Each value is pushed to the partner only when it differs, which
                            // avoids redundant writes.
                            if (right.PixelSpace == null ||
                                right.PixelSpace.Equals(ps) == false)
                            {
                                right.ApplyPixelSpace(ps);
                            }
                            if (right.KeyFrame.Equals(kf) == false)
                            {
                                right.ApplyKeyFrame(kf);
                            }
                            if (right.Transparency != this.Transparency)
                            {
                                right.ApplyTransparency(this.Transparency);
                            }
                        }
                    }
                }
                else if (IsValidDualLinkPrimaryLayer(LayerID))
                {
                    Common.LayerBase dualLinkLayer = sys.GetLayer(ActiveBus, LayerID + 1);
                    if (dualLinkLayer != null)
                    {

                        // If this layer's config is no longer dual-link but the partner is still
                        // showing a dual-link config, the partner is hidden.
                        if (ic.IsDualLinkResolution())
                        {
                            if (dualLinkLayer.PixelSpace == null ||
                                dualLinkLayer.PixelSpace.Equals(ps) == false)
                            {
                                dualLinkLayer.ApplyPixelSpace(ps);
                            }
                            if (dualLinkLayer.KeyFrame.Equals(kf) == false)
                            {
                                dualLinkLayer.ApplyKeyFrame(kf);
                            }
                            if (dualLinkLayer.Transparency != this.Transparency)
                            {
                                dualLinkLayer.ApplyTransparency(this.Transparency);
                            }
                        }
                        else if (dualLinkLayer.IsVisible && dualLinkLayer.InputConfig != null &&
                            dualLinkLayer.InputConfig.IsDualLinkResolution())
                        {
                            dualLinkLayer.IsVisible = false;
                        }
                    }
                }
            }

            base.writeKeyFrame();
        }

        /// <summary>
        /// Empty hook in this class; writeKeyFrame calls it before any partner syncing.
        /// </summary>
        protected virtual void updateAndWriteRTD()
        {
        }

        //Write the current input configuration to Cricket hardware
        protected override void writeInputConfig()
        {
            // The parameterless form always propagates to the alternate layer.
            writeInputConfig(true);
        }
        /// <summary>
        /// Builds a delegate for the partner layer and hands it to doOperationToAlternateLayer,
        /// then runs the base write.
        /// </summary>
        protected virtual void writeInputConfig(bool updateAlternateEyeIfApplicable)
        {
            LayerCricketOperationHandler updateOperation = null;
            frameNeedsUpdate = true;
            if (updateAlternateEyeIfApplicable)
            {
                if (updateOperation == null)
                {
                    updateOperation = delegate(LayerCricketBase alternateLayer)
                        {
                            if (ic != null)
                            {
                                Common.InputStereoMode ism = ic.StereoMode;
                                // Dual-link mode needs both a dual-link resolution in ic and a
                                // valid dual-link primary layer ID.
                                bool isDualLink = ic.IsDualLinkResolution() && Cricket.LE.LayerCricketBase.IsValidDualLinkPrimaryLayer(LayerID);
                                if (ism == Common.InputStereoMode.ActiveLeft ||
                                    ism == Common.InputStereoMode.PassiveLeft ||
                                    isDualLink)
                                {
                                    if (alternateLayer != null &&
                                        alternateLayer.CurrentInput != null &&
                                        alternateLayer.InputConfig != null)
                                    {
                                        if (isDualLink)
                                        {
                                            // In dual-link mode ic is applied to the partner only
                                            // when the partner's config already has the same ID.
                                            if (alternateLayer.InputConfig.ID == ic.ID)
                                            {
                                                alternateLayer.ApplyInputConfig(ic);
                                            }
                                        }
                                        else
                                        {
                                            if (ism == Common.InputStereoMode.ActiveLeft)
                                            {
                                                int thisPhysPort = this.CurrentInput.PortID;
                                                int rightPhysPort = alternateLayer.CurrentInput.PortID;
                                                // For ActiveLeft, the partner is updated only when
                                                // this port is even and the partner's port is odd:
                                                // ports 4 and 5 proceed, 5 and 6 return early.
                                                bool thisInputIsLeft = thisPhysPort % 2 == 1;
                                                bool rightInputIsLeft = rightPhysPort % 2 == 0;
                                                if (thisInputIsLeft || rightInputIsLeft)
                                                {
                                                    return;
                                                }
                                            }
                                            // The partner gets the config generated by
                                            // GenerateStereoAlternateEyeForX20, not ic itself.
                                            Common.InputConfig config = ic.GenerateStereoAlternateEyeForX20();
                                            alternateLayer.ApplyInputConfig(config);
                                        }
                                    }
                                }
                            }
                        };
                }
                doOperationToAlternateLayer(updateOperation);
            }
            base.writeInputConfig();
        }




        /// <summary>
        /// Each mix method marks the partner's mixingNow before starting the base mix.
        /// </summary>
        public override void MixOn(int dur)
        {
            setStereoAlternateLayerMixing();
            base.MixOn(dur);
        }
        public override void MixTo(int dur, byte endTransparency)
        {
            setStereoAlternateLayerMixing();
            base.MixTo(dur, endTransparency);
        }
        public override void MixOff(int dur)
        {
            setStereoAlternateLayerMixing();
            base.MixOff(dur);
        }

        protected void setStereoAlternateLayerMixing()
        {
            doOperationToAlternateLayer(delegate(LayerCricketBase layer)
            {
                layer.mixingNow = true;
            }
            );
        }

        /// <summary>
        /// Performs the specified command/operation (as a delegate) against an alternate eye layer (if one exists) when the input is in stereo or dual link mode.
        /// </summary>
        /// <param name="operation">The operation to perform on the alternate layer.</param>
        protected void doOperationToAlternateLayer(LayerCricketOperationHandler operation)
        {
            // Acts only in stereo left mode or dual-link mode. The partner must be a
            // LayerCricketBase at LayerID + 1 on ActiveBus with both CurrentInput and InputConfig
            // set; otherwise nothing happens.
            if (sys == null)
            {
                return;
            }
            Common.InputStereoMode ism = ic == null ? Common.InputStereoMode.Off : ic.StereoMode;
            bool isDualLink = ic.IsDualLinkResolution() && IsValidDualLinkPrimaryLayer(LayerID);
            if (ism == Common.InputStereoMode.ActiveLeft ||
                ism == Common.InputStereoMode.PassiveLeft ||
                isDualLink)
            {
                LayerCricketBase right = this.sys.GetLayer(ActiveBus, LayerID + 1) as LayerCricketBase;
                if (right != null && right.CurrentInput != null && right.InputConfig != null)
                {
                    try
                    {
                        operation(right);
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are traced as warnings and not rethrown, so a failing partner
                        // does not stop this layer's own update.
                        TraceQueue.Trace("Exception processing alternate layer: " + ex.Message, TracingLevel.Warning, this);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the border, shadow, or insert (linear key and image) for the given layer meets hardware restrictions.
        /// </summary>
        /// <param name="kf">The key frame that contains the border, shadow, and insert settings.</param>
        /// <returns>True if all of these settings can be generated in hardware.</returns>
        public bool CanGenerateBorderShadowInHardware(Common.KeyFrame kf)
        {
            // A null key frame is reported as not drawable in hardware.
            if (kf == null) { return false; }

            //Check to make sure an active, non-standard input is present. If a non-standard input is present, 
            //key a hardware-generated border, instead of still-store based border.
            if (this.CurrentLinearKeyInput != null)
            {
                // True early when a linear key input exists and either differs from the current
                // input or the keyer mode is neither Cut nor Fill.
                if ((this.CurrentLinearKeyInput != this.CurrentInput) || (this.ic.KeyerMode != Common.KeyerMode.Cut && this.ic.KeyerMode != Common.KeyerMode.Fill))
                {
                    return true;
                }
            }

            if (this.ic.IsDualLinkResolution())
            {
                return true;
            }

            // At viHeight of StartVIHeightForStillRestrictions or more, any layer that is not a
            // standalone still layer returns true before the key frame is checked.
            if (viHeight >= StartVIHeightForStillRestrictions &&
                 IsValidStillLayerForTallVI(this.LayerID) == false)
            {
                return true;
            }

            // Only a solid colour fill can be drawn in hardware; a textured fill with zero
            // thickness and zero inside softness draws nothing, so it does not count against it.
            if (kf.BorderFillSource != Common.TextureFillSource.SolidColor)
            {
                if (kf.BorderThickness > 0 || kf.BorderInsideSoftness > 0)
                {
                    return false;
                }
            }
            // Any shape other than a rectangle, or a negative shadow offset (e.g. ShadowHOffset of
            // -2), makes the result false.
            if (kf.BorderShapeSource != Common.ShapeSource.Rectangle)
            {
                return false;
            }
            if (kf.ShadowHOffset < 0 || kf.ShadowVOffset < 0)
            {
                return false;
            }

            // An enabled layer title also makes the result false.
            if (this.PixelSpace != null && this.PixelSpace.LayerTitleEnabled == true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Layer IDs repeat in groups of 8 starting at 2, and remainders 0, 3 and 6 mark primaries:
        /// layers 2, 5, 8 and 10 return true, layer 3 returns false. IDs 0 and 1 give negative
        /// remainders and return false.
        /// </summary>
        public static bool IsValidDualLinkPrimaryLayer(int layerID)
        {
            int mod = (layerID - 2) % 8;
            switch (mod)
            {
                case 0:     //Program 1
                case 3:     //Preview 1
                case 6:     //Program 2
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Determine if the given layer is a valid still layer for a tall VI.
        /// On X-20, the only valid still layers are the standalone still layers that are at the back of the given frame.
        /// </summary>
        /// <param name="layerID">The layer ID.</param>
        /// <returns>True if the layer is a standalone still layer.</returns>
        public static bool IsValidStillLayerForTallVI(int layerID)
        {
            // Same grouping as IsValidDualLinkPrimaryLayer, with remainders 2 and 5: layers 4, 7
            // and 12 return true.
            int mod = (layerID - 2) % 8;
            switch (mod)
            {
                case 2:     //StillStore_1
                case 5:     //StillStore_2
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Board-level counts; OutputsPerBoard is defined through OutputsPerXP, so the two always stay
    /// equal.
    /// </summary>
    public static class CricketConstants
    {
        public const int OutputsPerXP = 8;
        public const int LayersPerIP = 3;
        public const int LayersPerBoard = 8;
        public const int OutputsPerBoard = OutputsPerXP; // Producton FW is 8 outputs
        public const int InputsPerBoard = 8;    // LVDS 0-7
        public const int StereoAlternateEyeInputConfigIDOffset = 10000;
    }

    public delegate void InputConfigAppliedHandler(InputCricket input, Common.InputConfig config);
    /// <summary>
    /// Used by doOperationToAlternateLayer, which calls it with the partner layer at LayerID + 1.
    /// </summary>
    public delegate void LayerCricketOperationHandler(LayerCricketBase layer);
}
