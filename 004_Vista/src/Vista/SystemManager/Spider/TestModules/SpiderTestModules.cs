/*
 * Defines three kinds of type. Test modules hold test elements in a dictionary keyed by name. A
 * Spider-board module also carries the port, data channel and HAL it tests against. Each element
 * calls its handler on every Test, counts runs and failures in a TestResult, and mirrors those
 * counts into an optional data-table row. The multi-result element also holds named sub-results
 * that are reset together with its main result. BeforeTesting, CreateElements and AfterTesting are
 * empty hooks for subclasses to fill.
 */
#region Using - Libraries
using System.Collections.Generic;
using System.Runtime;
using System.Collections.Concurrent;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
#endregion //Using - Libraries

#region Using - Project Specific
using Vista.HAL.Spider;
using Vista.Diagnostics;
using Vista.SystemManager.TestModules;
#endregion //Using - Project Specific

namespace Vista.SystemManager.Spider.TestModules
{
    public class TestModule
    {
        protected Dictionary<string, TestElement> elements = new Dictionary<string, TestElement>();

        public Dictionary<string, TestElement> Elements
        {
            get { return elements; }
        }

        string name = string.Empty;
        public string Name
        {
            get { return name; }
        }

        public TestModule(string name)
        {
            this.name = name;
        }
        
        /// <summary>
        /// Tasks that must be done before the testing.
        /// </summary>
        public virtual void BeforeTesting()
        { }

        /// <summary>
        /// Tasks that must be done afteer the testing.
        /// </summary>
        public virtual void AfterTesting()
        { }

        /// <summary>
        /// Create new elements for this specifich test module.
        /// </summary>
        public virtual void CreateElements()
        { }


        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so element names must be
        /// unique within a module.
        /// </summary>
        public void AddElement(string name, TestElementHandler handler)
        {
            elements.Add(name, new TestElement(name, handler));
        }

        /// <summary>
        /// Builds the multi-result element type, which re-keys the given results by their TestName.
        /// </summary>
        public void AddElement(string name, TestElementHandler handler, List<TestResult> multiResult)
        {
            elements.Add(name, new TestElementMultiBool(name, handler, multiResult));
        }
    }

    public class TestModuleSpiderBoard : TestModule
    {
        public int PortID = 0;
        public int FB0Row = 0;
        public int FB1Row = 0;
        public int FB2Row = 0;
        public int FB3Row = 0;
        public int PassCounter = 0;

        protected List<TestResult> icMultiResult = new List<TestResult>();
        public List<TestResult> ICMultiResult
        {
            get { return icMultiResult; }
            set { icMultiResult = value; }
        }

        
        protected IDataIOChannel channel;
        public  IDataIOChannel Channel
        {
            get { return channel; }
        }

        protected HALSpider hal;

        /// <summary>
        /// Returns null until a HAL has been supplied, either by the constructor or by Startup.
        /// </summary>
        public SpiderUSB USB
        {
            get 
            {
                if (hal == null)
                {
                    return null;
                }
                return hal.USB; 
            }
        }

        public TestModuleSpiderBoard(string name, int portID, IDataIOChannel channel, HALSpider hal)
            : base(name)
        {
            PortID = portID;
            this.channel = channel;
            this.hal = hal;
        }

        /// <summary>
        /// Rebinds the port, channel and HAL on an existing module without creating a new one;
        /// subclasses can override it to do more.
        /// </summary>
        public virtual void Startup(int portID, IDataIOChannel channel, HALSpider hal)
        {
            PortID = portID;
            this.channel = channel;
            this.hal = hal;
        }
    }

    public class TestElement
    {
        protected TestElementHandler handler;
        protected TestResult result;
        protected bool enabled = false;
        protected int modulator = 1;
        /// <summary>
        /// Reads the name from the result, so it is the name passed to the constructor.
        /// </summary>
        public string Name
        {
            get { return result.TestName; }
        }
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
        public int Modulator
        {
            get { return modulator; }
        }

        protected SpiderTest.TestElementsRow dataRow = null;
        public SpiderTest.TestElementsRow DataRow
        {
            get { return dataRow; }
            // Attaching a row immediately copies the current counts into it, so a row attached
            // mid-run starts in step with the result.
            set 
            { 
                dataRow = value;
                if (dataRow != null)
                {
                    dataRow.Run_Count = result.RunCount;
                    dataRow.Error_Count = result.ErrorCount;
                }
            }
        }

        public TestResult Result
        {
            get { return result; }
        }

        public TestElement(string name, TestElementHandler handler)
        {
            result = new TestResult(name);
            this.handler = handler;
        }

        public TestElement(string name, TestElementHandler handler, int modulator)
            : this(name, handler)
        {
            this.modulator = modulator;
        }

        /// <summary>
        /// Each call with a handler adds one run, and a false return also adds one error. For
        /// example, three calls returning true, false, true leave RunCount 3 and ErrorCount 1. With
        /// no handler the counts stay unchanged, but the row is still refreshed.
        /// </summary>
        public virtual void Test()
        {
            if (handler != null)
            {
                bool tmpResult = handler();
                if (!tmpResult)
                {
                    result.ErrorCount = result.ErrorCount + 1;
                }
                result.RunCount = result.RunCount + 1;
            }
            if (dataRow != null)
            {
                dataRow.Run_Count = result.RunCount;
                dataRow.Error_Count = result.ErrorCount;
            }
        }

        /// <summary>
        /// Clears the result and zeroes the attached row's counts to match.
        /// </summary>
        public virtual void ResetResult()
        {
            result.Reset();
            if (dataRow != null)
            {
                dataRow.Error_Count = 0;
                dataRow.Run_Count = 0;
            }
        }

    }

    public class TestElementMultiBool : TestElement
    {
        private Dictionary<string, TestResult> multiResult = new Dictionary<string,TestResult>();
        public Dictionary<string, TestResult> MultiResult
        {
            get { return multiResult; }
            set { multiResult = value; }
        }

        /// <summary>
        /// Sub-results are keyed by TestName, so a duplicate name in the list makes Add throw.
        /// </summary>
        public TestElementMultiBool(string name, TestElementHandler handler, List<TestResult> multiResult)
            : base(name, handler)
        {
            foreach (TestResult r in multiResult)
            {
                this.multiResult.Add(r.TestName, r);
            }
        }

        public TestElementMultiBool(string name, TestElementHandler handler, List<TestResult> multiResult, int modulator)
            : base(name, handler, modulator)
        {
            foreach (TestResult r in multiResult)
            {
                this.multiResult.Add(r.TestName, r);
            }
        }

        /// <summary>
        /// Resets the main result and row first, then every sub-result.
        /// </summary>
        public override void ResetResult()
        {
            base.ResetResult();
            foreach (TestResult r in multiResult.Values)
            {
                r.Reset();
            }
        }
    }

}
