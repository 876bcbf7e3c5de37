using System;

namespace Vista.SystemManager
{

    /// <summary>
    /// Provides information about a script event received over a UDP transmission.
    /// </summary>
    public class UDPScriptEventArgs : EventArgs
    {
        public ushort ScriptID;
        public ushort Cue;
        public bool Completed;


        /// <summary>
        /// Takes ints but stores ushorts, so values outside 0 to 65535 wrap, for example 65536
        /// becomes 0.
        /// </summary>
        public UDPScriptEventArgs(int scriptID, int cue, bool completed)
        {
            ScriptID = (ushort)scriptID;
            Cue = (ushort)cue;
            Completed = completed;
        }
    }
}
