/*
 * Contract for front panel hardware: update it with either a FrontPanelPresentation or a
 * FrontPanelDisplayCommand, and report button presses through ButtonPressHandler.
 */
using Vista.SystemManager.FrontPanel;

namespace FenvoRix
{
   public interface IFrontPanelHardwareProvider
   {
      void UpdateFrontPanel(FrontPanelPresentation presentation);
      void UpdateFrontPanel(FrontPanelDisplayCommand command);

      event ButtonPressHandler FrontPanelButtonPressed;
   }
}
