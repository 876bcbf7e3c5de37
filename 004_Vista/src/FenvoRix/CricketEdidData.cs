/*
 * Supplies factory default EDID data for digital and analog outputs. Each property read builds a
 * new EdidData and fills it from an embedded byte resource, so every caller gets its own instance.
 */
#region Using

using System;
using System.Diagnostics;
using Vista.HAL;
using Vista.Diagnostics;

#endregion // Using

namespace FenvoRix
{
    public static class CricketEdidData
    {
        public static EdidData FactoryDigitalDefault
        {
            get
            {
                EdidData data = new EdidData();
                loadDefault(Vista.Properties.Resources.DefaultEdid_X20_Digital, data);
                return data;
            }
        }

        public static EdidData FactoryAnalogDefault
        {
            get
            {
                EdidData data = new EdidData();
                loadDefault(Vista.Properties.Resources.DefaultEdid_X20_Analog, data);
                return data;
            }
        }

        /// <summary>
        /// A parse exception is traced at Error level and swallowed. The caller still receives the
        /// EdidData object, in whatever state FromByteArray left it.
        /// </summary>
        static private void loadDefault(Byte[] edidBytes, EdidData data)
        {
            try
            {
                data.FromByteArray(edidBytes);
            }
            catch (System.Exception e)
            {
                Vista.Diagnostics.TraceQueue.Trace("Exception loading defaults: " + e.Message, TracingLevel.Error);
            }
        }
    }
}
