/*
 * Keeps the caller's SortedList reference, not a copy, in a protected field for subclasses.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vista.SystemManager.TestModules
{
    public class TestElementNameValPairs
    {
        protected SortedList nameValues;
        public TestElementNameValPairs(SortedList nameValues)
        {
            this.nameValues = nameValues;
        }

    }
}
