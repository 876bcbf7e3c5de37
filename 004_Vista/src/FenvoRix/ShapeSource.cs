/*
 * Source of a shape: Rectangle, a ShapeType, or a CustomFile.
 */
namespace FenvoRix
{
   public enum ShapeSource
   {
      Rectangle,
      ShapeType,
      CustomFile
   }
}
