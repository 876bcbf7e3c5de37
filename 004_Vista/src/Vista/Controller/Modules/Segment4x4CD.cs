/*
 * A 4x4 segment on a port that resizes its display to 20 by 4 and fills it with sample text. Clear
 * resets every button and the display.
 */
using System.Windows.Controls;

namespace Vista.Controller.Modules
{
    public class Segment4x4CD : Segment
    {
        public Segment4x4CD(int portID)
            : base(portID, SegmentType.Segment4x4)
        {
            display.Startup(20, 4); // test small display
            // The 16 five-character groups make 80 characters, which exactly fills 20×4.
            display.DisplayText = "AAAA BBBB CCCC DDDD EEEE FFFF GGGG HHHH IIII JJJJ KKKK LLLL " +
                "MMMM NNNN OOOO PPPP ";
        }

        public override void Clear()
        {
            foreach (ColorButton b in buttons)
                b.Clear();

            display.Clear();
        }
    }
}
