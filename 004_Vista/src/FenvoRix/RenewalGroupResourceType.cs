namespace FenvoRix
{
   /// <summary>
   /// Frames is 0. PvwPixelSpaces is 6, after PgmPixelSpaces.
   /// </summary>
   public enum RenewalGroupResourceType
   {
      Frames,
      Outputs,
      DX4Outputs,
      OpMonOutputs,
      Layers,
      PgmPixelSpaces,
      PvwPixelSpaces,
   }
}
