using System;
using System.Collections.Generic;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Drawing;

namespace Vista.SystemManager
{
    /// <summary>
    /// Shows the background stills of the pixel spaces on the two background layers, 0 and 1.
    /// One of them is program (on air) and the other preview (ready with the next stills); each
    /// frame composes the stills of its pixel spaces into one page per layer through its
    /// AORMixer. AutoTrans cross-fades preview to program and the two layers swap roles.
    /// Layer 1 lies above layer 0, so a fade to layer 1 mixes it on and a fade back to layer 0
    /// mixes layer 1 off.
    /// </summary>
    public class BackgroundImageMixer
    {
        private readonly SystemMgr sys;
        private readonly object syncRoot = new object();
        private readonly SortedList<int, AORMixer> frameMixers = new SortedList<int, AORMixer>();
        private int programLayer;
        private int previewLayer = 1;

        public BackgroundImageMixer(SystemMgr sys)
        {
            this.sys = sys;
        }

        /// <summary>The background layer (0 or 1) that is on air.</summary>
        public int ProgramLayer
        {
            get { return programLayer; }
        }

        /// <summary>The background layer (0 or 1) that holds the next stills.</summary>
        public int PreviewLayer
        {
            get { return previewLayer; }
        }

        public bool IsPreviewLayerZero
        {
            get { return previewLayer == 0; }
        }

        /// <summary>
        /// Marks layers 0 and 1 as background layers, shows layer 0, hides layer 1 and makes a
        /// mixer for each frame, then writes the stills the pixel spaces already name.
        /// </summary>
        public void AppInit()
        {
            lock (syncRoot)
            {
                frameMixers.Clear();
                programLayer = 0;
                previewLayer = 1;

                LayerBase layer0 = sys.GetLayer(0);
                LayerBase layer1 = sys.GetLayer(1);
                if (layer0 == null || layer1 == null)
                {
                    TraceQueue.Trace("Background layers are not available; background stills are off.", TracingLevel.Warning, this);
                    return;
                }
                layer0.IsBackground = true;
                layer1.IsBackground = true;
                layer0.ApplyTransparency(0);
                layer1.ApplyTransparency(255);

                foreach (FrameConfig frame in sys.FrameConfigs.Values)
                {
                    frameMixers[frame.FrameID] = new AORMixer(sys, frame, this, layer0, layer1);
                }
            }
            foreach (AORMixer mixer in mixersCopy())
            {
                mixer.ApplyImages();
            }
        }

        public void Shutdown()
        {
            lock (syncRoot)
            {
                frameMixers.Clear();
            }
        }

        /// <summary>
        /// Sets the still of a pixel space on a bus (program puts it on air, preview readies it)
        /// and rewrites the page of every frame the pixel space lies on.
        /// </summary>
        public void LoadImage(MixerBus bus, int pixelSpaceID, string fileName)
        {
            PixelSpace ps = sys.GetPixelSpace(pixelSpaceID);
            if (ps == null)
            {
                TraceQueue.Trace("No pixel space " + pixelSpaceID + " for the background still " + fileName, TracingLevel.Warning, this);
                return;
            }
            bool applied = false;
            foreach (KeyValuePair<int, AORMixer> pair in mixerPairsCopy())
            {
                FrameConfig frame;
                if (!sys.FrameConfigs.TryGetValue(pair.Key, out frame))
                {
                    continue;
                }
                if (RectUtils.RectanglesTouch(frame.FrameAOR, ps.Rect) ||
                    RectUtils.RectanglesTouch(frame.ProgramAOR, ps.Rect) ||
                    RectUtils.RectanglesTouch(frame.PreviewAOR, ps.Rect))
                {
                    pair.Value.ApplyImage(bus, ps, fileName);
                    applied = true;
                }
            }
            if (!applied)
            {
                TraceQueue.Trace("Pixel space " + pixelSpaceID + " lies on no frame; background still not shown.", TracingLevel.Warning, this);
            }
        }

        /// <summary>
        /// Fades the preview background on over the given fields and swaps the roles of the two
        /// layers. Nothing happens while a fade still runs.
        /// </summary>
        public void AutoTrans(int duration)
        {
            LayerBase layer0 = sys.GetLayer(0);
            LayerBase layer1 = sys.GetLayer(1);
            if (layer0 == null || layer1 == null)
            {
                return;
            }
            if (layer0.IsMixing || layer1.IsMixing)
            {
                TraceQueue.Trace("Background is already transitioning.", TracingLevel.Warning, this);
                return;
            }
            if (duration <= 0)
            {
                duration = 1;
            }

            lock (syncRoot)
            {
                if (previewLayer == 1)
                {
                    // Layer 1 comes on over layer 0.
                    layer0.ApplyTransparency(0);
                    layer1.MixOn(duration);
                }
                else
                {
                    // Layer 0 is revealed as layer 1 goes off above it.
                    layer0.ApplyTransparency(0);
                    layer1.MixOff(duration);
                }
                int swap = programLayer;
                programLayer = previewLayer;
                previewLayer = swap;
            }
        }

        private List<AORMixer> mixersCopy()
        {
            lock (syncRoot)
            {
                return new List<AORMixer>(frameMixers.Values);
            }
        }

        private List<KeyValuePair<int, AORMixer>> mixerPairsCopy()
        {
            lock (syncRoot)
            {
                return new List<KeyValuePair<int, AORMixer>>(frameMixers);
            }
        }
    }
}
