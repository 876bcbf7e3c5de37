namespace Vista.IO.USB
{
    /// <summary>
    /// Device Descriptor returned from Device 
    /// </summary>
    public struct USBDeviceDescriptor
    {

        /// <summary>
        /// Fields follow the USB device descriptor: the one- and two-byte fields sum to 18 bytes.
        /// </summary>
        public byte Length;
        public byte DescriptorType;
        public ushort bcdUSB;
        public byte DeviceClass;
        public byte DeviceSubClass;
        // we don't use usual main or sub classification we
        // use command and data
        // - USB_ClassInterface_Cmd
        // - USB_SubClassInterface_Data
        public byte DeviceProtocol;
        public byte MaxPacketSize0;
        public ushort idVendor;
        public ushort idProduct;
        public ushort bcdDevice;
        /// <summary>
        /// These three bytes hold string descriptor indexes, not the text itself.
        /// </summary>
        public byte Manufacturer;
        public byte Product;
        public byte SerialNumber;
        public byte NumConfigurations;
    };

}
