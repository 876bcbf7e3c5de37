/*
 * Rotation in 90-degree steps, with Off as value 0 and the default.
 */
namespace FenvoRix
{
    public enum RotationMode
   {
        Off,
        Rotate90,
        Rotate180,
        Rotate270
    }
}
