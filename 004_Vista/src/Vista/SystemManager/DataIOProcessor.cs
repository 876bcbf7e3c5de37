using Vista.IO.USB;
using Vista.Diagnostics;
using FenvoRix;
using Vista.HAL;

namespace Vista.SystemManager
{
    public partial class DataIOProcessor
    {        
        /// <summary>
        /// ReadDataIOPacket is a static method used to issue a request on the bus for a packet, monitor it for a response
        /// and return the response back to the caller
        /// 
        /// At the USB level I down need delay Before poll, between polls... only poll count is needed (poll count 0 means is enough to make 
        /// request and assume it will be there for us to read a single time, otherwise it will use this delay turnaround to hide latency
        /// and do many polls until resulting in a failure) I need a low level option so that if I do enough polls I succeed and don't wait for 
        /// the latency or need to bring the computer ot a halt at intervals
        /// </summary>
        /// <param name="usb">usb interface to use</param>
        /// <param name="pkt">pkt containing request information and a place holder packet storage for response to be stuffed into</param>
        /// <param name="delayBeforePoll">initial delay in ms before polling</param>
        /// <param name="delayBetweenPolls">delay in ms between each poll request</param>
        /// <param name="pollCount">number of times to poll before giving up</param>
        /// <returns>negative - fail, else number of bytes read from usb, always a packet.length + packetCounting (n*(16>>2))</returns>
        public static int ReadDataIOPacket(IUSBInterface usb, int frameID, int portID, PacketType type, DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)        
        {
            // Only forwards to whichever implementation is in Interface; this layer adds no checks
            // of its own.
            return DataIOProcessor.Interface.ReadDataIOPacket(usb, frameID, portID, type, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }
        
        ///<summary>
        ///WriteDataIOPacket is a static method used to send a packet through the bus to a destination and wait for acknowlegement of its reception before
        ///
        ///Again, at the USB level for _most_ packets we do not need delays or pollinng, only fifo high speed transfers for things
        ///like video, so we want to specify pollcount 0 to do so
        ///
        ///This will poll to check for a busy packet (if we need delay and pollcounts) until it a valid response is returned
        ///</summary>
        ///<param name="usb">the usb interface to use</param>
        ///<param name="pkt">the packet to send</param>
        ///<param name="delayBeforePoll">initial delay in ms before polling begins</param>
        ///<param name="delayBetweenPolls">delay in ms between polls for busy</param>
        ///<param name="pollCount">number of times to poll</param>
        ///<returns>negative - fail, else number of bytes written</returns>
        public static int WriteDataIOPacket(IUSBInterface usb, int frameID, int portID, PacketType type, DataIOPacket pkt, int delayBeforePoll, int delayBetweenPolls, int pollCount)
        {
            // Delays and poll count are passed on untouched; any meaning for a poll count of 0 is
            // up to the Interface implementation.
            return DataIOProcessor.Interface.WriteDataIOPacket(usb, frameID, portID, type, pkt, delayBeforePoll, delayBetweenPolls, pollCount);
        }
                                    
        ///<summary>
        ///Initialize the logical destinations that we have assigned to the hardware peripheral board which support
        ///dataIO packets. Initialize primes a controller with settings that tells what it will be dealing with 
        ///</summary>
        ///<param name="usb">the usb interface</param>
        ///<param name="frameID">the frameID</param>
        ///<param name="portID">the destination portID</param>
        ///<returns>true if controller is an expected type and was successfuly primed</returns>
        public static bool Init(IUSBInterface usb, int frameID, int portID)
        {
            // Forwards to Interface; the return value says whether the controller was recognised
            // and set up.
            return DataIOProcessor.Interface.Init(usb, frameID, portID);
        }
        
        ///<summary>
        ///Get the health of a dataio peripheral
        ///
        ///The health is priamrily the controller status packet
        ///</summary>
        ///<param name="usb">the usb bus</param>
        ///<param name="frameID">frame ID of the packet</param>
        ///<param name="portID">port ID of the packet</param>
        ///<param name="healthPkt">the status packet</param>
        ///<returns>
        ///0 : healthy
        ///1 : controller is locked with a mismatch between fw version and local version
        ///2 : controller is unplugged from jtag
        ///3 : reset in progress
        ///negative values : hal or system error results (eg communication error)
        ///</returns>
        public static int Health(IUSBInterface usb, int frameID, int portID, ControllerStatusPacket healthPkt)
        {
            // A negative result means the check itself failed, not the controller's state.
            return DataIOProcessor.Interface.Health(usb, frameID, portID, healthPkt);
        }
	}
}
