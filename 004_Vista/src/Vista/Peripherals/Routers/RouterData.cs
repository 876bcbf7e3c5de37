using System;
using System.Collections.Generic;
using FenvoRix;
using Vista.Runtime.Serialization;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// The settings of one router as they are stored, staged and handed to clients: the driver
    /// (RouterType, the class name of the RouterBase derivative), its transport and address, its
    /// size, the level for level-controlled routers, the output patch (where each output goes
    /// downstream) and the current crosspoints (which input each output shows).
    /// RouterHAL creates the live router from it and builds it back from a live router.
    /// </summary>
    [Serializable]
    public class RouterData
    {
        private int outputs = 1;
        private List<int> crosspoints = new List<int>(new int[1]);
        private SortedList<int, RouterPatch> patch = new SortedList<int, RouterPatch>();

        public RouterData()
        {
            ID = -1;
            Name = string.Empty;
            RouterType = typeof(Virtual).Name;
            TransportType = string.Empty;
            IPAddress = string.Empty;
            Inputs = 1;
            ConnectorType = InputConnector.Unknown;
        }

        /// <summary>
        /// The data of a live router kept by the RouterHAL under the given ID.
        /// </summary>
        public RouterData(int id, RouterBase router)
            : this()
        {
            ID = id;
            if (router == null)
                return;

            RouterType = router.GetType().Name;
            Name = router.Name;
            TransportType = router.TransportType;
            ConnectorType = router.ConnectorType;
            Inputs = router.Inputs;
            Outputs = router.Outputs;

            Stackable = router.Stackable;
            SerialRouter = router is SerialRouterBase;
            IPRouter = router is IPRouter;
            LevelControlledRouter = router is ILevelControlledRouter;

            if (router is SerialRouterBase)
                Port = ((SerialRouterBase)router).Port;
            IPRouter ipRouter = router as IPRouter;
            if (ipRouter != null)
            {
                IPAddress = ipRouter.RemoteIP;
                PortConfigurable = ipRouter.RemotePortUserDefinable;
                if (router is SpyderRouter)
                    Port = ((SpyderRouter)router).Port;
                else
                    Port = ipRouter.RemotePort;
            }
            ILevelControlledRouter levelRouter = router as ILevelControlledRouter;
            if (levelRouter != null)
            {
                ControlLevel = levelRouter.ControlLevel;
                LevelCount = levelRouter.LevelCount;
            }

            if (router.Patch != null)
            {
                foreach (KeyValuePair<int, RouterPatch> entry in router.Patch)
                    patch[entry.Key] = entry.Value == null ? null : new RouterPatch(entry.Value);
            }

            short[] liveCrosspoints = router.Crosspoints;
            if (liveCrosspoints != null)
            {
                for (int output = 0; output < crosspoints.Count && output < liveCrosspoints.Length; output++)
                    crosspoints[output] = liveCrosspoints[output];
            }
        }

        /// <summary>A router of the given driver class with that many inputs and outputs.</summary>
        public RouterData(int id, int inputs, int outputs, string routerType)
            : this()
        {
            ID = id;
            Inputs = inputs;
            Outputs = outputs;
            RouterType = routerType;
        }

        public RouterData(RouterData copyFrom)
            : this()
        {
            CopyFrom(copyFrom);
        }

        public int ID { get; set; }
        public string Name { get; set; }
        /// <summary>Class name of the router driver (see RouterBase.GetRouterList).</summary>
        public string RouterType { get; set; }
        public string TransportType { get; set; }
        public string IPAddress { get; set; }
        /// <summary>Serial port number, or the remote port of an IP router.</summary>
        public int Port { get; set; }
        public InputConnector ConnectorType { get; set; }
        /// <summary>Level a level-controlled router switches; the frame ID of an X20 internal crosspoint.</summary>
        public int ControlLevel { get; set; }
        public int LevelCount { get; set; }
        public int Inputs { get; set; }
        /// <summary>The driver talks over a serial port (Port is the port number).</summary>
        public bool SerialRouter { get; set; }
        /// <summary>The driver talks over IP (IPAddress and Port).</summary>
        public bool IPRouter { get; set; }
        /// <summary>The driver switches one level of a multi-level router (ControlLevel, LevelCount).</summary>
        public bool LevelControlledRouter { get; set; }
        /// <summary>The driver can collect several switches and send them at once.</summary>
        public bool Stackable { get; set; }
        /// <summary>True for an IP router whose remote port the user may set.</summary>
        public bool PortConfigurable { get; set; }

        /// <summary>
        /// Number of outputs; setting it resizes Crosspoints, keeping the routes of the outputs
        /// that remain.
        /// </summary>
        public int Outputs
        {
            get { return outputs; }
            set
            {
                outputs = Math.Max(0, value);
                if (crosspoints == null)
                    crosspoints = new List<int>();
                while (crosspoints.Count < outputs)
                    crosspoints.Add(0);
                if (crosspoints.Count > outputs)
                    crosspoints.RemoveRange(outputs, crosspoints.Count - outputs);
            }
        }

        /// <summary>
        /// Input currently routed to each output, indexed by output.
        /// </summary>
        [RegularXmlArray(typeof(int))]
        public List<int> Crosspoints
        {
            get { return crosspoints; }
            set
            {
                crosspoints = value == null ? new List<int>() : new List<int>(value);
                Outputs = outputs;
            }
        }

        /// <summary>
        /// Where each output goes: the downstream router and its input, keyed by output.
        /// A downstream router ID of -1 is the video input of the system, -2 its key input.
        /// </summary>
        [RegularXmlArray(typeof(RouterPatch), KeyType = typeof(int))]
        public SortedList<int, RouterPatch> Patch
        {
            get { return patch; }
            set { patch = value ?? new SortedList<int, RouterPatch>(); }
        }

        /// <summary>
        /// True for the internal crosspoint of an X20 frame, whose ControlLevel is the frame ID.
        /// </summary>
        public bool IsX20InternalCrosspoint()
        {
            return RouterType == typeof(Internal_Crosspoint).Name;
        }

        /// <summary>
        /// Patches an output to an input of a downstream router (-1 for the video input of the
        /// system, -2 for its key input).
        /// </summary>
        public void SetRouterOutputPatch(int output, int downstreamRouterID, int downstreamRouterInput)
        {
            RouterPatch outputPatch = new RouterPatch();
            outputPatch.RouterOutput = output;
            outputPatch.DownstreamRouterID = downstreamRouterID;
            outputPatch.DownstreamRouterInput = downstreamRouterInput;
            patch[output] = outputPatch;
        }

        /// <summary>
        /// Patches outputs 0 to count - 1 one-to-one onto inputs 0 to count - 1 of the downstream
        /// router.
        /// </summary>
        public void SetRouterOutputPatchUnity(int downstreamRouterID, int count)
        {
            for (int output = 0; output < count; output++)
                SetRouterOutputPatch(output, downstreamRouterID, output);
        }

        /// <summary>
        /// The lowest output patched to the given input of the downstream router, or -1.
        /// </summary>
        public int FindConnectedOutput(int downstreamRouterID, int downstreamRouterInput)
        {
            foreach (KeyValuePair<int, RouterPatch> entry in patch)
            {
                RouterPatch outputPatch = entry.Value;
                if (outputPatch != null &&
                    outputPatch.DownstreamRouterID == downstreamRouterID &&
                    outputPatch.DownstreamRouterInput == downstreamRouterInput)
                    return entry.Key;
            }
            return -1;
        }

        /// <summary>
        /// True when some output is patched to the given input of the downstream router.
        /// </summary>
        public bool IsPatchedTo(int downstreamRouterID, int downstreamRouterInput)
        {
            return FindConnectedOutput(downstreamRouterID, downstreamRouterInput) != -1;
        }

        /// <summary>
        /// The routers (and the system inputs -1 and -2) this router's outputs are patched to,
        /// each once, in output order.
        /// </summary>
        public List<int> GetDownstreamRouterIDs()
        {
            List<int> ids = new List<int>();
            foreach (RouterPatch outputPatch in patch.Values)
            {
                if (outputPatch != null && !ids.Contains(outputPatch.DownstreamRouterID))
                    ids.Add(outputPatch.DownstreamRouterID);
            }
            return ids;
        }

        /// <summary>
        /// Copies every setting, the patch and the crosspoints, including the ID.
        /// </summary>
        public void CopyFrom(RouterData source)
        {
            if (source == null || ReferenceEquals(source, this))
                return;

            ID = source.ID;
            Name = source.Name;
            RouterType = source.RouterType;
            TransportType = source.TransportType;
            IPAddress = source.IPAddress;
            Port = source.Port;
            ConnectorType = source.ConnectorType;
            ControlLevel = source.ControlLevel;
            LevelCount = source.LevelCount;
            Inputs = source.Inputs;
            SerialRouter = source.SerialRouter;
            IPRouter = source.IPRouter;
            LevelControlledRouter = source.LevelControlledRouter;
            Stackable = source.Stackable;
            PortConfigurable = source.PortConfigurable;
            Outputs = source.Outputs;
            Crosspoints = source.Crosspoints;

            patch = new SortedList<int, RouterPatch>();
            foreach (KeyValuePair<int, RouterPatch> entry in source.patch)
                patch[entry.Key] = entry.Value == null ? null : new RouterPatch(entry.Value);
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? RouterType + " (ID: " + ID + ")" : Name;
        }
    }
}
