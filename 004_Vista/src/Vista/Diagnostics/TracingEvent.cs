using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Vista.Diagnostics
{
    /// <summary> This class holds a <see cref="TracingEvent"/> </summary>
    [Serializable()]
    public class TracingEvent : EventArgs
    {
        #region Fields
        /// <summary>
        /// Fields are protected so derived event types can set them directly, bypassing the
        /// property setters.
        /// </summary>
        protected string _message;
        protected string _source;
        protected short _category;
        protected int _eventId;
        protected byte[] _data;
        protected object _sender;
        protected TracingLevel _level;
        #endregion

        #region Properties
        /// <summary> Trace Message </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
        /// <summary> Event ID for Logging. Similar to Win32 </summary>
        public int EventId
        {
            get { return _eventId; }
            set { _eventId = value; }
        }
        /// <summary> Event Category. Similar to Win32 </summary>
        public short Category
        {
            get { return _category; }
            set { _category = value; }
        }
        /// <summary> Serialized Exception </summary>
        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }
        
        protected StackTrace _stack;
        /// <summary> Stack When Message Was Generated </summary>
        public StackTrace Stack
        {
            get { return _stack; }
            set { _stack = value; }
        }

        /// <summary> Tracing Level for Event </summary>
        public TracingLevel Level
        {
            get { return _level; }
            set { _level = value; }
        }
        /// <summary>
        /// Set by the field initializer and never by a constructor, so Time is the moment this
        /// object was created unless a caller overwrites it.
        /// </summary>
        protected DateTime _time = DateTime.Now;
        /// <summary> Time Event Generated </summary>
        public DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

        #endregion

        #region Constructors
        /// <summary> Create a new TracingEvent with "Message" </summary>
        public TracingEvent(string Message): this(Message, TracingLevel.Information,0,0,new byte[0],null){}
        /// <summary> Create a new TracingEvent with "Message" and category "Level" </summary>
        public TracingEvent(string Message,TracingLevel Level):this(Message,Level,0,0,new byte[0],null){}
        /// <summary> Create a new TracingEvent with "Message" and category "Level" and category "Category" </summary>
        public TracingEvent(string Message,TracingLevel Level,short Category): this(Message,Level,Category,0,new byte[0],null){}
        /// <summary> Create a new TracingEvent with "Message" and category "Level" and category "Category" and EventId "EventId" </summary>
        public TracingEvent(string Message,TracingLevel Level,short Category,int EventId) : this(Message,Level,Category,EventId,new byte[0],null){}
        /// <summary> Create a new TracingEvent with "Message" and category "Level" and category "Category" and EventId "EventId" with data "Data" </summary>
        public TracingEvent(string Message,TracingLevel Level,short Category,int EventId,byte[] Data) : this(Message,Level,Category,EventId,Data,null){}
        /// <summary> Create a new TracingEvent with "Message" and category "Level" and category "Category" and EventId "EventId" with data "Data" and a "StackTrace" Trace </summary>        
        public TracingEvent(string Message,TracingLevel Level,short Category,int EventId,byte[] Data,StackTrace Stack) : this(Message,Level,Category,EventId,Data,Stack,null){}
        /// <summary> Create a new TracingEvent with "Message" and category "Level" and category "Category" and EventId "EventId" with data "Data" and a "StackTrace" Trace and a sender "Sender"</summary>
        public TracingEvent(string Message,TracingLevel Level,short Category,int EventId,byte[] Data,StackTrace Stack,object Sender) 
        {
            // Every shorter constructor ends here. They pass an empty array for Data and null for
            // Stack and Sender, so Data is null only if a caller passes null.
            _message = Message;
            _stack = Stack;
            _level = Level;
            _category = Category;
            _eventId = EventId;
            _data = Data;
            _sender = Sender;
            
        }
        #endregion

        #region Queries
        /// <summary> Gets the fully qualified generator class and method for the message </summary>
        public string Source
        {
            get
            {
                // Resolution order: an explicit source wins, then the first stack frame outside
                // TraceQueue, then the sender's type name. With none of the three the result is
                // "<unknown>".
                if(_stack == null && _sender == null && _source == null) return "<unknown>";
                if(_source != null) return _source;
                // No stack is present here, so Sender must be non-null; the all-null case has
                // already returned.
                if(_stack == null) return _sender.GetType().FullName;
                // Walks from the innermost frame outward, skipping TraceQueue frames, so the
                // caller of the tracing API is reported, e.g. "Vista.Net.Utilities.Ping".
                for(int _x = 0; _x < _stack.FrameCount; _x++)
                {
                    StackFrame _frame = _stack.GetFrame(_x);
                    System.Reflection.MethodBase _method = _frame.GetMethod();
                    if (!_method.ReflectedType.Equals(typeof(TraceQueue)))
                        return _method.ReflectedType.FullName + "." + _method.Name;
                }
                // Reached when every frame belongs to TraceQueue or there are no frames. ToString
                // then prints an empty source.
                return null;
            }
            set
            { _source = value; }

        }

        /// <summary> Gets the class and method for the message. </summary>
        public string SourceShortName
        {
            get
            {
                string _source = Source;
                if(string.IsNullOrEmpty(_source))
                    return _source;
                // Keeps the text after the last dot, e.g. "Vista.Net.Utilities.Ping" gives "Ping".
                // Text with no dot, such as "<unknown>", is returned unchanged.
                int _index = _source.LastIndexOf('.');
                if(_index < 0) return _source;
                return _source.Substring(_index+1);
            }
        }

        /// <summary> Returns a string for the TracingEvent </summary>
        public override string ToString()
        {
            string _s = Source;
            // Produces Level:Category:EventId:Source:Message, e.g.
            // "Warning:0:0:Vista.Net.Utilities.Ping:Exception in ping: ...".
            return _level.ToString() + ":" + _category + ":" + _eventId + ":" + _s + ":" + _message;
        }
        #endregion
    } 
}
