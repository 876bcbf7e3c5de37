using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Peripherals;
using Vista.Peripherals.Routers;
using System.Xml.Serialization;
using Vista.SystemManager;
using System.IO;
using System.Windows;
using Vista.Extensions;
using System.Windows.Media.Media3D;
using Path = System.IO.Path;
using System.Linq;
using Vista.SystemManager.Cricket.LE;
using System.Security.Policy;

namespace Vista.SystemManager
{
    public partial class SystemMgr : MarshalByRefObject
    {
        #region Methods

        #region Source functions

        /// <summary>
        /// Removes the source by name.
        /// </summary>
        /// <param name="name">Source name.</param>
        public virtual void RemoveSource(string name) {
            // Do nothing with configurations
            // They will most likely be used by other sources
            Sources.Remove(name);

            // The register map can be absent; the source is then removed from Sources only.
            if (regDataMap != null)
            {
                lock (regDataMap.SyncRoot)
                {
                    // Registers are matched by name, and only the first match is removed; a source
                    // with no register leaves the map unchanged.
                    SortedList list = regDataMap.GetRegisterList(RegTypes.Source);
                    int found = -1;
                    for (int i = 0; i < list.Count; i++)
                    {
                        Register r = (Register)list.GetByIndex(i);
                        if (r.Name == name)
                        {
                            found = (int)list.GetKey(i);
                            break;
                        }
                    }
                    if (found >= 0)
                    {
                        regDataMap.RemoveRegister(RegTypes.Source, found);
                    }
                }
            }

            PerformDataObjectChanged(DataTypes.Sources);
        }

        /// <summary>
        /// Adds the source.
        /// </summary>
        /// <param name="source">Source info.</param>
        public virtual void AddSource(Source source) {
            AddSource(source, true);
        }

        /// <summary>
        /// Add a source
        /// </summary>
        /// <param name="source">Source info</param>
        /// <param name="autoCreateRegisterIfMissing">Whether to create a register at the next free register location if needed</param>
        public virtual void AddSource(Source source, bool autoCreateRegisterIfMissing) {
            if (source == null) {
                return;
            }

            // A duplicate name is not an error: the incoming source replaces the stored one
            // through EditSource, and no register is allocated.
            if (Sources.ContainsKey(source.Name)) {
                // Do not add - there is already a source by that name.
                // Ignore incoming source if it already exists.
                // Instead, edit the existant source
                EditSource(source.Name, source);
            }
            else {
                Sources.Add(source.Name, source);

                // As soon as a source is added, if there is no register for it,
                // the next register location will be "allocated" for it
                if (autoCreateRegisterIfMissing && regDataMap != null) {
                    lock (regDataMap.SyncRoot) {
                        SortedList sources = regDataMap.GetRegisterList(RegTypes.Source);
                        bool exists = false;
                        // An existing register with the same name wins, and its slot becomes the
                        // source's Index.
                        foreach (Register r in sources.Values) {
                            if (r.Name == source.Name) {
                                source.Index = (int)sources.GetKey(sources.IndexOfValue(r));
                                exists = true;
                                break;
                            }
                        }
                        if (!exists) {
                            // A non-negative Index on the source overrides the next free slot; a
                            // negative Index takes the free slot.
                            int newIndex = regDataMap.GetFreeID(sources);
                            if (source.Index >= 0) {
                                newIndex = source.Index;
                            }
                            regDataMap.AddRegister(RegTypes.Source, newIndex, new Register(RegTypes.Source, newIndex, source.Name));
                        }
                    }
                }
            }

            PerformDataObjectChanged(DataTypes.Sources);
        }

        /// <summary>
        /// Select the specified source, and updates
        /// the layer to reflect the new source.
        /// Checks the source CurrentInputConfigID is non-negative: if so,
        /// assigns the appropriate input configuration to the source first.
        /// </summary>
        /// <param name="name">Source name</param>
        /// <param name="layer">Layer</param>
        /// <param name="updateElement">Whether the element should be refreshed (forced)</param>
        /// <param name="clearConfigMode">Whether the source/config mode should be exited before selecting the source. Specifying false leaves stereo sync on. Specifying true turns config mode off.</param>
        /// <returns>SourceSelectionResult</returns>
        public virtual SourceSelectionResult SelectSource(string name, LayerBase layer, bool updateElement, bool clearConfigMode) {
            // A null layer returns before config mode is touched.
            if (layer == null) {
                return SourceSelectionResult.LayerWasNull;
            }

            if (clearConfigMode) {
                if (ConfigHelperIsSourceConfigMode()) {
                    ConfigHelperExitConfigSource();
                }
            }

            #region Determine the source we want to select

            // Confirm that we have a valid source
            // If not, set the active layer to default
            // and follow our standard procedures for cleanup
            Source src = null;
            if (name != null) {
                // An unknown or null name clears the layer's source and returns InvalidSource
                // without routing anything.
                src = Sources[name];
            }
            if (src == null) {
                layer.ApplySource(string.Empty, updateElement);
                return SourceSelectionResult.InvalidSource;
            }

            #endregion

            // Routing and all layer changes happen under the cascade switch lock, so concurrent
            // selections cannot interleave router patches.
            lock (routerCascadeSwitchLock) {

                #region Route the source to the layer

                // Check overuse
                if (!SwitchToLayer(src, layer)) {
                    string msg = string.Format("Unable to select source {0} to layer {1} because no routing path was available.", src.Name, layer.LayerID);
                    TraceQueue.Trace(msg, TracingLevel.Warning, this);
                    return SourceSelectionResult.RouterPatchFailed;
                }

                #endregion

                #region Apply to focused layer

                // LayerID is shown as one less than stored, so trace output is zero-based.
                TraceQueue.Trace("Selecting Source " + name + " on layer " + (layer.LayerID - 1), TracingLevel.Information, this);

                // Last Thumbnail
                layer.LastThumbnail = string.IsNullOrEmpty(src.Thumbnail) ? string.Empty : src.Thumbnail;
                layer.ApplySource(src.Name);
                layer.LoadedStill = string.Empty;
                layer.IsFrozen = false;

                #endregion

                #region Infer stereo from the source's input configuration.

                // The config fetched here is the one applied to the layer and, below, to the
                // paired layer for dual link and stereo.
                InputConfig inputConfigCopy = InputConfigs[src.InputConfigID];
                if (inputConfigCopy != null) {
                    // Right not valid for source (because it's really configured mode only)
                    // Switch to left
                    if (inputConfigCopy.StereoMode == InputStereoMode.ActiveRight) {
                        TraceQueue.Trace("Encountered a right-eye active stereo configuration when applying source.  Updating to be ActiveLeft.", TracingLevel.Information, this);
                        inputConfigCopy.StereoMode = InputStereoMode.ActiveLeft;
                        SetInputConfig(inputConfigCopy);
                    }

                    // apply input configuration
                    ApplyInputConfig(layer, inputConfigCopy, false);
                }
                else {
                    layer.AutoSync();
                }

                if (SourceSelected != null) {
                    SourceSelected(layer, EventArgs.Empty);
                }

                #endregion

                #region Refresh element

                if (updateElement) {
                    PerformScriptModified(layer.LastScript, true);
                }

                #endregion

                FrameConfig frameConfig = GetFrameConfig(layer.FrameID);
                // With no frame config or model info, the frame is treated as Spider0806, so the
                // Cricket-only branches below are skipped.
                HardwareType framePlatformHardwareType = frameConfig == null || frameConfig.ModelInfo == null ? HardwareType.Spider0806 : frameConfig.ModelInfo.HardwareType;

                #region Linear Key

                if (framePlatformHardwareType == HardwareType.Cricket) {
                    LayerCricketBase cLayer = layer as LayerCricketBase;
                    if (cLayer != null) {
                        Source linearKeySource = GetSource(src.LinearKeySource);
                        if (linearKeySource == null) {
                            // External linear key is not selected
                            cLayer.ApplyLinearKeySource(null);
                        }
                        else {
                            // Source is the linear key
                            cLayer.ApplyLinearKeySource(linearKeySource.Name);

                            InputConfig linearKeyInputConfigCopy = GetInputConfig(linearKeySource.InputConfigID);
                            if (linearKeyInputConfigCopy != null) {
                                cLayer.ApplyLinearKeyInputConfig(linearKeyInputConfigCopy);
                            }
                        }
                    }
                }

                #endregion

                #region Handle stereo

                // First make a copy of the input configuration
                // from the source to preserve it.
                // Confirm if the source relies on active/passive stereo.
                if (inputConfigCopy != null) {
                    #region Cricket
                    if (framePlatformHardwareType == HardwareType.Cricket) {
                        // The paired layer is always the next layer ID on the same bus; the
                        // Cricket stereo and dual-link handling is skipped when it does not exist.
                        LayerBase pairedLayer = GetLayer(layer.ActiveBus, layer.LayerID + 1);
                        if (pairedLayer != null) {
                            // Dual link needs both a dual-link resolution and a layer ID that can
                            // act as primary; otherwise stereo handling follows.
                            if ((inputConfigCopy.IsDualLinkResolution() && LayerCricketBase.IsValidDualLinkPrimaryLayer(layer.LayerID))) {
                                // Dual Link
                                // New feature - apply to both primary and secondary
                                if (!string.IsNullOrEmpty(pairedLayer.LoadedStill)) {
                                    pairedLayer.ClearStills();
                                }

                                // Apply source on paired layer (secondary)
                                pairedLayer.ApplySource(src.Name);

                                pairedLayer.ApplyInputConfig(inputConfigCopy);

                                // Sync with focused layer (primary)
                                pairedLayer.LastScript = layer.LastScript;
                                pairedLayer.ApplyPixelSpace(layer.PixelSpace);

                                // Reapply input config to primary because application to
                                // secondary will have changed the border adjustments.
                                layer.ApplyInputConfig(inputConfigCopy);

                                // Reapply the key frame to the focused layer (primary)
                                // This refreshes it from all the settings
                                layer.ApplyKeyFrame(layer.KeyFrame);
                            }
                            else if (inputConfigCopy.StereoMode == InputStereoMode.ActiveLeft) {
                                #region Setup Active Stereo
                                // Setup left eye (active stereo)
                                if (!string.IsNullOrEmpty(pairedLayer.LoadedStill)) {
                                    pairedLayer.ClearStills();
                                }

                                // Preserve Active with a complementary Active (using same key)
                                // Or preserve active, tell layer 2 that it uses right eye GAIN instead of left eye
                                string altName = src.Name + " - Alt";
                                // The right-eye companion gets its own config and an " - Alt"
                                // source with no register, so repeated selection edits that source
                                // instead of adding another.
                                InputConfig ic2 = inputConfigCopy.GenerateStereoAlternateEyeForX20();
                                // add new input configuration
                                SetInputConfig(ic2);
                                AddSource(new Source(src) { Name = altName, InputConfigID = ic2.ID }, false);

                                pairedLayer.ApplySource(altName);
                                pairedLayer.ApplyInputConfig(ic2);
                                pairedLayer.ApplyPixelSpace(layer.PixelSpace);

                                // Reapply the key frame to the focused layer (primary)
                                // This refreshes it from all the settings
                                layer.ApplyKeyFrame(layer.KeyFrame);

                                #endregion
                            }
                            else if (inputConfigCopy.StereoMode == InputStereoMode.PassiveLeft) {
                                #region Passive Stereo

                                // Setup left eye (passive stereo)
                                if (!string.IsNullOrEmpty(pairedLayer.LoadedStill)) {
                                    pairedLayer.ClearStills();
                                }

                                // Preserve passive with a complementary opposite (passive)
                                InputConfig altIC = inputConfigCopy.GenerateStereoAlternateEyeForX20();
                                // add new input configuration
                                AddInputConfig(altIC);
                                // input config #2 is actually a right-eye version with alt outputformat/inputformat

                                Source altSI = new Source(src) { Name = src.Name + " - Alt", InputConfigID = altIC.ID, RouterInput = src.StereoAlternateRouterInput };
                                AddSource(altSI, false);

                                // comes from a different
                                // input than its sister layer
                                SwitchToLayer(altSI, pairedLayer);
                                pairedLayer.ApplyPixelSpace(layer.PixelSpace);

                                pairedLayer.ApplySource(altSI.Name);

                                ApplyInputConfig(pairedLayer, altIC, true);

                                // Reapply the key frame to the focused layer (primary)
                                // This refreshes it from all the settings
                                layer.ApplyKeyFrame(layer.KeyFrame);

                                #endregion
                            }
                            else if (inputConfigCopy.StereoMode == InputStereoMode.Interleaved) {
                                TraceQueue.Trace("Mode not supported in X20 hardware.  Select active mode instead.", TracingLevel.Warning, this);
                            }
                            else if (inputConfigCopy.StereoMode == InputStereoMode.Off) {
                                #region Clear Stereo Mode
                                // With stereo off, a paired layer still showing a right-eye config
                                // is hidden so a stale eye does not stay on screen.
                                InputConfig ic = pairedLayer.InputConfig;
                                if (ic != null) {
                                    if (pairedLayer.IsVisible) {
                                        if (ic.StereoMode == InputStereoMode.ActiveRight || ic.StereoMode == InputStereoMode.PassiveRight) {
                                            pairedLayer.IsVisible = false;
                                        }
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                    #endregion

                    #region Discovery
                    else {
                        if (inputConfigCopy.StereoMode == InputStereoMode.ActiveLeft) {
                            #region Active Stereo

                            // Unlike the Cricket branch, the paired layer here is not checked for
                            // null before use.
                            LayerBase pairedLayer = GetLayer(layer.Bus, layer.LayerID + 1);
                            pairedLayer.ApplySource(src.Name);

                            SwitchToLayer(src.RouterID, src.RouterInput, src.InputConfigID, pairedLayer);

                            // -1 in either stereo sync field means no external sync, and no sync
                            // route is made.
                            if (src.StereoSyncRouterID != -1 && src.StereoSyncRouterInput != -1) {
                                // input config has external sync - set up to go to the middle
                                SwitchToLayer(src.StereoSyncRouterID, src.StereoSyncRouterInput, src.InputConfigID, layer);
                                // move to the paired Layer as well
                                SwitchToLayer(src.StereoSyncRouterID, src.StereoSyncRouterInput, src.InputConfigID, pairedLayer);
                            }

                            #endregion
                        }
                        else if (inputConfigCopy.StereoMode == InputStereoMode.PassiveLeft) {
                            #region Passive Stereo

                            LayerBase pairedLayer = GetLayer(layer.Bus, layer.LayerID + 1);

                            if (pairedLayer != null) {
                                pairedLayer.ApplySource(src.Name);

                                // Note that I am not handling External Sync when using passive stereo
                                // NOTE: This should be okay for ViSION+, since ViSION+ frame controls all switching and sync
                                // generation
                                if (src.StereoAlternateRouterInput != -1)
                                    SwitchToLayer(src.RouterID, src.StereoAlternateRouterInput, src.InputConfigID, pairedLayer);
                            }

                            #endregion
                        }
                        else if (inputConfigCopy.StereoMode == InputStereoMode.Interleaved) {
                            #region Interleaved Stereo

                            if (src.StereoSyncRouterID != -1 && src.StereoSyncRouterInput != -1) {
                                RouterData swData = routerHAL.GetRouterData(src.StereoSyncRouterID);
                                if (swData != null) {
                                    // The sync output is found from LayerID minus 2; -1 means no
                                    // connected output and nothing is switched.
                                    int outNum = swData.FindConnectedOutput(-1, layer.LayerID - 2);
                                    if (outNum != -1) {
                                        routerHAL.SetOutputStatus(src.StereoSyncRouterID, outNum, src.StereoSyncRouterInput);
                                    }
                                }
                            }

                            #endregion Interleaved
                        }
                    }
                    #endregion
                }

                #endregion
            }

            return SourceSelectionResult.Success;
        }

        /// <summary>
        /// Select the specified source.
        /// 
        /// Does not exit configuration mode.
        /// 
        /// Does not update the element.        
        /// </summary>
        /// <param name="name"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        public virtual SourceSelectionResult SelectSource(string name, LayerBase layer) {
            return SelectSource(name, layer, false, false);
        }

        /// <summary>
        /// Select the specified source to the specified bus and layer
        /// </summary>
        /// <param name="name"></param>
        /// <param name="bus"></param>
        /// <param name="layerID"></param>
        /// <param name="updateElement">Whether the element will forcibly be refreshed (thereby rerendering).</param>
        /// <param name="clearConfigMode">Causes config source mode to exit (so stereo sync, for example, is stopped).</param>
        /// <returns></returns>
        public virtual SourceSelectionResult SelectSource(string name, MixerBus bus, int layerID, bool updateElement, bool clearConfigMode) {
            LayerBase layer = this.GetLayer(bus, layerID);
            if (layer != null) {
                return SelectSource(name, layer, updateElement, clearConfigMode);
            }

            TraceQueue.Trace("Invalid layerID in Select Source (" + layerID + ")", TracingLevel.Error, this);
            return SourceSelectionResult.LayerWasNull;
        }

        /// <summary>
        /// Used to select a source to multiple layers for instances where switching by bus and layer ID are required. NOTE - Does not
        /// allow any element refreshing.
        /// </summary>
        /// <param name="name">Name of the source</param>
        /// <param name="bus">MixerBus the source will be selected for</param>
        /// <param name="layerIDs">The layerID integers that will be selected for their respective mixer bus</param>
        /// <param name="clearConfigMode">Causes the selection to exit config source mode (e.g. breaking stereo sync).</param>
        public virtual void SelectSource(string name, MixerBus bus, List<int> layerIDs, bool clearConfigMode) {
            // Each layer is selected separately with no element refresh; a missing layer ID is
            // traced and skipped.
            foreach (int i in layerIDs) {
                SelectSource(name, bus, i, false, clearConfigMode);
            }
        }

        /// <summary>
        /// Select the specified source to the specified bus and layer
        /// but with no element refresh.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="bus"></param>
        /// <param name="layerID"></param>
        /// <returns></returns>
        public virtual SourceSelectionResult SelectSource(string name, MixerBus bus, int layerID) {
            return SelectSource(name, bus, layerID, false, false);
        }

        /// <summary>
        /// Clears all the sources from the system.
        /// </summary>
        public virtual void ClearSources() {
            Sources.Clear();
            // Register slots are cleared with the sources so later adds allocate from an empty
            // map.
            RegDataMap.SourceRegs.Clear();
            PerformDataObjectChanged(DataTypes.Sources);
        }

        /// <summary>
        /// Edits the source.
        /// </summary>
        /// <param name="origName">Source name.</param>
        /// <param name="editedSource">Edited source.</param>
        public virtual void EditSource(string origName, Source editedSource) {

            // Check if the source exists
            if (Sources.ContainsKey(origName)) {
                // Check if the source has changed
                Source s = Sources[origName];
                // An equal source is a no-op: no script update, reselection or change event.
                if (s != null && s.Equals(editedSource)) {
                    return;
                }

                // Delete the old name key
                Sources.Remove(origName);
            }

            // Add source to list with new name
            Sources.Add(editedSource.Name, editedSource);

            // Update any references that the scripts might have
            scriptMgr.EditSource(origName, editedSource);

            // Update only live layers
            // Go through all layers and check if they
            // are using this source
            foreach (LayerBase layer in hal.Layers) {
                // Only visible-side layers that are not background or frozen are reselected;
                // frozen layers keep the old name until unfrozen.
                if (!layer.IsBackground && layer.CurSource == origName && !layer.IsFrozen) {
                    // Apply new source configurations
                    SelectSource(editedSource.Name, layer);
                }
                LayerBase ly = layer.PreviewLayer;
                if (ly != null && !ly.IsBackground && ly.CurSource == origName && !ly.IsFrozen) {
                    SelectSource(editedSource.Name, ly);
                }
            }

            // The register is renamed under the map's lock; this step does not check regDataMap
            // for null, unlike RemoveSource.
            lock (regDataMap.SyncRoot) {
                string newName = editedSource.Name;
                regDataMap.EditSource(origName, newName);
            }

            PerformDataObjectChanged(DataTypes.Sources);
        }

        #endregion

        #region Layer Functions

        /// <summary>
        /// Program functions
        /// </summary>
        /// <param name="bus">MixerBus to use.</param>
        /// <param name="layerID">Layer to show.</param>
        /// <param name="pixelSpaceID">Pixel space to apply.</param>
        /// <param name="kf">KeyFrame to apply.</param>
        public virtual void LiveShowLayer(MixerBus bus, int layerID, int pixelSpaceID, KeyFrame kf) {
            LiveShowLayer(bus, layerID, pixelSpaceID, kf, true, true);
        }

        /// <summary>
        /// Show the specified layer, pixel space, and key frame.
        /// If the specified layer is already showing, this command
        /// will apply the new pixel space and key frame, making it
        /// "take" immediately.
        /// If the layer is not showing, the specified configuration will
        /// not take effect until it is shown (i.e. using MixOn or LiveOn).
        /// </summary>
        /// <remarks>NOTE: This will not update/refresh the daughter elements - hence, there is no argument for updating and msging to the RenderCore</remarks>
        /// <param name="bus">MixerBus to use.</param>
        /// <param name="layerID">Layer to show.</param>
        /// <param name="pixelSpaceID">Pixel space to apply.</param>
        /// <param name="kf">KeyFrame to apply.</param>
        /// <param name="applyDefaultTreatment">Whether default treatment should be applied or not</param>
        /// <param name="autoShowPreviewLayer">If True, shows PVW layer as well as PGM layer. If the preview layer has a valid preview pixel space,
        /// applies the preview pixelspace and the proper source; saves an LE option to do so, with a default to TRUE.</param>
        public virtual void LiveShowLayer(MixerBus bus, int layerID, int pixelSpaceID, KeyFrame kf, bool applyDefaultTreatment = true, bool autoShowPreviewLayer = true) {
            // Check if Pixel Space exists
            PixelSpace ps = GetPixelSpace(pixelSpaceID);
            if (ps == null) {
                return;
            }
            // A program space (scale 1.0) is always shown on the program bus, whatever bus was
            // asked for.
            if (ps.Scale == 1.0F) {
                bus = MixerBus.Program;
            }

            // Check layer and source exist
            LayerBase layerCopy = GetLayer(bus, layerID);
            if (layerCopy == null) {
                return;
            }

            // Records, before any change, whether the program layer was visible inside a preview
            // space; only then is the preview layer refilled from that earlier state below.
            bool storedProgramIsLive = layerCopy.IsVisible && layerCopy.PixelSpace != null && layerCopy.PixelSpace.Scale != 1.0F;

            // The old key frame, pixel space, still and source are captured now because
            // ApplyPixelSpace and ApplyKeyFrame below overwrite them.
            KeyFrame lastKeyFrame = layerCopy.GetKeyFrame();
            int lastPixelSpaceID = layerCopy.PixelSpace == null ? -1 : layerCopy.PixelSpace.ID;
            var lastStill = layerCopy.LoadedStill;
            string lastSource = layerCopy.CurSource;

            //Notice that for Preview layers, this method, by design, is designed to no affect the layer... you must call ApplyKeyFrame(keyframe)
            //upon switching the sources off because when called, the system applies the kf to the primary layer - overriding the preview's kf
            layerCopy.IsVisible = false;
            layerCopy.ApplyPixelSpace(ps);

            if (applyDefaultTreatment) {
                #region Apply pixel space default treatment

                // The default treatment is applied to kf first and the source's preferred
                // treatment after it, so the preferred one wins where both set a value.
                Treatment t = Treatments.DefaultTreatment;
                if (t != null) {
                    t.ApplyTreatment(kf);
                }

                #endregion

                #region Apply source's preferred treatment

                // Apply any source preferred treatments
                if (layerCopy.CurSource != null && layerCopy.CurSource.Length > 0) {
                    Source curSrc = this.Sources[layerCopy.CurSource];
                    if (curSrc != null) {
                        if (curSrc.PreferredTreatment != -1) {
                            t = Treatments[curSrc.PreferredTreatment];
                            if (t != null) {
                                t.ApplyTreatment(kf);
                            }
                        }
                    }
                }

                #endregion
            }

            layerCopy.ApplyKeyFrame(kf);

            ElementBase lastElem = layerCopy.CreateElementFromLayer(this);
            if (lastElem != null) {
                // The stored element covers two cues on one layer starting at cue 0; LastCueOffset
                // below picks which cue the layer uses.
                lastElem.StartCue = 0;
                lastElem.NumCues = 2;
                lastElem.NumLayers = 1;
                // A preview pixel space on the element is swapped for its program space, so the
                // stored element always refers to the program space when a mapping exists.
                PixelSpace progPs = PreviewPixelSpaces.GetProgramPixelSpace(lastElem.PixelSpaceID);
                if (progPs != null) {
                    lastElem.PixelSpaceID = progPs.ID;
                }
            }
            layerCopy.LastElement = lastElem;

            // Start/end both have full treatment, so it doesn't matter what offset we use.
            if (layerCopy.PixelSpace.Scale == 1.0f) {
                // Going to a program space - show the frame
                layerCopy.LastCueOffset = 1;
            }
            else {
                // Going to a preview space - go through transparency
                layerCopy.LastCueOffset = 0;
            }

            layerCopy.IsVisible = true;
            if (bus == MixerBus.Program) {
                if (storedProgramIsLive && autoShowPreviewLayer) {
                    // Let's add the ability to show the preview as well.                    
                    LayerBase previewLayer = GetLayer(MixerBus.Preview, layerID);
                    if (previewLayer != null) {
                        // Restore the preview layer to the state the program layer had before;
                        // a still is reloaded if one was loaded, otherwise the source is reselected.
                        previewLayer.LastElement = null;
                        // The preview layer is rebuilt from the values captured before the change:
                        // a still is reloaded if one was loaded, otherwise the source is
                        // reselected.
                        previewLayer.ApplyPixelSpace(GetPixelSpace(lastPixelSpaceID));
                        previewLayer.ApplyKeyFrame(lastKeyFrame);
                        previewLayer.IsVisible = true;

                        if (!string.IsNullOrEmpty(lastStill))
                        {
                            this.LoadStillOnLayer(MixerBus.Preview, layerID, lastStill);
                        }
                        else
                        {
                            this.SelectSource(lastSource, previewLayer);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Take live the specified layers.
        /// Layers will be restored to their last
        /// positions.
        /// </summary>
        /// <param name="duration">Duration.</param>
        /// <param name="layerIDs">Layers to put on.</param>
        public virtual void LiveOn(MixerBus bus, int duration, params int[] layerIDs) {
            if (layerIDs != null && layerIDs.Length > 0) {
                LiveOn(bus, duration, new List<int>(layerIDs));
            }
        }

        /// <summary>
        /// Take live the specified layers.
        /// Layers will be restored to their last
        /// positions.
        /// </summary>
        /// <param name="duration">Duration.</param>
        /// <param name="layerIDs">Layers to put on.</param>
        public virtual void LiveOn(MixerBus bus, int duration, List<int> layerIDs) {
            if (layerIDs == null || layerIDs.Count == 0) {
                return;
            }
            // Go through all layers and live them on
            foreach (int layerID in layerIDs) {
                LayerBase lyr = GetLayer(bus, layerID);
                if (lyr != null && lyr.PixelSpace != null) {
                    // Check for full screen override
                    // NOTE: Should use Preview flag to mark a pixelspace as meant for preview
                    // or not.  That way it can be layered, like PiP can be layered on top of 
                    // full screen layers.
                    if (PreviewPixelSpaces.ContainsValue(lyr.PixelSpace.ID)) {
                        // Force onto Program
                        PixelSpace pgmPS = PreviewPixelSpaces.GetProgramPixelSpace(lyr.PixelSpace.ID);
                        lyr.IsVisible = false;
                        lyr.ApplyPixelSpace(pgmPS);
                        lyr.MixOn(duration, 0);
                    }
                    else {
                        lyr.MixOn(duration, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Live off the specified layers.
        /// </summary>
        /// <param name="duration">Duration.</param>
        /// <param name="layerIDs">Layers to take off.</param>
        public virtual void LiveOff(MixerBus bus, int duration, params int[] layerIDs) {
            if (layerIDs != null && layerIDs.Length > 0) {
                LiveOff(bus, duration, new List<int>(layerIDs));
            }
        }

        /// <summary>
        /// Live off the specified layers.
        /// </summary>
        /// <param name="duration">Duration.</param>
        /// <param name="layerIDs">Layers to take off.</param>
        public virtual void LiveOff(MixerBus bus, int duration, List<int> layerIDs) {
            if (layerIDs == null || layerIDs.Count == 0) {
                return;
            }

            // Go through all layers and live them off
            foreach (int layerID in layerIDs) {
                LayerBase lyr = GetLayer(bus, layerID);
                // Background layers and layers with no pixel space are never taken off here.
                if (lyr != null && !lyr.IsBackground && lyr.PixelSpace != null) {
                    if (lyr.IsVisible) {
                        if (lyr.PixelSpace.Scale == 1.0F) {
                            // Need to handle preview sync-back (apply preview layer settings to layer
                            // after offding)
                            lyr.MadeInVisible += liveOff_transitionComplete;

                            lyr.MixOff(duration);
                        }
                        else {
                            // A layer in a preview space is hidden at once, with no mix, and its
                            // preview layer with it.
                            lyr.IsVisible = false;

                            // Force the preview layer down too
                            if (lyr.PreviewLayer != null) {
                                lyr.PreviewLayer.IsVisible = false;
                            }
                        }
                    }
                }
            }
        }

        // NOTE: Only called from LiveOff command
        void liveOff_transitionComplete(object sender, EventArgs e) {
            LayerBase lyrBase = (LayerBase)sender;

            // Remove self from the event
            lyrBase.MadeInVisible -= liveOff_transitionComplete;

            if (lyrBase.PreviewLayer != null && lyrBase.PreviewLayer.IsVisible) {
                LayerBase prev = lyrBase.PreviewLayer;

                lyrBase.IsVisible = false;
                prev.IsVisible = false;
                #region Apply preview layer configuration to live layer and refresh

                lyrBase.ApplyPixelSpace(prev.PixelSpace);
                SelectSource(prev.CurSource, lyrBase);
                lyrBase.ApplyKeyFrame(prev.KeyFrame);
                lyrBase.ApplyBorderSettings();
                lyrBase.IsVisible = true;

                #endregion
            }
        }

        /// <summary>
        /// Transition a given set of layer IDs to a new program.
        /// </summary>
        /// <param name="type">MIX or CUT.</param>
        /// <param name="bus">Program or Preview.</param>
        /// <param name="duration">Duration in frames (30 fpg).</param>
        /// <param name="layerIDs">Layers to change.</param>
        public virtual void LiveTrans(MixerTransType type, MixerBus bus, int duration, List<int> layerIDs) {
            LiveTrans(type, bus, duration, layerIDs, true);
        }

        /// <summary>
        /// Transition a given set of layer IDs to a new program.
        /// </summary>
        /// <param name="type">MIX or CUT.</param>
        /// <param name="bus">Program or Preview.</param>
        /// <param name="duration">Duration in frames (30 fpg).</param>
        /// <param name="layerIDs">Layers to change.</param>
        public virtual void LiveTrans(MixerTransType type, MixerBus bus, int duration, List<int> layerIDs, bool showPreview) {
            foreach (int layerID in layerIDs) {
                LayerBase pgmLayer = GetLayer(MixerBus.Program, layerID);

                if (pgmLayer != null && pgmLayer.PixelSpace != null) {
                    LayerBase pvwLayer = pgmLayer.PreviewLayer;
                    PixelSpace currPixelSpace = pgmLayer.PixelSpace;

                    // This branch runs when there is no preview layer or the caller asked not to
                    // show it; the preview layer is forced down either way.
                    if (pvwLayer == null || !showPreview) {
                        // Transition end.
                        if (pvwLayer != null) {
                            if (pvwLayer.IsVisible) {
                                pvwLayer.IsVisible = false;
                            }
                        }

                        // If we have a preview version, then we will transition to going off.
                        if (currPixelSpace.Scale == 1.0F) {
                            // Get program to preview pixel space ID
                            PixelSpace progPixelSpace = GetPreviewPixelSpace(pgmLayer.PixelSpace.ID);
                            if (progPixelSpace != null) {
                                // Code will apply preview layer configuration to live layer and refresh
                                // Since we didn't hide the preview layer, the preview layer will remain active (if it was before)
                                pgmLayer.MadeInVisible += layerTransOffComplete;
                            }

                            pgmLayer.MixOff(duration);
                        }
                        // Transition with pixel space.
                        else {
                            // In a preview space the layer is hidden, moved to the matching
                            // program space and mixed on; without a mapping it simply stays
                            // hidden.
                            pgmLayer.IsVisible = false;

                            // Get preview to program pixel space ID
                            PixelSpace previewPixelSpace = PreviewPixelSpaces.GetProgramPixelSpace(currPixelSpace.ID);
                            if (previewPixelSpace != null) {
                                pgmLayer.ApplyPixelSpace(previewPixelSpace);
                                pgmLayer.ApplyBorderSettings(true);
                                pgmLayer.MixOn(duration);
                            }
                        }
                    }
                    else {
                        // A non-1.0 scale means the program layer is currently sitting in a
                        // preview pixel space, so the transition grows it to full program instead
                        // of mixing it off.
                        if (pgmLayer.PixelSpace.Scale != 1.0F) {
                            // If we are changing the pixel space, we can avoid popping if we perform the switch on other threads, so I've
                            // tested this out and it works well:
                            System.Threading.WaitCallback switchVIPixelSpace = null;
                            // Both layers are hidden before the switch so neither shows while the
                            // program layer's pixel space changes.
                            pvwLayer.IsVisible = false;
                            pgmLayer.IsVisible = false;

                            // As soon as the "off" is completed, we must popup the preview - the preview layer settings should be the same
                            // (except for the scale)
                            // We need to change the Program's properties and the preview layer's properties (too)
                            var origPs = pgmLayer.PixelSpace;
                            var newPs = PreviewPixelSpaces.GetProgramPixelSpace(pgmLayer.PixelSpace.ID);
                            if (newPs != null)
                            {
                                if (switchVIPixelSpace == null)
                                {
                                    // Runs on a thread-pool thread so the wait below does not
                                    // block the caller. The program layer is mixed up into the
                                    // program pixel space first, and only after the mix ends is
                                    // the preview layer given the old preview space and brought
                                    // back, so the preview never shows on top mid-mix.
                                    switchVIPixelSpace = (state) =>
                                    {
                                        pgmLayer.ApplyPixelSpace(newPs);
                                        pgmLayer.ApplyBorderSettings(true);
                                        // The Program Layer must now stay on, mixing it's way out to full program.
                                        pgmLayer.MixOn(duration);
                                        // Polls every 60 ms until the mix finishes; if IsMixing
                                        // never clears, this worker thread never ends.
                                        while (pgmLayer.IsMixing)
                                        {
                                            System.Threading.Thread.Sleep(60);
                                        }

                                        // The preview layer takes the pixel space the program
                                        // layer had before the switch, with the program's still or
                                        // source and key frame, so both layers end in matching
                                        // state.
                                        pvwLayer.ApplyPixelSpace(origPs);
                                        if (!string.IsNullOrEmpty(pgmLayer.LoadedStill))
                                        {
                                            pvwLayer.LoadStill(pgmLayer.LoadedStill);
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(pgmLayer.CurSource))
                                            {
                                                this.SelectSource(pgmLayer.CurSource, pvwLayer);
                                            }
                                        }

                                        pvwLayer.ApplyKeyFrame(pgmLayer.KeyFrame);
                                        pvwLayer.ApplyBorderSettings(true);

                                        // This makes the process seamless (so you don't see the preview live VI popup)
                                        pvwLayer.IsVisible = true;
                                        return;

                                    };
                                }

                                System.Threading.ThreadPool.QueueUserWorkItem(switchVIPixelSpace);
                            }
                        }
                        else {
                            // Previously, sequenced the following: take pgm off, on transition completion, code will take preview off, then
                            // move the pgm layer back up and apply the preview layer config to the live layer.

                            // Now, since we are transitioning out, we should expect that the preview layer's pixel space will be the
                            // same as last on from the /LiveOn/ PGM command.  In other words, the LayerLive must have been
                            // executed from inside the preview IF we are seeing it from the preview layer...
                            // Test whether a preview pixel space for this layer's program pixel space exists or not (meaning
                            // the source has to provide enough to know that it is indeed being shown in the preview layer).
                            PixelSpace previewPixelSpace = GetPreviewPixelSpace(currPixelSpace.ID);

                            if (previewPixelSpace != null) {
                                // The handler is attached before MixOff so it is registered when
                                // MadeInVisible fires at the end of the mix.
                                pgmLayer.MadeInVisible += layerTransOffComplete;
                            }

                            pgmLayer.MixOff(duration);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the end of a mix-off started by LiveTrans. It detaches itself first so it runs
        /// only once per MixOff. If the preview layer is up, the program layer takes over the
        /// preview's content and mixes back on, and the preview gets the program's old still or
        /// source and key frame back in the preview space.
        /// </summary>
        void layerTransOffComplete(object sender, EventArgs e) {
            LayerBase lyrBase = (LayerBase)sender;

            // Remove self from the event
            lyrBase.MadeInVisible -= layerTransOffComplete;

            // Get preview to program pixel space
            PixelSpace pgmPS = GetPreviewPixelSpace(lyrBase.PixelSpace.ID);
            // With no preview space mapped for the layer's current space there is nothing to swap,
            // so the layer is left off.
            if (pgmPS == null) {
                return;
            }

            LayerBase prevLayer = lyrBase.PreviewLayer;
            if (prevLayer != null && prevLayer.IsVisible) {
                string oldStill = lyrBase.LoadedStill;
                string oldSrc = lyrBase.CurSource;
                // The key frame is copied before the program layer is changed, because the preview
                // layer is restored from it afterwards.
                KeyFrame kf = new KeyFrame(lyrBase.KeyFrame);

                // Move the live layer off the screen
                lyrBase.IsVisible = false;

                // Apply the preview layer to the live layer
                // Need to load still here, at least, if that's what the PVW was for - simply selecting sources
                // wouldn't replicate the rendering... 
                if (!string.IsNullOrEmpty(prevLayer.LoadedStill))
                {
                    lyrBase.LoadStill(prevLayer.LoadedStill);
                    // Image rendering requires at least one frame to draw, no matter the size.
                    while (!DataIOProcessor.IsIdle)
                    {
                        System.Threading.Thread.Sleep(16);
                    }
                }
                else if (!string.IsNullOrEmpty(prevLayer.CurSource) && lyrBase.CurSource != prevLayer.CurSource)
                {
                    this.SelectSource(prevLayer.CurSource, lyrBase);
                }

                lyrBase.ApplyKeyFrame(prevLayer.KeyFrame);
                lyrBase.ApplyBorderSettings(true);

                // Fade back up to the on position
                lyrBase.MixOn(60);

                // Apply the preview layer specs back to the preview layer - for if we are SYNCED (meaning it's preview type),
                prevLayer.IsVisible = false;
                // Better to double check in case of error
                if (!object.ReferenceEquals(prevLayer.PixelSpace, pgmPS)) {
                    prevLayer.ApplyPixelSpace(pgmPS);
                }

                if (!string.IsNullOrEmpty(oldStill))
                {
                    prevLayer.LoadStill(oldStill);
                }
                else
                {
                    SelectSource(oldSrc, prevLayer);
                }
                prevLayer.ApplyKeyFrame(kf);
                prevLayer.ApplyBorderSettings(true);
                prevLayer.IsVisible = true;
                return;
            }

            // NOTE: Since when we do a transition off, the preview layer is up (hiding us), we need to make sure we make the preview
            // layer invis, move the live layer up (applying PGM pixel space), then apply the preview pixel space to the preview layer
            // Test this case here... since we cannot assume that everything works this way...
            PixelSpace progPs = GetPreviewPixelSpace(lyrBase.PixelSpace.ID);
            if (progPs != null) {
                lyrBase.IsVisible = false;
                lyrBase.ApplyPixelSpace(progPs);
                lyrBase.ApplyBorderSettings(true);
                lyrBase.IsVisible = true;
            }
        }

        /// <summary>
        /// Run the specified effect on the specified layer.
        /// </summary>
        /// <param name="effectID"></param>
        /// <param name="layerID"></param>
        public virtual void RunEffect(int effectID, int layerID) {
            // Layers are looked up by indexer on the hardware list; an unknown ID must yield null
            // for the guard to apply.
            LayerBase layer = this.hal.Layers[layerID];
            if (layer == null) {
                return;
            }
            Effect e = Effects[effectID];
            layer.Effect = e;
            layer.RunEffectOn(e);
        }

        /// <summary>
        /// Cancels any effect that was being run on the
        /// specified layer.
        /// </summary>
        /// <param name="layerID"></param>
        public virtual void CancelEffect(int layerID) {
            LayerBase layer = this.hal.Layers[layerID];
            if (layer == null) {
                return;
            }
            layer.Effect = null;
        }

        /// <summary>
        /// Effect functions
        /// </summary>
        /// <param name="effectID"></param>
        /// <returns></returns>
        public virtual Effect GetEffect(int effectID) {
            return Effects[effectID];
        }

        public virtual Effect GetEffectByIndex(int index) {
            return (Effect)Effects.GetByIndex(index);
        }

        public virtual void RemoveEffect(int effectID) {
            Effects.Remove(effectID);
            PerformDataObjectChanged(DataTypes.Effects);
        }

        public virtual int GetEffectCount() {
            return Effects.Count;
        }

        public virtual void SetEffect(Effect effect) {
            Effects.Add(effect.ID, effect);
            PerformDataObjectChanged(DataTypes.Effects);
        }

        public virtual void AddEffect(Effect effect) {
            Effects.Add(effect.ID, effect);
            PerformDataObjectChanged(DataTypes.Effects);
        }

        public virtual void AddEffect(int id, Effect effect) {
            if (effect == null) {
                return;
            }
            // A negative id keeps the effect's own ID instead of overwriting it.
            if (id < 0) {
                // Invalid id - add with the effect's own ID instead
                AddEffect(effect);
                return;
            }
            effect.ID = id;
            Effects.Add(id, effect);
            PerformDataObjectChanged(DataTypes.Effects);
        }

        public virtual void ClearEffects() {
            Effects.Clear();
            PerformDataObjectChanged(DataTypes.Effects);
        }

        #endregion

        /// <summary>
        /// Gets a list of input format names (of all configuration formats).
        /// </summary>
        /// <returns></returns>
        public ArrayList GetFactoryInputFormatNames() {
            ArrayList strs = new ArrayList();
            foreach (VideoFormat f in this.FactoryFormats) {
                strs.Add(f.Name);
            }
            return strs;
        }

        /// <summary>
        /// Gets a list of output format names (of all output configuration configurations).
        /// </summary>
        /// <returns></returns>
        public ArrayList GetFactoryOutputFormatNames() {
            ArrayList strs = new ArrayList();
            foreach (OutputConfig f in this.FactoryOutputFormats) {
                strs.Add(f.Name);
            }
            return strs;
        }

        public virtual bool IsGenlocked { get { return hal.IsGenlocked; } }
        public virtual bool IsGenlockEnabled { get { return hal.IsGenlockEnabled; } set { hal.IsGenlockEnabled = value; } }

        public virtual FieldRate VIFieldRate { get { return ConfigFile.FieldRate; } set { ConfigFile.FieldRate = value; } }
        public virtual int GetHeight() { return ConfigFile.Height; }
        public virtual int GetWidth() { return hal.GetVIWidth(); }

        #region PixelSpace functions

        /// <summary>
        /// Copies a PixelSpace to the specified ID.
        /// </summary>
        /// <param name="pixelSpaceID"></param>
        /// <param name="ps"></param>
        public virtual void ApplyPixelSpace(int pixelSpaceID, PixelSpace ps) {
            ps.ID = pixelSpaceID;
            SetPixelSpace(ps);
        }

        /// <summary>
        /// Gets a count of the number of pixel spaces.
        /// </summary>
        /// <returns></returns>
        public virtual int GetPixelSpaceCount() {
            return PixelSpaces.Count;
        }

        /// <summary>
        /// Gets the pixel space by ID.
        /// </summary>
        /// <param name="id">Pixel space ID.</param>
        /// <returns></returns>
        public virtual PixelSpace GetPixelSpace(int id) {
            return PixelSpaces[id];
        }

        /// <summary>
        /// Gets the pixel space by index into the backing sorted list.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public virtual PixelSpace GetPixelSpaceByIndex(int index) {
            return PixelSpaces.GetByIndex(index);
        }

        /// <summary>
        /// Adds the pixel space.
        /// NOTE - Uses the PixelSpace.ID property when adding
        /// </summary>
        /// <param name="ps">Pixel Space.</param>
        public virtual void AddPixelSpace(PixelSpace ps) {
            SetPixelSpace(ps);
        }

        /// <summary>
        /// Adds the pixel space with the specified id.
        /// NOTE - This overrides the 'ID' property of the PixelSpace
        /// </summary>
        /// <param name="id">Pixel space id.</param>
        /// <param name="ps">Pixel space.</param>
        public virtual void AddPixelSpace(int id, PixelSpace ps) {
            ps.ID = id;
            SetPixelSpace(ps);
        }

        /// <summary>
        /// Sets the pixel space with the specified id.
        /// </summary>
        /// <param name="ps">Pixel space.</param>
        public virtual void SetPixelSpace(PixelSpace ps) {
            if (ps == null) {
                return;
            }
            ArrayList sparesLayers = new ArrayList();
            // Layers are collected only when an existing pixel space is being replaced, so only
            // those layers get their key frames reapplied below.
            if (PixelSpaces[ps.ID] != null) {
                foreach (LayerBase lyr in hal.Layers) {
                    if (lyr.PixelSpace != null) {
                        if (lyr.PixelSpace.ID == ps.ID) {
                            sparesLayers.Add(lyr);
                        }
                    }
                }
            }

            PixelSpaces.Add(ps.ID, ps);

            // reapply any layers that used pixel spaces that got changed just now
            // NOTE: As of X20, spider keyframe is dependent on CHD settings, so to force an update for
            // all impacted pixel spaces,reapply theirkeyframes.
            foreach (LayerBase lyr in sparesLayers)
            {
                // Key frames are reapplied after the new space is stored, since the key frame
                // depends on the pixel space settings.
                lyr.ApplyKeyFrame(lyr.KeyFrame);
            }

            // Check the VI height
            this.checkVIHeight();

            this.OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Removes the pixel space with the specified id.
        /// </summary>
        /// <param name="id">Pixel space ID.</param>
        public virtual void RemovePixelSpace(int id) {
            PixelSpaces.Remove(id);
            // Removing a pixel space drops its mapping both as a program key and as a preview
            // value; only the first matching value is removed.
            if (previewPixelSpaces.ContainsKey(id)) {
                previewPixelSpaces.Remove(id);
            }
            if (previewPixelSpaces.ContainsValue(id)) {
                int i = previewPixelSpaces.IndexOfValue(id);
                previewPixelSpaces.RemoveAt(i);
            }

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Assigns the preview pixel space.
        /// </summary>
        /// <param name="programID">Finished program/pixel space id.</param>
        /// <param name="previewID">Preview pixel space id.</param>
        public virtual void AssignPreviewPixelSpace(int programID, int previewID) {
            PreviewPixelSpaces.Add(programID, previewID);

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Removes a preview pixel space assignment.
        /// </summary>
        /// <param name="programID">Program pixel space id.</param>
        public virtual void RemovePreviewPixelSpaceAssignment(int programID) {
            PreviewPixelSpaces.Remove(programID);

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Removes the preview pixel space assignments.
        /// </summary>
        public virtual void RemoveAllPreviewPixelSpaceAssignments() {
            PreviewPixelSpaces.Clear();

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Removes all preveiw pixel spaces from the list of pixel spaces.
        /// </summary>
        public virtual void RemovePreviewPixelSpaces() {
            ArrayList psRemove = new ArrayList();
            foreach (PixelSpace ps in PixelSpaces) {
                // Every space with scale other than 1.0 counts as a preview space; their
                // program-to-preview mappings are left in place.
                if (ps.Scale != 1.0F) {
                    psRemove.Add(ps);
                }
            }
            foreach (PixelSpace ps in psRemove) {
                PixelSpaces.Remove(ps.ID);
            }

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Adds the preview pixel space.
        /// </summary>
        /// <param name="previewID">Preview pixel space ID.</param>
        /// <param name="programID">Program pixel space ID.</param>
        /// <param name="ps">Pixel space information.</param>
        public virtual void AddPreviewPixelSpace(int previewID, int programID, PixelSpace ps) {
            if (ps == null) {
                return;
            }
            PixelSpace programPixelSpace = GetPixelSpace(programID);
            if (programPixelSpace == null) {
                return;
            }
            // Calculate the proper scale
            ps.Scale = (float)ps.Rect.Width / (float)programPixelSpace.Rect.Width;

            // Swap the background still names - anti-key
            ps.LastBackgroundStill = programPixelSpace.NextBackgroundStill;
            ps.NextBackgroundStill = programPixelSpace.LastBackgroundStill;

            if (ps.Scale == 1.0F) {
                // Sanity check - if scale is exactly 1, we need to draw a transparent
                // border around the pixel space so it is not confused as meaning fullframe.
                // Set our scale down so that we can draw a border.
                ps.Scale = 0.99F;
            }

            // Adjust the pixel space height/width proportionally (to make a transparent border)
            ps.Rect.Height = (int)Math.Round(programPixelSpace.Rect.Height * ps.Scale);
            // Any earlier preview assigned to this program is dropped first so the Add below does
            // not meet an existing key; the old preview pixel space itself stays in PixelSpaces.
            if (previewPixelSpaces.ContainsKey(programID)) {
                previewPixelSpaces.Remove(programID);
            }

            ps.ID = previewID;
            PixelSpaces.Add(previewID, ps);

            // The map is keyed by program ID with the preview ID as value; GetProgramPixelSpace
            // and ContainsValue look up in the reverse direction.
            PreviewPixelSpaces.Add(programID, previewID);

            OnPixelSpacesChanged();

            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        #endregion
        #endregion
    }
}
