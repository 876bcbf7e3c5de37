namespace FenvoRix
{
   /// <summary>
   /// Numbered like BusType: Preview is 0 and Program is 1.
   /// </summary>
   public enum MixerBus
   {
      Preview,
      Program,
      // No bus: no layer is selected.
      Unknown
   }
}
