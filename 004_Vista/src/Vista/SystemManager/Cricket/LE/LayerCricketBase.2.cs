using Vista.HAL;


namespace Vista.SystemManager.Cricket.LE
{
    public static class CricketConstants
    {
        public const int OutputsPerXP = 8;
        public const int LayersPerIP = 3;
        public const int LayersPerBoard = 8;
        /// <summary>
        /// Defined from OutputsPerXP so the two always stay equal, both 8.
        /// </summary>
        public const int OutputsPerBoard = OutputsPerXP; // Producton FW is 8 outputs
        public const int InputsPerBoard = 8;    // LVDS 0-7
        /// <summary>
        /// Added to an input config ID to form the alternate-eye ID, for example 5 becomes 10005.
        /// </summary>
        public const int StereoAlternateEyeInputConfigIDOffset = 10000;
    }

    public delegate void InputConfigAppliedHandler(InputCricket input, Common.InputConfig config);
    public delegate void LayerCricketOperationHandler(LayerCricketBase layer);
}
