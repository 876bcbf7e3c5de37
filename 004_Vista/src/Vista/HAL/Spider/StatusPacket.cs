using System;
using Vista.Runtime.Serialization;

namespace Vista.HAL.Spider
{
    /// <summary>
    /// A communication packet for reading the status of Spider's
    /// FPGA.
    /// </summary>
    /// <remarks>
    /// Basic CPLD drivers and utilities should use this type of packet for communications.
    /// </remarks>
    [Serializable]
    public class StatusPacket : Packet
    {
        /// <summary>
        /// <b>Word 0</b> The integer portion of the Temperature Sensor on the Local board.
        /// </summary>
        public ushort LocalTemp
        {
            get
            {
                return this[0];
            }
        }

        /// <summary>
        /// <b>Word 1</b> The integer portion of the Temperature Sensor on the Remote board.
        /// </summary>
        public ushort RemoteTemp
        {
            get
            {
                return this[1];
            }
        }

        /// <summary>
        /// <b>Word 16</b> Result of the Temperature sensor's communication initialization test.
        /// </summary>
        public I2CTestResult TemperatureICTest
        {
            get
            {
                // Bits are tested from lowest to highest and the first set bit decides the result,
                // so 0x6 reports ReadFailed, not VerifyFailed.
                ushort result = this[16];

                if (result == 0)
                    return I2CTestResult.Passed;

                // A nonzero word with none of bits 0 to 2 set, such as 0x8, falls through to
                // UnknownFailure.
                if ((result & 1) > 0)
                    return I2CTestResult.BusReadyFailed;

                if ((result & 2) > 0)
                    return I2CTestResult.ReadFailed;

                if ((result & 4) > 0)
                    return I2CTestResult.VerifyFailed;

                return I2CTestResult.UnknownFailure;
            }
        }

        /// <summary>
        /// <b>Word 17 </b> Result of the EEProm's communication initialization test.
        /// </summary>
        public I2CTestResult EepromICTest
        {
            get
            {
                ushort result = this[17];

                // Same decoding as TemperatureICTest, applied to word 17, where the lowest set bit
                // wins.
                if (result == 0)
                    return I2CTestResult.Passed;

                if ((result & 1) > 0)
                    return I2CTestResult.BusReadyFailed;

                if ((result & 2) > 0)
                    return I2CTestResult.ReadFailed;

                if ((result & 4) > 0)
                    return I2CTestResult.VerifyFailed;

                return I2CTestResult.UnknownFailure;
            }
        }

        /// <summary>
        /// <b>Word 128</b> Count of MGT TX Initialization completions on PPC1
        /// </summary>
        public ushort PPC0_LoopCount
        {
            get
            {
                return this[128];
            }
        }

        /// <summary>
        /// <b>Word 129</b> Count of MGT TX Initialization completions on PPC2
        /// </summary>
        public ushort PPC1_LoopCount
        {
            get
            {
                return this[129];
            }
        }

        /// <summary>
        /// <b>Word 130</b> Count of the Input Video Framerate
        /// </summary>
        public ushort VIFramePeriod
        {
            get
            {
                return this[130];
            }
        }

        /// <summary>
        /// <b>Word 131</b> Count Iterations of MGT TX Initializations on PowerPC1.
        /// </summary>
        public ushort PPC0_BootCount
        {
            get
            {
                return this[131];
            }
        }

        /// <summary>
        /// <b>Word 132</b> Count of MGT TX Iniitialization completions on PPC2
        /// </summary>
        public ushort PPC1_BootCount
        {
            get
            {
                return this[132];
            }
        }

        /// <summary>
        /// <b>Word 133</b> Count of VideoMGT2 RX Errors
        /// </summary>
        public ushort MGT2RX_ErrorCount
        {
            get
            {
                return this[133];
            }
        }

        /// <summary>
        /// <b>Word 134</b> Count of VideoMGT3 RX Errors
        /// </summary>
        public ushort MGT3RX_ErrorCount
        {
            get
            {
                return this[134];
            }
        }

        /// <summary>
        /// <b>Word 135</b> Count of VideoMGT1 RX Errors
        /// </summary>
        public ushort MGT1RX_ErrorCount
        {
            get
            {
                return this[135];
            }
        }

        /// <summary>
        /// <b>Word 136</b> Count of VideoMGT4 RX Errors
        /// </summary>
        public ushort MGT4RX_ErrorCount
        {
            get
            {
                return this[136];
            }
        }

        /// <summary>
        /// <b>Word 137</b> Count of VideoMGT6 RX Errors
        /// </summary>
        public ushort MGT6RX_ErrorCount
        {
            get
            {
                return this[137];
            }
        }

        /// <summary>
        /// <b>Word 138</b> Count of VideoMGT7 RX Errors
        /// </summary>
        public ushort MGT7RX_ErrorCount
        {
            get
            {
                return this[138];
            }
        }

        /// <summary>
        /// <b>Word 139</b> Count of VideoMGT5 RX Errors
        /// </summary>
        public ushort MGT5RX_ErrorCount
        {
            get
            {
                return this[139];
            }
        }

        /// <summary>
        /// <b>Word 140</b> Count of VideoMGT8 RX Errors
        /// </summary>
        public ushort MGT8RX_ErrorCount
        {
            get
            {
                return this[140];
            }
        }

        /// <summary>
        /// Summary of the error codes. Returns pass if all error codes are clear.
        /// </summary>
        public string StatusSummary
        {
            get
            {
                  // LoopCount words 128 and 129 and VIFramePeriod are not checked, so nonzero
                  // values there still give "Pass". Every boot count and MGT RX error count must
                  // be zero.
                  if (PPC0_BootCount == 0 &&
                      PPC1_BootCount == 0 &&
                      MGT1RX_ErrorCount == 0 &&
                      MGT2RX_ErrorCount == 0 &&
                      MGT3RX_ErrorCount == 0 &&
                      MGT4RX_ErrorCount == 0 &&
                      MGT5RX_ErrorCount == 0 &&
                      MGT6RX_ErrorCount == 0 &&
                      MGT7RX_ErrorCount == 0 &&
                      MGT8RX_ErrorCount == 0)
                    {
                        return "Pass";
                    }

                    return "Fail";
                }
        }
        /// <summary>
        /// Zeros all reset words in the packet. 
        /// </summary>
        public void ResetStatus() {
            // Words 128 to 141 inclusive are cleared, which covers the loop, boot and error
            // counters and word 141 after them. The temperature and self-test words below 128 keep
            // their values.
            for(int index = 128; index <= 141; index++)
                this[index] = 0;
        }
    }

    /// <summary>
    /// A status view for the DX4 output board. It adds lock, hot-plug and per-chip self-test flags
    /// in words 2 to 31 on top of the base status words.
    /// </summary>
    [Serializable]
    public class OutputDX4StatusPacket : StatusPacket {

        /// <summary>
        /// These are candidate values for word 31 (ICTest_TestControl). Zero is the completed
        /// state.
        /// </summary>
        public const ushort ICTEST_IC = 0xEC02;
        public const ushort ICTEST_TEMP = 0xEC01;
        public const ushort ICTEST_COMPLETE = 0;

        /// <summary>
        /// This flag and the hot-plug flags below are true only when their word is exactly 1, and
        /// any other nonzero value reads as false.
        /// </summary>
        public bool FrameLocked {
            get {
                return this[2] == 1;
            }
        }

        public ushort ActualVTotal {
            get {
                return this[3];
            }
        }

        public bool DVIAHotPlug {
            get {
                return this[4] == 1;
            }
        }

        public bool DVIBHotPlug {
            get {
                return this[5] == 1;
            }
        }

        public bool DVICHotPlug {
            get {
                return this[6] == 1;
            }
        }

        /// <summary>
        /// This word is settable, unlike the other status words, so it can be cleared before the
        /// packet is sent back.
        /// </summary>
        public ushort JTagErrors {
            get {
                return this[7];
            }
            set {
                this[7] = value;
            }
        }

        public bool DVIDHotPlug {
            get {
                return this[8] == 1;
            }
        }

        public bool IsFrameLockable {
            get {
                return this[9] == 1;
            }
        }

        public bool IsX4ModeValid {
            get {
                return this[10] == 1;
            }
        }

        /// <summary>
        /// In each ICTEST flag a clear bit means that step passed. Bit 0 is bus ready, bit 1 is the
        /// read or ID step, and bit 2 is the read/write step.
        /// </summary>
        public bool ICTEST_Temp_BusReady {
            get {
                // A test word of 0 makes all three flags true, which matches the Passed result of
                // the base TemperatureICTest.
                return (this[16] & 0x1) == 0;
            }
        }

        public bool ICTEST_Temp_MfgID {
            get {
                return (this[16] & 0x2) == 0;
            }
        }

        public bool ICTEST_Temp_ReadWrite {
            get {
                return (this[16] & 0x4) == 0;
            }
        }

        public bool ICTEST_OneWire_BusReady {
            get {
                return (this[17] & 0x1) == 0;
            }
        }

        public bool ICTEST_OneWire_Read {
            get {
                return (this[17] & 0x2) == 0;
            }
        }

        public bool ICTEST_OneWire_ReadWrite {
            get {
                return (this[17] & 0x4) == 0;
            }
        }

        /// <summary>
        /// In word 18 the three bits are device count, read 0 and read 1, not bus ready, read and
        /// read/write.
        /// </summary>
        public bool ICTEST_Prom_DeviceCount {
            get {
                return (this[18] & 0x1) == 0;
            }
        }

        public bool ICTEST_Prom_Read0 {
            get {
                return (this[18] & 0x2) == 0;
            }
        }

        public bool ICTEST_Prom_Read1 {
            get {
                return (this[18] & 0x4) == 0;
            }
        }

        public bool ICTEST_1523_BusReady {
            get {
                return (this[19] & 0x1) == 0;
            }
        }

        public bool ICTEST_1523_Read {
            get {
                return (this[19] & 0x2) == 0;
            }
        }

        public bool ICTEST_1523_ReadWrite {
            get {
                return (this[19] & 0x4) == 0;
            }
        }

        /// <summary>
        /// Words 20 to 27 pair one master and one slave per DVI channel A to D, using the same bit
        /// layout.
        /// </summary>
        public bool ICTEST_DVIAMaster_BusReady {
            get {
                return (this[20] & 0x1) == 0;
            }
        }

        public bool ICTEST_DVIAMaster_Read {
            get {
                return (this[20] & 0x2) == 0;
            }
        }

        public bool ICTEST_DVIAMaster_ReadWrite {
            get {
                return (this[20] & 0x4) == 0;
            }
        }

        public bool ICTEST_DVIASlave_BusReady {
            get {
                return (this[21] & 0x1) == 0;
            }
        }

        public bool ICTEST_DVIASlave_Read {
            get {
                return (this[21] & 0x2) == 0;
            }
        }

        public bool ICTEST_DVIASlave_ReadWrite {
            get {
                return (this[21] & 0x4) == 0;
            }
        }

        public bool ICTEST_DVIBMaster_BusReady {
            get {
                return (this[22] & 0x1) == 0;
            }
        }

        public bool ICTEST_DVIBMaster_Read {
            get {
                return (this[22] & 0x2) == 0;
            }
        }

        public bool ICTEST_DVIBMaster_ReadWrite {
            get {
                return (this[22] & 0x4) == 0;
            }
        }

        public bool ICTEST_DVIBSlave_BusReady {
            get {
                return (this[23] & 0x1) == 0;
            }
        }

        public bool ICTEST_DVIBSlave_Read {
            get {
                return (this[23] & 0x2) == 0;
            }
        }

        public bool ICTEST_DVIBSlave_ReadWrite {
            get {
                return (this[23] & 0x4) == 0;
            }
        }

        public bool ICTEST_DVICMaster_BusReady {
            get {
                return (this[24] & 0x1) == 0;
            }
        }

        public bool ICTEST_DVICMaster_Read {
            get {
                return (this[24] & 0x2) == 0;
            }
        }

        public bool ICTEST_DVICMaster_ReadWrite {
            get {
                return (this[24] & 0x4) == 0;
            }
        }

        public bool ICTEST_DVICSlave_BusReady {
            get {
                return (this[25] & 0x1) == 0;
            }
        }

        public bool ICTEST_DVICSlave_Read {
            get {
                return (this[25] & 0x2) == 0;
            }
        }

        public bool ICTEST_DVICSlave_ReadWrite {
            get {
                return (this[25] & 0x4) == 0;
            }
        }

        public bool ICTEST_DVIDMaster_BusReady {
            get {
                return (this[26] & 0x1) == 0;
            }
        }

        public bool ICTEST_DVIDMaster_Read {
            get {
                return (this[26] & 0x2) == 0;
            }
        }

        public bool ICTEST_DVIDMaster_ReadWrite {
            get {
                return (this[26] & 0x4) == 0;
            }
        }

        public bool ICTEST_DVIDSlave_BusReady {
            get {
                return (this[27] & 0x1) == 0;
            }
        }

        public bool ICTEST_DVIDSlave_Read {
            get {
                return (this[27] & 0x2) == 0;
            }
        }

        public bool ICTEST_DVIDSlave_ReadWrite {
            get {
                return (this[27] & 0x4) == 0;
            }
        }

        /// <summary>
        /// Word 31 takes the ICTEST_* constants declared above.
        /// </summary>
        public ushort ICTest_TestControl {
            get {
                return this[31];
            }
            set {
                this[31] = value;
            }
        }
    }
}
