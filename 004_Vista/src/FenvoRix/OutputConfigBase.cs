using System;
using System.Drawing;

namespace FenvoRix
{
    /// <summary>
    /// Base output timing and picture settings. Equality compares values field by field, but ID is
    /// neither compared nor copied by CopyFrom.
    /// </summary>
    [Serializable]
    public class OutputConfigBase : ICloneable
    {
        /// <summary>
        /// Factory flag to identify output configurations as factory configuration only
        /// </summary>
        public bool IsFactory;

        public int ID = -1;
        /// <summary>
        /// Name
        /// </summary>
        public string Name = string.Empty;
        public ColorSpace Colorspace;
        public float Gamma = 1.0f;
        public VerticalRefreshRate RefreshRate = VerticalRefreshRate.FR_59_94;
        public int VTotal;
        public int VActive;
        public int HTotal;
        public int HActive;
        public float Contrast = 1.0f;
        public float Brightness = 1.0f;
        public float Hue;
        public float Sat = 1.0f;
        public float VFrontPorch;
        public float VSyncWidth;
        public int HFrontPorch;
        public int HSyncWidth;
        /// <summary>
        /// Sync polarity expected by the output hardware; the default is negative horizontal and
        /// negative vertical pulses.
        /// </summary>
        public OutputSyncType SyncType = OutputSyncType.negHV;     // Sets the output's sync generation expectations to match our standards (negHV means, negative horizontal and negative vertical pulses for sync)
        public System.Drawing.Rectangle Clip = Rectangle.Empty;
        public bool IsInterlaced;
        public OutputSerrations Serrations;
        public OutputEq Eq;
        public float PostEqPulses;
        public float PreEqPulses;
        public int PostSerrationEnd;
        /// <summary>
        /// HW42 Has some requirements that increase jitter when advanced hardware data is used
        /// in conjunction with our sync generation. Some display interfaces do not tolerate the 
        /// jitter very we l.  In the case of HW42 and Utah Scientific projectors, they should
        /// operate with the traditional/conventional sync generation mode. 
        /// </summary>
        public bool UseAlternateOutputSyncronization;

        public OutputConfigBase()
        {
        }

        public OutputConfigBase(OutputConfigBase copyFrom)
        {
            this.CopyFrom(copyFrom);
        }

        /// <summary>
        /// A null source is ignored and leaves this instance unchanged. ID is left alone so a copy
        /// keeps its own identity.
        /// </summary>
        public virtual void CopyFrom(OutputConfigBase src)
        {
            if (src == null)
                return;

            this.Name = src.Name;
            this.IsFactory = src.IsFactory;
            this.Gamma = src.Gamma;
            this.Colorspace = src.Colorspace;
            this.RefreshRate = src.RefreshRate;
            this.VTotal = src.VTotal;
            this.VActive = src.VActive;
            this.HTotal = src.HTotal;
            this.HActive = src.HActive;
            this.Contrast = src.Contrast;
            this.Brightness = src.Brightness;
            this.Hue = src.Hue;
            this.Sat = src.Sat;
            this.VFrontPorch = src.VFrontPorch;
            this.VSyncWidth = src.VSyncWidth;
            this.HFrontPorch = src.HFrontPorch;
            this.HSyncWidth = src.HSyncWidth;
            this.SyncType = src.SyncType;
            this.Clip = src.Clip;
            this.IsInterlaced = src.IsInterlaced;
            this.Serrations = src.Serrations;
            this.Eq = src.Eq;
            this.PostEqPulses = src.PostEqPulses;
            this.PreEqPulses = src.PreEqPulses;
            this.PostSerrationEnd = src.PostSerrationEnd;
            this.UseAlternateOutputSyncronization = src.UseAlternateOutputSyncronization;
        }

        /// <summary>
        /// Compare two objects to determine if they are equal
        /// </summary>
        /// <param name="obj">Object to compare to</param>
        /// <returns>true if equal, false if not</returns>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is OutputConfigBase))
                return false;

            OutputConfigBase src = obj as OutputConfigBase;

            // Floats are compared exactly, so values produced by arithmetic may fail to match.
            if (Name != src.Name ||
                IsFactory != src.IsFactory ||
                Gamma != src.Gamma ||
                Colorspace != src.Colorspace ||
                RefreshRate != src.RefreshRate ||
                VTotal != src.VTotal ||
                VActive != src.VActive ||
                HTotal != src.HTotal ||
                HActive != src.HActive ||
                Contrast != src.Contrast ||
                Brightness != src.Brightness ||
                Hue != src.Hue ||
                Sat != src.Sat ||
                VFrontPorch != src.VFrontPorch ||
                VSyncWidth != src.VSyncWidth ||
                HFrontPorch != src.HFrontPorch ||
                HSyncWidth != src.HSyncWidth ||
                SyncType != src.SyncType ||
                Clip != src.Clip ||
                IsInterlaced != src.IsInterlaced ||
                Serrations != src.Serrations ||
                Eq != src.Eq ||
                PostEqPulses != src.PostEqPulses ||
                PostSerrationEnd != src.PostSerrationEnd ||
                PreEqPulses != src.PreEqPulses ||
                UseAlternateOutputSyncronization != src.UseAlternateOutputSyncronization)
                return false;

            return true;

        }

        public void ClearClip()
        {
            this.Clip = Rectangle.Empty;
        }

        public override string ToString()
        {
            // temporarily return name to prevent issues with string conversion in the events UI;
            if (Name == null)
                return string.Empty;
            else
                return Name;
        }

        /// <summary>
        /// Keeps the reference hash although Equals compares values, so equal configs can hash
        /// differently in hashed collections.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Turns an enum name such as FR_59_94 into "59.94" by dropping the prefix and turning the
        /// remaining underscores into dots.
        /// </summary>
        public static string RefreshRateFriendlyName(VerticalRefreshRate rate)
        {
            string ratestr = rate.ToString();

            ratestr = ratestr.Replace("FR_", "");
            ratestr = ratestr.Replace("_", ".");
            return ratestr;
        }

        /// <summary>
        /// The inverse of RefreshRateFriendlyName, matching case-insensitively. A name with no
        /// matching member throws from Enum.Parse.
        /// </summary>
        public static VerticalRefreshRate RefreshRateFromFriendlyName(string name)
        {
            string rateName = name;

            rateName = rateName.Replace(".", "_");
            rateName = rateName.Insert(0, "FR_");

            return (VerticalRefreshRate)Enum.Parse(typeof(VerticalRefreshRate), rateName, true);
        }

        #region ICloneable Members

        /// <summary>
        /// ID is copied explicitly, because CopyFrom does not copy it.
        /// </summary>
        public virtual object Clone()
        {
            OutputConfigBase clone = new OutputConfigBase();

            clone.CopyFrom(this);
            clone.ID = this.ID;
            return clone;
        }

        #endregion
    }
}
