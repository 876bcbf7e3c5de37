/*
 * Front panel display commands covering startup, status, firmware, PROM erase, network and license
 * messages, passed to IFrontPanelHardwareProvider.UpdateFrontPanel.
 */
namespace FenvoRix
{
   public enum FrontPanelDisplayCommand
   {
      Initializing, InitializingUSB, InitializingChannels, Status, 
      FirmwareUpdateBegin, FirmwareUpdateComplete, ErasePromsBegin, ErasePromEnd,
      NetworkSuccess, NetworkError, MissingLicense, DeepPowerCycleRequired, ClearDisplay
   }
}
