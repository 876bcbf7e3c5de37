namespace FenvoRix
{
   /// <summary>
   /// How the layers get their sources. NoRouter: each layer takes a source through its router
   /// patch (an external router or the internal crosspoint), so whether a source can reach a
   /// layer is checked per layer. FullRouter: one router feeds every layer, so every layer can
   /// take any source.
   /// </summary>
   public enum SystemLayerMode
   {
      NoRouter,
      FullRouter
   }
}
