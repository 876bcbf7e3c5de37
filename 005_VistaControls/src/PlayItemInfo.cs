using System;
using FenvoRix;

namespace Vista.Controls
{
    /// <summary>
    /// A play item of the play list with the source it plays on by default (null when that source
    /// is not known).
    /// </summary>
    [Serializable]
    public class PlayItemInfo : InfoBase
    {
        public PlayItem PlayItem { get; }

        public SourceInfo DefaultSource { get; }

        public PlayItemInfo(PlayItem playItem, Source defaultSource) : base(playItem.Name, playItem.ID)
        {
            PlayItem = playItem;
            thumbnail = playItem.Thumbnail;
            DefaultSource = defaultSource == null ? null : new SourceInfo(defaultSource, null);
            infoString = GenerateDefaultInfoString();
        }

        /// <summary>
        /// The line shown while no deck is busy with the item: its clip and default source.
        /// </summary>
        public string GenerateDefaultInfoString()
        {
            string clip = String.IsNullOrEmpty(PlayItem.ClipName) ? "No clip" : PlayItem.ClipName;
            return String.IsNullOrEmpty(PlayItem.DefaultSource) ? clip : clip + " on " + PlayItem.DefaultSource;
        }
    }
}
