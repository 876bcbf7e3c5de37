using System;
using Vista.Diagnostics;

namespace Vista.SystemManager
{

    /// <summary>
    /// Provides information about a Cricket alert message received over a UDP transmission.
    /// </summary>
    public class UDPAlertEventArgs : EventArgs
    {
        /// <summary>
        /// The alert severity reuses the tracing level so alerts can be logged at the same level.
        /// </summary>
        public TracingLevel Type;
        public string Message;
        public string Sender;


        public UDPAlertEventArgs(TracingLevel type, string msg, string sender)
        {
            Type = type;
            Message = msg;
            Sender = sender;
        }
    }
}
