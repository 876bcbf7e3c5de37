/*
 * Exposes three settings of a PixelSpace for a property panel. Every getter and setter forwards
 * straight to the wrapped object, so edits take effect on it at once.
 */
namespace Vista.Controls.PropertyPanels
{
    public class PixelSpacePropertyWrapper
    {
        /// <summary>
        /// Holds the caller's PixelSpace reference, not a copy; the wrapper keeps no state of its
        /// own.
        /// </summary>
        private FenvoRix.PixelSpace ps = null;
        public PixelSpacePropertyWrapper(FenvoRix.PixelSpace pixelSpace)
        {
            ps = pixelSpace;
        }

        public int RenewMasterFrameID
        {
            get
            {
                return ps.RenewMasterFrameID;
            }
            set
            {
                ps.RenewMasterFrameID = value;
            }
        }

        /// <summary>
        /// The Rectangle is returned by value, so changing a field of the result does not reach the
        /// PixelSpace; assign a whole Rect instead.
        /// </summary>
        public System.Drawing.Rectangle Rect
        {
            get
            {
                return ps.Rect;
            }
            set
            {
                ps.Rect = value;
            }
        }

        public FenvoRix.PixelSpaceStereoMode StereoMode
        {
            get
            {
                return ps.StereoMode;
            }
            set
            {
                ps.StereoMode = value;
            }
        }
    }
}
