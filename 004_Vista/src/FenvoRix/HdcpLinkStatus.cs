/*
 * HDCP link states, ordered from no connection detected up to authenticated.
 */
namespace FenvoRix
{
   public enum HdcpLinkStatus
   {
      NoConnectionDetected,
      HdcpModeNotEnabled,
      NotAuthenticated,
      Authenticated
   }
}
