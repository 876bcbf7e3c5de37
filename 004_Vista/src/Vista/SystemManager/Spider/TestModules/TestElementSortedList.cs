/*
 * Keeps test elements in a SortedList keyed by their result's test name, so enumeration runs in
 * name order. Adding an element whose name already exists replaces the old entry, null elements
 * are ignored, and looking up a missing name returns null.
 */
using System.Collections.Generic;
using System.Collections;
using Vista.Diagnostics;

namespace Vista.SystemManager.Spider.TestModules
{
    public class TestElementSortedList : SortedList
    {
        public TestElementSortedList()
            : base()
        {

        }

        public new TestElement this[string name]
        {
            get
            {
                if (base.ContainsKey(name))
                {
                    return (TestElement)base[name];
                }
                return null;
            }
        }

        public void Add(TestElement element)
        {
            if (element == null)
            {
                return;
            }

            if (base.ContainsKey(element.Result.TestName))
            {
                base.Remove(element.Result.TestName);
            }
            base.Add(element.Result.TestName, element);
        }

        /// <summary>
        /// Yields the TestElement values in key order rather than the key/value entries the base
        /// enumerator returns.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.Values.GetEnumerator();
        }
    }
}
