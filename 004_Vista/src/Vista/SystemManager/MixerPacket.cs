/*
 * Enumerates smooth-go transition styles and the on, auto-transition and off mixer commands.
 */
namespace Vista.SystemManager
{
    public enum SmoothGoMode
    {
        HardCut,
        AlwaysOffOn
    }

    public enum MixerCommand
    {
        None,
        On,
        AutoTrans,
        Off
    }
}
