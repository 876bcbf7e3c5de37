using Vista.HAL;
using System.Drawing;


namespace Vista.SystemManager
{
    public enum DataIOAction { WriteImage, ReadImage, WriteProm, VerifyProm, ReadEdid, WriteEdid }
    public interface IDataIOChannel
    {
        /// <summary>
        /// Read-only, so a channel stays bound to one frame and one port.
        /// </summary>
        int FrameID { get; }
        int PortID { get; }
        // Call by phantom module read image method for X20
        /// <summary>
        /// read DataIO Packet from the corresponding channel
        /// </summary> 
        int ReadDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount);
        /// <summary>
        /// get the image dimension for the writing the image
        /// </summary>
        bool GetReadImageSize(out int width, out int height);
        /// <summary>
        /// set the image dimension for the writing the image
        /// </summary>
        void SetWriteImageSize(int width, int height);
        /// <summary>
        /// Get maximum possible supported image size for DataIO Image input
        /// </summary>
        bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR);

        /// <summary>
        /// Write DataIO Packet from the corresponding channel
        /// </summary>
        int WriteDataIOPacket(DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount);

        bool SetFrameBuffer(int page, bool frozen, bool useAlpha);

        /// <summary>
        /// Check these before asking SetFrameBuffer for alpha, or before sending 10-bit data.
        /// </summary>
        bool SupportsAlpha();
        bool Supports10Bit();

        void ReadAllPackets();
        void AppInit();

        /// <summary>
        /// Completion hooks, where msg carries the text result of the finished image or PROM
        /// operation.
        /// </summary>
        void ImageComplete(string msg);
        void PromComplete(string msg);
        
        #region Required for actual unit only
        int ReadJTagErrors();
        void ClearJTagErrors();
        void MonitorDisable(bool disable);

        /// <summary>
        /// Unlike WriteDataIOPacket, this call takes no poll delays or poll count.
        /// </summary>
        int WriteImagePacket(DataIOPacket pkt);
       
        #endregion
    }
}
