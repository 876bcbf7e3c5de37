using FenvoRix;

namespace Vista.Extensions
{
    /// <summary>
    /// This class provides an Extension methods to InputConfig for visitors to query various
    /// values related to resolution and timings.
    /// </summary>
    public static class InputConfigExtensions
    {
        /// <summary>
        /// Returns true if this config is using dual-link DVI bandwidth.
        /// </summary>
        public static bool IsDualLinkResolution(this InputConfig config)
        {
            //opposite of single
            return !IsSingleLinkResolution(config);
        }

        /// <summary>
        /// Returns true if this config is using single-link DVI resolution.
        /// </summary>
        public static bool IsSingleLinkResolution(this InputConfig config)
        {
            //make sure we have a config
            if (config == null)
                return true;

            //test using single-link resolution
            if (config.HActive <= 2048 && config.VActive <= 1200)
                return true;

            //assume dual-link
            return false;
        }

        /// <summary>
        /// Returns true if this config is using dual-link DVI bandwidth.
        /// </summary>
        public static bool IsDualLinkBandwidth(this InputConfig config)
        {
            //opposite of single
            return !IsSingleLinkBandwidth(config);
        }

        /// <summary>
        /// Returns true of this config is using single-link DVI bandwidth.
        /// </summary>
        public static bool IsSingleLinkBandwidth(this InputConfig config)
        {
            //get pixel clock
            float pixelClock = GetPixelClockInMhz(config);

            //check for max single-link bandwidth
            bool isSingleLink = (pixelClock <= 165000000f);

            // 165000000 is in Hz although the clock method's name says MHz; example: 1920x1080
            // with totals 2200x1125 at 60 Hz gives 148500000, which is single-link.
            return isSingleLink;
        }

        /// <summary>
        /// Returns the calculated pixel clock for the current timings.
        /// </summary>
        public static float GetPixelClockInMhz(this InputConfig config)
        {
            //get pixel clock
            if (config == null)
                return 0f;

            //set pixel clock
            float pixelClock = config.VerticalFreq * config.HTotal * config.VTotal;

            //divide in half for interlaced data
            if (config.Interlaced)
                pixelClock /= 2;

            // Result is VerticalFreq*HTotal*VTotal, halved when interlaced; example 60*2200*1125 =
            // 148500000, or 74250000 interlaced. A null config gives 0 and so counts as
            // single-link bandwidth.
            return pixelClock;
        }

        /// <summary>
        /// This method clones a primary eye input config and updates the ID
        /// and stereo mode for an alternate eye version of the config, so it
        /// can be used to program X20 alternate eye output V55MPs.  StereoMode
        /// will only be modified if the primary eye autodetected stereo mode
        /// is Left... otherwise will remain the same (i.e. works with
        /// both Active and Passive headers).
        /// </summary>
        /// <returns>Input config readly for alternate eye use on an X20.</returns>
        public static InputConfig GenerateStereoAlternateEyeForX20(this InputConfig primaryEyeConfig)
        {
            //clone input config for alternate eye
            int alternateEyeID = primaryEyeConfig.ID + 10000;
            // The alternate eye ID is the primary ID plus 10000, so primary IDs must stay below
            // 10000 to avoid colliding with generated alternate-eye configs.
            InputConfig alternateEyeConfig = new InputConfig(primaryEyeConfig) { ID = alternateEyeID };

            //update stereo mode
            if (primaryEyeConfig.StereoMode == InputStereoMode.ActiveLeft)
                alternateEyeConfig.StereoMode = InputStereoMode.ActiveRight;
            else if (primaryEyeConfig.StereoMode == InputStereoMode.PassiveLeft)
                alternateEyeConfig.StereoMode = InputStereoMode.PassiveRight;

            // Stereo modes other than ActiveLeft and PassiveLeft are copied unchanged from the
            // primary config.
            return alternateEyeConfig;
        }

        /// <summary>
        /// The primary eye of a two-layer stereo pair (a left-eye mode); its alternate eye takes
        /// the next layer.
        /// </summary>
        public static bool IsStereoPrimary(this InputConfig config)
        {
            return config != null &&
                (config.StereoMode == InputStereoMode.ActiveLeft || config.StereoMode == InputStereoMode.PassiveLeft);
        }

        /// <summary>The alternate (right) eye of a two-layer stereo pair.</summary>
        public static bool IsStereoAlternate(this InputStereoMode mode)
        {
            return mode == InputStereoMode.ActiveRight || mode == InputStereoMode.PassiveRight;
        }
    }
}
