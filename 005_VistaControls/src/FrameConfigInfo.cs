/*
 * Labels a frame group for display as "Frame Group n", counting from one, and reads and writes the
 * group and frame numbers through the base index and ID.
 */
using System;

namespace Vista.Controls
{
    [Serializable]
    public class FrameConfigInfo : InfoBase
    {
        public int FrameGroupID
        {
            get { return this.index; }
            set { this.index = value; }
        }

        public int FrameID
        {
            get { return this.ID; }
            set { this.ID = value; }
        }

        /// <summary>
        /// frameGroupID 0 gives "Frame Group 1".
        /// </summary>
        public FrameConfigInfo(int frameGroupID, int frameID) : base("Frame Group " + (frameGroupID + 1), frameGroupID, frameID)
        {
        }
    }
}
