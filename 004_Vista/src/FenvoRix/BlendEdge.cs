using System;
using FenvoRix;

namespace FenvoRix
{
    /// <summary>
    /// Holds the blend and black level settings for one edge. The owning BlendData decides which
    /// controls GetBlendControl exposes.
    /// </summary>
    [Serializable]
    public class BlendEdge
    {
        #region Local Variables

        /// <summary>
        /// Set only by the BlendData constructor. When null, the control accessors treat the
        /// calculation type as Velocity.
        /// </summary>
        private BlendData data;

        /// <summary>
        /// Bezier component.
        /// </summary>
        public float BezierControl1 = 0.99f;

        /// <summary>
        /// Bezier component.
        /// </summary>
        public float BezierControl2 = 0.65f;

        /// <summary>
        /// Whether or not the blend is enabled.
        /// </summary>
        public bool BlendEnabled;

        /// <summary>
        /// Whether or not the blacklevel is enabled.
        /// </summary>
        public bool BlacklevelEnabled;

        /// <summary>
        /// Size of the blend, in pixels.
        /// </summary>
        public int BlendSize = 256;

        /// <summary>
        /// The gamma control.
        /// </summary>
        public float GammaControl1 = 2.0f;

        /// <summary>
        /// Velocity control.
        /// </summary>
        public float VelocityControl1 = 0.15f;

        /// <summary>
        /// Velocity control.
        /// </summary>
        public float VelocityControl2 = 0.15f;

        /// <summary>
        /// Blacklevel
        /// </summary>
        public int BlcRampStart = 256;

        /// <summary>
        /// BLC Ramp End - usually region of interest.
        /// </summary>
        public int BlcRampEnd = 258;

        /// <summary>
        /// BLC Rampbottom prime
        /// </summary>
        public float BlcRampRound1 = 0.15f;

        /// <summary>
        /// BLC Rampbottom prime
        /// </summary>
        public float BlcRampRound2 = 0.15f;

        #endregion

        #region Constructors/Methods

        /// <summary>
        /// Default constructor
        /// </summary>
        public BlendEdge()
        {
        }

        /// <summary>
        /// Constructs a blend edge attached to a blend data
        /// </summary>
        public BlendEdge(BlendData data) {
            this.data = data;
        }

        /// <summary>
        /// Copies the source blend edge.
        /// </summary>
        /// <param name="src">The blend edge to copy</param>
        public void CopyFrom(BlendEdge src) {
            // The owner link is not copied, so an edge keeps its own BlendData.
            if (src == null) return;
            this.BezierControl1 = src.BezierControl1;
            this.BezierControl2 = src.BezierControl2;
            this.BlendEnabled = src.BlendEnabled;
            this.BlendSize = src.BlendSize;
            this.GammaControl1 = src.GammaControl1;
            this.VelocityControl1 = src.VelocityControl1;
            this.VelocityControl2 = src.VelocityControl2;
            this.BlcRampEnd = src.BlcRampEnd;
            this.BlcRampRound1 = src.BlcRampRound1;
            this.BlcRampRound2 = src.BlcRampRound2;
            this.BlcRampStart = src.BlcRampStart;
            this.BlacklevelEnabled = src.BlacklevelEnabled;
        }

        /// <summary>
        /// Forces the values of this BlendEdge to a valid state.
        /// </summary>
        public void ForceValid() {
            // Velocity settings
            validateVelocity (ref VelocityControl1);
            // Both velocities are clamped into (0,1), and then their sum is capped at 1; for
            // example 0.7 and 0.5 become 0.7 and 0.3.
            validateVelocity(ref VelocityControl2);
            if ((VelocityControl1 + VelocityControl2) > 1)
                VelocityControl2 = 1 - VelocityControl1;

            // BLC Ramps
            // StartoutEnd is allowed only to be 0, RampEnd >= RampStart
            if (BlcRampStart > 0 && BlcRampStart < BlendSize)
                BlcRampStart = BlendSize;
            // End is raised so that it is never below start.
            if (BlcRampEnd < BlcRampStart)
                BlcRampEnd = BlcRampStart;
        }

        private void validateVelocity(ref float vel) {
            // The bounds keep each value strictly inside 0..1.
            if (vel < 0.00000001f) vel = 0.00000001f;
            if (vel > 0.9999999f) vel = 0.9999999f;
        }

        public void DisableBlc()
        {
            // Zero for both ends is the state ForceValid leaves unchanged.
            BlcRampEnd = 0;
            BlcRampStart = 0;
        }

        /// <summary>
        /// Retrieves the specified blend control.
        /// </summary>
        public float GetBlendControl(int index) {
            // Indexes 0 and 1 address Bezier or Velocity controls and index 2 addresses gamma. Any
            // other index, or one not used by the current type, returns 0.
            BlendCalculations calc = BlendCalculations.Velocity;
            if (data != null) calc = data.BlendCalcType;
            switch (calc) {
                case BlendCalculations.Bezier:
                    if (index == 0) return BezierControl1;
                    else if (index == 1) return BezierControl2;
                    break;
                case BlendCalculations.Gamma:
                    if (index == 2) return GammaControl1;
                    break;
                case BlendCalculations.Velocity:
                    if (index == 0) return VelocityControl1;
                    else if (index == 1) return VelocityControl2;
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Sets the specified blend control.
        /// </summary>
        public void SetBlendControl(int index, float value) {
            // Index rules match GetBlendControl; an index not used by the current type is silently
            // ignored.
            BlendCalculations calc = BlendCalculations.Velocity;
            if (data != null) calc = data.BlendCalcType;
            switch (calc)
            {
                case BlendCalculations.Bezier:
                    if (index == 0) BezierControl1 = value;
                    else if (index == 1) BezierControl2 = value;
                    break;
                case BlendCalculations.Gamma:
                    if (index == 2) GammaControl1 = value;
                    break;
                case BlendCalculations.Velocity:
                    if (index == 0) VelocityControl1 = value;
                    else if (index == 1) VelocityControl2 = value;
                    break;
            }
        }
        #endregion

        #region Overridden Methods
        public override bool Equals(object obj)
        {
            if (obj is BlendEdge)
            {
                BlendEdge edge = obj as BlendEdge;
                // Exact float comparison; the owning BlendData is not part of equality.
                if (BezierControl1 != edge.BezierControl1 ||
                    BezierControl2 != edge.BezierControl2 ||
                    BlendEnabled != edge.BlendEnabled ||
                    BlendSize != edge.BlendSize ||
                    GammaControl1 != edge.GammaControl1 ||
                    VelocityControl1 != edge.VelocityControl1 ||
                    VelocityControl2 != edge.VelocityControl2 ||
                    BlcRampEnd != edge.BlcRampEnd ||
                    BlcRampRound1 != edge.BlcRampRound1 ||
                    BlcRampRound2 != edge.BlcRampRound2 ||
                    BlcRampStart != edge.BlcRampStart ||
                    BlacklevelEnabled != edge.BlacklevelEnabled)
                {
                    return false;
                }
                
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hash falls back to reference identity, so equal edges can hash differently.
            return base.GetHashCode();
        }

        #endregion
    }
}
