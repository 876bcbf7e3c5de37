/*
 * Input connector types; Unknown is value 5, between SVid and HDMI.
 */
namespace FenvoRix
{
   public enum InputConnector
   {
      HD15, DVI, SDI, Composite, SVid, Unknown, HDMI, Analog_Component, BNC
   }
}
