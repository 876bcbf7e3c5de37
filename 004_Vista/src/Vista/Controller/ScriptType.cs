namespace Vista.Controller
{
    /// <summary>
    /// How the scripts of a new multi-script command key are applied (SystemMgr.AddMultiCommandKey):
    /// absolute, relative to the mixers' layers, or reverse relative.
    /// </summary>
    public enum ScriptType
    {
        ABSOLUTE,
        MIXER_RELATIVE,
        REVERSE_RELATIVE,
    }
}
