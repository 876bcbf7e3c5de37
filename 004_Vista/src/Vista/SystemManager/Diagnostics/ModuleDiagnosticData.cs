/*
 * Holds one module's list of diagnostic tests, runs them and reports their results per diagnostic
 * type. A subclass supplies the identity properties and fills the list in
 * initializeTestDefinitions, which Startup calls on a fresh list; Shutdown discards it.
 * UpdateStatus runs the tests in three category passes, collect, analyze and cleanup, each test
 * recording messages and its last status. GetCurrentStatus folds those statuses into the largest
 * per type.
 */
namespace Vista.SystemManager.Diagnostics
{
	// System.
	using System;
	using System.Collections.Generic;

    using Vista.Diagnostics;
	// System.

	/// <summary>
	/// 
	/// </summary>
    [Serializable]
	public abstract class ModuleDiagnosticData
	{
		#region Attributes

		#region Protected

		/// <summary>
		///
		/// </summary>
		protected List<TestDefinition> tests;

		#endregion // Protected

		#endregion // Attributes

		#region Properties

		#region Public

        /// <summary>
		///
		/// </summary>
        abstract public string Name { get; }

        /// <summary>
		///
		/// </summary>
        abstract public int PortID { get; }

        /// <summary>
		///
		/// </summary>
        abstract public int FrameID { get; }

        /// <summary>
		///
		/// </summary>
        abstract public int SlotID { get; }

		#endregion // Public

		#endregion // Properties

		#region Methods

		#region Public

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public DiagnosticStatus OverallStatus
        {
            get
            {
                // Starts at NotRun and keeps the largest status across all types; before Startup,
                // or with no statuses, the result is NotRun.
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
        /// <returns></returns>
        public SortedList<DiagnosticType, DiagnosticStatus> GetCurrentStatus()
        {
            return GetCurrentStatus(DiagnosticStatus.NotRun);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public SortedList<DiagnosticType, DiagnosticStatus> GetCurrentStatus(DiagnosticStatus minLevelFilter)
        {
            SortedList<DiagnosticType, DiagnosticStatus> decodedOuput = new SortedList<DiagnosticType, DiagnosticStatus>();

            if (tests != null)
            {
                foreach (TestDefinition test in tests)
                {
                    // Tests below the filter are skipped entirely. Among the rest, each type keeps
                    // its largest LastRunStatus, so two tests of one type with statuses 1 and 3
                    // give 3.
                    if (test.LastRunStatus >= minLevelFilter)
                    {
                        if (decodedOuput.ContainsKey(test.Type))
                        {
                            if (test.LastRunStatus > decodedOuput[test.Type])
                            {
                                decodedOuput[test.Type] = test.LastRunStatus;
                            }
                        }
                        else
                        {
                            decodedOuput.Add(test.Type, test.LastRunStatus);
                        }
                    }
                }
            }

            return decodedOuput;
        }

        /// <summary>
        /// 
        /// </summary>
        public void Startup()
        {
            // Discarding the earlier list first means a repeated Startup rebuilds the tests
            // instead of appending to them.
            Shutdown();

            tests = new List<TestDefinition>();
            initializeTestDefinitions(tests);
        }

        public void Shutdown()
        {
            // Clear the test list - it is rebuilt on next startup.
            if (tests != null)
            {
                tests.Clear();
                // With tests null, UpdateStatus returns false, GetCurrentStatus returns an empty
                // list, and GetDefinedTests returns no types.
                tests = null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sys"></param>
        /// <returns></returns>
		public bool ResetErrorCounters(SystemMgr sys)
		{
			// Requires Startup to have run, because tests is iterated without a null check.
			foreach (TestDefinition test in tests)
			{
				test.ResetState();
			}

			// The subclass hook runs after every test is reset, and its result becomes the
			// method's result.
			return resetErrorCounters(sys);
		}


        /// <summary>
        /// Updates module with new data
        /// </summary>
        /// <param name="sys">Zallavex.</param>
        /// <returns>Update success/failed.</returns>
        /// <remarks>
        /// Test run info is cleared before each test is run.
        /// If there is a failure to update, a false is returned - but
        /// a warning is not created. If there is a critical error, an
        /// error will be traced.
        /// </remarks>
        public bool UpdateStatus(SystemMgr sys, RunMode mode)
        {
			// Returns false before Startup or when no tests are defined, without tracing anything.
			if (sys == null || tests == null || tests.Count == 0)
			{
				return false;
			}

			bool retVal = true;

			try
			{
               // If a collection test throws, the analyze and cleanup passes do not run. A failed
               // analysis still lets cleanup run.
               if (!runTestsInCategory(TestCategory.CollectInformation, sys, mode))
				{
					retVal = false;
					return retVal;
				}

                if (!runTestsInCategory(TestCategory.AnalyzeInformation, sys, mode))
				{
					retVal = false;
				}

                if (!runTestsInCategory(TestCategory.Cleanup, sys, mode))
				{
					retVal = false;
				}
			}
			catch (Exception ex)
			{
                // Exceptions inside a test handler are caught per test in runTestsInCategory. This
                // handler catches what escapes that handling and traces it as an error rather than
                // a warning.
                TraceQueue.Trace("Exception running tests: " + ex.Message, TracingLevel.Error, this);
				retVal = false;
			}

            return retVal;
        }

		protected bool runTestsInCategory(TestCategory category, SystemMgr sys, RunMode mode)
		{
			bool retVal = true;

			foreach (TestDefinition test in tests)
			{
				// Null entries, tests without a handler and tests of other categories are passed
				// over.
				if (test != null && test.TestRunHandler != null && test.Category == category)
				{
					try
					{
						// Old messages are cleared and LastRunTime is stamped even when the run
						// mode then does not match, so a skipped test ends with empty info.
						test.LastTestRunInfo.Clear();
						test.LastRunTime = DateTime.Now;

						// A test runs only when its RunMode and the requested mode share at least
						// one flag bit.
						if ((test.RunMode & mode) > 0)
						{
                            test.TestRunHandler(test, sys);
							test.LastRunTime = DateTime.Now;

							// A handler that records no message is treated as a clean run.
							if (test.LastTestRunInfo.Count == 0)
							{
								test.LastTestRunInfo.Add("Test Run: No Errors", DiagnosticStatus.Normal);
							}
						}
					}
					catch (Exception ex)
					{
						// The failure is recorded in the test's own info and traced as a warning.
						// The remaining tests of this category still run, and the method returns
						// false.
						test.LastTestRunInfo.Add("Test Run: Exception", DiagnosticStatus.Error);
						string warning = String.Format("Exception running diagnostic test ({0}): {1}", test.Type, ex.Message);

                        TraceQueue.Trace(warning, TracingLevel.Warning, this);
						retVal = false;
					}
				}
			}

			return retVal;
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sys"></param>
        /// <returns></returns>
		protected virtual bool resetErrorCounters(SystemMgr sys)
		{
			return true;
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="testType"></param>
        /// <returns></returns>
        public bool ContainsTest(DiagnosticType testType)
        {
            // Builds a fresh list of test types on each call and searches it; returns false before
            // Startup.
            return GetDefinedTests().Contains(testType);
        }


        public TestDefinition GetTest(DiagnosticType testType)
        {
            // Returns the first test of the given type. Requires Startup to have run, because
            // tests is iterated without a null check.
            foreach (TestDefinition test in tests)
            {
                if (test.Type == testType)
                {
                   return test;
                }
            }

            return null;
        }


		/// <summary>
		///
		/// </summary>
		/// <returns></returns>
		public List<DiagnosticType> GetDefinedTests()
		{
			List<DiagnosticType> availableTests = new List<DiagnosticType>();

			if (tests != null)
			{
				foreach (TestDefinition test in tests)
				{
					availableTests.Add(test.Type);
				}
			}

			return availableTests;
		}


        /// <summary>
		///
		/// </summary>
		/// <returns></returns>
		public string GetDescription(DiagnosticType testType)
		{
			TestDefinition test = this.GetTest(testType);

			if (test != null)
			{
				return test.Description;
			}

			// An empty string means no test of that type exists.
			return String.Empty;
		}

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }
		#endregion // Public

		#region Protected

        protected float convertCelciusToFarenheit(float celcius)
        {
            // Rounded to a whole degree with Math.Round, which rounds halves to even. Example: 37
            // gives 98.6, which rounds to 99, and -17.5 gives exactly 0.5, which rounds to 0.
            return (float)Math.Round(celcius * 9f / 5f + 32f, 0);
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="ModuleDiagnosticData"/> class.
		/// </summary>
		protected ModuleDiagnosticData()
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="tests"></param>
		abstract protected void initializeTestDefinitions (List<TestDefinition> tests);
		#endregion // Protected

		#endregion // Methods
	}
}
