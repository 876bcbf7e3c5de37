using System.Collections.Generic;
using FenvoRix;
using Vista.Runtime.Serialization;

namespace Vista.Controls.ParallelConfiguration.Templates
{
    /// <summary>
    /// A named set of pixel space setups that the configuration can be started from. Factory
    /// templates may allow their output format to be replaced by the frame's default format.
    /// </summary>
    public class Template
    {
        public string Name = string.Empty;
        public string Description = string.Empty;
        public bool AllowFormatChange;

        [RegularXmlArray(typeof(PixelSpaceSetup), typeof(int))]
        public SortedList<int, PixelSpaceSetup> PixelSpaceSetups = new SortedList<int, PixelSpaceSetup>();

        [RegularXmlSerializable(false)]
        public TemplateType Type = TemplateType.User;
    }
}
