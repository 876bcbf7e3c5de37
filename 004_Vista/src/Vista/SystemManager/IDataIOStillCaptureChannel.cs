using Vista.HAL;
using System.Drawing;

namespace Vista.SystemManager
{
    /// <summary>
    /// Extends IDataIOChannel, so a capture channel also carries all the DataIO packet and frame
    /// buffer calls.
    /// </summary>
    public interface IDataIOStillCaptureChannel : IDataIOChannel
    {
        /// <summary>
        /// Retrieves the capture method supported by the image capture server in this channel, for 
        /// the specified page.
        /// </summary>
        StillImageCaptureMethod GetImageServerCaptureMethod(int page);
        
        /// <summary>
        /// Determines if a signal is present in this channel, and retrieves
        /// the maximum image capture size supported by the signal and image server.
        /// </summary>
        bool CaptureSourceIsPresent(out int maxWidth, out int maxHeight);
        /// <summary>
        /// Attempts to set the output image capture size for the image server in this channel
        /// </summary>
        bool SetImageCaptureSize(int width, int height);
        /// <summary>
        /// sets the specified frame buffer to media mode in the image server in this channel for image capture display.
        /// the method wraps the SetFrameBufferToMode method call
        /// null can be passed for count in the frame buffer is linearly aligned in memory.
        /// </summary>
        bool SetFrameBufferForFrameCapture(StillImageCaptureInfo info);
        /// <summary>
        /// Takes the same StillImageCaptureInfo type as SetFrameBufferForFrameCapture.
        /// </summary>
        void CaptureVideoFrame(StillImageCaptureInfo info);
        void CaptureComplete();
        /// <summary>
        /// color is passed by ref; the bool result reports whether a pixel was read.
        /// </summary>
        bool ReadLastPixelCaptured(ref Color color);
    }

    /// <summary>
    /// Same four modes as StillServerDisplayMode but in a different order, so casting between them
    /// goes wrong: NormalWithAlpha is 0, yet NormalAlpha is 1.
    /// </summary>
    public enum StillImageCaptureMethod { NormalWithAlpha, NormalNoAlpha, StripingNoAlpha, StripingWithAlpha }
    public enum StillServerDisplayMode { NormalRGB, NormalAlpha, StripeRGB, StripeAlpha }

}
