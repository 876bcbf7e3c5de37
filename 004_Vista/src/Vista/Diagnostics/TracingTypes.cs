using System;

namespace Vista.Diagnostics
{
    public enum SystemEventLog { Application, System, Security }

    public delegate void TracingEventHandler(object sender, TracingEvent e);

    [Serializable]
    public enum TracingLevel
    {
        /// <summary>
        /// Levels above Off are distinct bits, so they can be OR-combined into a mask.
        /// </summary>
        Off = 0,
        Error = 1,
        Failure = 2,
        Warning = 4,
        Information = 8,
        Success = 16,
        /// <summary>
        /// A failure that stops the work in hand. It is as severe as Error, so every filter that
        /// passes errors passes it too.
        /// </summary>
        Critical = Error
    }
}
