using System;
using Vista.SystemManager;

namespace Vista.Controls
{
    /// <summary>
    /// A script, with whether it is absolute and the port its clock comes from (-1: none).
    /// </summary>
    [Serializable]
    public class ScriptInfo : InfoBase
    {
        public bool Absolute;
        public int ClockSourceID;

        public ScriptInfo(ScriptFile script) : base(script.Name, script.ID)
        {
            Absolute = script.Absolute;
            ClockSourceID = script.ClockSourceID;
        }
    }
}
