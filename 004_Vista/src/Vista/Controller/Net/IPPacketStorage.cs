/*
 * Holds a packet's bytes as boxed items in an XML-serializable ArrayList; the IPPacket constructor
 * copies them in and GetBytes unboxes them back into a byte array.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using Vista.Runtime.Serialization;

namespace Vista.Controller.Net
{
	[Serializable]
	public class IPPacketStorage
	{
		[RegularXmlArray(true)] public ArrayList Data = new ArrayList();

		public IPPacketStorage() {}

		public IPPacketStorage( IPPacket pkt )
		{
			for( int i = 0; i < pkt.Data.Length; i++ )
				Data.Add( pkt.Data[i] );
	
		}
		public byte[] GetBytes()
		{
			byte[] data = new byte[Data.Count];

			for( int i = 0; i < Data.Count; i++ )
				data[i] = (byte)Data[i];

			return data;
		}
	}
}
