/*
 * Names six fixed button-label presets plus Custom. Custom is zero, so it is the value an unset
 * field of this type holds.
 */
using System;

namespace WpfControls.Console
{
    public enum Segment4x4ButtonLabels
    {
        Custom = 0,
        CricketFrontPanel = 1,
        X20ConsoleKeyFrameTop = 2,
        X20ConsoleKeyFrameBottom = 3,
        X20ConsoleSelectorTop = 4,
        X20ConsoleSelectorBottom = 5
    }
}
