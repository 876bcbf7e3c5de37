/*
 * Still modes, combinable output update flags in which All = 7 sets Timing, Control and Levels,
 * and VIC load sources.
 */
using System;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    public enum CricketStillMode : int { Live, CaptureFrame, DisplayFrame, DisplayBitmapBorder }

    [Flags]
    public enum OutputUpdateFlags : int { None = 0, Timing = 1, Control = 2, Levels = 4, All = 7 }

    public enum VICLoadMode : int { OpMonInput, USB }
}
