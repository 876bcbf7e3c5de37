using System;

namespace FenvoRix
{
    /// <summary>
    /// A mix effect the system manager keeps: it mixes a top (program) and a bottom (preview)
    /// content, named by TopContentName and BottomContentName. A Background mix effect mixes the
    /// background contents of the pixel space BackgroundPixelSpaceId (-1 for other kinds). Either
    /// bus can be frozen on its current picture. LayerID is the layer it is selected onto on
    /// LayerBus (-1 for none). Each bus also keeps the thumbnail of its content and whether that
    /// content can be frozen (live sources can, stills cannot). Put on another mix effect's bus,
    /// it shows as its top content.
    /// </summary>
    [Serializable]
    public class MixEffect : IVideoContent
    {
        public int ID = -1;
        public string Name = string.Empty;
        public MixEffectType Type = MixEffectType.Normal;
        public int BackgroundPixelSpaceId = -1;
        public string TopContentName = string.Empty;
        public string BottomContentName = string.Empty;
        public string TopContentThumbnail = string.Empty;
        public string BottomContentThumbnail = string.Empty;
        public bool TopSupportsFreeze;
        public bool BottomSupportsFreeze;
        public bool TopIsFrozen;
        public bool BottomIsFrozen;
        public int LayerID = -1;
        public MixerBus LayerBus = MixerBus.Program;

        string IVideoContent.Name => Name;

        string IVideoContent.Thumbnail => TopContentThumbnail;
    }
}
