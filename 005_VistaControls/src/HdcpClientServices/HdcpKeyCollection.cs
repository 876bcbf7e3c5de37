using System;

namespace Vista.Controls.HdcpClientServices
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://cynenia.net/")]
    public class HdcpKeyCollection
    {
        
        private byte[][] transmitterKeysField;
        
        private byte[][] receiverKeysField;
        
        public byte[][] TransmitterKeys {
            get {
                return this.transmitterKeysField;
            }
            set {
                this.transmitterKeysField = value;
            }
        }
        
        public byte[][] ReceiverKeys {
            get {
                return this.receiverKeysField;
            }
            set {
                this.receiverKeysField = value;
            }
        }
    }
}
