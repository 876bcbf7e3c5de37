/*
 * Combinable bit flags with one distinct bit per member, so options can be joined with bitwise OR.
 */
namespace NetFramework2Updater
{
    using System;

    [Flags]
    public enum DeleteFlags : int
    {
        ReplaceExisting = 0x0001,
        CopyAllowed = 0x0002,
        MoveOnReboot = 0x0004,
        WriteThrough = 0x0008,
        CreateHardLink = 0x0010,
        FailIfNotTrackable = 0x0020
    }
}
