/*
 * Mirrors the USB endpoint descriptor. Under the USB standard, bit 7 of EndpointAddress is set for
 * IN endpoints.
 */
namespace Vista.IO.USB
{
    public struct USBEndPointDescriptor
    {
        public byte Length;
        public byte DescriptorType;
        public byte EndpointAddress;
        public byte Attributes;
        public ushort MaxPacketSize;
        public byte Interval;
    };
}
