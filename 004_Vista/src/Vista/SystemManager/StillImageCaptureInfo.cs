/*
 * Carries the settings of one still image capture: a data IO page, the capture method, whether
 * alpha is captured, and the stripe page, page count and start pixel values.
 */
namespace Vista.SystemManager
{
    public class StillImageCaptureInfo
    {
        public int DataIOPage { get; set; }
        public StillImageCaptureMethod Mode { get; set; }
        public bool CaptureAlpha { get; set; }
        public int StripePage { get; set; }
        public int StripePageCount { get; set; }
        public int StripeStartPixelIndex { get; set; }

        public StillImageCaptureInfo() { }

        /// <summary>
        /// Values not passed to a constructor keep their defaults: zero, false, and Mode's default
        /// enum value.
        /// </summary>
        public StillImageCaptureInfo(int msgPage)
        {
            this.DataIOPage = msgPage;
        }

        public StillImageCaptureInfo(int msgPage, bool captureAlpha)
        {
            this.DataIOPage = msgPage;
            this.CaptureAlpha = captureAlpha;
        }
    }
}
