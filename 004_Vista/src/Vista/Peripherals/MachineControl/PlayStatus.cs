namespace Vista.Peripherals.MachineControl
{
    /// <summary>
    /// Bits of the clip status byte that an Odetics clip status query (0xA8 0x18) returns: the
    /// clip is on the server, and the clip is loaded in the player.
    /// </summary>
    public enum PlayStatus : byte
    {
        Available = 0x01,
        Loaded = 0x02
    }
}
