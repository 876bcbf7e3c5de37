/*
 * Holds a named view for XML serialization as two lists of ViewElement entries, one for all
 * elements and one for auto-updated elements. Each list is tagged with its element type for the
 * serializer.
 */
using System;
using System.Collections;

namespace Vista.Controls.Diagnostics.LLDiag
{
    /// <summary>
    /// Define the XML serialized View class
    /// </summary>
    [Serializable()]
    public class View
    {
        public string Name = "View";

        [Runtime.Serialization.RegularXmlArrayAttribute(typeof(ViewElement))]
        public ArrayList ViewElements = new ArrayList();

        [Runtime.Serialization.RegularXmlArrayAttribute(typeof(ViewElement))]
        public ArrayList AutoUpdateViewElements = new ArrayList();

        public bool Read()
        {

            return false;
        }

        public bool Write()
        {
            return false;
        }
    }
}
