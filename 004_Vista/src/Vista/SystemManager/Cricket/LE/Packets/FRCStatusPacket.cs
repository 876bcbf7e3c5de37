using System;
using Vista.HAL;
using System.Threading;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    [Serializable]
    public class FRCStatusPacket : Packet
    {
        /// <summary>
        /// The port's parity selects which of the paired HDCP words below belong to this port.
        /// </summary>
        private bool isEvenPort { get { return (PortID % 2) == 0; } }

        #region Room Temperature
        public Int16 LocalTemp { get { return (Int16)this[0]; } }
        public Int16 RemoteTemp { get { return (Int16)this[1]; } }
        #endregion

        #region Stereo
        public float StereoSyncFreq
        {
            get
            {
                // The two words combine as a 12-bit-shifted period count against a 100,000,000
                // reference. A zero count divides by zero, giving infinity, which is reported as
                // 0.
                float rtn = 100000000.0f / ((this[28] << 12) + this[29]);
                if (float.IsInfinity(rtn)) return 0;
                
                return rtn;
            }
        }
        #endregion

        #region Analog Input
        public bool Analog_HSyncActivity { get { return (this[3] & 0x8000) > 0; } }     // bit 15
        public bool Analog_VSyncActivity { get { return (this[3] & 0x4000) > 0; } }     // bit 14
        public bool Analog_SOGActivity { get { return (this[3] & 0x2000) > 0; } }       // bit 13 Sync On Green
        public UInt16 Analog_VTotal { get { return (UInt16)(this[3] & 0x1FFF); } }      // bits 12..0, rollover counter

        public UInt16 Analog_VFirstActLine { get { return this[4]; } }                  // rollover counter
        public UInt16 Analog_VLastActLine { get { return this[5]; } }                   // rollover counter
        /// <summary>
        /// When the last active line is before the first, because the counters rolled over, the
        /// ushort cast wraps instead of going negative.
        /// </summary>
        public UInt16 Analog_VActive { get { return (UInt16)(Analog_VLastActLine - Analog_VFirstActLine + 1); } }

        /// <summary>
        /// Unlike the stereo and DVI frequencies, a zero count here is not guarded, so infinity can
        /// be returned.
        /// </summary>
        public float Analog_VFreq { get { return ((float)Math.Pow(10, 8)) / ((this[6] << 12) + this[7]); } }    // rollover counter

        // VSYNC's active time in the unit of Analog_HTotal number
        public UInt16 Analog_VSyncTime { get { return this[8]; } }	                    // rollover counter
        /// <summary>
        /// This is in units of the horizontal total time. If Analog_HTotalTime is 0, the result is
        /// infinity or NaN.
        /// </summary>
        public float Analog_VSyncWidth { get { return Analog_VSyncTime / Analog_HTotalTime; } }

        // Horizontal total and active times in micro-seconds, with 2 decimal precision
        public float Analog_HTotalTime { get { return ((float)this[9]) / 100; } }	    // rollover counter: Hsync is active
        public float Analog_HSyncTime { get { return ((float)this[10]) / 100; } }	    // rollover counter: Hsync is inactive
        public float Analog_HFirstActTime { get { return ((float)this[11]) / 100; } }   // rollover counter: Hsync is inactive
        public float Analog_HLastActTime { get { return ((float)this[12]) / 100; } }    // rollover counter: Hsync is inactive
        #endregion

        #region Digital Input    		
        public bool DVI_CarrierDetect { get { return (this[13] & 0x8000) > 0; } }       // DO timeout : Note: DI = Digital Input, DO = Digital Output
        public bool DVI_DualLink { get { return ((this[13] & 0x4000) > 0); } }          // bit 14 - Dual DVI Link detect is present.
        public UInt16 DVI_VActiveLines { get { return (UInt16)(this[13] & 0x0FFF); } }

        public UInt16 DVI_HActivePixels { get { return (UInt16)(this[14] & 0x0FFF); } }
        #endregion

        public float DVI_DetectedFrequency { get { float rtn = 100000000.0f / ((this[25] << 12) + this[26]); if (float.IsInfinity(rtn)) return 0; return rtn; } }

        #region SDI
        public bool SDI_Locked { get { return ((this[15] & 0x8000) > 0); } }            // [15]='1' = RX locked         
        public UInt16 SDI_Freq { get { return (UInt16)((this[15] >> 8) & 0x0007); } }   // [10]'1' - 480;'2' - 576; '3' - 720-24; '4'- 720-25; '5' - 720-30; '6'-1080-30; '7'-1080-25;        
        public UInt16 SDI_Format { get { return (UInt16)(this[15] & 0x000F); } }        // [1] = '0'=burst 10bit uyvy; '1'= gain adj 10bit uyvy; '2'=burst 8bit uyvy; '3'= gain adj 8bit uyvy        
        // '8' - 480i-1 [525line]; '9' - 480i-2 [525line]; 'A' - 576i-1 [625line]; 'B' - 576i-1 [625line]; 'E' - 1080i [1125line]; 'F' - 720p [750line].        
        #endregion

        #region Component Input
        public bool Component_MeasurementsValid { get { return (this[16] & 0x8000) > 0; } }                        // [13]='1' - Valid HFreq, VFreq, LineCount, Interlace measurements.   
        public bool Component_Interlaced { get { return (this[16] & 0x4000) > 0; } }	                            // [12]='1' - Interlaced otherwise Progressive. 1080i = 562; 576i = 312; 480i = 262
        /// <summary>
        /// The low 14 bits are a period count against 229,090,880. A zero count gives infinity,
        /// since there is no guard here.
        /// </summary>
        public float Component_HFreq { get { float rtn = this[16] & 0x3FFF; return (float)(229090880.0f / rtn); } }	// [4:0] + [7:0] = HFreq rollover counter
        public UInt16 Component_LineCountPerVSync { get { return (UInt16)((this[17] & 0xF800) >> 11); } }	        // [10:0] = Linecount portion of measurements rollover counter
        public UInt16 Component_LineCountPerField { get { return (UInt16)(this[17] & 0x07FF); } }	                // [10:0] = Linecount portion of measurements rollover counter
        public bool Component_FreeRunMode { get { return (this[18] & 0x8000) > 0; } }                                // [15]='1' - ignore external VSync in Freerun Mode.        
        public float Component_VFreq
        {
            get
            {
                // The low 13 bits multiplied by 256 divide into 28,636,360. The result is halved
                // for interlaced input, so a field count is turned into a frame rate.
                int vFreqTable = this[18] & 0x1FFF;
                float rtn = 28636360.0f / (vFreqTable * 256);
                if (this.Component_Interlaced) rtn /= 2.0f;

                return rtn; 
            }
        }	
        // [5:0] + [7:0] = VFreq rollover counter. VFreq (Frequency Table - Interlaced) = 858050 = 1080i; 1000060 = 576i; 1001350 = 480i
        // VFreq (Frequency Table - Progressive) = 5731810 = 720p; 2863640 = 576p = 480p                       

        public int Component_VTotal
        {
            get
            {
                // When interlaced, the line count covers a single field, so the frame total is two
                // fields plus one line.
                if (Component_Interlaced) return Component_LineCountPerField * 2 + 1;
                else return Component_LineCountPerField;
            }
        }
        #endregion

        #region Svideo Input
        public bool SVid_FreeRunMode { get { return ((this[19] & 0x8000) > 0); } }	       // [15]='1' - ignore HS and VS in Free Run Mode.
        public bool SVid_Interlaced { get { return ((this[19] & 0x0800) > 0); } }	       // [11]='1' - Interlaced (Ex. 480i/576i), '0' - progressive (Ex. 480p/576p).
        public InputSVidSignal SVid_Signal { get { return (InputSVidSignal)((this[19] & 0x0400) >> 10); } }	    // [10]='0' - Composite Video, '1' - External HSync/VSync.     
        public InputSVidRate SVid_Rate { get { return (InputSVidRate)((this[19] & 0x200) >> 9); } }	       // [9]='0' - 50Hz Field Rate (Ex. 480p/576p), '1' - 60Hz Field Rate (ex. 480p/576p)                
        public bool SVid_HLock { get { return ((this[19] & 0x100) > 0); } }                // [8]='1' - Horizontal Lock - not used with setup over-ride version               
        public bool SVid_FscLocked { get { return ((this[19] & 0x0020) > 0); } }           // [5]='1' - FSC Locked, [4]='1' - Video Locked    - only used with auto detect version      
        public bool SVid_Locked { get { return ((this[19] & 0x0010) > 0); } }	           // [5]='1' - FSC Locked, [4]='1' - Video Locked    - only used with auto detect version            
        public InputSVidStandard SVid_Standard { get { return (InputSVidStandard)(this[19] & 0x0007); } }	   // [2:0] = Chip decoder video mode.
        #endregion

        #region Force Blank
        public bool ForcedBlank{ get { return (this[20] & 0x1) == 0x1; }}
        #endregion

        #region HDCP
        /// <summary>
        /// Even ports read their HDCP status from word 50 and odd ports from word 51.
        /// </summary>
        public InputHdcpLinkStatus HdcpLinkStatus { get { return isEvenPort? (InputHdcpLinkStatus)this[50] : (InputHdcpLinkStatus)this[51]; } }
        
        /// <summary>
        /// Gets the Hdcp connection attempts.
        /// </summary>
        /// <value>The Hdcp connection attempts.</value>
        /// <remarks>
        /// This number starts at '0' after a hardware reset and increments by 1 for each connection attempt.  This number will roll over to '0' after reaching a value of 0xFFFF.  Counter clears on power off or hardware reset. 
        /// </remarks>
        public int HdcpConnectionAttempts { get { return isEvenPort? (this[52] << 16) | this[53] : (this[54] << 16) | this[55]; } }
        public bool HDCPKsvProgrammed { get { return (this[56] & 0x2) > 0; } }
        public bool HDCPKeyProgrammed { get { return (this[56] & 0x1) > 0; } }

        #endregion
    }
}
