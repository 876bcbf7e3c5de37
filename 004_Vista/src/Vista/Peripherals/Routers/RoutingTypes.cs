/*
 * Router patch target codes, which take negative values, and the choices for an analog patch
 * connector.
 */
namespace Vista.Peripherals.Routers
{
    public enum RouterPatchTargetType
    {
        Video = -1,
        LinearKey = -2,
    }

    public enum RouterX20AnalogPatch
    {
        BNC,
        DVI,
        Both
    }
}
