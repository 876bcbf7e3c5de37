using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Drawing;
using Vista.Extensions;
using Vista.HAL;
using Vista.HAL.Cricket;
using Vista.SystemManager.Cricket.LE.Packets;

namespace Vista.SystemManager.Cricket.LE
{
    /// <summary>
    /// Implements core control functionality for Cricket-based LAYER hardware.
    /// </summary>
    /// <remarks>This class provides a bridge to the older LAYER hardware using a Cricket interface.</remarks>
    public class LayerCricket : LayerCricketBase, IDataIOStillCaptureChannel, IDataIOChannel
    {
        #region Constants

        /// <summary>
        /// Maximum width of a freeze frame
        /// </summary>
        public const int PvwMaxFreezeHSize = 504;
        /// <summary>
        /// Maximum height of a freeze frame
        /// </summary>
        public const int PvwMaxFreezeVSize = 1200;

        /// <summary>
        /// Number of times we will (re)capture a freeze frame
        /// </summary>
        private const int freezeFrameCaptureCount = 5;

        #endregion

        #region Enumerations

        /// <summary>
        /// Structure for specifying where the last bitmap/still was loaded.
        /// </summary>
        public enum BitmapLoadLocation
        {
            /// <summary>
            /// The bitmap/still was loaded into LAYER
            /// </summary>
            Still,
            /// <summary>
            /// The bitmap/still was loaded into the LSC
            /// </summary>
            BitmapBorder
        }

        /// <summary>
        /// State to indicate where we are at for generating a bitmap border
        /// </summary>
        public enum BitmapBorderState
        {
            None,
            LoadingImage,
            CapturingImage,
            Applying,
            Applied
        }

        #endregion

        #region Fields

        /// <summary>
        /// Packet structure for configuring IP specific packets
        /// </summary>
        protected static SortedList<int, List<IPConfigPacket>> ipConfigPackets = new SortedList<int, List<IPConfigPacket>>();
        /// <summary>
        /// Packet structure containing real-time IP operations
        /// </summary>
        protected static SortedList<int, List<IPRTDPacket>> ipRtdPackets = new SortedList<int, List<IPRTDPacket>>();

        /// <summary>
        /// Packet structure containing real-time video operations
        /// </summary>
        protected static SortedList<int, List<XPRTDPacket>> xpRTDPackets = new SortedList<int, List<XPRTDPacket>>();

        /// <summary>
        /// USB communication object that is used to communicate with the hardware
        /// </summary>
        private CricketUSB usb;
        /// <summary>
        /// <see cref="IPConfigPacket"/> structure that is read &amp; written to the USB device
        /// </summary>
        private IPConfigPacket ipCfg;
        /// <summary>
        /// <see cref="IPRTDPacket"/> structure that is read &amp; written to the USB device
        /// </summary>
        private IPRTDPacket ipRtd;
        /// <summary>
        /// <see cref="XPRTDPacket"/> structure that is read &amp; written to the USB device
        /// </summary>
        private XPRTDPacket xpRtd;

        /// <summary>
        /// The packet index to utilize
        /// </summary>
        private readonly int ipPacketIndex;
        /// <summary>
        /// The packet index to utilize
        /// </summary>
        private readonly int xPPacketIndex;

        /// <summary>
        /// Reference to the bitmap border that is delivered to the Cricket as a still.
        /// </summary>
        /// <remarks>
        /// <para>If this bitmap is loaded into the LSC, the <see cref="BorderShadowGeneratedData" /> class
        /// instance will be empty. If this bitmap is loaded into the LAYER, the bitmap will be used
        /// as the still loaded on the Cricket unit.</para>
        /// </remarks>
        protected BorderShadowGeneratedData bitmapBorderData;
        /// <summary>
        /// This field specifies the current bitmap load type.
        /// </summary>
        /// <remarks>
        /// All bitmap loads are sent to this class first, and any loaded bitmap is ultimately stored in either
        /// the LAYER Cricket receiver hardware (<see cref="BitmapLoadLocation.Still"/>) or the LSC Cricket
        /// receiver hardware (<see cref="BitmapLoadLocation.BitmapBorder"/>).
        /// </remarks>
        private BitmapLoadLocation currentBitmapLoadType;

        /// <summary>
        /// Used to compare to the object and determine if the border needs to be regenerated because the pixelspace changed
        /// </summary>
        /// <remarks>
        /// <para>This should be updated after every call to <see cref="ApplyBorderSettings(bool)" />.</para>
        /// </remarks>
        protected PixelSpace lastBorderAppliedPixelSpace;

        /// <summary>
        /// This counter is incremented when a freeze frame is captured.
        /// </summary>
        /// <remarks>
        /// When this value reaches a specific count (<see cref="freezeFrameCaptureCount" />) then
        /// the frame buffer that is displaying the captured image will be locked down. The driver
        /// will get locked up if it continues to attempt to re-capture the frame.
        /// </remarks>
        private int freezeFramesCaptured;

        /// <summary>
        /// This holds the preview freeze frame size for the internal preview layer.
        /// </summary>
        /// <remarks>
        /// As we capture a freeze frame, this value is set based on the output size of the
        /// capture. If a still source is loaded, the size of that image will be used. If
        /// a bitmap border is loaded, the output resolution of that bitmap will be used. Otherwise,
        /// 504 x 1200 will be used and capped based on the resolution of the input signal.
        /// </remarks>
        private Size previewFreezeSize;

        #endregion

        #region Properties

        /// <summary>
        /// Current state of bitmap border loading
        /// </summary>
        public BitmapBorderState BitmapBorderCurrentState { get; protected set; }

        /// <summary>
        /// Gets the border data associated with the border bitmap loaded into the Cricket LSC unit.
        /// </summary>
        /// <value>The border data.</value>
        public BorderShadowGeneratedData BitmapBorderData
        {
            get { return bitmapBorderData; }
        }

        /// <summary>
        /// This property is true when a still is loaded or when the border bitmap is loaded
        /// </summary>
        /// <remarks>
        /// This property is only true when the still has been loaded. If it is still loading or
        /// still needs to be generated, then the value will be false.
        /// </remarks>
        public bool BitmapBorderLoaded
        {
            get
            {
                if (this.bitmapBorderData != null)
                    return true;

                // Only check for a loaded still if we cannot generate the border shadow in hardware
                if (this.IsStillLoaded == true && this.CanGenerateBorderShadowInHardware(this.kf) == false)
                    return true;

                return false;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event that is raised just prior to a frame capture.
        /// </summary>
        /// <remarks>
        /// This allows other layers prepare for this layer's capture
        /// (for example, the Cricket freeze frame layer, the display layer may need
        /// to loaded with 48 bit mode, or the LSC border layer may need to be in
        /// locked capture mode).
        /// </remarks>
        public event EventHandler ImageCaptureStart;

        /// <summary>
        /// Event that is raised after a frame capture.
        /// </summary>
        /// <remarks>
        /// This allows other layers restore themselves to their original state
        /// (for example, the Cricket freeze frame layer, the display layer may need
        /// reloaded back into 24 bit mode).
        /// </remarks>
        public event EventHandler ImageCaptureFinished;

        #endregion


        #region Constructors

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="sys">Master class for all systems.</param>
        /// <param name="layerID">The LAYER ID that this object represents.</param>
        /// <param name="frameID">The system frame ID.</param>
        /// <param name="slotID">Hardware Slot ID that the LAYER, MFC or LSC is installed in.</param>
        /// <param name="portID">Cricket physical hardware port number for this layer or module.</param>
        /// <param name="usb">Cricket USB object used to communicate with a Cricket rcvr module.</param>
        public LayerCricket(SystemMgr sys, int layerID, int frameID, int slotID, int portID, CricketUSB usb)
            : this(sys, layerID, frameID, slotID, portID, usb, false)
        {
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="sys">Master class for all systems.</param>
        /// <param name="layerID">The LAYER ID that this object represents.</param>
        /// <param name="frameID">The system frame ID.</param>
        /// <param name="slotID">Hardware Slot ID that the LAYER, MFC or LSC is installed in.</param>
        /// <param name="portID">Cricket physical hardware port number for this layer or module.</param>
        /// <param name="usb">Cricket USB object used to communicate with a Cricket rcvr module.</param>
        /// <param name="isPreview">Set to true if this layer is to be a preview window, or false otherwise.</param>
        public LayerCricket(SystemMgr sys, int layerID, int frameID, int slotID, int portID, CricketUSB usb, bool isPreview)
            : base(sys, frameID, layerID, isPreview)
        {
            // setup constructor settings
            this.sys = sys;
            this.frameID = frameID;
            this.SlotID = slotID;
            this.portID = portID;
            this.id = layerID;
            this.usb = usb;
            this.startAutoSyncPollingThreadOnStartup = false;
            // Both indexes fold the layer ID into per-device packet slots starting at layer 2.
            // Layer 2 gives IP index 0 and XP index 0. Layer 9 gives XP index 7 and IP index 7 % 3
            // = 1. Layer 10 wraps back to XP index 0.
            this.ipPacketIndex = (layerID - 2) % 8 % 3;
            this.xPPacketIndex = (layerID - 2) % 8;

            // Background layers and layers below ID 2 get no packet references, so ipRtd, ipCfg
            // and xpRtd stay null for them. Methods that touch those packets must check
            // IsBackground or test for null first.
            if (this.IsBackground || layerID < 2)
                return;

            // setup packet references; these packets are written to the hardware at the end
            // of the vertical interval and may change at any time so it's important that the
            // reference is not null.

            if (ipRtdPackets.ContainsKey(usb.DeviceID) == false)
                ipRtdPackets.Add(usb.DeviceID, new List<IPRTDPacket>());
            // Packets are shared in static lists keyed by USB device ID. Every layer on the same
            // slot and port writes into one IP packet object, each at its own index, so the packet
            // must be reused here rather than duplicated.
            foreach (IPRTDPacket p in ipRtdPackets[usb.DeviceID])
            {
                if (p.FrameID == slotID && p.PortID == portID)
                {
                    ipRtd = p;
                    break;
                }
            }
            if (ipRtd == null)
            {
                ipRtd = new IPRTDPacket()
                {
                    FrameID = (byte)slotID,
                    PortID = (byte)portID,
                };
                ipRtdPackets[usb.DeviceID].Add(ipRtd);
            }

            if (ipConfigPackets.ContainsKey(usb.DeviceID) == false)
                ipConfigPackets.Add(usb.DeviceID, new List<IPConfigPacket>());
            foreach (IPConfigPacket p in ipConfigPackets[usb.DeviceID])
            {
                if (p.FrameID == slotID && p.PortID == portID)
                {
                    ipCfg = p;
                    break;
                }
            }
            if (ipCfg == null)
            {
                ipCfg = new IPConfigPacket()
                {
                    FrameID = (byte)slotID,
                    PortID = (byte)portID,
                };
                ipConfigPackets[usb.DeviceID].Add(ipCfg);
            }

            if (xpRTDPackets.ContainsKey(usb.DeviceID) == false)
                xpRTDPackets.Add(usb.DeviceID, new List<XPRTDPacket>());
            foreach (XPRTDPacket p in xpRTDPackets[usb.DeviceID])
            {
                // The XP packet is shared by the whole slot regardless of port, which is why only
                // FrameID is matched here.
                if (p.FrameID == slotID)
                {
                    xpRtd = p;
                    break;
                }
            }
            if (xpRtd == null)
            {
                xpRtd = new XPRTDPacket()
                {
                    FrameID = (byte)slotID,
                    PortID = 14,
                };
                xpRTDPackets[usb.DeviceID].Add(xpRtd);
            }
            
            // Only a program layer builds its companion preview layer. The preview instance is
            // constructed with isPreview true, so it does not recurse.
            if (isPreview == false)
            {
                LayerCricket pvwLayer = new LayerCricket(sys, layerID, frameID, slotID, portID, usb, true);
                // The preview layer's capture events are re-raised from this program layer.
                // Subscribers therefore attach only to the program instance.
                pvwLayer.ImageCaptureStart += new EventHandler(previewLayer_ImageCaptureReady);
                pvwLayer.ImageCaptureFinished += new EventHandler(previewLayer_ImageCaptureFinished);
                pvwLayer.programLayer = this;
                this.previewLayer = pvwLayer;
            }
        }

        #endregion


        /// <summary>
        /// Applies vertical interval size and frame rate to the Cricket based
        /// LAYER. The interval is usually based on the input frame rate.
        /// </summary>
        /// <param name="viHActive">The active width.</param>
        /// <param name="viHTotal">The total width.</param>
        /// <param name="viVActive">The active height.</param>
        /// <param name="viFieldRate">The field rate.</param>
        public virtual bool ApplyVIConfiguration(int viHActive, int viHTotal, int viVActive, FieldRate viFieldRate)
        {
            if (this.IsBackground)
                return false;

            // A layer that never received packet references (ID below 2) cannot take VI settings.
            // It reports false instead of throwing.
            if (this.ipCfg == null)
                return false;

            viWidth = viHActive;
            // The height and field rate are stored both on the layer and in the config packet. The
            // width goes only to the layer, because the packet has no active-width field here.
            viHeight = ipCfg.VI_VActive = (ushort)viVActive;                                        // 1..720
            fieldRate = ipCfg.VI_Freq = viFieldRate;                                                // (FieldRate) 50, 60, 70
            ipCfg.VI_HTotal = (ushort)viHTotal;                                                     // 800..1000
            this.frameNeedsUpdate = true;

            return true;
        }

        /// <summary>
        /// Handles the ImageCaptureReady event of the previewLayer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void previewLayer_ImageCaptureReady(object sender, EventArgs e)
        {
            if (this.ImageCaptureStart != null)
                this.ImageCaptureStart(sender, e);
        }
        /// <summary>
        /// Handles the ImageCaptureFinished event of the previewLayer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void previewLayer_ImageCaptureFinished(object sender, EventArgs e)
        {
            if (this.ImageCaptureFinished != null)
                this.ImageCaptureFinished(sender, e);
        }

        /// <summary>
        /// Initiates a scaler phase and still sync check on the Cricket receiver channel.
        /// </summary>
        public override void AutoSync()
        {
            if (!IsBackground && CurrentInput != null) {
                this.CurrentInput.AutoSync();
            }
        }

        /// <summary>
        /// Method that determines if a smooth transition between a specified source is possible or not on this layer.
        /// </summary>
        /// <param name="newKf">The key frame to transition to.</param>
        /// <returns>If a smooth transition is possible, true is returned; otherwise, false is returned.</returns>
        public override bool CanSmoothTransitionToKeyFrame(KeyFrame newKf)
        {
            // A smooth transition is refused whenever the source of the border changes between
            // hardware generation and a generated bitmap. That switch always needs a reload.
            bool canGenerateImageNow = this.CanGenerateBorderShadowInHardware(this.kf);
            bool canGenerateImageNext = this.CanGenerateBorderShadowInHardware(newKf);
            if (canGenerateImageNow != canGenerateImageNext)
                return false;
            
            if (canGenerateImageNow == true)
            {
                // This check is always true at this point, because the values were already proven
                // equal above. Execution reaches the regeneration test only when neither keyframe
                // can be handled in hardware.
                if (canGenerateImageNext == true)
                    return true;
                // else fall through and see if the image components are so different that the image needs to be regenerated
            }
            
            // here, we can generate and load an image without user intervention. Determine if the resulting
            // image is so different that it would require reloading before just applying it.
            return !BorderShadowGenerator.KeyFrameChangeRequiresImageRegeneration(this.kf, newKf);
        }

        /// <summary>
        /// Call this method after a keyframe is updated.
        /// </summary>
        /// <remarks>
        /// This method writes the updated data to the Cricket hardware over the USB bus.
        /// </remarks>
        /// <param name="keyFrame">KeyFrame object that contains the keyframe values that were updated.</param>
        /// <param name="updateElement">True to update the element border as well.</param>
        public override void ApplyKeyFrame(KeyFrame keyFrame, bool updateElement)
        {
            // determine if the metrics of the image are so different they need to be reloaded.
            if (BorderShadowGenerator.KeyFrameChangeRequiresImageRegeneration(this.KeyFrame, keyFrame))
                this.BorderReloadRequired = true;
            
            // test if pixel space change will require the border to be regenerated
            if (this.PixelSpace != null)
            {
                // On the first keyframe with a pixel space there is nothing to compare against, so
                // a reload is forced. A copy of the pixel space is kept, not a reference, so later
                // changes to this.PixelSpace are still detected.
                if (this.lastBorderAppliedPixelSpace == null)
                {
                    this.BorderReloadRequired = true;
                    this.lastBorderAppliedPixelSpace = new PixelSpace(this.PixelSpace);
                }
                else if (BorderShadowGenerator.PixelSpaceChangeRequiresImageRegeneration(this.lastBorderAppliedPixelSpace, this.PixelSpace))
                {
                    this.BorderReloadRequired = true;
                    // The snapshot is updated only when regeneration is needed. Small changes
                    // therefore add up against the last applied pixel space rather than the
                    // previous call.
                    this.lastBorderAppliedPixelSpace.CopyFrom(this.PixelSpace);
                }
            }

            // Reload flags are set before the base keyframe is applied. The border logic below
            // then reads the new kf.
            base.ApplyKeyFrame(keyFrame, updateElement);

            bool canApplyInHardware = this.CanGenerateBorderShadowInHardware(keyFrame);
            if (canApplyInHardware)
            {
                // If hardware can draw the border but a bitmap border or still is loaded,
                // ApplyBorderSettings discards the bitmap and reloads the still.
                if (this.BitmapBorderLoaded)
                {
                    // reload the border bitmap with the new keyframe metrics
                    this.BorderReloadRequired = true;
                    this.ApplyBorderSettings();
                }
                // else wait for the bitmap bordered to be loaded
            }
            else if (this.BorderReloadRequired)
            {
                // handle the case where we need to reload the border because of other circumstances besides a keyframe change

                if (updateElement) {
                    this.ApplyBorderSettings();
                }
            }
        }

        /// <summary>
        /// Configures the specific input source to the Cricket LAYER.
        /// </summary>
        /// <param name="source">String representing the input source.</param>
        /// <param name="updateElement">True to update the element border as well.</param>
        public override void ApplySource(string source, bool updateElement)
        {
            // The comparison is case-sensitive, so a change only in letter case still counts as a
            // new source and forces a border reload.
            bool srcChanged = string.Compare(source, this.curSource, false) != 0;

            base.ApplySource(source, updateElement);

            // The source is compared before base.ApplySource updates curSource. Doing it
            // afterwards would always report no change.
            if (srcChanged)
            {
                this.BorderReloadRequired = true;
                this.ApplyBorderSettings();
            }
        }

        /// <summary>
        /// Applies the user-defined settings specified in the keyframe to border overlay
        /// on the Cricket hardware.
        /// </summary>        
        public override void ApplyBorderSettings(bool blockUntilComplete)
        {
            try
            {
                // nothing to do if this method was called and the border doesn't need reloading
                if (!this.BorderReloadRequired)
                {
                    // Even when no reload is needed, a caller that asked to block still waits for
                    // any load already in progress.
                    if (blockUntilComplete)
                        this.blockUntilBitmapBorderLoaded();
                    
                    return;
                }
                
                // The flag is cleared before any work is done. If generation fails, the border is
                // not retried until something sets the flag again.
                this.BorderReloadRequired = false;

                if (this.CanGenerateBorderShadowInHardware(this.kf))
                {
                    // dump the bitmap if one was loaded, or if the border is being loaded into the hardware/lsc (known because we loaded a bitmap instead)
                    if (this.BitmapBorderLoaded)
                    {
                        // With hardware border generation available, any generated bitmap is
                        // dropped. A loaded still is resent so it is shown without the bitmap
                        // border.
                        this.bitmapBorderData = null;
                        this.BitmapBorderCurrentState = BitmapBorderState.None;
                        this.frameNeedsUpdate = true;
                        
                        if (this.IsStillLoaded)
                            this.LoadStill(this.loadedStill);
                    }
                }
                else
                {
                    if (this.IsStillLoaded)
                    {
                        this.LoadStill(this.loadedStill);
                        if (blockUntilComplete)
                            this.blockUntilBitmapBorderLoaded();
                    }
                    else
                    {
                        // The temporary file is handed to the DataIO queue, which deletes it after
                        // writing.
                        bool deleteFileWhenComplete = true;
                        string generatedFileName = Path.GetTempFileName();

                        BorderShadowParameters borderParameters = new BorderShadowParameters(this);
                        // The generated border must fit the frame buffer. For example, with
                        // VActive 1080 the height limit is 1200 - (1200 - 1080) / 2 = 1140.
                        borderParameters.MaximumFrameBufferWidth = 2048;
                        borderParameters.MaximumFrameBufferHeight = PvwMaxFreezeVSize - (PvwMaxFreezeVSize - this.ic.VActive) / 2;

                        borderParameters.GenerateCricketVITransparency = true;
                        // A fully transparent background leaves everything outside the border
                        // clear over the video.
                        borderParameters.SetBackground(Color.FromArgb(0, 0, 0, 0));
                        this.bitmapBorderData = BorderShadowGenerator.GenerateAndSaveFile(borderParameters, generatedFileName);
                        // The image is queued only if generation produced both data and a file.
                        // Otherwise bitmapBorderData may be null and the state stays unchanged.
                        if (this.bitmapBorderData != null && File.Exists(generatedFileName))
                        {
                            this.currentBitmapLoadType = BitmapLoadLocation.BitmapBorder;
                            this.BitmapBorderCurrentState = BitmapBorderState.LoadingImage;
                            // Page 1 matches BitmapLoadLocation.BitmapBorder when the page is cast
                            // in GetMaxImageSize.
                            DataIOProcessor.AddMessage(new DataIOMessage(DataIOAction.WriteImage, this, generatedFileName, 1)
                            {
                                DeleteFileWhenCompleted = deleteFileWhenComplete,
                            });
                            if (blockUntilComplete)
                                this.blockUntilBitmapBorderLoaded();
                        }
                    }
                }
            }
            finally
            {
                // The base border settings run even when this method returns early or throws.
                base.ApplyBorderSettings(blockUntilComplete);
            }
        }

        private void blockUntilBitmapBorderLoaded()
        {
            // The loop polls every 60 ms until the load leaves the active states. If the DataIO
            // queue goes idle while the state still looks active, the state is forced to None so
            // the wait cannot hang. That covers a capture-complete callback that never arrives.
            while (this.BitmapBorderCurrentState == BitmapBorderState.Applying || this.BitmapBorderCurrentState == BitmapBorderState.LoadingImage || this.BitmapBorderCurrentState == BitmapBorderState.CapturingImage)
            {
                if (DataIOProcessor.IsIdle)
                    this.BitmapBorderCurrentState = BitmapBorderState.None;
                Thread.Sleep(60);
            }
        }

        #region Still Image Methods

        /// <summary>
        /// Loads a still into this layer
        /// </summary>
        /// <param name="fileName">Name of the still file to load.</param>
        public override void LoadStill(string fileName)
        {
            // Passing the still folder itself, or an empty name, clears the still instead of
            // loading it.
            if (string.IsNullOrEmpty(fileName) || string.Compare(fileName, this.StillFolder, true) == 0)
            {
                this.loadedStill = string.Empty;
                return;
            }

            string stillPathFqn = this.getFullStillPath(fileName);
            // An unresolved path leaves the previous loadedStill in place.
            if (string.IsNullOrEmpty(stillPathFqn))
            {
                TraceQueue.Trace("Still doesn't exist " + stillPathFqn, TracingLevel.Information, this);
                return;
            }

            this.loadedStill = stillPathFqn;
            this.lastThumbnail = stillPathFqn;

            // new image is loading, dump the border
            this.bitmapBorderData = null;
            this.BitmapBorderCurrentState = BitmapBorderState.None;

            this.currentBitmapLoadType = BitmapLoadLocation.Still;
            if (this.CanGenerateBorderShadowInHardware(this.kf))
            {
                TraceQueue.Trace("Loading Still " + stillPathFqn, TracingLevel.Information, this);
                // utilize the hardware to generate shadow/border around the image here
                DataIOProcessor.AddMessage(new DataIOMessage(DataIOAction.WriteImage, this, stillPathFqn, 0));
                return;
            }
            
            // otherwise, the border needs to be loaded into the LSC.

            bool deleteFileWhenComplete = true;
            string generatedFileName = Path.GetTempFileName();
            BorderShadowParameters borderParameters = new BorderShadowParameters(this);
            
            // In this path a generated image of the still plus its border is sent in place of the
            // raw file.
            this.bitmapBorderData = BorderShadowGenerator.GenerateAndSaveFile(borderParameters, generatedFileName);
            DataIOProcessor.AddMessage(new DataIOMessage(DataIOAction.WriteImage, this, generatedFileName, 0) 
            {
                DeleteFileWhenCompleted = deleteFileWhenComplete
            });
        }

        /// <summary>
        /// Reads the size of the still image specified.
        /// </summary>
        /// <remarks>
        /// If the file cannot be read, or is not found, then <see cref="Size.Empty" /> is returned.
        /// </remarks>
        /// <param name="fileName">Name of the file (and optionally, full path) to read the image size from.
        /// If the still folder was specified in the LSM or current keyframe, only the file name.</param>
        /// <returns>The size of the still image.</returns>
        protected Size getStillSize(string fileName)
        {
            string stillPathFqn = this.getFullStillPath(fileName);
            if (File.Exists(stillPathFqn))
            {
                try
                {
                    // The image is disposed right away, so the file is not held locked after its
                    // size is read.
                    using (Image i = Image.FromFile(stillPathFqn))
                    {
                        return i.Size;
                    }
                }
                catch (Exception e)
                {
                    TraceQueue.Trace("Exception reading file size: " + e.Message, TracingLevel.Warning, this);
                }
            }
            // Size.Empty also means the file is missing or unreadable. Callers treat it as "size
            // unknown".
            return Size.Empty;
        }

        #endregion

        #region Request to Cricket Specific Methods

        /// <summary>
        /// Takes a thumbnail of the output of this layer
        /// </summary>
        /// <remarks>
        /// Thumbnails are taken after freeze frames so they are global of sorts and can't be applied to
        /// individual layers.
        /// </remarks>
        /// <param name="fileName">Full auto-capture path and file name to save the captured image to.</param>
        public override void CaptureThumbnail(string fileName)
        {
            // Ensure the capture is OK with HDCP requirements.
            if (this.sys != null && this.sys.ConfigFile != null && this.sys.ConfigFile.HDCPMode == HDCPMode.Enabled)
            {
                TraceQueue.Trace("Thumbnail capture is unavailable when HDCP mode is enabled.", TracingLevel.Warning, this);
                return;
            }

            // The capture itself is handed off to the DataIO processor.
            DataIOProcessor.CaptureThumbnail(this, fileName);
        }

        /// <summary>
        /// Clears any loaded stills or bitmaps off the hardware.
        /// </summary>
        public override void ClearStills()
        {
            base.ClearStills();
            this.IsFrozen = false;
            // The layer waits until the hardware is back in live mode before the border is
            // rebuilt, so the border is not applied to a frozen frame.
            this.waitForFreezeToComplete();
            this.ApplyBorderSettings();
        }

        #endregion

        #region Cricket Layer Methods

        /// <summary>
        /// Writes the transparency setting to the Cricket hardware.
        /// </summary>
        protected override void writeTransparency()
        {
            // Transparency has no separate register. It is carried in the RTD packet sent on the
            // next interval.
            updateAndWriteRTD();
        }

        /// <summary>
        /// This method is called once per vertical interval, every 1/60 second.
        /// </summary>
        public override void VerticalIntervalHandler()
        {
            base.VerticalIntervalHandler();

            if (this.IsPreviewLayer)
            {
                // The shared XP packet is written only by the preview layer at index 7, so it goes
                // out once per interval rather than once per layer.
                if (this.xPPacketIndex == 7 && xpRtd != null && xpRtd.DataChanged)
                {
                    xpRtd.DataChanged = false;
                    // On a failed write DataChanged has already been cleared, so the packet is not
                    // resent until something else changes.
                    if (!usb.WritePacket(xpRtd, SlotID, 14, PacketType.RealTime, 0, 0, 0))
                    {
                        TraceQueue.Trace("Failed to write XP RTD packet", TracingLevel.Warning, this);
                        return;
                    }
                }
            }
            else
            {
                // The shared IP packets are sent by a single layer per group: index 2 normally, or
                // index 1 on port 12. This keeps to one write per interval.
                if ((this.portID == 12 && this.ipPacketIndex == 1) || this.ipPacketIndex == 2)  // only write RTD register once per interval
                {
                    if (ipRtd.DataChanged)
                    {
                        ipRtd.DataChanged = false;
                        if (!usb.WritePacket(ipRtd, SlotID, PortID, PacketType.RealTime, 0, 0, 0))
                        {
                            TraceQueue.Trace("Failed to write IP RTD packet", TracingLevel.Warning, this);
                        }
                    }
                    // The config packet is sent on the same interval as the RTD packet but only if
                    // it changed. Both flags are cleared before writing.
                    if (ipCfg.DataChanged)
                    {
                        ipCfg.DataChanged = false;
                        if (!usb.WritePacket(ipCfg, SlotID, portID, PacketType.Config, 0, 0, 0))
                        {
                            TraceQueue.Trace("Failed to write Config packet", TracingLevel.Warning, this);
                        }
                    }
                }

                // Update LAYER preview layer if it exists
                if (this.previewLayer != null)
                    this.previewLayer.VerticalIntervalHandler();
            }
        }

        /// <summary>
        /// This method is called in the LayerCricket class to generate and write RTD operations to the hardware
        /// for the current state of each layer.
        /// </summary>
        /// <remarks>
        /// Of special note: The internal preview window (created in the constructor), is also affected by this method.
        /// </remarks>
        protected override void updateAndWriteRTD()
        {
            // Background layers have no packets, so nothing is written.
            if (this.IsBackground)
                return;

            // This property is true when this layer instance is either a preview layer, or has a preview window.
            if (this.IsPreviewLayer || this.PixelSpace != null && this.PixelSpace.Scale != 1f)
            {
                if (this.IsPreviewLayer)
                {
                    // If this is preview layer, and the page is the program layer, don't update for preview
                    if (this.programLayer != null && this.programLayer.PixelSpace != null && this.programLayer.PixelSpace.Scale != 1f)
                        return;
                }
                else // it has a preview layer
                {
                    // Disable overlay in program layer RTD packets for preview
                    this.ipRtd.SetVisible(this.ipPacketIndex, false);
                }

                // Write the preview packets according to the source/key frame specified.
                xpRtd.FromPreviewLayer(this, xPPacketIndex);

                // PAGE COMPLETE FROM A PVW LAYER
                // This block of code handles BitmapBorderCurrentState = BitmapBorderState.Applying and BitmapBorderState.Applied
                // and IsFrozen = true.
                if (this.IsFrozen || (this.BitmapBorderCurrentState != BitmapBorderState.None && this.BitmapBorderCurrentState != BitmapBorderState.CapturingImage))
                {
                    CricketStillMode backupStillMode = xpRtd.GetStillMode(xPPacketIndex);
                    Size previewLayerAOI;
                    if (this.bitmapBorderData == null)
                        previewLayerAOI = new Size(this.ic.HActive, this.ic.VActive);
                    else
                        previewLayerAOI = new Size(PvwMaxFreezeHSize, (int)this.bitmapBorderData.TotalImageSize.Height);
                    
                    switch (backupStillMode)
                    {
                        case CricketStillMode.Live:
                            bool isStillLoaded = this.IsStillLoaded;
                            // If a still is loaded, it is a small image, otherwise, it's probably a bitmap bordered image
                            // Either way, the image will be cut down to a preview size of 504 x 1200
                            if (isStillLoaded == true)
                                this.previewFreezeSize = new Size(this.ic.HActive, this.ic.VActive);
                            else if (this.bitmapBorderData != null)
                            {
                                // The freeze size is capped to the preview buffer. For example, a
                                // 1920 x 1300 bordered image becomes 504 x 1200.
                                this.previewFreezeSize = this.bitmapBorderData.TotalImageSize.Convert();
                                if (this.previewFreezeSize.Width > PvwMaxFreezeHSize)
                                    this.previewFreezeSize.Width = PvwMaxFreezeHSize;
                                if (this.previewFreezeSize.Height > PvwMaxFreezeVSize)
                                    this.previewFreezeSize.Height = PvwMaxFreezeVSize;
                            }
                            else
                            {
                                // set the preview freeze frame size to the AOI of the given input
                                this.GetAbsoluteRectangle();
                                this.previewFreezeSize = new Size()
                                {
                                    Width = PvwMaxFreezeHSize,
                                    Height = Math.Min(this.ic.VActive, PvwMaxFreezeVSize),
                                };
                            }

                            // The counter restarts so that every capture gets the full wait.
                            this.freezeFramesCaptured = 0;
                            xpRtd.SetStillMode(xPPacketIndex, CricketStillMode.CaptureFrame);
                            xpRtd.SetLayerSize(xPPacketIndex, this.previewFreezeSize);
                            xpRtd.SetLayerAOI(xPPacketIndex, previewLayerAOI);
                            // The overlay stays hidden during capture so the transient frame is
                            // never shown.
                            xpRtd.SetVisible(xPPacketIndex, false);
                            this.frameNeedsUpdate = true;
                            break;
                        case CricketStillMode.CaptureFrame:
                            // Specify the LAYER size to be the actual still size
                            xpRtd.SetLayerSize(xPPacketIndex, this.previewFreezeSize);

                            // Scale down to final frame rate
                            xpRtd.SetLayerAOI(xPPacketIndex, previewLayerAOI);

                            // Don't show overlay when capturing image
                            xpRtd.SetVisible(xPPacketIndex, false);

                            // While capturing the image, don't advance to freezing, give the Cricket hardware time to
                            // properly clear the transient frame
                            if (this.freezeFramesCaptured < freezeFrameCaptureCount)
                                this.freezeFramesCaptured++;
                            else
                            {
                                this.freezeFramesCaptured = 0;

                                // Set the LAYER to be the size of the larger frame
                                xpRtd.SetLayerAOI(xPPacketIndex, this.previewFreezeSize);

                                xpRtd.SetStillMode(xPPacketIndex, CricketStillMode.DisplayFrame);
                            }
                            this.frameNeedsUpdate = true;
                            break;
                        case CricketStillMode.DisplayFrame:
                            // Allow further frame captures to properly lock down the capture frame in freeze
                            // mode before we attempt to change the capture frame.
                            if (this.freezeFramesCaptured < freezeFrameCaptureCount)
                            {
                                this.freezeFramesCaptured++;
                                xpRtd.SetLayerAOI(xPPacketIndex, this.previewFreezeSize);
                                xpRtd.SetLayerSize(xPPacketIndex, this.previewFreezeSize);
                                xpRtd.SetVisible(xPPacketIndex, false);
                                this.frameNeedsUpdate = true;
                            }
                            else
                            {
                                // Only a pending bitmap border continues to DisplayBitmapBorder.
                                // Marking it Applied lets blockUntilBitmapBorderLoaded return.
                                if (this.BitmapBorderCurrentState == BitmapBorderState.Applying)
                                {
                                    xpRtd.SetLayerAOI(xPPacketIndex, this.previewFreezeSize);
                                    xpRtd.SetStillMode(xPPacketIndex, CricketStillMode.DisplayBitmapBorder);
                                    xpRtd.SetVisible(xPPacketIndex, false);
                                    this.BitmapBorderCurrentState = BitmapBorderState.Applied;
                                    this.frameNeedsUpdate = true;
                                }
                                else
                                {
                                    // The frame buffer from the capture is now captured and the capture frame is locked down,
                                    // so now the LAYER can scale the contents of the down to the smaller size the dialog requires it
                                    Rectangle aoiPreview = generateAOIFromCustomActives(this.previewFreezeSize.Width, this.previewFreezeSize.Height);
                                    xpRtd.SetLayerAOI(xPPacketIndex, aoiPreview);
                                }
                            }
                            break;
                    }
                }
                else
                {   // not in the middle of capture, back to normal live preview
                    // Leaving the freeze resets the counter. Live mode is written each interval
                    // outside a capture.
                    this.freezeFramesCaptured = 0;
                    xpRtd.SetStillMode(xPPacketIndex, CricketStillMode.Live);
                }
            } // end if (IsPreviewLayer || PixelSpace != null && PixelSpace.Scale != 1f)
            else
            {
                // This method determines how the current state of the LAYER should be represented and written to the
                // hardware.
                ipRtd.FromLayer(this, ipPacketIndex);
                // Copy KeyFrame and PixelSpace information
                ipCfg.FromLayer(this, ipPacketIndex);

                // PAGE COMPLETE FROM A NORMAL LAYER - pixel space scale = 1
                // This block of code handles BitmapBorderCurrentState = BitmapBorderState.Applying and BitmapBorderState.Applied
                // and IsFrozen = true.
                if (this.IsFrozen || (this.BitmapBorderCurrentState != BitmapBorderState.None && this.BitmapBorderCurrentState != BitmapBorderState.CapturingImage))
                {
                    CricketStillMode backupStillMode = this.ipRtd.GetStillMode(ipPacketIndex);
                    // The AOI is the input size, or the bordered image size when a border bitmap
                    // exists.
                    Size aoi = this.bitmapBorderData == null ? new Size(ic.HActive, ic.VActive) : this.bitmapBorderData.TotalImageSize.Convert();
                    switch (backupStillMode)
                    {
                        case CricketStillMode.Live:
                            this.freezeFramesCaptured = 0;
                            this.ipRtd.SetStillMode(ipPacketIndex, CricketStillMode.CaptureFrame);
                            // Scale down if HSize = 0 (no overlay is applied for HSize=0)
                            this.ipRtd.SetLayerAOI(ipPacketIndex, aoi);
                            // When HSize is 0 no overlay is applied, so the layer size is set to
                            // the AOI explicitly and the output is hidden.
                            if (this.kf.HSize == 0)
                            {
                                this.ipRtd.SetLayerSize(ipPacketIndex, aoi);
                                this.ipRtd.SetVisible(ipPacketIndex, false);
                            }
                            this.frameNeedsUpdate = true;
                            break;
                        case CricketStillMode.CaptureFrame:
                            this.ipRtd.SetLayerAOI(ipPacketIndex, aoi);
                            if (this.kf.HSize == 0)
                            {
                                this.ipRtd.SetLayerSize(ipPacketIndex, aoi);
                                this.ipRtd.SetVisible(ipPacketIndex, false);
                            }

                            // The program path waits the same freezeFrameCaptureCount intervals as
                            // the preview path before freezing.
                            if (this.freezeFramesCaptured < freezeFrameCaptureCount)                              // delay 5 frames
                                this.freezeFramesCaptured++;                                // pause a bit before going to freeze
                            else
                            {
                                this.freezeFramesCaptured = 0;
                                this.ipRtd.SetStillMode(ipPacketIndex, CricketStillMode.DisplayFrame);
                            }
                            this.frameNeedsUpdate = true;
                            break;
                        case CricketStillMode.DisplayFrame:
                            // necessary for those cases where the AR comp is being adjusted.  After successfully displaying a freeze frame capture,
                            // we need to readjust the AOI to reflect different values to test.
                            Rectangle aoiFinal = this.generateAOIFromCustomActives(aoi.Width, aoi.Height);
                            
                            this.ipRtd.SetLayerAOI(ipPacketIndex, aoiFinal);
                            if (this.freezeFramesCaptured < freezeFrameCaptureCount)
                            {
                                this.freezeFramesCaptured++;
                                this.frameNeedsUpdate = true;
                            }
                            else
                            {
                                // The state moves from Applying to Applied only after the lockdown
                                // delay. Without a pending border, DisplayFrame simply stays in
                                // place.
                                if (this.BitmapBorderCurrentState == BitmapBorderState.Applying)
                                {
                                    // draw the bitmap border
                                    this.ipRtd.SetStillMode(ipPacketIndex, CricketStillMode.DisplayBitmapBorder);
                                    this.BitmapBorderCurrentState = BitmapBorderState.Applied;
                                    this.frameNeedsUpdate = true;
                                }

                                // delay is over, application of AOI has been applied, nothing else to do.
                            }
                            break;
                    }
                } // end if (IsFrozen)
                else
                {
                    // Outside a freeze or border application, the counter is reset and live mode
                    // is written.
                    this.freezeFramesCaptured = 0;
                    this.ipRtd.SetStillMode(ipPacketIndex, CricketStillMode.Live);
                }
            }
        }

        /// <summary>
        /// Method that attempts to calculate the AOI rectangle from the custom HActive/VActive settings specified.
        /// </summary>
        protected Rectangle generateAOIFromCustomActives(int hActive, int vActive)
        {
            // create a duplicate LayerBase object so we don't mess with this LAYER's key frame/pixel space values
            LayerBase aoiRectangleCalculator = new LayerBase(-1);

            // duplicate the necessary feilds that may affect the AOI rectangle settings
            aoiRectangleCalculator.ApplyPixelSpace(this.PixelSpace);
            aoiRectangleCalculator.ApplySource(this.curSource);
            aoiRectangleCalculator.ApplyKeyFrame(this.KeyFrame);

            // attempt to apply the custom HActive/VActive size;
            aoiRectangleCalculator.ApplyInputConfig(new InputConfig() {
                HActive = hActive,
                VActive = vActive,
            });

            // The result reflects this layer's pixel space, source and keyframe, combined with the
            // given active size.
            return aoiRectangleCalculator.GetAOIRectangle();
        }

        #endregion

        #region CricketBase Interface Methods

        /// <summary>
        /// Cricket LAYER cannot auto detect scaler settings. Method returns false.
        /// </summary>
        /// <returns>False.</returns>
        protected override bool canPollForAutoSyncTimingChange() { return false; }

        #endregion

        #region IDataIOStillCaptureChannel Methods

        /// <summary>
        /// Reads the last pixel color in the frame buffer.
        /// </summary>
        /// <param name="color">See remarks.</param>
        /// <returns>True on success, false on error.</returns>
        /// <remarks>
        /// The enhanced frame buffer will use this byte to indicate
        /// whether or not it can perform DMA.
        /// </remarks>
        public bool ReadLastPixelCaptured(ref Color color)
        {
            // The result comes from the frame buffer over USB. The returned color is passed back
            // through the ref argument.
            return VICRTDHelper.GetLastPixelInFrameBuffer(this.usb, ref color);
        }

        /// <summary>
        /// Determines the capture method to use when saving the still
        /// </summary>
        /// <param name="page">Not used for FB image captures.</param>
        /// <returns>This just returns <see cref="StillImageCaptureMethod.NormalWithAlpha" />, because the Cricket keeps track of the image locations itself</returns>
        public StillImageCaptureMethod GetImageServerCaptureMethod(int page)
        {
            return StillImageCaptureMethod.NormalWithAlpha;
        }

        /// <summary>
        /// Determines if the capture source is present and if the frame buffer
        /// can be used for capture purposes.
        /// </summary>
        /// <param name="maxWidth">The max width.</param>
        /// <param name="maxHeight">The max height.</param>
        /// <remarks>
        /// This is to avoid a DMA timeout due to no connection.
        /// </remarks>
        public bool CaptureSourceIsPresent(out int maxWidth, out int maxHeight)
        {
            return VICRTDHelper.IsCaptureSourcePresent(this.usb, out maxWidth, out maxHeight);
        }

        /// <summary>
        /// VIC is used to implement come capture functions and scale an image larger
        /// than the hardware and that output though DVI can achieve. The setting does not
        /// persist so we must re-invoke when needed. We must re-invoke here because if a
        /// still is loaded, then the aspect ratio is used when scaling the image to fit the 
        /// frame buffer.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>Always true.</returns>
        public bool SetImageCaptureSize(int width, int height)
        {
            // The input size and aspect ratio are overridden only while a still is loaded. For
            // live input the size goes to the hardware alone.
            if (this.IsStillLoaded)
            {
                this.ic.HActive = width;
                this.ic.VActive = height;
                Size stillSize = this.getStillSize(this.loadedStill);
                // If the still's size cannot be read, the aspect ratio falls back to the requested
                // capture size. For example, 1920 x 1080 gives about 1.78.
                if (stillSize == Size.Empty)
                    this.aspectRatio = width / (float)height;
                else
                    this.aspectRatio = stillSize.Width / (float)stillSize.Height;
            }
            this.frameNeedsUpdate = true;

            VICRTDHelper.SetImageCaptureSize(this.usb, width, height);
            return true;
        }

        /// <summary>
        /// Sets the frame buffer for frame capture.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns>Always true.</returns>
        public bool SetFrameBufferForFrameCapture(StillImageCaptureInfo info)
        {

            // A loaded still is removed before the frame buffer is switched to op-monitor capture.
            if(this.currentBitmapLoadType == BitmapLoadLocation.Still)
            {
                // remove loaded still
                this.SetInput(null);
            }
            VICRTDHelper.SetupOpMonInputCapture(this.usb, VICLoadMode.OpMonInput, false, false);
            return true;
        }

        /// <summary>
        /// Performs a video frame capture.
        /// </summary>
        /// <param name="info">The info.</param>
        public void CaptureVideoFrame(StillImageCaptureInfo info)
        {
            if (info.CaptureAlpha)
                VICRTDHelper.SetupOpMonInputCapture(this.usb, true, true);
            else
                VICRTDHelper.SetupOpMonInputCapture(this.usb, false, true);
        }

        /// <summary>
        /// Call to indicate when the capture is complete.
        /// </summary>
        public void CaptureComplete()
        {
            // This block of code handles putting LAYER into freeze mode
            if (this.IsFrozen || (this.BitmapBorderCurrentState != BitmapBorderState.None && this.BitmapBorderCurrentState != BitmapBorderState.CapturingImage))
            {
                this.IsFrozen = false;
                this.BitmapBorderCurrentState = BitmapBorderState.CapturingImage;
                this.waitForFreezeToComplete();
            }

            // If a border load was requested but no border data exists, there is nothing to
            // freeze. The method reports completion and leaves.
            if (this.currentBitmapLoadType == BitmapLoadLocation.BitmapBorder && this.bitmapBorderData == null)
            {
                this.fireStillComplete(string.Empty);
                return;
            }

            // Prepare the hardware for frame grab
            VICRTDHelper.SetupOpMonInputCapture(this.usb, true, true);

            if (this.ImageCaptureStart != null)
            {
                // Prepare other layers for capture. Some hardware installations
                // may swith the output video from 24 to 48 bit.
                this.ImageCaptureStart(this, EventArgs.Empty);

                // This gives the other layers time to switch modes before the freeze starts.
                Thread.Sleep(30);
            }

            // Setting this drives updateAndWriteRTD through the freeze sequence on the following
            // intervals, and the wait below tracks it.
            if (this.currentBitmapLoadType == BitmapLoadLocation.Still)
                this.IsFrozen = true;
            else if (this.currentBitmapLoadType == BitmapLoadLocation.BitmapBorder)
                this.BitmapBorderCurrentState = BitmapBorderState.Applying;

            // put the hardware into freeze frame mode
            this.waitForFreezeToComplete();
            
            // Finally, switch back to normal operations and disable Op Mon capture.
            if (this.ImageCaptureFinished != null)
                this.ImageCaptureFinished(this, EventArgs.Empty);
            // The delay lets the other layers restore themselves before completion is reported.
            Thread.Sleep(120);
            
            this.fireStillComplete(string.Empty);
        }

        /// <summary>
        /// This method waits for the freeze frame to reach it's target state
        /// so that the capture can be initiated after everything is ready.
        /// </summary>
        protected void waitForFreezeToComplete()
        {
            // Layers without packets (background or ID below 2) return at once.
            if (this.xpRtd == null || this.ipRtd == null)
                return;

            CricketStillMode targetStillMode;
            if (this.IsFrozen || (this.BitmapBorderCurrentState != BitmapBorderState.None && this.BitmapBorderCurrentState != BitmapBorderState.CapturingImage))
            {
                // The target mode must match the last state updateAndWriteRTD settles in.
                // Otherwise the wait runs to its limit.
                if (this.BitmapBorderLoaded)
                    targetStillMode = CricketStillMode.DisplayBitmapBorder;
                else
                    targetStillMode = CricketStillMode.DisplayFrame;
            }
            else
            {
                targetStillMode = CricketStillMode.Live;
            }

            CricketStillMode curStillMode;
            bool dataChanged;
            int pollCount = 0;

            do
            {
                // Wait for Cricket to start using the frozen buffer
                Thread.Sleep(16);

                // Check for notification that the hardware is running in the requested
                // mode and that the RTD packet has been updated with the frozen settings.
                if (this.ActiveBus == MixerBus.Preview)
                {
                    curStillMode = this.xpRtd.GetStillMode(xPPacketIndex);
                    dataChanged = this.xpRtd.DataChanged;
                }
                else
                {
                    curStillMode = this.ipRtd.GetStillMode(ipPacketIndex);
                    dataChanged = this.ipRtd.DataChanged;
                }

                // If the mode is correct and the RTD packet is not due to be resent
                // to the hardware then the freeze frame is complete.
                if (curStillMode == targetStillMode && dataChanged == false)
                    return;

                // Each poll asks for a frame update, which drives the state machine forward.
                this.frameNeedsUpdate = true;

            } while (pollCount++ < 50);
        }

        /// <summary>
        /// Reads a single image or block data packet from the IS bus hardware.
        /// </summary>
        /// <param name="pkt">Payload of the data being read from the hardware.</param>
        /// <param name="delayBeforePoll">The number of milliseconds to delay before polling for a response.</param>
        /// <param name="delayBetweenPolls">The number of milliseconds delay between polls.</param>
        /// <param name="pollCount">Maximum number of times to poll for a response before giving up.</param>
        public int ReadDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the size of the captured image.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public bool GetReadImageSize(out int width, out int height)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sets the size of the frame buffer user window before the image write occurs. This could be the entire
        /// source resolution or a smaller area the user needs re-flashed.
        /// </summary>
        /// <param name="width">The width of the captured image.</param>
        /// <param name="height">The height of the captured image.</param>
        public void SetWriteImageSize(int width, int height)
        {
            this.SetImageCaptureSize(width, height);
        }

        /// <summary>
        /// Gets the maximum image size of the FB for a given page.
        /// </summary>
        /// <param name="page">The page number 0 to MaxPage inclusive. Set to dialog select.</param>
        /// <param name="width">The maximum image width.</param>
        /// <param name="height">The maximum image height.</param>
        /// <param name="maintainAR">Preferred AR of the given page.</param>
        public bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR)
        {
            // don't restrict unless a preview window is detected
            if (this.PixelSpace == null || this.PixelSpace.Scale == 1f)
            {
                // A full-scale layer is limited only by the 2048 buffer width and the 1200-line
                // height.
                width = 2048;
                height = PvwMaxFreezeVSize;
                maintainAR = true;
                return true;
            }

            width = PvwMaxFreezeHSize;
            height = PvwMaxFreezeVSize;
            // The page number is read as a BitmapLoadLocation. Border bitmaps may be stretched,
            // while stills keep their aspect ratio.
            switch ((BitmapLoadLocation)page)
            {
                case LayerCricket.BitmapLoadLocation.BitmapBorder:
                    maintainAR = false;
                    break;
                default:
                    maintainAR = true;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Writes a single image or block data packet to the IS bus hardware.
        /// </summary>
        /// <param name="pkt">Payload to write to the IS bus hardware.</param>
        /// <param name="delayBeforePoll">The number of milliseconds to delay before polling for a response.</param>
        /// <param name="delayBetweenPolls">The number of milliseconds delay between polls.</param>
        /// <param name="pollCount">Maximum number of times to poll for a response before giving up.</param>
        public int WriteDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// If valid, this method sets the frame buffer to be written as a frozen still image.
        /// </summary>
        /// <param name="page">The page/image number to freeze or unfreeze</param>
        /// <param name="frozen">If true, the image is frozen. False means unfreeze and return back to live source.</param>
        /// <param name="useAlpha">When using the still transparency feature, sets the hardware to key off the white areas in the image.</param>
        /// <returns>Always true.</returns>
        public bool SetFrameBuffer(int page, bool frozen, bool useAlpha)
        {
            // A loaded still is removed before the frame buffer is switched to USB image loading.
            if (this.IsStillLoaded)
            {
                // remove still
                this.SetInput(null);
            }

            VICRTDHelper.SetupOpMonInputCapture(this.usb, VICLoadMode.USB, false, false);

            return true;
        }

        /// <summary>
        /// Determines if the image type utilized by the ImageServer supports alpha or not.
        /// </summary>
        /// <returns>True if the image type in use supports alpha, false otherwise.</returns>
        public bool SupportsAlpha()
        {
            return true;
        }

        /// <summary>
        /// Determines if the image type utilized by the ImageServer supports 10-bit capture.
        /// </summary>
        /// <returns>True if the image type in use supports 10-bit capture, false otherwise.</returns>
        public bool Supports10Bit()
        {
            return true;
        }

        /// <summary>
        /// Sends a capture completion notification from the command station back to LAYER.
        /// </summary>
        /// <param name="msg">Optional text of the message.</param>
        public void ImageComplete(string msg)
        {
            // An image-write completion from the command station starts the freeze and capture
            // sequence on this layer.
            this.CaptureComplete();
        }

        /// <summary>
        /// Sends a PROM was flashed completion notification from the command station back to LAYER.
        /// </summary>
        /// <param name="msg">Message to send</param>
        public void PromComplete(string msg)
        {
            this.firePromComplete(msg);
        }

        /// <summary>
        /// Reads the Jtag errors
        /// </summary>
        /// <returns>Always -1.</returns>
        public int ReadJTagErrors()
        {
            return -1;
        }

        /// <summary>
        /// Clears the Jtag errors.
        /// </summary>
        public void ClearJTagErrors()
        {
            // no specific implementation
        }

        /// <summary>
        /// Monitors the disable.
        /// </summary>
        /// <param name="disable">if set to <c>true</c> [disable].</param>
        public void MonitorDisable(bool disable)
        {
            // no specific implementation for monitor disable
        }

        /// <summary>
        /// Reads all packets from the hardware in response to an APP command.
        /// </summary>
        public void ReadAllPackets()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Performs any preliminary application init required for frame grab.
        /// </summary>
        public void AppInit()
        {
            // no specific action required for APP init with this type of command station
        }

        /// <summary>
        /// Writes a single image packet to the hardware.
        /// </summary>
        /// <param name="pkt">The packet to write</param>
        /// <returns>0 on success, (-1) on error.</returns>
        public int WriteImagePacket(DataIOPacket pkt)
        {
            // The return value from the helper is passed through unchanged: 0 on success, -1 on
            // error.
            return VICRTDHelper.WriteVICImagePacket(this.usb, pkt);
        }

        #endregion
    }
}
