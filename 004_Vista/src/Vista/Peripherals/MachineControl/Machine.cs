/*
 * Base for machine controllers: it owns the transport plus the retry, locking and reply validation
 * that derived classes reach through transmit and retrieve, and whose checksum, fail-code and
 * acknowledgment hooks they override. Each command returns false or null until a subclass
 * overrides it. A static scan of the executing assembly records every concrete IMachine type by
 * name, and Create builds one from settings by reflection. SyncCommand groups machines with
 * matching machine and transport types, switches the first of each group into multicast mode so
 * its commands reach all members' ports, and switches it back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Peripherals.Transports;
using Vista.Runtime.Serialization;

namespace Vista.Peripherals.MachineControl
{
  public abstract class Machine : IMachine 
    {        
        #region Protected Data

        [RegularXmlSerializable(false)]
        protected bool multicastMode = false;

        [RegularXmlSerializable(false)]
        protected int port = 0;

        [RegularXmlSerializable(false)]
        protected IEnumerable<IMulticastTransport> multicastPorts;

        [RegularXmlSerializable(false)]
        protected FieldRate frameRate; //some machines want to know what the frame rate is

        [RegularXmlSerializable(false)]
        protected static SortedList<string, Type> loadedMachines;

        #endregion Protected Data

        #region Private Data

        private byte serialTimeout = 20;        // timeout in 100mS units (20 = 2 Seconds defauilt)
        private byte delayBetweenCommands = 16; // delay between commands in 10mS units (16 = 160 mS default)

        #endregion Private Data

        [RegularXmlSerializable(false)]
        protected MachineStatus lastStatus;

        [RegularXmlSerializable(false)]
        protected TimeCode lastTimecode;

        [RegularXmlSerializable(false)]
        private string name;

        /// <summary>
        /// Response to commands like play, stop, etc that are not queries for data
        /// </summary>
        [RegularXmlSerializable(false)]
        private byte[] successResponse;

        // read/write serial access object
        [RegularXmlSerializable(false)]
        protected ITransport transport;

        #region Protected Properties

        /// <summary>
        /// Device polling timeout in 100mS units
        /// </summary>
        protected byte SerialTimeout
        {
            get { return serialTimeout; }
            set { serialTimeout = value; }
        }

        /// <summary>
        /// Inter-command delay in 10mS units
        /// </summary>
        protected byte DelayBetweenCommands
        {
            get { return delayBetweenCommands; }
            set { delayBetweenCommands = value; }
        }


        #endregion Protected Properties

        /// <summary>
        /// Port number associated with SourceMaster Serial Transport, (0 if different transport type is used)
        /// </summary>
        public int Port
        {
            get { return port; }
            set
            {
                port = value;
                // Only a SourceMasterSerialPort receives the new number; for any other transport
                // the value is just stored.
                if (transport is SourceMasterSerialPort)
                {
                    ((SourceMasterSerialPort)transport).Port = value;
                }
            }
        }

        public ITransport Transport
        {
            get { return transport; }
        }

        [RegularXmlSerializable(false)]
        protected byte[] SuccessResponse
        {
            get { return this.successResponse; }
            set { this.successResponse = value; }
        }

        /// <summary>
        /// Common rate of speed values
        /// </summary>
        public virtual FieldRate FrameRate
        {
            get { return frameRate; }
            set { frameRate = value; }
        }

        /// <summary>
        /// English name of the Vista unit.        
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Last known timecode returned from the machine (only updated when the machine is polled with GetTime)
        /// </summary>
        [RegularXmlSerializable(false)]
        public TimeCode LastTimecode
        {
            get { return lastTimecode; }
        }

        /// <summary>
        /// Last known status returned from the machine (only updated when the machine is polled)
        /// </summary>
        [RegularXmlSerializable(false)]
        public MachineStatus LastStatus
        {
            get { return lastStatus; }
        }

        /// <summary>
        /// Does this machine implement the loopable interface
        /// </summary>
        public bool IsLoopable
        {
            get { return this is ILoopable; }
        }

        /// <summary>
        /// Does this machine implement the clip control interface
        /// </summary>
        public bool IsClipControlled
        {
            get { return this is IClipControl; }
        }

        /// <summary>
        /// response validation shared by transmit and retrieve
        /// </summary>
        private bool validateResponse(byte[] receiveData, bool checkAcknolegment, out string errorMessage)
        {
            string response = string.Empty;

            // Order matters: checksum first, then the fail code, then the acknowledgment, so each
            // later check sees a reply whose framing already passed. The first failing check's
            // message, prefixed with the port, is returned.
            if (!validateChecksum(receiveData, out response))
            {
                errorMessage = string.Format("Machine Port {0}: {1}", port, response);
                return false;
            }

            if (!checkForFailCode(receiveData, out response))
            {
                errorMessage = string.Format("Machine Port {0}: {1}", port, response);
                return false;
            }

            // Acknowledgment is checked only when the caller asks, because query replies carry
            // data rather than the success reply.
            if (checkAcknolegment && !validateAck(receiveData, out response))
            {
                errorMessage = string.Format("Machine Port {0}: {1}", port, response);
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        #region Serial Port Access

        protected virtual bool transmit(byte[] txBuf)
        {
            if (transport == null)
                return false;

            string errorMessage = null;



            // Holding SyncRoot keeps all attempts and their replies together, so another caller
            // sharing the transport cannot interleave frames with them.
            lock (transport.SyncRoot)
            {
                // With SuccessResponse set, the command is sent as a request that reads back
                // exactly that many bytes and validates them. With it null, the command is only
                // written, and any successful write counts.
                byte[] receiveData = SuccessResponse != null ? new byte[SuccessResponse.Length] : null;
                // A failed transport call and a failed validation both move on to the next
                // attempt. After the third failure the method returns false and traces the last
                // validation message, if any; transport failures alone leave nothing to trace.
                for (int i = 0; i < 3; i++) //up to 3 attempts will be made to send command success, if it fails throw an exception
                {
                    if (SuccessResponse != null)
                    {
                        if (multicastMode && multicastPorts != null)
                        {
                            // SyncCommand only groups machines whose transports are
                            // IMulticastTransport, so this cast holds whenever multicastPorts was
                            // set there.
                            IMulticastTransport multicastTransport = transport as IMulticastTransport;
                            if (multicastTransport.Retrieve(txBuf,
                                receiveData,
                                TerminationType.Length,
                                receiveData.Length,
                                serialTimeout,
                                multicastPorts))
                            {
                                if (receiveData == null || validateResponse(receiveData, true, out errorMessage) == false) continue;
                                return true;
                            }
                        }
                        else
                        {
                            if (transport.Retrieve(txBuf,
                                receiveData,
                                TerminationType.Length,
                                receiveData.Length,
                                SerialTimeout, new string[] { }))
                            {
                                if (receiveData == null || validateResponse(receiveData, true, out errorMessage) == false) continue;
                                return true;
                            };

                        }
                    }
                    else
                    {
                        if (multicastMode && multicastPorts != null)
                        {
                            IMulticastTransport multicastTransport = transport as IMulticastTransport;
                            if (multicastTransport.Transmit(txBuf, multicastPorts))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (transport.Transmit(txBuf, new string[] { }))
                            {
                                return true;
                            }
                        }
                    }
                }
            }


            if (!string.IsNullOrEmpty(errorMessage))
            {
                TraceQueue.Trace(errorMessage, TracingLevel.Warning, this);
            }

            return false;
        }

        /// <summary>
        /// Sends a query and fills ReceiveBuffer, making up to three attempts under the transport
        /// lock. The multicast path reads ReceiveBuffer.Length bytes, checks the acknowledgment and
        /// traces nothing. The single-transport path passes TerminationCharacter as the length,
        /// skips the acknowledgment and traces each failed validation.
        /// </summary>
        protected virtual bool retrieve(byte[] txBuf, byte[] ReceiveBuffer, byte TerminationCharacter)
        {
            if (transport == null)
                return false;

            string errorMessage;

            lock (transport.SyncRoot)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (multicastMode && multicastPorts != null)
                    {
                        IMulticastTransport multicastTransport = transport as IMulticastTransport;
                        if (multicastTransport.Retrieve(txBuf,
                            ReceiveBuffer,
                            TerminationType.Length,
                            ReceiveBuffer.Length,
                            serialTimeout,
                           multicastPorts))
                        {
                            if (validateResponse(ReceiveBuffer, true, out errorMessage) == false) continue;
                            return true;
                        }
                    }
                    else
                    {
                        if (transport.Retrieve(txBuf,
                        ReceiveBuffer,
                        TerminationType.Length,
                        TerminationCharacter,
                        serialTimeout, new string[] { }))
                        {
                            // Acknowledgment is not checked here because a query reply is data,
                            // not the success reply.
                            if (validateResponse(ReceiveBuffer, false, out errorMessage))
                            {
                                return true;
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(errorMessage))
                                {
                                    TraceQueue.Trace(errorMessage, TracingLevel.Warning, this);
                                }
                            }
                        }
                    }
                }
                // Reached only after three failed attempts.
                return false;
            }
        }

        protected virtual bool retrieve(byte[] txBuf, byte[] ReceiveBuffer)
        {
            // The buffer length doubles as the read length, for example 7 for a seven-byte query;
            // because of the byte cast, lengths above 255 wrap.
            return retrieve(txBuf, ReceiveBuffer, (byte)ReceiveBuffer.Length);
        }

        protected virtual bool validateAck(byte[] Data, out string response)
        {
            response = string.Empty;

            if (Data == null)
            {
                response = "Supplied data in validateAck cannot be null";
                return false;
            }

            // Only a reply of exactly the SuccessResponse length is compared. A reply of any other
            // length, such as a seven-byte query reply on the multicast path, passes, and so does
            // everything when SuccessResponse is null.
            if (SuccessResponse != null && SuccessResponse.Length == Data.Length)
            {
                for (int i = 0; i < Data.Length; i++)
                {
                    if (Data[i] != SuccessResponse[i])
                    {
                        response = "Machine did not return the expected success response";
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// This base hook accepts every reply; subclasses override it with their protocol's
        /// checksum rule.
        /// </summary>
        protected virtual bool validateChecksum(byte[] Data, out string result)
        {
            result = string.Empty;
            return true;
        }

        /// <summary>
        /// Accepts every reply; an override returns false with a message to reject a reply that
        /// carries an error code.
        /// </summary>
        protected virtual bool checkForFailCode(byte[] Data, out string result)
        {
            result = string.Empty;

            return true;
        }

        #endregion Serial Port Access

        #region Machine Commands

        /// <summary>
        /// Commands the device to play
        /// </summary>
        public virtual bool Play()
        {
            // Base commands return false to mean the command is unsupported; subclasses override
            // the ones their machine has.
            return false;
        }

        /// <summary>
        /// Plays the device forward or backwards based on the speed specified
        /// </summary>
        /// <param name="Multiplier">Positive numbers are forward speeds, negative are rewind, 0 is still</param>
        public virtual bool Shuttle(int Multiplier)
        {
            return false;
        }

        /// <summary>
        /// Commands the device to stop
        /// </summary>
        public virtual bool Stop()
        {
            return false;
        }

        /// <summary>
        /// Commands the device to cue to the specific timecode value sent, value must be based local time
        /// </summary>
        /// <param name="CuePoint">TimeCode value to cue to</param>
        public virtual bool CueTo(TimeCode CuePoint)
        {
            return false;
        }

        /// <summary>
        /// Commands the device to cue to the two point set (to be used when exporting an in/out range, not essence)
        /// </summary>
        /// <param name="InPoint"></param>
        /// <param name="OutPoint"></param>
        public virtual bool CueTo(TimeCode InPoint, TimeCode OutPoint)
        {
            return false;
        }

        /// <summary>
        /// Commands the device to stop, if this is not a proper term for the function, stop will be called
        /// </summary>
        public virtual bool Still()
        {
            // The default Still falls back to Stop; a subclass with a true still override replaces
            // it.
            return Stop();
        }

        /// <summary>
        /// Commands the device to rewind
        /// </summary>
        public virtual bool Rewind()
        {
            return false;
        }

        /// <summary>
        /// Commands the device to fast forward
        /// </summary>
        public virtual bool FastForward()
        {
            return false;
        }

        /// <summary>
        /// Commands the device eject
        /// </summary>
        public virtual bool Eject()
        {
            return false;
        }

        /// <summary>
        /// Returns the status of the machine
        /// </summary>
        /// <returns></returns>
        public virtual MachineStatus GetStatus()
        {
            return null;
        }

        /// <summary>
        /// Returns the current time code
        /// </summary>
        /// <returns></returns>
        public virtual TimeCode GetTime()
        {
            return null;
        }

        #endregion Machine Commands

        #region Static Activation Functions

        /// <summary>
        /// Retrieves a list of machine names that can be bound to with the Create function
        /// </summary>
        /// <returns>String array containing the type names of all VISTA control enabled machines in this class library</returns>
        public static string[] GetMachineList()
        {
            // loadedMachines is a sorted list, so the names come out in its key order.
            string[] names = new string[loadedMachines.Count];
            for (int i = 0; i < loadedMachines.Count; i++)
                names[i] = loadedMachines.Keys[i];
            return names;
        }

        /// <summary>
        /// Creates a VISTA control enabled machine interface connected to the transport described by the machine data
        /// </summary>
        /// <param name="data">Machine settings holding the unadorned machine type name, transport, port, name and frame rate</param>
        /// <param name="isVirtual">returns autoamtically simulated player pair rather then actual external machine  </param>
        /// <returns></returns>
        public static Machine Create(MachineData data, bool isVirtual = false)
        {
            if (data == null)
            {
                return null;
            }

            try
            {
                Type machineType = null;
                // Lookup is by unqualified type name, as stored by loadMachineList; an unknown
                // name returns null.
                if (loadedMachines.ContainsKey(data.MachineType))
                    machineType = loadedMachines[data.MachineType];
                if (machineType == null)
                    return null;

                Machine machine = null;
                // A virtual request still needs a known type name, but it then ignores that type
                // and the transport and builds a Virtual instead.
                if (isVirtual)
                {
                    machine = new Virtual();
                }
                else
                {
                    // A constructor taking ITransport is preferred and gets a fresh transport from
                    // the settings; if that transport comes back null, no machine is made. Types
                    // without such a constructor fall back to a parameterless one and get no
                    // transport.
                    ConstructorInfo cinfo = machineType.GetConstructor(new Type[] { typeof(ITransport) });
                    if (cinfo != null)
                    {
                        ITransport transport = data.Transport.CreateTransport();
                        if (transport != null)
                        {
                            machine = (Machine)cinfo.Invoke(new object[] { transport });
                        }
                    }
                    else
                    {
                        cinfo = machineType.GetConstructor(Type.EmptyTypes);
                        if (cinfo != null)
                        {
                            machine = (Machine)cinfo.Invoke(new object[] { });
                        }
                    }
                }

                if (machine != null)
                {
                    // Setting Port after construction overrides any port read from the transport
                    // and pushes data.Port into a SourceMasterSerialPort.
                    machine.Port = data.Port;
                    machine.Name = data.Name;
                    machine.FrameRate = data.FrameRate;
                }
                return machine;
            }
            catch (Exception ex)
            {
                // Any failure in reflection, transport creation or the constructor returns null
                // rather than throwing.
                TraceQueue.Trace("Failed to create machine: " + ex.Message, TracingLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// Runs before the first use of Machine, so loadedMachines is filled before GetMachineList
        /// or Create read it.
        /// </summary>
        static Machine()
        {
            loadMachineList();
        }

        /// <summary>
        /// Forces the MachineControl library to reload the list of VISTA enabled machines available for Create
        /// </summary>
        public static void Refresh()
        {
            // Entries are never removed, so a refresh only adds types whose names are not yet
            // present.
            loadMachineList();
        }

        private static void loadMachineList()
        {
            if (loadedMachines == null)
                loadedMachines = new SortedList<string, Type>();

            Assembly asm = Assembly.GetExecutingAssembly();
            string typeName = String.Empty;
            foreach (Type type in asm.GetTypes())
            {
                try
                {
                    typeName = type.Name;
                    // Only concrete types are kept. GetInterfaces includes inherited interfaces,
                    // so every concrete Machine subclass matches IMachine.
                    if (type.IsAbstract || type.IsInterface)
                        continue;

                    foreach (Type iface in type.GetInterfaces())
                    {
                        if (iface.Equals(typeof(IMachine)))
                        {
                            // Two types with the same name in different namespaces collide, and
                            // the first one found is kept.
                            if (!loadedMachines.ContainsKey(type.Name))
                                loadedMachines.Add(type.Name, type);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one type is traced and the scan continues with the next type.
                    TraceQueue.Trace("Failure in load machine type function" + typeName + ": " + ex.Message, TracingLevel.Error);
                }
            }
        }
        #endregion

        #region Constructors

        protected Machine(ITransport transport)
        {
            this.transport = transport;
            // The port number is cached for error messages and for the Port property.
            if (transport is SourceMasterSerialPort)
            {
                this.port = ((SourceMasterSerialPort)transport).Port;
            }
        }

        #endregion

        #region ISerialCommand Members

        /// <summary>
        /// Startup and Shutdown forward to the transport and do nothing when it is null.
        /// </summary>
        public virtual void Startup()
        {
            if (transport != null)
            {
                transport.Startup();
            }
        }

        public virtual void Shutdown()
        {
            if (transport != null)
            {
                transport.Shutdown();
            }
        }

        /// <summary>
        /// Sends one command to several machines, grouping those that can share a multicast
        /// transport so each group gets a single frame. For example, machines A and B of the same
        /// type on the same multicast transport type, plus C on another transport, give groups [A,
        /// B] and [C]: A sends once to both ports and C sends alone. Command results are discarded.
        /// </summary>
        public static void SyncCommand(Machine[] Machines, MachineCommand Command, TimeCode Timecode)
        {
            if (Machines == null) { return; }

            List<List<Machine>> sortedMachines = sortMachinesForSyncCommand(Machines);

            foreach (List<Machine> list in sortedMachines)
            {
                if (list == null || list.Count == 0) { continue; }

                Machine firstMachine = list[0];

                try
                {
                    if (list.Count == 1)
                    {
                        // A lone machine sends normally; its multicast fields are cleared in case
                        // a previous group left them set.
                        firstMachine.multicastMode = false;
                        firstMachine.multicastPorts = null;
                    }
                    else
                    {
                        firstMachine.multicastMode = true;
                        // The first machine sends on behalf of the group, addressed to every
                        // member's transport including its own; the sequence is lazy and is
                        // enumerated when the command runs.
                        firstMachine.multicastPorts = list.Select(machine => machine.transport as IMulticastTransport);
                    }

                    switch (Command)
                    {
                        case MachineCommand.CueTo:
                            // CueTo needs a target, so a null Timecode sends nothing to this
                            // group.
                            if (Timecode != null)
                            {
                                firstMachine.CueTo(Timecode);
                            }
                            break;

                        case MachineCommand.Eject:
                            firstMachine.Eject();
                            break;

                        case MachineCommand.FastForward:
                            firstMachine.FastForward();
                            break;

                        case MachineCommand.Play:
                            firstMachine.Play();
                            break;

                        case MachineCommand.Rewind:
                            firstMachine.Rewind();
                            break;

                        case MachineCommand.Still:
                            firstMachine.Still();
                            break;

                        case MachineCommand.Stop:
                            firstMachine.Stop();
                            break;

                        default:
                            break;
                    }

                }
                finally
                {
                    // Multicast mode ends even if the command throws, so later direct commands on
                    // this machine go only to its own transport. The exception itself is not
                    // caught here and stops the remaining groups.
                    firstMachine.multicastMode = false;
                }


            }
        }

        /// <summary>
        /// Builds groups in input order. A machine with a multicast transport joins the first group
        /// whose leading machine has the same machine type and the same transport type. Otherwise,
        /// and always for a non-multicast transport, it starts its own group. Elements must be
        /// non-null.
        /// </summary>
        private static List<List<Machine>> sortMachinesForSyncCommand(Machine[] Machines)
        {
            List<List<Machine>> sortedMachines = new List<List<Machine>>();

            for (int i = 0; i < Machines.Length; i++)
            {
                Machine machine = Machines[i];

                if (machine.transport is IMulticastTransport)
                {
                    Type transportType = machine.transport.GetType();
                    Type machineType = machine.GetType();

                    List<Machine> matchingMachines = sortedMachines.FirstOrDefault
                    (
                        list =>
                        {
                            // Comparing exact runtime types keeps each group to one protocol and
                            // one transport kind, so a single frame suits every member.
                            return machineType.Equals(list[0].GetType())
                                && list[0].transport != null
                                && transportType.Equals(list[0].transport.GetType());
                        }
                    );

                    if (matchingMachines != null)
                    {
                        matchingMachines.Add(machine);
                        continue;
                    }
                }

                sortedMachines.Add(new List<Machine>() { machine });
            }

            return sortedMachines;
        }

        #endregion ISerialCommand Members

    }
}
