/*
 * Holds a serializable snapshot of a machine's settings. The Machine constructor copies the name,
 * port, rate and flags, and it turns a SourceMasterSerialPort or AMPSocket transport into its
 * matching data object. Any other transport leaves the default serial-port data in place. CopyFrom
 * gives an instance its own cloned Transport, and Equals compares field values and transport data
 * rather than references.
 */
using System;
using Vista.Peripherals.Transports;
using FenvoRix;
using Vista.Runtime.Serialization;

namespace Vista.Peripherals.MachineControl
{
    [Serializable()]
    public class MachineData
    {
        public MachineData()
        {}
            
        public MachineData(Machine machine)
        {
            // A null machine leaves every field at its default, the same as the parameterless
            // constructor.
            if (machine != null)
            {
                MachineType = machine.GetType().Name;
                Name = machine.Name;
                Port = machine.Port;
                FrameRate = machine.FrameRate;
                IsClipControlled = machine.IsClipControlled;
                IsLoopable = machine.IsLoopable;
                if (machine.Transport is SourceMasterSerialPort)
                {
                    SourceMasterSerialPort transport = (SourceMasterSerialPort)machine.Transport;
                    Transport = new SourceMasterSerialPortData()
                    {
                        Port = transport.Port,
                    };
                }
                else if (machine.Transport is AMPSocket)
                {
                    AMPSocket transport = (AMPSocket)machine.Transport;
                    Transport = new AMPSocketData()
                    {
                        ServerIP = transport.ServerIP,
                        PortName = transport.PortName,
                    };
                }
            }
        }

        public MachineData(MachineData copyFrom)
        {
            CopyFrom(copyFrom);
        }

        public int Port;
        public string Name = String.Empty;
        public FieldRate FrameRate;        
        public bool IsClipControlled;
        public bool IsLoopable;
        public int LastPlayItem = -1;
        public string MachineType = "Virtual";
        /// <summary>
        /// Transport starts as a serial-port data object, so an instance built without a machine,
        /// or from an unmatched transport, still has one.
        /// </summary>
        [RegularXmlInstance(StoreType = true)]
        public TransportData Transport = new SourceMasterSerialPortData();

        public override bool Equals(object obj)
        {
            MachineData other = obj as MachineData;
            // IsClipControlled and IsLoopable are not compared, so two entries that differ only in
            // those flags are equal.
            if (other == null)
                return false;
            if (this.Port != other.Port)
                return false;
            if (this.Name != other.Name)
                return false;
            if (this.MachineType != other.MachineType)
                return false;
            if (FrameRate != other.FrameRate)
                return false;
            if (LastPlayItem != other.LastPlayItem)
                return false;
            // Transport is compared by its data, so an entry built by CopyFrom, which clones it,
            // equals its source.
            if (!TransportEquals(Transport, other.Transport))
                return false;
            return true;
        }

        private static bool TransportEquals(TransportData a, TransportData b)
        {
            // The same reference, including both null, counts as equal; one null or different
            // runtime types does not. Serial data compares Port, socket data compares ServerIP and
            // PortName, and any other subtype falls back to its own Equals.
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null) || a.GetType() != b.GetType())
                return false;
            SourceMasterSerialPortData serialA = a as SourceMasterSerialPortData;
            if (serialA != null)
                return Equals(serialA.Port, ((SourceMasterSerialPortData)b).Port);
            AMPSocketData socketA = a as AMPSocketData;
            if (socketA != null)
                return Equals(socketA.ServerIP, ((AMPSocketData)b).ServerIP)
                    && Equals(socketA.PortName, ((AMPSocketData)b).PortName);
            return a.Equals(b);
        }

        public void CopyFrom(MachineData copyFrom)
        {
            // A null source leaves this instance unchanged.
            if (copyFrom == null)
                return;
            Port = copyFrom.Port;
            Name = copyFrom.Name;
            MachineType = copyFrom.MachineType;
            IsLoopable = copyFrom.IsLoopable;
            IsClipControlled = copyFrom.IsClipControlled;
            FrameRate = copyFrom.FrameRate;
            LastPlayItem = copyFrom.LastPlayItem;
            // Transport becomes the result of the source's Clone, cast to TransportData, instead
            // of the source's own reference.
            Transport = copyFrom.Transport.Clone() as TransportData;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
