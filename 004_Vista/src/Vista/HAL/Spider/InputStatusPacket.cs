using System;

namespace Vista.HAL.Spider
{
    [Serializable]
    public class InputStatusPacket : StatusPacket
    {
        /// <summary>
        /// Command values for ICTestControl; ICTEST_COMPLETE is 0.
        /// </summary>
        public const ushort ICTEST_IC = 0xEC02;
        public const ushort ICTEST_TEMP = 0xEC01;
        public const ushort ICTEST_COMPLETE = 0x0000;

        /// <summary>
        /// Returns the locked status of the 4500
        /// 0 = unlocked
        /// 1 = locked
        /// 2 = freerun
        /// 3 = custom
        /// </summary>
        public ushort FrameLocked
        {
            // Every property reads one 16-bit word of the packet by its index.
            get { return this[2]; }
        }
        /// <summary>
        /// Returns the HD15 sync status:
        /// 0 - no signal
        /// 1 - sync + field
        /// 2 - sync - field
        /// 3 - csync + field
        /// 4 - csync - field
        /// </summary>
        public HD15SyncStatus HD15SyncStatus
        {
            get { return (HD15SyncStatus)   this[3]; }
        }
        /// <summary>
        /// Reports the current horizontal frequency of the HD15 input
        /// </summary>
        public ushort HD15HFreq
        {
            get { return this[4]; }
        }
        /// <summary>
        /// Reports the total number of lines for the current VGA input
        /// </summary>
        public ushort HD15VTotal
        {
            get { return this[5]; }
        }
        /// <summary>
        /// If true, the HD15 input is interlaced.  If false or no HD15 signal, the HD15 input is progressive
        /// </summary>
        public bool HD15Interlaced
        {
            get { return this[6] == 1; }
        }
        /// <summary>
        /// Reports the presence of a DVI signal
        /// 0 - No signal
        /// 1 - DVI single link
        /// 2 - DVI Invalid State
        /// 3 - DVI dual link
        /// </summary>
        public DVIStatus DVIStatus
        {
            get
            {
                // Only 1 and 3 are mapped. The invalid state 2 and any unknown value are reported
                // as NoSignal.
                if (this[7] == 0x01)
                    return DVIStatus.Single;
                if (this[7] == 0x03)
                    return DVIStatus.Dual;
                return DVIStatus.NoSignal;
            }
        }
        /// <summary>
        /// Reports the presence and standard of the SDI signal
        /// 0 - no SDI signal
        /// bit0 = SMPTE292
        /// bit1 = SMPTE259
        /// bit2 = SMPTE344s1
        /// bit3 = SMPTE344s2
        /// bit4 = SMPTE424
        /// </summary>
        public SDIStatus SDIStatus
        {
            get { return (SDIStatus) this[9]; }
        }
        /// <summary>
        /// Reports the number of lines of the current/last SDI standard
        /// </summary>
        public ushort SDIVTotal
        {
            get { return this[10]; }
        }
        /// <summary>
        /// Reports the current interlaced/progressive state of the SDI signal (if it exists)
        /// </summary>
        public bool SDIInterlaced
        {
            get { return this[11] == 1 ;  }
        }
        /// <summary>
        /// Reports the number of JTag error messages received.
        /// </summary>
        public ushort JTagErrors
        {
            get { return this[12]; }
            set { this[12] = value; }
        }
        /// <summary>
        /// The digital HActive resolution
        /// </summary>
        public ushort DigitalHActive
        {
            get { return this[13]; }
            set { this[13] = value;  }
        }
        /// <summary>
        /// The digital VActive resolution
        /// </summary>
        public ushort DigitalVActive
        {
            get { return this[14]; }
            set { this[14] = value; }
        }

        /// <summary>
        /// The ICTEST flags are active-low: a clear bit means the check passed.
        /// </summary>
        public bool ICTEST_Temp_BusReady
        {
            get { return (this[16] & (0x01)) == 0;  }
        }
        public bool ICTEST_Temp_MfgID
        {
            get { return (this[16] & (0x02)) == 0; }
        }
        public bool ICTEST_Temp_ReadWrite
        {
            get { return (this[16] & (0x04)) == 0; }
        }
        public bool ICTEST_OneWire_BusReady
        {
            get { return (this[17] & (0x01)) == 0; }
        }
        public bool ICTEST_OneWire_Read
        {
            get { return (this[17] & (0x02)) == 0; }
        }
        public bool ICTEST_OneWire_ReadWrite
        {
            get { return (this[17] & (0x04)) == 0; }
        }
        public bool ICTEST_Prom_DeviceCount
        {
            get { return (this[18] & (0x01)) == 0; }
        }
        public bool ICTEST_Prom_Read0
        {
            get { return (this[18] & (0x02)) == 0; }
        }
        public bool ICTEST_Prom_Read1
        {
            get { return (this[18] & (0x04)) == 0; }
        }
        public bool ICTEST_1523_BusReady
        {
            get { return (this[19] & (0x01)) == 0; }
        }
        public bool ICTEST_1523_Read
        {
            get { return (this[19] & (0x02)) == 0; }
        }
        public bool ICTEST_1523_ReadWrite
        {
            get { return (this[19] & (0x04)) == 0; }
        }
        public bool ICTEST_GS1561_ReadWrite
        {
            get { return (this[20] & (0x01)) == 0; }
        }
        public bool ICTEST_GF9331_ReadWrite
        {
            get { return (this[21] & (0x01)) == 0; }
        }
        public bool ICTEST_GF9330_ReadWrite
        {
            get { return (this[22] & (0x01)) == 0; }
        }

        public ushort ICTest_TestControl
        {
            get { return this[31]; }
            set { this[31] = value; }
        }
        /// <summary>
        /// The HTotal value of the current HD15 timing
        /// </summary>
        public ushort HD15ActualHTotal
        {
            get { return this[34]; }
            set { this[34] = value; }
        }
        /// <summary>
        /// The measured vactive of the HD15 input
        /// </summary>
        public ushort HD15MeasuredVActive
        {
            get { return this[35]; }
            set { this[35] = value; }
        }
        /// <summary>
        /// The measured vary holdoff of the HD15 input
        /// </summary>
        public ushort HD15MeasuredVHoldoff
        {
            get { return this[36]; }
            set { this[36] = value; }
        }
        /// <summary>
        /// The measured hactive of the HD15 input
        /// </summary>
        public ushort HD15MeasuredHActive
        {
            get { return this[37]; }
            set { this[37] = value; }
        }
        /// <summary>
        /// The measured hvary holdoff of the HD15 input
        /// </summary>
        public ushort HD15MeasuredHHoldoff
        {
            get { return this[38]; }
            set { this[38] = value; }
        }
        public bool HD15MeasurementsReady
        {
            get { return this[39] == 1; }
            // Written as 1 or 0, so it matches the getter's equality test.
            set { this[39] = (ushort)(value ? 1 : 0); }
        }
        public bool InputTimingChanged
        {
            // Only bit 0 of this word is tested.
            get { return (this[40] & 0x01) == 1;  }
        }

        public ushort SDIStandard
        {
            get { return this[43];  } 
        }
    }    
}
