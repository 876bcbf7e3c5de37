/*
 * Shows the header fields of a sent packet next to those of a received packet, one row per field,
 * in Label, Sent and Received columns. Each SetValues call rebuilds the whole list.
 */
using System;
using System.Windows.Forms;
using Vista.HAL;

namespace Vista.Controls.Diagnostics.LLDiag {
	public partial class HeaderViewer : System.Windows.Forms.Form {
        #region Constructors and Initialization
        public HeaderViewer() {
			InitializeComponent();
	    }
        #endregion

        #region Accessors
        /// <summary>
        /// Clears the list, then adds six rows, each as label, sent value, received value to match
        /// the column order. rxPacket must not be null, because every row reads a field from it.
        /// </summary>
        public void SetValues(int frameID, int portID, int value1, int key0, int key1, PacketType type, Packet rxPacket) {
            list.Items.Clear();
            ListViewItem lvi = list.Items.Add("FrameID");
            lvi.SubItems.Add(frameID.ToString());
            lvi.SubItems.Add(rxPacket.FrameID.ToString());

            lvi = list.Items.Add("PortID");
            lvi.SubItems.Add(portID.ToString());
            lvi.SubItems.Add(rxPacket.PortID.ToString());

            lvi = list.Items.Add("Type");
            lvi.SubItems.Add(type.ToString());
            lvi.SubItems.Add(rxPacket.Type.ToString());

            lvi = list.Items.Add("Value1");
            lvi.SubItems.Add(value1.ToString());
            lvi.SubItems.Add(rxPacket.Value1.ToString());

            lvi = list.Items.Add("Key0");
            // Keys are shown as lowercase hex with a 0x prefix, for example 255 becomes "0xff". A
            // negative key is written as its 32-bit two's complement, so -1 becomes "0xffffffff".
            lvi.SubItems.Add("0x"+Convert.ToString(key0, 16));
            lvi.SubItems.Add("0x"+Convert.ToString(rxPacket.Key0, 16));

            lvi = list.Items.Add("Key1");
            lvi.SubItems.Add("0x"+Convert.ToString(key1, 16));
            lvi.SubItems.Add("0x"+Convert.ToString(rxPacket.Key1, 16));
        }
        #endregion
    }
}
