/*
 * Maps a tracing level, or the level carried by a tracing event, onto the matching server event
 * type; the event overload simply passes its level to the level overload.
 */
using Vista.Diagnostics;
using FenvoRix;

namespace Vista.Extensions
{
    public static class TracingExtensions
    {
        public static ServerEventTypes GetServerEventType(this TracingEvent trace)
        {
            return GetServerEventType(trace.Level);
        }

        public static ServerEventTypes GetServerEventType(this TracingLevel level)
        {
            if (level == TracingLevel.Information) return ServerEventTypes.Information;
            if (level == TracingLevel.Warning) return ServerEventTypes.Warning;
            if (level == TracingLevel.Error) return ServerEventTypes.Error;
            if (level == TracingLevel.Failure) return ServerEventTypes.Failure;

            // Any level other than the four checked above falls back to Information.
            return ServerEventTypes.Information;
        }
    }
}
