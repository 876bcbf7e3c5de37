/*
 * Contract of four int-returning steps: Post, Config, Program and AppInit.
 */
namespace FenvoRix
{
   public interface IInit
   {
      int Post();
      int Config();
      int Program();
      int AppInit();
   }
}
