/*
 * cricketS design for usb packet header
 *	Byte0 - count 
 *	Byte1 - Status0
 *	Byte2 - Status1
 *	Byte3-n Data
 * 
 */

namespace Vista.HAL.Cricket
{
    /// <summary>
    /// Backed by ushort; the nonzero codes equal DataIOWriteFlag.WriteDataCricket and
    /// DataIOWriteFlag.Erase.
    /// </summary>
    public enum WriteOperation : ushort
    {
        Write = 0xCA01,
        Erase = 0xCA0E,             //(erase only)
        OperationComplete = 0x0000
    }

}
