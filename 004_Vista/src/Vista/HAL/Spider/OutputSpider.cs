using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Collections.Generic;
using Vista.Diagnostics;
using FenvoRix;
using Vista.SystemManager;

namespace Vista.HAL.Spider
{
	/// <summary>
	/// This class is used to access the output port on a Spider.
	/// <seealso cref="Vista.SystemManager.IDataIOChannel"/>
	/// <seealso cref="FenvoRix.OutputBaseSpider"/>
	/// </summary> 
	public class OutputSpider : OutputBaseSpider, IDataIOChannel
	{
		#region Variables

		/// <summary>
		/// Blend state last written by ApplyEdgeBlends; it starts as a default BlendData and takes
		/// a copy of each applied blend state.
		/// </summary>
		private BlendData last = new BlendData();

		private SpiderUSB usb;
		private IdentPacket ident = new IdentPacket();
		private OutputCalibrationPacket cal = new OutputCalibrationPacket();
		private OutputConfigPacket cfg = new OutputConfigPacket();
		private OutputRTDPacket rtd = new OutputRTDPacket();
		private OutputStatusPacket stat = new OutputStatusPacket();

		/// <summary>
		/// Set by ClearStill and cleared by LoadStill; while true, ApplyOutputConfig does not
		/// restore a prior freeze.
		/// </summary>
		private bool clearStillWhenLoadingConfig = false;
        #endregion

        #region Properties

        /// <summary>
        /// Indicates whether or not the ident packets has been read at least once.
        /// </summary>
        public IdentPacket IdentPacket
        {
            get { return ident; }
        }

		/// <summary>
		/// Gets and sets the calibration packet which contains the data used
		/// to correct for cross-talk between the RGB channels.
		/// </summary>
		public OutputCalibrationPacket CalPacket
		{
			get { return cal; }
			set
			{
				cal = value;
			}
		}

        /// <summary>
        /// Gets a reference to the configuration packet for this instance of OutputSpider.
        /// </summary>
        public OutputConfigPacket CfgPacket
        {
            get { return cfg; }
        }

		/// <summary>
		/// Gets a reference to the config packet for this instance of OutputSpider.
		/// </summary>
		public OutputRTDPacket RTDPacket
		{
			get { return rtd; }
		}

		/// <summary>
		/// Gets a reference to the status packet for this instance of OutputSpider.
		/// </summary>
		public OutputStatusPacket StatPacket
		{
			get { return stat; }
		}

		/// <summary>
		/// Indicates whether the FrontBuffer is frozen or not.
		/// </summary>
		public bool IsFrozen
		{
			get
			{
				if (cfg == null || !cfg.FBFreeze)
					return false;

				return true;
			}
		}

        /// <summary>
        /// Indicates weather the playback still should be cleared with configuration change.
        /// </summary>
        public bool ClearStillWhenLoadingConfig
        {
            get { return clearStillWhenLoadingConfig; }
            set { clearStillWhenLoadingConfig = value; }
        }

		#endregion

		/// <summary>
		/// Constructor for the <c>OutputSpider</c> class specifying the output port used.
		/// </summary>
		/// <param name="id">The unique id associated with this LivewireOutput.</param>
		/// <param name="frameID">The frame ID of the interface this output port is located on.</param>
		/// <param name="portID">The port ID of the output port.</param> 
		public OutputSpider(int id, int frameID, int portID, SpiderUSB usb)
			: base(id, frameID, portID)
		{
			this.usb = usb;
		}

		// Destructor
		~OutputSpider()
		{
			// The finalizer runs on the finalizer thread at an unknown time, so Shutdown may run
			// after the USB link has gone.
			Shutdown();
		}

		/// <summary>
		/// Sets the output mode to take black and then back to what the value was.
		/// The delay of 100ms is to allow the fifo to empty.  This is to clear out any bad frames 
		/// that might be in the fifo.
		/// </summary>
		protected void clearFrameBuffers()
		{
			// Config is the base class's current configuration; everything below mutates it and
			// then restores it.
			if (Config == null)
				return;

            // Take black (which flushes the buffer)
            // and then wait, so there are no frames left in the FIFO...
            // Then switch things back to the way they were.
            OutputConfig cfg2 = new OutputConfig();
            // Snapshot taken before SetToTakeBlack overwrites Config, so the real settings can be
            // put back afterwards.
            cfg2.CopyFrom(Config);

			Config.SetToTakeBlack();
		    this.cfg.FromConfig(Config);

            if (!usb.WritePacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0))
			{
				TraceQueue.Trace("Error Writing Output Config Packet ", TracingLevel.Information, this);
			}
			rtd.FromConfig(this);
            // Zeroes the clip registers and the mode word at index 26 for the black frame; the
            // later FromConfig rebuilds them.
            rtd.ClipAll();

			if (!usb.WritePacket(rtd, frameID, portID, PacketType.RealTime, 0, 0, 0))
			{
				TraceQueue.Trace("Error Writing Output RTD Packet ", TracingLevel.Information, this);
			}
            // A write failure is only traced, so the wait and restore still run even if black was
            // never sent.
            Thread.Sleep(100); // Short delay to allow frame buffer to empty

            // Restores Config, but the packets rebuilt below are not sent here; the caller must
            // write them.
            Config.CopyFrom(cfg2);

			cfg.FromConfig(Config);
			rtd.FromConfig(this);
		}

		/// <summary>
		/// Configures this instance of OutputSpider with the settings defined in the
		/// specified configuration.
		/// </summary>
		/// <param name="config">The configuration to use for this instance of OutputSpider.</param> 
		public override void ApplyOutputConfig(OutputConfigBase config)
		{
			if (config == null)
				return;

			if (config is OutputConfig)
			{
				// The typed overload does the work; this one only adapts other config kinds by
				// copying into Config.
				ApplyOutputConfig(config as OutputConfig);
				return;
			}

		    this.Config.CopyFrom(config);
            ApplyOutputConfig(Config);
		}

		/// <summary>
		/// Configures this instance of OutputSpider with the settings defined in the
		/// specified configuration.
		/// </summary>
		/// <param name="oc">The configuration to use for this instance of OutputSpider.</param> 
        public void ApplyOutputConfig(OutputConfig oc)
		{
            if (usb == null || oc == null)
                return;

			// Do we need to clear the frame buffer?
			bool clear = false;

			// Freeze state is read before FromConfig overwrites cfg, so it can be carried over
			// after the reconfigure.
			bool isFrozen = cfg.FBFreeze;

		    // The flush is skipped only when both the old and new mode are Optioplex; any other
		    // mode, or any mode change, flushes.
		    if (oc.Mode != Config.Mode || oc.Mode != OutputMode.Optioplex)
		    {
		        clear = true;
		    }

			// Save away the configuration
            Config.CopyFrom(oc);
			// ID is set explicitly after CopyFrom.
			Config.ID = oc.ID;
			// Blend data is made valid before packets and LUTs are built from it.
			Config.Blends.ForceValid();

			if (clear)
			{
				// Must run after Config holds the new settings, since it snapshots and restores
				// Config.
				clearFrameBuffers();
			}

			// Write the new configuration into the configuration packet
			cfg.FromConfig(Config);

			// Assure that frame lock is turned on when the configuration is applied
			cfg.FrameLockEnabled = true;

			// If we are freezing the framebuffer...  the freeze bit needs to be reapplied 
			if (isFrozen && !clearStillWhenLoadingConfig)
				cfg.FBFreeze = true;

            if (!usb.WritePacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0))
			{
				TraceQueue.Trace("Error Writing Output Config Packet ", TracingLevel.Information, this);
			}
			
			// Now prepare the RTD packet
			rtd.FromConfig(this);

			if (!usb.WritePacket(rtd, frameID, portID, PacketType.RealTime, 0, 0, 0))
			{
				TraceQueue.Trace("Error Writing Output RTD Packet ", TracingLevel.Information, this);
			}

			// Apply the LUTs
			ApplyEdgeBlends(Config);
			
			// ApplyGamma skips the write if gamma is unchanged since the last write; AppInit
			// resets that cache to force a rewrite.
			ApplyGamma(Config);

			// Notifiy listeners that we have updated
			fireConfigApplied();
		}

		/// <summary>
		/// Clears whatever image is currently taking up space in memory.  Typically 
		/// this will be the still image loaded via <c>LoadStill</c>.
		/// </summary>
		/// <seealso cref="Vista.HAL.Spider.OutputSpider.LoadStill" />
		public override void ClearStill()
		{
			clearStillWhenLoadingConfig = true;
            // Unfreezes the frame buffer before reconfiguring, so the cleared buffer can take live
            // video.
            SetFrameBuffer(0, false, false);
			// In Optioplex mode only the unfreeze is sent; no black flush or config reapply is
			// done.
			if (Config.Mode != OutputMode.Optioplex)
			{
				clearFrameBuffers();
				ApplyOutputConfig(Config);
			}
		}

        /// <summary>
        /// Applies overlays defined in the overlay definitions.
        /// </summary>
        /// <param name="overlayDefinitions">
        /// List of overlay definitions.
        /// </param>
        public override void ApplyOverlay(ArrayList overlayDefinitions)
        {
            rtd.ClearOverlays();

            // While frozen, overlays are cleared and the cleared state is still written.
            if (!this.IsFrozen)
            {
                foreach (OutputOverlay o in overlayDefinitions)
                {
                    rtd.SetOverlay(o);
                }
            }

            if (!usb.WritePacket(rtd, frameID, portID, PacketType.RealTime, 0, 0, 0))
            {
                TraceQueue.Trace("Error Writing Output RTD Packet ", TracingLevel.Information, this);
            }
        }

		/// <summary>
		/// Applies overlays defined in the specified overlay dictionary.
		/// </summary>
		/// <param name="overlays">
		/// The dictionary of overlay definitions.  The key is the Display ID 
		/// (0-5, 0-7 for multihead displays) and the value is the rectangular
		/// region to display on that display.
		/// </param>
        public override void ApplyOverlay(Dictionary<int, Rectangle> overlays)
        {
            rtd.ClearOverlays();

            if (!this.IsFrozen)
            {
                foreach (int i in overlays.Keys)
                {
                    rtd.SetOverlay(i, overlays[i]);
                }
            }

            if (!usb.WritePacket(rtd, frameID, portID, PacketType.RealTime, 0, 0, 0))
            {
                TraceQueue.Trace("Error Writing Output RTD Packet ", TracingLevel.Information, this);
            }
        }

		/// <summary>
		/// Writes gamma information to the device based on current configuration.
		/// </summary>
		/// <param name="oc">The configuration to use to gamma correct the device.</param>
		public override void ApplyGamma(OutputConfigBase oc)
		{
			if (lastGamma == oc.Gamma)
				return;

			// The 4 is passed as the mode for this LUT; ApplyEdgeBlends passes 6 to 9 in the same
			// position.
			DataIOProcessor.Write10BitGammaLut(this, oc.Gamma, 4, 0);

			lastGamma = oc.Gamma;
		}

		/// <summary>
		/// Writes edgeblend correction data to the device based on current configuration.
		/// </summary>
		/// <param name="oc">The configuration to use to edgeblend correct the device.</param>
		public void ApplyEdgeBlends(OutputConfig oc)
		{
			BlendData lhs = oc.Blends;
			BlendData rhs = last;
			// The whole LUT write is skipped when the blend data is unchanged.
			if (!lhs.Equals(rhs))
			{
				bool BlcHasChanged = false;
				if (lhs.BlackLevel != rhs.BlackLevel)
				{
					// A black level change rewrites all four edges, even edges whose own settings
					// are unchanged.
					BlcHasChanged = true;
				}

				// Walks the four OutputEdge values by casting 0 through 3, so this depends on the
				// enum's numeric order.
				for (int i = 0; i < 4; i++)
				{
					OutputEdge e = (OutputEdge)i;

					BlendEdge elhs = lhs.GetEdge(e);
					BlendEdge erhs = rhs.GetEdge(e);

					if (BlcHasChanged || !elhs.Equals(erhs))
					{
						// Left and right edges use modes 8 and 9; the other edges use 6 and 7.
						int mode = ((e == OutputEdge.Left || e == OutputEdge.Right) ?
							8 :
                            6);

						DataIOProcessor.WriteBlendLut(this, lhs, e, mode, 0);

						mode = ((e == OutputEdge.Left || e == OutputEdge.Right) ?
							9 :
							7);

						DataIOProcessor.WriteBlcLut(this, lhs, e, mode, 0);
					}
				}

				last.CopyFrom(lhs);
			}
		}

        /// <summary>
        /// Invalidates both gamma caches so the full reapply writes gamma again, even if the value
        /// is unchanged.
        /// </summary>
        public void AppInit()
        {
            lastGamma = -1;
            lastGammaUp = -1;
            ApplyOutputConfig(Config);
        }

        /// <summary>
        /// Happens once when starting the module.
        /// </summary>
        /// <param name="viRate">VI Field Rate</param>
        /// <param name="viHeight">VI Height</param>
        /// <param name="viWidth">VI Width</param>
        public override void Startup(FieldRate viRate, int viHeight, int viWidth)
        {
            base.Startup(viRate, viHeight, viWidth);
            // The packets read here become the baseline; ApplyOutputConfig reads the freeze bit
            // from cfg.
            ReadAllPackets();
        }

	    /// <summary>
        /// Happens before applying the output configuration.
        /// </summary>
        public void ReadAllPackets()
        {
            if (usb == null)
                return;

            // Read Ident packets
            if (!usb.GetPacket(ident, frameID, portID, PacketType.Ident, 0, 0, 0))
            {
                TraceQueue.Trace("Error Getting Ident Packet on Frame "
                    + frameID + " port " + portID, TracingLevel.Error, this);
            }
            // Read Calibration packets
            if (!usb.GetPacket(cal, frameID, portID, PacketType.Calibration, 0, 0, 0))
            {
                TraceQueue.Trace("Error Getting Calibration Packet on Frame "
                    + frameID + " port " + portID, TracingLevel.Error, this);
            }
            // Read Config packets
            if (!usb.GetPacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0))
            {
                TraceQueue.Trace("Error Getting Config Packet on Frame "
                    + frameID + " port " + portID, TracingLevel.Error, this);
            }
            // Read Status packets
            if (!usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0))
            {
                TraceQueue.Trace("Error Getting Status Packet on Frame "
                    + frameID + " port " + portID, TracingLevel.Error, this);
            }
        }

		/// <summary>
		/// Performs any code that is need in order to make this instance of OutputSpider
		/// reliable for the next usage.  
		/// </summary> 
		/// <remarks>
		/// After Shutdown has been called this instance of OutputSpider cannot be used again.
		/// </remarks>
		public override void Shutdown()
		{
			base.Shutdown();
		}

		/// <summary>
		/// Loads the specified image file into free video processor module memory.  This
		/// puts the image into memory but the display hardware does not automatically
		/// display the image.
		/// </summary>
		/// <param name="fileName">
		/// The full path and file name of the image.  The image must be
		/// stored as a .bmp file type.
		/// </param>
		/// <seealso cref="Vista.HAL.Spider.OutputSpider.ClearStill" />
		public override void LoadStill(string fileName)
		{
			clearStillWhenLoadingConfig = false;
			DataIOProcessor.AddMessage(new DataIOMessage(
				DataIOAction.WriteImage, this, fileName, 0));
		}

		/// <summary>
		/// Reads the image stored in the frame buffer and writes it to the specified filename.
		/// </summary>
		/// <param name="fileName">The windows bitmap file that will receive the captured image.</param>
		public override void CaptureStill(string fileName)
		{
			DataIOProcessor.AddMessage(new DataIOMessage(
				DataIOAction.ReadImage, this, fileName, 0));
		}

		/// <summary>
		/// Reads the edid instances from the device (in the current thread).
		/// </summary>
		/// <returns>An edid object containing all the information in the edid blocks from the device.</returns>
		public override EdidData ReadEdidData()
		{
			// The 301 is passed as the message's final argument, with an empty file name.
			DataIOMessage edidMessage = new DataIOMessage(DataIOAction.ReadEdid, this, string.Empty, 301);
			edidMessage.FlipByteOrdering = true; // needed since W2k returns big endian
			return DataIOProcessor.ReadEdidNoThreading(edidMessage);
		}

		/// <summary>
		/// Writes the edid instances to the device (in the current thread).
		/// </summary>
		/// <param name="edid">An edid object containing the to-be-written information.</param>
		public override void WriteEdidData(EdidData edid)
		{
			DataIOMessage edidMessage = new DataIOMessage(DataIOAction.WriteEdid, this, string.Empty, 301);
			edidMessage.FlipByteOrdering = true; // needed since W2k returns big endian
			DataIOProcessor.WriteEdidNoThreading(edidMessage, edid);
		}

		/// <summary>
		/// Returns a value indicating whether framelock is good or bad (in the current thread).
		/// </summary>
		/// <returns>True indicates framelock is good, false otherwise.</returns>
		public override bool IsFrameLocked()
		{
			// On a failed read the previous stat contents are returned, which may report a stale
			// lock state.
			if (!usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0))
			{
				TraceQueue.Trace("Failed to read output status packet",
					TracingLevel.Warning, this);
			}
			return stat.FrameLocked;
		}

		/// <summary>
		/// Writes a data io packet to a component using the DataIOProcessor (in the current thread).
		/// </summary>
		/// <param name="pkt">The packet that contains the information to write.</param>
		/// <param name="delayBeforePoll">The amount of time to wait before polling for completion (in milliseconds).</param>
		/// <param name="delayBetweenPolls">The amount of time to delay between each poll for completion (in mulliseconds).</param>
		/// <param name="pollCount">The amount a times to poll for completion.</param>
		/// <returns>0 for success, otherwise error occurred during process.</returns>
		public int WriteDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
		{
			return DataIOProcessor.WriteDataIOPacket(usb, frameID, portID,
				PacketType.ImageIO, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
		}

		/// <summary>
		/// Reads a data io packet from a component using the DataIOProcessor (in the current thread).
		/// </summary>
		/// <param name="pkt">The packet to populate with information.</param>
		/// <param name="delayBeforePoll">The amount of time to wait before polling for completion (in milliseconds).</param>
		/// <param name="delayBetweenPolls">The amount of time to delay between each poll for completion (in mulliseconds).</param>
		/// <param name="pollCount">The amount a times to poll for completion.</param>
		/// <returns>0 for success, otherwise error occurred during process.</returns>
		public int ReadDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
		{
			return DataIOProcessor.ReadDataIOPacket(usb, frameID, portID,
				PacketType.ImageIO, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
		}

		/// <summary>
		/// Gets the size of the image that may be captured from the device.
		/// </summary>
		/// <param name="width">The width of the snap buffer.</param>
		/// <param name="height">The height of the snap buffer.</param>
		/// <returns>True indicates the width and height have been populated, false otherwise.</returns>
		public bool GetReadImageSize(out int width, out int height)
		{
			// This reads config, a separate member from Config above; no size is reported while it
			// is null.
			if (config == null)
			{
				width = 0;
				height = 0;
				return false;
			}
			width = config.HActive;
			height = config.VActive;
			return true;
		}

		/// <summary>
		/// Freezes the frame buffer so it doesn't accept new data.
		/// </summary>
		/// <remarks>
		/// Spider only has one buffer (page 0).
		/// </remarks>
		/// <param name="page">The page to set the freeze flag on.</param>
		/// <param name="frozen">The new freeze flag value (true for frozen, false for unfrozen).</param>
		/// <param name="useAlpha">Whether or not to use the alpha in the picture.</param>
		/// <returns>True indicates operation was successful.</returns>
		public bool SetFrameBuffer(int page, bool frozen, bool useAlpha)
		{
			// Only cfg's freeze bit changes; page and useAlpha are not used.
			if (usb == null || cfg == null)
				return false;

			cfg.FBFreeze = frozen;

			bool rtn = usb.WritePacket(cfg, frameID, portID, PacketType.Config, 0, 0, 0);
			if (!rtn)
			{
				TraceQueue.Trace("Error Freezing FrameBuffer",
							TracingLevel.Error, this);
			}
			return rtn;
		}

		/// <summary>
		/// Returns a value indicating whether this object instance supports
		/// framebuffers containing alpha channel input.
		/// </summary>
		public bool SupportsAlpha()
		{
			return false;
		}

		/// <summary>
		/// Expected to be called when image download has completed.
		/// </summary>
		/// <param name="msg"></param>
		public void ImageComplete(string msg)
		{
			TraceQueue.Trace("Image Complete " + msg, TracingLevel.Information, this);
			fireImageComplete();
		}

		/// <summary>
		/// Expected to be called when the prom becomes filled.
		/// </summary>
		/// <param name="msg"></param>
		public void PromComplete(string msg)
		{
			TraceQueue.Trace("Prom Complete " + msg, TracingLevel.Information, this);
			firePromComplete();
		}

		/// <summary>
		/// Reads the calibration packet from the device into internal memory.
		/// </summary>
		/// <param name="fromProm">True indicates read from prom, false is read from hardware.</param>
		/// <returns>True for success, false for failure.</returns>
		public bool ReadCalibrationPacket(bool fromProm)
		{
			return DataIOProcessor.ReadCalibrationPacket(usb, frameID, portID, cal, fromProm);
		}

		/// <summary>
		/// Writes the calibration packet info to the device.
		/// </summary>
		/// <param name="toProm">True indicates write to prom, false is write to hardware.</param>
		/// <returns>True for success, false for failure.</returns>
		public bool WriteCalibrationPacket(bool toProm)
		{
			return DataIOProcessor.WriteCalibrationPacket(usb, frameID, portID, cal, toProm);
		}

		/// <summary>
		/// Sets the size where the image will be written to on the display.
		/// This is NOT how much data will be written, that is automatically worked
		/// out using properties of the incoming image.
		/// </summary>
		/// <param name="width">The window width.</param>
		/// <param name="height">The window height.</param>
		public void SetWriteImageSize(int width, int height)
		{
		}

		/// <summary>
		/// Reads the jtag chain error count.
		/// </summary>
		/// <returns>The number of jtag errors observed. -1 for general read error.</returns>
		public int ReadJTagErrors()
		{
			if (usb == null)
				return -1;

			// -1 means "no reading", so callers can tell it apart from a count of zero.
			bool rtn = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
			if (rtn)
				return stat.JTagErrors;
			return -1;
		}

		/// <summary>
		/// Clears the jtag chain error count.
		/// </summary>
		public void ClearJTagErrors()
		{
			if (usb == null)
				return;

			bool rtn = usb.GetPacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
			if (rtn)
			{
				stat.JTagErrors = 0;
				// Read-modify-write, so every other field of the status packet is written back
				// with the values just read.
				rtn = usb.WritePacket(stat, frameID, portID, PacketType.Status, 0, 0, 0);
				if (!rtn)
				{
					TraceQueue.Trace("Error Clearing JTag Errors",
						TracingLevel.Error, this);
					return;
				}
			}
			else
			{
				TraceQueue.Trace("Error Getting Status Packet to clear JTag Errors",
					TracingLevel.Error, this);
				return;
			}
		}

		/// <summary>
		/// Disables or enables the hardware's ability to send back display port error messages to the application.
		/// </summary>
		/// <param name="disable">True to turn off display port monitoring, False to turn it back on.</param>
		public void MonitorDisable(bool disable)
		{
			if (usb == null)
				return;
			this.cfg.MonitorDisable = disable;
			// The write result is ignored here, unlike the other config writes.
			this.usb.WritePacket(this.cfg, this.frameID, this.portID, PacketType.Config, 0, 0, 0);
		}

		/// <summary>
		/// Gets the maximum image size that can be written to the surface specified.
		/// If we encounter an error, just keep the old values.
		/// </summary>
		/// <param name="page">The buffer to query.</param>
		/// <param name="width">An out paramter for the width.</param>
		/// <param name="height">An out parameter for the height.</param>
		/// <param name="maintainAR">An out parameter for maintaining AR</param>
		/// <returns>True indicates valid info, false for error.</returns>
		public bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR)
		{
			// Fixed 2048x2048, and always returns false, so callers relying on the result treat
			// this as unavailable.
			width = 2048;
			height = 2048;
			maintainAR = false;
			return false;
		}

		/// <summary>
		/// Determines whether the InputSpider supports 10bit input any input.
		/// </summary>
		/// <returns>True indicates 10bit, false otherwise.</returns>
		public bool Supports10Bit()
		{
			return true;
		}

		/// <summary>
		/// Writes the specified packet to the device.  Monitors the state 
		/// of the device while writing to ensure success is achieved.
		/// </summary>
		/// <param name="pkt">Packet containing the information to write.</param>
		/// <returns>Zero on success, non-zero otherwise.</returns>
		public int WriteImagePacket(DataIOPacket pkt)
		{
			if (usb == null)
				return -1;

			// The packet's own type is used here, unlike WriteDataIOPacket, which always sends
			// ImageIO.
			return DataIOProcessor.WriteDataIOPacket(usb, frameID, portID,
				pkt.Type, pkt,
				DataIOProcessor.Settings.WriteImageDelayBeforePollOutput,
				DataIOProcessor.Settings.WriteImageDelayBetweenPollsOutput,
				DataIOProcessor.Settings.WriteImagePollCountOutput);
		}
	}
}
