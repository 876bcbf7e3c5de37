/*
 * Whether a texture tiles or stretches; Tile is 0 and the default.
 */
namespace FenvoRix
{
    public enum TextureTileMode
    {
        Tile,
        Stretch
    }
}
