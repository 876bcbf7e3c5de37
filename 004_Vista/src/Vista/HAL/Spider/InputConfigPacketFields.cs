namespace Vista.HAL.Spider
{
    /// <summary>
    /// Word indexes of InputConfigPacket fields that are written directly. Word 1 holds the
    /// connector (InputConfigPacket.SetFromLayer); writing a connector value there applies the
    /// live input again, other values select the frozen image. Word 59, which SetFromLayer
    /// clears, enables the chroma mask width for SSO.
    /// </summary>
    public enum InputConfigPacketFields
    {
        ImageInputApply = 1,
        SSOChromaMaskWidthEnable = 59
    }
}
