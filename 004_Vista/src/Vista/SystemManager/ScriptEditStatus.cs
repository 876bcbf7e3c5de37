namespace Vista.SystemManager
{
    /// <summary>
    /// Where the script view opens on a script, given as its cue (SetScriptView's cue). A learned
    /// command key's script holds cue 0 (Preview), cue 1 (Program) and a spare cue.
    /// </summary>
    public enum ScriptEditStatus
    {
        /// <summary>
        /// The first cue (Preview), from which the Program cue follows: both are in view.
        /// </summary>
        ProgramAndPreview = 0,
    }
}
