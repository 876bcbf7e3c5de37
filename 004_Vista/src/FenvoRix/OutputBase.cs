/*
 * Models one video output as a remotable object (MarshalByRefObject) that keeps its own copy of an
 * output configuration, the field rate and size given at Startup, and its frame and port position.
 * ApplyOutputConfig, reached directly or through the Config setter, copies the caller's config
 * into the cached one, marks NeedsUpdate and raises OutputConfigApplied. Most hardware operations
 * here (stills, overlays, gamma, EDID writing, HDCP) are virtual hooks with empty or fixed default
 * results for derived outputs to replace. OutputBaseDX4 seeds its config with an OutputConfigDX4,
 * so later applies copy into that object instead of creating a base one.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using Vista.Diagnostics;


namespace FenvoRix
{
    public class OutputBase: MarshalByRefObject
    {
        protected float lastGamma = -1;
        protected float lastGammaUp = -1;

        /// <summary>
        /// Explicit add/remove accessors over private delegate fields let the fire methods below
        /// test and invoke the delegates directly.
        /// </summary>
        event EventHandler outputConfigApplied;
        public event EventHandler OutputConfigApplied
        {
            add { outputConfigApplied += value; }
            remove { outputConfigApplied -= value; }
        }

        event EventHandler promCompleted;
        public event EventHandler PromCompleted
        {
            add { promCompleted += value; }
            remove { promCompleted -= value; }
        }
        
        event EventHandler imageCompleted;
        public event EventHandler ImageCompleted
        {
            add { imageCompleted += value; }
            remove { imageCompleted -= value; }
        }

        /// <summary>
        /// Set by ApplyOutputConfig after each apply; nothing in this class clears it.
        /// </summary>
        public bool NeedsUpdate;

        protected int viHeight;
        protected int viWidth;
        protected FieldRate viRate;

        public int ID
        {
            get { return id; }
        }

        protected int frameID = 0;
        protected int portID = 0;

        public int VIHeight
        {
            get { return viHeight; }
            set { viHeight = value; }

        }
        public int VIWidth
        {
            get { return viWidth; }
            set { viWidth = value; }

        }
        public FieldRate VIFieldRate
        {
            get { return viRate; }

        }

        public int FrameID { get { return frameID; } }
        public int PortID { get { return portID; } }

        private int id = -1;

        protected OutputConfigBase config = null;
        /// <summary>
        /// Setting Config does not store the caller's object: it goes through ApplyOutputConfig, so
        /// the getter returns the cached copy and each set raises OutputConfigApplied.
        /// </summary>
        public virtual OutputConfigBase Config
        {
            get { return config; }
            set { ApplyOutputConfig(value); }
        }

        protected FrameConfig frameConfig = null;
        public FrameConfig FrameConfig
        {
            get { return frameConfig; }
            set
            {
                // Assigning null clears the frame config but keeps the previous frameID.
                frameConfig = value;

                if (value != null)
                {
                    this.frameID = value.FrameID;
                }

                TraceQueue.Trace("FrameConfig set on output " + this.id, TracingLevel.Information, this);
            }
        }

        /// <summary>
        /// With this constructor frameID and portID stay 0.
        /// </summary>
        public OutputBase(int id)
        {
            this.id = id;
        }

        public OutputBase(int id, int frameID, int portID)
        {
            this.id = id;
            this.frameID = frameID;
            this.portID = portID;
        }

        public virtual void Shutdown()
        {

            
        }
        /// <summary>
        /// Startup is the only place in this class that sets viRate, since VIFieldRate has no
        /// setter.
        /// </summary>
        public virtual void Startup(FieldRate viRate, int viHeight, int viWidth)
        {
            this.viRate = viRate;
            this.viHeight = viHeight;
            this.viWidth = viWidth;
        }

        /// <summary>
        /// The default has no image to load, so it reports completion at once; ImageCompleted
        /// handlers run on the caller's thread and their exceptions reach the caller.
        /// </summary>
        public virtual void LoadStill(string fileName)
        {
            fireImageComplete();
        }
        public virtual void CaptureStill(string fileName)
        {

           
        }
        public virtual void ClearStill()
        {

        }

        protected void fireConfigApplied()
        {
            // Unlike the other two fire methods, a handler exception here is caught and traced, so
            // ApplyOutputConfig still returns normally.
            if (outputConfigApplied != null)
            {
                try
                {
                    outputConfigApplied(this, new EventArgs());
                }
                catch
                {
                    TraceQueue.Trace("Exception in OutputConfigApplied Handler", TracingLevel.Error, this);
                }
            }
        }
        protected void fireImageComplete()
        {
            if (imageCompleted != null)
            {
                imageCompleted(this, new EventArgs());
            }
        }

        protected void firePromComplete()
        {
            if (promCompleted != null)
            {
                promCompleted(this, new EventArgs());
            }
        }

        /// <summary>
        /// applies whatever changes are specified in the config and caches it
        /// </summary>
        /// <param name="config"></param>
        public virtual void ApplyOutputConfig(OutputConfigBase config)
        {

            // create config copy
            if (this.config == null)
            {
                // The first apply creates a base-type copy; later applies copy into the existing
                // object, which keeps a derived config type such as the one OutputBaseDX4 creates.
                this.config = new OutputConfigBase(config);
            }
            else
            {
                this.config.CopyFrom(config); 
            }

            // assign id to base config from derived... they want to match
            this.config.ID = config.ID;

            NeedsUpdate = true;

            fireConfigApplied();            
        }

        /// <summary>
        /// only affects the specified edge
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="config"></param>
        public virtual void ApplyEdgeBlend(FenvoRix.OutputEdge edge, OutputConfigBase config)
        {
            // The whole config is copied; this.config must already exist, as it does after a first
            // ApplyOutputConfig or an OutputBaseDX4 constructor.
            this.config.CopyFrom(config);
            fireConfigApplied();
        }

        /// <summary>
        /// pass in the overlays specified in the config object
        /// </summary>
        /// <param name="overlays"></param>
        public virtual void ApplyOverlay(ArrayList overlays)
        {

        }

        public virtual void ApplyOverlay(Dictionary<int, Rectangle> overlays)
        {
        }

        /// <summary>
        /// applies the gamma settings of the config to hardware
        /// </summary>
        public virtual void ApplyGamma(OutputConfigBase config)
        {

        }

        public virtual EdidData ReadEdidData()
        {
            // The default builds EDID from a resource bundled with the application rather than
            // reading hardware.
            return new EdidData(Vista.Properties.Resources.DefaultEdid_Spyder_Digital);
        }

        public virtual void WriteEdidData(EdidData data)
        {

            
        }

        public virtual bool IsFrameLocked()
        {
          // No output (not initialised).
          if (config == null)
          {
              return false;
          }
        // Frame lock is decided from the cached config together with the field rate stored by
        // Startup.
        return OutputConfigFactorySortedList.CanFrameLock(this.config, this.viRate);
        }

        public virtual void SetHdcpMode(FenvoRix.HDCPMode mode)
        {
        }

        public virtual FenvoRix.HdcpConnectedDeviceInfo CollectHdcpKeys()
        {
            return null;
        }

        public virtual void ClearHdcpChangeDetection()
        {
        }

        public virtual FenvoRix.HdcpLinkStatus GetHdcpLinkStatus()
        {
            return FenvoRix.HdcpLinkStatus.HdcpModeNotEnabled;
        }

        /// <summary>
        /// The default reports success without writing anything.
        /// </summary>
        public virtual bool ProgramHDCPKey(byte[] key)
        {
            return true;
        }
    }

    /// <summary>
    /// extended functioanlity for dx4 there can be multiple channels per output.
    /// </summary>
    public class OutputBaseDX4 : OutputBase
    {
        /// <summary>
        /// Hides the base Config with a read-only view; it yields null if config is not an
        /// OutputConfigDX4.
        /// </summary>
        public new OutputConfigDX4 Config { get { return config as OutputConfigDX4; } }

        public OutputBaseDX4(int id)
            : base(id)
        {
            // Seeding config here means ApplyOutputConfig takes its CopyFrom branch, so the DX4
            // type is kept.
            this.config = new OutputConfigDX4();
        }

        public OutputBaseDX4(int id, int frameID, int portID)
            : base(id, frameID, portID)
        {
            this.config = new OutputConfigDX4();
        }

        public virtual void LoadStillOnChannel(int channelID, string fileName)
        { }

        public virtual void ClearStillOnChannel(int channelID)
        { }

        public virtual EdidData ReadEdidData(int channelID)
        {
            return null;
        }

        public virtual void WriteEdidData(int channeID, EdidData edid)
        {
        }
    }
}
