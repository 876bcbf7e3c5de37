namespace FenvoRix
{
   /// <summary>
   /// The two buses of a mix effect: the top bus is its program side and the bottom bus its
   /// preview side, so Program/PGM name Top and Preview/PVW name Bottom.
   /// </summary>
   public enum MixEffectBus
   {
      Top,
      Bottom,
      Program = Top,
      Preview = Bottom,
      PGM = Top,
      PVW = Bottom
   }
}
