using System;
using Vista.SystemManager;

namespace Vista.Controls
{
    /// <summary>
    /// An element of a script, found again by its start cue (Index) and start layer (ID).
    /// </summary>
    [Serializable]
    public class ScriptElementBaseInfo : InfoBase
    {
        public int ScriptID;

        public ScriptElementBaseInfo(int scriptID, ElementBase element) : base(element.Name, element.StartCue, element.StartLayer)
        {
            ScriptID = scriptID;
            thumbnail = element.ThumbNail;
        }

        public int StartCue
        {
            get { return Index; }
        }

        public int StartLayer
        {
            get { return ID; }
        }
    }
}
