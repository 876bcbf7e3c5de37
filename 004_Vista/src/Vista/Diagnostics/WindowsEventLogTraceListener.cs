/*
 * Writes trace output to the Windows event log. The constructors store an event source and a log
 * name, and register the source with that log when needed. Every Write and WriteLine overload ends
 * in WriteLine(object, string). That method wraps a plain value in a TracingEvent, maps the
 * event's level to an entry type and writes one entry. Exceptions raised while writing are caught,
 * so tracing does not throw into the caller.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Vista.Diagnostics
{
    public class WindowsEventLogTraceListener : TraceListener
    {
        #region private members
        /// <summary>
        /// Name that every entry is written under. The event's own Source appears only inside the
        /// message text.
        /// </summary>
        protected string _eventSource;
        protected string _eventLog;

        #endregion

        #region constructors
        /// <summary>
        /// Uses the entry executable's file name without its extension as the source, and the log
        /// named Montage.
        /// </summary>
        public WindowsEventLogTraceListener()
            : this(Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetEntryAssembly().Location), "Montage")
        {
        }
            
        public WindowsEventLogTraceListener(string Source)
            : this(Source, "Montage")
        {
        }

        public WindowsEventLogTraceListener(string Source, string LogName)
        {
            _eventLog = LogName;
            _eventSource = Source;

            // Registration changes machine-wide settings, so it is done only when the source is
            // not known yet.
            if (EventLog.SourceExists(Source) == false)
            {
                EventLog.CreateEventSource(Source, LogName);
            }

            // A source that already existed may be bound to some other log, in which case LogName
            // still does not exist. Deleting and re-creating the source binds it to LogName, and
            // that creates the log.
            if (!EventLog.Exists(LogName))
            {
                EventLog.DeleteEventSource(Source);
                EventLog.CreateEventSource(Source, LogName);
            }
        }
        #endregion

        #region implentation overrides
        public override void Write(string Message)
        {
            WriteLine(new TracingEvent(Message), null);
        }

        public override void Write(object o)
        {
            WriteLine(o, null);
        }

        public override void Write(string Message, string Category)
        {
            WriteLine(new TracingEvent(Message), Category);
        }

        public override void Write(object o, string Category)
        {
            WriteLine(o, Category);
        }

        public override void WriteLine(string Message)
        {
            WriteLine(new TracingEvent(Message), null);
        }

        public override void WriteLine(object o)
        {
            WriteLine(o, null);
        }

        public override void WriteLine(string Message, string Category)
        {
            WriteLine(new TracingEvent(Message), Category);
        }

        public override void WriteLine(object o, string Category)
        {
            try
            {
                if (o == null)
                {
                    return;
                }

                TracingEvent ev;

                // Any other object becomes an event whose message is its ToString text.
                if (o is TracingEvent)
                    ev = (TracingEvent)o;
                else
                    ev = new TracingEvent(o.ToString());

                EventLogEntryType type;
                // Error, Failure, Warning and Information map to the matching entry types. Any
                // other level is written as SuccessAudit.
                if (ev.Level == TracingLevel.Error)
                {
                    type = EventLogEntryType.Error;
                }
                else if (ev.Level == TracingLevel.Failure)
                {
                    type = EventLogEntryType.FailureAudit;
                }
                else if (ev.Level == TracingLevel.Warning)
                {
                    type = EventLogEntryType.Warning;
                }
                else if (ev.Level == TracingLevel.Information)
                {
                    type = EventLogEntryType.Information;
                }
                else
                {
                    type = EventLogEntryType.SuccessAudit;
                }

                // Write to system log
                if (ev.Data != null)
                {
                    // The text is the event's source, a colon, two spaces and the message. Event
                    // ID and category come from the event, and Data is attached as the entry's raw
                    // data.
                    EventLog.WriteEntry(_eventSource, ev.Source + ":  " + ev.Message, type, ev.EventId, ev.Category, ev.Data);
                }
                else
                {
                    // This inner catch silences a failed plain write. The outer catch covers the
                    // Data branch and everything before it.
                    try
                    {
                        EventLog.WriteEntry(_eventSource, ev.Source + ":  " + ev.Message, type, ev.EventId, ev.Category);
                    }
                    catch { }
                }
            }
            catch { }
        }
        #endregion
    }
}
