/*
 * Enumerations and delegates shared by the system manager for elements, outputs, layers, external
 * control, cues, restarts, register sets, updates and change notifications. Each enum here is
 * numbered implicitly from 0 in declaration order, so its default value is its first member.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using FenvoRix;
using Vista.Peripherals.MachineControl;
using Vista.Peripherals.Routers;

namespace Vista.SystemManager
{
    // ###############  IMS SETTINGS - Must be set prior to connecting to IMS. ####################

    public enum ElementType : int { None, InputArray, Mixer, Source, Still, Off, Take, Close, Pip, MixEffect };
    public enum OutputModuleType : int { SpyderDX4, SpyderUniversal, X20, URS, OutputBase }
    public enum SourceSelectionResult { Success, LayerWasNull, InvalidSource, RouterPatchFailed, Execution }
    public enum LayerOffsetType { Pixels, RelativeCoordiates }
    public enum NetworkCommandType { TCP, UDP } 
    public enum ExternalControlPort { None, COM1, COM2, COM3 }
    public enum ExternalControlProtocol { Odetics, StringCommands, CricketRS }
    /// <summary>
    /// This is the type that ICommandProcessor reports through its out result parameter. Success is
    /// 0 and therefore the default.
    /// </summary>
    public enum StringCommandError { Success, Empty, Header, ArgCount, ArgValue, Execution, Checksum }
    public enum CommandRecallMode { Absolute, Relative }
    public enum CueTrigger { None, Wait, WaitX, Time, TimeOfDay }
    public enum CueType { InCue, OutCue, InterimCue }
    /// <summary>
    /// analogous to CueType in which when specified, it dictates how to carry out a
    /// specific function.  Options are jump without dissolve, etc.
    /// </summary>
    public enum JumpType { None, Direct, TriggerStart }
    public enum RestartMode { PowerOff, RestartServerApp, RestartSystemMgr }
    public enum RegisterSetOptions { Overwrite, Insert, SwapDataBlocks }
    public enum RepositionMode { None, FrameGroupsOnly, AllPixelSpaces }
    /// <summary>
    /// This enum lacks the Busy member of CricketUpdaterError, so members with the same names do
    /// not share numbers: NoChannelToUpdate is 1 here and 2 there.
    /// </summary>
    public enum SpiderUpdaterError { Success, NoChannelToUpdate, FileNotFound, EraseError, ProgrammingError, VerifyError }

    public enum ResizeOrigin { Center, TopLeft, TopRight, BottomLeft, BottomRight }
    public enum LayerAlignmentHResizing { FirstLayer, SmallestLayer, LargestLayer, FitToPixelSpace};
    /// <summary>
    /// Value 0 is None here but FirstLayer in LayerAlignmentHResizing, so a default value of these
    /// two enums does not mean the same kind of choice.
    /// </summary>
    public enum LayerAlignmentVResizing { None, SmallestAR, LargestAR, FitToPixelSpace };
    public enum PlayItemCommand { Cue, Play, Stop }

    public delegate void DataObjectChangeHandler(object sender, DataObjectChangedEventArgs e);
    /// <summary>
    /// Passes the script ID, a cue number and a flag saying whether execution is complete.
    /// </summary>
    public delegate void ScriptExecutionHandler(object sender, int scriptID,int cue, bool complete);
    public delegate void ScriptModifiedHandler(object sender, int scriptID);
    public delegate void DrawingDataUpdateHandler(object sender, DrawingData e);

}
