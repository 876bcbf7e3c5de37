#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using FenvoRix.Bindable;
using System.Linq;

using Vista.Runtime.Serialization;
using Vista.Diagnostics;

#endregion

namespace FenvoRix {
    /// <summary>
    /// OutputConfigDX4 holds configuration information for DX4
    /// output modules.
    /// </summary>
    [Serializable]
    public class OutputConfigDX4 : OutputConfigBase, ICloneable {
        #region Local Variables

        /// <summary>
        /// The pairing modeAB for channel A and B (atm)
        /// </summary>
        public DX4OutputPairMode PairModeAB = DX4OutputPairMode.Separate;

        /// <summary>
        /// The pairing mode for C and D (note DX6)
        /// </summary>
        public DX4OutputPairMode PairModeCD = DX4OutputPairMode.Separate;

        /// <summary>
        /// Determines whether the display is normal or rotated.
        /// </summary>
        public RotationMode RotationMode;
        
        /// <summary>
        /// The starting position for Output A
        /// </summary>
        public Point OutputAStart = new Point(0, 0 );

        /// <summary>
        /// The horizontal offset for output B from output A
        /// </summary>
        public int OutputBHOffset;

        /// <summary>
        /// The starting position for Output C
        /// </summary>
        public Point OutputCStart = new Point(0, 0);

        /// <summary>
        /// The horizontal offset for output D from C
        /// </summary>
        public int OutputDHOffset;

        /// <summary>
        /// Contains blend data for output A
        /// </summary>
        public BlendData BlendsA = new BlendData();

        /// <summary>
        /// Contains blend data for output B
        /// </summary>
        public BlendData BlendsB = new BlendData();
        
        /// <summary>
        /// Contains blend data for output C
        /// </summary>
        public BlendData BlendsC = new BlendData();

        /// <summary>
        /// Contains blend data for output D
        /// </summary>
        public BlendData BlendsD = new BlendData();

        /// <summary>
        /// The blenddata collection.
        /// </summary>
        [RegularXmlSerializable(false)]
        public List<BlendData> BlendData = new List<BlendData>();

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public OutputConfigDX4() {
            // BlendData is filled with the same instances as BlendsA..D, so edits through either
            // path affect the same objects. Index 0..3 matches channel A..D.
            this.BlendData.Add(BlendsA);
            this.BlendData.Add(BlendsB);
            this.BlendData.Add(BlendsC);
            this.BlendData.Add(BlendsD);
        }

        /// <summary>
        /// Creates a configuration object based on anothe.
        /// </summary>
        /// <param name="src">The source configuration</param>
        public OutputConfigDX4(OutputConfigBase src) : this() {
            // The default constructor fills the BlendData list first, so it matches the
            // default-constructed layout here.
            CopyFrom(src);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Retrieves the blend data object.
        /// </summary>
        /// <param name="channelID">The OutputChannel ID</param>
        public BlendData GetBlendByChannelID(int channelID) {
            // Channel IDs 0..3 map to A..D; any other ID returns null.
            switch (channelID) {
                case 0: return BlendsA;
                case 1: return BlendsB;
                case 2: return BlendsC;
                case 3: return BlendsD;
                default: return null;
            }
        }

        /// <summary>
        /// Returns a list of rectangles per output.
        /// </summary>
        /// <returns></returns>
        public SortedList<int, Rectangle> GetOutputRects()
        {
            SortedList<int, Rectangle> ret = new SortedList<int, Rectangle>(4);

            // Under 90 or 270 degree rotation width and height swap; for example 1920x1080 becomes
            // a 1080x1920 rectangle.
            int w = HActive;
            int h = VActive;
            if ((RotationMode == RotationMode.Rotate90) ||
                (RotationMode == RotationMode.Rotate270)) {
                w = VActive;
                h = HActive;
            }
            Size size = new Size(w, h);

            // B and D share the start of A and C, shifted only horizontally by their offsets.
            Rectangle r1 = new Rectangle(OutputAStart, size);
            Rectangle r2 = new Rectangle(OutputAStart, size);
            r2.Offset(OutputBHOffset, 0);
            Rectangle r3 = new Rectangle(OutputCStart, size);
            Rectangle r4 = new Rectangle(OutputCStart, size);
            r4.Offset(OutputDHOffset, 0);

            // Mode None drops the pair entirely; any paired mode other than Separate keeps only
            // the first output of the pair.
            if (PairModeAB != DX4OutputPairMode.Off)
            {
                if (r1 != Rectangle.Empty) ret.Add(0, r1);
                if ((r2 != Rectangle.Empty) &&
                    (PairModeAB == DX4OutputPairMode.Separate))
                    ret.Add(1, r2);
            }

            // 4 outputs only, so check mode.
            if (RotationMode != RotationMode.Off) return ret;

            // Outputs C and D are reached only when rotation is Normal, so a rotated module
            // reports at most keys 0 and 1.
            if (PairModeCD != DX4OutputPairMode.Off)
            {
                if (r3 != Rectangle.Empty) ret.Add(2, r3);
                if ((r4 != Rectangle.Empty) &&
                    (PairModeCD == DX4OutputPairMode.Separate))
                    ret.Add(3, r4);
            }

            return ret;
        }

        #endregion

        #region Overridden Methods
        public override void CopyFrom(OutputConfigBase src) {
            if (src is OutputConfigDX4) {
                OutputConfigDX4 s = src as OutputConfigDX4;
                this.PairModeAB = s.PairModeAB;
                this.PairModeCD = s.PairModeCD;
                this.RotationMode = s.RotationMode;
                this.OutputAStart = s.OutputAStart;
                this.OutputBHOffset = s.OutputBHOffset;
                this.OutputCStart = s.OutputCStart;
                this.OutputDHOffset = s.OutputDHOffset;
                // Blend data is copied into the existing instances rather than replaced, which
                // keeps the BlendData list pointing at them.
                this.BlendsA.CopyFrom(s.BlendsA);
                this.BlendsB.CopyFrom(s.BlendsB);
                this.BlendsC.CopyFrom(s.BlendsC);
                this.BlendsD.CopyFrom(s.BlendsD);
            }
            // The base copy runs for every source type, so a non-DX4 source still fills the shared
            // fields.
            base.CopyFrom(src);
        }

        public override bool Equals(object obj)
        {
            // For a non-DX4 object only the base comparison decides the result.
            if (obj is OutputConfigDX4)
            {
                OutputConfigDX4 cfg = obj as OutputConfigDX4;
                if (PairModeAB != cfg.PairModeAB ||
                    PairModeCD != cfg.PairModeCD ||
                    RotationMode != cfg.RotationMode ||
                    OutputAStart != cfg.OutputAStart ||
                    OutputBHOffset != cfg.OutputBHOffset ||
                    OutputCStart != cfg.OutputCStart ||
                    OutputDHOffset != cfg.OutputDHOffset ||
                    !BlendsA.Equals(cfg.BlendsA) ||
                    !BlendsB.Equals(cfg.BlendsB) ||
                    !BlendsC.Equals(cfg.BlendsC) ||
                    !BlendsD.Equals(cfg.BlendsD))
                {
                    return false;
                }

            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region ICloneable members

        /// <summary>
        /// ID is set after CopyFrom so the clone keeps this instance's database identity.
        /// </summary>
        public override object Clone()
        {
            OutputConfigDX4 ret = new OutputConfigDX4();
            ret.CopyFrom(this);
            ret.ID = this.ID;
            return ret;
        }

        #endregion
    }

}
