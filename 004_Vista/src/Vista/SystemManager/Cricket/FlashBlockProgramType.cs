/*
 * Four targets a flash block program can write: module, module default, option bits, CPLD.
 */
namespace Vista.SystemManager.Cricket
{
    public enum FlashBlockProgramType
    {
        Module,
        ModuleDefault,
        OptionBits,
        CPLD
    }
}
