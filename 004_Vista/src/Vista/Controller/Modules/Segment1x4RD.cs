/*
 * An encoder-type controller segment bound to one port: the constructor starts its display and
 * sets initial text, and Clear resets every button before clearing the display.
 */
using System.Text;
using FenvoRix;

namespace Vista.Controller.Modules
{
    public class Segment1x4RD : Segment
    {
        public Segment1x4RD(int portID)
            : base(portID, SegmentType.Encoder)
        {
            // The display is started before any text is assigned to it.
            display.Startup(40, 2);
			display.DisplayText = "01234567890123456789012345678901234567890123456789012345678901234567890123456789 ";

        }

        /// <summary>
        /// Clear module reactivates default displays and removes any borders
        /// </summary>
        public override void Clear()
        {
            foreach (ColorButton button in buttons)
            {
                button.Clear();
            }

            display.Clear();
        }
    }
}
