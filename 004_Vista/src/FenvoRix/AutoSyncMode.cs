/*
 * Sync modes: Manual, or sync on a timing or connector change.
 */
namespace FenvoRix
{
   public enum AutoSyncMode
   {
      Manual, TimingChange, ConnectorChange
   }
}
