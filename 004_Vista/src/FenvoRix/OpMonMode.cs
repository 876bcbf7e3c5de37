/*
 * OpMon view modes: Normal, or viewing a source, pixel space, layer or output.
 */
namespace FenvoRix
{
   public enum OpMonMode
   {
      Normal,
      ViewSource,
      ViewPixelSpace,
      ViewLayer,
      ViewOutput
   }
}
