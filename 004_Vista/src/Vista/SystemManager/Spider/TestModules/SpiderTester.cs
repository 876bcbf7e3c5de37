/*
 * Runs enabled hardware test elements grouped by test module and collects their outcomes.
 * RunOnePass tests each enabled element, optionally thinned by its Modulator. It records each
 * TestResult in a flat dictionary keyed by module and element names, with multi-bool sub-results
 * under longer keys. GetResultsDataSet copies each module's ident from the USB link and each
 * element's counts into a SpiderTest dataset. ResetTestCounters restarts the pass count and start
 * time, which also feed the dataset's summary row.
 */
using System;
using System.Collections.Generic;
using Vista.HAL.Spider;

namespace Vista.SystemManager.Spider.TestModules
{
	public class SpiderTester
	{
		/// <summary>
		/// Separates module and element names in FlatResults keys: module Video with element Ram
		/// gives "Video~Ram".
		/// </summary>
		public const char POST_MODULE_DELIM = '~';
		/// <summary>
		/// Appends a sub-result name to an element key: sub-test Addr of that element is stored as
		/// "Video~Ram`Addr".
		/// </summary>
		public const char POST_TEST_DELIM = '`';
		private HALSpider hal;
		private SpiderUSB usb;
		private int passCounter;
		/// <summary>
		/// Dataset returned by GetResultsDataSet; it is created when first needed and cleared on
		/// each call.
		/// </summary>
		public SpiderTest ds;

		/// <summary>
		/// Setting true creates the dataset if it is absent; setting false does nothing.
		/// </summary>
		private bool DataPrepEnabled
		{
			get
			{
				return this.ds != null;
			}
			set
			{
				if (value && this.ds == null)
				{
					this.ds = new SpiderTest();
				}
			}
		}

		public Dictionary<string, TestModule> TestModules
		{
			get
			{
				return this.testModules;
			}
		}

		/// <summary>
		/// Built fresh on each read with keys of the form "module - element". Two pairs that
		/// produce the same key make Dictionary.Add throw.
		/// </summary>
		public Dictionary<string, TestElement> TestElements
		{
			get
			{
				Dictionary<string, TestElement> dictionary = new Dictionary<string, TestElement>();
				foreach (TestModule current in this.testModules.Values)
				{
					foreach (TestElement current2 in current.Elements.Values)
					{
						dictionary.Add(current.Name + " - " + current2.Name, current2);
					}
				}
				return dictionary;
			}
		}

		/// <summary>
		/// Entries persist across passes, so an element disabled after an earlier pass keeps its
		/// last stored result here.
		/// </summary>
		public Dictionary<string, TestResult> FlatResults
		{
			get
			{
				return this.results;
			}
		}

		private Dictionary<string, TestModule> testModules = new Dictionary<string, TestModule>();
		/// <summary>
		/// ResetTestCounters resets start and each RunOnePass sets end; their difference is the
		/// duration written by GetResultsDataSet.
		/// </summary>
		private DateTime start = DateTime.Now;
		private DateTime end = DateTime.Now;
		private Dictionary<string, TestResult> results = new Dictionary<string, TestResult>();

		public void Startup(SystemMgr sys)
		{
		}

		public void Shutdown()
		{
			// Restarts the USB interrupt monitor before the references are dropped.
			if (this.usb != null)
			{
				this.usb.StartInterruptMonitor();
			}
			this.hal = null;
			this.usb = null;
		}

		public void ResetTestCounters()
		{
			foreach (TestModule current in this.testModules.Values)
			{
				foreach (TestElement current2 in current.Elements.Values)
				{
					current2.ResetResult();
				}
			}
			this.passCounter = 0;
			this.start = DateTime.Now;
		}

		public void RunOnePass()
		{
			// Default pass: counters are reset first and every enabled element runs, ignoring
			// Modulator.
			this.RunOnePass(true, false);
		}

		/// <summary>
		/// With useModulator, an element runs only on passes where passCounter % Modulator is 0,
		/// and skipped elements keep their last stored result. A Modulator of 0 would throw.
		/// passCounter is incremented after each pass.
		/// </summary>
		public void RunOnePass(bool resetCounters, bool useModulator)
		{
			if (resetCounters)
			{
				this.ResetTestCounters();
			}
			foreach (TestModule current in this.testModules.Values)
			{
				foreach (TestElement current2 in current.Elements.Values)
				{
					if (current2.Enabled)
					{
						if (!useModulator)
						{
							current2.Test();
						}
						else
						{
							// With passCounter at 0 after a reset, every element runs on the first
							// pass; a Modulator of 3 then runs again on passes 3, 6 and so on.
							if (!useModulator || this.passCounter % current2.Modulator != 0)
							{
								continue;
							}
							current2.Test();
						}
						string text = current.Name + '~' + current2.Name;
						if (this.results.ContainsKey(text))
						{
							this.results[text] = current2.Result;
						}
						else
						{
							this.results.Add(text, current2.Result);
						}
						// Multi-bool elements also publish each sub-result under its own key,
						// alongside the element's overall result.
						if (current2 is TestElementMultiBool)
						{
							using (Dictionary<string, TestResult>.ValueCollection.Enumerator enumerator3 = (current2 as TestElementMultiBool).MultiResult.Values.GetEnumerator())
							{
								while (enumerator3.MoveNext())
								{
									TestResult current3 = enumerator3.Current;
									string key = text + '`' + current3.TestName;
									if (this.results.ContainsKey(key))
									{
										this.results[key] = current3;
									}
									else
									{
										this.results.Add(key, current3);
									}
								}
							}
						}
					}
				}
			}
			this.passCounter++;
			this.end = DateTime.Now;
		}

		public void SetTestEnabled(string moduleName, string testName, bool enabled)
		{
			// The indexers throw KeyNotFoundException for unknown names, so the null checks only
			// catch null values stored under a known name.
			TestModule testModule = this.testModules[moduleName];
			if (testModule != null)
			{
				TestElement testElement = testModule.Elements[testName];
				if (testElement != null)
				{
					testElement.Enabled = enabled;
				}
			}
		}

		public void CreateTestDataStructure()
		{
		}

		public SpiderTest GetResultsDataSet()
		{
			// No dataset is built while hal is null; Shutdown sets it back to null.
			if (this.hal == null)
			{
				return null;
			}
			if (this.ds == null)
			{
				this.ds = new SpiderTest();
			}
			this.ds.Clear();
			this.ds.BeginInit();
			SpiderTest.TestInfoRow tir = this.ds.TestInfo.AddTestInfoRow("Spyder Production Test Dataset", this.start, this.end, this.passCounter, this.end.Subtract(this.start));
			using (Dictionary<string, TestModule>.ValueCollection.Enumerator enumerator = this.testModules.Values.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Each module must be a TestModuleSpiderBoard or the cast throws; its PortID
					// selects which ident the USB link reports.
					TestModuleSpiderBoard testModuleSpiderBoard = (TestModuleSpiderBoard)enumerator.Current;
					SpyderIdentPacket spyderIdent = this.usb.GetSpyderIdent(0, testModuleSpiderBoard.PortID);
					SpiderTest.ModuleInfoRow moduleInfoRow = this.ds.ModuleInfo.AddModuleInfoRow((int)spyderIdent.PortID, (int)spyderIdent.SerialNumber, spyderIdent.ModType.ToString(), (int)spyderIdent.HardwareVersion, (int)spyderIdent.VirtualHardwareVersion, (int)spyderIdent.FirmwareVersion, tir, true);
					foreach (TestElement current in testModuleSpiderBoard.Elements.Values)
					{
						// Element rows link to their module row, and sub-result rows link to their
						// element row, which gives the dataset its parent-child structure.
						SpiderTest.TestElementsRow test_Elements_row = this.ds.TestElements.AddTestElementsRow(current.Name, current.Result.ErrorCount, current.Result.RunCount, current.Enabled, moduleInfoRow);
						if (current is TestElementMultiBool)
						{
							using (Dictionary<string, TestResult>.ValueCollection.Enumerator enumerator3 = (current as TestElementMultiBool).MultiResult.Values.GetEnumerator())
							{
								while (enumerator3.MoveNext())
								{
									TestResult current2 = enumerator3.Current;
									this.ds.SubResults.AddSubResultsRow(test_Elements_row, current2.TestName, current2.ErrorCount, current2.RunCount);
								}
							}
						}
					}
				}
			}
			return this.ds;
		}
	}
}
