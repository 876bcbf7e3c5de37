using Vista.HAL.Spider;
using System.Collections;
using System.Collections.Generic;
using Vista.Diagnostics;

namespace Vista.SystemManager.Spider.TestModules
{
    /// <summary>
    /// This class provides read-only key value access to element names/value pairs.
    /// </summary>
    public class TestElementNameValPairs
    {
        /// <summary>
        /// This member stores the name and value pairs in a sorted list.
        /// </summary>
        protected SortedList nameValues;

        /// <summary>
        /// This method initializes name/value for the element.
        /// </summary>
        public TestElementNameValPairs(SortedList nameValues)
        {
            //store name values
            this.nameValues = nameValues;
        }
    }
}
