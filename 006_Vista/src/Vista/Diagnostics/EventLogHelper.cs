using System;
using System.Diagnostics;

namespace Vista.Diagnostics
{
    /// <summary>
    /// Settings of the machine's system event logs (Application, System, Security).
    /// </summary>
    public static class EventLogHelper
    {
        /// <summary>
        /// Gives each system log the overflow policy and the maximum size in kilobytes. Returns
        /// false when a log could not be set (for instance without the rights, or where the
        /// platform has no such log); the others are still set.
        /// </summary>
        public static bool ConfigureAllSystemLogs(OverflowAction action, long maximumKilobytes)
        {
            bool allSet = true;
            foreach (SystemEventLog name in Enum.GetValues(typeof(SystemEventLog)))
            {
                try
                {
                    using (EventLog log = new EventLog(name.ToString()))
                    {
                        log.MaximumKilobytes = maximumKilobytes;
                        log.ModifyOverflowPolicy(action, log.MinimumRetentionDays);
                    }
                }
                catch (Exception e)
                {
                    TraceQueue.Trace(string.Format("{0} configuring the {1} event log: {2}", e.GetType().Name, name, e.Message), TracingLevel.Information);
                    allSet = false;
                }
            }
            return allSet;
        }
    }
}
