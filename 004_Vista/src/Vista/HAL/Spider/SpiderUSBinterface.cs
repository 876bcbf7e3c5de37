/*
 * Status enumerations for the Spider hardware: connection state, SDI and DVI signal presence,
 * cursor state, HD15 sync kind and I2C test outcomes.
 */
using System;
using Vista.HAL;
using Vista.HAL.Spider;
using Vista.Peripherals.MachineControl;
using FenvoRix;
using Vista.IO.USB;
using Vista.Diagnostics;

namespace Vista.HAL.Spider
{
    public enum ConnectionStatus
    {
        Disconnected, Connected, Unknown
    }

    public enum SDIStatus { NoSignal, Present }
    public enum DVIStatus { NoSignal, Single, Dual }
    /// <summary>
    /// These are fixed codes rather than values counted from 0, so casting a member to a byte
    /// yields 0x0C, 0x0E or 0x0F directly.
    /// </summary>
    public enum CursorState { Invisible = 0x0c, Visible = 0x0E, Blinking = 0x0F };
    public enum HD15SyncStatus { NoSync, SOG, Separate, Composite }
    public enum I2CTestResult { Passed, BusReadyFailed, ReadFailed, VerifyFailed, UnknownFailure }
}
