using System;

namespace Vista.HAL.Spider
{
    /// <summary>
    /// This class provides Status data for a Output module.
    /// </summary>
    [ Serializable ]
    public class OutputStatusPacket : StatusPacket
    {
        /// <summary>
        /// This const defines the valude of the ICTest_Control register.
        /// </summary>
        public const ushort ICTEST_IC = 0xEC02;

        /// <summary>
        /// This const defines the valude of the ICTest_Control register for
        /// temperature.
        /// </summary>
        public const ushort ICTEST_TEMP = 0xEC01;

        /// <summary>
        /// This const defines the value of the ICTest_Control register to tell
        /// the module the tests are complete.
        /// </summary>
        public const ushort ICTEST_COMPLETE = 0x0000;
            
        /// <summary>
        /// This property returns true if the hardware is frame locked, false
        /// if it is not.
        /// </summary>
        public new bool FrameLocked
        {
            // Word 2 reads as locked only when exactly 1; any other nonzero value is unlocked.
            get { return (this[2] == 1); }
        }

        /// <summary>
        /// This property returns the VTotal measured by the hardware.
        /// </summary>
        public new ushort ActualVTotal
        {
            // Hides the base ActualVTotal and reads it from word 3 of this packet's layout.
            get { return this[3]; }
        }

        /// <summary>
        /// This property returns true if DVIA hotplug is active.
        /// </summary>
        public bool DVIAHotPlug
        {
            // Word 4 is active only when it equals 1.
            get { return (this[4] == 1); }
        }

        /// <summary>
        /// This property returns true if DVIB hotplug is active.
        /// </summary>
        public bool DVIBHotPlug
        {
            get { return (this[5] == 1); }
        }

        /// <summary>
        /// This property returns true if the serial digital interface is locked.
        /// </summary>
        public bool SDILocked
        {
            get { return (this[6] == 1); }
        }

        /// <summary>
        /// This property returns the number of jTag errors that occurred during
        /// jTag programming.
        /// </summary>
        public ushort JTagErrors
        {
            // The only writable field so far, so the count can be reset in the packet.
            get { return this[7]; }
            set { this[7] = value; }
        }

        /// <summary>
        /// This property returns true if the ICTest_Temp_BusReady bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_Temp_BusReady
        {
            // The ICTEST bits report success when clear: a set bit in words 16 to 24 means that
            // check failed, so these properties return true when the test passed.
            get { return ( ( this[16] & 0x01 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_Temp_MfgID bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_Temp_MfgID
        {
            // Bit 0x02 of word 16.
            get { return ( ( this[16] & 0x02 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_Temp_ReadWrite bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_Temp_ReadWrite
        {
            // Bit 0x04 of word 16; words 16 to 23 each use the low three bits for one device.
            get { return ( ( this[16] & 0x04 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_OneWire_BusReady bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_OneWire_BusReady
        {
            // Word 17 groups the one-wire checks.
            get { return ( ( this[17] & 0x01 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_OneWire_Read bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_OneWire_Read
        {
            get { return ( ( this[17] & 0x02 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_OneWire_ReadWrite bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_OneWire_ReadWrite
        {
            get { return ( ( this[17] & 0x04 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_Prom_DeviceCount bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_Prom_DeviceCount
        {
            // Word 18 groups the PROM checks.
            get { return ( ( this[18] & 0x01 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_Prom_Read0 bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_Prom_Read0
        {
            get { return ( ( this[18] & 0x02 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_Prom_Read1 bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_Prom_Read1
        {
            get { return ( ( this[18] & 0x04 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_1523_BusReady bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_1523_BusReady
        {
            // Word 19 groups the 1523 checks.
            get { return ( ( this[19] & 0x01 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_1523_Read bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_1523_Read
        {
            get { return ( ( this[19] & 0x02 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_1523_ReadWrite bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_1523_ReadWrite
        {
            get { return ( ( this[19] & 0x04 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIAMaster_BusReady bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIAMaster_BusReady
        {
            // Words 20 and 21 hold the DVIA master and slave checks.
            get { return ( ( this[20] & 0x01 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIAMaster_Read bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIAMaster_Read
        {
            get { return ( ( this[20] & 0x02 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIAMaster_ReadWrite bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIAMaster_ReadWrite
        {
            get { return ( ( this[20] & 0x04 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIASlave_BusReady bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIASlave_BusReady
        {
            get { return ( ( this[21] & 0x01 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIASlave_Read bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIASlave_Read
        {
            get { return ( ( this[21] & 0x02 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIASlave_ReadWrite bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIASlave_ReadWrite
        {
            get { return ( ( this[21] & 0x04 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIBMaster_BusReady bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIBMaster_BusReady
        {
            // Words 22 and 23 hold the DVIB master and slave checks.
            get { return ( ( this[22] & 0x01 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIBMaster_Read bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIBMaster_Read
        {
            get { return ( ( this[22] & 0x02 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIBMaster_ReadWrite bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIBMaster_ReadWrite
        {
            get { return ( ( this[22] & 0x04 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIBSlave_BusReady bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIBSlave_BusReady
        {
            get { return ( ( this[23] & 0x01 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIBSlave_Read bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIBSlave_Read
        {
            get { return ( ( this[23] & 0x02 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_DVIBSlave_ReadWrite bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_DVIBSlave_ReadWrite
        {
            get { return ( ( this[23] & 0x04 ) == 0x00 ); }
        }

        /// <summary>
        /// This property returns true if the ICTest_GS1532_ReadWrite bit is clear, false
        /// otherwise.
        /// </summary>
        public bool ICTEST_GS1532_ReadWrite
        {
            // Word 24 uses only bit 0x01.
            get { return ( ( this[24] & 0x01 ) == 0x00 ); }
        }

        /// <summary>
        /// This property accesses the ICTest_Control register.
        /// </summary>
        public ushort ICTest_TestControl
        {
            // Writing ICTEST_IC or ICTEST_TEMP here selects a test, and ICTEST_COMPLETE (0) tells
            // the module the tests are done.
            get { return this[31]; }
            set { this[31] = value; }
        }

        /// <summary>
        /// This property returns the current frame period of the output (PGEN mode).
        /// </summary>
        public ushort FramePeriod
        {
            // Word 130 lies far past the test words, so the packet must be at least 131 words
            // long.
            get { return this[130]; }
        }
    }
}
