/*
 * Input sync types, from SOG at 0 through TriLevel at 4.
 */
namespace FenvoRix
{
   public enum InputSyncType
   {
      SOG, Separate, CSync, AutoDetect, TriLevel
   }
}
