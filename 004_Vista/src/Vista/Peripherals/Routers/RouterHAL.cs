using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Permissions;
using System.Threading;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;

namespace Vista.Peripherals.Routers
{
    /// <summary>
    /// The RouterHAL allows client applications to control multiple physical routers.  This is accomplished by
    /// controlling a list of physical routers (RouterBase) using a RouterID to specify which physical router you
    /// wish to control.  
    /// To build a fully functional RouterHal, you must first add routers by specifying the Type of Router 
    /// and a unique RouterID.  
    /// 
    /// RouterHal is built in a way that composition is used in place of inheritance. It may appear that the
    /// RouterHAL adds much less to the game than it should, but it provides quite a bit of functionality.  
    /// Developers are encouraged to add the additional functionality needed to the RouterHAL. (ie ClearRouter(),
    /// SetRouterView() etc...)
    /// </summary>
    public class RouterHAL
    {
        /// <summary>
        /// The physical routers that are currently installed, keyed by router ID.
        /// </summary>
        [RegularXmlSerializable(false)]
        protected SortedList<int, RouterBase> routers;

        /// <summary>
        /// Whether or not the HAL is running in virtual mode.
        /// </summary>
        protected bool isVirtual;

        /// <summary>
        /// Event handler sent when a physical router switch occurs.
        /// </summary>
        /// <param name="sender">RouterHAL that is switching.</param>
        /// <param name="routerID">Router ID of the router that switched.</param>
        /// <param name="output">Output that switched.</param>
        /// <param name="input">Input new input.</param>
        public event CrosspointChangedHandler PhysicalCrosspointSwitched;

        /// <summary>
        /// Notifies all suscribers of the OnCrosspointSwitched event.
        /// </summary>
        /// <param name="routerID">Router ID of the router that switched.</param>
        /// <param name="output">Output that switched.</param>
        /// <param name="input">Input new input.</param>
        protected void onPhysicalCrosspointSwitched(int routerID, int output, int input)
        {
            // A failure while mirroring the crosspoint into the staged data is only traced, so
            // subscribers are still notified even if the staged copy could not be updated.
            try
            {
                if (nonAppliedRouters != null &&
                    nonAppliedRouters.ContainsKey(routerID))
                {
                    RouterData nonAppliedRouter = nonAppliedRouters[routerID];
                    // Outputs bounds the staged Crosspoints array; an output at or past it is
                    // dropped silently rather than throwing.
                    if (nonAppliedRouter != null &&
                        output < nonAppliedRouter.Outputs)
                    {
                        nonAppliedRouter.Crosspoints[output] = input;
                    }
                }
            }
            catch (System.Exception e)
            {
                TraceQueue.Trace("Exception updating non-applied router crosspoint: " + e.Message, TracingLevel.Warning, this);
            }
            // Testing for subscribers first avoids invoking a null delegate when nobody has
            // attached.
            if (PhysicalCrosspointSwitched != null)
            {
                this.PhysicalCrosspointSwitched(this, routerID, output, input);
            }
        }

        /// <summary>
        /// Used to contain the SortedList of externally set nonApplied routers.
        /// </summary>
        private SortedList<int, RouterData> nonAppliedRouters = new SortedList<int, RouterData>();

        /// <summary>
        /// Whether an output is switched even if the crosspoint is already set.
        /// </summary>
        protected bool switchRouterWhenCrosspointAlreadySet = true;

        /// <summary>
        /// This collection contains a list of available routers.  A unique Integer ID will be created for each
        /// router. This allows the application to use any known ID number to control which physical router should
        /// be controlled.
        /// NOTE: the ID's do not have to be in any particular order (1, 2, 3, etc) however, they do have to be unique.
        /// </summary>
        [RegularXmlArray(typeof(RouterData), typeof(int))]
        public SortedList<int, RouterData> Routers
        {
            // The serialized router list is the staged data, not the live routers; after any add,
            // remove or clear it is rebuilt from the live routers, so values assigned here only
            // take effect at the next Startup.
            get { return nonAppliedRouters; }
            set { nonAppliedRouters = value; }
        }
        /// <summary>
        /// Gets whether or not the RouterHAL is running in virtual mode.  Virtual mode ignores and crosspoint changes
        /// and never actually sends the commands to the router, but allows the PhysicalCrosspointSwitched to occur.
        /// </summary>
        [RegularXmlSerializable(false)]
        public bool Virtual
        {
            get { return isVirtual; }
        }

        /// <summary>
        /// The RouterHAL will not switch an output if it has the same crosspoint.  This increases performance.
        /// This property forces the RouterHAL to switch an output even if the crosspoint is already set.
        /// Warning: Switching an output will cause the physical router to blink on the front panel if the
        ///          output is already set.  It is not recommended for the software to actually issue commands
        ///          that switch a crosspoint to the same value it is already set too.
        /// </summary>
        [RegularXmlSerializable(false)]
        public bool SwitchRouterWhenCrosspointAlreadySet
        {
            get { return switchRouterWhenCrosspointAlreadySet; }
            set { switchRouterWhenCrosspointAlreadySet = value; }
        }

        /// <summary>
        /// Creates an empty RouterHAL.
        /// </summary>
        public RouterHAL()
        {
            routers = new SortedList<int, RouterBase>();
        }

        /// <summary>
        /// Starts the HAL in virtual mode.
        /// </summary>
        /// <returns>Returns "True" if startup succeeded.</returns>
        public bool Startup()
        {
            return Startup(true);
        }

        /// <summary>
        /// Shuts down any running routers, creates the staged routers and queries their outputs in the background.
        /// </summary>
        /// <param name="virtualHal">Whether the HAL should run in virtual mode.</param>
        /// <returns>Returns "True" if startup succeeded.</returns>
        public bool Startup(bool virtualHal)
        {
            try
            {
                // Shutting down first empties the live list, so Startup can be called repeatedly
                // without routers being left over from a previous run.
                this.Shutdown();
                // isVirtual must be set before AddRouters, because each new router is started with
                // this flag.
                isVirtual = virtualHal;
                if (nonAppliedRouters != null && nonAppliedRouters.Count > 0)
                {
                    // A copy is taken because AddRouters rebuilds nonAppliedRouters while it
                    // iterates the staged values.
                    List<RouterData> stagedRouters = new List<RouterData>(nonAppliedRouters.Values);
                    this.AddRouters(stagedRouters.ToArray());
                }

                // Querying runs on a pool thread so Startup returns without waiting for the
                // devices to answer; a true return says nothing about whether the queries
                // succeeded.
                ThreadPool.QueueUserWorkItem(delegate(object state)
                {
                    RouterData[] currentRouters = this.GetRouters();
                    if (currentRouters != null)
                    {
                        foreach (RouterData routerData in currentRouters)
                        {
                            if (routerData != null)
                                this.QueryOutputs(routerData.ID);
                        }
                    }
                });
                return true;
            }
            catch (System.Exception e)
            {
                TraceQueue.Trace("Failed to startup routerHAL: " + e.Message, TracingLevel.Warning, this);
                return false;
            }
        }

        /// <summary>
        /// Shuts down and removes all installed routers.
        /// </summary>
        public void Shutdown()
        {
            // Each router is shut down before the list is cleared so no device connection is left
            // open once its router is forgotten.
            foreach (RouterBase router in routers.Values)
            {
                if (router != null)
                    router.Shutdown();
            }
            routers.Clear();
        }

        /// <summary>
        /// This method sends all crosspoints of a salvo to its router as one stack.
        /// </summary>
        /// <param name="salvo">Salvo containing the router ID and the output to input mappings.</param>
        public void SetSalvoStatus(RouterSalvo salvo)
        {
            if (salvo == null)
                return;
            RouterBase router = this.GetRouter(salvo.RouterID);
            if (router == null)
                return;

            try
            {
                // Stacking starts before the loop so the salvo's crosspoints are collected and
                // sent together, and the finally block sends the stack even if one crosspoint
                // throws part-way through.
                router.StartStacking();
                for (int oindex = 0; oindex < salvo.Salvos.Count; oindex++)
                {
                    // Salvos is walked by index and its keys are cast to int, so both its keys and
                    // its values must be ints or the cast throws and the rest of the salvo is
                    // skipped.
                    int output = (int)salvo.Salvos.GetKey(oindex);
                    int input = (int)salvo.Salvos[output];
                    this.SetOutputStatus(salvo.RouterID, output, input);
                }
            }
            catch (System.Exception e)
            {
                TraceQueue.Trace("Exception sending router salvo: " + e.Message, TracingLevel.Warning, this);
            }
            finally
            {
                router.SendStack();
            }
        }

        /// <summary>
        /// This method sets the crosspoint to make the connection requested
        /// </summary>
        /// <param name="id">Router ID of the physical router you are addressing.</param>
        /// <param name="output">Physical output (zero base index)</param>
        /// <param name="input">Physical input (zero base index)</param>
        public void SetOutputStatus(int id, int output, int input)
        {
            try
            {
                if (routers != null &&
                    routers.ContainsKey(id))
                {
                    RouterBase routerBase = routers[id];

                    if (routerBase != null)
                    {
                        // Do we want to set the crosspoint again if it has already been set?
                        if (!SwitchRouterWhenCrosspointAlreadySet &&
                            routerBase.GetOutput(output) == input &&
                            !this.GetRouterData(id).IsX20InternalCrosspoint())
                        {
                            return;
                        }

                        // Outputs and inputs are zero based, so the trace adds one to show
                        // front-panel numbering; for example, output 0 to input 3 is logged as Out
                        // 1 to In 4.
                        TraceQueue.Trace(String.Format("Switching {0} (ID: {1}) Out {2} to In {3}",
                            routerBase.Name, id, output + 1, input + 1), TracingLevel.Information, this);
                        routerBase.SetOutput(output, input);
                        // The event is raised directly after SetOutput, so it fires in virtual
                        // mode as well, and it may fire a second time if the router also raises
                        // OutputChanged.
                        onPhysicalCrosspointSwitched(id, output, input);
                    }
                    else
                    {
                        TraceQueue.Trace("RouterBase " + id + " is not present", TracingLevel.Error);
                    }
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception in SetOutputStatus: " + e.Message, TracingLevel.Error, this);
            }
        }

        /// <summary>
        /// This method reads the status of a crosspoint from the physical router.
        /// </summary>
        /// <param name="id">Router ID of the physical router you are addressing.</param>
        /// <param name="output">Physical output (zero base index)</param>
        /// <returns>Returns physical input number (matrix row) at output number (matrix col)</returns>
        public int GetOutputStatus(int id, int output)
        {
            if (routers != null && routers.ContainsKey(id))
            {
                RouterBase routerBase = routers[id];
                if (routerBase != null)
                {
                    return routerBase.GetOutput(output);
                }
            }
            // -1 means an unknown router ID or an empty slot, never a real input.
            return -1;
        }

        /// <summary>
        /// This method sends the Query command to the specified router.
        /// </summary>
        /// <returns>Returns "True" if query succeeded.</returns>
        public bool QueryOutputs(int routerID)
        {
            try
            {
                if (routers != null && routers.ContainsKey(routerID))
                {
                    RouterBase routerBase = routers[routerID];

                    // In virtual mode, checking that the ID exists is enough to report success;
                    // the device is never queried.
                    if (isVirtual)
                        return true;

                    return routerBase.QueryDevice();
                }
            }
            catch (System.Exception e)
            {
                TraceQueue.Trace("Exception querying outputs: " + e.Message, TracingLevel.Warning, this);
            }

            return false;
        }

        /// <summary>
        /// This method sends the Query command to the specified router.
        /// </summary>
        /// <param name="routerID">ID of the router to query.</param>
        /// <param name="outputID">ID of the output to query.</param>
        /// <returns>Returns "True" if query succeeded.</returns>
        public bool QueryOutput(int routerID, int outputID)
        {
            try
            {
                if (routers != null && routers.ContainsKey(routerID))
                {
                    RouterBase routerBase = routers[routerID];

                    if (isVirtual)
                        return true;

                    return routerBase.QueryOutput(outputID);
                }
            }
            catch (System.Exception e)
            {
                TraceQueue.Trace("Exception querying output: " + e.Message, TracingLevel.Warning, this);
            }
            return false;
        }

        /// <summary>
        /// This method will retun an array of output to input mappings.
        /// </summary>
        /// <param name="routerID">Router ID of the physical router you are addressing.</param>
        /// <returns>Returns an array of integers.  Index corresponds to physical output on router and the 
        /// number at the index corresponds to the physical input</returns>
        public int[] GetOutputs(int routerID)
        {
            if (routers != null &&
                routers.ContainsKey(routerID))
            {
                RouterBase routerBase = routers[routerID];
                // Unlike GetOutputStatus, this does not check for a null router stored at the ID.
                return routerBase.GetOutputs();
            }
            return null;
        }

        /// <summary>
        /// This method will set the physical router to "Stack" up all crosspoints.
        /// The stacking concept is used when a router supports stacking and the application will need to set many
        /// crosspoints.
        /// </summary>
        /// <param name="id">ID of physical router to perform StartStacking on.</param>
        public void StartStacking(int id)
        {
            // The indexer throws for an ID that was never added; unlike SetOutputStatus, this is
            // not caught.
            RouterBase routerBase = routers[id];
            if (routerBase != null && routerBase.Stackable == true)
                ((IStackingRouter)routerBase).StartStacking();
        }

        /// <summary>
        /// This method will send the stack to the router.
        /// </summary>
        /// <param name="id">ID of the physical router to perform SendStack on.</param>
        public void SendStack(int id)
        {
            RouterBase routerBase = routers[id];
            if (routerBase != null && routerBase.Stackable == true)
                ((IStackingRouter)routerBase).SendStack();
        }

        /// <summary>
        /// This method will get a router that has had its data set.  This router may not have even been created
        /// yet but was only staged with the following data to create it later at startup.
        /// </summary>
        /// <param name="id">Id of the router to set.</param>
        /// <returns>Returns 'null' if a router has not been staged with the id specified.</returns>
        public RouterData GetRouterData(int id)
        {
            if (nonAppliedRouters == null || !nonAppliedRouters.ContainsKey(id))
                return null;

            return this.nonAppliedRouters[id];
        }

		/// <summary>
		/// This method will return the routers for the specified application
		/// </summary>
		public RouterData[] GetRouters()
		{
            // The result is built from the live routers, so startup queries only reach routers
            // that were actually created.
            if (nonAppliedRouters == null)
				return new RouterData[0];

            int count = this.routers.Count;
            RouterData[] routerArray = new RouterData[count];
            for (int index = 0; index < count; index++)
            {
                routerArray[index] = new RouterData(this.routers.Keys[index], this.routers.Values[index]);
            }
            return routerArray;
		}

        private RouterData[] generateRouterDataList()
        {
            if (routers == null)
                return new RouterData[0];

            int numRouters = this.routers.Count;
            RouterData[] routersData = new RouterData[numRouters];
            for (int index = 0; index < numRouters; index++)
            {
                int key = this.routers.Keys[index];
                routersData[index] = new RouterData(key, routers[key]);
            }
            return routersData;
        }

        // provide a new node id that is guaranteed to be unique at the present moment
        private int getUniqueRouterID()
        {
            bool foundValue;
            int nextInt = 0;
            for (; ; )
            {
                foundValue = false;
                for (int i = 0; i < this.routers.Count + 1; i++) 
                {
                    foreach (int key in this.routers.Keys)
                    {
                        if (key == nextInt)
                        {
                            foundValue = true;
                            break;
                        }
                    }
                }
                
                // if we found the next number free then break
                if (!foundValue)
                    break;

                // increment nextInt
                nextInt++;
            }
            return nextInt;
        }

        public bool SetRouters(IEnumerable<RouterData> routers)
        {
            if (routers == null)
                return false;

            this.ClearRouters();
            // The caller's sequence is copied before the live routers are replaced, so a lazy
            // enumerable is read only once.
            List<RouterData> newRouters = new List<RouterData>(routers);
            return this.AddRouters(newRouters.ToArray());
        }
        
        /// <summary>
        /// This method allows the application to add a group of routers in one application.
        /// For software gaming, this method is prefered.
        /// </summary>
        /// <param name="Routers">Array of RouterData objects containing </param>
        /// <returns></returns>
        public bool AddRouters(params RouterData[] Routers)
        {
            if (Routers == null || this.routers == null)
                return false;

            bool success = true;
            foreach (RouterData routerData in Routers)
            {
                try
                {
                    // -1 means "assign one"; the chosen ID is written back into the caller's
                    // RouterData.
                    if (routerData.ID == -1)
                        routerData.ID = this.getUniqueRouterID();

                    // addRouter replaces any router already at this ID, so a duplicate ID in the
                    // batch leaves only the last router.
                    if (this.addRouter(routerData.ID, routerData.RouterType) == true)
                    {
                        // Setup the new router
                        RouterBase newRouter = routers[routerData.ID];
                        // General
                        newRouter.Name = routerData.Name;
                        // Inputs and outputs are then clamped to the range 1 to 2048; for example,
                        // a value of 0 becomes 1 and a value of 5000 becomes 2048.
                        newRouter.ConnectorType = routerData.ConnectorType;
                        newRouter.TransportType = routerData.TransportType;

                        // Inputs
                        if (routerData.Inputs < 1)
                            newRouter.Inputs = 1;
                        else if (routerData.Inputs > 2048)
                            newRouter.Inputs = 2048;
                        else
                            newRouter.Inputs = routerData.Inputs;

                        // Outputs
                        if (routerData.Outputs < 1)
                            newRouter.Outputs = 1;
                        else if (routerData.Outputs > 2048)
                            newRouter.Outputs = 2048;
                        else
                            newRouter.Outputs = routerData.Outputs;

                        // IP and serial port
                        if (newRouter is SerialRouterBase)
                            ((SerialRouterBase)newRouter).Port = routerData.Port;
                        // IP routers take the address and remote port only when the type allows
                        // them to be user defined; a Spyder router also gets Port, whatever that
                        // setting says.
                        if (newRouter is IPRouter)
                        {
                            IPRouter ipRouter = (IPRouter)newRouter;
                            if (ipRouter.RemoteIPUserDefinable)
                                ipRouter.RemoteIP = routerData.IPAddress;
                            if (ipRouter.RemotePortUserDefinable)
                                ipRouter.RemotePort = routerData.Port;
                            if (newRouter is SpyderRouter) // note: Spyder always uses this one property
                                ((SpyderRouter)newRouter).Port = routerData.Port;
                        }

                        // more optional stuff for leveled routers
                        if (newRouter is ILevelControlledRouter)
                        {
                            ((ILevelControlledRouter)newRouter).ControlLevel = routerData.ControlLevel;
                            ((ILevelControlledRouter)newRouter).LevelCount = routerData.LevelCount;
                        }

                        // Crosspoints and Patch
                        newRouter.Patch = new SortedList<int, RouterPatch>(routerData.Patch);

                        // Each router is started only once it is fully configured, with the HAL's
                        // current virtual flag.
                        newRouter.Startup(this.isVirtual);
                    }
                    else
                    {
                        TraceQueue.Trace("Failed to create router from RouterData.", TracingLevel.Warning, this);
                        // A failure on one router does not stop the batch; the rest are still
                        // added and the method returns false.
                        success = false;
                    }
                }
                catch (System.Exception e)
                {
                    TraceQueue.Trace("Failed to add router from RouterData: " + e.Message, TracingLevel.Warning, this);
                    success = false;
                }
            }
            // The staged list is rebuilt from the live routers once the batch finishes, so failed
            // entries drop out of Routers.
            this.updateNonAppliedRouters();
            return success;
        }
        /// <summary>
        /// This method checkes and tells the HAL user if a certain router is present.
        /// </summary>
        /// <param name="ID">The router ID of the router to check</param>
        /// <returns>Returns true if the router exists at that ID</returns>
        public bool RouterExists(int ID)
        {
            return this.routers.ContainsKey(ID);
        }

        /// <summary>
        /// This method adds a virtual router with the given name to the HAL object.
        /// </summary>
        /// <param name="id">The router ID of the router to add</param>
        /// <param name="routerName">The name of the router to add</param>
        /// <returns>Returns "True" if router was successfully added.</returns>
        /// <remarks>If a router already exists at that ID, it will be removed then replaced with the new router</remarks>
        public bool AddRouter(int id, string routerName)
        {
            RouterData newRouterData = new RouterData();
            newRouterData.Name = routerName;
            newRouterData.ID = id;
            newRouterData.RouterType = "Virtual";
            RouterData[] _routersDataList = new RouterData[] { newRouterData };
            return AddRouters(_routersDataList);
        }
        
        /// <summary>
        /// This method adds a certain router to the HAL object.
        /// </summary>
        /// <param name="ID">The router ID of the router to add</param>
        /// <param name="RouterName">The router type of the router to add</param>
        /// <returns>Returns "True" if router was successfully added.</returns>
        /// <remarks>If a router already exists at that ID, it will be removed then replaced with the new router</remarks>
        protected bool addRouter(int ID, String RouterName)
        {
            if (ID == -1)
                ID = this.getUniqueRouterID();

            RouterBase newRouter = RouterBase.Create(RouterName);
            if (newRouter != null)
            {
                TraceQueue.Trace("Adding " + RouterName.ToString() + " on ID " + ID.ToString(), TracingLevel.Information);
                // Removing first shuts down and unhooks any router at this ID, so Add cannot throw
                // on a duplicate key.
                this.RemoveRouter(ID);
                // The handler is attached before the router is registered, so changes the device
                // reports are mapped back to their ID.
                newRouter.OutputChanged += new RouterBase.RouterEventHandler(router_OutputChanged);
                this.routers.Add(ID, newRouter);
                updateNonAppliedRouters();
                return true;
            }
            updateNonAppliedRouters();
            return false;
        }

        /// <summary>
        /// Handles output changed events from RouterBase objects.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void router_OutputChanged(object sender, RouterEventArgs e)
        {
            RouterBase routerBase = sender as RouterBase;
            // Events from a router that has since been removed are ignored, because it is no
            // longer in the list.
            if (routerBase != null && routers.ContainsValue(routerBase))
            {
                // The ID is found by reverse lookup, which takes linear time in the number of
                // routers.
                int index = routers.IndexOfValue(routerBase);
                int id = routers.Keys[index];
                this.onPhysicalCrosspointSwitched(id, e.Output, e.Input);
            }
        }

        /// <summary>
        /// Clears all the routers from the HAL.  It will not cause the system to shut down.
        /// </summary>
        public void ClearRouters()
        {
            if(routers != null)
            {
                foreach(RouterBase router in routers.Values)
                {
                    if(router != null)
                        router.Shutdown();
                }
                routers.Clear();
            }
            this.updateNonAppliedRouters();
        }
        
        /// <summary>
        /// This method removes a certain router from the HAL object.
        /// </summary>
        /// <param name="id">The router ID of the router to add</param>
        public void RemoveRouter(int id)
        {
            if (this.routers.ContainsKey(id))
            {
                RouterBase newRouter = routers[id];
                // The router is removed from the list before Shutdown, so any output events raised
                // during shutdown are ignored.
                this.routers.Remove(id);
                if (newRouter != null)
                {
                    TraceQueue.Trace("Shutting down and removing router " + newRouter.Name + " on ID " + id, TracingLevel.Information, this);
                    newRouter.OutputChanged -= new RouterBase.RouterEventHandler(router_OutputChanged);
                    newRouter.Shutdown();
                    newRouter = null;
                }
            }
            this.updateNonAppliedRouters();
        }

        /// <summary>
        /// This method searches the installed router list to find the router with the specified RouterID.
        /// </summary>
        /// <param name="id">The router ID of the router to return</param>
        /// <returns>Returns RouterBase derived object</returns>
        /// <remarks>Public so GUI client application can create the router from the RouterType string and then set the view</remarks>
        public RouterBase GetRouter(int id)
        {
            if (this.routers.ContainsKey(id))
                return routers[id];
            return null;
        }
        /// <summary>
        /// Returns the list of available routers that are usable on this system.
        /// </summary>
        /// <returns></returns>
        public String[] GetRouterTypes()
        {
            return RouterBase.GetRouterList();
        }

        /// <summary>
        /// Returns the router type of the router that was added with a certain ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public String GetRouterType(int ID)
        {
            if (RouterExists(ID))
                return routers[ID].GetType().Name;
            else
                return null;
        }

        /// <summary>
        /// Returns the number of routers that are current implemented in the HAL.
        /// </summary>
        /// <returns></returns>
        public int GetRouterCount()
        {
            if (routers == null) return 0;
            return routers.Count;
        }

        /// <summary>
        /// Useful for changing a property from a string to another type.  Example: RouterID is defined  
        /// in the config as a string but needs to be an integer.
        /// </summary>
        /// <param name="OrigonalValue"></param>
        /// <param name="DesiredType"></param>
        /// <returns></returns>
        protected object formatToFitType(Object OrigonalValue, Type DesiredType)
        {
            // Only Int16, Int32, Int64 and String are converted; Parse throws on malformed text
            // and any other type throws.
            if (DesiredType == typeof(Int32))
                return Int32.Parse(OrigonalValue.ToString());
            else if (DesiredType == typeof(Int16))
                return Int16.Parse(OrigonalValue.ToString());
            else if (DesiredType == typeof(Int64))
                return Int64.Parse(OrigonalValue.ToString());
            else if (DesiredType == typeof(String))
                return OrigonalValue.ToString();
            else
                throw new Exception("No matching filter found to convert property to desired type");
        }

        /// <summary>
        /// Staged data is replaced wholesale by a snapshot of the live routers, so any staged entry
        /// with no live router is lost.
        /// </summary>
        private void updateNonAppliedRouters()
        {
            if (this.nonAppliedRouters == null)
                nonAppliedRouters = new SortedList<int, RouterData>();

            // First remove all unbound routers
            this.nonAppliedRouters.Clear();
            RouterData[] appliedRouters = this.generateRouterDataList();
            foreach(RouterData router in appliedRouters)
            {
                nonAppliedRouters.Add(router.ID, router);
            }
        }
    }
}
