/*
 * Mirrors the fields of a standard USB configuration descriptor in order. Under the USB 2.0
 * standard, MaxPower is the raw byte in units of 2 mA.
 */
namespace Vista.IO.USB
{
    public struct USBConfigurationDescriptor
    {
        public byte Length;
        public byte DescriptorType;
        public ushort TotalLength;
        public byte NumInterfaces;
        public byte ConfigurationValue;
        public byte Configuration;
        public byte Attributes;
        public byte MaxPower;
    };
}
