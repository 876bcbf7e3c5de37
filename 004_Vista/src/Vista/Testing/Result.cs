using System;
using System.ComponentModel;

namespace Vista.Testing
{
    /// <summary>
    /// The result of a test step, one row of the test runner's results grid (Node, Subsystem,
    /// PortId, Name, RunCount, ErrorCount, ErrorMsg, Start, Finish). Each change is announced, so a
    /// grid bound to a list of results shows it as it comes.
    /// </summary>
    public class Result : INotifyPropertyChanged
    {
        private string node;
        private string subsystem;
        private int? portId;
        private string name;
        private int runCount;
        private int errorCount;
        private string errorMsg;
        private DateTime? start;
        private DateTime? finish;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Node { get { return node; } set { set(ref node, value, nameof(Node)); } }
        public string Subsystem { get { return subsystem; } set { set(ref subsystem, value, nameof(Subsystem)); } }
        public int? PortId { get { return portId; } set { set(ref portId, value, nameof(PortId)); } }
        public string Name { get { return name; } set { set(ref name, value, nameof(Name)); } }
        public int RunCount { get { return runCount; } set { set(ref runCount, value, nameof(RunCount)); } }
        public int ErrorCount { get { return errorCount; } set { set(ref errorCount, value, nameof(ErrorCount)); } }
        public string ErrorMsg { get { return errorMsg; } set { set(ref errorMsg, value, nameof(ErrorMsg)); } }
        public DateTime? Start { get { return start; } set { set(ref start, value, nameof(Start)); } }
        public DateTime? Finish { get { return finish; } set { set(ref finish, value, nameof(Finish)); } }

        /// <summary>Takes every value of other (the live result of a running step).</summary>
        public void CopyFrom(Result other)
        {
            if (other == null || other == this)
            {
                return;
            }
            Node = other.Node;
            Subsystem = other.Subsystem;
            PortId = other.PortId;
            Name = other.Name;
            RunCount = other.RunCount;
            ErrorCount = other.ErrorCount;
            ErrorMsg = other.ErrorMsg;
            Start = other.Start;
            Finish = other.Finish;
        }

        private void set<T>(ref T field, T value, string property)
        {
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
