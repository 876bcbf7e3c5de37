using FenvoRix;

namespace Vista.Controls.Grids3.MixEffects
{
    /// <summary>
    /// Parameters involved in determining what sources should be shown in a mix effect content selection grid.
    /// </summary>
    public class MixEffectContentSelectionParams
  {
    /// <summary>
    /// Defaults to -1 until a mix effect ID is set; the constructor always overwrites it.
    /// </summary>
    public int MixEffectId { get; set; } = -1;

    public InfoBase Source { get; set; }
    public MixEffectBus Bus { get; set; }


    public MixEffectContentSelectionParams(int mixEffectId, InfoBase source, MixEffectBus bus)
    {
      MixEffectId = mixEffectId;
      Source = source;
      Bus = bus;
    }
  }
}
