/*
 * Contract for an object carrying a readable and writable int RegisterID.
 */
namespace FenvoRix
{
   public interface IRegister
   {
      int RegisterID { get; set; }
   }
}
