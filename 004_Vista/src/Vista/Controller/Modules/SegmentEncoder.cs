/*
 * Builds an encoder segment for a port, starting its display with 40 and 2 and showing "Encoder".
 */
using System.Text;

namespace Vista.Controller.Modules
{
    public class SegmentEncoder : Segment
    {
        public SegmentEncoder(int portID) : 
            base(portID, SegmentType.Encoder)
        {
            display.Startup(40,2);
            display.DisplayText = "Encoder";
        }
    }
}
