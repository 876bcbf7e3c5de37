using System;
using System.Collections;
using System.Collections.Generic;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Extensions;
using Vista.Peripherals.Routers;
using Vista.Peripherals.MachineControl;

namespace Vista.SystemManager
{
    public partial class SystemMgr : MarshalByRefObject
    {
        public virtual void ClearPixelSpaces()
        {
            PreviewPixelSpaces.Clear();
            PixelSpaces.Clear();
            OnPixelSpacesChanged();
            PerformDataObjectChanged(DataTypes.PixelSpaces);
        }

        /// <summary>
        /// Reverse lookup: finds the program pixel space whose mapped preview ID equals previewID.
        /// Returns null when no program space maps to it. If several program spaces share that
        /// preview ID, the first one by index wins.
        /// </summary>
        public virtual PixelSpace GetProgramPixelSpace(int previewID)
        {
            //see if this preview pixel space is associated with any program pixel spaces

            if (PreviewPixelSpaces.ContainsValue(previewID))
            {
                int index = PreviewPixelSpaces.IndexOfValue(previewID);

                int programID = (int)(PreviewPixelSpaces.GetKey(index));

                return GetPixelSpace(programID);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Forward lookup from a program ID to its preview ID, then fetches that space from
        /// PixelSpaces. There is no existence check here, so the lookup's own behavior decides what
        /// happens with an unmapped program ID.
        /// </summary>
        public virtual PixelSpace GetPreviewPixelSpace(int programID)
        {
            int previewID = PreviewPixelSpaces[programID];

            return PixelSpaces[previewID] as PixelSpace;
        }

        private void checkVIHeight()
        {
            checkVIHeight(false);
        }

        /// <summary>
        /// The auto-select flag and userMode are relayed to the HAL together every time. userMode
        /// is always the inverse of AutoSelectHeight.
        /// </summary>
        private void checkVIHeight(bool enforce)
        {
            if (hal != null)
            {
                bool userMode = !configFile.AutoSelectHeight;

                //always relay the auto-select status to the HAL, every
                //time the configuration is loaded

                hal.SetVIHeight(userMode, configFile.Height, configFile.AutoSelectHeight, enforce);
            }
        }

        public virtual void OnPixelSpacesChanged()
        {
            if (PixelSpacesChanged != null)
            {
                PixelSpacesChanged(null, EventArgs.Empty);
            }
        }

        public virtual bool FrameGroupContainsStereoPixelSpaces(Int32 renewalMasterFrameID)
        {
            foreach (PixelSpace ps in PixelSpaces)
            {
                if (ps.RenewMasterFrameID == renewalMasterFrameID && ps.SSOMode1)
                {
                    return true;
                }
            }

            return false;
        }

        public virtual void LoadBackgroundImage(MixerBus bus, int pixelSpaceID, string fileName)
        {
            if (backgroundImageMixer == null)
            {
                return;
            }
            backgroundImageMixer.LoadImage(bus, pixelSpaceID, fileName);
        }

        public virtual void TransitionToBackgroundImage(int pixelSpaceID)
        {
            TransitionBackground(30);
        }

        public virtual void TransitionBackground(int duration)
        {
            if (backgroundImageMixer == null)
            {
                return;
            }

            backgroundImageMixer.AutoTrans(duration);
        }

        /// <summary>
        /// Only acts on the Virtual HAL type. If the frame list is still empty after Load, a single
        /// Spyder_344 frame is added at ID 0, so the virtual HAL always has at least one frame to
        /// populate from.
        /// </summary>
        public virtual void CreateDemoHALFromConfiguration()
        {
            if (configFile.HalType != HardwareType.Virtual)
            {
                return;
            }

            if (FrameConfigs.Count == 0)
            {
                Load();
                if (FrameConfigs.Count == 0)
                {
                    //if the configuration file is default, build a single spyder
                    FrameConfig config = new FrameConfig();
                    config.Model = SpyderModels.Spyder_344;
                    AddFrameConfig(0, config);
                }
            }

            //populate a virtual hal
            hal.DemoPopulateFromFrameConfigs();

            AppInit();
        }

        /// <summary>
        /// Always replaces all routers with one virtual router at ID 0. The count argument is not
        /// used.
        /// </summary>
        public virtual void CreateDemoRouters(int count)
        {
            if (routerHAL != null)
            {
                routerHAL.ClearRouters();
                routerHAL.AddRouter(0, "virtual");
            }
        }

        public virtual void CreateDemoSourceMachines()
        {
            if (machineHAL != null)
            {
                machineHAL.ClearMachines();

                machineHAL.AddMachine(0, "virtual");
                machineHAL.AddMachine(1, "virtual");
                machineHAL.AddMachine(2, "virtual");
            }
        }

        public virtual bool SwitchToLayer(Int32 upstreamRouterID, Int32 routerInput, Int32 inputConfigID, LayerBase layer)
        {
            Source source = new Source(String.Empty, inputConfigID, upstreamRouterID, routerInput);
            return SwitchToLayer(source, layer);
        }

        /// <summary>
        /// Returns false when the layer, the router HAL or the source is missing, or when no
        /// crosspoint path exists. Returns true without switching anything for a source with
        /// RouterID -1 and for preview layers on a Spyder frame, which counts those cases as
        /// handled rather than failed.
        /// </summary>
        public virtual bool SwitchToLayer(Source source, LayerBase layer)
        {
            if (layer == null || routerHAL == null || source == null)
            {
                return false;
            }

            //check any factors that cause SwitchToLayer to simply return

            if (source.RouterID == -1)
            {
                return true;
            }

            FrameConfig fc = layer.FrameConfig;

            if (fc != null && fc.Model.IsSpyderFrame() && layer.IsPreviewLayer)
            {
                return true;
            }

            //lock the method to ensure that cross point auto-path calculation and switchig remains intact
            lock (routerCascadeSwitchLock)
            {
                IList<RouterCrosspoint> patch = RouterPatchHelper.FindAvailableCrosspointPath(this, source, layer.ActiveBus, layer.LayerID);

                if (patch == null || patch.Count == 0)
                {
                    //patch not available
                    String message = String.Format("No routing path available to patch layer {0} to input {1} on router ID {2}", layer.LayerID - 1, source.RouterInput + 1, source.RouterID);
                    TraceQueue.Trace(message, TracingLevel.Warning, this);
                    return false;
                }

                // Crosspoints are set in the order the path helper returns them. A throw partway
                // through leaves the earlier crosspoints already switched.
                foreach (RouterCrosspoint crosspoint in patch)
                {
                    routerHAL.SetOutputStatus(crosspoint.RouterID, crosspoint.Output, crosspoint.Input);
                }

                return true;

            } //end of lock statement
        }

        public virtual void Switch(int routerID, int output, int input)
        {
            if (RouterHAL != null)
            {
                try
                {
                    RouterHAL.SetOutputStatus(routerID, output, input);
                }
                catch
                {
                    TraceQueue.Trace("Exception accessing Router HAL", TracingLevel.Error, this);
                }
            }
        }

        public virtual void Switch(RouterSalvo salvo)
        {
            if (RouterHAL != null && salvo != null)
            {
                try
                {
                    routerHAL.SetSalvoStatus(salvo);
                }
                catch
                {
                    TraceQueue.Trace("Exception accessing Router HAL", TracingLevel.Error, this);
                }
            }
        }

        public virtual ArrayList GetRouterTypes()
        {
            ArrayList ar = new ArrayList();

            if (routerHAL != null)
            {
                foreach (string s in routerHAL.GetRouterTypes())
                {
                    ar.Add(s);
                }
            }

            return ar;
        }

        public virtual int GetRouterOutput(int id, int output)
        {
            if (routerHAL != null)
            {
                if (routerHAL.QueryOutput(id, output))
                {
                    return routerHAL.GetOutputStatus(id, output);
                }
            }

            return -1;
        }

        public virtual int[] GetRouterOutputs(int id)
        {
            if (routerHAL != null)
            {
                return routerHAL.GetOutputs(id);
            }

            return null;
        }

        public virtual bool QueryRouterOutputs(int id)
        {
            return (routerHAL != null && routerHAL.QueryOutputs(id));
        }

        public virtual bool AddRouters(List<RouterData> RouterDataArray)
        {
            if (routerHAL != null && RouterDataArray != null)
            {
                if (routerHAL.AddRouters(RouterDataArray.ToArray()))
                {
                    PerformDataObjectChanged(DataTypes.Routers);
                    return true;
                }
            }
            return false;
        }

        public virtual List<RouterData> GetRouters()
        {
            if (routerHAL == null)
            {
                return null;
            }
            return new List<RouterData>(routerHAL.GetRouters());
        }

        public virtual void RemoveRouter(int id)
        {
            if (routerHAL != null)
            {
                routerHAL.RemoveRouter(id);
                PerformDataObjectChanged(DataTypes.Routers);
            }
        }

        public virtual ArrayList GetPlayItemNames()
        {
            ArrayList ar = new ArrayList();

            foreach (PlayItem playItem in PlayItems)
            {
                ar.Add(playItem.Name);
            }

            return ar;
        }

        public virtual PlayItem GetPlayItem(int id)
        {
            return PlayItems[id];
        }

        public virtual int GetPlayItemCount()
        {
            return PlayItems.Count;
        }

        /// <summary>
        /// The item and its DDR registers are removed under the register map lock, so a reader
        /// holding that lock never sees a register that points at a missing play item.
        /// </summary>
        public virtual void RemovePlayItem(int id)
        {
            lock (regDataMap.SyncRoot)
            {
                PlayItems.Remove(id);
                regDataMap.RemoveRegistersByLookupID(RegTypes.DDR, id);
            }
            PerformDataObjectChanged(DataTypes.PlayItems);
        }

        /// <summary>
        /// Adding an ID that already exists goes to the collection's Add, which decides whether
        /// that throws or overwrites. The DDR register for this ID is renamed to match the item's
        /// name.
        /// </summary>
        public virtual void AddPlayItem(PlayItem playItem)
        {
            if (playItem != null)
            {
                lock (regDataMap.SyncRoot)
                {
                    playItems.Add(playItem.ID, playItem);

                    regDataMap.RenameRegister(RegTypes.DDR, playItem.ID, playItem.Name);
                }
                PerformDataObjectChanged(DataTypes.PlayItems);
            }
        }

        public virtual void AddMachine(String type, Int32 Port)
        {
            if (machineHAL != null)
            {
                machineHAL.AddMachine(Port, type);

                PerformDataObjectChanged(DataTypes.DDRs);
            }
        }

        public virtual void DeleteMachine(Int32 Port)
        {
            if (machineHAL != null)
            {
                machineHAL.RemoveMachine(Port);

                PerformDataObjectChanged(DataTypes.DDRs);
            }
        }

        public virtual void Play(PlayItem pi)
        {
            if (machineHAL != null && pi != null)
            {
                machineHAL.Play(new PlayItem[] { pi });
            }
        }

        public virtual void Play(ArrayList playItems)
        {
            if (machineHAL != null && playItems != null)
            {
                machineHAL.Play((PlayItem[])playItems.ToArray(typeof(PlayItem)));
            }
        }

        public virtual void Cue(PlayItem pi)
        {
            if (machineHAL != null && pi != null)
            {
                machineHAL.Cue(new PlayItem[] { pi });
            }
        }

        public virtual void Cue(ArrayList playItems)
        {
            if (machineHAL != null && playItems != null)
            {
                machineHAL.Cue((PlayItem[])playItems.ToArray(typeof(PlayItem)));
            }
        }

        public virtual void Stop(PlayItem pi)
        {
            if (machineHAL != null && pi != null)
            {
                machineHAL.Stop(new PlayItem[] { pi });
            }
        }

        public virtual void Stop(ArrayList playItems)
        {
            if (machineHAL != null && playItems != null)
            {
                machineHAL.Stop((PlayItem[])playItems.ToArray(typeof(PlayItem)));
            }
        }

        public virtual void CueLoop(PlayItem pi)
        {
            if (machineHAL != null && pi != null)
            {
                machineHAL.CueLoop(new PlayItem[] { pi });
            }
        }

        public virtual void CueLoop(ArrayList playItems)
        {
            if (machineHAL != null && playItems != null)
            {
                machineHAL.CueLoop((PlayItem[])playItems.ToArray(typeof(PlayItem)));
            }
        }

        public virtual void PlayLoop(PlayItem pi)
        {
            if (machineHAL != null && pi != null)
            {
                machineHAL.PlayLoop(new PlayItem[] { pi });
            }
        }

        public virtual void PlayLoop(ArrayList playItems)
        {
            if (machineHAL != null && playItems != null)
            {
                machineHAL.PlayLoop((PlayItem[])playItems.ToArray(typeof(PlayItem)));
            }
        }

        /// <summary>
        /// Items are cleared before the lock is taken. Automap then rebuilds the DDR registers from
        /// the now-empty collection.
        /// </summary>
        public virtual void ClearPlayItems()
        {
            PlayItems.Clear();
            lock (regDataMap.SyncRoot)
            {
                this.regDataMap.Automap(this, RegTypes.DDR);
            }
            PerformDataObjectChanged(DataTypes.PlayItems);
        }

        public MachineHAL GetMachineHAL()
        {
            return machineHAL;
        }

        /// <summary>
        /// Creates the preset at presetID if it does not exist, then captures the current state
        /// into it and notifies clients. Returns null only when there is no preset collection.
        /// </summary>
        public virtual BasicPreset LearnBasicPreset(int presetID)
        {
            if (BasicPresets == null)
            {
                return null;
            }

            BasicPreset preset = BasicPresets[presetID];
            if (preset == null)
            {
                AddBasicPreset(presetID, new BasicPreset(this));
                preset = BasicPresets[presetID];
            }

            preset.LearnPreset(this);

            PerformDataObjectChanged(DataTypes.BasicPresets);

            return preset;
        }

        /// <summary>
        /// Adds a new preset under key -1 without calling LearnPreset, so it holds whatever the
        /// BasicPreset constructor captured.
        /// </summary>
        public virtual BasicPreset LearnBasicPreset()
        {
            if (BasicPresets == null)
            {
                return null;
            }

            BasicPreset preset = new BasicPreset(this);
            basicPresets.Add(-1, preset);

            PerformDataObjectChanged(DataTypes.BasicPresets);

            return preset;
        }

        public virtual void ApplyBasicPreset(int presetID, int dur)
        {
            if (BasicPresets == null)
            {
                return;
            }

            BasicPreset preset = BasicPresets[presetID];
            if (preset == null)
            {
                return;
            }
            preset.ApplyPreset(this, dur);
        }

        public virtual void ApplyBasicPreset(int presetID, int dur, UInt64 mask)
        {
            if (BasicPresets == null)
            {
                return;
            }

            BasicPreset preset = BasicPresets[presetID];
            if (preset == null)
            {
                return;
            }

            preset.ApplyPreset(this, dur, mask);
        }


        /// <summary>
        /// Clears the current presets before copying, so the result holds only the presets passed
        /// in.
        /// </summary>
        public virtual void ApplyBasicPresets(BasicPresetSortedList presets)
        {
            if (presets == null || BasicPresets == null)
            {
                return;
            }

            BasicPresets.Clear();
            BasicPresets.CopyFrom(presets);

            PerformDataObjectChanged(DataTypes.BasicPresets);
        }

        public virtual void RemoveBasicPreset(int presetID)
        {
            if (BasicPresets == null)
            {
                return;
            }

            BasicPresets.Remove(presetID);
            PerformDataObjectChanged(DataTypes.BasicPresets);
        }

        public virtual BasicPreset GetBasicPreset(int presetID)
        {
            return BasicPresets[presetID];
        }

        public virtual void AddBasicPreset(int id, BasicPreset bp)
        {
            BasicPresets.Add(id, bp);
            PerformDataObjectChanged(DataTypes.BasicPresets);
        }

        public virtual void ClearBasicPresets()
        {
            BasicPresets.Clear();
            PerformDataObjectChanged(DataTypes.BasicPresets);
        }

        public virtual Int32 GetBasicPresetCount()
        {
            return BasicPresets.Count;
        }

        #region Treatment Senders

        public virtual int GetTreatmentCount()
        {
            return Treatments.Count;
        }

        public virtual Treatment GetTreatment(int id)
        {
            return Treatments[id];
        }

        public virtual void RemoveTreatment(int id)
        {
            lock (regDataMap.SyncRoot)
            {
                Treatments.Remove(id);
                regDataMap.RemoveRegistersByLookupID(RegTypes.Treat, id);
            }
            PerformDataObjectChanged(DataTypes.Treatments);
        }

        public virtual void ClearTreatments()
        {
            Treatments.Clear();
            lock (regDataMap.SyncRoot)
            {
                regDataMap.Automap(this, RegTypes.Treat);
            }
            PerformDataObjectChanged(DataTypes.Treatments);
        }

        public virtual Treatment GetTreatmentByIndex(int index)
        {
            return Treatments.GetByIndex(index);
        }

        /// <summary>
        /// Background layers are never changed. A visible layer whose pixel space scale is exactly
        /// 1.0 morphs over the treatment's keyframe duration. Every other layer gets the new
        /// keyframe applied directly. The keyframe is copied first, so the layer's current keyframe
        /// is not changed by the treatment itself.
        /// </summary>
        public virtual void ApplyTreatment(MixerBus bus, int layerID, int treatmentID, bool updateElement)
        {
            LayerBase layer = GetLayer(bus, layerID);
            Treatment treatment = GetTreatment(treatmentID);

            if (layer == null || treatment == null || layer.IsBackground)
            {
                return;
            }

			if (layer.IsVisible && layer.PixelSpace != null && layer.PixelSpace.Scale == 1.0f)
            {
                KeyFrame kfTarget = new KeyFrame(layer.KeyFrame);

                treatment.ApplyTreatment(kfTarget);
                layer.MorphToKeyFrame(kfTarget, kfTarget.Duration, updateElement);

                if (updateElement)
                {
                    PerformScriptModified(layer.LastScript, true);
                }
            }
            else
            {
                //just apply treatment
                KeyFrame kfTarget = new KeyFrame(layer.KeyFrame);
                treatment.ApplyTreatment(kfTarget);

                ApplyKeyFrame(layer, kfTarget, updateElement);
            }
        }

        public virtual void ApplyTreatment(MixerBus bus, List<int> layerIDs, int treatmentID, bool updateElements)
        {
            foreach (Int32 id in layerIDs)
            {
                ApplyTreatment(bus, id, treatmentID, updateElements);
            }
        }

        /// <summary>
        /// A treatment built from an empty keyframe, with position and size mixing turned off, is
        /// applied in place to each layer's own keyframe. Layer IDs that do not resolve are
        /// skipped.
        /// </summary>
        public virtual void ClearTreatment(MixerBus bus, List<int> layerIDs, bool updateElement)
        {
            Treatment t = new Treatment(new KeyFrame());

            //turn off all attribute mixing to clear the treatment
            t.PositionActive = false;
            t.SizeActive = false;

            foreach (Int32 id in layerIDs)
            {
                LayerBase layer = GetLayer(bus, id);
                if (layer != null)
                {
                    t.ApplyTreatment(layer.KeyFrame);
                    ApplyKeyFrame(layer, layer.KeyFrame, updateElement);
                }
            }
        }

        /// <summary>
        /// The treatment's ID is overwritten with treatmentID before it is stored. An existing
        /// register with the same lookup ID is renamed in place. Otherwise a new register is added
        /// at a free slot, or at treatment.Index when that is zero or more.
        /// </summary>
        public virtual void AddTreatment(int treatmentID, Treatment treatment)
        {
            treatment.ID = treatmentID;
            Treatments.Add(treatmentID, treatment);

            if (regDataMap != null)
            {
                lock (regDataMap.SyncRoot)
                {
                    SortedList l = regDataMap.GetRegisterList(RegTypes.Treat);

                    bool foundit = false;
                    foreach (Register r in l.Values)
                    {
                        if (r.LookupID == treatment.ID)
                        {
                            if (r.Name != treatment.Name)
                            {
                                r.Name = treatment.Name;
                            }
                            foundit = true;
                        }
                    }

                    if (!foundit)
                    {
                        // Find a free id by default, unless it's been specified.
                        int regID = regDataMap.GetFreeID(l);
                        if (treatment.Index >= 0)
                        {
                            regID = treatment.Index;
                        }
                        // Since treatment.ID was just set to treatmentID, both branches yield the
                        // same value.
                        int lookupID = treatmentID >= 0 ? treatmentID : treatment.ID;
                        regDataMap.AddRegister(RegTypes.Treat, regID, new Register(RegTypes.Treat, (Int32)lookupID, treatment.Name));
                    }
                }
            }
            PerformDataObjectChanged(DataTypes.Treatments);
        }

        public virtual Treatment GetTreatmentFromLayer(MixerBus bus, int layerID)
        {
            LayerBase layer = GetLayer(bus, layerID);
            if (layer != null && !layer.IsBackground)
            {
                Treatment t = new Treatment(layer.KeyFrame);
                return t;
            }

            return null;
        }

        #endregion

        public virtual void SetTreatmentDefault(int treatmentID)
        {
            Treatments.DefaultTreatmentID = treatmentID;
            PerformDataObjectChanged(DataTypes.Treatments);
        }

        /// <summary>
        /// Any running interface is shut down before a new one starts. If startup throws, it
        /// returns false and remotingInterface still refers to the object that failed to start.
        /// </summary>
        public virtual bool StartupRemotingInterface()
        {
            ShutdownRemotingInterface();

            try
            {
                remotingInterface = new ServerRemotingInterface(this);
                remotingInterface.Startup();
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Error Starting up Remoting Interface: " + e.Message, TracingLevel.Error, this);
                return false;
            }

            return true;
        }

        /// <summary>
        /// remotingInterface is cleared only after a successful shutdown. If shutdown throws, the
        /// reference is kept.
        /// </summary>
        public virtual void ShutdownRemotingInterface()
        {
            if (remotingInterface == null)
                return;
            try
            {
                remotingInterface.Shutdown();
                remotingInterface = null;
            }
            catch
            {
                TraceQueue.Trace("Error Shutting down remoting interface", TracingLevel.Error, this);
            }
        }

        ///returns an object suitable for remoting with all the necessary data items in it
        public virtual ZallaVexConfigData GetDataObjectData()
        {
            return new ZallaVexConfigData(this);
        }

        /// <summary>
        /// Returns -1 for a null config, otherwise the data object version after the change
        /// notification. Each member is replaced only when the incoming value is non-null, so a
        /// partial config keeps the current values for anything it leaves out. If one step throws,
        /// the steps before it stay applied, the ones after it are skipped, and msg names the
        /// failing step in the trace. Clients are notified with DataTypes.All in every non-null
        /// case, even after an exception.
        /// </summary>
        public virtual int SetDataObject(ZallaVexConfigData config)
        {
            TraceQueue.Trace("Entering SetDataObject", TracingLevel.Information,this);
            if (config == null)
            {
                TraceQueue.Trace("Object is null, SetDataObject Aborting", TracingLevel.Error,this);
                return -1;
            }

            String msg = String.Empty;

            try
            {
                msg = "Setting Config Output";
                ConfigOutput = config.ConfigOutput;
                msg = "Setting OpMon Overlay Enabled State";
                OpMonOverlay = config.OpMonOverlay;
                msg = "Setting Basic Presets";
                if (config.BasicPresets != null) this.basicPresets = config.BasicPresets;
                msg = "Setting Effects";
                if (config.Effects != null) this.effects = config.Effects;
                msg = "Setting Input Configs";
                if (config.InputConfigs != null) this.inputConfigs = config.InputConfigs;
                msg = "Setting Output Configs";
                if (config.OutputConfigs != null) this.outputConfigs = config.OutputConfigs;
                msg = "Setting PixelSpaces";
                if (config.PixelSpaces != null) this.pixelSpaces = config.PixelSpaces;
                msg = "Setting PlayItems";
                if (config.PlayItems != null) this.playItems = config.PlayItems;
                msg = "Setting Presets";
                msg = "Setting Preview Pixel Spaces";
                if (config.PreviewPixelSpaces != null) this.previewPixelSpaces = config.PreviewPixelSpaces;
                msg = "Setting Sources";
                if (config.Sources != null) this.sources = config.Sources;
                msg = "Setting Machines";
                if (config.Machines != null && MachineHAL != null) MachineHAL.Machines = config.Machines;
                msg = "Setting Routers";
                if (config.Routers != null && RouterHAL != null) RouterHAL.SetRouters(config.Routers.Values);
                msg = "Setting Treatments";
                if (config.Treatments != null)
                {
                    treatments = config.Treatments;
                    treatments.DefaultTreatmentID = config.DefaultTreatmentID;
                }

                msg = "Setting RegMap";
                // The register map object itself is replaced here, so code that locks
                // regDataMap.SyncRoot afterwards locks the new map's root, not the old one.
                if (config.RegDataMap != null) this.regDataMap = config.RegDataMap;

                msg = "Setting Function Keys";
                if (config.FunctionKeys != null) this.functionKeys = config.FunctionKeys;

                msg = "Setting Function Key Pages";
                if(config.FunctionKeyPages != null) this.functionKeyPages = config.FunctionKeyPages;

                msg = "Setting Frame Configs";
                if (config.FrameConfigs != null) FrameConfigs = config.FrameConfigs;

                msg = "Setting Always Relative Layers";
                if (config.AlwaysRelativeLayers != null) AlwaysRelativeLayers = config.AlwaysRelativeLayers;
            }
            catch (Exception except)
            {
                TraceQueue.Trace("Exception " + msg + ": " + except.Message, TracingLevel.Error,this);
            }

            //let clients know about an update
            PerformDataObjectChanged(DataTypes.All);

            return dataObjectVersion;
        }

        public virtual ScriptManagerData GetScriptManagerData()
        {
            return new ScriptManagerData(scriptMgr);
        }

        public virtual void SetScriptManagerData(ScriptManagerData data)
        {
            scriptMgr.Load(data);
        }

        /// <summary>
        /// Returns a clone, so changes the caller makes do not touch the managed script. The
        /// clone's event handlers are cleared and it is validated against this system before it is
        /// returned.
        /// </summary>
        public virtual ScriptFile GetScriptFile(int id)
        {
            ScriptFile sf = scriptMgr.GetScript(id);
            if (sf == null)
            {
                return null;
            }

            ScriptFile clone = (ScriptFile)sf.Clone();

            //clear all event handlers just as a safeguard
            clone.ClearAllEventHandlers();

            clone.TestValid(this);

            return clone;
        }

        public virtual ScriptSortedList GetScripts()
        {
            return scriptMgr.Scripts;
        }

        public virtual void RemoveScript(int scriptID)
        {
            if (scriptMgr.Scripts.ContainsKey(scriptID))
            {
                scriptMgr.Scripts.Remove(scriptID);
            }
        }

        /// <summary>
        /// Passing -1 reports a change for the whole script set rather than for a single script.
        /// </summary>
        public virtual void SetScripts(ScriptSortedList scripts)
        {
            scriptMgr.Scripts = scripts;
            PerformScriptModified(-1, true);
        }

        public virtual int SetPlayItemList(PlayItemSortedList playItems)
        {
            try
            {
                if (playItems != null)
                    this.playItems = playItems;
            }
            catch
            {
                TraceQueue.Trace("Exception Setting Play Items", TracingLevel.Error, this);
            }

            PerformDataObjectChanged(DataTypes.PlayItems);

            return this.dataObjectVersion;
        }

        public virtual void SetDataObject(ZallaVexConfigData config, int version)
        {
            // Sets the version one below the requested value because SetDataObject ends with
            // PerformDataObjectChanged, which increments it. Example: version 42 is stored as 41,
            // and the change event brings it back to 42. If change events are suppressed, the
            // stored value stays at 41.
            this.dataObjectVersion = version - 1;
            SetDataObject(config);
        }

        public virtual void PerformDataObjectChanged(DataTypes changeTypes)
        {
            PerformDataObjectChanged(new DataObjectChangedEventArgs(changeTypes));
        }

        /// <summary>
        /// Every accepted change bumps dataObjectVersion once and stamps that number on the event
        /// args before raising, so clients can compare versions to spot missed updates. While
        /// suppressDataObjectChanged is set, nothing is raised and the version stays put, so
        /// changes made in that window reach clients only through a later notification.
        /// </summary>
        public virtual void PerformDataObjectChanged(DataObjectChangedEventArgs e)
        {
            if (suppressDataObjectChanged == true)
            {
                return;
            }

            this.dataObjectVersion++;
            DataObjectLastChangeType = e.ChangeTypes;
            e.Version = this.dataObjectVersion;

            TraceQueue.Trace("Raising Data Object Changed Event " + this.dataObjectVersion, TracingLevel.Information,this);

            if (DataObjectChanged != null)
            {
                DataObjectChanged(this, e);
            }
        }

        /// <summary>
        /// The drawing snapshot is built only when a subscriber exists, and it is reused by
        /// updating it in place. Subscribers therefore receive the same object on every call.
        /// </summary>
        public virtual void PerformDrawingDataChanged()
        {
            if (DrawingDataChanged != null)
            {
                if (drawingDataCache == null)
                {
                    drawingDataCache = new DrawingData(this);
                }
                else
                {
                    drawingDataCache.Update(this);
                }
                DrawingDataChanged(this, drawingDataCache);
            }
        }

        public virtual void PerformScriptRun(int scriptID, int cue, bool complete)
        {
            if (ScriptRun != null)
            {
                ScriptRun(this, scriptID, cue, complete);
            }
        }

        public virtual void PerformScriptModified(int scriptID, bool incrementRevision)
        {
            if (incrementRevision)
            {
                scriptMgr.IncrementVersion(scriptID);
            }

            if (ScriptModified != null)
            {
                ScriptModified(this, scriptID);
            }
        }

        //Send updates for scripts attached to layers, as specified by ids
        public virtual void PerformScriptsModified(System.Collections.IEnumerable layerIDs, bool incrementRevision)
        {
            ArrayList scriptIDs = new ArrayList();
            foreach (int layerID in layerIDs)
            {
                LayerBase layer = GetLayer(layerID);
                if (layer != null && layer.LastScript > -1 && !scriptIDs.Contains(layer.LastScript))
                {
                    scriptIDs.Add(layer.LastScript);
                }
            }

            foreach (int sID in scriptIDs)
            {
                PerformScriptModified(sID, incrementRevision);
            }
        }

        public virtual DrawingData GetDrawingData()
        {
            return new DrawingData(this);
        }
        #region Test Senders

        public virtual void TEST_PerformUDPEventTest(ServerEventTypes type)
        {
            if (remotingInterface != null)
            {
                remotingInterface.UDPInterface.PerformUDPEventTest(type);
            }
        }

        public virtual void TEST_PerformUDPEventTest()
        {
            if (remotingInterface != null)
            {
                remotingInterface.UDPInterface.PerformUDPEventTest();
            }
        }
        #endregion

        #region Event Senders
        /// <summary>
        /// Casts the event args to ProgressEventArgs. Any exception, including a failed cast or a
        /// throwing handler, is swallowed, so progress reporting never reaches the caller.
        /// </summary>
        protected void system_Progress(object sender, EventArgs e)
        {
            try
            {
                if (Progress != null)
                {
                    ProgressEventArgs pe = (ProgressEventArgs)e;
                    Progress(this, pe);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Drawing updates are dropped while data change events are suppressed.
        /// </summary>
        private void displayUpdater_DrawingUpdate(object sender, DrawingData e)
        {
            if (suppressDataObjectChanged == true)
            {
                return;
            }

            if (DrawingDataChanged != null)
            {
                DrawingDataChanged(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// The trace queue filter and the UDP alert filter are set together, and only while a
        /// remoting interface exists. Otherwise neither changes.
        /// </summary>
        public void SetUDPTracingLevel(TracingLevel Level)
        {
            if (remotingInterface != null)
            {
                TraceQueue.CurrentQueue.TraceFilter = Level;
                remotingInterface.UDPInterface.AlertFilter = Level;
            }
        }

        /// <summary>
        /// Reports Warning when there is no remoting interface.
        /// </summary>
        public TracingLevel GetUDPTracingLevel()
        {
            if (remotingInterface != null)
            {
                return remotingInterface.UDPInterface.AlertFilter;
            }
            else
            {
                return TracingLevel.Warning;
            }
        }

        public void AutoUpdateBinaries()
        {
            if (hal != null)
                hal.AutoUpdateBinaries();
        }

        public void AutoUpdateBinaries(bool doAll)
        {
            if (hal != null)
                hal.AutoUpdateBinaries(doAll);
        }

        public void EraseAllProms()
        {
            if (hal != null)
                hal.EraseAllProms();
        }

        private void hal_ShutdownApp(object sender, EventArgs e)
        {
            PerformShutdownApplication();
        }
    }
}
