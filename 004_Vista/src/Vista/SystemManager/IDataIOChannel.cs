using System.Threading;
using System.Drawing;
using Vista.Diagnostics;

using Vista.SystemManager.Cricket.LE;
using Vista.SystemManager.Cricket.LE.Packets;
using Vista.SystemManager.Spider;
using FenvoRix;
using Vista.HAL;
using Vista.IO.USB;
using Vista.SystemManager.Diagnostics;

namespace Vista.SystemManager
{
    public enum DataIOAction { WriteImage, ReadImage, WriteProm, VerifyProm, ReadEdid, WriteEdid, ProgramProm = WriteProm }

	///<summary>
	///Interface which all data io communications must follow
	///</summary>
	public interface IDataIOChannel
	{
        /// <summary>
        /// Read a single DataIO Packet from the local controller connected 
        /// </summary>
        /// <param name="pkt">Packet to read from</param>
        /// <param name="delayBeforePoll">Delay before initial poll (ms)</param>
        /// <param name="delayBetweenPolls">delay b/w subsequent polls (ms)</param>
        /// <param name="pollCount">poll count (if 0 only issue request and do one read poll (FIFO buffer req high speed))</param>
        /// <returns>false if failure</returns>
        int ReadDataIOPacket(Vista.HAL.DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount);

        /// <summary>
        /// Get Read Image Size
        /// </summary>
        /// <param name="width">Returns Read Iamge Width</param>
        /// <param name="height">Returns Read Image Height</param>
        /// <returns>false if failure</returns>
        bool GetReadImageSize(out int width, out int height);

        /// <summary>
        /// Set in preparation before a call to WriteDataIOPacket to set the
        /// dimensions of an image about to be uploaded from the service
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        void SetWriteImageSize(int width, int height);

        /// <summary>
        /// Retrieves the dimensions of the VI represented by specified page number for the channel.
        /// </summary>
        /// <param name="page">Page number</param>
        /// <param name="width">Width of VI</param>
        /// <param name="height">Height of VI</param>
        /// <param name="maintainAR">True if the viewport on the VI needs to maintain the same aspect ratio
        ///                          as the VI its showing. false if the VI will support a non-uniform viewport
        ///                          scaling which is necessary for checkerboard and other zoning style images.</param>
        /// <returns></returns>
        bool GetMaxImageSize(int page, out int width, out int height, out bool maintainAR);

        /// <summary>
        /// Read a single DataIO Packet from the local controller connected 
        /// </summary>
        /// <param name="pkt">Packet to write</param>
        /// <param name="delayBeforePoll">Delay before initial poll (ms)</param>
        /// <param name="delayBetweenPolls">delay b/w subsequent polls (ms)</param>
        /// <param name="pollCount">poll count (if 0 only issue request and do one read poll (FIFO buffer req high speed))</param>
        /// <returns>false if failure</returns>
        int WriteDataIOPacket(Vista.HAL.DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount);

        /// <summary>
        /// Clear current image buffer
        /// </summary>
        /// <param name="page">VI page</param>
        /// <param name="frozen">Whether or not to freeze the video for the VI</param>
        /// <param name="useAlpha">Whether or not to enable alpha on the image</param>
        /// <returns>false if failure</returns>
        bool SetFrameBuffer(int page, bool frozen, bool useAlpha);

        /// <summary>
        /// Supports Alpha
        /// </summary>
        /// <returns></returns>
        bool SupportsAlpha();

        /// <summary>
        /// Image complete callback
        /// </summary>
        /// <param name="msg"></param>
        void ImageComplete(string msg);

        /// <summary>
        /// PROM (disk) aware
        /// </summary>
        void PromComplete(string msg);

        /// <summary>
        /// Read Jtag errors
        /// </summary>
        /// <returns></returns>
        int ReadJTagErrors();

        /// <summary>
        /// Clear JTag errors
        /// </summary>
        void ClearJTagErrors();

        /// <summary>
        /// Enter/Exit Monitor Mode
        /// </summary>
        /// <param name="disable">True disables</param>
        void MonitorDisable(bool disable);

        /// <summary>
        /// Get Frame ID
        /// </summary>
        int FrameID
        {
            get;
        }

        /// <summary>
        /// Get port ID
        /// </summary>
        int PortID
        {
            get;
        }

        /// <summary>
        /// Read all packets from Controller and handle them
        /// asynchronous call that is blocking
        /// </summary>
        void ReadAllPackets();

        /// <summary>
        /// Called once before the channel is used; implementations may leave it empty.
        /// </summary>
        void AppInit();

        /// <summary>
        /// Reports whether the channel takes 10-bit image data; implementations may simply return
        /// false.
        /// </summary>
        bool Supports10Bit();

        /// <summary>
        /// A bare minimum abstraction of write image packet
        /// </summary>
        int WriteImagePacket(DataIOPacket pkt);
	}
}
