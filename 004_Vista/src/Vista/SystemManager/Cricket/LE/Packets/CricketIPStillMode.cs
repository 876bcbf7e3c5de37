/*
 * Three still-image states: live, capturing a frame, or displaying a frame.
 */
namespace Vista.SystemManager.Cricket.LE.Packets
{
    public enum CricketIPStillMode
    {
        Live,
        CaptureFrame,
        DisplayFrame
    }
}
