/*
 * Bit flags combined by OR; All joins the three set bits into 0x07.
 */
using System;

namespace FenvoRix
{
    [Flags]
    public enum SlaveLayerFlags
   {
        None = 0x00,
        PixelSpace = 0x01, 
        SizePos = 0x02, 
        Content = 0x04,
        All = PixelSpace | SizePos | Content
    }
}
