/*
 * Enumerations for HDCP link progress: the steps of input authentication, the stages of an output
 * connection, and whether an output is connected to a repeater or a receiver.
 */
using Vista.HAL;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    public enum InputHdcpLinkStatus
    {
        Idle,
        AksvWriteDone,
        KeyGenDone,
        RdyBitSet,
        RiReadDone,
        RiReadTimedOut
    }

    /// <summary>
    /// Values are implicit and run in declaration order from Not_Connected = 0 to
    /// Link_Integrity_Check_Failed = 11.
    /// </summary>
    public enum HdcpOutputConnectionState
    {
        Not_Connected,
        Hotplug_Detected,
        KSV_Read_Success,
        Read_R0_From_Receiver_Started,
        Read_R0_From_Receiver_Success,
        Read_KSV_List_Started,
        Read_KSV_List_Success,
        CTL3_Enabled_HDMI_Mode,
        CTL3_Enabled_DVI_Mode,
        Link_Integrity_Check_Done_HDMI,
        Link_Integrity_Check_Done_DVI,
        Link_Integrity_Check_Failed
    }

    public enum HdcpOutputConnectionStatus
    {
        NotConnected,
        ConnectedToRepeater,
        ConnectedToReceiver
    }
}
