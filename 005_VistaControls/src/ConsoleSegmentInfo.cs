/*
 * Identifies a console segment by layout and segment number, with an empty name.
 */
using System;

namespace Vista.Controls
{
    [Serializable]
    public class ConsoleSegmentInfo : InfoBase
    {
        public ConsoleSegmentInfo(int layoutID, int segmentID) : base(String.Empty, layoutID, segmentID)
        {
        }
    }
}
