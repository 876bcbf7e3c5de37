/*
 * Anchors cropping at either the window center or the input center.
 */
namespace FenvoRix
{
   public enum CropAnchorTypes
   {
      WindowCenter,
      InputCenter
   }
}
