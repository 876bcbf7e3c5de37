namespace Vista.SystemManager
{
    /// <summary>
    /// How a command key runs, as its grid cell shows it: absolute or relative, for a key of one
    /// script or a key of several (CommandKey.IsMultiple). Read from CommandKey.ScriptType.
    /// </summary>
    public enum ScriptType
    {
        Absolute,
        Relative,
        MultiAbsolute,
        MultiRelative,
    }
}
