using System;
using System.Collections.Generic;
using System.Linq;
using FenvoRix;
using System.Threading;
using Vista.Diagnostics;
using System.Drawing;

namespace Vista.SystemManager
{
    /// <summary>
    /// The SystemMgr class offers a homogeneous interface to the internals of a
    /// Zallavex through the HAL.  It is not necessary to understand
    /// the intricacies of HALs, Layers, Outputs, Inputs, etc. when using
    /// and configuring the Zallavex; all those details are managed by
    /// the SystemMgr class.  The goal is to hide as much of the system internals
    /// from the external API to the system, however, it is still generically
    /// dependent on a HAL implementation.
    /// </summary>
    public partial class SystemMgr : MarshalByRefObject
    {
        #region Publically available methods
        /// <summary>
        /// Set the function key list in the system.  The function key
        /// list can be used in different ways by the operating system.  For example,
        /// the list could be a set of F-keys on the keyboard, a set of buttons
        /// on a LAN remote, or a set of buttons on a control surface.
        /// </summary>
        /// <param name="keys">The list of function keys in use on the system</param>
        public void SetFunctionKeyList(FunctionKeySortedList keys)
        {
            // A null list is ignored, so the current keys stay and no change notice is raised.
            if (keys != null)
            {
                functionKeys = keys;
                // Notify event listeners that the function keys have changed
                PerformDataObjectChanged(DataTypes.FunctionKeys);
            }
        }

        /// <summary>
        /// Execute the function key with the given unique identifier.
        /// </summary>
        /// <param name="id">The unique identifier associated with a function key</param>
        public void ExecuteFunctionKey(int id, FunctionKeyArgs args)
        {
            try
            {
                // A missing key, or any exception from Execute, is traced and not passed on to the
                // caller.
                FunctionKey f = FunctionKeys[id];
                if (f != null)
                {
                    f.Execute(this, args);
                }
            }
            catch
            {
                TraceQueue.Trace("Exception in ExecuteFunctionKey.", TracingLevel.Error, this);
            }
        }
        #endregion

        #region Internal event handlers

        /// <summary>
        /// This internal event handler routine is attached to the HAL
        /// vertical interrupt event.
        /// </summary>
        protected void fireVerticalInterval(object sender, EventArgs e)
        {
            if (VerticalInterval != null)
                VerticalInterval(sender, new EventArgs());
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Set the system time.  Note that the time code frame portion is ignored.
        /// </summary>
        /// <param name="t">TimeCode t</param>
        public virtual void SetSystemTime(TimeCode t)
        {
            SystemTime.Set(t);
        }

        /// <summary>
        /// Remove all registered delegates for the VerticalInterruptEvent
        /// </summary>
        public virtual void ClearVerticalInterruptEvents()
        {
            VerticalInterval = null;
        }

        /// <summary>
        /// Simulating systems can generate software-based vertical/half interrupts
        /// to artificially drive software-only systems.
        /// </summary>
        public virtual bool IsSimulatingInterrupt
        {
            get
            {
                return hal.SimulatingInterrupt;
            }
            set
            {
                hal.SimulatingInterrupt = value;
            }
        }

        /// <summary>
        /// Retrieves the time in microseconds relative to the suite of systems
        /// since the system has booted.  For Cricket / XIO based systems, exception for
        /// on use on the Diva32 these will be all be synchronized to the same time reference.
        /// </summary>
        public virtual ulong MicroSecondsSinceBoot
        {
            get
            {
                return hal.MicrosecondsElapsedSinceBoot;
            }
        }
        #endregion

        #region Broadcast event handling
        private void timeChangedEntry()
        {
            while (timeChangeThreadRunning)
            {
                try
                {
                    // Wait for a handle on the event
                    timeChangedEvent.WaitOne();

                    // Shutdown clears timeChangeThreadRunning and then signals the event; this
                    // check stops the loop from doing one more round of work after that wake-up.
                    if (!timeChangeThreadRunning)
                        break;

                    // Store diagnostics data
                    if (configFile != null && configFile.UserDiagnosticMonitoringEnabled && systemTime.Frames == 0 && diagnosticMonitor != null)
                        diagnosticMonitor.UpdateNextModuleAsync();

                    // Notify event listeners that the time has changed
                    if (TimeChanged != null)
                        TimeChanged(null, null);
                }
                catch (ThreadAbortException)
                {
                    // An abort ends the loop. Any other exception is only traced, so one bad
                    // listener never stops the time thread.
                    break;
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("Exception in timechangedevent handler thread: " + ex.Message, TracingLevel.Warning, this);
                }
            }
        }

        /// <summary>
        /// This internal event handler routine is called just before the
        /// vertical interval routine, and it updates the frame count in the current 
        /// system time code, and notifies all listeners to the frame counter.  
        /// Note that the time is only propagated when the frame count is 
        /// zero; this event is fired at a once-per-minute rate.
        /// </summary>
        protected void timeChangedHandler(object sender, EventArgs e)
        {
            try
            {
                // Increment the frame count in the broadcast standard time code
                ++systemTime.Frames;
                // Signalling the wait handle passes the work to timeChangedEntry, so diagnostics
                // and listener callbacks never run on the interrupt-driven thread that calls this
                // handler.
                timeChangedEvent.Set();
            }
            catch (Exception ex)
            {
                // Trap catch-all exception events to make sure the system doesn't crash
                TraceQueue.Trace("Exception in timeChangedHandler. " + ex.Message, TracingLevel.Error, this);
            }
        }
        #endregion

        #region Public test methods

        /// <summary>
        /// This call is used for testing the windowing performance of the system.
        /// </summary>
        public virtual string TEST_WindowWritePerformance(int count)
        {
            return hal.WindowWriteSpeed(count);
        }

        /// <summary>
        /// This call is used for testing the performance of the system.
        /// </summary>
        public virtual string TEST_PixelsWritePerformance(int count)
        {
            return hal.PixelsWriteSpeed(count);
        }

        /// <summary>
        /// This call is used for testing the performance of the system.
        /// </summary>
        public virtual void TEST_ZoomTest(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer == null)
                return;

            KeyFrame k0 = new KeyFrame();
            // Loops linearly between widths 400 and 1024, each key frame lasting 30 (the unit is
            // the one KeyFrame.Duration uses).
            k0.HSize = 400;
            k0.Duration = 30;

            KeyFrame k1 = new KeyFrame();
            k1.HSize = 1024;
            k1.Duration = 30;

            Effect effect = new Effect();
            effect.KeyFrames.Add(k0);
            effect.KeyFrames.Add(k1);
            effect.MotionType = CalcType.Linear;
            effect.SpeedType = CalcType.Linear;
            effect.ParamType = CalcType.Linear;
            effect.IsLoop = true;
            layer.RunEffect(effect);
        }

        /// <summary>
        /// This call is used for testing the performance of the system.
        /// </summary>
        public virtual void TEST_BorderTest(int layerID, int thickness, Color color)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer == null)
                return;

            // Set the border settings
            layer.KeyFrame.BorderRed = color.R;
            layer.KeyFrame.BorderGreen = color.G;
            layer.KeyFrame.BorderBlue = color.B;
            layer.KeyFrame.BorderThickness = thickness;
            layer.ApplyKeyFrame(layer.KeyFrame);
        }
        #endregion

        #region General Layer Methods
        /// <summary>
        /// This call returns the total number of layers on the system.  Note that the
        /// number of layers on a monitor output bus may not match the number of layers
        /// on the program output bus.
        /// </summary>
        /// <returns>The number of layers on the system</returns>
        public virtual int GetLayerCount()
        {
            if (hal == null)
                return 0;
            return hal.Layers.Count;
        }

        /// <summary>
        /// This call is used to return a specific layer based on the index.  Its
        /// usefulness is limited to enumerating all of the layers in the system.
        /// </summary>
        /// <param name="index">The zero-relative index into the layers collection</param>
        /// <returns>A reference to the Vista layer class</returns>
        public virtual LayerBase GetLayer(int index)
        {
            if (hal == null)
                return null;
            return hal.Layers[index];
        }

        /// <summary>
        /// This call is used to return a specific layer based on the index.  Its
        /// usefulness is limited to enumerating all of the layers in the system.
        /// </summary>
        /// <param name="bus">The mixer output bus of the layer</param>
        /// <param name="index">The zero-relative index into the layers collection</param>
        /// <returns>A reference to the Vista layer class</returns>
        public virtual LayerBase GetLayer(MixerBus bus, int index)
        {
            if (hal == null)
                return null;
            LayerBase layer = hal.Layers[index];
            if (layer == null)
                return null;

            // If it's not a preview layer, or its visible, or it's not a mix layer,
            // just return it.
            if (bus == MixerBus.Program ||
                    (!layer.IsVisible && !layer.IsMixingOn) ||
                    (layer.PixelSpace == null || layer.PixelSpace.Scale != 1))
            {
                // No need to get preview layer
                return layer;
            }

            return layer.PreviewLayer;
        }

        /// <summary>
        /// This call allows all of the input configurations to be named from 
        /// their associated source names.
        /// </summary>
        public virtual void SetInputConfigNamesFromSourceNames()
        {
            try
            {
                // Change notices are held back while every config is renamed and reapplied. The
                // finally block sends one InputConfigs notice even if a step throws part way
                // through.
                suppressDataObjectChanged = true;

                // Build a list of input config id keys referenced by sources and
                // add them to a dictionary along with their source names.
                SortedList<int, string> inputSources = new SortedList<int, string>();
                int inputID;
                string name;
                foreach (Source source in sources.Values)
                {
                    inputID = source.InputConfigID;
                    name = source.Name;
                    // The first source that names a given input config wins; later sources with
                    // the same InputConfigID are ignored. An ID of -1 means no input config, and
                    // an empty name is never used.
                    if (inputID != -1 && !string.IsNullOrEmpty(name) && !inputSources.ContainsKey(inputID))
                        inputSources.Add(inputID, name);
                }

                // Use the InputSources dictionary to name all the input configs
                foreach (InputConfig ic in inputConfigs.Values)
                {
                    if (inputSources.ContainsKey(ic.ID))
                    {
                        ic.Name = inputSources[ic.ID];
                        SetInputConfig(ic);
                    }
                }

                // Reapply input configurations on layers so IDs will be set correctly
                int layerCount = GetLayerCount();
                // Layer indices 0 and 1 are skipped, so only layers from index 2 upward are
                // renamed and reapplied on both buses.
                for (int i = 2; i < layerCount; i++)
                {
                    // GetInputConfigFromLayer returns a clone, so the rename reaches the layer
                    // only through ApplyInputConfig below.
                    InputConfig ic = GetInputConfigFromLayer(MixerBus.Program, i);
                    if (ic != null && inputSources.ContainsKey(ic.ID))
                    {
                        ic.Name = inputSources[ic.ID];
                        ApplyInputConfig(MixerBus.Program, i, ic);
                    }

                    ic = GetInputConfigFromLayer(MixerBus.Preview, i);
                    if (ic != null && inputSources.ContainsKey(ic.ID))
                    {
                        ic.Name = inputSources[ic.ID];
                        ApplyInputConfig(MixerBus.Preview, i, ic);
                    }
                }
            }
            finally
            {
                suppressDataObjectChanged = false;
                PerformDataObjectChanged(DataTypes.InputConfigs);
            }
        }

        /// <summary>
        /// This routine applies the specified input configuration to the specified layer.  
        /// If the DriveLoop feature of the HAL is enabled, the input loop rate in the Input 
        /// Config structure will be applied to the whole drive loop.  If a feature is not
        /// supported by the system, it may not be applied.  For example, Border settings are
        /// are not applied in the standard input configuration.
        /// </summary>
        public virtual void ApplyInputConfig(MixerBus bus, int layerID, InputConfig ic)
        {
            LayerBase layer = GetLayer(bus, layerID);

            ApplyInputConfig(layer, ic);
        }

        /// <summary>
        /// This routine applies the specified input configuration to the specified layer.  
        /// If the DriveLoop feature of the HAL is enabled, the input loop rate in the Input 
        /// Config structure will be applied to the whole drive loop.  If a feature is not
        /// supported by the system, it may not be applied.  For example, Border settings are
        /// are not applied in the standard input configuration.
        /// </summary>
        public virtual void ApplyInputConfig(LayerBase layer, InputConfig ic, bool updateAlternateEyeIfApplicable = true)
        {
            if (layer == null || ic == null)
                return;

            // Enforce license
            enforceLicense(ic);

            // Applying any input config unfreezes the layer first, so freeze state never survives
            // a config change made through this method.
            layer.IsFrozen = false;
            layer.ApplyInputConfig(ic, updateAlternateEyeIfApplicable);
        }

        /// <summary>
        /// This routine retrieves the current key frame for the specified layer, which contains
        /// the layer settings for this layer.
        /// </summary>
        /// <param name="layerID">The zero-relative identifier of the layer to retrieve</param>
        /// <returns>An instance of a key frame containing the current layer settings</returns>
        public virtual KeyFrame GetKeyFrameFromLayer(MixerBus bus, int layerID)
        {
            if (hal == null)
                return null;

            // Get keyframe from layer
            LayerBase layer = GetLayer(bus, layerID);
            if (layer == null)
                return null;
            // A clone is returned, so changes reach the layer only through ApplyKeyFrame.
            return (KeyFrame)layer.KeyFrame.Clone();
        }

        /// <summary>
        /// Returns source currently on layer, regardless of loaded still or fake input config.
        /// </summary>
        public virtual Source GetSourceOnLayer(MixerBus bus, int layerID)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer == null || string.IsNullOrEmpty(layer.CurSource))
                return null;

            return GetSource(layer.CurSource);
        }

        /// <summary>
        /// This routine can be used to clear the 'LastThumbnail' property of all layers,
        /// which will force them to recapture a thumbnail next time they are attempted to be loaded.
        /// </summary>
        public virtual void ClearThumbNailsFromLayers()
        {
            foreach (LayerBase l in HAL.Layers)
                l.LastThumbnail = "";
        }

        /// <summary>
        /// This routine performs an auto-raster alignment process on the 
        /// target layer.  This command works only with HD15 sources.
        /// </summary>
        /// <param name="layerID">The zero-relative targeted layer ID</param>
        public virtual void AutoRaster(MixerBus bus, int layerID)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null)
                layer.PerformHD15RasterAdjustment();
        }

        /// <summary>
        /// This routine performs an auto-sync process on the 
        /// target layer.
        /// </summary>
        /// <param name="layerID">The zero-relative targeted layer ID</param>
        public virtual void AutoSync(MixerBus bus, int layerID)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null)
                layer.AutoSync();
        }

        /// <summary>
        /// This routine applies border settings from the layers keyframe to its bitmap.
        /// </summary>
        /// <param name="layerID">The zero-relative targeted layer ID</param>
        public virtual void ApplyBitmapBorder(MixerBus bus, int layerID)
        {
            SystemManager.Cricket.LE.LayerCricket layer = GetLayer(bus, layerID) as SystemManager.Cricket.LE.LayerCricket;
            if (layer != null)
                layer.ApplyBorderSettings();
        }

        /// <summary>
        /// This routine applies the active key frame to a layer, using the update
        /// element argument to select between update and apply.
        /// </summary>
        /// <param name="layerID">The zero-relative identifier of the target layer</param>
        public virtual void ApplyKeyFrame(MixerBus bus, int layerID, KeyFrame kf, bool updateElement)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer == null)
                return;

            ApplyKeyFrame(layer, kf, updateElement);
        }

        /// <summary>
        /// This routine applies the active key frame to a layer, using the update
        /// element argument to select between update and apply.
        /// </summary>
        public virtual void ApplyKeyFrame(LayerBase layer, KeyFrame kf, bool updateElement)
        {
            if (layer == null)
                return;

            // Layer applies key frame
            if (kf != null)
                layer.ApplyKeyFrame(kf, updateElement);

            // Apply script modified event
            if (updateElement)
                PerformScriptModified(layer.LastScript, true);
        }

        /// <summary>
        /// This routine applies the active key frame to a layer, and then
        /// updates the script based on the keyframe.
        /// </summary>
        public virtual void ApplyKeyFrame(MixerBus bus, int layerID, KeyFrame kf)
        {
            // This overload never sets updateElement, so no script-modified notice is raised.
            ApplyKeyFrame(bus, layerID, kf, false);
        }

        /// <summary>
        /// Setup edge relative positioning based on layer.
        /// </summary>
        public void BumpWindows(List<int> layerIDs, LayerRepositionOptions options)
        {
            // Initialize all layers and groups
            if (layerAlignment != null)
                layerAlignment.BumpWindows(layerIDs, options);

            // Apply key frames to update script
            if (options.UpdateElements)
                PerformScriptsModified(layerIDs, true);
        }

        /// <summary>
        /// Setup edge relative positioning based on layer.
        /// </summary>
        public virtual void BumpWindows(List<int> layerIDs, LayerResizeOptions resizeOptions)
        {
            if (layerIDs == null || layerIDs.Count == 0 || resizeOptions == null)
                return;

            // Initialize all layers and groups
            if (layerAlignment != null)
                layerAlignment.BumpWindows(layerIDs, resizeOptions);

            // Apply key frames to update script
            if (resizeOptions.UpdateElements)
                PerformScriptsModified(layerIDs, true);
        }

        /// <summary>
        /// This routine applies the layer alignment function to the system
        /// </summary>
        public virtual void ApplyLayerAlignment(LayerAlignmentOptions options)
        {
            if (options == null || options.LayerIDs == null || layerAlignment == null)
                return;

            // Initialize all layers and groups
            layerAlignment.ApplyLayerAlignment(options);

            // Apply key frames to update script
            if (options.UpdateElements)
                PerformScriptsModified(options.LayerIDs, true);
        }

        /// <summary>
        /// This routine applies overall layer transparency to the layer with
        /// the given id.  A transparency of 255 is completely opaque, whereas 
        /// a transparency of 0 is completely clear.
        /// </summary>
        /// <param name="layerID">The targeted layer ID</param>
        /// <param name="transparency">A transparency setting betwen 0 and 255</param>
        public virtual void ApplyTransparency(int layerID, byte transparency)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer != null)
                layer.ApplyTransparency(transparency);
        }

        /// <summary>
        /// This routine retrieves overall layer transparency from the
        /// targeted layer.
        /// </summary>
        /// <param name="layerID">The targeted layer ID</param>
        /// <returns>The current transparency level of the layer</returns>
        public virtual byte GetTransparency(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer == null)
                return 0;
            return layer.Transparency;
        }

        /// <summary>
        /// This routine returns the visible state of the targeted layer.  If
        /// the layer is visible, this routine returns true, otherwise it returns
        /// false.
        /// </summary>
        /// <param name="layerID">The targeted layer ID</param>
        /// <returns>The visible state of the layer</returns>
        public virtual bool IsLayerVisible(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            return layer.IsVisible;
        }

        /// <summary>
        /// This routine returns the isBackground state of the targetted layer.
        /// </summary>
        /// <param name="layerID">The targeted layer ID</param>
        /// <returns>The layers isBackground status</returns>
        public virtual bool IsLayerBackground(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            return layer.IsBackground;
        }

        /// <summary>
        /// This routine assigns the specified layer to the specified pixel space.  
        /// The pixel space must be compatible with the output frame type of which 
        /// the layer is a part.
        /// </summary>
        /// <param name="layerID">The zero-relative identifier of the layer to reassign</param>
        /// <param name="pixelSpaceID">The zero-relative identifier of the pixel space to assign</param>
        public virtual void AssignLayerToPixelSpace(int layerID, int pixelSpaceID)
        {
            // Get new pixel space
            PixelSpace pixelSpace = GetPixelSpace(pixelSpaceID);
            if (pixelSpace == null)
                return;
            // A pixel space at scale 1 belongs to the program bus and any other scale to the
            // preview bus. The bus passed to GetLayer comes from this rule and not from the
            // caller.
            MixerBus bus = pixelSpace.Scale == 1 ? MixerBus.Program : MixerBus.Preview;

            // Get preview layer
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null)
                layer.ApplyPixelSpace(pixelSpace);
        }

        /// <summary>
        /// This routine moves a list of layers to the specified pixel space,
        /// adjusting the keyframe positon to match.
        /// </summary>
        public virtual void MoveLayersToPixelSpace(MixerBus bus, List<int> layerIDs, int pixelSpaceID)
        {
            if (layerIDs == null)
                return;

            // Move layers
            foreach (int layerID in layerIDs)
                MoveLayertoPixelSpace(bus, layerID, pixelSpaceID);
        }

        /// <summary>
        /// This routine moves a single to the specified pixel space, attempting
        /// to maintain its onscreen position.
        /// </summary>
        public virtual void MoveLayertoPixelSpace(MixerBus bus, int layerID, int pixelSpaceID)
        {
            // Get layer and pixel space
            LayerBase layer = GetLayer(bus, layerID);
            PixelSpace pixelSpace = GetPixelSpace(pixelSpaceID);
            if (layer == null || layer.IsBackground || pixelSpace == null)
                return;

            // If layer isn't visible, just reassign the pixel space.  Otherwise,
            // we have to calculate the precise position the layer should go to in
            // order to move it.
            if (!layer.IsVisible || layer.PixelSpace == null) {
                AssignLayerToPixelSpace(layerID, pixelSpaceID);
                return;
            }

            // Get keyframe for current layer
            Rectangle windowRect = layer.GetAbsoluteRectangle();
            // The layer's on-screen centre is the anchor, so the layer keeps its visual position
            // after moving to the new pixel space. Width / 2.0f keeps the half pixel: a width of
            // 101 gives 50.5, not 50.
            PointF layerPoint = new PointF();
            layerPoint.X = windowRect.Left + windowRect.Width / 2.0f;
            layerPoint.Y = windowRect.Top + windowRect.Height / 2.0f;
            Rectangle destPixelSpace = pixelSpace.Rect;

            // The key frame is taken before AssignLayerToPixelSpace runs, so HPos and VPos are
            // edited on a clone of the old settings and applied only after the layer has its new
            // parent.
            KeyFrame keyFrame = GetKeyFrameFromLayer(bus, layerID);
            // Maps the layer centre into the destination pixel space as -1..1, where -1 is the
            // left or top edge and 1 the right or bottom. Example: centre X 960 in a space at X 0
            // with width 1920 gives 2 * (960 / 1920) - 1 = 0, the middle.
            keyFrame.HPos = (float)(2.0f * ((layerPoint.X - destPixelSpace.X) / destPixelSpace.Width) - 1.0f);
            keyFrame.VPos = (float)(2.0f * ((layerPoint.Y - destPixelSpace.Y) / destPixelSpace.Height) - 1.0f);

            // Assign parent to new layer
            AssignLayerToPixelSpace(layerID, pixelSpaceID);
            // Apply updated key frame
            ApplyKeyFrame(bus, layerID, keyFrame);
        }

        /// <summary>
        /// Sets an absolute raster size/pos parameter on the target layer
        /// </summary>
        public virtual void SetRasterSizePos(int layerID, OutputEdge edge, int delta)
        {
            if (hal == null)
                return;
            LayerBase layer = hal.Layers[layerID];
            if (layer == null)
                return;
            layer.SetRasterSizePos(edge, delta);
        }

        /// <summary>
        /// This routine is used to load a TGA still on the specified layer.
        /// Once the still has been loaded, it can be displayed on the layer
        /// by selecting the still source name or the "RESERVE_STILL_STORE",
        /// which will fire a video layer to display the still file name.
        /// This routine only supports one still per layer at this time.
        /// Internally, the system caches the stills to allow load test pattern
        /// to work, however, a simple update with an input config will clear the
        /// still file name from the key frame and cause the still to no longer
        /// be displayed.
        /// </summary>
        /// <param name="layerID">The identifier of the targeted layer</param>
        /// <param name="fileName">The path and file name of the targeted still</param>
        public virtual void LoadStillOnLayer(MixerBus bus, int layerID, string fileName)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer == null || layer.IsBackground)
                return;
            layer.LoadStill(fileName);
        }

        /// <summary>
        /// This function disables all stills currently loaded on a specified layer.
        /// </summary>
        public virtual void ClearStillOnLayer(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer == null || layer.IsBackground)
                return;
            layer.ClearStills();
        }

        /// <summary>
        /// This function clears all stills and restores a given layer to its previous state.
        /// If a safara is loaded, it restores the safari; otherwise it fires the layer loaded with the source it was originally.
        /// </summary>
        public virtual void ClearStill(List<int> layerIDs)
        {
            if (layerIDs != null && layerIDs.Count > 0) {
                LayerBase layer;
                foreach (int layerID in layerIDs) {
                    layer = hal.Layers[layerID];
                    if (layer != null) {
                        layer.ClearStills();
                        // After the stills are cleared, the layer reloads its current source
                        // through SelectSource.
                        SelectSource(layer.CurSource, layer);
                    }
                }
            }
        }

        /// <summary>
        /// This routine returns all layers to all transparent on a given output bus.
        /// This is intended for the Program and Preview buses, and will throw off the
        /// implementation in an Availability/Monitoring bus.  The output mixer bus must
        /// be specified to instruct the SystemMgr of which buses we are targeting, and the transition
        /// time (a value of zero is a cut) with which to instruct the operation look.
        /// </summary>
        public virtual void ClearAllLayers(MixerBus bus, int duration)
        {
            // Exit manual mode
            if (ConfigHelperIsSourceConfigMode())
                ConfigHelperExitConfigSource();

            // Make a list of all full-screen preview layers in specified bus and background layer
            int n = GetLayerCount();
            List<int> layerIDs = new List<int>();
            for (int i = 0; i < n; i++)
            {
                LayerBase layer = GetLayer(bus, i);

                // Ignore background layer
                if (layer == null || layer.IsBackground)
                    continue;

                PixelSpace pixelSpace = layer.PixelSpace;
                if (pixelSpace != null)
                {
                    // On the program bus, layers at scale 1 are cleared; on the preview bus,
                    // layers at any other scale are. Background layers and layers with no pixel
                    // space are never cleared.
                    if (pixelSpace.Scale == 1.0f && bus == MixerBus.Program ||
                        pixelSpace.Scale != 1.0f && bus == MixerBus.Preview)
                        layerIDs.Add(i);
                }
            }
            // liveOff on all preview layers, which have now become the active layer
            LiveOff(bus, duration, layerIDs);
        }

        /// <summary>
        /// This routine changes the layer priority to a lower level, which is effectively
        /// the same as sending the layer to the back of the stack relative to all other
        /// video layers on the system.
        /// </summary>
        public virtual void LayerSendBack(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];

            if (layer != null)
            {
                // Priority stops at 0. The key frame is reapplied even when the priority did not
                // change.
                if (layer.Priority > 0)
                    --layer.Priority;
                layer.ApplyKeyFrame(layer.KeyFrame);
            }
        }

        /// <summary>
        /// Toggle freeze for layers.
        /// </summary>
        public virtual void LayerFreezeToggle(MixerBus bus, List<int> layerIDs)
        {
            // Determine if all layers are already frozen
            bool allFrozen = true;
            foreach (int layerID in layerIDs)
            {
                LayerBase layer = GetLayer(bus, layerID);
                if (layer != null)
                {
                    if (!layer.IsFrozen)
                    {
                        allFrozen = false;
                        break;

                    }
                }
            }

            // Perform a toggle for all layers
            bool freeze = allFrozen ? false : true;
            foreach (int layerID in layerIDs)
                LayerFreeze(bus, layerID, freeze);
        }

        /// <summary>
        /// This routine freezes or unfreezes the specified layer.
        /// </summary>
        public virtual void LayerFreeze(MixerBus bus, int layerID, bool freeze)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null)
            {
                // If layer has stills loaded on it, we don't want to fool with its input config
                if (layer.LoadedStill == null || layer.LoadedStill == string.Empty)
                {
                    layer.IsFrozen = freeze;
                    layer.ApplyInputConfig(layer.InputConfig);
                }
                else
                {
                    // We need to recapture the still to do this...
                    if (layer.CurSource != null && layer.CurSource != string.Empty && !freeze)
                        SelectSource(layer.CurSource, layer);
                }
            }
        }

        /// <summary>
        /// Sets the given layer as either always absolute or always relative.
        /// </summary>
        public virtual void LayerAlwaysRelative(int layerID, bool alwaysRelative)
        {
            // Create the list
            if (alwaysRelativeLayers == null)
                alwaysRelativeLayers = new List<int>();

            if (alwaysRelative)
            {
                // The layer is added only once, so the list holds each layer ID at most one time.
                if (!alwaysRelativeLayers.Contains(layerID))
                    alwaysRelativeLayers.Add(layerID);
            }
            else
            {
                // Remove all matching layers
                while (alwaysRelativeLayers.Contains(layerID))
                    alwaysRelativeLayers.Remove(layerID);
            }
        }

        /// <summary>
        /// This routine captures the current layer contents to an image file.
        /// </summary>
        /// <param name="layerID">The targetd layer ID</param>
        public virtual void CaptureLayerToImage(int layerID, string fileName)
        {
            LayerBase layer = hal.Layers[layerID];

            if (layer != null)
            {
                // Assign file name (if applicable)
                layer.CaptureStill(fileName);
            }
        }


        /// <summary>
        /// This routine saves a thumbnail image of the current layer.
        /// </summary>
        public virtual void CaptureLayerToThumbnail(int layerID, string fileName)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer != null)
            {
                layer.CaptureThumbnail(fileName);
                // LastThumbnail is set only after the capture call returns, so a capture that
                // throws leaves the old value in place.
                layer.LastThumbnail = fileName;
            }
        }
        #endregion

        #region Internal event handlers
        /// <summary>
        /// This internal event handler is activated when an input config is loaded
        /// onto a layer, possibly overriding the key frame in some layer subclasses.
        /// </summary>
        protected void onInputConfigLoaded(object sender, EventArgs e)
        {
            if (InputConfigLoaded != null)
            {
                try
                {
                    InputConfigLoaded(sender, e);
                }
                catch
                {
                    TraceQueue.Trace("Exception in InputConfigLoaded Handler", TracingLevel.Error, this);
                }
            }
        }

        /// <summary>
        /// This internal event handler is activated when a still is loaded onto
        /// the layer.
        /// </summary>
        private void layer_StillLoaded(object sender, EventArgs e)
        {
            if (StillLoaded != null)
            {
                try
                {
                    StillLoaded(sender, e);
                }
                catch
                {
                    TraceQueue.Trace("Exception in StillLoaded Handler", TracingLevel.Error, this);
                }
            }
        }

        /// <summary>
        /// This internal event handler is activated when an auto-sync is completed
        /// on a layer.
        /// </summary>
        private void autoSyncComplete(object sender, EventArgs e)
        {
            if (AutoSyncComplete != null)
            {
                try
                {
                    AutoSyncComplete(sender, e);

                    // Call ConfigSourceMode if auto sync was last action on last config layer
                    if (ConfigHelperIsSourceConfigMode())
                    {
                        LayerBase layer = sender as LayerBase;
                        // Source config mode is resumed only when the auto-sync came from
                        // lastConfigLayer. The position and name it returns are not used here.
                        if (layer != null && layer.LayerID == lastConfigLayer)
                        {
                            int x, y;
                            string name;
                            ConfigHelperConfigSourceMode(layer.CurSource, out x, out y, out name);
                        }
                    }
                }
                catch
                {
                    TraceQueue.Trace("Exception in AutoSyncComplete Handler", TracingLevel.Error, this);
                }
            }
        }

        /// <summary>
        /// This internal event handler is activated when an effect is completed on
        /// a layer.
        /// </summary>
        private void effectCompleted(object sender, EventArgs e)
        {
            if (EffectComplete != null)
            {
                // The direct cast throws if the sender is not a LayerBase, and this handler has no
                // catch.
                LayerBase layer = (LayerBase)sender;
                EffectComplete(layer, EventArgs.Empty);
            }
        }
        #endregion        

        #region Additional Output Methods
        /// <summary>
        /// This routine saves an image of the current video output.
        /// </summary>
        public virtual void CaptureOutputToImage(int outputID, string fileName)
        {
            OutputBase output = hal.Outputs[outputID];

            if (output != null)
            {
                // Assign file name
                output.CaptureStill(fileName);
            }
        }
        #endregion

        #region Input Configuration Methods
        /// <summary>
        /// This routine allows a new input config to be added to the system.
        /// </summary>
        public virtual void AddInputConfig(int id, InputConfig ic)
        {
            if (ic == null)
                return;
            ic.ID = id;
            // Add is given the explicit id, which overwrites ic.ID before the config is stored.
            InputConfigs.Add(id, ic);
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// This routine allows a new input config to be added to the system
        /// using the ID from the input config.
        /// </summary>
        public virtual void AddInputConfig(InputConfig ic)
        {
            if (ic == null)
                return;
            InputConfigs.Add(ic.ID, ic);
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// This routine allows an input config to be removed from the system.
        /// </summary>
        public virtual void RemoveInputConfig(int id)
        {
            InputConfigs.Remove(id);
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// This routine returns an input config based on its identifier.
        /// </summary>
        public virtual InputConfig GetInputConfig(int id)
        {
            return InputConfigs[id];
        }

        /// <summary>
        /// This routine returns an input config based on its associated
        /// source name.
        /// </summary>
        public virtual InputConfig GetInputConfig(string sourceName)
        {
            Source source = GetSource(sourceName);
            if (source == null || source.InputConfigID == -1)
                return null;

            return GetInputConfig(source.InputConfigID);
        }

        /// <summary>
        /// This routine allows an input config to be updated in the system.
        /// </summary>
        public virtual void SetInputConfig(InputConfig config)
        {
            if (config == null)
                return;
            // An ID of -1 marks a config not yet stored; it is given the next free key from
            // InputConfigs.
            if (config.ID == -1)
                config.ID = getNextKey(InputConfigs);

            InputConfig ic = InputConfigs[config.ID];
            // The collection is written, and listeners told, only when the config is new or
            // different from the stored one, which avoids needless change notices. This relies on
            // InputConfigs.Add replacing an existing key.
            if (ic == null || !ic.Equals(config))
            {
                InputConfigs.Add(config.ID, config);
                PerformDataObjectChanged(DataTypes.InputConfigs);
            }
        }

        /// <summary>
        /// This routine is used to save an input config to a specific slot
        /// (dictated by the ID) in the input config collection.  The input configuration
        /// is not assigned to a layer at all using this routine; it simply saves the settings
        /// in the collection.
        /// </summary>
        /// <param name="layerID">The zero-relative identifier to the targeted layer</param>
        /// <param name="configID">The identifier of the input configuration to store into</param>
        public virtual void SaveInputAsConfig(int layerID, int configID)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer != null)
            {
                // Add the input config to the sorted array
                int key;
                Source source = GetSource(layer.CurSource);
                if (source == null)
                {
                    key = getNextKey(InputConfigs);
                    // The layer's InputConfig object itself is stored, not a clone, so later
                    // changes to the layer show up in the collection.
                    InputConfigs.Add(key, layer.InputConfig);
                }
                else if (source.InputConfigID < 0)
                {
                    // Source has no Input Config ID, so just add the input config and update the source
                    key = getNextKey(InputConfigs);
                    InputConfigs.Add(key, layer.InputConfig);
                    source.InputConfigID = key;
                }
                else
                {
                    // Source has Input Config ID, so just match the key that is already associated
                    // with input config
                    key = source.InputConfigID;
                    InputConfigs.Add(key, layer.InputConfig);
                    // Be sure to update input config id as well
                    layer.InputConfig.ID = key;
                }
            }
            // Listeners are told of a change even when the layer does not exist and nothing was
            // stored.
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// Save the input configuration on a layer as the next available input config
        /// </summary>
        public virtual void SaveInputAsNextConfig(int layerID)
        {
            LayerBase layer = hal.Layers[layerID];
            if (layer != null)
            {
                int key = getNextKey(InputConfigs);
                InputConfigs.Add(key, layer.InputConfig);
            }
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// This routine returns the current input configuration settings from
        /// a given layer.
        /// </summary>
        /// <param name="layerID">The zero-relative id of the targeted layer</param>
        public virtual InputConfig GetInputConfigFromLayer(MixerBus bus, int layerID)
        {
            if (hal == null)
                return null;
            return GetInputConfigFromLayer(GetLayer(bus, layerID));
        }

        public virtual InputConfig GetInputConfigFromLayer(LayerBase layer)
        {
            if (layer == null || layer.InputConfig == null)
                return null;
            // A clone is returned, so callers must apply their changes back to the layer.
            return (InputConfig)layer.InputConfig.Clone();
        }

        /// <summary>
        /// This routine clears all input configs from the system.
        /// </summary>
        public virtual void ClearInputConfigs()
        {
            InputConfigs.Clear();
            PerformDataObjectChanged(DataTypes.InputConfigs);
        }

        /// <summary>
        /// This routine retrieves the total number of input configurations
        /// in the system.
        /// </summary>
        public virtual int GetInputConfigCount()
        {
            return InputConfigs.Count;
        }

        /// <summary>
        /// This routine allows the user to load a factory input config on a
        /// layer based on the VideoFormatType.
        /// </summary>
        public virtual void LoadFactoryInputConfig(MixerBus bus, int layerID, VideoFormatType type)
        {
            // Find format
            VideoFormat format = FactoryFormats[type];
            if (format == null)
                return;

            // Find format type in database
            InputConfig ic = FactoryFormats.InputConfigFromFormat(format);

            // Find layer
            LayerBase layer = GetLayer(bus, layerID);
            if (ic == null || layer == null)
                return;

            // Ignore certain input config settings
            ic.Connector = layer.InputConfig.Connector;
            ic.SOGPickOff = layer.InputConfig.SOGPickOff;
            ic.SyncType = layer.InputConfig.SyncType;

            // Apply input config
            ApplyInputConfig(bus, layerID, ic);
        }
        #endregion

        #region Hardware Output Methods
        /// <summary>
        /// This routine returns the native hardware output associated with a 
        /// given output ID.
        /// </summary>
        public virtual OutputBase GetHardwareOutput(int outputID)
        {
            return hal.Outputs[outputID];
        }
        #endregion

        #region Output Configuration Methods
        /// <summary>
        /// This returns the total number of outputs in the system.
        /// </summary>
        public virtual int GetOutputCount()
        {
            if (hal == null)
                return 0;
            return hal.GetOutputCount();
        }

        public virtual void SaveOutputAsConfig(int outputID, int configID)
        {
            OutputBase output = hal.Outputs[outputID];

            if (output != null)
            {
                // Replace this configuration if it already exists
                if (OutputConfigs.ContainsKey(outputID))
                    OutputConfigs.Remove(outputID);
                OutputConfigs.Add(outputID, output.Config);
            }
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// Saves the active output configuration as the next available index.
        /// This is most useful for saving SourceMon configurations.
        /// </summary>
        public virtual void SaveOutputAsNextConfig(int outputID)
        {
            OutputBase output = hal.Outputs[outputID];

            if (output != null)
            {
                int key = getNextKey(OutputConfigs);
                // The output's Config object itself is stored under the next free key.
                OutputConfigs.Add(key, output.Config);
            }
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// This routine applies the specified configuration to the specified
        /// frame buffer, which will cause a resync to occur along with a VIDEO
        /// mute period.
        /// 
        /// This routine is very similar to the ApplyVideoFormat_*, but it allows 
        /// application of a loaded configuration, which is much more flexible.
        /// </summary>
        public virtual void ApplyOutputConfig(int outputID, OutputConfigBase oc)
        {
            if (hal != null && oc != null)
            {
                OutputBase output = hal.Outputs[outputID];

                if (output != null)
                {
                    // Track if SourceMon parameters has changed
                    bool sourceMonParmsHaveChanged = false;
                    // The SourceMon overlay needs a refresh only when SourceMon is or was the mode
                    // and the active size or the mode changes. The old config is read here, before
                    // ApplyOutputConfig replaces it.
                    if (oc is OutputConfig && output.Config is OutputConfig)
                    {
                        OutputConfig newOc = (OutputConfig)oc;
                        OutputConfig oldOc = (OutputConfig)output.Config;
                        if (newOc.Mode == OutputMode.SourceMon || oldOc.Mode == OutputMode.SourceMon)
                            if (newOc.HActive != oldOc.HActive || newOc.VActive != oldOc.VActive || oldOc.Mode != newOc.Mode)
                                sourceMonParmsHaveChanged = true;
                    }

                    // Enforce license
                    enforceLicense(oc);

                    output.ApplyOutputConfig(oc);

                    if (sourceMonParmsHaveChanged)
                    {
                        // Notify HAL that the parameters have changed
                        SystemManager.Cricket.LE.HALCricket hal = this.hal as SystemManager.Cricket.LE.HALCricket;
                        if (hal != null)
                            hal.ForceSourceMonOverlayUpdate(output.FrameID);
                    }
                }
            }
        }

        /// <summary>
        /// This routine returns true if the output is locked to frame/genlock.
        /// </summary>
        public virtual bool OutputIsFrameLocked(int outputID)
        {
            // Any outputID at or above the output count returns false before indexing. A negative
            // ID is not caught by this check.
            if (hal == null || hal.Outputs.Count <= outputID)
                return false;
            OutputBase output = (OutputBase)hal.Outputs[outputID];
            if (output == null)
                return false;
            return output.IsFrameLocked();
        }

        /// <summary>
        /// This routine retrieves the current output configuration.
        /// </summary>
        /// <param name="outputID">The identifier of the frame</param>
        public virtual OutputConfigBase GetOutputConfigFromOutput(int outputID)
        {
            if (hal == null)
                return null;

            OutputBase output = hal.Outputs[outputID];

            if (output != null && output.Config != null)
                return (output.Config.Clone() as OutputConfigBase);
            return null;
        }

        /// <summary>
        /// This event handler is activated when an output configuration has been
        /// successfully loaded.
        /// </summary>
        private void outputConfigApplied(object sender, EventArgs e)
        {
            if (OutputConfigLoaded != null)
            {
                try
                {
                    OutputConfigLoaded(sender, e);
                }
                catch
                {
                    TraceQueue.Trace("Exception in OutputConfigLoaded Handler", TracingLevel.Error, this);
                }
            }
        }

        /// <summary>
        /// This routine retrieves the specified output configuration from the collection.
        /// </summary>
        /// <param name="id">The identifier of the output configuration</param>
        public virtual OutputConfigBase GetOutputConfig(int id)
        {
            return OutputConfigs[id];
        }

        /// <summary>
        /// This routine adds a new output configuration to the collection.
        /// </summary>
        public virtual void AddOutputConfig(OutputConfigBase oc)
        {
            if (oc == null)
                return;
            OutputConfigs.Add(oc.ID, oc);
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// This routine adds a new output configuration to the collection.
        /// </summary>
        public virtual void AddOutputConfig(int id, OutputConfigBase oc)
        {
            if (oc == null)
                return;
            oc.ID = id;
            OutputConfigs.Add(id, oc);
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// This routine clears all configurations from the collection.
        /// </summary>
        public virtual void ClearOutputConfigs()
        {
            OutputConfigs.Clear();
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// This routine removes a configuration from the collection.
        /// </summary>
        public virtual void RemoveOutputConfig(int id)
        {
            OutputConfigs.Remove(id);
            PerformDataObjectChanged(DataTypes.OutputConfigs);
        }

        /// <summary>
        /// This routine retrieves the total number of output configurations on
        /// the system.
        /// </summary>
        public virtual int GetOutputConfigCount()
        {
            return OutputConfigs.Count;
        }

        /// <summary>
        /// This routine allows the user to load a factory output config on a
        /// HAL output based on the FactoryOutputFormat.
        /// </summary>
        public virtual void LoadFactoryOutputConfig(int outputID, FactoryOutputFormat type)
        {
            // Find format
            OutputConfigBase config = FactoryOutputFormats[type];

            OutputBase output = GetHardwareOutput(outputID);
            if (config == null || output == null)
                return;

            // Apply output config
            output.ApplyOutputConfig(config);
        }
        #endregion

        #region Frame Methods

        /// <summary>
        /// This method freezes a frame buffer on the Spider v2 systems, and it unfreezes
        /// it on all other systems (which is a legacy thing)
        /// </summary>
        /// <param name="outputID">The zero-relative output ID targeted by the operation</param>
        /// <param name="freeze">True to enable hard freeze, false to disable</param>
        public virtual void OutputFreeze(int outputID, bool freeze)
        {
            Vista.HAL.Spider.OutputSpider hs = GetHardwareOutput(outputID) as Vista.HAL.Spider.OutputSpider;
            if (hs != null)
                hs.SetFrameBuffer(0, freeze, false);
        }

        /// <summary>
        /// This routine is used to load a TGA still on the specified frame bufferframe.
        /// Once the still has been loaded, it can be displayed on the frame
        /// by selecting the still source name.
        /// </summary>
        /// <param name="outputID">The identifier of the targeted output</param>
        /// <param name="fileName">The path and file name of the targeted still</param>
        public virtual void LoadStillOnOutput(int outputID, string fileName)
        {
            OutputBase output = GetHardwareOutput(outputID);
            if (output == null)
                return;

            // Load still onto frame also
            output.LoadStill(fileName);
        }

        /// <summary>
        /// This function disables all stills currently loaded on a specified frame.
        /// </summary>
        public virtual void ClearStillOnOutput(int outputID)
        {
            OutputBase output = GetHardwareOutput(outputID);
            if (output == null)
                return;
            output.ClearStill();
        }

        /// <summary>
        /// This routine is used to load a TGA still on the specified frame bufferframe.
        /// Once the still has been loaded, it can be displayed on the frame
        /// by selecting the still source name.
        /// </summary>
        /// <param name="outputID">The identifier of the targeted output</param>
        /// <param name="fileName">The path and file name of the targeted still</param>
        public virtual void LoadStillOnDX4Output(int outputID, int channelID, string fileName)
        {
            OutputBaseDX4 output = GetHardwareOutput(outputID) as OutputBaseDX4;
            if (output != null)
                output.LoadStillOnChannel(channelID, fileName);
        }

        /// <summary>
        /// This function disables all stills currently loaded on a specified frame.
        /// </summary>
        public virtual void ClearStillOnDX4Output(int outputID, int channelID)
        {
            OutputBaseDX4 output = GetHardwareOutput(outputID) as OutputBaseDX4;
            if (output != null)
                output.ClearStillOnChannel(channelID);
        }
        #endregion

        #region EDID Methods
        /// <summary>
        /// This routine reads EDID data on the specified output.
        /// </summary>
        public virtual EdidData ReadEdidOnOutput(int outputID)
        {
            OutputBase output = GetHardwareOutput(outputID);
            if (output == null)
                return null;
            return output.ReadEdidData();
        }

        /// <summary>
        /// This routine writes EDID data to the output.
        /// </summary>
        public virtual void WriteEdidOnOutput(int outputID, EdidData edid)
        {
            if (edid == null)
                return;
            OutputBase output = GetHardwareOutput(outputID);
            if (output != null)
                output.WriteEdidData(edid);
        }

        /// <summary>
        /// This routine reads EDID data on the specified output.
        /// </summary>
        public virtual EdidData ReadEdidOnDX4Output(int outputID, int channelID)
        {
            OutputBaseDX4 output = GetHardwareOutput(outputID) as OutputBaseDX4;
            if (output == null)
                return null;
            return output.ReadEdidData(channelID);
        }

        /// <summary>
        /// This routine writes EDID data to the output.
        /// </summary>
        public virtual void WriteEdidOnDX4Output(int outputID, int channelID, EdidData edid)
        {
            if (edid == null)
                return;
            OutputBaseDX4 output = GetHardwareOutput(outputID) as OutputBaseDX4;
            if (output != null)
                output.WriteEdidData(channelID, edid);
        }

        /// <summary>
        /// This routine reads extended EDID data on the specified input.
        /// 
        /// NOTE: Cricket Boards have EDID memory stored on all inputs
        /// </summary>
        public virtual EdidData ReadEdidOnCricketInput(int inputID)
        {
            SystemManager.Cricket.LE.HALCricket cricket = hal as SystemManager.Cricket.LE.HALCricket;
            if (cricket != null)
            {
                // Input IDs outside 0 to Count - 1 are ignored, and null is returned for them, as
                // it is on a HAL that is not a Cricket.
                if (inputID >= 0 && inputID < cricket.Inputs.Count)
                    return cricket.Inputs[inputID].ReadEdidData();
            }
            return null;
        }

        /// <summary>
        /// This routine writes EDID data to the extended EDID on the specified input.
        /// 
        /// NOTE: Cricket Boards have EDID memory stored on all inputs
        /// </summary>
        public virtual void WriteEdidOnCricketInput(int inputID, EdidData edid)
        {
            SystemManager.Cricket.LE.HALCricket cricket = hal as SystemManager.Cricket.LE.HALCricket;
            if (cricket != null)
            {
                if (inputID >= 0 && inputID < cricket.Inputs.Count)
                    cricket.Inputs[inputID].WriteEdidData(edid);
            }
        }
        #endregion

        #region Source Methods

        /// <summary>
        /// This routine searches the collection of sources in the system
        /// for the specified source name.  This is the preferred method of
        /// setting a current source on a layer or input.
        /// </summary>
        /// <param name="name">The zero-relative name of the source</param>
        public virtual Source GetSource(string name)
        {
            return Sources[name];
        }

        /// <summary>
        /// This routine returns the total number of sources in the system.
        /// </summary>
        public virtual int GetSourceCount()
        {
            return Sources.Count;
        }

        /// <summary>
        /// This routine retrieves a source by index.
        /// </summary>
        /// <param name="index">The numeric index of the source</param>
        public virtual Source GetSourceByIndex(int index)
        {
            return Sources[index];
        }

        /// <summary>
        /// This routine removes a specified source from the source list.
        /// </summary>
        /// <param name="index">The index of the source to remove</param>
        public virtual void RemoveSource(int index)
        {
            Sources.RemoveAt(index);
            PerformDataObjectChanged(DataTypes.Sources);
        }
        #endregion
    }
}
