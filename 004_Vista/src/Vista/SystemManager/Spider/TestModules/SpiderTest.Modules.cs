using System;
using System.Collections.Generic;
using System.Data;
using Vista.HAL;
using Vista.HAL.Spider;
using Vista.SystemManager.TestModules;

namespace Vista.SystemManager.Spider.TestModules
{
    /// <summary>
    /// The test run behind the data set, as the production diagnostics (SpiderDiagnosticsForm,
    /// ModuleTestControl) drive it: FillFromTesterData builds a test module per board of the frame
    /// the USB link is on and a row per module, test and sub-result; the elements write their
    /// counts through to their rows while they run; Enabled goes both ways between the rows and
    /// the elements.
    /// </summary>
    public partial class SpiderTest
    {
        private readonly Dictionary<int, TestModuleSpiderBoard> testModules = new Dictionary<int, TestModuleSpiderBoard>();
        private int passCounter;

        /// <summary>
        /// The boards under test by port: port 0 is the control board (its channel is the
        /// HALSpider itself), the others the input and output boards of the frame.
        /// </summary>
        public Dictionary<int, TestModuleSpiderBoard> TestModules
        {
            get { return testModules; }
        }

        /// <summary>
        /// Starts over: clears the tables and the modules, adds the run's TestInfo row, and, when
        /// the system runs Spyder hardware with its USB link open, a module with its rows for the
        /// control board and for each input and output board the frame reported. Every test starts
        /// disabled. Without Spyder hardware only the TestInfo row is there.
        /// </summary>
        public void FillFromTesterData(SystemMgr sys)
        {
            testModules.Clear();
            passCounter = 0;
            Clear();

            DateTime now = DateTime.Now;
            TestInfoRow info = TestInfo.AddTestInfoRow("Spyder Production Test Dataset", now, now, 0, TimeSpan.Zero);

            HALSpider hal = sys == null ? null : sys.HAL as HALSpider;
            if (hal == null || hal.USB == null)
            {
                return;
            }

            SpiderFrame frame = hal.GetFrame(hal.FrameID);
            addModule(info, new TestModuleControl("Control", 0, hal, hal), frame == null ? null : frame.IdentPacket);
            if (frame == null)
            {
                return;
            }

            foreach (SpyderIdentPacket ident in frame.ModuleIdents)
            {
                int portID = ident.PortID;
                if (portID == 0 || testModules.ContainsKey(portID))
                {
                    continue;
                }
                ModuleType type = ident.ModType;
                if (type != ModuleType.Input && type != ModuleType.Output && type != ModuleType.OutputDX4)
                {
                    continue;
                }
                IDataIOChannel channel = hal.GetDataIOWriter(frame.FrameID, portID);
                string name = string.Format("{0} (Port {1})", type, portID);
                addModule(info, new TestModuleChannel(name, type, portID, channel, hal), ident);
            }
        }

        private void addModule(TestInfoRow info, TestModuleSpiderBoard module, SpyderIdentPacket ident)
        {
            testModules[module.PortID] = module;

            ModuleInfoRow moduleRow = ModuleInfo.AddModuleInfoRow(module.PortID,
                ident == null ? 0 : ident.SerialNumber,
                ident == null ? module.Name : ident.ModType.ToString(),
                ident == null ? 0 : ident.HardwareVersion,
                ident == null ? 0 : ident.VirtualHardwareVersion,
                ident == null ? 0 : ident.FirmwareVersion,
                info, false);

            foreach (TestElement element in module.Elements.Values)
            {
                element.Enabled = false;
                TestElementsRow elementRow = TestElements.AddTestElementsRow(element.Name,
                    element.Result.ErrorCount, element.Result.RunCount, false, moduleRow);
                element.DataRow = elementRow;

                TestElementMultiBool multi = element as TestElementMultiBool;
                if (multi != null)
                {
                    foreach (TestResult result in multi.MultiResult.Values)
                    {
                        result.DataRow = SubResults.AddSubResultsRow(elementRow, result.TestName, result.ErrorCount, result.RunCount);
                    }
                }
            }
        }

        /// <summary>
        /// Turns every test of every board on or off, rows included. With no modules yet (the
        /// data set not filled) it fills it from the system first.
        /// </summary>
        public void EnableAllTests(SystemMgr sys, bool enabled)
        {
            if (testModules.Count == 0 && sys != null)
            {
                FillFromTesterData(sys);
            }
            foreach (TestModuleSpiderBoard module in testModules.Values)
            {
                foreach (TestElement element in module.Elements.Values)
                {
                    element.Enabled = enabled;
                }
            }
            UpdateFromModules();
        }

        /// <summary>The number of enabled tests over all boards.</summary>
        public int GetEnabledCount()
        {
            int count = 0;
            foreach (TestModuleSpiderBoard module in testModules.Values)
            {
                foreach (TestElement element in module.Elements.Values)
                {
                    if (element.Enabled)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>Takes a test row's Enabled (a check in the grid) into its element.</summary>
        public void UpdateElementFromDataRow(TestElementsRow row)
        {
            if (row == null)
            {
                return;
            }
            foreach (TestModuleSpiderBoard module in testModules.Values)
            {
                foreach (TestElement element in module.Elements.Values)
                {
                    if (element.DataRow == row)
                    {
                        element.Enabled = row.Enabled;
                        updateModuleRow(module);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the elements' state into the rows: each test row's Enabled and counts, each
        /// sub-result's counts, and a board row is enabled while any of its tests is.
        /// </summary>
        public void UpdateFromModules()
        {
            foreach (TestModuleSpiderBoard module in testModules.Values)
            {
                foreach (TestElement element in module.Elements.Values)
                {
                    TestElementsRow row = element.DataRow;
                    if (row == null || row.RowState == DataRowState.Detached)
                    {
                        continue;
                    }
                    row.Enabled = element.Enabled;
                    row.Run_Count = element.Result.RunCount;
                    row.Error_Count = element.Result.ErrorCount;

                    TestElementMultiBool multi = element as TestElementMultiBool;
                    if (multi != null)
                    {
                        foreach (TestResult result in multi.MultiResult.Values)
                        {
                            if (result.DataRow != null && result.DataRow.RowState != DataRowState.Detached)
                            {
                                result.DataRow.Run_Count = result.RunCount;
                                result.DataRow.Error_Count = result.ErrorCount;
                            }
                        }
                    }
                }
                updateModuleRow(module);
            }
            TestInfoRow info = currentInfo();
            if (info != null)
            {
                info.LoopCount = passCounter;
            }
        }

        private void updateModuleRow(TestModuleSpiderBoard module)
        {
            foreach (ModuleInfoRow row in ModuleInfo.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.PortID == module.PortID)
                {
                    bool any = false;
                    foreach (TestElement element in module.Elements.Values)
                    {
                        any |= element.Enabled;
                    }
                    row.Enabled = any;
                }
            }
        }

        /// <summary>Zeroes every test's and sub-result's counts and the pass count.</summary>
        public void ResetTestCounters()
        {
            foreach (TestModuleSpiderBoard module in testModules.Values)
            {
                foreach (TestElement element in module.Elements.Values)
                {
                    element.ResetResult();
                }
                module.PassCounter = 0;
            }
            passCounter = 0;
            TestInfoRow info = currentInfo();
            if (info != null)
            {
                DateTime now = DateTime.Now;
                info.StartTime = now;
                info.EndTime = now;
                info.LoopCount = 0;
                info.RunTime = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// One pass over the enabled tests, board by board (BeforeTesting, the tests, AfterTesting),
        /// raising TestProgress as the tests finish and ending at 100. The TestInfo row gets the
        /// pass count, end and run time. With no system filled yet it fills from sys first.
        /// </summary>
        public void RunOnce(SystemMgr sys)
        {
            if (testModules.Count == 0 && sys != null)
            {
                FillFromTesterData(sys);
            }

            int total = GetEnabledCount();
            int done = 0;
            OnTestProgress(0);
            foreach (TestModuleSpiderBoard module in testModules.Values)
            {
                List<TestElement> enabled = new List<TestElement>();
                foreach (TestElement element in module.Elements.Values)
                {
                    if (element.Enabled)
                    {
                        enabled.Add(element);
                    }
                }
                if (enabled.Count == 0)
                {
                    continue;
                }

                module.BeforeTesting();
                try
                {
                    foreach (TestElement element in enabled)
                    {
                        try
                        {
                            element.Test();
                        }
                        catch (Exception ex)
                        {
                            // A test that throws counts as a failed run of that test.
                            element.Result.ErrorCount = element.Result.ErrorCount + 1;
                            element.Result.RunCount = element.Result.RunCount + 1;
                            Vista.Diagnostics.TraceQueue.Trace(module.Name + " - " + element.Name + ": " + ex.Message,
                                Vista.Diagnostics.TracingLevel.Error, this);
                        }
                        done++;
                        OnTestProgress(total == 0 ? 100 : done * 100 / total);
                    }
                }
                finally
                {
                    module.AfterTesting();
                }
                module.PassCounter++;
            }
            passCounter++;

            TestInfoRow info = currentInfo();
            if (info != null)
            {
                DateTime end = DateTime.Now;
                info.EndTime = end;
                info.LoopCount = passCounter;
                info.RunTime = end - info.StartTime;
            }
            OnTestProgress(100);
        }

        private TestInfoRow currentInfo()
        {
            return TestInfo.Rows.Count == 0 ? null : TestInfo.Rows[0] as TestInfoRow;
        }
    }
}
