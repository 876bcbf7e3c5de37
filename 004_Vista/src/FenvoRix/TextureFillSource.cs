/*
 * Texture fill comes from a SolidColor, a TextureType or a CustomFile.
 */
namespace FenvoRix
{
   public enum TextureFillSource
   {
      SolidColor,
      TextureType,
      CustomFile
   }
}
