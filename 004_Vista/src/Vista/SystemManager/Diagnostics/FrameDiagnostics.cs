/*
 * Collects the diagnostic data objects for the modules of one frame, and starts, runs, resets and
 * summarizes them together. A subclass fills Modules in collectModules. Startup then starts each
 * module so that it builds its tests, and Shutdown stops them and empties the list. Statuses are
 * merged per diagnostic type across modules, keeping the largest, and OverallStatus reduces that
 * to a single value.
 */
namespace Vista.SystemManager.Diagnostics
{
	// System.
    using System;
   	// System.

    // System.Collections.Generic.
    using System.Collections.Generic;
    // System.Collections.Generic.

 
	/// <summary>
	/// 
	/// </summary>
    [Serializable]
	public abstract class FrameDiagnostics
	{
		#region Attributes

		#region Protected

		/// <summary>
		/// 
		/// </summary>
		protected int frameID;

		#endregion // Protected

		#endregion // Attributes

		#region Properties

		#region Public

		/// <summary>
		/// 
		/// </summary>
		public int FrameID
		{
			get
			{
				return frameID;
			}
		}

		/// <summary>
		/// 
		/// </summary>
        public List<ModuleDiagnosticData> Modules { get; private set; }

		/// <summary>
		/// 
		/// </summary>
		public DiagnosticStatus OverallStatus
		{
			get
			{
				// Starts at NotRun and keeps the largest status value across all merged types, so
				// with no modules or no statuses the result is NotRun.
				DiagnosticStatus retVal = DiagnosticStatus.NotRun;
                SortedList<DiagnosticType, DiagnosticStatus> status = this.GetCurrentStatus();
                
				foreach (DiagnosticStatus stat in status.Values)
				{
					if (stat > retVal)
					{
						retVal = stat;
					}
				}

				return retVal;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public int ModuleCount
		{
			get
			{
				if (Modules != null)
				{
					return Modules.Count;
				}

				return 0;
			}
		}

		#endregion // Public

		#endregion // Properties

		#region Methods

		#region Public

		#region Constructors

		/// <summary>
		/// 
		/// </summary>
		public FrameDiagnostics(int frameID)
		{
			this.frameID = frameID;
            // The setter is private and only called here, so Modules is a non-null list from
            // construction on.
            Modules = new List<ModuleDiagnosticData>();
		}

		#endregion // Constructors

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sys"></param>
		/// <returns></returns>
		public bool Startup(SystemMgr sys)
		{
			// Shutting down first means a second Startup does not leave earlier modules running or
			// listed twice.
			this.Shutdown();

			if (sys == null || sys.HAL == null)
			{
				return false;
			}

			if (!this.collectModules(sys))
			{
				// Whatever collectModules managed to add is stopped and cleared again, so a failed
				// Startup leaves an empty list.
				this.Shutdown();
				return false;
			}

			foreach (ModuleDiagnosticData data in Modules)
			{
				// Each module builds its test list here; until then its UpdateStatus returns
				// false.
				data.Startup();
			}

			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		public void Shutdown()
		{
			if (Modules != null)
			{
				foreach (ModuleDiagnosticData data in Modules)
				{
					data.Shutdown();
				}

				// Clear keeps the same list instance, so Modules stays non-null after Shutdown.
				Modules.Clear();
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sys"></param>
		/// <returns></returns>
		public bool ResetErrorCounters(SystemMgr sys)
		{
			if (sys == null || Modules == null)
			{
				return false;
			}

			bool retVal = true;

			// Every module is reset even after one fails; the result is false if any of them
			// failed.
			foreach (ModuleDiagnosticData data in Modules)
			{
				if (!data.ResetErrorCounters(sys))
				{
					retVal = false;
				}
			}

			return retVal;
		}


		/// <summary>
		/// Updates all diagnostic data registered in the diagnostics container.
		/// </summary>
		/// <returns>Returns a value indicating whether or not the status was successfully updated.</returns>
		public bool UpdateAllModules(SystemMgr sys)
		{
			if (sys == null || Modules == null)
			{
				return false;
			}

			bool retVal = true;

			foreach (ModuleDiagnosticData data in Modules)
			{
                // All modules run with RunMode.Both, while UpdateSingleModule uses RealTime. With
                // no modules collected, the loop does nothing and the method returns true.
                if (!data.UpdateStatus(sys, RunMode.Both))
				{
					retVal = false;
				}
			}

			return retVal;
		}



		/// <summary>
		/// Updates the diagnostic data of a single module in the diagnostics container.
		/// </summary>
		/// <returns>Returns a value indicating whether or not the status was successfully updated.</returns>
		public bool UpdateSingleModule(SystemMgr sys, int moduleIndex)
		{
			// An index outside 0 to Count - 1 returns false instead of throwing.
			if (sys == null || Modules == null || moduleIndex < 0 || moduleIndex >= Modules.Count)
			{
				return false;
			}

			ModuleDiagnosticData data = Modules[moduleIndex];
            return data.UpdateStatus(sys, RunMode.RealTime);
		}

        public SortedList<DiagnosticType, DiagnosticStatus> GetCurrentStatus()
        {
            return GetCurrentStatus(DiagnosticStatus.NotRun);
        }

		public SortedList<DiagnosticType, DiagnosticStatus> GetCurrentStatus(DiagnosticStatus minLevelFilter)
		{
            SortedList<DiagnosticType, DiagnosticStatus> decodedOuput = new SortedList<DiagnosticType, DiagnosticStatus>();

			if (Modules == null)
			{
				return decodedOuput;
			}

			foreach (ModuleDiagnosticData module in Modules)
			{
                // Each module has already reduced its tests to the largest status per type.
                SortedList<DiagnosticType, DiagnosticStatus> data = module.GetCurrentStatus();

				foreach (DiagnosticType type in data.Keys)
				{
					DiagnosticStatus currStatus = data[type];

					// The filter applies only when a type is first added. Once present, a larger
					// status from a later module still raises the entry and a smaller one is
					// ignored. Example: if type T first comes in at 2 with filter 1, a later 3
					// replaces it while a later 1 is dropped.
					if (decodedOuput.ContainsKey(type))
					{
                        DiagnosticStatus otherStatus = decodedOuput[type];
						if (currStatus > otherStatus)
						{
							decodedOuput[type] = currStatus;
						}
					}
					else if(currStatus >= minLevelFilter)
					{
						decodedOuput.Add(type, data[type]);
					}
				}
			}

			return decodedOuput;
		}

		#endregion // Public

		#region Protected

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sys"></param>
		/// <returns></returns>
		protected abstract bool collectModules(SystemMgr sys);

		#endregion // Protected

		#endregion // Methods
	}
}
