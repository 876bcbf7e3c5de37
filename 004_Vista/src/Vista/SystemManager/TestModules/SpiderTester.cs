/*
 * Runs registered test modules and gathers their results. RunOnePass walks the enabled
 * TestElements of every module and runs each one. With the modulator flag, an element runs only on
 * passes that are a multiple of its Modulator. Each result is copied into a flat dictionary keyed
 * "Module~Test", with "Module~Test`Sub" entries for multi-result elements. ResetTestCounters
 * clears the element results and restarts the timing window. GetResultsDataSet turns that window
 * and the per-element counters into a SpiderTest dataset, one row per module built from its USB
 * ident packet.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Vista.HAL;
using Vista.HAL.Spider;
using Vista.SystemManager.Spider.TestModules;

namespace Vista.SystemManager.TestModules
{
    public class SpiderTester
    {
        /// <summary>
        /// Separates the module name from the test name in FlatResults keys.
        /// </summary>
        public const char POST_MODULE_DELIM = '~';
        /// <summary>
        /// Separates a test key from a sub-result name in FlatResults keys.
        /// </summary>
        public const char POST_TEST_DELIM = '`';

        private HALSpider hal;
        private SpiderUSB usb;
        private int passCounter = 0;

        /// <summary>
        /// The dataset that GetResultsDataSet fills; it is created on demand there or through
        /// DataPrepEnabled.
        /// </summary>
        public SpiderTest ds = null;

        /// <summary>
        /// True once ds exists; setting true creates it if it is missing, and setting false does
        /// nothing.
        /// </summary>
        bool DataPrepEnabled
        {
            get
            {
                if (ds != null)
                    return true;
                return false;
            }
            set
            {
                if (value)
                    if (ds == null)
                        ds = new SpiderTest();
            }
        }

        /// <summary>
        /// Each associated module is identified by "ModuleName~TestName"
        /// </summary>
        public Dictionary<string, TestModule> TestModules
        {
            get { return  testModules; }
        }

        /// <summary>
        /// TestElements contains all elements in the down-tree test structure.
        /// These are identified by "ModuleName - TestName" to make them unique
        /// </summary>
        public Dictionary<string, TestElement> TestElements
        {
            get
            {
                // construct a dictionary of TestElements from the dictionary of TestModules
                // that contain dictionaries of TestElements
                Dictionary<string, TestElement> elements = new Dictionary<string, TestElement>();

                // make a 1 dimensional dictionary of TestElements from all the TestModules
                foreach (TestModule mod in testModules.Values)
                {
                    foreach (TestElement ele in mod.Elements.Values)
                    {
                        elements.Add(mod.Name + " - " + ele.Name, ele);
                    }
                }
                return elements;
            }
        }

        /// <summary>
        /// Results is a 1 dimensional dictionary of TestResults that can be queried
        /// by "ModulName~TestModuleName`TestElementName" (ie. "Control V1`One Wire IC")
        /// </summary>
        public Dictionary<string, TestResult> FlatResults
        {
            // Returns the live dictionary, not a copy: RunOnePass overwrites entries in place and
            // never removes any, so results of elements later disabled stay.
            get { return results; }
        }

        Dictionary<string, TestModule> testModules = new Dictionary<string, TestModule>();
        /// <summary>
        /// Both start at construction; ResetTestCounters moves start, and the end of each pass
        /// moves end.
        /// </summary>
        DateTime start = DateTime.Now;
        DateTime end = DateTime.Now;

        Dictionary<string, TestResult> results = new Dictionary<string, TestResult>();

        public SpiderTester()
        {
        }

        public void Startup(SystemMgr sys)
        {
        }

        public void Shutdown()
        {
            // Restarts the USB interrupt monitor, which TestModuleControl.BeforeTesting shuts
            // down, before both references are cleared.
            if (usb != null)
                usb.StartInterruptMonitor();
            hal = null;
            usb = null;
        }

        public void ResetTestCounters()
        {
            // reset all the counters in the tests
            foreach (TestModule module in testModules.Values)
                foreach (TestElement element in module.Elements.Values)
                    element.ResetResult();
            // Setting passCounter to zero restarts the modulator cycle, because 0 is a multiple of
            // any Modulator, so the next modulated pass runs every enabled element.
            passCounter = 0;
            start = DateTime.Now;
        }

        public void RunOnePass()
        {
            // The default pass resets the counters first, so afterwards each element's result
            // covers that one pass only.
            RunOnePass(true, false);
        }

        public void RunOnePass(bool resetCounters, bool useModulator)
        {
            if (resetCounters)
                ResetTestCounters();

            string key;
            string multiKey;

            // test each module
            foreach (TestModule module in testModules.Values)
            {
                foreach (TestElement element in module.Elements.Values)
                {
                    if (element.Enabled)
                    {
                        // Without the modulator, every enabled element runs on every pass.
                        if (!useModulator)
                            element.Test();
                        else
                        {
                            // With the modulator on, an element runs only when passCounter is a
                            // multiple of its Modulator: Modulator 3 runs on passes 0, 3 and 6. A
                            // skipped element keeps its earlier entry in results.
                            if (!useModulator || (passCounter % element.Modulator) != 0)
                                continue;

                            element.Test();
                        }

                        //Update Flat List of TestResults WITHOUT SubResults
                        key = module.Name + POST_MODULE_DELIM + element.Name;
                        if (results.ContainsKey(key))
                            results[key] = element.Result;
                        else
                            results.Add(key, element.Result);

                        //Check if element is MuliriElement, then update Flat List of TestResults WITH SubResults
                        if (element is TestElementMultiBool)
                        {
                            // Sub-result keys nest under the element key, for example "Control
                            // V1~FPGA - IC Communication`Prom Read".
                            foreach (TestResult r in (element as TestElementMultiBool).MultiResult.Values)
                            {                                
                                multiKey = key + POST_TEST_DELIM + r.TestName;
                                if (results.ContainsKey(multiKey))
                                    results[multiKey] = r;
                                else
                                    results.Add(multiKey, r);
                            }
                        }

                    }
                }
            }
            // The pass is counted even when the modulator skipped every element.
            ++passCounter;
            end = DateTime.Now;
        }

        public void SetTestEnabled(string moduleName, string testName, bool enabled)
        {
            // An unknown module name throws KeyNotFoundException here and never reaches the null
            // check.
            TestModule tm = testModules[moduleName];
            if (tm == null)
                return;

            TestElement te = tm.Elements[testName];
            if (te == null)
                return;

            te.Enabled = enabled;
        }



        public void CreateTestDataStructure()
        {
        }

        //DataSet structure for this test and its results
        public SpiderTest GetResultsDataSet()
        {
            // Returns null while hal is unset.
            if (hal == null)
                return null;

            if (ds == null)
                ds = new SpiderTest();

            // Clear drops rows from any earlier call, so each call rebuilds the dataset from the
            // current counters.
            ds.Clear();
            ds.BeginInit();

            // The duration is end minus start, covering the span from the last reset to the end of
            // the last pass.
            SpiderTest.TestInfoRow testInfoRow = ds.TestInfo.AddTestInfoRow(                                                                                  
                "Spyder Production Test Dataset", start, end, passCounter, end.Subtract(start));
               
            int moduleIndex = 0;
            SpyderIdentPacket spyderIdentPkt;
            SpiderTest.ModuleInfoRow moduleInfoRow;
            SpiderTest.TestElementsRow elementRow;
            // foreach casts each module to TestModuleSpiderBoard, so a module of any other type
            // throws InvalidCastException.
            foreach (TestModuleSpiderBoard module in testModules.Values)
            {
                // Reads each module's identity over USB on every call, passing 0 and the module's
                // PortID.
                spyderIdentPkt = usb.GetSpyderIdent(0, module.PortID);

                moduleInfoRow = ds.ModuleInfo.AddModuleInfoRow(spyderIdentPkt.PortID,//ModuleId
                    spyderIdentPkt.SerialNumber,
                    spyderIdentPkt.ModType.ToString(),
                    spyderIdentPkt.HardwareVersion,
                    spyderIdentPkt.VirtualHardwareVersion,
                    spyderIdentPkt.FirmwareVersion,
                    testInfoRow, true);                

                foreach (TestElement element in module.Elements.Values)
                {
                    // Element rows use the element's own counters, not the FlatResults entries.
                    elementRow = ds.TestElements.AddTestElementsRow(element.Name, element.Result.ErrorCount, element.Result.RunCount, element.Enabled, moduleInfoRow);                                        
                    if (element is TestElementMultiBool)
                        foreach (TestResult testResult in (element as TestElementMultiBool).MultiResult.Values)                       
                            ds.SubResults.AddSubResultsRow(elementRow, testResult.TestName, testResult.ErrorCount, testResult.RunCount);
                }

                ++moduleIndex;
            }

            return ds;
        }
    }
}
