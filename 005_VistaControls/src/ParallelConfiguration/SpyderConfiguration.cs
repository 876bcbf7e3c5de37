using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Net;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Drawing;
using Vista.Extensions;
using Vista.Peripherals.Routers;
using Vista.Runtime.Serialization;
using Vista.SystemManager.Net;

namespace Vista.Controls.ParallelConfiguration
{
    public class SpyderConfiguration
    {
        public SpyderConfiguration()
        {
        }

        public SpyderConfiguration(SpyderConfiguration copyFrom)
        {
            CopyFrom(copyFrom);
        }

        public const int X20StereoSyncOutput = 6;

        [RegularXmlArray(typeof(int), typeof(int))]
        public SortedList<int, int> HardwareAllocations = new SortedList<int, int>();
        [RegularXmlArray(typeof(SpyderFrame), typeof(int))]
        public SortedList<int, SpyderFrame> SpyderFrames = new SortedList<int, SpyderFrame>();
        [RegularXmlArray(typeof(System.Drawing.Point), typeof(int))]
        public SortedList<int, System.Drawing.Point> VIRenewalPoints = new SortedList<int, System.Drawing.Point>();
        [RegularXmlArray(typeof(PixelSpaceSetup), typeof(int))]
        public SortedList<int, PixelSpaceSetup> PixelSpaceSetups = new SortedList<int, PixelSpaceSetup>();
        [RegularXmlArray(typeof(RouterData))]
        public List<RouterData> Routers = new List<RouterData>();

        public FieldRate VIFieldRate = FieldRate.PAL;
        public FactoryOutputFormat PreviewFormat = FactoryOutputFormat.Square_UHD;
        public bool PreviewEnabled = false;
        public PixelSpaceSetupMode Mode;

        public int VIHeight = -1;

        public bool StereoVIConfiguration
        {
            get
            {
                return Mode == PixelSpaceSetupMode.StereoScanline || Mode == PixelSpaceSetupMode.StereoScanlineOppositeParity;
            }
        }

        public HardwareType HardwareType
        {
            get
            {
                if (SpyderFrames != null && SpyderFrames.Count > 0)
                {
                    SpyderFrame frame = SpyderFrames.Values[0];
                    if (frame != null)
                    {
                        return frame.HardwareType;
                    }
                }
                return HardwareType.Spider0806;
            }
        }

        [RegularXmlSerializable(false)]
        public string DefaultConfigurationFile
        {
            get
            {
                return Path.Combine(Configuration.AppDataPath, "DefaultConfigurationFile.xml");
            }
        }

        public bool SetDefaultUserOptions = true;
        public DataTypes DataTypesToClear;

        public FenvoRix.ParallelConfiguration GetParallelConfiguration()
        {
            FenvoRix.ParallelConfiguration returnValue = new FenvoRix.ParallelConfiguration();

            returnValue.DataTypesToClear = this.DataTypesToClear;

            returnValue.VIFieldRate = this.VIFieldRate;
            returnValue.VIHeight = this.VIHeight;

            returnValue.Routers = new List<RouterData>();
            int controllerID = 0;

            //validate that a VI renewal point exists for each all program
            if (HardwareAllocations.Count != VIRenewalPoints.Count)
            {
                // A configuration with an allocation but no renewal point, or the reverse, yields
                // null rather than a partial result; callers must check for null.
                return null;
            }
            // Aggregate "ALL PGM"/"ALL PVW" spaces take IDs from 100 upward so they stay apart
            // from per-screen IDs, which count up from 0 in controllerID.
            int iAllPGMIteratorBase = 100;

            for (int i = 0; i < HardwareAllocations.Count; i++)
            {
                int iStartFrame = HardwareAllocations.Keys[i];
                int iNumFrames = HardwareAllocations[iStartFrame];
                int iEndFrame;
                // The last allocation runs to the end of the frame list; every other one ends
                // where the next allocation's start frame begins. Example: keys 0 and 2 with four
                // frames give frames 0-1 and 2-3.
                if (i >= HardwareAllocations.Count - 1)
                    iEndFrame = SpyderFrames.Count;
                else
                    iEndFrame = HardwareAllocations.Keys[i + 1];

                Rectangle vi_area_of_responsibility = Configuration.GetAreaOfResponsibility(iNumFrames, true, false);
                for (int j = iStartFrame; j < iEndFrame; j++)
                {
                    // Frames are looked up by key, so frame keys must run contiguously from 0 to
                    // SpyderFrames.Count - 1 or this throws.
                    SpyderFrame frame = SpyderFrames[j];
                    FrameConfig frameConfig = new FrameConfig();
                    frameConfig.FrameAOR = vi_area_of_responsibility;
                    frameConfig.ProgramAOR = Configuration.GetAllProgram(iNumFrames);
                    frameConfig.PreviewAOR = Configuration.GetAllPreview(iNumFrames);
                    frameConfig.FrameID = j;
                    frameConfig.RenewMasterFrameID = iStartFrame;
                    frameConfig.Model = frame.Model;
                    frameConfig.ModelInfo = new ModelInfo(frame.ModelInfo);
                    // Virtual frames get an empty address so nothing tries to reach them on the
                    // network.
                    frameConfig.IPAddress = frame.IsVirtual ? string.Empty : frame.IpAddress;

                    returnValue.FrameConfigs.Add(frameConfig.FrameID, frameConfig);
                }

                List<PixelSpace> pixelSpaces = Configuration.GetPixelSpaces(iNumFrames);
                SortedList<int, PixelSpace> previewPixelSpaces = Configuration.GetPreviewPixelSpaces(iNumFrames);

                foreach (PixelSpace ps in pixelSpaces)
                {
                    PixelSpace copy = new PixelSpace(ps);
                    copy.RenewMasterFrameID = iStartFrame;
                    // Each copy gets a fresh sequential ID across all allocations, so IDs from
                    // GetPixelSpaces are only used to match preview spaces, never kept.
                    copy.ID = controllerID++;
                    returnValue.PixelSpaces.Add(copy);

                    if (this.PreviewEnabled && previewPixelSpaces.ContainsKey(ps.ID))
                    {
                        PixelSpace preview = new PixelSpace(previewPixelSpaces[ps.ID]);
                        preview.RenewMasterFrameID = iStartFrame;
                        preview.ID = controllerID++;
                        returnValue.PixelSpaces.Add(preview);
                        // The link maps a preview space to the program space it mirrors, keyed by
                        // the preview ID.
                        returnValue.PreviewPixelSpaceLinks.Add(preview.ID, copy.ID);
                    }
                }
                // This test and the aggregate rectangles use the allocation index i, while the
                // per-screen spaces above use iNumFrames.
                if (Configuration.GetPixelSpaces(i).Count > 1)//if the size is 1, don't create an all-whatever.  Use the single screen size directly 
                {
                    Rectangle all_program = Configuration.GetAllProgram(i);
                    PixelSpace pAllProg = new PixelSpace(iAllPGMIteratorBase++, "ALL PGM " + (i + 1), all_program);
                    pAllProg.RenewMasterFrameID = iStartFrame;
                    returnValue.PixelSpaces.Add(pAllProg);

                    if (this.PreviewEnabled)
                    {
                        Rectangle all_preview = Configuration.GetAllPreview(i);
                        PixelSpace pAllPreview = new PixelSpace(iAllPGMIteratorBase++, "ALL PVW " + (i + 1), all_preview);
                        pAllPreview.RenewMasterFrameID = iStartFrame;
                        returnValue.PixelSpaces.Add(pAllPreview);
                        returnValue.PreviewPixelSpaceLinks.Add(pAllPreview.ID, pAllProg.ID);
                    }
                }
            }

            #region Output and Routing Configurations

            int layerIterator = 0; //layer index will only iterate by total output connectors in all frames...
            int templateLayerIterator = 0; //template layer iterator will iterate by total frames...

            for (int i = 0; i < SpyderFrames.Count; i++)
            {
                SpyderFrame frame = SpyderFrames[i];

                for (int o = 0; o < frame.OutputConfigs.Count; o++)
                {
                    int outputConfigID = frame.OutputConfigs.Keys[o];
                    // Output IDs are offset by the output cards of all earlier frames so each
                    // frame's outputs land in a distinct ID range. Example: frames with 2 and 3
                    // cards give the second frame's output 0 the ID 2.
                    int finalOutputConfigID = outputConfigID + layerIterator;

                    OutputConfigBase outputConfig = (OutputConfigBase)frame.OutputConfigs[outputConfigID].Clone();
                    outputConfig.ID = finalOutputConfigID;

                    returnValue.OutputConfigurations.Add(finalOutputConfigID, outputConfig);
                }

                layerIterator += frame.TotalOutputCards;
                templateLayerIterator += frame.Layers;
            }

            //ok, now we need to determine if there are any X20 routers and if there any X24 routers.  The reason we need to do this is because if both, they are handled differently
            //than if just one or just the other.  In any case, we can insert the new X20 output config, since we are not sure what the dvi-i refresh rate should be at the 
            //point these config updates are dispatched to the X20s.

            //so, lets add the new output config for sync X20 if we are in stereo mode.
            if (this.HardwareType == HardwareType.Cricket)
            {
                if(Mode == PixelSpaceSetupMode.StereoScanline || Mode == PixelSpaceSetupMode.StereoFrameSequential)
                {
                    OutputConfigBase xsync;
                    // In stereo the sync output always uses ID 6; if no frame supplied it, the
                    // first output is cloned to carry the settings, which throws if there are no
                    // outputs at all.
                    if(returnValue.OutputConfigurations.ContainsKey (X20StereoSyncOutput))
                    {
                        xsync = returnValue.OutputConfigurations[X20StereoSyncOutput];
                    }
                    else
                    {
                        xsync = (OutputConfigBase)returnValue.OutputConfigurations.Values[0].Clone();  //just need to grab the first one
                        returnValue.OutputConfigurations.Add(X20StereoSyncOutput, xsync);
                    }

                    // Only the refresh rate differs from the cloned output, and it is set to the
                    // stereo rate derived from the VI field rate.
                    xsync.RefreshRate = this.VIFieldRate.GetActiveStereoRate();
                }
            }
            
            int routerIter = 0;
            bool hasX24s = false;
            if (this.HardwareType == HardwareType.Cricket)
            {
                foreach(SpyderFrame frame in this.SpyderFrames.Values)
                {
                    if(frame.HardwareType == HardwareType.Cricket)
                    {
                        //ok, we are losing the Router IP address in the action of copying the frames to the parallel configuration.
                        //we must make a copy of the X24 and insert it into the return value.  Lets use a multicast X24

                        hasX24s = true;
                        // One internal crosspoint router is added per X20 frame, with as many
                        // inputs as layers and four times as many outputs, controlled at the
                        // frame's ID. These are added first so they occupy the lowest router IDs.
                        returnValue.Routers.Add(new RouterData(routerIter++, 
                            frame.Layers, frame.Layers * 4, typeof(Internal_Crosspoint ).Name)
                        {
                            ControlLevel = frame.FrameID, 
                            Name = frame.FrameID == 0 ? "X20 Internal" : string.Format("X20 Internal (Frame {0})", frame.FrameID)
                        });
                    }
                }
            }

            //ok, cool.  we have that stuff introduced, but now we still need to take care of the routers provided in the components list
            //the routers we add into the router data list cannot be the same router we use to define the layer patches of the X20

            foreach (RouterData router in this.Routers)
            {
                // Patching always targets the first frame, so SpyderFrames must not be empty
                // whenever Routers has entries.
                SpyderFrame firstFrame = SpyderFrames.Values[0];

                if (hasX24s)
                {
                    //the X24 is first in the list, if it's there...
                    RouterData x20Router = returnValue.Routers[0];
                    // The first-frame internal router is at index 0 because internal routers are
                    // added before any external router.
                    int firstLayerIDOnFrame = getFirstLayerIDOnFrame(firstFrame.FrameID);

                    // Only when exactly one BNC router exists is it split into a BNC and a DVI-I
                    // router; with two or more BNC routers each is treated as shared.
                    if(router.ConnectorType == InputConnector.BNC && this.Routers.Count (r => r.ConnectorType == InputConnector.BNC) == 1 ) 
                    {
                        //ok, this is tricky.  Since the Sparc X20 emulates two X24s.  One for the 
                        //DVP-HS cards, and one for the DVI-I DB9s, we have to clone the router so we have
                        //a BNC version and a DVI-I version.

                        //first, set up the bnc version
                        RouterData bncRouter = new RouterData(router) { ID = routerIter++ };
                        bncRouter.Name += " (BNC)";
                        RouterPatchHelper.BuildDefaultPatch(firstFrame.Layers, templateLayerIterator, firstLayerIDOnFrame,
                            bncRouter, x20Router, RouterX20AnalogPatch.BNC);
                        returnValue.Routers.Add(bncRouter);

                        //then set up the dvia version
                        RouterData dviRouter = new RouterData(router) { ID = routerIter++ };
                        dviRouter.Name += " (DVI-I)";
                        dviRouter.RouterType = typeof(SpyderRouter).Name;
                        dviRouter.IPAddress = firstFrame.IpAddress;
                        // The DVI-I router is controlled at the level of the BNC router just
                        // created, tying the pair together.
                        dviRouter.ControlLevel = bncRouter.ID;
                        RouterPatchHelper.BuildDefaultPatch(firstFrame.Layers, templateLayerIterator, firstLayerIDOnFrame,
                            dviRouter, x20Router, RouterX20AnalogPatch.DVI);
                        returnValue.Routers.Add(dviRouter);

                        // Skips the shared patch path below since both halves are already added.
                        continue;
                    }
                    else
                    {
                        RouterData firstRouter = new RouterData(router) { ID = routerIter++ };

                        RouterPatchHelper.BuildDefaultPatch(firstFrame.Layers, templateLayerIterator, firstLayerIDOnFrame,
                            firstRouter, x20Router, RouterX20AnalogPatch.Both);

                        returnValue.Routers.Add(firstRouter);
                    }
                }
                else
                {
                    RouterData dvpRouter = new RouterData(router) { ID = routerIter++ };
                    // Without X20 internal routing the router outputs map one-to-one onto layers
                    // across all frames.
                    dvpRouter.SetRouterOutputPatchUnity(-1, templateLayerIterator);
                    returnValue.Routers.Add(dvpRouter);
                }
            }
            #endregion

            return returnValue;
        }

        /// <summary>
        /// Returns the global layer ID of the first layer on the given frame, counting layers of
        /// frames in key order; -1 if the frame is absent. Example: frames with 4 and 6 layers give
        /// 2 and 6.
        /// </summary>
        private int getFirstLayerIDOnFrame(int frameID)
        {
            int layerID = 2;//start at 2 due to the sync port
            foreach (SpyderFrame frame in SpyderFrames.Values)
            {
                if (frame.FrameID == frameID)
                {
                    return layerID;
                }

                layerID += frame.Layers;
            }

            return -1;
        }

        public bool SetFromSystemMgrClient(SystemMgrClient smc)
        {
            if (smc == null)
            {
                return false;
            }

            // Existing contents are wiped first so frames and allocations from a previous setup
            // cannot mix with the new ones.
            if (!this.Clear())
            {
                return false;
            }

            SortedList<int, FrameConfig> frames = smc.GetFrameConfigs(smc.CurrentAccessType);

            //now iterate through the frames.  For each "master" frame (i.e., Frame == RenewMaster)
            //record its VI renewal point and its hardware allocation

            foreach (FrameConfig fconfig in frames.Values)
            {
                SpyderFrame frame = new SpyderFrame(fconfig.FrameID,
                    fconfig.IPAddress,
                    fconfig.Model);

                IPAddress ipAddress;
                // A frame whose address does not parse as an IP address is treated as virtual.
                frame.IsVirtual = !IPAddress.TryParse(fconfig.IPAddress, out ipAddress);

                this.SpyderFrames.Add(frame.FrameID, frame);

                if (fconfig.FrameID == fconfig.RenewMasterFrameID)
                {
                    //ok, this is the master.  It holds the allocation, and it should hold the region in VI space we need to figure out

                    int allocID = VIRenewalPoints.Count;
                    VIRenewalPoints.Add(allocID, fconfig.FrameAOR.Location);
                    HardwareAllocations.Add(fconfig.FrameID, allocID);
                }
            }

            SortedList<int, PixelSpace> cPixelSpaces = new SortedList<int, PixelSpace>();
            foreach (PixelSpace space in smc.GetPixelSpaces(smc.CurrentAccessType))
            {
                if (space.Scale == 1)
                {
                    Rectangle space_rect = space.Rect;

                    bool touches = false;
                    foreach (PixelSpace ps in cPixelSpaces.Values)
                    {
                        Rectangle ps_rect = ps.Rect;
                        if (RectUtils.RectanglesTouch(ps_rect, space_rect))
                        {
                            touches = true;
                        }
                    }
                }
            }

            // The result is true once frames and allocations have been filled in.
            return true;
        }

        public bool Save()
        {
            return this.Save(this.DefaultConfigurationFile);
        }

        public bool Save(string fileName)
        {
            try
            {
                // Serializes every public field not marked RegularXmlSerializable(false); failures
                // are traced and reported as false, not thrown.
                RegularXmlSerializer.Serialize(fileName, typeof(SpyderConfiguration), this, true);
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception serializing SpyderConfiguration: " + ex.Message, TracingLevel.Error, this);
                return false;
            }
        }

        public bool Load()
        {
            return this.Load(this.DefaultConfigurationFile);
        }

        public bool Load(string fileName)
        {
            try
            {
                // Reads into this instance rather than returning a new one, so fields absent from
                // the file keep their current values.
                RegularXmlSerializer.Deserialize(fileName, typeof(SpyderConfiguration), this, true);
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception deserializing SpyderConfiguration: " + ex.Message, TracingLevel.Error, this);
                return false;
            }
        }

        public bool Clear()
        {
            // Resets by copying a fresh default instance, so Clear and the field initializers
            // share one set of defaults.
            this.CopyFrom(new SpyderConfiguration());
            return true;
        }

        /// <summary>
        /// Frames, pixel-space setups and routers are copied through their copy constructors so the
        /// two configurations do not share those objects. VIHeight and SetDefaultUserOptions are
        /// not copied.
        /// </summary>
        public void CopyFrom(SpyderConfiguration copyFrom)
        {
            HardwareAllocations.Clear();
            for (int i = 0; i < copyFrom.HardwareAllocations.Count; i++)
            {
                int key = copyFrom.HardwareAllocations.Keys[i];
                int val = copyFrom.HardwareAllocations[key];
                this.HardwareAllocations.Add(key, val);
            }

            SpyderFrames.Clear();
            for (int i = 0; i < copyFrom.SpyderFrames.Count; i++)
            {
                int key = copyFrom.SpyderFrames.Keys[i];
                SpyderFrame val = copyFrom.SpyderFrames[key];
                this.SpyderFrames.Add(key, new SpyderFrame(val));
            }

            VIRenewalPoints.Clear();
            for (int i = 0; i < copyFrom.VIRenewalPoints.Count; i++)
            {
                int key = copyFrom.VIRenewalPoints.Keys[i];
                System.Drawing.Point val = copyFrom.VIRenewalPoints[key];
                this.VIRenewalPoints.Add(key, val);
            }

            PixelSpaceSetups.Clear();
            for (int i = 0; i < copyFrom.PixelSpaceSetups.Count; i++)
            {
                int key = copyFrom.PixelSpaceSetups.Keys[i];
                PixelSpaceSetup val = copyFrom.PixelSpaceSetups[key];
                this.PixelSpaceSetups.Add(key, new PixelSpaceSetup(val));
            }

            Routers.Clear();
            for (int i = 0; i < copyFrom.Routers.Count; i++)
            {
                RouterData val = copyFrom.Routers[i];
                this.Routers.Add(new RouterData(val));
            }

            this.VIFieldRate = copyFrom.VIFieldRate;
            this.Mode = copyFrom.Mode;
            this.PreviewEnabled = copyFrom.PreviewEnabled;
            this.PreviewFormat = copyFrom.PreviewFormat;

            this.DataTypesToClear = copyFrom.DataTypesToClear;
        }
    }
}
