namespace FenvoRix
{
   /// <summary>
   /// Values run from Effect 0 to Still 9, then BackgroundContent 10. Appending new members keeps earlier numbers stable.
   /// </summary>
   public enum RegTypes
   {
      Effect,
      DDR,
      Layout,
      TransDur,
      CmdKey,
      Treat,
      Source,
      FuncKey,
      Device,
      Still,
      BackgroundContent
   }
}
