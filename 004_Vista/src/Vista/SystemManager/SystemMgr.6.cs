using System;
using FenvoRix;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Drawing;
using Vista.HAL;
using Vista.HAL.Spider;
using Vista.Peripherals.Routers;
using Vista.Diagnostics;
using Vista.Controller;
using Vista.Peripherals;
using Vista.IO.USB;
using Vista.SystemManager.Cricket;
using Vista.SystemManager.Cricket.LE;
using Vista.Drawing;
using Vista.Extensions;

namespace Vista.SystemManager
{
    /// <summary>
    /// This class is the main interface between the GUI and the rest of the back-end.  Essentially it provides wrapper functions around the
    /// back end and translate the data that the GUI passes in (mostly strings and ints) into the format that the back end expects.
    /// </summary>
    public partial class SystemMgr : MarshalByRefObject
    {
        public virtual bool ConfigHelperParallelConfiguration(ParallelConfiguration configuration, out string result)
        {
            // While data is being rebuilt, change notifications are suppressed. A single
            // notification for all data types is raised in the finally block, on success and on
            // failure alike.
            suppressDataObjectChanged = true;
            result = string.Empty;
            try
            {
                // Frame configs are always cleared, whatever the caller asked for, because they
                // are rebuilt from the configuration right after.
                configuration.DataTypesToClear = configuration.DataTypesToClear | DataTypes.FrameConfigs;
                ClearData(configuration.DataTypesToClear);
                alwaysRelativeLayers.Clear();
                ClearFrameConfigs();
                for (int i = 0; i < configuration.FrameConfigs.Count; i++)
                {
                    int key = configuration.FrameConfigs.Keys[i];
                    FrameConfig curFC = configuration.FrameConfigs[key];
                    AddFrameConfig(curFC.FrameID, new FrameConfig(curFC));
                }
                ClearPixelSpaces();
                ArrayList assignedPixelSpaces = new ArrayList();
                // Pixel spaces with no preview link are added first. Those linked as previews are
                // held back, so the pixel space they point to is already added when the second
                // pass runs.
                foreach (PixelSpace iter in configuration.PixelSpaces)
                {
                    bool assigned = configuration.PreviewPixelSpaceLinks.ContainsKey(iter.ID);
                    if (!assigned)
                    {
                        AddPixelSpace(iter);
                    }
                    else
                    {
                        assignedPixelSpaces.Add(iter);
                    }
                }
                foreach (PixelSpace iter in assignedPixelSpaces)
                {
                    if (configuration.PreviewPixelSpaceLinks.ContainsKey(iter.ID))
                    {
                        int originalID = configuration.PreviewPixelSpaceLinks[iter.ID];
                        // The key in PreviewPixelSpaceLinks is the preview pixel space ID and the
                        // value is the ID of the pixel space it previews.
                        AddPreviewPixelSpace(iter.ID, originalID, iter);
                    }
                }
                if (routerHAL != null)
                {
                    if ((configuration.DataTypesToClear & DataTypes.Routers) > 0)
                    {
                        routerHAL.ClearRouters();
                    }
                    if (configuration.Routers != null && configuration.Routers.Count > 0)
                    {
                        routerHAL.AddRouters(configuration.Routers.ToArray());
                    }
                }
                if (ConfigFile != null)
                {
                    ConfigFile.FieldRate = configuration.VIFieldRate;
                    // A height of -1 means the height is auto-selected, and the stored Height is
                    // left as it was.
                    if (configuration.VIHeight == -1)
                    {
                        ConfigFile.AutoSelectHeight = true;
                    }
                    else
                    {
                        ConfigFile.AutoSelectHeight = false;
                        ConfigFile.Height = configuration.VIHeight;
                    }
                    SaveConfigFile();
                }
                Save();
                // The new configuration only reaches the hardware through a full restart: the data
                // is saved first, then the system is shut down, posted and re-initialized before
                // outputs are applied.
                Shutdown(false);
                Post();
                AppInit();
                // The configuration output is reset and then set to the first output in key order
                // whose mode is OpMon. If none qualifies it stays -1, and config source mode will
                // refuse to start.
                configOutput = -1;
                int outputCount = GetOutputCount();
                // Heights above 1400 lines switch every applied output to the alternate output
                // synchronization, so the flag is computed once here and pushed onto each output
                // config below.
                bool useAltOutputSync = configuration.GetActualVIHeight(HardwareType) > 1400;
                for (int i = 0; i < configuration.OutputConfigurations.Count; i++)
                {
                    int curOut = configuration.OutputConfigurations.Keys[i];
                    OutputConfigBase curOutConfig = configuration.OutputConfigurations[curOut];
                    // Output configurations for outputs this hardware does not have are skipped
                    // without error.
                    if (curOut < outputCount)
                    {
                        curOutConfig.UseAlternateOutputSyncronization = useAltOutputSync;
                        ApplyOutputConfig(curOut, curOutConfig);
                        SaveOutputAsConfig(curOut, curOut);
                        if (curOutConfig is OutputConfig && ((OutputConfig)curOutConfig).Mode == OutputMode.OpMon && configOutput == -1)
                        {
                            configOutput = curOut;
                        }
                    }
                }
                Save();
                result = "Success";
                return true;
            }
            catch (Exception e)
            {
                result = e.Message;
                return false;
            }
            finally
            {
                suppressDataObjectChanged = false;
                PerformDataObjectChanged(DataTypes.All);
            }
        }
        public OutputConfigBase ConfigSourceReturn
        {
            get { return configSourceReturn; }
            set { configSourceReturn = value; }
        }
        public int LastConfigLayer
        {
            get { return lastConfigLayer; }
            set { lastConfigLayer = value; }
        }
        public string LastConfigSource
        {
            get { return lastConfigSource; }
            set { lastConfigSource = value; }
        }
        public bool ConfigHelperCreateNewSource(Source sourceToBeCreated, InputConnector connectorType, bool leaveInConfigMode, out string result)
        {
            result = "Not Implemented";
            return false;
        }
        public bool ConfigHelperIsSourceConfigMode()
        {
            // Config source mode is considered active exactly while a source name is stored.
            // Exiting the mode clears it to an empty string.
            return (!string.IsNullOrEmpty(lastConfigSource));
        }
        public virtual bool ConfigHelperConfigSourceMode(string sourceName, out int layerID, out int outputID, out string result)
        {
            layerID = -1;
            outputID = configOutput;
            try
            {
                // make sure program out is specified
                if (configOutput == -1)
                {
                    result = "No output is designated as the configuration output.";
                    return false;
                }
                Source configSource = Sources[sourceName];
                if (configSource == null)
                {
                    result = "Specified source (" + sourceName + ") does not exist.";
                    return false;
                }
                if (configSource.InputConfigID == -1)
                {
                    result = "Input configuration for specified source is set to AutoSync.  It is not possible to adjust a source without an associated input configuration.";
                    return false;
                }
                InputConfig sourceInputConfig = GetInputConfig(configSource.InputConfigID);
                if (sourceInputConfig == null)
                {
                    result = "Input configuration ID assigned to source is invalid.  It is not possible to adjust a source without a valid input configuration.";
                    return false;
                }
                // On re-entry for another source, the previously used layer has its transparency
                // and priority restored before a new layer is picked.
                if (ConfigHelperIsSourceConfigMode())
                {
                    LayerBase lastLayerConfigured = GetLayer(lastConfigLayer);
                    if (lastLayerConfigured != null)
                    {
                        lastLayerConfigured.ApplyTransparency(255);
                        if (lastLayerConfigured.PreviewLayer != null)
                        {
                            lastLayerConfigured.PreviewLayer.ApplyTransparency(255);

                        }
                        lastLayerConfigured.Priority = 0;
                    }
                }
                // Every candidate layer must share this master frame ID with the configuration
                // output. It stays -1 when the output or its frame config is unavailable.
                int masterFrameID = -1;
                if (hal != null)
                {
                    OutputBase curOut = hal.GetOutput(configOutput);
                    if (curOut != null && curOut.FrameConfig != null)
                    {
                        masterFrameID = curOut.FrameConfig.RenewMasterFrameID;
                    }
                }
                if (configSource.RouterID < 0)
                {
                    // A source with no router is hard patched: its layer ID is its router input
                    // plus 2. The message below reports layerID-1 as the layer number the user
                    // sees.
                    layerID = configSource.RouterInput + 2;
                    LayerBase targetLayer = GetLayer(layerID);
                    if (targetLayer == null)
                    {
                        result = "Layer specified as being hard patched to the system is unavailable for configuration mode";
                        return false;
                    }
                    // A pixel space scale of exactly 1.0 marks program; any other scale is treated
                    // as preview throughout this class.
                    if (targetLayer.PixelSpace != null && targetLayer.IsVisible && targetLayer.PixelSpace.Scale == 1.0f)
                    {
                        result = string.Format("{0} is hard patched to layer {1}, which is currently on screen.  Remove layer {1} from screen and try again.", configSource.Name, layerID-1);
                        return false;
                    }
                    if (targetLayer.FrameConfig == null || targetLayer.FrameConfig.RenewMasterFrameID != masterFrameID)
                    {
                        int targetMasterFrameID = targetLayer.FrameConfig == null ? -1 : targetLayer.FrameConfig.RenewMasterFrameID;
                        result = string.Format("{0} on logical partition {1} is hardpatched to partition {2} than your output configuration monitor.  Entering configuration mode for this source is not possible.", configSource.Name, targetMasterFrameID, masterFrameID);
                        return false;
                    }
                }
                else
                {
                    RouterData curRouter = routerHAL.GetRouterData(configSource.RouterID);
                    if (curRouter == null)
                    {
                        result = "Router specified for source (ID:" + configSource.RouterID + ") could not be found.";
                        return false;
                    }
                    // layerID is always -1 at this point, so a layer is always searched for on the
                    // router path.
                    if (layerID < 0)
                    {
                        // Candidates are non-background layers on the same master frame that the
                        // router can reach. For dual-link inputs, Cricket layers must also be
                        // valid dual-link primaries.
                        Stack layerStack = new Stack();
                        int layerCount = hal.Layers.Count;
                        for (int i = 0; i < layerCount; i++)
                        {
                            LayerBase curLayer = hal.Layers[i];
                            if (curLayer.FrameConfig != null)
                            {
                                int curMasterFrameID = curLayer.FrameConfig.RenewMasterFrameID;
                                if (!curLayer.IsBackground && curMasterFrameID == masterFrameID)
                                {
                                    if (!sourceInputConfig.IsDualLinkResolution() || !(curLayer is LayerCricket) || LayerCricketBase.IsValidDualLinkPrimaryLayer(curLayer.LayerID))
                                    {
                                        bool layerAccessAvailable = RouterPatchHelper.CrosspointPathIsAvailable(this, configSource, curLayer.Bus, curLayer.LayerID);
                                        if (layerAccessAvailable)
                                        {
                                            layerStack.Push(curLayer);
                                        }
                                    }
                                }
                            }
                        }
                        //this gives preference to the last layer the source in question was mapped to
                        for (int i = 0; i < layerCount; i++)
                        {
                            LayerBase checkLayer = hal.Layers[i];
                            if (!checkLayer.IsBackground && checkLayer.FrameConfig != null && layerStack.Contains(checkLayer))
                            {
                                int curCheckMasterID = checkLayer.FrameConfig.RenewMasterFrameID;
                                if (checkLayer.PixelSpace != null && checkLayer.PixelSpace.Scale != 1.0f &&
                                    checkLayer.CurSource == sourceName && curCheckMasterID == masterFrameID)
                                {
                                    layerID = checkLayer.LayerID;
                                    break;
                                }
                            }
                        }

                        if (layerID < 0)
                        {
                            // Otherwise the stack is popped, so the highest-index candidate that
                            // is not visible wins.
                            while (layerStack.Count > 0)
                            {
                                LayerBase curLayer = (LayerBase)layerStack.Pop();
                                if (!curLayer.IsVisible)
                                {
                                    layerID = curLayer.LayerID;
                                    break;
                                }
                            }
                        }
                        if (layerID < 0)
                        {
                            result = "No layers patched to the specified router for the source are available for display.";
                            return false;
                        }
                    }
                }
                if (layerID < 0)
                {
                    result = "No layers are available for configuration mode, because all layers are on screen.  Remove a layer from the screen, and then try again.";
                    return false;
                }
                lastConfigLayer = layerID;
                lastConfigSource = sourceName;
                // The output config saved here is restored on exit. It is captured only on the
                // first entry, so switching sources while in the mode keeps the original output
                // settings.
                if (configSourceReturn == null)
                {
                    configSourceReturn = GetOutputConfigFromOutput(outputID).Clone() as OutputConfig;
                }
                OutputConfig newOutConfig = (OutputConfig)configSourceReturn.Clone();
                Rectangle outputRect = new Rectangle(newOutConfig.HStart, newOutConfig.VStart, newOutConfig.HActive, newOutConfig.VActive);
                bool onProgram = true;
                FrameConfig curFC = GetFrameConfig(masterFrameID);
                if (curFC != null)
                {
                    int vidInputWidth = hal.GetVIWidth();
                    // The width of the video input that lies outside the program area. On Cricket
                    // hardware, if that width fits the whole output, the config window goes at the
                    // right edge of the input and uses the preview bus.
                    int progTotalWidth = vidInputWidth - (curFC.ProgramAOR.Width);
                    if (progTotalWidth >= newOutConfig.HActive && curFC.ModelInfo != null && curFC.ModelInfo.HardwareType == HardwareType.Cricket)
                    {
                        onProgram = false;
                        // For example, with an input width of 3840 and HActive of 1920, HStart
                        // becomes 1920.
                        outputRect.X = newOutConfig.HStart = vidInputWidth - newOutConfig.HActive;
                    }
                    else
                    {
                        Rectangle prevAOR = curFC.PreviewAOR;
                        // The window is moved to the preview area's origin only when the preview
                        // area is set and does not already hold the whole window.
                        if (!prevAOR.IsEmpty && !prevAOR.Contains(outputRect))
                        {
                            newOutConfig.HStart = outputRect.X = prevAOR.X;
                            newOutConfig.VStart = outputRect.Y = prevAOR.Y;
                        }
                    }
                }
                // get the layer on the program or preview bus
                MixerBus curBus = onProgram ? MixerBus.Program : MixerBus.Preview;
                LayerBase configLayer = GetLayer(curBus, layerID);
                if (configLayer != null)
                {

                    // lastConfigLayer was set to layerID above, so this comparison never differs
                    // here.
                    if (lastConfigLayer != layerID)
                    {
                        LayerBase lastLayer = hal.Layers[lastConfigLayer]; //get the previous layer
                        if (lastLayer != null)
                        {
                            Rectangle prevLayerRect = lastLayer.GetAbsoluteRectangle();
                            if (RectUtils.RectanglesTouch(outputRect, prevLayerRect)) //see if it overlaps the current layer
                            {
                                configLayer.Priority = 0;
                                lastLayer.ApplyTransparency(255); //if so make it invisible
                            }
                        }
                    }
                    //resave the layer number and reset the layer transparency just for added measure
                    lastConfigLayer = layerID;
                    configOutput = outputID;
                    configLayer.ApplyTransparency(255);
                    //select the source we are going to adjust on this configuration layer
                    SelectSource(sourceName, configLayer);
                    //setup a pixel space that will be the same size as the rectangle that will be selected, and set it as the output
                    //configuration pixel space
                    PixelSpace configPS = new PixelSpace(-1, "Temp", outputRect);
                    // A scale of 0.9999 keeps the pixel space off 1.0, so it is not classed as
                    // program, while it is still shown at full size.
                    configPS.Scale = onProgram ? .9999f : 1.0f;
                    configLayer.ApplyPixelSpace(configPS);
                    KeyFrame kf = new KeyFrame();
                    //here we figure out the maximum rectangle you can fit within your output while preserving the aspect ratio
                    //the mutiplication with the .9 at the end gives us a small border space just for added viewability
                    int hSize = (int)Math.Round((double)(newOutConfig.HActive * .9f));
                    int vSize = (int)Math.Round((double)(newOutConfig.HActive * .9f / configLayer.AspectRatio));
                    if (vSize > newOutConfig.VActive)
                    {
                        vSize = (int)Math.Round((double)(newOutConfig.VActive * .9f));
                        hSize = (int)Math.Round((double)(vSize * configLayer.AspectRatio));
                    }
                    kf.HSize = hSize;
                    kf.HPos = 0;
                    kf.VPos = 0;
                    //setup most of a keyframe for the adjustment layer.
                    Color cfgRasterColor = configFile == null ? Color.White : configFile.ConfigModeRasterColor;
                    kf.BorderBlue = cfgRasterColor.B;
                    kf.BorderGreen = cfgRasterColor.G;
                    kf.BorderRed = cfgRasterColor.R;
                    kf.BorderThickness = 10;
                    configLayer.Priority = 1;
                    configLayer.ApplyKeyFrame(kf);
                    // Transparency 0 shows the layer, and 255 is used elsewhere to hide it.
                    configLayer.ApplyTransparency(0);
                    if (onProgram)
                    {
                        // Layers on preview pixel spaces that touch the config window are hidden,
                        // so they do not cover the source being adjusted.
                        setHideLayersOnPVWPixelSpaces(true, outputRect);
                    }
                    newOutConfig.SetAsConfigOutput(configPS, onProgram);
                    //apply a clip rect for the output as a further restriction so none of the currently on screen sources will go above the 
                    //border we have setup
                    Rectangle clipRect = configLayer.GetAbsoluteRectangle();
                    newOutConfig.ApplyClip(clipRect);
                    //finally apply the new outputconfig
                    ApplyOutputConfig(outputID, newOutConfig);
                    result = "Success";
                    return true;
                }
            }
            catch (Exception e)
            {
                // Every failure path undoes the preview hiding, so a failed entry leaves no pixel
                // space with its layers hidden.
                setHideLayersOnPVWPixelSpaces(false, Rectangle.Empty);
                result = "Exception ocurred while entering config mode: " + e.Message;
                return false;
            }
            setHideLayersOnPVWPixelSpaces(false, Rectangle.Empty);
            result = "Unspecified Error Occurred";
            return false;
        }
        /// <summary>
        /// Restores the saved output config, hides the config layer, clears the mode state and
        /// resets every non-background layer's priority to 0.
        /// </summary>
        public virtual void ConfigHelperExitConfigSource()
        {
            if (configSourceReturn != null)
            {
                //return our temp layer to the hardware
                ApplyOutputConfig(configOutput, configSourceReturn);
            }
            //wipe out our configuration layer
            LayerBase configLayer = hal.Layers[lastConfigLayer];
            if (configLayer != null)
            {
                configLayer.IsVisible = false; //return our layer to that it isn't visible
            }
            //reset our links
            lastConfigLayer = -1;
            lastConfigSource = string.Empty;
            configSourceReturn = null;
            //restore the priority of the other layers in the system
            foreach (LayerBase curLayer in hal.Layers)
            {
                if (!curLayer.IsBackground)
                {
                    curLayer.Priority = 0;
                }
            }
            setHideLayersOnPVWPixelSpaces(false, Rectangle.Empty);
        }
        /// <summary>
        /// Only non-program pixel spaces are affected. With hide false, every one of them is
        /// unhidden whatever rectangle is passed.
        /// </summary>
        protected void setHideLayersOnPVWPixelSpaces(bool hide, Rectangle intersectingRect)
        {
            for (int i = 0; i < pixelSpaces.Count; i++)
            {
                PixelSpace curPS = pixelSpaces.GetByIndex(i);
                if (curPS.Scale != 1.0f)
                {
                    if (hide && RectUtils.RectanglesTouch(curPS.Rect, intersectingRect))
                    {
                        curPS.HideLayers = true;
                    }
                    else
                    {
                        curPS.HideLayers = false;
                    }
                }
            }
            foreach (LayerBase iter in hal.Layers)
            {
                if (iter.PixelSpace != null && iter.PixelSpace.Scale != 1.0f)
                {
                    // Reapplying each preview layer's current keyframe lets the hardware pick up
                    // the new HideLayers state. The following 100 ms sleep gives the changes time
                    // to settle.
                    iter.ApplyKeyFrame(iter.KeyFrame);
                }
            }
            System.Threading.Thread.Sleep(100);
        }
        public IUSBInterface GetBus()
        {
            return GetBus(0);
        }
        public IUSBInterface GetBus(int deviceID)
        {
            // Spider hardware exposes a single USB bus and ignores deviceID. Cricket hardware
            // selects the bus by device ID, and any other HAL gives null.
            if (hal is HALSpider)
            {
                HALSpider sphal = hal as HALSpider;
                if (sphal != null)
                {
                    return sphal.USB;
                }
            }
            else if (hal is HALCricketBase)
            {
                return ((HALCricketBase)hal).GetBus(deviceID);
            }
            return null;
        }
        public int GetBusDeviceCount()
        {
            if (hal is HALSpider)
            {
                HALSpider sphal = (HALSpider)hal;
                if (sphal.USB != null)
                {
                    return 1;
                }
                return 0;
            }
            if (hal is HALCricketBase)
            {
                return ((HALCricketBase)hal).GetBusDeviceCount();
            }
            return 0;
        }
        public IEnumerable<IdentPacket> GetIdentsFromFrame(int frameID)
        {
            HALSpider sphal = hal as HALSpider;
            if (sphal != null)
            {
                IEnumerable<SpyderIdentPacket> identPackets = sphal.GetIdentsFromFrame(frameID);
                if (identPackets != null)
                {
                    return identPackets.Cast<IdentPacket>();
                }
            }
            HALCricket csphal = hal as HALCricket;
            if (csphal != null)
            {
                CricketFrame cframe = csphal.GetFrame(frameID);
                if (cframe != null)
                {
                    return cframe.ModuleIdents.Cast<IdentPacket>();
                }
            }
            // When the HAL is neither type, or the frame is not found, an empty list is returned
            // instead of null.
            return new List<IdentPacket>();
        }
        public bool ApplyRegister(RegTypes regType, int registerID)
        {
            return ApplyRegister(regType, registerID, MixerBus.Program, null, false);
        }
        public bool ApplyRegister(RegTypes regType, int registerID, MixerBus bus, List<int> layerIDs)
        {
            return ApplyRegister(regType, registerID, bus, layerIDs, false);
        }
        public bool ApplyRegister(RegTypes regType, int registerID, MixerBus bus, List<int> layerIDs, bool updateElements)
        {
            if (regDataMap == null)
            {
                return false;
            }
            Register reg = regDataMap.GetRegister(regType, registerID);
            if (reg == null)
            {
                return false;
            }
            // Treat, Still, Source and Effect registers need layer IDs. Without them they fall
            // through and return false. FuncKey and DDR registers run even when no layers are
            // given.
            if (regType == RegTypes.Treat)
            {
                if (layerIDs != null)
                {
                    ApplyTreatment(bus, layerIDs, reg.LookupID, updateElements);
                    return true;
                }
            }
            if (regType == RegTypes.Still)
            {
                if (layerIDs != null)
                {
                    foreach (int layerID in layerIDs)
                    {
                        LoadStillOnLayer(bus, layerID, reg.Name);
                    }
                    return true;
                }
            }
            if (regType == RegTypes.Source)
            {
                if (layerIDs != null)
                {
                    SelectSource(reg.Name, bus, layerIDs, false);
                    return true;
                }
            }
            if (regType == RegTypes.FuncKey)
            {
                int elemCount = layerIDs == null ? 0 : layerIDs.Count;
                // The layer list is copied into an array, so a null list becomes an empty array.
                int[] newLayerIDs = new int[elemCount];
                for (int i = 0; i < elemCount; i++)
                {
                    newLayerIDs[i] = layerIDs[i];
                }
                FunctionKeyArgs args = new FunctionKeyArgs(newLayerIDs);
                ExecuteFunctionKey(reg.LookupID, args);
                return true;
            }
            if (regType == RegTypes.Effect)
            {
                if (layerIDs != null)
                {
                    foreach (int layerID in layerIDs)
                    {
                        RunEffect(reg.LookupID, layerID);
                    }
                    return true;
                }
            }
            if (regType == RegTypes.DDR)
            {
                PlayItem item = GetPlayItem(reg.LookupID);
                Play(item);
                return true;
            }
            return false;
        }
        public void RemoveRegisterSlot(RegTypes type, int regID)
        {
            try
            {
                if (regDataMap != null)
                {
                    lock (regDataMap.SyncRoot)
                    {
                        regDataMap.RemoveRegisterSlot(type, regID);
                    }
                    PerformDataObjectChanged(type.GetDataType());
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in Remove Register Slot: " + e.Message);
            }
        }
        public void InsertRegister(RegTypes type, int atIndex)
        {
            if (regDataMap != null)
            {
                // This locks the map object itself, while the other register methods lock
                // SyncRoot.
                lock (regDataMap)
                {
                    regDataMap.InsertRegister(type, atIndex);
                    PerformDataObjectChanged(type.GetDataType());
                }
            }
        }
        public void ConsoleAutoMap(RegTypes type)
        {
            if (regDataMap != null)
            {
                lock (regDataMap.SyncRoot)
                {
                    regDataMap.Automap(this, type);
                }
                PerformDataObjectChanged(type.GetDataType());
            }
        }
        public SortedList GetDevices()
        {
            try
            {
                if (regDataMap != null)
                {
                    return regDataMap.Devices;
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in GetDevices: " + e.Message);
            }
            return null;
        }
        public void SetDevice(int deviceID, ControlDevice device)
        {
            try
            {
                lock (regDataMap.SyncRoot)
                {
                    // Any existing device with this ID is replaced.
                    if (regDataMap.Devices.ContainsKey(deviceID))
                    {
                        regDataMap.Devices.Remove(deviceID);
                    }
                    regDataMap.Devices.Add(deviceID, device);
                }
                PerformDataObjectChanged(DataTypes.Devices);
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in SetDevice: " + e.Message);
            }
        }
        public ControlDevice GetDevice(int deviceID)
        {
            try
            {
                if (regDataMap != null)
                {
                    ControlDevice device = null;
                    lock (regDataMap.SyncRoot)
                    {
                        device = regDataMap.GetDevice(deviceID);
                        if (device != null)
                        {
                            // The device is normalized under the map lock before it is handed to
                            // the caller.
                            device.NormalizeDevice(this);
                        }
                    }
                    return device;
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in GetDevice: " + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Layers are addressed on the program bus. Moving to preview from program is a mix
        /// transition, and an off layer is shown directly on its preview pixel space. Moving to
        /// program from preview is a mix transition, and an off layer is taken live. A layer with
        /// no pixel space is ignored.
        /// </summary>
        public void SetLayerBus(int layerID, LayerBus bus, int dur)
        {
            try
            {
                LayerBase layer = GetLayer(MixerBus.Program, layerID);
                if (layer == null || layer.PixelSpace == null)
                {
                    return;
                }
                List<int> ids = new List<int>();
                ids.Add(layer.LayerID);
                if (bus == LayerBus.OFF)
                {
                    LiveOff(MixerBus.Program, dur, ids);
                }
                else if (bus == LayerBus.PVW)
                {
                    if (layer.IsVisible && layer.PixelSpace.Scale == 1.0f)
                    {
                        LiveTrans(MixerTransType.Mix, MixerBus.Program, dur, ids, false);
                    }
                    else if (!layer.IsVisible)
                    {
                        int psID = layer.PixelSpace.ID;
                        if (layer.PixelSpace.Scale == 1.0f)
                        {
                            // A layer that is off but parked on a program pixel space is
                            // redirected to the preview pixel space linked to it.
                            psID = PreviewPixelSpaces[psID];
                        }
                        LiveShowLayer(MixerBus.Program, layer.LayerID, psID, layer.KeyFrame, false, false);
                    }
                }
                else if (bus == LayerBus.PGM)
                {
                    if (layer.IsVisible && layer.PixelSpace.Scale != 1.0f)
                    {
                        LiveTrans(MixerTransType.Mix, MixerBus.Program, dur, ids, false);
                    }
                    else if (!layer.IsVisible)
                    {
                        LiveOn(MixerBus.Program, dur, ids);
                    }
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in SetLayerBus: " + e.Message);
            }
        }
        public void SetLayerBus(List<int> layerIDs, LayerBus bus, int dur)
        {
            for (int i = 0; i < layerIDs.Count; i++)
            {
                try
                {
                    SetLayerBus(layerIDs[i], bus, dur);
                }
                catch (Exception e)
                {
                    TraceQueue.Trace("Exception in SetLayerBus: " + e.Message);
                }
            }
        }
        /// <summary>
        /// A layer that is missing, has no pixel space or is hidden reads as off. A scale of
        /// exactly 1.0 reads as program, and any other scale as preview.
        /// </summary>
        public LayerBus GetLayerBus(int layerID)
        {
            try
            {
                LayerBase layer = GetLayer(layerID);
                if (layer == null || layer.PixelSpace == null)
                {
                    return LayerBus.OFF;
                }
                if (!layer.IsVisible)
                {
                    return LayerBus.OFF;
                }
                if (layer.PixelSpace.Scale == 1.0f)
                {
                    return LayerBus.PGM;
                }
                return LayerBus.PVW;
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in GetLayerBus: " + e.Message);
            }
            return LayerBus.OFF;
        }
        public void SetDeviceBus(ControlDevice device, LayerBus bus, int dur)
        {
            if (device == null)
            {
                return;
            }
            try
            {
                if (device.Type == DeviceTypes.MIXR)
                {
                    SetMixerBus(device, bus, dur);
                }
                else if (device.Type == DeviceTypes.LYR)
                {
                    SetLayerBus(device.TopLayer, bus, dur);
                }
                else if (device.Type == DeviceTypes.DLYR)
                {
                    SetLayerBus(device.TopLayer, bus, dur);
                    SetLayerBus(device.BotLayer, bus, dur);
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in SetDeviceBus: " + e.Message);
            }
        }
        /// <summary>
        /// A mixer device treats the top layer as program and the bottom layer as preview. The
        /// requested bus is reached by moving both layers based on the top layer's current bus.
        /// </summary>
        public void SetMixerBus(ControlDevice device, LayerBus bus, int dur)
        {
            try
            {
                LayerBus topBus = GetLayerBus(device.TopLayer);
                LayerBus botBus = GetLayerBus(device.BotLayer);
                if (bus == LayerBus.OFF)
                {
                    SetLayerBus(device.TopLayer, bus, dur);
                    SetLayerBus(device.BotLayer, bus, dur);
                }
                else if (bus == LayerBus.PVW)
                {
                    if (topBus == LayerBus.PGM)
                    {
                        SetLayerBus(device.TopLayer, LayerBus.PVW, dur);
                        SetLayerBus(device.BotLayer, LayerBus.OFF, dur);
                    }
                    else if (topBus == LayerBus.PVW)
                    {
                        // When the top layer is already on preview and the bottom layer is off,
                        // nothing changes.
                        if (botBus != LayerBus.OFF)
                        {
                            SetLayerBus(device.TopLayer, LayerBus.PVW, dur);
                            SetLayerBus(device.BotLayer, LayerBus.OFF, dur);
                        }
                    }
                    else if (topBus == LayerBus.OFF)
                    {
                        SetLayerBus(device.TopLayer, LayerBus.PVW, dur);
                        SetLayerBus(device.BotLayer, LayerBus.OFF, dur);
                    }
                }
                else if (bus == LayerBus.PGM)
                {
                    if (topBus == LayerBus.OFF)
                    {
                        SetLayerBus(device.TopLayer, LayerBus.PGM, dur);
                        SetLayerBus(device.BotLayer, LayerBus.PVW, dur);
                    }
                    else if (topBus == LayerBus.PVW)
                    {
                        SetLayerBus(device.TopLayer, LayerBus.PGM, dur);
                        SetLayerBus(device.BotLayer, LayerBus.PVW, dur);
                        // After the swap, the bottom layer now on preview is moved to the top
                        // layer's position.
                        Colocate(device.BotLayer, device.TopLayer, false);
                    }
                    else if (topBus == LayerBus.PGM)
                    {
                        SetLayerBus(device.BotLayer, LayerBus.PVW, dur);
                    }
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in SetMixerBus: " + e.Message);
            }
        }
        public void SetMixerBus(SortedList devices, LayerBus bus, int dur)
        {
            foreach (ControlDevice device in devices.Values)
            {
                try
                {
                    if (device.Type == DeviceTypes.MIXR)
                    {
                        SetMixerBus(device, bus, dur);
                    }
                }
                catch (Exception e)
                {
                    TraceQueue.Trace("Exception in SetMixerBus: " + e.Message);
                }
            }
        }
        public void SetDeviceBus(SortedList devices, LayerBus bus, int dur)
        {
            foreach (ControlDevice device in devices.Values)
            {
                SetDeviceBus(device, bus, dur);
            }
        }
        public void GetMixerBus(ControlDevice device, out LayerBus pvwBus, out LayerBus pgmBus)
        {
            try
            {
                if (device != null && device.Type == DeviceTypes.MIXR)
                {
                    pvwBus = GetLayerBus(device.BotLayer);
                    pgmBus = GetLayerBus(device.TopLayer);
                    return;
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in GetMixerBus: " + e.Message);
            }
            pvwBus = LayerBus.OFF;
            pgmBus = LayerBus.OFF;
        }
        public void AutoTrans(SortedList devices, int dur)
        {
            foreach (ControlDevice device in devices.Values)
            {
                try
                {
                    AutoTrans(device, dur);
                }
                catch (Exception e)
                {
                    TraceQueue.Trace("Exception in AutoTrans: " + e.Message);
                }
            }
        }
        public void AutoTrans(ControlDevice device, int dur)
        {
            if (device == null)
            {
                return;
            }
            if (device.Type != DeviceTypes.MIXR)
            {
                return;
            }
            try
            {
                device.NormalizeDevice(this);
                LayerBase topLayer = GetLayer(device.TopLayer);
                LayerBase bottomLayer = GetLayer(device.BotLayer);
                if (topLayer == null || bottomLayer == null)
                {
                    return;
                }
                // A duration of 0 performs a cut. Any other value runs a timed transition using
                // the device's morph and thru-black settings.
                if (dur == 0)
                {
                    Mixer.Cut(this, topLayer, bottomLayer);
                }
                else
                {
                    Mixer.AutoTrans(this, topLayer, bottomLayer, dur, device.MorphEnabled, device.ThruBlack);
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in AutoTrans: " + e.Message);
            }
        }
        public void Colocate(MixerBus bus, bool updateElements, List<int> layerIDs)
        {
            if (layerIDs == null || layerIDs.Count == 0)
            {
                return;
            }
            layerIDs.ForEach(layerID => Colocate(bus, layerID, updateElements));
        }
    }
}
