using System;

namespace FenvoRix
{
    /// <summary>
    /// Event arguments usually applied to the OnEncoderProgress Event
    /// and contain the state of a particular trasfer function.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the completion percentage passed to the constructor, so callers should supply the
        /// same scale they read back.
        /// </summary>
        public float Time = 0;
        public string Desc = "";

        /// <summary>
        /// Constructor for the Progress Event Args.
        /// </summary>
        /// <param name="desc">The description of what the Event represents</param>
        /// <param name="time">Transfer time percentage complete</param>
        public ProgressEventArgs(string desc, float time)
        {
            Desc = desc;
            Time = time;
        }
    }
}
