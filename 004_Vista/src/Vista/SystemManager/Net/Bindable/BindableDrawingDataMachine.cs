/*
 * Wraps a DrawingDataMachine for data binding. Each property reads through to BaseObject, and a
 * set writes to BaseObject and raises OnPropertyChanged with the property's name, but only when
 * the new value differs. CopyFrom applies another machine's values through these setters, so
 * listeners hear only about the fields that actually change.
 */
using System.ComponentModel;
using System.Windows;

namespace Vista.SystemManager.Net.Bindable
{
    public class BindableDrawingDataMachine : FenvoRix.Bindable.BindingWrapper<DrawingDataMachine>
    {
        [Category("General")]
        [System.Runtime.Serialization.DataMember]
        public int LastPlayItemID
        {
            get { return BaseObject.LastPlayItemID; }
            set
            {
                // The inequality check keeps repeated sets of the same value from firing change
                // events.
                if (BaseObject.LastPlayItemID != value)
                {
                    BaseObject.LastPlayItemID = value;
                    OnPropertyChanged("LastPlayItemID");
                }
            }
        }
        [System.Runtime.Serialization.DataMember]
        [Category("General")]
        public int Port
        {
            get { return BaseObject.Port; }
            set
            {
                if (BaseObject.Port != value)
                {
                    BaseObject.Port = value;
                    OnPropertyChanged("Port");
                }
            }
        }

        /// <summary>
        /// The time code of the current scene or effect
        /// </summary>
        [Category("General")]
        [System.Runtime.Serialization.DataMember]
        public FenvoRix.TimeCode Time
        {
            get { return BaseObject.Time; }
            set
            {
                // Whether a new TimeCode counts as different depends on the != operator TimeCode
                // provides.
                if (BaseObject.Time != value)
                {
                    BaseObject.Time = value;
                    OnPropertyChanged("Time");
                }
            }
        }
        [System.Runtime.Serialization.DataMember]
        [Category("General")]
        public Vista.Peripherals.MachineControl.MachineStatus Status
        {
            get
            {
                return BaseObject.Status;
            }

            set
            {
                // Compares status values before writing, so setting the same status again leaves
                // listeners unnotified.
                if (BaseObject.Status != value)
                {
                    BaseObject.Status = value;
                    OnPropertyChanged("Status");
                }
                
            }
        }

        
        /// <summary>
        /// Goes through the public setters rather than the fields, so each differing value raises
        /// its own event, in the order Port, LastPlayItemID, Time, Status. A null copyFrom throws
        /// at the first line.
        /// </summary>
        public override void CopyFrom(DrawingDataMachine copyFrom)
        {
            Port = copyFrom.Port;
            LastPlayItemID = copyFrom.LastPlayItemID;
            Time = copyFrom.Time;
            Status = copyFrom.Status;

        }
    }
}
