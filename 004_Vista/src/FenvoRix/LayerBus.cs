/*
 * Layer bus state: OFF as default 0, then PVW and PGM.
 */
namespace FenvoRix
{
    public enum LayerBus
    {
        OFF,
        PVW,
        PGM
    }
}
