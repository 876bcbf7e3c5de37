using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using FenvoRix;
using System.IO;
using Vista.SystemManager.Diagnostics;
using System.IO.Compression;
using Vista.Peripherals.Routers;
using Vista.Diagnostics;
using Vista.Peripherals.MachineControl;
using Vista.Drawing;
using Vista.Extensions;
using System.Linq;


namespace Vista.SystemManager
{
    [Serializable]
    public class DrawingData : System.EventArgs
    {
        #region constants
        /// <summary>
        /// Sent as the first header byte of every packet, and FromByteArray drops any packet whose
        /// version differs. Both ends must change it together whenever the serialize layout
        /// changes.
        /// </summary>
        private const byte VERSION = 20;
        /// <summary>
        /// Version, type, sequence, packet index, packet count and a two-byte payload size.
        /// </summary>
        private const int HEADER_SIZE = 7;
        /// <summary>
        /// Payload bytes per packet, not counting the header. Only the last packet of a sequence
        /// may be shorter.
        /// </summary>
        private const int PACKET_DATA_SIZE = 1400;
        #endregion

        /// <summary>
        /// Reused by serialize across calls and grown there on demand.
        /// </summary>
        protected byte[] txBuffer;

        #region public variables
        // general
        public byte PercentComplete;
        public bool IsLayerZeroPreviewBackground;
        public bool RouterHalEnabled;
        public bool MachineHalEnabled;
        public bool OpMonOverlay;
        public bool DataIOIdle;
        public bool DataIOStillServerConnected;
        public bool PreviewOnlyScriptingEnabled;       
        public HardwareType HardwareType; //system falvor
        public int DataObjectVersion;
        public DataTypes DataObjectLastChangeType;
        public TimeSpan TimeOfDay;
        public bool LiveUpdatesEnabled;

        // storage structures
 
        // DRAWING STRUCTURES TO RECIEVE THE DATA
        public SortedList<int, DrawingFrame> Frames = new SortedList<int, DrawingFrame>();
        /// <summary>
        /// Script ID mapped to its remaining frame count, which GetCountDownForScript turns into a
        /// TimeCode.
        /// </summary>
        public SortedList<int, long> RunningScripts = new SortedList<int,long>();


        // dictionaries
        public SortedList PreviewPixelSpaceIDs = new SortedList();

        // This dictionary that holds the pixel space ID and the pixel space ID of the additional frame that block transfer needs per stereo mode
        public SortedList<int, int> StereoPixelSpaceIDs = new SortedList<int,int>();

        /// <summary>
        /// The drawing's stereo mode: Stereo once any pixel space has a stereo partner, else Off.
        /// </summary>
        public PixelSpaceStereoMode StereoMode
        {
            get { return StereoPixelSpaceIDs.Count > 0 ? PixelSpaceStereoMode.Stereo : PixelSpaceStereoMode.Off; }
        }

        // Key frame data
        public SortedList<int, DrawingKeyFrame> DrawingKeyFrames = new SortedList<int, DrawingKeyFrame>();
        public SortedList<int, DrawingKeyFrame> PreviewDrawingKeyFrames = new SortedList<int, DrawingKeyFrame>();

        public SortedList<int, DrawingPixelSpace> PixelSpaces = new SortedList<int, DrawingPixelSpace>();

        // Mix effects by ID
        public SortedList<int, DrawingMixEffect> MixEffects = new SortedList<int, DrawingMixEffect>();

        // Elements -  savable status
        public List<DrawingDataRouter> Routers = new List<DrawingDataRouter>();
        public List<DrawingOutput> Outputs = new List<DrawingOutput>();
        public List<DrawingDataMachine> Machines = new List<DrawingDataMachine>();

        // Misc - savable status
        public FrontPanelDisplayCommand LastFrontPanelMsg = FrontPanelDisplayCommand.Status;
        public string ProgressString = string.Empty;
        
        public int ConfigLayer = -1;
        public int ConfigOutput = -1;
        public string ConfigSource = string.Empty;

        /// <summary>
        /// Layers here take their sources through their router patches (RouterPatchHelper checks
        /// each path, the internal crosspoint included), so the system is in NoRouter mode.
        /// </summary>
        public SystemLayerMode SystemLayerMode
        {
            get { return SystemLayerMode.NoRouter; }
        }
        public FieldRate SystemFrameRate = FieldRate.NTSC;
        public SortedList<DiagnosticType, DiagnosticStatus> DiagnosticWarnings = new SortedList<DiagnosticType, DiagnosticStatus>();
        #endregion

        /// <summary>
        /// One byte per char on the wire. Characters outside ASCII are replaced by '?'.
        /// </summary>
        private ASCIIEncoding encoding = new ASCIIEncoding();

        private System.IO.MemoryStream compressionBuffer;

        public DrawingData()
        {
        }

        /// <summary>
        /// The snapshot is taken at construction through Update.
        /// </summary>
        public DrawingData(SystemMgr sys)
            : this()
        {
            this.Update(sys);
        }

        public DrawingData(DrawingData copyFrom)
            : this()
        {
            this.CopyFrom(copyFrom);
        }

        /// <summary>
        /// A new instance starts with an empty packet cache, so this fills the object only when the
        /// bytes hold a complete single-packet sequence. The result of FromByteArray is not kept.
        /// </summary>
        public DrawingData(byte[] Bytes, int offset, string ImageFolder)
            : this()
        {
            this.FromByteArray(Bytes, offset, ImageFolder);
        }

        ///<summary>
        ///Instantiates a new drawing object full of relevant information from the system 
        ///manager.
        ///</summary>
        public void Update(SystemMgr sys)
        {
            try
            {
                this.DataIOIdle = DataIOProcessor.IsIdle;
                this.DataIOStillServerConnected = DataIOProcessor.StillServerConnected;
                this.LiveUpdatesEnabled = sys.LiveUpdatesEnabled;
                this.PreviewOnlyScriptingEnabled = sys.PreviewOnlyScriptingEnabled;
                this.HardwareType = sys.HardwareType;
                this.DataObjectVersion = sys.DataObjectVersion;
                this.DataObjectLastChangeType = sys.DataObjectLastChangeType;
                this.LastFrontPanelMsg = sys.HAL.LastFrontPanelMsg;
                this.ProgressString = DataIOProcessor.ProgressString;
                this.PercentComplete = DataIOProcessor.PercentComplete;
                this.ConfigLayer = sys.LastConfigLayer;
                this.ConfigSource = sys.LastConfigSource;
                this.ConfigOutput = sys.ConfigOutput;
                this.OpMonOverlay = sys.OpMonOverlay;
                this.MachineHalEnabled = sys.MachineHAL != null;
                this.RouterHalEnabled = sys.RouterHAL != null;
                this.IsLayerZeroPreviewBackground = (sys.BackgroundImageMixer != null) && sys.BackgroundImageMixer.IsPreviewLayerZero;

                this.SystemFrameRate = sys.VIFieldRate;
                // A fresh stamp on every update. Equals checks it first, so snapshots taken at
                // different moments never compare equal.
                this.TimeOfDay = DateTime.Now.TimeOfDay;
                                
                //frames
                this.Frames.EnsureSize(sys.FrameConfigs.Keys);
                foreach (FrameConfig config in sys.FrameConfigs.Values)
                {
                    this.Frames[config.FrameID].CopyFrom(config);
                }

                // status monitor items
                this.DiagnosticWarnings.Clear();
                ServerDiagnosticsData sysDiagData = sys.GetUserDiagnosticData();
                if (sysDiagData != null)
                {
                    this.DiagnosticWarnings = sysDiagData.GetCurrentStatus(DiagnosticStatus.Warning);
                }			

                
                // get the list of running scripts
                //running scripts
                this.RunningScripts.Clear();
                List<ScriptFile> runningScripts = sys.ScriptManager.GetRunningScripts();
                foreach (ScriptFile sf in runningScripts)
                {
                    this.RunningScripts.Add(sf.ID, sf.FrameCountDown);
                }               

                // get a grip on the layer count
                int layerCount = sys.GetLayerCount();

                // if the count of key frames is different from the layer count, just clear it out
                if (layerCount != this.DrawingKeyFrames.Count)
                {
                    this.DrawingKeyFrames.Clear();
                    this.PreviewDrawingKeyFrames.Clear();
                }
                 

                // for each layer, add or update a DrawingKeyFrame to the DrawingKeyFrames collection
                for (int layerIndex = 0; layerIndex < layerCount; layerIndex++)
                {
                    LayerBase lb = sys.GetLayer(layerIndex);

                    // if the layer is enabled, go ahead and do the work
                    if (lb != null)
                    {
                        // add if not already aded
                        if (!this.DrawingKeyFrames.ContainsKey(layerIndex))
                            this.DrawingKeyFrames.Add(layerIndex, new DrawingKeyFrame());

                        // update the drawingLayer from the SystemManager layer
                        this.DrawingKeyFrames[layerIndex].Update(lb, sys);

                        //update the preview layer if needed
                        if (lb.PreviewLayer != null)
                        {
                            // add if not already aded
                            if (!this.PreviewDrawingKeyFrames.ContainsKey(layerIndex))
                                this.PreviewDrawingKeyFrames.Add(layerIndex, new DrawingKeyFrame());

                            // update the drawingLayer from the SystemManager preview layer
                            this.PreviewDrawingKeyFrames[layerIndex].Update(lb.PreviewLayer, sys);
                        }
                    }
                }

                // get the transparency values
                byte programTransparency = sys.GetTransparency(0);
                byte previewTransparency = sys.GetTransparency(1);
                                
                // for each pixel space, add or update a DrawingPixelSpace to the PixelSpaces list
                DrawingPixelSpace dps;
                // An existing pixel space object is updated in place rather than replaced, so
                // other references to it stay current.
                foreach (PixelSpace ps in sys.PixelSpaces.Values)
                {
                    // update existing pixel space if it exists
                    if (this.PixelSpaces.ContainsKey(ps.ID))
                    {
                        // get the item and update
                        dps = this.PixelSpaces[ps.ID];
                        dps.CopyFrom(ps, this);
                    }
                    // or add it if new
                    else
                    {
                        dps = new DrawingPixelSpace(ps, this);
                        this.PixelSpaces.Add(ps.ID, dps);
                    }

                }

                // clean up obsolete pixel spaces
                if (this.PixelSpaces.Count > sys.PixelSpaces.Count)
                {
                    int index = 0;
                    // index advances only past kept entries, because Remove shifts the later keys
                    // down into the same position.
                    while (index < this.PixelSpaces.Count)
                    {
                        int id = this.PixelSpaces.Keys[index];
                        if (sys.PixelSpaces.ContainsKey(id))
                            index++;
                        else
                            this.PixelSpaces.Remove(id);
                    }
                }

                // handle the preview pixel spaces they are a dictionary of programID, previewID
                this.PreviewPixelSpaceIDs.Clear();
                layerCount = sys.PreviewPixelSpaces.Count;

                // add each preview as needed. New previews will be programmed
                for (int i = 0; i < layerCount; i++)
                {
                    // Get this ID
                    int id = (int)sys.PreviewPixelSpaces.GetKey(i);

                    // we want to handle multiple updates to this dictionary
                    if (this.PreviewPixelSpaceIDs.ContainsKey(id))
                        this.PreviewPixelSpaceIDs.Remove(id);

                    this.PreviewPixelSpaceIDs.Add(id, sys.PreviewPixelSpaces[id]);

                }
                

                // now handle outputs
                layerCount = sys.GetOutputCount();
                // Outputs are matched to sys.HAL.Outputs by position 0..count-1, not by ID.
                this.Outputs.EnsureSize(layerCount);

                // update existing output information
                for (int outputID = 0; outputID < layerCount; outputID++)
                {
                    OutputBase op = sys.HAL.Outputs[outputID];
                    
                    this.Outputs[outputID].CopyFrom(op);
                }


                //Routers
                if (sys.RouterHAL == null)
                {
                    if (this.Routers.Count > 0)
                    { 
                        this.Routers.Clear();
                    }
                }
                else
                {
                    this.Routers.UpdateList(sys.RouterHAL.Routers.Values, 
                        (DrawingDataRouter router) => { return router.ID; },
                        (RouterData router) => { return router.ID; },
                        (RouterData source, DrawingDataRouter target) => { target.CopyFrom(source); });
                }
                //Machines

                if (sys.MachineHAL == null)
                {
                    if (this.Machines.Count > 0)
                    {
                        this.Machines.Clear();
                    }
                }
                else
                {
                    // Machines are matched by position, following the system's list in key order.
                    SortedList<int, MachineData> machines = sys.MachineHAL.Machines;
                    this.Machines.EnsureSize(machines.Count);
                    for (int i = 0; i < machines.Count; i++)
                    {
                        this.Machines[i].CopyFrom(machines.Values[i].Port, sys);
                    }
                }

                //Mix effects
                lock (sys.MixEffects.SyncRoot)
                {
                    this.MixEffects.EnsureSize(sys.MixEffects.Keys.Cast<int>().ToList());
                    foreach (MixEffect me in sys.MixEffects)
                        this.MixEffects[me.ID].CopyFrom(me);
                }

                // The layers' inputs and places on their frames, once frames and routers are known.
                foreach (DrawingKeyFrame dkf in this.DrawingKeyFrames.Values.Concat(this.PreviewDrawingKeyFrames.Values))
                {
                    // This pass needs the routers, frames and key frames updated above. LayerIndex
                    // counts from the first layer on the same frame: if that layer has LayerID 5,
                    // a layer with LayerID 8 there gets 3. A background layer, or one without a
                    // frame, gets -1.
                    dkf.CurrentInputID = getInputID(dkf.SourceRouterID, dkf.SourceRouterInput);
                    DrawingKeyFrame first = dkf.IsBackground || dkf.FrameConfig == null ? null : GetFirstLayerOnFrame(dkf.FrameConfig.FrameID);
                    dkf.LayerIndex = first == null ? -1 : dkf.LayerID - first.LayerID;
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception in drawingData update: " + ex.Message, TracingLevel.Warning, this);
            }
        }
        #region EqualsOverride

        /// <summary>
        /// Compares two snapshots field by field, checking counts before entries. Sorted lists are
        /// compared position by position, so they match only with the same keys in the same order.
        /// Outputs, Machines and Routers are compared by list position.
        /// </summary>
        public override bool Equals(object obj)
        {
            DrawingData dD = obj as DrawingData;
            if (dD == null)
                return false;

            // easy to eliminate time of day checks
            if (dD.TimeOfDay != this.TimeOfDay)
                return false;

            //General settings...
            if (dD.ConfigLayer != this.ConfigLayer)
                return false;
            if (dD.ConfigOutput != this.ConfigOutput)
                return false;
            if (dD.OpMonOverlay != this.OpMonOverlay)
                return false;
            if (dD.ConfigSource != this.ConfigSource)
                return false;
            if (dD.DataIOIdle != this.DataIOIdle)
                return false;
            if (dD.DataIOStillServerConnected != this.DataIOStillServerConnected)
                return false;
            if (dD.LiveUpdatesEnabled != this.LiveUpdatesEnabled)
                return false;
            if (dD.PreviewOnlyScriptingEnabled != this.PreviewOnlyScriptingEnabled)
                return false;
            if (dD.HardwareType != this.HardwareType)
                return false;
            if (dD.DataObjectVersion != this.DataObjectVersion)
                return false;
            if (dD.DataObjectLastChangeType != this.DataObjectLastChangeType)
                return false;

            // number of elements that are bound in lists etc...

            if (dD.DrawingKeyFrames.Count != this.DrawingKeyFrames.Count)
                return false;
            if (dD.PreviewDrawingKeyFrames.Count != this.PreviewDrawingKeyFrames.Count)
                return false;
            if (dD.IsLayerZeroPreviewBackground != this.IsLayerZeroPreviewBackground)
                return false;
            if (dD.SystemFrameRate != this.SystemFrameRate)
                return false;
            if (dD.MachineHalEnabled != this.MachineHalEnabled)
                return false;
            if (dD.RouterHalEnabled != this.RouterHalEnabled)
                return false;
            if (dD.Outputs.Count != this.Outputs.Count)
                return false;
            if (dD.Machines.Count != this.Machines.Count)
                return false;
            if (dD.PercentComplete != this.PercentComplete)
                return false;
            if (dD.PixelSpaces.Count != this.PixelSpaces.Count)
                return false;
            if (dD.PreviewPixelSpaceIDs.Count != this.PreviewPixelSpaceIDs.Count)
                return false;
            if (dD.StereoPixelSpaceIDs.Count != this.StereoPixelSpaceIDs.Count)
                return false;
            if (dD.LastFrontPanelMsg != this.LastFrontPanelMsg)
                return false;
            if (dD.ProgressString != this.ProgressString)
                return false;            
            if (dD.Routers.Count != this.Routers.Count)
                return false;
            if (dD.Frames.Count != this.Frames.Count)
                return false;
            if (dD.RunningScripts.Count != this.RunningScripts.Count)
                return false;
            if (dD.DiagnosticWarnings.Count != this.DiagnosticWarnings.Count)
                return false;


            //compare objects separately

            //RunningScripts...
            int dc = dD.RunningScripts.Count;
            // The counts were found equal above, so indexing both lists up to dc stays in range.
            for (int i = 0; i < dc; i++)
            {
                int dKey = this.RunningScripts.Keys[i];
                int drKey = dD.RunningScripts.Keys[i];
                if (dKey != drKey)
                    return false;
                if (dD.RunningScripts[dKey] != this.RunningScripts[dKey])
                    return false;
            }

            //DiagnosticWarnings...
            dc = dD.DiagnosticWarnings.Count;
            for (int i = 0; i < dc; i++)
            {
                DiagnosticType dType = this.DiagnosticWarnings.Keys[i];
                DiagnosticType drType = dD.DiagnosticWarnings.Keys[i];
                if (dType != drType)
                    return false;
                if (dD.DiagnosticWarnings[dType] != this.DiagnosticWarnings[dType])
                    return false;
            }

            //Frames...
            dc = dD.Frames.Count;
            for (int i = 0; i < dc; i++)
            {
                int dKey = this.Frames.Keys[i];
                int drKey = dD.Frames.Keys[i];
                if (dKey != drKey)
                    return false;
                if (!dD.Frames[dKey].Equals(this.Frames[dKey]))
                    return false;
            }
            
            
            foreach (int index in this.DrawingKeyFrames.Keys)
            {
                if (!dD.DrawingKeyFrames.ContainsKey(index))
                    return false;
                DrawingKeyFrame layer = this.DrawingKeyFrames[index];
                DrawingKeyFrame drawLayer = dD.DrawingKeyFrames[index];
                if (!layer.Equals(drawLayer))
                    return false;
            }
            foreach (int index in this.PreviewDrawingKeyFrames.Keys)
            {
                if (!dD.PreviewDrawingKeyFrames.ContainsKey(index))
                    return false;
                DrawingKeyFrame layer = this.PreviewDrawingKeyFrames[index];
                DrawingKeyFrame drawLayer = dD.PreviewDrawingKeyFrames[index];
                if (!layer.Equals(drawLayer))
                    return false;
            }


            //Outputs...
            for (int i = 0; i < dD.Outputs.Count; i++)
            {
                DrawingOutput op = this.Outputs[i];
                DrawingOutput dop = dD.Outputs[i];
                if (!op.Equals(dop))
                    return false;
            }

            //Pixel Spaces
            for (int i = 0; i < dD.PixelSpaces.Count; i++)
            {
                int dKey = this.PixelSpaces.Keys[i];
                int drKey = dD.PixelSpaces.Keys[i];
                if (dKey != drKey)
                    return false;
                PixelSpace ps1 = this.PixelSpaces[dKey];
                PixelSpace ps2 = dD.PixelSpaces[drKey];
                if (!ps1.Equals(ps2))
                    return false;
            }

            //previewPixelSpaceIDs...
            for (int i = 0; i < dD.PreviewPixelSpaceIDs.Count; i++)
            {
                int k = (int)dD.PreviewPixelSpaceIDs.GetKey(i);
                if (!this.PreviewPixelSpaceIDs.ContainsKey(k))
                    return false;
                int value1 = (int)this.PreviewPixelSpaceIDs[k];
                int value2 = (int)dD.PreviewPixelSpaceIDs[k];
                if (value1 != value2)
                    return false;
            }

            //stereoPixelSpaceIDs...
            for (int i = 0; i < dD.StereoPixelSpaceIDs.Count; i++)
            {
                int k = dD.StereoPixelSpaceIDs.Keys[i];
                if (!this.StereoPixelSpaceIDs.ContainsKey(k))
                    return false;
                int value1 = this.StereoPixelSpaceIDs[k];
                int value2 = dD.StereoPixelSpaceIDs[k];
                if (value1 != value2)
                    return false;
            }

            //machines...
            for (int i = 0; i < dD.Machines.Count; i++)
            {
                DrawingDataMachine d = this.Machines[i];
                DrawingDataMachine dm = dD.Machines[i];

                if (!d.Equals(dm))
                    return false;
            }

            //Routers
            for (int i = 0; i < dD.Routers.Count; i++)
            {
                DrawingDataRouter dR = this.Routers[i];
                DrawingDataRouter drR = dD.Routers[i];

                if (!dR.Equals(drR))
                    return false;
            }

            //Mix effects
            if (dD.MixEffects.Count != this.MixEffects.Count)
                return false;
            for (int i = 0; i < dD.MixEffects.Count; i++)
            {
                if (!this.MixEffects.Values[i].Equals(dD.MixEffects.Values[i]))
                    return false;
            }


            return true;
        }
        #endregion

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        ///<summary>
        ///Determines if the specified command ID (Scripting command) is in preview or program.
        ///If it is in one or the other, that value is set to true.
        ///This is determined by examining if a DrawingKeyFrame is created in response to the 
        ///command.
        ///</summary>
        public void GetCommandKeyState(int id, out bool pvw, out bool pgm)
        {
            // A pixel space with Scale 1 counts as program and any other scale as preview. A key
            // frame whose pixel space is unknown sets neither flag. The search stops once both
            // flags are set.
            pvw = false;
            pgm = false;

            // check main key frames
            if (this.DrawingKeyFrames != null && this.DrawingKeyFrames.Count > 0)
            {
                // look for any layer that was created by the script command
                foreach (DrawingKeyFrame dkf in this.DrawingKeyFrames.Values)
                {
                    // if this command is the one that created this layer
                    if (dkf.Visible && dkf.LastScript == id)
                    {
                        PixelSpace ps = this.GetPixelSpace(dkf.PixelSpaceID);
                        if (ps != null)
                        {
                            // preview or program
                            if (ps.Scale == 1)
                                pgm = true;
                            else
                                pvw = true;
                        }
                    }

                    if( pvw && pgm)
                        return;
                }
            }

            // now check preview layers
            if (this.PreviewDrawingKeyFrames != null && this.PreviewDrawingKeyFrames.Count > 0)
            {
                // look for any layer that was created by the script command
                foreach (DrawingKeyFrame dkf in this.PreviewDrawingKeyFrames.Values)
                {
                    // if this command is the one that created this layer
                    if (dkf.Visible && dkf.LastScript == id)
                    {
                        PixelSpace ps = this.GetPixelSpace(dkf.PixelSpaceID);
                        if (ps != null)
                        {
                            // preview or program
                            if (ps.Scale == 1)
                                pgm = true;
                            else
                                pvw = true;
                        }
                    }

                    if (pvw && pgm)
                        return;
                }
            }
            
        }
        private delegate void commandKeyStateHandler(DrawingKeyFrame dkf);

        /// <summary>
        /// this method allows us to determine what frames intersect with
        /// a specific point on the the display
        /// </summary>
        /// <param name="viPosition">Point on the display</param>
        /// <returns>List of IDs</returns>
        public List<int> GetFrameConfigIDs(Point viPosition)
        {
            // A frame is listed once even when the point lies in both its program and its preview
            // area. IDs come in ascending FrameID order.
            List<int> frames = new List<int>();

            // for every frame
            foreach (DrawingFrame df in this.Frames.Values)
            {
                // if the point is within the frame
                if (df.ProgramAOR.Contains(viPosition))
                    // push the frame id
                    frames.Add(df.FrameID);
                else if (df.PreviewAOR.Contains(viPosition))
                    frames.Add(df.FrameID);
            }

            return frames;
        }

        /// <summary>
        /// this method allows us to determine what frames intersect with a pixel space
        /// </summary>
        /// <param name="pixelSpaceID">ID of the pixel space</param>
        /// <returns>List of Frame IDs</returns>
        public List<int> GetFrameConfigIDs(int pixelSpaceID)
        {
            // A program space (Scale 1) is tested against each frame's program area, any other
            // against the preview area. An unknown pixel space ID gives an empty list.
            List<int> frames = new List<int>();

            // get the pixel space
            PixelSpace ps = this.GetPixelSpace(pixelSpaceID);

            // if exists
            if (ps != null)
            {
                // get the rect of pixel space
                Rectangle psRect = ps.Rect;
                
                // for every frame
                foreach (DrawingFrame df in this.Frames.Values)
                {
                    // if the space is on the display 
                    Rectangle aor = ps.Scale == 1 ? df.ProgramAOR : df.PreviewAOR;                    

                        // determine if the pixel space falls on this output device
                        if (RectUtils.RectanglesTouch(psRect, aor))
                        {
                            // push the frame id
                            frames.Add(df.FrameID);
                        }                  
                }
            }

            return frames;
        }

        /// <summary>
        /// Model of the master frame: the frame named by the frames' RenewMasterFrameID, else the
        /// first frame. Null when there are no frames. A model outside the catalog (custom,
        /// virtual) is described by its enum value and the system's hardware type.
        /// </summary>
        public ModelInfo GetMasterFrameModelInfo()
        {
            if (Frames.Count == 0)
                return null;

            DrawingFrame frame = Frames.Values[0];
            DrawingFrame master;
            if (Frames.TryGetValue(frame.RenewMasterFrameID, out master) && master != null)
                frame = master;

            return SpyderModel.GetByEnum(frame.Model)
                ?? new ModelInfo { Model = frame.Model, Name = frame.Model.ToString(), HardwareType = HardwareType };
        }

        public DrawingOutput GetOutputConfig(int outputID)
        {
            if (this.Outputs == null)
                return null;

            return this.Outputs.FirstOrDefault((DrawingOutput output) => { return output.ID == outputID; });
        }

        /// <summary>
        /// Gets the drawing key frame associated with the specified layerID.
        /// </summary>
        /// <param name="layerID">The layer ID.</param>
        /// <returns>
        /// The program DrawingKeyFrame for the layer, or null if it does not exist.
        /// </returns>
        [Obsolete("Use other overload indicating a mixer bus")]
        public DrawingKeyFrame GetDrawingKeyFrame(int layerID)
        {
            // not found
            if (!this.DrawingKeyFrames.ContainsKey(layerID))
                return null;

            return this.DrawingKeyFrames[layerID];

        }

        /// <summary>
        /// Gets the drawing key frame associated with the specified layerID and mixer bus.
        /// </summary>
        /// <param name="bus">The bus.</param>
        /// <param name="layerID">The layer ID.</param>
        /// <returns>
        /// The DrawingKeyFrame on the program or preview bus.
        /// </returns>
        public DrawingKeyFrame GetDrawingKeyFrame(MixerBus bus, int layerID)
        {
            // not found
            if (!this.DrawingKeyFrames.ContainsKey(layerID))
                return null;

            // program is first
            DrawingKeyFrame programKeyFrame = this.DrawingKeyFrames[layerID];

            // if the program bus is request return it
            if (bus == MixerBus.Program)
            {
                return programKeyFrame;
            }

            else
            {
                // look for preview layer being hardware controlled
                PixelSpace ps = this.GetPixelSpace(programKeyFrame.PixelSpaceID);

                // if the program layer is not visible or not on a program pixel space, use it
                if ((!programKeyFrame.Visible) || (ps == null) || (ps.Scale != 1))
                    return programKeyFrame;

                // use the preview layer if there is one
                if (this.PreviewDrawingKeyFrames.ContainsKey(layerID))
                    return this.PreviewDrawingKeyFrames[layerID];

                // Reached when the program layer is visible on a program pixel space and no
                // preview key frame exists for this ID.
                return null;
            }
        }

        /// <summary>
        /// Gets the first keyFrame on the specified frame.
        /// Used to get the aspect, etc. info for materials that are positioned per frame
        /// </summary>
        /// <param name="frameID">The frame ID.</param>
        /// <returns></returns>
        public DrawingKeyFrame GetFirstLayerOnFrame(int frameID)
        {
            // Layers with LayerID below 2 are never counted as on a frame, here or in
            // GetLayersOnFrame. The first match is the first in key order.
            return this.DrawingKeyFrames.Values.FirstOrDefault(l => l.LayerID >= 2 && l.FrameConfig != null && l.FrameConfig.FrameID == frameID);
           
        }
        
        /// <summary>
        /// Gets the layer count on frame.
        /// </summary>
        /// <param name="frameID">The frame ID.</param>
        /// <returns></returns>
        public int GetLayerCountOnFrame(int frameID)
        {
            return GetLayersOnFrame(frameID).Count();
        }

        public IEnumerable<DrawingKeyFrame> GetLayersOnFrame(int frameID)
        {
            return this.DrawingKeyFrames.Values.Where(l => l.LayerID >= 2 && l.FrameConfig != null && l.FrameConfig.FrameID == frameID);
        }

        /// <summary>
        /// Gets the transparency.
        /// </summary>
        /// <param name="bus">The bus.</param>
        /// <param name="layerID">The layer ID.</param>
        /// <returns></returns>
        public byte GetTransparency(MixerBus bus, int layerID)
        {
            // An unknown layer reads as fully 0xFF.
            DrawingKeyFrame dkf = this.GetDrawingKeyFrame(bus, layerID);

            // not found
            if (dkf == null)
                return 0xFF;

            // get current preview transparency
            return dkf.Transparency;
            
        }

        /// <summary>
        /// Gets the mixer bus for the specified Drawing Key Frame (layer).
        /// </summary>
        /// <param name="dkf">The DKF.</param>
        /// <returns></returns>
        public MixerBus GetMixerBus(DrawingKeyFrame dkf)
        {
            // default is program
            if (dkf == null)
                return MixerBus.Program;

            // A key frame found among the program key frames is judged by its pixel space, and one
            // without a known pixel space counts as program. Anything else, including every
            // preview key frame, is Preview.
            if (this.DrawingKeyFrames.ContainsValue(dkf))
            {
                PixelSpace ps = this.GetPixelSpace(dkf.PixelSpaceID);
                if (ps == null || ps.Scale == 1)
                    return MixerBus.Program;

                return MixerBus.Preview;
            }

            return MixerBus.Preview;
            
        }

        public TimeCode GetCountDownForScript(int scriptID)
        {
            TimeCode code = null;
            // Null means the script is not running. The stored value is a frame count read at
            // SystemFrameRate.
            if (this.RunningScripts.ContainsKey(scriptID))
            {
                long value = this.RunningScripts[scriptID];
                code = new TimeCode(this.SystemFrameRate,value);
            }

            return code;
        }

        /// <summary>
        /// Gets the current cue for script.
        /// </summary>
        /// <param name="scriptID">The script ID.</param>
        /// <returns>-1 or the appropriate cue number</returns>
        /// <remarks>
        /// The search algorithm is designed to find the preview OR the program cue corresponding 
        /// to the script.
        /// </remarks>
        public int GetCurrentCueForScript(int scriptID)
        {
            // first program layers
            int retVal = -1;
            foreach (DrawingKeyFrame key in this.DrawingKeyFrames.Values)
            {
                if (key.LastScript == scriptID)
                {
                    int cue = key.LastCue;

                    // if we are in preview mode, and this keyframe is in preview, we want to 
                    // ignore it to use the matching frame in preview
                    if (this.PreviewOnlyScriptingEnabled && this.PixelSpaces.ContainsKey(key.PixelSpaceID))
                    {
                        PixelSpace ps = this.PixelSpaces[key.PixelSpaceID];
                        if (ps.Scale == 1)
                        {
                            retVal = key.LastCue;
                            continue;
                        }
                        else
                            cue = key.LastCue - 1;
                    }

                    return cue;
                }
            }

            // no program, let's use preview
            foreach (DrawingKeyFrame key in this.PreviewDrawingKeyFrames.Values)
            {
                if (key.LastScript == scriptID)
                {
                    int cue = key.LastCue;

                    // because we increment on program, let's use the preview script
                    if (!this.PreviewOnlyScriptingEnabled)
                        cue--;

                    return cue;
                }

            }

            // This is -1 unless a fallback program cue was recorded above.
            return retVal;
        }

        /// <summary>
        /// Outputs the Configuration is valid.
        /// </summary>
        /// <param name="outputID">The output ID.</param>
        /// <param name="whyItsNotValid">If not valid, the reason .</param>
        /// <returns></returns>
        public bool OutputConfigurationIsValid(int outputID, out string whyItsNotValid)
        {
            DrawingOutput outConfig = this.GetOutputConfig(outputID);
            if (outConfig == null)
            {
                whyItsNotValid = "Output not found";
                return false;
            }

            if (outConfig.OutputType == OutputModuleType.X20)
            {
                // X20 vectors
                //Outputs/Bandwidth vectors:
                //
                //output 2,3  = none
                //outputs 1,4 = none or "full dual-link"
                //outputs 5,8 = single-link or none
                //outputs 6,7 = single-link or none
                bool firstTwoOnModule = !((outputID % 2) == 0);

                if ((firstTwoOnModule) && (outConfig.IsDualLinkBandwidth()))
                {
                    // Messages number outputs from 1, so outputID 1 is reported as output 2.
                    whyItsNotValid = string.Format("Output {0} does not support dual-link bandwidth.", outputID + 1);
                    return false;
                }
            }
            else if ((outConfig.OutputType == OutputModuleType.SpyderUniversal) || (outConfig.OutputType == OutputModuleType.OutputBase))
            {

                // These module types refuse dual-link bandwidth on every output.
                if (outConfig.IsDualLinkBandwidth())
                {
                    whyItsNotValid = string.Format("Output {0} does not support dual-link bandwidth.", outputID + 1);
                    return false;
                }
            }



            // otherwise 
            whyItsNotValid = string.Empty;
            return true;
        }


        /// <summary>
        /// Gets the master renewal frame ID for the specified regen frame ID.
        /// </summary>
        /// <param name="frameID">The child frame ID.</param>
        /// <returns>The ID of the master regen frame or -1</returns>
        public int GetMasterRenewalFrameID(int frameID)
        {
            // An unknown frame gives -1.
            if (this.Frames.ContainsKey(frameID))
                return this.Frames[frameID].RenewMasterFrameID;

            return -1;
        }

        public List<int> GetMasterRenewalFrameIDs()
        {
            // One entry per distinct master, in order of first appearance among the frames in
            // ascending ID.
            return (from frame in Frames
                    select frame.Value.RenewMasterFrameID).Distinct().ToList();
        }

        /// <summary>
        /// Determines whether the pixel space with the specified ID
        /// is a program pixel space.
        /// </summary>
        /// <param name="pixelSpaceID">The pixel space ID.</param>
        /// <returns>
        /// <c>true</c> if it is a program image, <c>false</c> if it is a preview image
        /// </returns>
        public bool IsPixelSpaceProgram(int pixelSpaceID)
        {
            // is this ID a value contained in the preview pixel space IDs?  If so, we're preview
            if (this.PreviewPixelSpaceIDs.ContainsValue(pixelSpaceID))
                return false;

            // Any ID not listed as a preview, including an unknown one, counts as program.
            return true;
        }

        /// <summary>
        /// A null source changes nothing. Routers and Outputs are keyed by ID and Machines by Port
        /// when they are updated; the scalar fields are copied last.
        /// </summary>
        public void CopyFrom(DrawingData source)
        {
            if (source == null)
                return;
            this.TimeOfDay = source.TimeOfDay;

            // The preview map is rebuilt rather than merged.
            this.PreviewPixelSpaceIDs.Clear();
            int count = source.PreviewPixelSpaceIDs.Count;
            for (int i = 0; i < count; i++)
            {
                int id = (int)source.PreviewPixelSpaceIDs.GetKey(i);
                PreviewPixelSpaceIDs.Add(id, (int)source.PreviewPixelSpaceIDs[id]);
            }

            this.StereoPixelSpaceIDs.UpdateList(source.StereoPixelSpaceIDs);

            this.DiagnosticWarnings.UpdateList(source.DiagnosticWarnings);

            this.DrawingKeyFrames.UpdateList<int, DrawingKeyFrame>(source.DrawingKeyFrames,
                (DrawingKeyFrame sourceItem, DrawingKeyFrame targetItem) => { targetItem.CopyFrom(sourceItem); });

            this.PreviewDrawingKeyFrames.UpdateList<int, DrawingKeyFrame>(source.PreviewDrawingKeyFrames,
                (DrawingKeyFrame sourceItem, DrawingKeyFrame targetItem) => { targetItem.CopyFrom(sourceItem); });

            this.PixelSpaces.UpdateList<int, DrawingPixelSpace>(source.PixelSpaces, 
                (DrawingPixelSpace sourceItem, DrawingPixelSpace targetItem) => { targetItem.CopyFrom(sourceItem, this); });

            this.Routers.UpdateList(source.Routers,
                (DrawingDataRouter router) => { return router.ID; },
                (DrawingDataRouter sourceItem, DrawingDataRouter targetItem) => { targetItem.CopyFrom(sourceItem); });
                
            this.Frames.UpdateList<int, DrawingFrame>(source.Frames,
                (DrawingFrame sourceItem, DrawingFrame targetItem) => { targetItem.CopyFrom(sourceItem); });

            this.Outputs.UpdateList(source.Outputs,
                (DrawingOutput output) => { return output.ID; },
                (DrawingOutput sourceItem, DrawingOutput targetItem) => { targetItem.CopyFrom(sourceItem); });

            this.RunningScripts.UpdateList(source.RunningScripts);

            this.Machines.UpdateList(source.Machines,
                (DrawingDataMachine machine) => { return machine.Port; },
                (DrawingDataMachine sourceItem, DrawingDataMachine targetItem) => { targetItem.CopyFrom(sourceItem); });

            this.MixEffects.UpdateList<int, DrawingMixEffect>(source.MixEffects,
                (DrawingMixEffect sourceItem, DrawingMixEffect targetItem) => { targetItem.CopyFrom(sourceItem); });

            

            this.LastFrontPanelMsg = source.LastFrontPanelMsg;
            this.ProgressString = source.ProgressString;
            this.PercentComplete = source.PercentComplete;
            this.IsLayerZeroPreviewBackground = source.IsLayerZeroPreviewBackground;
            this.SystemFrameRate = source.SystemFrameRate;
            this.ConfigLayer = source.ConfigLayer;
            this.ConfigSource = source.ConfigSource;
            this.ConfigOutput = source.ConfigOutput;
            this.OpMonOverlay = source.OpMonOverlay;
            this.DataIOIdle = source.DataIOIdle;
            this.DataIOStillServerConnected = source.DataIOStillServerConnected;
            this.LiveUpdatesEnabled = source.LiveUpdatesEnabled;
            this.PreviewOnlyScriptingEnabled = source.PreviewOnlyScriptingEnabled;
            this.HardwareType = source.HardwareType;
            this.DataObjectVersion = source.DataObjectVersion;
            this.DataObjectLastChangeType = source.DataObjectLastChangeType;
            this.MachineHalEnabled = source.MachineHalEnabled ;
            this.RouterHalEnabled = source.RouterHalEnabled ;

        }

        /// <summary>
        /// Gets the pixel space.
        /// </summary>
        /// <param name="pixelSpaceID">The pixel space ID.</param>
        /// <returns>NULL if no pixel space with the ID, else the pixel space.</returns>
        public DrawingPixelSpace GetPixelSpace(int pixelSpaceID)
        {
            if (this.PixelSpaces.ContainsKey(pixelSpaceID))
                return this.PixelSpaces[pixelSpaceID];

            return null;
        }

        /// <summary>
        /// Gets the preview pixel space ID associated with the specified programID.
        /// </summary>
        /// <param name="programID">The pixel space ID of the program matte.</param>
        /// <returns>
        /// null if no preview with the programID, else the preview pixel space
        /// </returns>
        public DrawingPixelSpace GetPreviewPixelSpace(int programID)
        {
            if (this.PreviewPixelSpaceIDs.ContainsKey(programID))
            {
                int previewID = (int)this.PreviewPixelSpaceIDs[programID];
                return this.GetPixelSpace(previewID);
            }

            return null;
        }

        /// <summary>
        /// Gets the program pixel space ID associated with the specified previewID.
        /// </summary>
        /// <param name="previewID">The pixel space ID of the preview matte.</param>
        /// <returns>
        /// null if no program with the previewID, else the program pixel space
        /// </returns>
        public DrawingPixelSpace GetProgramPixelSpace(int previewID)
        {
            if (this.PreviewPixelSpaceIDs.ContainsValue(previewID))
            {
                // When several program spaces map to the same preview, the lowest program ID wins.
                foreach (int programID in this.PreviewPixelSpaceIDs.Keys)
                {
                    if ((int)this.PreviewPixelSpaceIDs[programID] == previewID)
                        return this.GetPixelSpace(programID);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the system-wide IDs of the frame's inputs, the inputs of its internal crosspoint:
        /// frames in ID order number their inputs on from those of the frames before them.
        /// </summary>
        /// <returns>an empty list for a frame with no internal crosspoint or no such frame</returns>
        public List<int> GetInputIDs(int frameID)
        {
            // For example, frames 1 and 2 with internal crosspoints of 12 and 8 inputs give frame
            // 1 the IDs 0..11 and frame 2 the IDs 12..19. A frame without such a crosspoint takes
            // no IDs and shifts none.
            List<int> inputIDs = new List<int>();
            int firstInputID = 0;
            foreach (DrawingFrame frame in this.Frames.Values)
            {
                // ControlLevel is matched against the frame ID to find the crosspoint of each
                // frame.
                DrawingDataRouter router = this.Routers.FirstOrDefault(r => r.IsX20InternalCrosspoint() && r.ControlLevel == frame.FrameID);
                int inputCount = router == null ? 0 : router.Inputs;
                if (frame.FrameID == frameID)
                {
                    for (int i = 0; i < inputCount; i++)
                        inputIDs.Add(firstInputID + i);
                    break;
                }
                firstInputID += inputCount;
            }
            return inputIDs;
        }

        /// <summary>
        /// Gets the name of a system-wide input ID (see GetInputIDs): the ID of its frame and its
        /// number on that frame from 1, as "frame-input"; an ID no frame has is named by itself.
        /// </summary>
        public string GetSpyderSInputChannelName(int inputID)
        {
            int firstInputID = 0;
            foreach (DrawingFrame frame in this.Frames.Values)
            {
                DrawingDataRouter router = this.Routers.FirstOrDefault(r => r.IsX20InternalCrosspoint() && r.ControlLevel == frame.FrameID);
                int inputCount = router == null ? 0 : router.Inputs;
                // With the frames above, ID 13 falls in frame 2's range 12..19 and is named "2-2".
                if (inputID >= firstInputID && inputID < firstInputID + inputCount)
                    return frame.FrameID + "-" + (inputID - firstInputID + 1);
                firstInputID += inputCount;
            }
            return inputID.ToString();
        }

        /// <summary>
        /// Gets the background mix effect of the pixel space.
        /// </summary>
        /// <returns>null if the pixel space has no background mix effect</returns>
        public DrawingMixEffect GetBackgroundMixEffectForPixelSpace(int pixelSpaceID)
        {
            // The first background mix effect for the space in ID order, or null.
            return this.MixEffects.Values.FirstOrDefault(me => me.Type == MixEffectType.Background && me.BackgroundPixelSpaceId == pixelSpaceID);
        }

        /// <summary>
        /// Gets the Normal mix effects not selected onto a layer.
        /// </summary>
        public IEnumerable<DrawingMixEffect> GetAvailableNormalMixEffects()
        {
            // A LayerID below zero marks a mix effect not selected onto a layer.
            return this.MixEffects.Values.Where(me => me.Type == MixEffectType.Normal && me.LayerID < 0);
        }

        #region machine handling

        ///<summary>
        ///Returns a machine definition information for the specified machine ID.
        ///</summary>
        public DrawingDataMachine GetMachine(int machineID)
        {
            // we need to make sure we have machines so the indexing works
            if (this.Machines == null)
            {
                return null;
            }

            // machine IDs are the port, or index
            if ((machineID < 0) || (machineID >= this.Machines.Count))
            {
                return null;
            }

            // get the machine
            DrawingDataMachine machine = this.Machines[machineID];

            // return the machine
            return machine;
        }
        #endregion

        #region router handling
        ///<summary>
        ///Returns a router definition with the specified index.
        ///</summary>
        /// <summary>
        /// The system-wide input ID (see GetInputIDs) a router input comes in on: with no router
        /// (a negative router ID) the router input is the input ID itself; through a frame's
        /// internal crosspoint it is that frame's input; otherwise -1.
        /// </summary>
        private int getInputID(int routerID, int routerInput)
        {
            // With the frames above, input 3 of frame 2's crosspoint is system-wide ID 15. An
            // input outside the crosspoint's count, or a router that is not an internal
            // crosspoint, gives -1.
            if (routerID < 0)
                return routerInput;
            DrawingDataRouter router = GetRouter(routerID);
            if (router == null || !router.IsX20InternalCrosspoint())
                return -1;
            List<int> inputIDs = GetInputIDs(router.ControlLevel);
            return routerInput >= 0 && routerInput < inputIDs.Count ? inputIDs[routerInput] : -1;
        }

        public DrawingDataRouter GetRouter(int routerID)
        {
            if (this.Routers == null || this.Routers.Count == 0)
                return null;

            // for now, we just euther get it or we don't
            for (int i = 0; i < this.Routers.Count; i++)
            {
                if (this.Routers[i].ID == routerID)
                    return this.Routers[i];
            }

            return null;
        }

        ///<summary>
        ///Returns the router input for the specified output index downsream of the  router.
        ///</summary>
        public int GetRouterInput(int routerID, int outputIndex)
        {
            DrawingDataRouter routerDef = this.GetRouter(routerID);
            // Gives -1 for an unknown router or an output index outside 0..Outputs-1. Otherwise it
            // returns the crosspoint entry, which can itself be -1.
            if (routerDef == null || outputIndex < 0 || outputIndex >= routerDef.Outputs)
                return -1;

            // get values from array
            return routerDef.Crosspoints[outputIndex];
        }
        #endregion

        /// <summary>
        /// Reassembles a snapshot from packets built by ToPacketArray. offset points at the version
        /// byte, past any user header. Returns true only for the packet that completes its sequence
        /// and triggers deserialize. Every other packet returns false, whether it is accepted and
        /// cached, a duplicate, or rejected.
        /// </summary>
        public bool FromByteArray(byte[] Stream, int offset, string ImageFolder)
        {
            int index = offset;
            if (Stream == null || Stream.Length < HEADER_SIZE)
                return false;

            byte committedVersion = Stream[index++];
            byte committedType = Stream[index++];
            byte sequenceID = Stream[index++];
            byte packetIndex = Stream[index++];
            byte packetCount = Stream[index++];


            //calculate data size
            int dataSize = Stream[index++];
            dataSize += Stream[index++] << 8;

            //compression
            bool compressed = ((char)committedType == 'C');

            if (VERSION != committedVersion)
            {
                return false;
            }

            // The announced size is checked against the bytes from offset onward before that many
            // bytes are copied out of the packet.
            if (dataSize > ((Stream.Length - offset)))
            {
                TraceQueue.Trace("DrawingData: Invalid packet size specified in header: " + dataSize.ToString(), TracingLevel.Information, this);
                return false;
            }

            //cache the current frame's byte[] if this is a new sequence
            if (sequenceID != this.rxSequence)
            {
                this.rxCache.Clear();
                this.rxSequence = sequenceID;
                this.rxPacketCount = packetCount;
            }

            //inconsistent data?
            if (packetCount != this.rxPacketCount)
            {
                TraceQueue.Trace("DrawingData: Invalid packet count in current sequence", TracingLevel.Information, this);
                return false;
            }

            //duplicate data?
            if (this.rxCache.ContainsKey(packetIndex))
                return false;

            //add the entire packet to the cache
            byte[] data = new byte[dataSize];
            Array.Copy(Stream, index, data, 0, dataSize);
            this.rxCache.Add(packetIndex, data);


            //deserialize if all packets have arrived since the last deserialization
            if (this.rxCache.Count == packetCount)
            {
                //cache the data out so we only deserialize once all the packets arrive, but only one time after that...
                int dSize = this.rxCache.Values.Sum((byte[] array) => { return array == null ? 0 : array.Length; });
                byte[] binaryData = new byte[dSize];
                int index2 = 0;
                for (int j = 0; j < packetCount; j++)
                {
                    byte[] packet = this.rxCache[j];
                    if (packet == null)
                    {
                        return false;
                    }
                    int length = packet.Length;
                    Array.ConstrainedCopy(packet, 0, binaryData, index2, length);
                    index2 += length;
                }

                // deserialize it all...
                if (compressed)
                    this.deserialize(this.decompress(binaryData, 0, binaryData.Length), ImageFolder);
                else
                    this.deserialize(binaryData, ImageFolder);

                // After a sequence completes, the cache starts empty. The same sequence completes
                // again only if all of its packets arrive again.
                this.rxCache.Clear();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The uncompressed byte count of the last serialize.
        /// </summary>
        protected int lastTxPacketSize = 1024;
        /// <summary>
        /// -1 is a value no sequence byte can take, so the first packet received always starts a
        /// new sequence.
        /// </summary>
        protected int rxSequence = -1;
        protected int rxPacketCount = -1;

        /// <summary>
        /// Packets of the current sequence, keyed by packet index.
        /// </summary>
        protected SortedList<int, byte[]> rxCache = new SortedList<int, byte[]>();
        protected System.IO.MemoryStream txCache = new System.IO.MemoryStream();
        protected object txLock = new object();

        /// <summary>
        /// Deserializes the drawing data object from the specified byte stream.
        /// </summary>
        /// <param name="Stream">The Stream.</param>
        protected void deserialize(byte[] Stream, string ImageFolder)
        {
            // Null or empty input leaves every field as it was.
            if (Stream == null || Stream.Length == 0)
                return;

            // Every collection is emptied before reading, so the result holds only what this
            // stream carries and no entries left from an earlier snapshot.
            this.PreviewPixelSpaceIDs.Clear();
            this.StereoPixelSpaceIDs.Clear();
            this.PixelSpaces.Clear();
            this.DrawingKeyFrames.Clear();
            this.PreviewDrawingKeyFrames.Clear();
            this.Routers.Clear();
            this.Outputs.Clear();
            this.Machines.Clear();
            this.Frames.Clear();
            this.RunningScripts.Clear();
            this.MixEffects.Clear();

            int index = 0;

            //build the size information
            int psc = Stream[index++];
            int drc = Stream[index++];
            int pdrc = Stream[index++];
            int rc = Stream[index++];
            int oc = Stream[index++];
            int pc = Stream[index++];
            int spc = Stream[index++];
            int mc = Stream[index++];
            int fc = Stream[index++];
            int sc = Stream[index++];
            int dc = Stream[index++];

            // build the base data
            this.TimeOfDay = new TimeSpan(Stream[index++], Stream[index++],Stream[index++]);
            this.PercentComplete = Stream[index++];
            this.LastFrontPanelMsg = (FrontPanelDisplayCommand)Stream[index++];

            // Strings are zero-terminated ASCII. An empty string on the sending side arrives as
            // string.Empty, not null.
            this.ProgressString = getString(Stream, ref index);
            this.ConfigSource = getString(Stream, ref index);
            this.ConfigLayer = getInt(Stream, ref index);
            this.ConfigOutput = getInt(Stream, ref index);

            this.HardwareType = (HardwareType)Stream[index++];
            this.DataObjectVersion = getInt(Stream, ref index);
            this.DataObjectLastChangeType = (DataTypes)this.getInt(Stream, ref index);

            //handle bit fields here...
            byte flags = Stream[index++];

            // pack these 1-bit properties in one byte
            this.OpMonOverlay = (flags & 0x01) > 0;
            this.IsLayerZeroPreviewBackground = (flags & 0x02) > 0;
            this.MachineHalEnabled = (flags & 0x04) > 0;
            this.RouterHalEnabled = (flags & 0x08) > 0;
            this.DataIOIdle = (flags & 0x10) > 0;
            this.PreviewOnlyScriptingEnabled = (flags & 0x20) > 0;
            this.DataIOStillServerConnected = (flags & 0x40) > 0;
            this.LiveUpdatesEnabled = (flags & 0x80) > 0;

            this.SystemFrameRate = (FieldRate)Stream[index++];

            // get the frame configurations(not config files as we'd assume :(  )
            for (int i = 0; i < fc; i++)
            {
                // Frame IDs and their RenewMasterFrameID travel as single bytes, so both lie in
                // 0..255 on this end.
                int id = Stream[index++];
                this.Frames.Add(id, new DrawingFrame()
                {
                    FrameID = id,
                    FrameAOR = this.getRectangle(Stream, ref index),
                    ProgramAOR = this.getRectangle(Stream, ref index),
                    PreviewAOR = this.getRectangle(Stream, ref index),
                    Model = (SpyderModels)Stream[index++],
                    RenewMasterFrameID = Stream[index++]
                });
            }

            // get running scripts
            this.RunningScripts.Clear();
            for (int i = 0; i < sc; i++)
            {
                int ID = this.getInt(Stream, ref index);
                long countDown = this.getLong(Stream, ref index);
                this.RunningScripts.Add(ID, countDown);

            }

            // preview pixel space osrting
            this.PreviewPixelSpaceIDs.Clear();
            for (int i = 0; i < pc; i++)
            {
                // Preview and stereo pairs travel as signed 16-bit values, so an ID above 32767
                // comes back negative.
                int programID = this.getShort(Stream, ref index);
                int previewID = this.getShort(Stream, ref index);
                this.PreviewPixelSpaceIDs.Add(programID, previewID);
            }

            this.StereoPixelSpaceIDs.Clear();
            for (int i = 0; i < spc; i++)
            {
                int anchorID = this.getShort(Stream, ref index);
                int extraID = this.getShort(Stream, ref index);
                this.StereoPixelSpaceIDs.Add(anchorID, extraID);
            }

            // pixel space ordering
            this.PixelSpaces.Clear();
            for (int i = 0; i < psc; i++)
            {
                DrawingPixelSpace ps = new DrawingPixelSpace();
                ps.Rect = this.getRectangle(Stream, ref index);
                ps.Scale = this.getFloat(Stream, ref index);
                ps.RenewMasterFrameID = this.getInt(Stream, ref index);
                ps.ID = getShort(Stream, ref index);
                ps.Name = this.getString(Stream, ref index);


                // Stills arrive as bare file names and are joined here to the local ImageFolder.
                // An unusable name or missing folder yields an empty string.
                ps.LastBackgroundStill = this.getFullStillName(this.getString(Stream, ref index), ImageFolder);
                ps.NextBackgroundStill = this.getFullStillName(this.getString(Stream, ref index), ImageFolder);

                this.PixelSpaces.Add(ps.ID, ps);
            }

            // Key frame data
            this.DrawingKeyFrames.Clear();
            this.PreviewDrawingKeyFrames.Clear();
            // The first drc entries are program key frames and the rest are preview key frames,
            // the same order in which serialize writes them.
            int count = drc + pdrc;
            for (int i = 0; i < count; i++)
            {
                DrawingKeyFrame dkf = new DrawingKeyFrame();
                KeyFrame kf = dkf.KeyFrame;

                dkf.Priority = getShort(Stream, ref index);
                dkf.HActive = getShort(Stream, ref index);
                dkf.VActive = getShort(Stream, ref index);
                dkf.LayerID = getShort(Stream, ref index);

                // cache the horizontal offset until later...
                short horOffset = getShort(Stream, ref index);
                
                dkf.PixelSpaceID = this.getInt(Stream, ref index);
                dkf.EffectID = this.getInt(Stream, ref index);
                dkf.LastScript = this.getInt(Stream, ref index);
                dkf.LastCue = this.getInt(Stream, ref index);
                dkf.Thumbnail = this.getFullStillName(this.getString(Stream, ref index), ImageFolder);
                dkf.WindowLabel = this.getString(Stream, ref index);
                dkf.Source = this.getString(Stream, ref index);
                dkf.LoadedStill = this.getString(Stream, ref index);
                dkf.SourceRouterID = this.getInt(Stream, ref index);
                dkf.SourceRouterInput = this.getInt(Stream, ref index);
                dkf.InputConfigID = this.getInt(Stream, ref index);
                dkf.LinearKeySource = this.getString(Stream, ref index);
                dkf.LinearKeyRouterID = this.getInt(Stream, ref index);
                dkf.LinearKeyRouterInput = this.getInt(Stream, ref index);
                dkf.AspectRatio = this.getFloat(Stream, ref index);
                dkf.LayerRect = this.getRectangle(Stream, ref index);
                dkf.AoiRect = this.getRectangle(Stream, ref index);
                dkf.ElementType = (ElementType)Stream[index++];
                dkf.Transparency = Stream[index++];

                //pack the individual bits in 2-bytes each
                flags = Stream[index++];
                dkf.IsMixer = (flags & 0x01) > 0;
                dkf.IsFrozen = (flags & 0x02) > 0;
                dkf.IsSlave = (flags & 0x04) > 0;
                dkf.AlwaysRelative = (flags & 0x08) > 0;
                kf.BorderOutsideSoftBottom = (flags & 0x10) > 0;
                kf.BorderOutsideSoftLeft = (flags & 0x20) > 0;
                kf.BorderOutsideSoftRight = (flags & 0x40) > 0;
                dkf.AutoSyncOnTimingChange = (flags & 0x80) > 0;

                flags = Stream[index++];
                kf.BorderOutsideSoftTop = (flags & 0x01) > 0;
                kf.UseDefaultMotionValues = (flags & 0x02) > 0;
                dkf.IsBackground = (flags & 0x04) > 0;
                dkf.IsHardwarePreview = (flags & 0x08) > 0;
                dkf.IsMixing = (flags & 0x10) > 0;
                dkf.IsWithinPixelSpace = (flags & 0x20) > 0;
                dkf.HdcpAuthenticated = (flags & 0x40) > 0;
                dkf.InputConnectionDetected = (flags & 0x80) > 0;
                dkf.CurrentInputID = getShort(Stream, ref index);
                dkf.LayerIndex = getShort(Stream, ref index);

                kf.BorderThickness = getShort(Stream, ref index);
                kf.HSize = getShort(Stream, ref index);
                kf.BorderInsideSoftness = getShort(Stream, ref index);
                kf.BorderOutsideSoftness = getShort(Stream, ref index);
                kf.ShadowHOffset = getShort(Stream, ref index);
                kf.ShadowVOffset = getShort(Stream, ref index);
                kf.ShadowHSize = getShort(Stream, ref index);
                kf.ShadowVSize = getShort(Stream, ref index);
                kf.ShadowSoftness = getShort(Stream, ref index);
                kf.ShadowTransparency = getShort(Stream, ref index);
                kf.BorderLumaOSBot = getShort(Stream, ref index);
                kf.BorderLumaOSLeft = getShort(Stream, ref index);
                kf.BorderLumaOSRight = getShort(Stream, ref index);
                kf.BorderLumaOSTop = getShort(Stream, ref index);
                kf.CloneOffset = getFloat(Stream, ref index);
                kf.HPos = getFloat(Stream, ref index);
                kf.VPos = getFloat(Stream, ref index);
                kf.TopCrop = getFloat(Stream, ref index);
                kf.LeftCrop = getFloat(Stream, ref index);
                kf.RightCrop = getFloat(Stream, ref index);
                kf.BottomCrop = getFloat(Stream, ref index);
                kf.Zoom = getFloat(Stream, ref index);
                kf.AspectRatioOffset = getFloat(Stream, ref index);
                kf.EaseIn = getFloat(Stream, ref index);
                kf.EaseOut = getFloat(Stream, ref index);
                kf.PanH = getInt(Stream, ref index);
                kf.PanV = getInt(Stream, ref index);
                kf.Duration = getShort(Stream, ref index);
                kf.CloneMode = (CloneMode)Stream[index++];
                kf.BorderRed = Stream[index++];
                kf.BorderGreen = Stream[index++];
                kf.BorderBlue = Stream[index++];
                kf.ShadowRed = Stream[index++];
                kf.ShadowGreen = Stream[index++];
                kf.ShadowBlue = Stream[index++];
                kf.CropAnchor = (CropAnchorTypes)Stream[index++];
                dkf.StereoMode = (InputStereoMode)Stream[index++];

                // frame config ID
                int frameConfigID = Stream[index++];
                // Frame settings are copied only when this frame ID came in the frame block. That
                // is why frames are read before key frames.
                if (this.Frames.ContainsKey(frameConfigID))
                    dkf.FrameConfig.CopyFrom(this.Frames[frameConfigID]);

                kf.BorderShapeSource = (ShapeSource)Stream[index++];
                kf.BorderShape = (ShapeType)Stream[index++];
                kf.BorderShapeFile = getString(Stream, ref index);
                kf.BorderFillSource = (TextureFillSource)Stream[index++];
                kf.BorderTextureType = (TextureType)Stream[index++];
                kf.BorderTileMode = (TextureTileMode)Stream[index++];
                kf.BorderTextureFile = getString(Stream, ref index);                
                // CloneRect takes LayerRect's position and size and moves only horizontally. With
                // LayerRect.X = 100 and horOffset = 960, CloneRect.X is 1060 and CloneRect.Y
                // equals LayerRect.Y.
                dkf.CloneRect = dkf.LayerRect;
                dkf.CloneRect.Offset(horOffset, 0);

                // The index, not any field of the key frame, decides whether it belongs to program
                // or preview.
                if (i < drc)
                {
                    this.DrawingKeyFrames.Add(dkf.LayerID, dkf);
                }
                else
                {
                    this.PreviewDrawingKeyFrames.Add(dkf.LayerID, dkf);
                }
            }

            // repack routers
            this.Routers.Clear();
            for (int i = 0; i < rc; i++)
            {
                DrawingDataRouter rm = new DrawingDataRouter();
                rm.Name = getString(Stream, ref index);
                rm.TransportType = getString(Stream, ref index);
                rm.RouterType = getString(Stream, ref index);
                rm.IPAddress = getString(Stream, ref index);

                // bit fields...
                flags = Stream[index++];
                rm.IPRouter = (flags & 0x01) > 0;
                rm.SerialRouter = (flags & 0x02) > 0;
                rm.LevelControlledRouter = (flags & 0x04) > 0;

                rm.ID = Stream[index++];
                rm.Inputs = this.getShort(Stream, ref index);
                rm.Outputs = this.getShort(Stream, ref index);
                rm.Port = Stream[index++];
                rm.ConnectorType = (InputConnector)Stream[index++];
                rm.ControlLevel = getInt(Stream, ref index);
                rm.LevelCount = getInt(Stream,ref index);

                int patchCount = Stream[index++];
                rm.Patch.Clear();
                for (int j = 0; j < patchCount; j++)
                {
                    int output = Stream[index++];
                    int dsID = Stream[index++];
                    int dsInput = Stream[index++];
                    // 255 and 254 on the wire stand for downstream router IDs -1 and -2, the same
                    // mapping serialize applies.
                    if (dsID == 255) dsID = -1;
                    else if (dsID == 254) dsID = -2;
                    rm.SetRouterOutputPatch(output, dsID, dsInput);
                }

                // get the routing tables
                for (int j = 0; j < rm.Outputs; j++)
                {
                    // A router with 255 or more inputs sends each crosspoint as a signed 16-bit
                    // value. A smaller router sends one byte each, with 255 meaning -1; no input
                    // of such a router can have that number.
                    if (rm.Inputs >= 255)
                    {
                        rm.Crosspoints[j] = this.getShort(Stream, ref index);
                    }
                    else
                    {
                        int value = Stream[index++];
                        if (value == 255) value = -1;

                        // handle the extened local input
                        rm.Crosspoints[j] = value;
                    }

                }
                this.Routers.Add(rm);
            }

            // unpack machines
            this.Machines.Clear();
            for (int i = 0; i < mc; i++)
            {
                DrawingDataMachine mm = new DrawingDataMachine();
                MachineStatus ms = mm.Status;
                mm.Port = Stream[index++];
                mm.LastPlayItemID = this.getInt(Stream, ref index);
                // Machine time travels as a field rate byte followed by a 64-bit frame count.
                FieldRate fps = (FieldRate)Stream[index++];
                long frames = this.getLong(Stream, ref index);
                mm.Time.Set(fps, frames);

                // bit fields...
                flags = Stream[index++];

                // using one byte for 8 different values
                ms.Cued = (flags & 0x01) > 0;
                ms.Ejecting = (flags & 0x02) > 0;
                ms.FastForwarding = (flags & 0x04) > 0;
                ms.Jog = (flags & 0x08) > 0;
                ms.Local = (flags & 0x10) > 0;
                ms.Playing = (flags & 0x20) > 0;
                ms.Recording = (flags & 0x40) > 0;
                ms.Rewinding = (flags & 0x80) > 0;

                // bit fields...
                flags = Stream[index++];
                ms.ServoLock = (flags & 0x01) > 0;
                ms.ServoRefMissing = (flags & 0x02) > 0;
                ms.Shuttle = (flags & 0x04) > 0;
                ms.Standby = (flags & 0x08) > 0;
                ms.Still = (flags & 0x10) > 0;
                ms.Stopped = (flags & 0x20) > 0;
                ms.TapeDir = (flags & 0x40) > 0;
                ms.TapeOut = (flags & 0x80) > 0;

                // bit fields...
                flags = Stream[index++];
                ms.TsoMode = (flags & 0x01) > 0;
                ms.Var = (flags & 0x02) > 0;
                
                this.Machines.Add(mm);
            }

            // unpack Outputs
            this.Outputs.Clear();
            for (int i = 0; i < oc; i++)
            {
                DrawingOutput outputModule = new DrawingOutput();
                outputModule.OutputType = (OutputModuleType)Stream[index++];
                outputModule.ID = getShort(Stream, ref index);
                outputModule.FrameID = getShort(Stream, ref index);
                outputModule.RenewalMasterFrameID = getShort(Stream, ref index);
                outputModule.HActive = getShort(Stream, ref index);
                outputModule.VActive = getShort(Stream, ref index);
                outputModule.HTotal = getShort(Stream, ref index);
                outputModule.VTotal = getShort(Stream, ref index);
                // Only the byte value 1 reads as interlaced.
                outputModule.Interlaced = Stream[index++] == 1;
                outputModule.VerticalRefresh = getFloat(Stream, ref index);
                outputModule.Name = getString(Stream, ref index);
                outputModule.HdcpStatus = (HdcpLinkStatus)Stream[index++];
                outputModule.OutputMode = (OutputMode)Stream[index++];
                outputModule.Rotation = (RotationMode)Stream[index++];

                // OPMon Windows
                outputModule.OpMonProgramSource = this.getRectangle(Stream, ref index);
                outputModule.OpMonProgramDest = this.getRectangle(Stream, ref index);
                outputModule.OpMonPreviewSource = this.getRectangle(Stream, ref index);
                outputModule.OpMonPreviewDest = this.getRectangle(Stream, ref index);

                // Scaled sizes
                outputModule.ScaledSource = this.getRectangle(Stream, ref index);
                outputModule.ScaledDest = this.getRectangle(Stream, ref index);

                int fullCount = Stream[index++];
                for (int j = 0; j < fullCount; j++)
                {
                    outputModule.Rectangles.Add(this.getRectangle(Stream, ref index));
                }

                this.Outputs.Add(outputModule);
            }

            // get diagnostic warnings
            this.DiagnosticWarnings = new SortedList<DiagnosticType, DiagnosticStatus>();
            for (int i = 0; i < dc; i++)
            {
                // Each pair is written status first, then type, the reverse of the list's
                // key/value order.
                DiagnosticStatus status = (DiagnosticStatus)Stream[index++];
                DiagnosticType type = (DiagnosticType)Stream[index++];

                DiagnosticWarnings.Add(type, status);
            }

            // unpack mix effects
            int mec = getShort(Stream, ref index);
            for (int i = 0; i < mec; i++)
            {
                DrawingMixEffect me = new DrawingMixEffect();
                me.ID = getShort(Stream, ref index);
                me.Type = (MixEffectType)Stream[index++];
                me.BackgroundPixelSpaceId = getShort(Stream, ref index);
                me.LayerID = getShort(Stream, ref index);
                me.LayerBus = (MixerBus)Stream[index++];
                byte meFlags = Stream[index++];
                me.TopIsFrozen = (meFlags & 0x01) != 0;
                me.BottomIsFrozen = (meFlags & 0x02) != 0;
                me.TopSupportsFreeze = (meFlags & 0x04) != 0;
                me.BottomSupportsFreeze = (meFlags & 0x08) != 0;
                me.Name = getString(Stream, ref index);
                me.TopContentName = getString(Stream, ref index);
                me.BottomContentName = getString(Stream, ref index);
                me.TopContentThumbnail = getString(Stream, ref index);
                me.BottomContentThumbnail = getString(Stream, ref index);
                // This is indexer assignment, so a repeated ID keeps the last entry.
                this.MixEffects[me.ID] = me;
            }
        }

        /// <summary>
        /// Splits one serialized snapshot into packets for the transport. Each packet is laid out
        /// as the user header, then version, type ('C' or 'D'), sequence, packet index, packet
        /// count, payload size low byte, payload size high byte, then the payload. The seven fixed
        /// bytes are HEADER_SIZE. Buffers already in the caller's list are reused, and new ones are
        /// added only when there are too few; buffers past packetCount are left as they are.
        /// lastpacketSize is the number of bytes of the final packet to send.
        /// </summary>
        public bool ToPacketArray(byte SequenceID, bool compress, byte[] userHeader, List<byte[]> packets, out int packetCount, out int lastpacketSize)
        {
            lastpacketSize = 0;
            packetCount = 0;

            try
            {
                //get the serialized byte[] with the option to compress the entire thing
                int outLength;
                // With compression on, outLength counts the 4-byte length prefix plus the GZip
                // data, not the length of the returned array, which can be larger.
                byte[] serialBuffer = this.serialize(compress, out outLength);

                // This is ceiling division. A 3000-byte payload gives 3000 / 1400 = 2 with 200
                // left over, so it goes as 3 packets of 1400, 1400 and 200 bytes, and
                // lastpacketSize = 200 + user header length + 7.
                packetCount = outLength / PACKET_DATA_SIZE;
                if (outLength % PACKET_DATA_SIZE > 0)
                    packetCount++;

                // The user header, if any, is copied unchanged to the front of every packet. The
                // receiver passes the offset just past it to FromByteArray.
                int offset = userHeader == null ? 0 : userHeader.Length;

                //expand the parent list to hold all the packets we need
                while (packets.Count < packetCount)
                    packets.Add(new byte[HEADER_SIZE + PACKET_DATA_SIZE + offset]);

                for (int i = 0; i < packetCount; i++)
                {
                    int outBufferIndex = i * PACKET_DATA_SIZE;
                    int packetSize = 0;

                    //append the last packet
                    if (i == (packetCount - 1))
                        packetSize = outLength - outBufferIndex;
                    //or the entire packet
                    else
                        packetSize = PACKET_DATA_SIZE;

                    int index = 0;

                    // commit version...
                    byte[] packet = packets[i];

                    //transport header stuff (optional)
                    if (offset > 0)
                    {
                        Array.Copy(userHeader, 0, packet, 0, offset);
                        index += offset;
                    }

                    // The receiver compares this first header byte with its own VERSION and drops
                    // the packet on any mismatch.
                    packets[i][index++] = DrawingData.VERSION;

                    //commit type byte
                    packets[i][index++] = (byte)(compress ? 'C' : 'D');

                    //sequence ID for packet loss protection (allows for up to 255 sequences sent, tho 1 is enough probably)
                    packets[i][index++] = SequenceID;

                    //packet index
                    packets[i][index++] = (byte)(i);

                    //packet count
                    packets[i][index++] = (byte)packetCount;

                    //set size header
                    packets[i][index++] = (byte)(packetSize & 0xFF);
                    packets[i][index++] = (byte)((packetSize >> 8) & 0xFF);

                    //commit packet data
                    Array.Copy(serialBuffer, outBufferIndex, packet, index, packetSize);

                    //update the final packet size
                    lastpacketSize = packetSize + (offset + HEADER_SIZE);
                }

                // return the last packet size and success...
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception serializing to packets: " + ex.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        /// <summary>
        /// Serializes the drawing data object to a byte stream.
        /// </summary>
        /// <param name="compressData">if set to <c>true</c> compress data.</param>
        /// <param name="bytesWritten">The bytes written.</param>
        /// <returns></returns>
        protected byte[] serialize(bool compressData, out int bytesWritten)
        {
            // Writes the snapshot into txBuffer in the exact order deserialize reads it. Each
            // count at the head is cast to a byte, so each collection must hold at most 255
            // entries to read back with its real count.
            int index = 0;
            int i = 0;
            int dsc = 0;

            // SHOULD NOT RESET DATA DIRECTLY IN THIS CALL!!!
            try
            {
                // The buffer starts at 20000 bytes and is kept across calls. The catch below
                // doubles it and starts again from index 0 whenever a write runs past its end,
                // growing 20000 → 40000 → 80000.
                if (this.txBuffer == null) this.txBuffer = new byte[20000];

                // start header info - unpacked

                this.txBuffer[index++] = (byte)this.PixelSpaces.Count;
                this.txBuffer[index++] = (byte)this.DrawingKeyFrames.Count;
                this.txBuffer[index++] = (byte)this.PreviewDrawingKeyFrames.Count;
                this.txBuffer[index++] = (byte)this.Routers.Count;
                this.txBuffer[index++] = (byte)this.Outputs.Count;
                this.txBuffer[index++] = (byte)this.PreviewPixelSpaceIDs.Count;
                this.txBuffer[index++] = (byte)this.StereoPixelSpaceIDs.Count;
                this.txBuffer[index++] = (byte)this.Machines.Count;
                this.txBuffer[index++] = (byte)this.Frames.Count;
                this.txBuffer[index++] = (byte)this.RunningScripts.Count;
                this.txBuffer[index++] = (byte)this.DiagnosticWarnings.Count;

                // build the base data
                this.txBuffer[index++] = (byte)this.TimeOfDay.Hours;
                this.txBuffer[index++] = (byte)this.TimeOfDay.Minutes;
                this.txBuffer[index++] = (byte)this.TimeOfDay.Seconds;
                this.txBuffer[index++] = this.PercentComplete;
                this.txBuffer[index++] = (byte)this.LastFrontPanelMsg;

                // Strings are ASCII and zero-terminated. Each char becomes one byte, so GetBytes
                // returns the string length and index advances by exactly that. Null and empty
                // both become a single 0 byte.
                if (!string.IsNullOrEmpty(this.ProgressString))
                {
                    index += this.encoding.GetBytes(this.ProgressString, 0, this.ProgressString.Length, this.txBuffer, index);
                }
                this.txBuffer[index++] = 0;

                if (!string.IsNullOrEmpty(this.ConfigSource))
                {
                    index += this.encoding.GetBytes(this.ConfigSource, 0, this.ConfigSource.Length, this.txBuffer, index);
                }
                this.txBuffer[index++] = 0;

                // Ints go out little-endian, lowest byte first, as getInt reads them: 300 =
                // 0x0000012C goes as 0x2C, 0x01, 0x00, 0x00, and -1 goes as four 0xFF bytes.
                this.txBuffer[index++] = (byte)(this.ConfigLayer & 255);
                this.txBuffer[index++] = (byte)((this.ConfigLayer >> 8) & 255);
                this.txBuffer[index++] = (byte)((this.ConfigLayer >> 16) & 255);
                this.txBuffer[index++] = (byte)((this.ConfigLayer >> 24) & 255);

                this.txBuffer[index++] = (byte)(this.ConfigOutput & 255);
                this.txBuffer[index++] = (byte)((this.ConfigOutput >> 8) & 255);
                this.txBuffer[index++] = (byte)((this.ConfigOutput >> 16) & 255);
                this.txBuffer[index++] = (byte)((this.ConfigOutput >> 24) & 255);

                this.txBuffer[index++] = (byte)this.HardwareType;

                this.txBuffer[index++] = (byte)(this.DataObjectVersion & 255);
                this.txBuffer[index++] = (byte)((this.DataObjectVersion >> 8) & 255);
                this.txBuffer[index++] = (byte)((this.DataObjectVersion >> 16) & 255);
                this.txBuffer[index++] = (byte)((this.DataObjectVersion >> 24) & 255);

                int dataObjectType = (int)this.DataObjectLastChangeType;
                this.txBuffer[index++] = (byte)(dataObjectType & 255);
                this.txBuffer[index++] = (byte)((dataObjectType >> 8) & 255);
                this.txBuffer[index++] = (byte)((dataObjectType >> 16) & 255);
                this.txBuffer[index++] = (byte)((dataObjectType >> 24) & 255);

                /* all these 1-bit properties in one byte */

                byte flags = 0x00;
                if (this.OpMonOverlay) flags |= 0x01;
                if (this.IsLayerZeroPreviewBackground) flags |= 0x02;
                if (this.MachineHalEnabled) flags |= 0x04;
                if (this.RouterHalEnabled) flags |= 0x08;
                if (this.DataIOIdle) flags |= 0x10;
                if (this.PreviewOnlyScriptingEnabled) flags |= 0x20;
                if (this.DataIOStillServerConnected) flags |= 0x40;
                if (this.LiveUpdatesEnabled) flags |= 0x80;
                this.txBuffer[index++] = flags;

                // FieldRate
                this.txBuffer[index++] = (byte)this.SystemFrameRate;

                // frame configurations...
                foreach (DrawingFrame df in this.Frames.Values)
                {
                    this.txBuffer[index++] = (byte)df.FrameID;
                    // Three rectangles, each written as four ints X, Y, Width and Height, for 48
                    // bytes in all.
                    this.addRectangle(this.txBuffer, ref index, df.FrameAOR, df.ProgramAOR, df.PreviewAOR);
                    this.txBuffer[index++] = (byte)df.Model;
                    this.txBuffer[index++] = (byte)df.RenewMasterFrameID;
                }

                dsc = this.RunningScripts.Count;
                for (i = 0; i < dsc; i++)
                {
                    int ID = this.RunningScripts.Keys[i];
                    this.txBuffer[index++] = (byte)(ID & 255);
                    this.txBuffer[index++] = (byte)((ID>> 8) & 255);
                    this.txBuffer[index++] = (byte)((ID >> 16) & 255);
                    this.txBuffer[index++] = (byte)((ID >> 24) & 255);
                    // The countdown is written as eight bytes, lowest first; getLong rebuilds the
                    // full 64-bit value.
                    long count = this.RunningScripts[ID];

                    this.txBuffer[index++] = (byte)(count & 255);
                    this.txBuffer[index++] = (byte)((count >> 8) & 255);
                    this.txBuffer[index++] = (byte)((count >> 16) & 255);
                    this.txBuffer[index++] = (byte)((count >> 24) & 255);
                    this.txBuffer[index++] = (byte)((count >> 32) & 255);
                    this.txBuffer[index++] = (byte)((count >> 40) & 255);
                    this.txBuffer[index++] = (byte)((count >> 48) & 255);
                    this.txBuffer[index++] = (byte)((count >> 56) & 255);
                }

                dsc = this.PreviewPixelSpaceIDs.Count;
                for (i = 0; i < dsc; i++)
                {

                    //program
                    int programID = (int)this.PreviewPixelSpaceIDs.GetKey(i);
                    this.txBuffer[index++] = (byte)(programID & 255);
                    this.txBuffer[index++] = (byte)((programID >> 8) & 255);
                    //preview
                    int previewID = (int)this.PreviewPixelSpaceIDs[programID];
                    this.txBuffer[index++] = (byte)(previewID & 255);
                    this.txBuffer[index++] = (byte)((previewID >> 8) & 255);
                }

                dsc = this.StereoPixelSpaceIDs.Count;
                for (i = 0; i < dsc; i++)
                {

                    //anchor
                    short program = (short)this.StereoPixelSpaceIDs.Keys[i];
                    this.txBuffer[index++] = (byte)(program & 255);
                    this.txBuffer[index++] = (byte)((program >> 8) & 255);
                    //extra
                    short extra = (short)this.StereoPixelSpaceIDs[program];
                    this.txBuffer[index++] = (byte)(extra & 255);
                    this.txBuffer[index++] = (byte)((extra >> 8) & 255);
                }

                dsc = this.PixelSpaces.Count;
                for (i = 0; i < dsc; i++)
                {
                    DrawingPixelSpace psd = this.PixelSpaces.Values[i];
                    this.addRectangle(this.txBuffer, ref index, psd.Rect);
                    this.addFloat(this.txBuffer, ref index, psd.Scale);

                    this.txBuffer[index++] = (byte)(psd.RenewMasterFrameID & 255);
                    this.txBuffer[index++] = (byte)((psd.RenewMasterFrameID >> 8) & 255);
                    this.txBuffer[index++] = (byte)((psd.RenewMasterFrameID >> 16) & 255);
                    this.txBuffer[index++] = (byte)((psd.RenewMasterFrameID >> 24) & 255);

                    this.txBuffer[index++] = (byte)(psd.ID & 255);
                    this.txBuffer[index++] = (byte)((psd.ID >> 8) & 255);

                    if (!string.IsNullOrEmpty(psd.Name))
                    {
                        index += this.encoding.GetBytes(psd.Name, 0, psd.Name.Length, this.txBuffer, index);
                    }
                    this.txBuffer[index++] = 0;

                    if (!string.IsNullOrEmpty(psd.LastBackgroundStill))
                    {
                        // Only the file name is sent. The receiver rejoins it with its own
                        // ImageFolder in getFullStillName.
                        string s = this.getShortFileName(psd.LastBackgroundStill);
                        index += this.encoding.GetBytes(s, 0, s.Length, this.txBuffer, index);
                    }
                    this.txBuffer[index++] = 0;

                    if (!string.IsNullOrEmpty(psd.NextBackgroundStill))
                    {
                        string s = this.getShortFileName(psd.NextBackgroundStill);
                        index += this.encoding.GetBytes(s,0,s.Length,this.txBuffer,index);
                    }
                    this.txBuffer[index++] = 0;

                    
                }

                // process layers...
                dsc = this.DrawingKeyFrames.Count + this.PreviewDrawingKeyFrames.Count;
                for (i = 0; i < dsc; i++)
                {
                    DrawingKeyFrame dkf;
                    // Program key frames go first, then preview key frames, matching the drc split
                    // in deserialize.
                    if (i < this.DrawingKeyFrames.Count)
                        dkf = this.DrawingKeyFrames.Values[i];
                    else
                        dkf = this.PreviewDrawingKeyFrames.Values[i - this.DrawingKeyFrames.Count];

                    KeyFrame kf = dkf.KeyFrame;

                    this.txBuffer[index++] = (byte)(dkf.Priority & 255);
                    this.txBuffer[index++] = (byte)((dkf.Priority >> 8) & 255);

                    this.txBuffer[index++] = (byte)(dkf.HActive & 255);
                    this.txBuffer[index++] = (byte)((dkf.HActive >> 8) & 255);

                    this.txBuffer[index++] = (byte)(dkf.VActive & 255);
                    this.txBuffer[index++] = (byte)((dkf.VActive >> 8) & 255);

                    this.txBuffer[index++] = (byte)(dkf.LayerID & 255);
                    this.txBuffer[index++] = (byte)((dkf.LayerID >> 8) & 255);

                    //clone positoin offset from layer tect posiitn is easier to send than x values directly
                    int cloneOffset = dkf.CloneRect.X - dkf.LayerRect.X;
                    this.txBuffer[index++] = (byte)(cloneOffset & 255);
                    this.txBuffer[index++] = (byte)((cloneOffset >> 8) & 255);

                    this.txBuffer[index++] = (byte)(dkf.PixelSpaceID & 255);
                    this.txBuffer[index++] = (byte)((dkf.PixelSpaceID >> 8) & 255);
                    this.txBuffer[index++] = (byte)((dkf.PixelSpaceID >> 16) & 255);
                    this.txBuffer[index++] = (byte)((dkf.PixelSpaceID >> 24) & 255);

                    this.txBuffer[index++] = (byte)(dkf.EffectID & 255);
                    this.txBuffer[index++] = (byte)((dkf.EffectID >> 8) & 255);
                    this.txBuffer[index++] = (byte)((dkf.EffectID >> 16) & 255);
                    this.txBuffer[index++] = (byte)((dkf.EffectID >> 24) & 255);

                    this.txBuffer[index++] = (byte)(dkf.LastScript & 255);
                    this.txBuffer[index++] = (byte)((dkf.LastScript >> 8) & 255);
                    this.txBuffer[index++] = (byte)((dkf.LastScript >> 16) & 255);
                    this.txBuffer[index++] = (byte)((dkf.LastScript >> 24) & 255);

                    this.txBuffer[index++] = (byte)(dkf.LastCue & 255);
                    this.txBuffer[index++] = (byte)((dkf.LastCue >> 8) & 255);
                    this.txBuffer[index++] = (byte)((dkf.LastCue >> 16) & 255);
                    this.txBuffer[index++] = (byte)((dkf.LastCue >> 24) & 255);

                    if (!String.IsNullOrEmpty(dkf.Thumbnail))
                    {
                        string s = this.getShortFileName(dkf.Thumbnail);
                        index += this.encoding.GetBytes(s, 0, s.Length, this.txBuffer, index);
                    }
                    this.txBuffer[index++] = 0;

                    if (!String.IsNullOrEmpty(dkf.WindowLabel))
                    {
                        index += this.encoding.GetBytes(dkf.WindowLabel, 0, dkf.WindowLabel.Length, this.txBuffer, index);
                    }
                    this.txBuffer[index++] = 0;

                    if (!String.IsNullOrEmpty(dkf.Source))
                    {
                        index += this.encoding.GetBytes(dkf.Source, 0, dkf.Source.Length, this.txBuffer, index);
                    }
                    this.txBuffer[index++] = 0;

                    if (!String.IsNullOrEmpty(dkf.LoadedStill))
                    {
                        index += this.encoding.GetBytes(dkf.LoadedStill, 0, dkf.LoadedStill.Length, this.txBuffer, index);
                    }
                    this.txBuffer[index++] = 0;

                    this.txBuffer[index++] = (byte)(dkf.SourceRouterID & 255);
                    this.txBuffer[index++] = (byte)((dkf.SourceRouterID >> 8) & 255);
                    this.txBuffer[index++] = (byte)((dkf.SourceRouterID >> 16) & 255);
                    this.txBuffer[index++] = (byte)((dkf.SourceRouterID >> 24) & 255);

                    this.txBuffer[index++] = (byte)(dkf.SourceRouterInput & 255);
                    this.txBuffer[index++] = (byte)((dkf.SourceRouterInput >> 8) & 255);
                    this.txBuffer[index++] = (byte)((dkf.SourceRouterInput >> 16) & 255);
                    this.txBuffer[index++] = (byte)((dkf.SourceRouterInput >> 24) & 255);

                    this.txBuffer[index++] = (byte)(dkf.InputConfigID & 255);
                    this.txBuffer[index++] = (byte)((dkf.InputConfigID >> 8) & 255);
                    this.txBuffer[index++] = (byte)((dkf.InputConfigID >> 16) & 255);
                    this.txBuffer[index++] = (byte)((dkf.InputConfigID >> 24) & 255);

                    this.addString(this.txBuffer, ref index, dkf.LinearKeySource);

                    this.txBuffer[index++] = (byte)(dkf.LinearKeyRouterID & 255);
                    this.txBuffer[index++] = (byte)((dkf.LinearKeyRouterID >> 8) & 255);
                    this.txBuffer[index++] = (byte)((dkf.LinearKeyRouterID >> 16) & 255);
                    this.txBuffer[index++] = (byte)((dkf.LinearKeyRouterID >> 24) & 255);

                    this.txBuffer[index++] = (byte)(dkf.LinearKeyRouterInput & 255);
                    this.txBuffer[index++] = (byte)((dkf.LinearKeyRouterInput >> 8) & 255);
                    this.txBuffer[index++] = (byte)((dkf.LinearKeyRouterInput >> 16) & 255);
                    this.txBuffer[index++] = (byte)((dkf.LinearKeyRouterInput >> 24) & 255);

                    this.addFloat(this.txBuffer, ref index, dkf.AspectRatio);

                    this.addRectangle(this.txBuffer, ref index, dkf.LayerRect, dkf.AoiRect);

                    this.txBuffer[index++] = (byte)dkf.ElementType;
                    this.txBuffer[index++] = dkf.Transparency;

                    //we'll pack the next batch of 1-bit values into a byte
                    flags = 0x00;
                    if (dkf.IsMixer) flags |= 0x01;
                    if (dkf.IsFrozen) flags |= 0x02;
                    if (dkf.IsSlave) flags |= 0x04;
                    if (dkf.AlwaysRelative) flags |= 0x08;
                    if (kf.BorderOutsideSoftBottom) flags |= 0x10;
                    if (kf.BorderOutsideSoftLeft) flags |= 0x20;
                    if (kf.BorderOutsideSoftRight) flags |= 0x40;
                    if (dkf.AutoSyncOnTimingChange) flags |= 0x80;
                    this.txBuffer[index++] = flags;

                    flags = 0x00;
                    if (kf.BorderOutsideSoftTop) flags |= 0x01;
                    if (kf.UseDefaultMotionValues) flags |= 0x02;
                    if (dkf.IsBackground) flags |= 0x04;
                    if (dkf.IsHardwarePreview) flags |= 0x08;
                    if (dkf.IsMixing) flags |= 0x10;
                    if (dkf.IsWithinPixelSpace) flags |= 0x20;
                    if (dkf.HdcpAuthenticated) flags |= 0x40;
                    if (dkf.InputConnectionDetected) flags |= 0x80;
                    this.txBuffer[index++] = flags;
                    // Both values go as 16 bits, so -1 is sent as 0xFF 0xFF and reads back as -1.
                    this.addShort(this.txBuffer, ref index, (short)dkf.CurrentInputID, (short)dkf.LayerIndex);

                    // send shorts as unsigned data. Shorts are signed so need to handle negative values
                    this.txBuffer[index++] = (byte)(kf.BorderThickness & 255);
                    this.txBuffer[index++] = (byte)((kf.BorderThickness >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.HSize & 255);
                    this.txBuffer[index++] = (byte)((kf.HSize >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.BorderInsideSoftness & 255);
                    this.txBuffer[index++] = (byte)((kf.BorderInsideSoftness >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.BorderOutsideSoftness & 255);
                    this.txBuffer[index++] = (byte)((kf.BorderOutsideSoftness >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.ShadowHOffset & 255);
                    this.txBuffer[index++] = (byte)((kf.ShadowHOffset >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.ShadowVOffset & 255);
                    this.txBuffer[index++] = (byte)((kf.ShadowVOffset >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.ShadowHSize & 255);
                    this.txBuffer[index++] = (byte)((kf.ShadowHSize >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.ShadowVSize & 255);
                    this.txBuffer[index++] = (byte)((kf.ShadowVSize >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.ShadowSoftness & 255);
                    this.txBuffer[index++] = (byte)((kf.ShadowSoftness >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.ShadowTransparency & 255);
                    this.txBuffer[index++] = (byte)((kf.ShadowTransparency >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.BorderLumaOSBot & 255);
                    this.txBuffer[index++] = (byte)((kf.BorderLumaOSBot >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.BorderLumaOSLeft & 255);
                    this.txBuffer[index++] = (byte)((kf.BorderLumaOSLeft >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.BorderLumaOSRight & 255);
                    this.txBuffer[index++] = (byte)((kf.BorderLumaOSRight >> 8) & 255);

                    this.txBuffer[index++] = (byte)(kf.BorderLumaOSTop & 255);
                    this.txBuffer[index++] = (byte)((kf.BorderLumaOSTop >> 8) & 255);

                    //pack floats for motion graphics
                    this.addFloat(this.txBuffer, ref index,
                        kf.CloneOffset, kf.HPos, kf.VPos, kf.TopCrop, kf.LeftCrop,
                        kf.RightCrop, kf.BottomCrop, kf.Zoom, kf.AspectRatioOffset, kf.EaseIn,
                        kf.EaseOut);

                    this.txBuffer[index++] = (byte)(kf.PanH & 255);
                    this.txBuffer[index++] = (byte)((kf.PanH >> 8) & 255);
                    this.txBuffer[index++] = (byte)((kf.PanH >> 16) & 255);
                    this.txBuffer[index++] = (byte)((kf.PanH >> 24) & 255);

                    this.txBuffer[index++] = (byte)(kf.PanV & 255);
                    this.txBuffer[index++] = (byte)((kf.PanV >> 8) & 255);
                    this.txBuffer[index++] = (byte)((kf.PanV >> 16) & 255);
                    this.txBuffer[index++] = (byte)((kf.PanV >> 24) & 255);

                    this.txBuffer[index++] = (byte)(kf.Duration & 255);
                    this.txBuffer[index++] = (byte)((kf.Duration >> 8) & 255);

                    this.txBuffer[index++] = (byte)dkf.KeyFrame.CloneMode;
                    this.txBuffer[index++] = kf.BorderRed;
                    this.txBuffer[index++] = kf.BorderGreen;
                    this.txBuffer[index++] = kf.BorderBlue;
                    this.txBuffer[index++] = kf.ShadowRed;
                    this.txBuffer[index++] = kf.ShadowGreen;
                    this.txBuffer[index++] = kf.ShadowBlue;

                    this.txBuffer[index++] = (byte)dkf.KeyFrame.CropAnchor;
                    this.txBuffer[index++] = (byte)dkf.StereoMode;
                    // FrameConfig is dereferenced here, so every key frame needs one. Its ID is
                    // sent as one byte.
                    this.txBuffer[index++] = (byte)dkf.FrameConfig.FrameID;
                    this.txBuffer[index++] = (byte)kf.BorderShapeSource;
                    this.txBuffer[index++] = (byte)kf.BorderShape;

                    this.addString(this.txBuffer, ref index, kf.BorderShapeFile);

                    this.txBuffer[index++] = (byte)kf.BorderFillSource;
                    this.txBuffer[index++] = (byte)kf.BorderTextureType;
                    this.txBuffer[index++] = (byte)kf.BorderTileMode;

                    this.addString(this.txBuffer, ref index, kf.BorderTextureFile);
                }

                // get the router configurations
                dsc = this.Routers.Count;
                for (i = 0; i < dsc; i++)
                {
                    DrawingDataRouter rm = this.Routers[i];
                    
                    if (!string.IsNullOrEmpty(rm.Name))
                    {
                        index += this.encoding.GetBytes(rm.Name, 0, rm.Name.Length, this.txBuffer, index);
                    }
                    this.txBuffer[index++] = 0;

                    if (!string.IsNullOrEmpty(rm.TransportType))
                    {
                        index += this.encoding.GetBytes(rm.TransportType, 0, rm.TransportType.Length, this.txBuffer, index);
                    }
                    this.txBuffer[index++] = 0;

                    if (!string.IsNullOrEmpty(rm.RouterType))
                    {
                        index += this.encoding.GetBytes(rm.RouterType, 0, rm.RouterType.Length, this.txBuffer, index);
                    }
                    this.txBuffer[index++] = 0;

                    if (!string.IsNullOrEmpty(rm.IPAddress))
                    {
                        
                        index += this.encoding.GetBytes(rm.IPAddress, 0, rm.IPAddress.Length, this.txBuffer, index);
                    }
                    this.txBuffer[index++] = 0;

                    flags = 0x00;
                    if (rm.IPRouter) flags |= 0x01;
                    if (rm.SerialRouter) flags |= 0x02;
                    if (rm.LevelControlledRouter) flags |= 0x04;

                    this.txBuffer[index++] = flags;

                    // Router ID and Port are single bytes. Inputs and Outputs take two bytes each.
                    this.txBuffer[index++] = (byte)rm.ID;

                    this.txBuffer[index++] = (byte)(rm.Inputs);
                    this.txBuffer[index++] = (byte)((rm.Inputs >> 8) & 255);

                    this.txBuffer[index++] = (byte)(rm.Outputs);
                    this.txBuffer[index++] = (byte)((rm.Outputs >> 8) & 255);

                    this.txBuffer[index++] = (byte)(rm.Port);
                    this.txBuffer[index++] = (byte)(rm.ConnectorType);

                    this.txBuffer[index++] = (byte)(rm.ControlLevel & 255);
                    this.txBuffer[index++] = (byte)((rm.ControlLevel >> 8) & 255);
                    this.txBuffer[index++] = (byte)((rm.ControlLevel >> 16) & 255);
                    this.txBuffer[index++] = (byte)((rm.ControlLevel >> 24) & 255);

                    this.txBuffer[index++] = (byte)(rm.LevelCount & 255);
                    this.txBuffer[index++] = (byte)((rm.LevelCount >> 8) & 255);
                    this.txBuffer[index++] = (byte)((rm.LevelCount >> 16) & 255);
                    this.txBuffer[index++] = (byte)((rm.LevelCount >> 24) & 255);

                    this.txBuffer[index++] = (byte)(rm.Patch.Count);
                    foreach (RouterPatch patch in rm.Patch.Values)
                    {
                        this.txBuffer[index++] = (byte)(patch.RouterOutput);
                        // -1 and -2 are written as 255 and 254 so they fit in one byte. Any other
                        // downstream ID must lie in 0..253 to read back as itself.
                        if (patch.DownstreamRouterID == -1) this.txBuffer[index++] = 255;
                        else if (patch.DownstreamRouterID == -2) this.txBuffer[index++] = 254;
                        else this.txBuffer[index++] = (byte)(patch.DownstreamRouterID);
                        this.txBuffer[index++] = (byte)(patch.DownstreamRouterInput);
                    }

                    // send the raw table
                    for (int j = 0; j < rm.Outputs; j++)
                    {
                        // This must use the same Inputs test as deserialize, since the reader
                        // chooses one or two bytes per crosspoint from Inputs alone.
                        if (rm.Inputs >= 255)
                        {
                            int value = rm.Crosspoints[j];
                            this.txBuffer[index++] = (byte)value;
                            this.txBuffer[index++] = (byte)((value >> 8) & 255);
                        }
                        else
                            this.txBuffer[index++] = (byte)rm.Crosspoints[j];
                    }                    
                }

                // get the machine configurations
                dsc = this.Machines.Count;
                for (i = 0; i < dsc; i++)
                {
                    DrawingDataMachine mm = this.Machines[i];
                    // A machine without a status is sent with all status flags clear.
                    MachineStatus ms = mm.Status ?? new MachineStatus();

                    this.txBuffer[index++] = (byte)mm.Port;

                    // last play item
                    this.addInt(this.txBuffer, ref index, mm.LastPlayItemID);

                    this.txBuffer[index++] = (byte)mm.Time.FPS;
                    if (mm.Time == null)
                        this.addLong(0, this.txBuffer, ref index);
                    else
                        this.addLong(mm.Time.GetFrames(mm.Time.FPS),this.txBuffer, ref index);


                    // bit fields - we'll "pack" 8 different properties into a byte if any are true
                    flags = 0x00;
                    if (ms.Cued) flags |= 0x01;
                    if (ms.Ejecting) flags |= 0x02;
                    if (ms.FastForwarding) flags |= 0x04;
                    if (ms.Jog) flags |= 0x08;
                    if (ms.Local) flags |= 0x10;
                    if (ms.Playing) flags |= 0x20;
                    if (ms.Recording) flags |= 0x40;
                    if (ms.Rewinding) flags |= 0x80;
                    this.txBuffer[index++] = flags;

                    // bit fields - we'll "pack" 8 different properties into a byte if any are true
                    flags = 0x00;
                    if (ms.ServoLock) flags |= 0x01;
                    if (ms.ServoRefMissing) flags |= 0x02;
                    if (ms.Shuttle) flags |= 0x04;
                    if (ms.Standby) flags |= 0x08;
                    if (ms.Still) flags |= 0x10;
                    if (ms.Stopped) flags |= 0x20;
                    if (ms.TapeDir) flags |= 0x40;
                    if (ms.TapeOut) flags |= 0x80;
                    this.txBuffer[index++] = flags;

                    // bit fields
                    flags = 0x00;
                    if (ms.TsoMode) flags |= 0x01;
                    if (ms.Var) flags |= 0x02;
                    this.txBuffer[index++] = flags;
                }

                dsc = Outputs.Count;

                // do output configurations
                for (i = 0; i < dsc; i++)
                {
                    DrawingOutput om = this.Outputs[i];
                    this.txBuffer[index++] = (byte)om.OutputType;

                    // Seven 16-bit values, in the order deserialize reads them.
                    this.addShort(this.txBuffer, ref index,
                        (short)om.ID,
                        (short)om.FrameID,
                        (short)om.RenewalMasterFrameID,
                        (short)om.HActive,
                        (short)om.VActive,
                        (short)om.HTotal,
                        (short)om.VTotal);
                    this.txBuffer[index++] = (byte)(om.Interlaced ? 1 : 0);
                    this.addFloat(this.txBuffer, ref index, om.VerticalRefresh);
                    this.addString(this.txBuffer, ref index, om.Name);

                    this.txBuffer[index++] = (byte)om.HdcpStatus;
                    this.txBuffer[index++] = (byte)om.OutputMode;
                    this.txBuffer[index++] = (byte)om.Rotation;


                    this.addRectangle(this.txBuffer, ref index, om.OpMonProgramSource,
                        om.OpMonProgramDest, om.OpMonPreviewSource, om.OpMonPreviewDest,
                        om.ScaledSource, om.ScaledDest);

                    // add all these rects
                    this.txBuffer[index++] = (byte)om.Rectangles.Count;
                    this.addRectangle(this.txBuffer, ref index, om.Rectangles.ToArray());                
                }


                // now send the diagnostic warnings
                foreach (DiagnosticType type in this.DiagnosticWarnings.Keys)
                {
                    DiagnosticStatus status = this.DiagnosticWarnings[type];
                    this.txBuffer[index++] = (byte)status;
                    this.txBuffer[index++] = (byte)type;
                }

                // then the mix effects
                this.addShort(this.txBuffer, ref index, (short)this.MixEffects.Count);
                foreach (DrawingMixEffect me in this.MixEffects.Values)
                {
                    this.addShort(this.txBuffer, ref index, (short)me.ID);
                    this.txBuffer[index++] = (byte)me.Type;
                    this.addShort(this.txBuffer, ref index, (short)me.BackgroundPixelSpaceId, (short)me.LayerID);
                    this.txBuffer[index++] = (byte)me.LayerBus;
                    byte meFlags = 0x00;
                    if (me.TopIsFrozen) meFlags |= 0x01;
                    if (me.BottomIsFrozen) meFlags |= 0x02;
                    if (me.TopSupportsFreeze) meFlags |= 0x04;
                    if (me.BottomSupportsFreeze) meFlags |= 0x08;
                    this.txBuffer[index++] = meFlags;
                    this.addString(this.txBuffer, ref index, me.Name, me.TopContentName, me.BottomContentName, me.TopContentThumbnail, me.BottomContentThumbnail);
                }

                // This records the uncompressed size, taken before any compression.
                this.lastTxPacketSize = index;

                byte[] result;
                if (compressData)
                {
                    byte[] cBuffer = this.compress(this.txBuffer, 0, index, out bytesWritten);
                    result = cBuffer;
                }
                else
                {
                    bytesWritten = index;
                    // Uncompressed results return txBuffer itself. It is longer than bytesWritten
                    // and is overwritten by the next serialize, so only the first bytesWritten
                    // bytes hold this snapshot.
                    result = txBuffer;
                }

                return result;
            }
            catch (Exception ex)
            {
                // the buffer was too small, grow it and try again
                if ((ex is IndexOutOfRangeException) ||
                    (ex is ArgumentException && ex.TargetSite != null && ex.TargetSite.Name == "ThrowBytesOverflow"))
                {
                    this.txBuffer = new byte[this.txBuffer.Length * 2];

                    // The retry rebuilds the whole stream from index 0 in the larger buffer.
                    return this.serialize(compressData, out bytesWritten);
                }

                TraceQueue.Trace("Exception getting byte array from drawing data: " + ex.Message, TracingLevel.Warning, this);
                bytesWritten = 0;
                return null;
            }
        }

        /// <summary>
        /// Consolidates the pixel spaces so that in one dimension there is no black space in a memory map between pixel spaces. This is useful for drawing lightweight memory maps that aren't cluttered with bitmap background color (black) between spaces.
        /// </summary>
        /// <param name="options">The options.</param>
        private void consolidatePixelSpaces(RepositionMode options)
        {
            // nothing to do...
            if (options == RepositionMode.None)
                return;

            // we need to "bucket" our pixel spaces by their frameConfigID
            SortedList<int, List<PixelSpace>> processingBuckets = new SortedList<int, List<PixelSpace>>();

            // we cache the largest width & height in each dimension for optimization since most spaces will probably be the same size...
            SortedList<int, Rectangle> programBounds = new SortedList<int,Rectangle>();
            SortedList<int, Rectangle> previewBounds = new SortedList<int, Rectangle>();

            // we cache the final offsets for adjusting layers after we've packed the spaces...
            SortedList<int, Point> offsetCache = new SortedList<int, Point>();

            
            // handle main pixel spaces for now...
            int count = this.PixelSpaces.Count;
            for (int index = 0; index < count; index++)
            {
                // get the item
                PixelSpace ps = this.PixelSpaces.Values[index];
                // Spaces are grouped by RenewMasterFrameID. Each group's bounding rectangle is
                // kept separately for program (Scale 1) and preview spaces.
                int frameConfigID = ps.RenewMasterFrameID;

                // make sure we have a bucket
                if (!processingBuckets.ContainsKey(frameConfigID))
                {
                    processingBuckets.Add(frameConfigID, new List<PixelSpace>());
                }

                // add the item to the bucket...
                processingBuckets[frameConfigID].Add(ps);

                // program?
                SortedList<int, Rectangle> cacheList = ps.Scale == 1 ? programBounds : previewBounds;

                // add xor update bounds cache
                if (!cacheList.ContainsKey(frameConfigID))
                {
                    // add it
                    cacheList.Add(frameConfigID, ps.Rect);
                }
                // update to larger if needed...
                else
                {
                    Rectangle itemRect = ps.Rect;
                    Rectangle bounds = cacheList[frameConfigID];
                    if (!bounds.Contains(itemRect))
                    {
                        if (bounds.Y > itemRect.Y) bounds.Y = itemRect.Y;
                        if (bounds.Bottom < itemRect.Bottom) bounds.Height = itemRect.Bottom - bounds.Y;

                        if (bounds.X > itemRect.X) bounds.X = itemRect.X;
                        if (bounds.Right < itemRect.Right) bounds.Width = itemRect.Right - bounds.X;

                        cacheList[frameConfigID] = bounds;
                    }
                }
            }

            // so for each bounds cache, sort the 
            int bucketCount = programBounds.Count;
            // xvalue is the running X where the next group or space is placed. Preview groups
            // continue from where the program groups end, so previews land to the right of all
            // program spaces.
            int xvalue = 0;
            for (int index = 0; index < bucketCount; index++)
            {
                // get the current frameConfigID
                int id = programBounds.Keys[index];
                Rectangle bounds = programBounds[id];
                List<PixelSpace> spaces = processingBuckets[id];

                int minXDiff = int.MaxValue;
                
                count = spaces.Count;
                for (int p = 0; p < count; p++)
                {
                    PixelSpace ps = spaces[p];

                    if (ps.Scale != 1)
                        continue;

                    // capture the pixel space X
                    int psX = ps.Rect.X;

                    // remove displayspace offset
                    ps.Rect.Y -= bounds.Y;

                    // position in cached bounds
                    if (options == RepositionMode.FrameGroupsOnly)
                    {
                        // FrameGroupsOnly keeps each space's position within its group and moves
                        // the group to xvalue. Two spaces 1920 wide at X 1920 and 3840, in a group
                        // bounded from X 1920, land at 0 and 1920 when xvalue is 0, and the next
                        // group starts at 3840.
                        ps.Rect.X -= bounds.X;
                        ps.Rect.X += xvalue;
                    }
                    else
                    {
                        // In any other mode, each space is packed edge to edge in group order,
                        // starting where the last one ended.
                        ps.Rect.X = xvalue;
                        xvalue += ps.Rect.Width;
                    }

                    // save an offset so we can adjust layers that are part of this pixel space
                    int offset = psX - ps.Rect.X;

                    // keep the smallest difference
                    if (offset < minXDiff)
                        minXDiff = offset;

                    // The offset holds old X minus new X, plus the group's top. A space moved from
                    // X 3840 to 1920 moves a layer on it from X 4000 to 2080, and every layer
                    // shifts up by bounds.Y.
                    offsetCache.Add(ps.ID, new Point(offset, bounds.Y));
                }

                // update output sizes if this is frame group or consolidation
                if (options == RepositionMode.FrameGroupsOnly)
                {
                    // Rectangles of outputs whose RenewalMasterFrameID matches this group get the
                    // same shift as the group's spaces.
                    int outputCount = this.Outputs.Count;
                    for (int outIndex = 0; outIndex < outputCount; outIndex++)
                    {
                        DrawingOutput op = this.Outputs[outIndex];
                        if (op.RenewalMasterFrameID != id)
                            continue;

                        for (int rectIndex = 0; rectIndex < op.Rectangles.Count; rectIndex++)
                        {
                            Rectangle r = op.Rectangles[rectIndex];

                            // modify to match new positions...
                            r.X -= bounds.X;
                            r.X += xvalue;
                            r.Y -= bounds.Y;
                            op.Rectangles[rectIndex] = r;
                        }
                    }
                }


                // update the xvalue
                if (options == RepositionMode.FrameGroupsOnly)
                {
                    // add a bit of padding...
                    xvalue += programBounds[id].Width;
                }
            }

            // do the exact same thing for preview windows...
            bucketCount = previewBounds.Count;
            for (int index = 0; index < bucketCount; index++)
            {
                // get the current frameConfigID
                int id = previewBounds.Keys[index];
                Rectangle bounds = previewBounds[id];
                List<PixelSpace> spaces = processingBuckets[id];

                count = spaces.Count;
                for (int p = 0; p < count; p++)
                {
                    PixelSpace ps = spaces[p];

                    if (ps.Scale == 1)
                        continue;

                    // capture the pixel space X
                    int psX = ps.Rect.X;

                    // position in cached bounds
                    ps.Rect.Y -= bounds.Y;

                    if (options == RepositionMode.FrameGroupsOnly)
                    {
                        ps.Rect.X -= bounds.X;
                        ps.Rect.X += xvalue;
                    }
                    else
                    {
                        ps.Rect.X = xvalue;
                        xvalue += ps.Rect.Width;
                    }

                    // save an offset so we can adjust layers that are part of this pixel space
                    offsetCache.Add(ps.ID, new Point(psX - ps.Rect.X, bounds.Y));
                }

                if (options == RepositionMode.FrameGroupsOnly)
                {
                    // update the xvalue
                    xvalue += previewBounds[id].Width;
                }
            }

            // Now for the meat...update the layers...
            List<IList<DrawingKeyFrame>> layerSets = new List<IList<DrawingKeyFrame>>() { this.DrawingKeyFrames.Values, this.PreviewDrawingKeyFrames.Values };
            foreach (IList<DrawingKeyFrame> set in layerSets)
            {
                foreach (DrawingKeyFrame layer in set)
                {
                    // some layers have been moved aside
                    if (!layer.Visible)
                        continue;

                    // get the pixel space for this layer
                    PixelSpace space = this.GetPixelSpace(layer.PixelSpaceID);

                    // no pixel space, nothing to adjust
                    if (space == null)
                        continue;

                    // get the offset cache
                    if (!offsetCache.ContainsKey(space.ID))
                    {
                        // Layers on a space that was not repositioned stay where they are.
                        continue;
                    }
                    
                    Point offset = offsetCache[space.ID];


                    // adjust the layers...
                    layer.LayerRect.X -= offset.X;
                    layer.LayerRect.Y -= offset.Y;

                    layer.CloneRect.X -= offset.X;
                    layer.CloneRect.Y -= offset.Y;
                }
            }

        }

        /// <summary>
        /// Creates a copy of the source drawing data with its pixel spaces consolidated.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="options">The options.</param>
        /// <returns>The consolidated copy.</returns>
        public static DrawingData ConsolidatePixelSpaces(DrawingData source, RepositionMode options)
        {
            // The source is copied through CopyFrom first, and only the copy is adjusted.
            DrawingData result = new DrawingData(source);
            result.consolidatePixelSpaces(options);
            return result;
        }

        /// <summary>
        /// Compresses the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="count">The count.</param>
        /// <param name="bytesWritten">The bytes written.</param>
        /// <remarks>
        /// To get our arrays down to a manageable size, we are using a two step process for 
        /// compression. 
        /// 1.) We are a using a ASCII encoding on the strings found in the drawing data. This
        /// is because even unicode strings being sent in the data message are easily represented
        /// in ASCII and that path has been chosen over larger unicode type strings to help 
        /// reduce overall bandwidth. A side effect of this is that we are
        /// truncating any FULL unicode values into their corresponding ASCII counterparts. 
        /// Technically this is a lossy choice, but does help minimize space.
        /// 
        /// 2.) After that, we GZIP the entire payload. Since strings tend to repeat themselves
        /// pretty often in the drawing data, GZIP does well on this payload.
        /// </remarks>
        /// <returns></returns>
        protected byte[] compress(byte[] source, int offset, int count, out int bytesWritten)
        {
            // The output layout is a 4-byte little-endian uncompressed length followed by the GZip
            // stream. For example, count 5000 = 0x1388 writes 0x88, 0x13, 0x00, 0x00 first.
            try
            {
                // wipe it
                if (this.compressionBuffer == null || !this.compressionBuffer.CanWrite)
                    this.compressionBuffer = new System.IO.MemoryStream();
                else
                    this.compressionBuffer.Seek(0, SeekOrigin.Begin);

                // write the uncompressed byte count
                byte[] countData = new byte[] { (byte)count, (byte)(count >> 8), (byte)(count >> 16), (byte)(count >> 24) };
                this.compressionBuffer.Write(countData, 0, countData.Length);

                // push the  data as type parameters...
                using (GZipStream gZip = new GZipStream(this.compressionBuffer, CompressionMode.Compress, true))
                {
                    gZip.Write(source, offset, count);
                }

                // have to return an integer and not long - let stream do the conversion. For profile purposes we may need 
                // to expand capacity with a chunky DrawingData class
                bytesWritten = (int)this.compressionBuffer.Position;

                // the drawing should be able to handle the added bytes on the deserialize, or should pass
                // the length part of the part of the stream
                return this.compressionBuffer.GetBuffer();
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception compressing drawing data: " + ex.Message, TracingLevel.Warning, this);
                bytesWritten = 0;
                return null;
            }
        }

        /// <summary>
        /// Reverses compress. Returns exactly the prefixed number of bytes, or null for a negative
        /// length, data that ends early, or any exception.
        /// </summary>
        protected byte[] decompress(byte[] source,int offset, int count)
        {
            try
            {
                // get the byte count
                int outputLength = 0;
                outputLength |= source[offset + 0];
                outputLength |= source[offset + 1] << 8;
                outputLength |= source[offset + 2] << 16;
                outputLength |= source[offset + 3] << 24;

                if (outputLength < 0)
                    return null;

                // read in the compressed data
                using (MemoryStream ms = new MemoryStream(source, offset + 4, count - 4, false))
                {
                    using (GZipStream gZip = new GZipStream(ms, CompressionMode.Decompress))
                    {
                        // grow the output with the data actually produced by the stream
                        using (MemoryStream output = new MemoryStream())
                        {
                            byte[] chunk = new byte[4096];

                            int totalRead = 0;
                            while (totalRead < outputLength)
                            {
                                // Reads never ask for more than the prefix announces, so bytes
                                // left over past that length are not read.
                                int read = gZip.Read(chunk, 0, Math.Min(chunk.Length, outputLength - totalRead));
                                if (read <= 0)
                                    break;
                                output.Write(chunk, 0, read);
                                totalRead += read;
                            }

                            // Short output means the payload was truncated or damaged, and null is
                            // returned rather than a partial array.
                            if (totalRead != outputLength)
                                return null;

                            return output.ToArray();
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the short name for a maximum bandwidth to packetWrite
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        /// <returns></returns>
        protected string getShortFileName(string FileName)
        {
            try
            {
                if (string.IsNullOrEmpty(FileName)) return string.Empty;
                // Keeps only the name after the last directory separator. The receiver puts back
                // its own folder.
                return Path.GetFileName(FileName);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception getting filename for drawingData: " + ex.Message, TracingLevel.Warning, this);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a still name that  is a full like
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        /// <param name="ImageFolder">The image folder.</param>
        /// <returns></returns>
        protected string getFullStillName(string FileName, string ImageFolder)
        {
            // Returns empty rather than a path when there is no folder or the name fails
            // isValidFileName. Deserialized stills and thumbnails are therefore either empty or a
            // path under ImageFolder.
            try
            {
                if (string.IsNullOrEmpty(FileName) ||
                    string.IsNullOrEmpty(ImageFolder) ||
                    (ImageFolder.Length == 0) ||
                    !this.isValidFileName(FileName))
                    return string.Empty;
                return Path.Combine(ImageFolder, FileName);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception getting filename from drawingData: " + ex.Message, TracingLevel.Warning, this);
                return string.Empty;
            }
        }

        /// <summary>
        /// Determines if the specified file name is a valid windows filename for windows NTFS
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>
        /// 	<c>true</c> if the specified file name is valid; otherwise, <c>false</c>.
        /// </returns>
        protected bool isValidFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;

            // Path.GetInvalidFileNameChars includes the directory separator, so a name that passes
            // cannot add a directory part in Path.Combine.
            char[] invalid = Path.GetInvalidFileNameChars();
            for (int i = 0; i < invalid.Length; i++)
            {
                if (fileName.IndexOf(invalid[i]) >= 0)
                    return false;
            }

            return true;
        }
        #region *** Array Packing Methods ***
        protected void addShort(byte[] destination, ref int index, params short[] values)
        {
            for (int valueIndex = 0; valueIndex < values.Length; valueIndex++)
            {
                destination[index++] = (byte)(values[valueIndex] & 255);
                destination[index++] = (byte)((values[valueIndex] >> 8) & 255);
            }
        }

        protected short getShort(byte[] Source, ref int Index)
        {
            // Little-endian and signed: bytes 0xFE, 0xFF read as -2, and 0x78, 0x05 read as 1400.
            byte k = Source[Index++];
            short returnValue = (short)((Source[Index++] << 8) | k);
            return returnValue;
        }

        protected void addFloat(byte[] destination, ref int index, params float[] values)
        {
            for (int valueIndex = 0; valueIndex < values.Length; valueIndex++)
            {
                // BitConverter uses the machine's byte order, and getFloat reads with the same.
                // Each float takes four bytes.
                byte[] data = System.BitConverter.GetBytes(values[valueIndex]);
                for (int byteIndex = 0; byteIndex < data.Length; byteIndex++)
                    destination[index++] = data[byteIndex];
            }
        }

        protected float getFloat(byte[] Source, ref int Index)
        {
            float returnvalue = System.BitConverter.ToSingle(Source, Index);
            // The index advances by the size of a float, four bytes.
            Index += System.BitConverter.GetBytes(returnvalue).Length;
            return returnvalue;
        }

        /// <summary>
        /// Sixteen bytes per rectangle, as four little-endian ints. A null or empty array writes
        /// nothing, and no count is implied, so any count must be written by the caller first.
        /// </summary>
        protected void addRectangle(byte[] destination, ref int index, params Rectangle[] rects)
        {
            // if no rects, or not enough values, we're done
            if (rects == null || rects.Length <= 0)
            {
                return;
            }

            // for each rectangle, pitch in the data
            for (int rectangleIndex = 0; rectangleIndex < rects.Length; rectangleIndex++)
            {
                Rectangle r = rects[rectangleIndex];
                this.addInt(destination, ref index, r.X, r.Y, r.Width, r.Height);
            }
        }

        protected Rectangle getRectangle(byte[] Source, ref int index)
        {
            Rectangle returnRect = new Rectangle();
            returnRect.X = this.getInt(Source, ref index);
            returnRect.Y = this.getInt(Source, ref index);
            returnRect.Width = this.getInt(Source, ref index);
            returnRect.Height = this.getInt(Source, ref index);
            return returnRect;
        }

        protected void addInt(byte[] destination, ref int index, params int[] values)
        {
            for (int valueIndex = 0; valueIndex < values.Length; valueIndex++)
            {
                destination[index++] = (byte)(values[valueIndex] & 255);
                destination[index++] = (byte)((values[valueIndex] >> 8) & 255);
                destination[index++] = (byte)((values[valueIndex] >> 16) & 255);
                destination[index++] = (byte)((values[valueIndex] >> 24) & 255);
            }
        }

        protected int getInt(byte[] Source, ref int Index)
        {
            int returnValue = 0;
            for (int i = 0; i < 4; i++)
                returnValue = returnValue | Source[Index++] << (i * 8);
            return returnValue;
        }

        protected void addLong(long Value, byte[] destination, ref int index)
        {
            destination[index++] = (byte)(Value & 255);
            destination[index++] = (byte)((Value >> 8) & 255);
            destination[index++] = (byte)((Value >> 16) & 255);
            destination[index++] = (byte)((Value >> 24) & 255);
            destination[index++] = (byte)((Value >> 32) & 255);
            destination[index++] = (byte)((Value >> 40) & 255);
            destination[index++] = (byte)((Value >> 48) & 255);
            destination[index++] = (byte)((Value >> 56) & 255);
        }

        protected long getLong(byte[] Source, ref int Index)
        {
            long returnValue = 0;
            for (int i = 0; i < 8; i++)
                returnValue = returnValue | (((long)Source[Index++]) << (i * 8));
            return returnValue;
        }

        /// <summary>
        /// Writes each value followed by a 0 terminator. Null and empty both become the terminator
        /// alone.
        /// </summary>
        protected void addString(byte[] destination, ref int index, params string[] values)
        {
            // write al values that are valid
            for (int stringIndex = 0; stringIndex < values.Length; stringIndex++)
            {                
                if (!string.IsNullOrEmpty(values[stringIndex]))
                {
                    index += this.encoding.GetBytes(values[stringIndex], 0, values[stringIndex].Length, destination, index);
                }
                destination[index++] = 0;
            }
            
        }

        /// <summary>
        /// Reads one char per byte up to the terminating 0 and moves Index past it. A 0 right away
        /// gives string.Empty.
        /// </summary>
        protected string getString(byte[] Source, ref int Index)
        {
            if (Source[Index] == 0)
            {
                Index++;
                return string.Empty;
            }

            StringBuilder returnValue = new StringBuilder(25);

            while (true)
            {
                if (Source[Index] == 0)
                    break;
                // Each byte becomes one char directly, mirroring the one-byte-per-char ASCII
                // write.
                returnValue.Append((char)Source[Index++]);
            }

            Index++;
            return returnValue.ToString();
        }
        #endregion
    }
}
