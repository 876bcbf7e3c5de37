/*
 * Defines two serializable InfoBase types: a DX4 output channel built from a DrawingOutput, and an
 * empty expansion-link entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FenvoRix;

namespace Vista.Controls
{
    [Serializable]
    public class SpyderOutputDX4Info : InfoBase
    {
        public List<Rectangle> OutputRects = new List<Rectangle>();
        public FenvoRix.RotationMode RotationMode;
        public int ChannelID;

        public int OutputID
        {
            get { return index; }
        }
        
        /// <summary>
        /// The display name is one-based: output ID 0 with channel 2 gives "DX4 Output 1-3". The
        /// zero-based ID goes to the base constructor.
        /// </summary>
        public SpyderOutputDX4Info(Vista.SystemManager.DrawingOutput oc, int channelID)
            : base(string.Format("DX4 Output {0}-{1}", oc.ID + 1, channelID + 1), oc.ID)
        {
            ChannelID = channelID;
            // Rectangle is a struct, so this list holds its own copies of the output's rectangles.
            OutputRects.AddRange(oc.Rectangles);
            RotationMode = oc.Rotation;
        }
    }

    [Serializable]
    public class ExpansionLinkInfo : InfoBase
    {
        public ExpansionLinkInfo() : base(string.Empty, 0) { }
    }
}
