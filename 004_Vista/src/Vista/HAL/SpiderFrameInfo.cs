/*
 * Holds frame hardware settings (port enables, installed options, calibration use) whose defaults
 * are replaced from an XML file at a fixed path when constructed. If the file does not exist, the
 * defaults are written out to create it. If loading throws, the error is traced and the current
 * values are saved again, and a failed save is traced as well. PortFlags packs the eight port
 * enables into an active-low mask.
 */
using System.IO;

using Vista.Runtime.Serialization;
using Vista.Diagnostics;

namespace Vista.HAL
{
    public class SpiderFrameInfo
    {
        const string fileName = @"c:\SpyderFrameInfo.xml";

        /// <summary>
        /// Starts from all ones and clears bit n-1 for each enabled port n, so a 0 bit means
        /// enabled and the top eight bits stay set; only ports 1 and 3 enabled gives 0xFFFA, all
        /// enabled gives 0xFF00.
        /// </summary>
        public ushort PortFlags { 
            get {
                ushort val = 0xFFFF;

                if (Port1Enabled) { clearBit(ref val, 0); }
                if (Port2Enabled) { clearBit(ref val, 1); }
                if (Port3Enabled) { clearBit(ref val, 2); }
                if(Port4Enabled) { clearBit(ref val, 3); }
                if (Port5Enabled) { clearBit(ref val, 4); }
                if (Port6Enabled) { clearBit(ref val, 5); }
                if (Port7Enabled) { clearBit(ref val, 6); }
                if (Port8Enabled) { clearBit(ref val, 7); }
                return val;
            }
        }
        public bool Port1Enabled = true;
        public bool Port2Enabled = true;
        public bool Port3Enabled = true;
        public bool Port4Enabled = true;
        public bool Port5Enabled = true;
        public bool Port6Enabled = true;        
        public bool Port7Enabled = true;
        public bool Port8Enabled = true;

        public bool ExpansionInstalled = true;
        public bool CompositeSVideoInstalled = false;

        public bool UseCalibrationFile = false;

        public SpiderFrameInfo()
        {
            try
            {
                if (File.Exists(fileName))
                {
                    RegularXmlSerializer.Deserialize(fileName, this.GetType(), this, false);
                }
                else
                {
                    RegularXmlSerializer.Serialize(fileName, this.GetType(), this);
                }
            }
            catch
            {
                TraceQueue.Trace("Error Loading c:\\SpyderFrameInfo.xml", TracingLevel.Error, this);
                try
                {
                    // Rewrites the file with the values currently held so a file unreadable on
                    // this run is replaced.
                    RegularXmlSerializer.Serialize(fileName, this.GetType(), this);
                }
                catch
                {
                    TraceQueue.Trace("Error Saving c:\\SpyderFrameInfo.xml", TracingLevel.Error, this);
                }
            }
        }

        private void clearBit(ref ushort val, int bit)
        {
            // The complement is computed as int, so the cast back to ushort keeps only the low 16
            // bits of the mask.
            val &= (ushort)~(1 << bit);
        }
    }
}
