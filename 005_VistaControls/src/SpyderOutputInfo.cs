using System;
using System.Drawing;
using FenvoRix;
using Vista.SystemManager;

namespace Vista.Controls
{
    /// <summary>
    /// What an output module can be used for, as the grids and drag and drop ask it.
    /// </summary>
    [Flags]
    public enum OutputCapability
    {
        None = 0,
        OpMon = 1,
        Scaled = 2,
        Capture = 4,
        VerifyTester = 8
    }

    /// <summary>
    /// An output of the drawing data, by its index: its name, its mode and the part of the
    /// pixel space it shows, which the output cells refresh from the drawing data.
    /// </summary>
    [Serializable]
    public class SpyderOutputInfo : InfoBase
    {
        private readonly OutputCapability capabilities;

        public SpyderOutputInfo(int index, DrawingOutput output)
            : base(output == null ? string.Empty : output.Name, index)
        {
            if (output == null)
                return;
            OutputMode = output.OutputMode;
            OutputViewPort = output.Rectangle;
            infoString = output.Name;
            OutputType = output.OutputType;
            capabilities = capabilitiesOf(output.OutputType);
        }

        public OutputMode OutputMode { get; set; }

        public OutputModuleType OutputType { get; set; }

        public Rectangle OutputViewPort { get; set; }

        public bool HasCapability(OutputCapability capability)
        {
            return (capabilities & capability) == capability;
        }

        /// <summary>
        /// Every output module of a frame can show an operator monitor or a scaled view, be
        /// captured and carry the configuration test pattern; the generic output base, which
        /// stands for no module, can do none of these.
        /// </summary>
        private static OutputCapability capabilitiesOf(OutputModuleType type)
        {
            if (type == OutputModuleType.OutputBase)
                return OutputCapability.None;
            return OutputCapability.OpMon | OutputCapability.Scaled | OutputCapability.Capture | OutputCapability.VerifyTester;
        }
    }
}
