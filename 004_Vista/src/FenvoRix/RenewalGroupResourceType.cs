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
      /// <summary>Pixel spaces held back from layers; this system reserves none, so the count is 0.</summary>
      ReservedPixelSpace,
   }
}
