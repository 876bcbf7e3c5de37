/*
 * Builds a Segment2x8 segment on a port, starting its display with 40 and 2 and filling it with 80
 * sample characters.
 */
using Vista.Controller;
using FenvoRix;




namespace Vista.Controller.Modules
{
	public class Segment2x8CD : Segment
	{
		public Segment2x8CD(int portID)
			: base(portID, SegmentType.Segment2x8)
		{
			display.Startup(40, 2);
			display.DisplayText = "AAAA BBBB CCCC DDDD EEEE FFFF GGGG HHHH IIII JJJJ KKKK LLLL MMMM NNNN OOOO PPPP ";
		}
	}
}
