using System;
using FenvoRix;
using Vista.SystemManager;

namespace Vista.Controls
{
    /// <summary>
    /// Whether a source has a backup that it can switch to.
    /// </summary>
    public enum BackupType
    {
        None,
        Source
    }

    /// <summary>
    /// A source of the source list: its routing and backup settings copied from the Source, and
    /// an info line naming the router input it comes from.
    /// </summary>
    [Serializable]
    public class SourceInfo : InfoBase
    {
        public int RouterID;
        public int RouterInput;
        public int InputConfigID;
        public int PreferredLayerID;
        public bool DirectToLayer;
        public bool UseBackup;
        public BackupType BackupType;

        public SourceInfo(Source source, DrawingData data) : base(source.Name, source.Index)
        {
            thumbnail = source.Thumbnail;
            RouterID = source.RouterID;
            RouterInput = source.RouterInput;
            InputConfigID = source.InputConfigID;
            PreferredLayerID = source.PreferredLayer;
            // A source with no router feeds the layer whose index is its router input directly.
            DirectToLayer = source.RouterID < 0 && source.RouterInput >= 0;
            UseBackup = source.UseBackup;
            BackupType = String.IsNullOrEmpty(source.BackupSource) ? BackupType.None : BackupType.Source;
            UpdateInfoString(data);
        }

        /// <summary>
        /// Sets the info line to the router and input the source comes in on (inputs counted from
        /// 1), and returns true when the line changed.
        /// </summary>
        public bool UpdateInfoString(DrawingData data)
        {
            string text;
            if (DirectToLayer)
                text = "Direct to layer " + (RouterInput + 1);
            else
            {
                DrawingDataRouter router = (data == null || RouterID < 0) ? null : data.GetRouter(RouterID);
                text = router == null ? String.Empty : router.Name + " : Input " + (RouterInput + 1);
            }
            if (UseBackup)
                text = text.Length == 0 ? "On backup" : text + " (on backup)";

            if (text == infoString)
                return false;
            infoString = text;
            return true;
        }
    }
}
