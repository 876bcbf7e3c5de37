using System;
using FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// A pixel space as a client draws it: the pixel space itself plus the state of the two
    /// background layers behind it, layer 0 and layer 1, which cross-fade between the last
    /// background still (program) and the next one (preview).
    /// </summary>
    [Serializable]
    public class DrawingPixelSpace : PixelSpace
    {
        /// <summary>Transparency of background layer 0, 255 when it is hidden.</summary>
        public byte Layer0Transparency = 255;
        /// <summary>Transparency of background layer 1, 255 when it is hidden.</summary>
        public byte Layer1Transparency = 255;
        /// <summary>The next (preview) background still waits on layer 1; otherwise on layer 0.</summary>
        public bool NextBackgroundStillIsOnLayer1;

        public DrawingPixelSpace()
        {
        }

        public DrawingPixelSpace(PixelSpace ps, DrawingData data)
        {
            CopyFrom(ps, data);
        }

        /// <summary>
        /// Takes the values of the pixel space and, from the drawing data, the state of the
        /// background layers. A DrawingPixelSpace passed in gives its own background state when the
        /// drawing data has no background layers.
        /// </summary>
        public void CopyFrom(PixelSpace ps, DrawingData data)
        {
            if (ps == null)
            {
                return;
            }
            base.CopyFrom(ps);

            DrawingPixelSpace drawn = ps as DrawingPixelSpace;
            DrawingKeyFrame layer0 = null;
            DrawingKeyFrame layer1 = null;
            if (data != null)
            {
                data.DrawingKeyFrames.TryGetValue(0, out layer0);
                data.DrawingKeyFrames.TryGetValue(1, out layer1);
            }

            if (layer0 != null && layer0.IsBackground)
            {
                Layer0Transparency = layer0.Transparency;
            }
            else if (drawn != null)
            {
                Layer0Transparency = drawn.Layer0Transparency;
            }

            if (layer1 != null && layer1.IsBackground)
            {
                Layer1Transparency = layer1.Transparency;
            }
            else if (drawn != null)
            {
                Layer1Transparency = drawn.Layer1Transparency;
            }

            if (data != null && (layer0 != null || layer1 != null))
            {
                NextBackgroundStillIsOnLayer1 = !data.IsLayerZeroPreviewBackground;
            }
            else if (drawn != null)
            {
                NextBackgroundStillIsOnLayer1 = drawn.NextBackgroundStillIsOnLayer1;
            }
        }
    }
}
