namespace FenvoRix
{
   /// <summary>
   /// Enumeration of Cricket input ports.
   /// </summary>
   public enum CricketInputPort
   {
      /// <summary>
      /// The Analog BNC input.
      /// </summary>
      AnalogBNC,

      /// <summary>
      /// The Analog DVI input.
      /// </summary>
      AnalogDVI,

      OddInput,
   }
}
