using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FenvoRix;
using System.Runtime.InteropServices;
using Vista.Extensions;
using Vista.Controls;

namespace Vista.Controls.ParallelConfiguration
{
    /// <summary>
    /// Tracks how layers and output cards of the added frames are used up as pixel spaces are
    /// placed. Frames are filled in the order they were added.
    /// </summary>
    public class AllocationHelper
    {
        #region Public Fields

        public List<FrameConfig> FrameConfigs;

        #endregion

        #region Private Members

        /// <summary>
        /// Layers used so far, keyed by frame ID. It is filled by AddFrame and grows with each real
        /// allocation.
        /// </summary>
        private SortedList<int, int> inputsUsed = new SortedList<int, int>();
        /// <summary>
        /// Per frame ID, a list for each output card index holding the sub-output slots taken on
        /// it: 0 and 1 for A and B, 2 and 3 for C and D.
        /// </summary>
        private SortedList<int, SortedList<int, List<int>>> outputsUsed = new SortedList<int, SortedList<int, List<int>>>();

        private List<SpyderFrame> spyderFrames = new List<SpyderFrame>();

        /// <summary>
        /// List of output configs for adaption
        /// </summary>
        private OutputConfigFactorySortedList factoryList = new OutputConfigFactorySortedList();

        #endregion

        #region Public Delegates

        #endregion

        #region Public Events

        #endregion

        #region Constructors and Life Cycle
        #endregion

        #region Public Methods

        /// <summary>
        /// Call for each visible frame, to track outputs used
        /// </summary>
        /// <param name="frame">SpyderFrame object to track</param>
        public void AddFrame(SpyderFrame frame)
        {
            // Clear previous config
            frame.OutputConfigs.Clear();

            // AddFrame throws on a duplicate frame ID because SortedList.Add rejects repeated
            // keys, and it does so after the frame is already in spyderFrames.
            spyderFrames.Add(frame);
            inputsUsed.Add(frame.FrameID, 0);
            SortedList<int, List<int>> dic = new SortedList<int, List<int>>();
            // Slots are keyed by card index 0 to TotalOutputCards-1. The DVI remap in allocate
            // must produce indexes inside this range, or the lookup throws.
            for (int i = 0; i < frame.TotalOutputCards; i++)
                dic.Add(i, new List<int>());

            outputsUsed.Add(frame.FrameID, dic);
        }

        /// <summary>
        /// Places one pixel space over the frames. When testOnly is true, the work runs on copies
        /// and no frame is changed. Otherwise it runs a test first and commits only if the test
        /// succeeds, so a failed real run leaves the state untouched.
        /// </summary>
        private bool allocate(bool testOnly, PixelSpaceSetup pixelSpace, Point pixelSpaceLocation)
        {
            if (pixelSpace == null)
                return false;

            SpyderConfiguration spyderConfig = Configuration.GetSpyderConfig();

            // Check for Rotation
            bool outputIsRotated = pixelSpace.Rotation == RotationMode.Rotate270 ||
                                    pixelSpace.Rotation == RotationMode.Rotate90;

            // Check for Stereo
            bool isActiveStereo = spyderConfig.Mode == PixelSpaceSetupMode.StereoActive;
            bool isPassiveStereo = spyderConfig.Mode == PixelSpaceSetupMode.StereoPassive;

            // Outputs required
            int reqLayers = pixelSpace.RequiredLayers;
            // Layers are used up across frames before any output is placed. Outputs go on the
            // frame where the last needed layer was found and on the frames after it.
            int reqOutputs = pixelSpace.RequiredOutputs;

            // Multiply output required by 2 if passive stereo (each output drives two halfsized)
            if (isPassiveStereo)
                reqOutputs *= 2;

            // First test allocation
            if (!testOnly && !allocate(true, pixelSpace, pixelSpaceLocation))
                return false;

            // Build local inputsUsed and outputsUsed lists
            SortedList<int, int> locInputsUsed;
            SortedList<int, SortedList<int, List<int>>> locOutputsUsed;
            SortedList<int, SortedList<int, OutputConfigBase>> locOutputConfigBases = new SortedList<int, SortedList<int, OutputConfigBase>>();

            if (testOnly)
            {
                // The copies let a dry run mark slots and DX4 configs as used without touching the
                // real lists or the frames' OutputConfigs.
                locInputsUsed = new SortedList<int, int>(inputsUsed);
                locOutputsUsed = new SortedList<int, SortedList<int, List<int>>>();
                for (int f = 0; f < outputsUsed.Count; f++)
                {
                    int fromFrameID = outputsUsed.Keys[f];
                    SortedList<int, List<int>> locOutput = new SortedList<int, List<int>>();
                    SortedList<int, OutputConfigBase> locOutputConfigBase = new SortedList<int, OutputConfigBase>();

                    for (int o = 0; o < outputsUsed[fromFrameID].Count; o++)
                    {
                        int outputID = outputsUsed[fromFrameID].Keys[o];

                        locOutput.Add(outputID, new List<int>(outputsUsed[fromFrameID][outputID]));

                        // The clone is taken from the frame in spyderFrames whose frame ID
                        // matches the key.
                        if (spyderFrames.Any(sf => sf.FrameID == fromFrameID && sf.OutputConfigs.ContainsKey(outputID)))
                            locOutputConfigBase.Add(outputID, spyderFrames.First(sf => sf.FrameID == fromFrameID).OutputConfigs[outputID].Clone() as OutputConfigBase);
                    }

                    locOutputsUsed.Add(fromFrameID, locOutput);
                    locOutputConfigBases.Add(fromFrameID, locOutputConfigBase);
                }
            }
            else
            {
                // A real run writes straight into the shared lists. Correctness depends on the
                // test run above having succeeded.
                locInputsUsed = inputsUsed;
                locOutputsUsed = outputsUsed;
            }

            // Local variables
            int totalFramesCount = spyderFrames.Count;
            int resultedOutputs = 0;

            for (int frameIndexer = 0; frameIndexer < totalFramesCount; frameIndexer++)
            {
                // Enhance code readability
                SpyderFrame frame = spyderFrames[frameIndexer];

                // Allocate Layers (Inputs)
                if (reqLayers > 0)
                {
                    // Current inputs used
                    int currentInputLeft = frame.Layers - locInputsUsed[frame.FrameID];

                    // Update inputs used
                    if (currentInputLeft >= reqLayers)
                    {
                        // Only the layers that fit are taken. For example, 3 free layers and 5
                        // required leaves 2 for the next frame.
                        locInputsUsed[frame.FrameID] += reqLayers;
                        reqLayers = 0;
                    }
                    else
                    {
                        locInputsUsed[frame.FrameID] += currentInputLeft;
                        reqLayers = reqLayers - currentInputLeft;
                    }
                }

                // Initialize local variables
                int HorizontalOutputIndex;
                int VerticalOutputIndex;

                // Allocate Outputs
                if (reqLayers == 0 && reqOutputs > 0)
                {
                    // Stereo only
                    bool stereoIsEyeLeft = false;

                    // Allocate all required outputs
                    for (; reqOutputs > 0; reqOutputs--)
                    {
                        // These are the output indexes we are allocation for this loop run (regardless of module index).
                        // That means the first run is always 0,0, however the second run is 1,0 (not regarding module index).
                        HorizontalOutputIndex = resultedOutputs % pixelSpace.HorizontalOutputCount;
                        // Grid position comes from a row-major count. For example, with 3 columns,
                        // output 4 sits at column 1, row 1.
                        VerticalOutputIndex = resultedOutputs / pixelSpace.HorizontalOutputCount;

                        if (isPassiveStereo)
                        {
                            // Passive stereo (left/right) is different (half output size)
                            // Input count is double though
                            HorizontalOutputIndex = ((resultedOutputs / 2) % pixelSpace.HorizontalOutputCount);
                            // In passive stereo each left/right pair shares one grid cell. For
                            // example, with 2 columns, output 5 is column 0, row 1, right eye.
                            VerticalOutputIndex = ((resultedOutputs / 2) / pixelSpace.HorizontalOutputCount);

                            // Alternate
                            stereoIsEyeLeft = (resultedOutputs % 2) == 0;
                        }

                        // Current output config
                        OutputConfig outputConfig = new OutputConfig(pixelSpace.OutputFormat);

                        // Calculate active and blank sizes (calculate freebie later...)
                        int horizontalActive = outputIsRotated ? outputConfig.VActive : outputConfig.HActive;
                        int verticalActive = outputIsRotated ? outputConfig.HActive : outputConfig.VActive;

                        // Outputconfig starting positions
                        outputConfig.VStart = (VerticalOutputIndex * verticalActive) + pixelSpaceLocation.Y;
                        // Each step overlaps by the blend size. For example, 1920 active with a
                        // 200 blend puts column 2 at 2*1920-2*200 = 3440 plus the X origin.
                        outputConfig.VStart -= VerticalOutputIndex * pixelSpace.VerticalBlendSize;
                        outputConfig.HStart = (HorizontalOutputIndex * horizontalActive) + pixelSpaceLocation.X;
                        outputConfig.HStart -= HorizontalOutputIndex * pixelSpace.HorizontalBlendSize;

                        // Only check for DX4 LL products
                        // NOTE: At least on X20's we don't blend rotating outputs (it doesn't work on that hardware)
                        bool canApplyBlends = frame.IsX20Frame() || pixelSpace.HorizontalBlendSize <= 512;

                        // May need to blend (at least LL and 2AF+ modules)
                        if (pixelSpace.HorizontalBlendSize > 0)
                        {
                            // Blends are only set when there is no vertical blend. The edge blends
                            // are turned on only toward neighbouring columns.
                            if (canApplyBlends &&
                                pixelSpace.HorizontalOutputCount > 0 &&
                                pixelSpace.VerticalBlendSize <= 0)
                            {
                                // Only do OL/LR for now (1AF+ does not support UD at this time)
                                BlendEdge leftBlend = outputConfig.Blends.Left;
                                BlendEdge rightBlend = outputConfig.Blends.Right;

                                leftBlend.BlendSize = rightBlend.BlendSize = pixelSpace.HorizontalBlendSize;

                                // Apply enabled based on output column location
                                if (HorizontalOutputIndex < (pixelSpace.HorizontalOutputCount - 1))
                                    rightBlend.BlendEnabled = true;

                                if (HorizontalOutputIndex > 0)
                                    leftBlend.BlendEnabled = true;
                            }
                        }

                        // Honor input connector type
                        InputConnector connectorType = pixelSpace.DefaultConnectorType;

                        // Make sure analog inputs are not enabled here (just default selected et al)
                        outputConfig.EncoderEnabled = (connectorType == InputConnector.Composite || connectorType == InputConnector.Analog_Component);

                        // IMPORTANT Only enable DVI
                        // This is specific to applying DXF as SDI too (concept, hardware)
                        outputConfig.DVIEnabled = connectorType == InputConnector.DVI;
                        // At most one of DVI or SDI is enabled, chosen by the connector type.
                        outputConfig.SDIEnabled = connectorType == InputConnector.SDI;

                        // Allocation flag
                        bool wasAllocationSuccessful = false;

                        // Loop available outputs
                        for (int o = 0; o < frame.TotalOutputCards; o++)
                        {
                            // Calculate spyder output index based on connector type
                            // This works for SDI and DVI. SDI only have Outputs while DVI only have DX4Outputs
                            int spyderOutputIndex;

                            // Only for DVI we apply the spyder frames IO corrections. For other types, we
                            // just use the raw index, as any module is supported (even X20Frame)
                            if (pixelSpace.DefaultConnectorType == InputConnector.DVI)
                                spyderOutputIndex = (o < frame.DX4Outputs) ? (frame.Outputs + o) : (o - frame.DX4Outputs);
                            else
                                spyderOutputIndex = o;

                            // Set the output config ID correctly
                            outputConfig.ID = spyderOutputIndex;

                            // Retrieve the list of outputs per module used
                            List<int> outputsUsedPerModule = locOutputsUsed[frame.FrameID][spyderOutputIndex];

                            // DX4 (Dual Link outputs) are special cases
                            if (frame.IsOutputModuleDX4(spyderOutputIndex))
                            {
                                // Only check CSL for DVI modules
                                if (pixelSpace.DefaultConnectorType != InputConnector.DVI)
                                    continue;

                                // Check if DX4 already exists
                                OutputConfigDX4 configDX4;

                                // In a dry run, the cloned or staged DX4 config takes the place of
                                // the frame's real one.
                                if (testOnly && locOutputConfigBases[frame.FrameID].ContainsKey(spyderOutputIndex))
                                {
                                    configDX4 = (OutputConfigDX4)locOutputConfigBases[frame.FrameID][spyderOutputIndex];

                                    // Check rotation match
                                    if (configDX4.RotationMode != pixelSpace.Rotation)
                                        continue;
                                }
                                else if (frame.OutputConfigs.ContainsKey(spyderOutputIndex))
                                {
                                    configDX4 = (OutputConfigDX4)frame.OutputConfigs[spyderOutputIndex];

                                    // Check rotation match
                                    if (configDX4.RotationMode != pixelSpace.Rotation)
                                        continue;
                                }
                                else
                                {
                                    // A new DX4 config inherits the rotation of this pixel space.
                                    // Later placements only reuse a config with the same rotation.
                                    configDX4 = new OutputConfigDX4(outputConfig);
                                    configDX4.ID = spyderOutputIndex;
                                    configDX4.RotationMode = pixelSpace.Rotation;
                                }

                                // Add regardless everything of this config
                                if (!outputsUsedPerModule.Contains(0))
                                {
                                    if (testOnly)
                                    {
                                        // The staging happens here so that later outputs in the
                                        // same dry run see this config as existing.
                                        locOutputConfigBases[frame.FrameID].Add(spyderOutputIndex, configDX4);
                                    }
                                    else
                                    {
                                        // First time a config is allocated, add it
                                        frame.OutputConfigs.Add(spyderOutputIndex, configDX4);
                                    }

                                    // Only one HStart per OutputConfig A
                                    configDX4.OutputAStart = new Point(outputConfig.HStart, outputConfig.VStart);

                                    // Apply default blends
                                    configDX4.BlendsA = outputConfig.Blends;

                                    // Set default (unless stereo is applied)
                                    outputsUsedPerModule.Add(0);

                                    // Stereo (passive) only
                                    if (isPassiveStereo)
                                    {
                                        // NOTE Since the config is basically A/B and C/D, both pairs border-to-border
                                        // NOTE For now, just apply PairA/B as the first and PairC/D as the second

                                        // PairMode is always left/right (OK for now)
                                        // NOTE The DX4 switches dynamically on left/right for A/B/C/D
                                        configDX4.PairModeAB = DX4OutputPairMode.PairTwoHalfSizedLeftRight;

                                        // NOTE It is safe to add them directly, as the view order might not be on
                                        // an ascending or descending manner. Lowest outputActiveStart needs to be
                                        // in a certain place. likely order: AB, CD, DA, BC (htz freqs)
                                        // Apply a offset of 0 to align both pairs on the x axis
                                        configDX4.OutputBHOffset = 0;

                                        // Add output B too (to represent as used)
                                        outputsUsedPerModule.Add(1);

                                        // Track resulted outputs (both of the outputs are used to drive the stereo pair)
                                        resultedOutputs++;
                                        // A passive stereo DX4 pair uses up two required outputs
                                        // at once: one here and one by the loop decrement.
                                        reqOutputs--;
                                    }
                                    else if (isActiveStereo)
                                    {
                                        applyActiveStereoSettings(configDX4);

                                        // PairMode is always left/right (OK for now)
                                        // NOTE The DX4 switches dynamically on left/right for A/B/C/D
                                        configDX4.PairModeAB = DX4OutputPairMode.PairOneFullSizedLeftRight;

                                        // NOTE It is safe to add them directly, as the view order might not be on
                                        // an ascending or descending manner. Lowest outputActiveStart needs to be
                                        // in a certain place. likely order: AB, CD, DA, BC (htz freqs)
                                        // Apply a offset of 0 to align both pairs on the x axis
                                        configDX4.OutputBHOffset = 0;

                                        // Add output B too (to represent as used)
                                        outputsUsedPerModule.Add(1);
                                    }

                                    // Allocation was successful
                                    wasAllocationSuccessful = true;

                                    // Break out of the output finding
                                    break;
                                }
                                // Check if B can be added and if we need to show A and B
                                else if (!outputsUsedPerModule.Contains(1) && configDX4.OutputAStart.Y == outputConfig.VStart)
                                {
                                    // Output B shares A's row and is stored as a horizontal offset
                                    // from A's start.
                                    int main_HStart = configDX4.OutputAStart.X;

                                    configDX4.OutputBHOffset = outputConfig.HStart - (main_HStart);

                                    // Apply blends separately
                                    configDX4.BlendsB = outputConfig.Blends;

                                    outputsUsedPerModule.Add(1);

                                    // Allocation was successful
                                    wasAllocationSuccessful = true;

                                    // Break out of the output finding
                                    break;
                                }

                                // Check if C can be added
                                if (!outputsUsedPerModule.Contains(2) && configDX4.RotationMode == RotationMode.Off)
                                {
                                    // Only one HStart per OutputConfig C
                                    configDX4.OutputCStart = new Point(outputConfig.HStart, outputConfig.VStart);

                                    // Apply blends
                                    configDX4.BlendsC = outputConfig.Blends;

                                    // Set default (unless stereo is applied)
                                    outputsUsedPerModule.Add(2);

                                    // Stereo (passive) only
                                    if (isPassiveStereo)
                                    {
                                        // Cleanup old values (not necessaryly default)
                                        // NOTE Since the config is basically A/B and C/D, both pairs border-to-border

                                        // PairMode is always left/right (OK for now)
                                        // NOTE The DX4 switches dynamically on left/right for A/B/C/D
                                        configDX4.PairModeCD = DX4OutputPairMode.PairTwoHalfSizedLeftRight;

                                        // NOTE For now, just apply PairA/B as the first and PairC/D as the second

                                        // Set default value
                                        configDX4.OutputDHOffset = 0;

                                        // Add D too
                                        outputsUsedPerModule.Add(3);

                                        // Track resulted outputs (both of the outputs are used to drive the stereo pair)
                                        resultedOutputs++;
                                        // The second output of the C/D pair is consumed here, the
                                        // same way as for A/B.
                                        reqOutputs--;
                                    }
                                    else if (isActiveStereo)
                                    {
                                        applyActiveStereoSettings(configDX4);

                                        // PairMode is always left/right (OK for now)
                                        // NOTE The DX4 switches dynamically on left/right for A/B/C/D
                                        configDX4.PairModeCD = DX4OutputPairMode.PairOneFullSizedLeftRight;

                                        // NOTE For now, just apply PairA/B as the first and PairC/D as the second

                                        // Set default (unless stereo is applied)
                                        configDX4.OutputDHOffset = 0;

                                        // Add D too
                                        outputsUsedPerModule.Add(3);
                                    }

                                    // Allocation was successful
                                    wasAllocationSuccessful = true;

                                    break;
                                }
                                // Check if D can be added
                                else if (!outputsUsedPerModule.Contains(3) && configDX4.OutputCStart.Y == outputConfig.VStart && configDX4.RotationMode == RotationMode.Off)
                                {
                                    // Output D is placed relative to C on the same row. It is only
                                    // allowed without rotation, as for C.
                                    int main_HStart = configDX4.OutputCStart.X;

                                    // Apply correct offset
                                    configDX4.OutputDHOffset = outputConfig.HStart - (main_HStart);

                                    // Apply blends
                                    configDX4.BlendsD = outputConfig.Blends;

                                    // Add D
                                    outputsUsedPerModule.Add(3);

                                    // Allocation was successful
                                    wasAllocationSuccessful = true;

                                    break;
                                }

                                // Currently, cannot handle other modules
                                continue;
                            }

                            // Handling X20 mode for rotation
                            if (frame.IsX20Frame())
                            {
                                // Check if output A is occupied
                                if (outputsUsedPerModule.Contains(0))
                                    continue;

                                // Stereo only
                                bool stereoIsA = (spyderOutputIndex % 2) == 0;

                                // Check if this is output A or B (or dual link or not)
                                if (outputConfig.IsDualLinkBandwidth() && !stereoIsA)
                                    continue;

                                // No alternation
                                if (!testOnly)
                                {
                                    if (isPassiveStereo)
                                    {
                                        outputConfig.Mode = stereoIsEyeLeft ? OutputMode.PassiveLeft : OutputMode.PassiveRight;
                                    }
                                    else if (isActiveStereo)
                                    {
                                        outputConfig.Mode = OutputMode.ActiveStereo;

                                        // This will update sync type as well
                                        applyActiveStereoSettings(outputConfig);
                                    }

                                    // Configs are written to the frame only in a real run. The
                                    // slot is marked below in both modes, so the dry run counts it
                                    // the same way.
                                    frame.OutputConfigs.Add(spyderOutputIndex, new OutputConfigCricketLE(outputConfig) { ID = spyderOutputIndex, Rotation = pixelSpace.Rotation });
                                }
                                
                                outputsUsedPerModule.Add(0);
                                wasAllocationSuccessful = true;

                                break;
                            }

                            // In case rotation is applied, don't hand over. Once the DVI13 module supports rotation,
                            // remove the condition on NoRotation check.
                            if (!outputsUsedPerModule.Contains(0) && pixelSpace.Rotation == RotationMode.Off)
                            {
                                if (!testOnly)
                                {
                                    if (isPassiveStereo)
                                    {
                                        outputConfig.Mode = stereoIsEyeLeft ? OutputMode.PassiveLeft : OutputMode.PassiveRight;
                                    }
                                    else if (isActiveStereo)
                                    {
                                        outputConfig.Mode = OutputMode.ActiveStereo;

                                        // This will update sync type as well
                                        applyActiveStereoSettings(outputConfig);
                                    }

                                    // Add output config
                                    frame.OutputConfigs.Add(spyderOutputIndex, new OutputConfig(outputConfig));
                                }
                                
                                outputsUsedPerModule.Add(0);
                                wasAllocationSuccessful = true;

                                break;
                            }
                        }

                        // Handover if the allocation has not been successful
                        if (!wasAllocationSuccessful)
                            break;

                        // Track the visual/pixel output count (regardless of lack of bandwidth or other technical limitations)
                        resultedOutputs++;
                    }
                }

                // Additional return for speed (if Layers and Outputs are completed with this frame)
                if (reqLayers == 0 && reqOutputs == 0)
                    return true;
            }

            // Reached when the frames run out before all layers or outputs were placed.
            return false;
        }

        public void applyActiveStereoSettings(OutputConfigBase configBase)
        {
            // Force tri-sync
            if (configBase is OutputConfig)
            {
                ((OutputConfig)configBase).SyncType = OutputSyncType.TriLevel;
            }

            FieldRate configRefresh = Configuration.GetSpyderConfig().VIFieldRate;

            // Get active stereo rate
            configBase.RefreshRate = configRefresh.GetActiveStereoRate();
            // The name is built after the refresh rate is set and leaves out the "FR_" prefix from
            // the enum text.
            configBase.Name = string.Format("{0}x{1} @ {2}Hz", configBase.HActive, configBase.VActive, configBase.RefreshRate.ToString().Replace("FR_", string.Empty));
        }

        /// <summary>
        /// Apply PIP outputs and other (single stream) outputs allocations on Spyder IO.
        /// </summary>
        /// <param name="outputFormat">Output format (input of OutputConfigFactorySortedList)</param>
        /// <param name="pgmPixelSpaces">Program PixelSpaces to use (multiple inputs on one output monitoring)</param>
        /// <param name="pvwPixelSpaces">Preview PixelSpaces to use (multiple inputs on one output monitoring), assumed to be same as found in programSpaces</param>
        public bool AllocatePreview(FactoryOutputFormat outputFormat, List<PixelSpace> pgmPixelSpaces, List<PixelSpace> pvwPixelSpaces)
        {
            // Take last visiting frame for placing.
            // Placing += 1% iterations might be more unsafe (e.g. control application restart)
            int lastFrame = spyderFrames.Count - 1;
            // Only the last added frame is searched. This throws if no frame was added.
            SpyderFrame frame = spyderFrames[lastFrame];

            for (int i = 0; i < frame.TotalOutputs; i++)
            {
                // Find first idle available (frame) and add the output
                if (!frame.OutputConfigs.ContainsKey(i) && !frame.IsOutputModuleDX4(i))
                {
                    // Create from factory
                    OutputConfig config = new OutputConfig(factoryList[outputFormat]);
                    config.DVIEnabled = true;

                    // Add PIP support if available
                    if (pgmPixelSpaces != null && pgmPixelSpaces.Count > 0 && pvwPixelSpaces != null && pvwPixelSpaces.Count > 0)
                    {
                        // NOTE Convert needs copy
                        config.SetAsOpMonShowingProgramPixelSpaces(new System.Collections.ArrayList(pgmPixelSpaces), new System.Collections.ArrayList(pvwPixelSpaces));
                    }

                    // This output is hold by a PreviewRenderer, which is used for stream only (not displaying default pixel content)
                    List<int> outputUsedByModule = outputsUsed[frame.FrameID][i];
                    // The slot is marked as used so that later allocations on this frame skip it.
                    outputUsedByModule.Add(0);

                    // Add
                    frame.OutputConfigs.Add(i, config);

                    // Allocation was successful
                    return true;
                }
            }

            return false;
        }

        public bool Allocate(PixelSpaceSetup setup, Point pixelSpaceLocation)
        {
            // Real placement. It changes the frames only if a dry run succeeds first.
            return allocate(false, setup, pixelSpaceLocation);
        }

        public bool CanAllocate(PixelSpaceSetup setup, Point pixelSpaceLocation)
        {
            // Dry run only. The frames and the usage counts stay as they were.
            return allocate(true, setup, pixelSpaceLocation);
        }

        public SortedList<int, OutputConfigBase> GetAllocatedOutputConfigs(int frameID)
        {
            // If the frame ID is not found, an empty new list is returned, so changes made to it
            // are not kept.
            foreach (SpyderFrame frane in spyderFrames)
            {
                if (frane.FrameID == frameID)
                    return frane.OutputConfigs;
            }

            // Return empty SortedList
            return new SortedList<int, OutputConfigBase>();
        }

        public bool ContainsFrameID(int frameID)
        {
            return UsedFrameIDs.Contains(frameID);
        }

        #endregion

        #region Public Properties

        public List<int> UsedFrameIDs
        {
            get
            {
                List<int> frames = new List<int>(spyderFrames.Count);

                foreach (SpyderFrame frame in spyderFrames)
                    frames.Add(frame.FrameID);

                return frames;
            }
        }

        /// <summary>
        /// Total Used Frames
        /// </summary>
        public int UsedFrames
        {
            get { return spyderFrames.Count; }
        }

        /// <summary>
        /// Connected Layers from all Frames
        /// </summary>
        public int TotalInputs
        {
            get
            {
                int total = 0;

                foreach (SpyderFrame frame in spyderFrames)
                    total += frame.Layers;

                return total;
            }
        }

        /// <summary>
        /// Connected Outputs from all Frames
        /// </summary>
        public int TotalOutputs
        {
            get
            {
                int total = 0;

                foreach (SpyderFrame frame in spyderFrames)
                    total += frame.Outputs;

                return total;
            }
        }

        /// <summary>
        /// Inputs used
        /// </summary>
        public int UsedInputs
        {
            get
            {
                int used = 0;

                for (int i = 0; i < inputsUsed.Count; i++)
                    used += inputsUsed.Values[i];

                // Total layers taken across all frames.
                return used;
            }
        }

        /// <summary>
        /// Outputs used
        /// </summary>
        public int UsedOutputs
        {
            get
            {
                int used = 0;

                for(int i=0; i < spyderFrames.Count; i ++)
                    used += spyderFrames[i].OutputConfigs.Count;

                return used;
            }
        }
        #endregion
    }
}
