using System;
using Vista.SystemManager.Spider;


namespace Vista.SystemManager.Spider.TestModules
{
    /// <summary>
    /// Base result type from which all tests inherit
    /// </summary>
    [Serializable]
    public class TestResult : ICloneable
    {
        private int runCount;
        private int errorCount;
        private string testName;
        /// <summary>
        /// When set, count changes are written through to this row as well.
        /// </summary>
        protected SpiderTest.SubResultsRow myRow;


        /// <summary>
        /// DataRow associated with this result
        /// </summary>
        public SpiderTest.SubResultsRow DataRow
        {
            get { return myRow; }
            set { myRow = value; }
        }


        /// <summary>
        /// Number of error that occurred during the test
        /// </summary>
        public int ErrorCount
        {
            get { return errorCount; }
            set
            {
                // The field is updated even when no row is attached, so the value still holds
                // until a row is set later.
                errorCount = value;
                if (myRow != null)
                {
                    myRow.Error_Count = errorCount;
                }
            }
        }


        /// <summary>
        /// Number of times the test has been run
        /// </summary>
        public int RunCount
        {
            get { return runCount; }
            set
            {
                runCount = value;
                if (myRow != null)
                {
                    myRow.Run_Count = runCount;
                }
            }
        }


        /// <summary>
        /// Name of the test
        /// </summary>
        public string TestName
        {
            get { return testName; }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Test name</param>
        public TestResult(string name)
        {
            testName = name;
        }


        /// <summary>
        /// Reset the run and error counts
        /// </summary>
        public virtual void Reset()
        {
            // Writes the fields directly and then updates the row once, rather than going through
            // both setters.
            runCount = 0;
            errorCount = 0;

            if (myRow != null)
            {
                myRow.Run_Count = runCount;
                myRow.Error_Count = errorCount;
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Shallow copy: the clone shares the same DataRow, so count changes made through it also
        /// update the original's row.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
