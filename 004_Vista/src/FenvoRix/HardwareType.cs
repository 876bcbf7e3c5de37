/*
 * Hardware kinds, with Virtual as value 0 followed by six named kinds.
 */
namespace FenvoRix
{
   public enum HardwareType
   {
      Virtual, MontageMC800, Spider0806, Cricket, XL, Matrix, ProtonVII
   }
}
