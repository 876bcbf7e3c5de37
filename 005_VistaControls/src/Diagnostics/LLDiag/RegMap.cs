/*
 * Keeps a named, serializable set of DataElement entries tied to a packet type and three header
 * bytes. UpdateFromPacket hands an incoming packet to every element, or to one given element.
 * UpdatePacketFromRegMap fills a template packet's header from the map, zeroes its Size, then
 * passes it to each element's UpdatePacket.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Xml.XPath;
using Vista.HAL;
using Vista.Runtime;

namespace Vista.Controls.Diagnostics.LLDiag
{
	[Serializable]
		public class RegMap
	{
		public byte Val1 = 0;
		public byte Val2 = 0;
		public byte Val3 = 0;
		public string Name = "Reg Map";
		public string Comments = string.Empty;

		public PacketType PktType = PacketType.RecElectrodeData;

		/// <summary>
		/// Entries are keyed by Int32 in a SortedList, so both loops visit elements in ascending
		/// key order.
		/// </summary>
		[Runtime.Serialization.RegularXmlArray(typeof(DataElement), KeyType=typeof(Int32))]
		public SortedList DataElements = new SortedList();      // list of the Element classes

		public RegMap()
		{
		}

		public RegMap(string name, HAL.PacketType pktType)
		{
			Name = name;
			PktType = pktType;
		}

		public void UpdateFromPacket(ref HAL.Packet pkt)
		{
			foreach(DataElement de in DataElements.Values)
				de.UpdateValue(ref pkt);	

		}

		public void UpdateFromPacket(ref HAL.Packet pkt, DataElement de)
		{
			de.UpdateValue(ref pkt);
		}

		public void UpdatePacketFromRegMap( ref Packet  pkt )
		{
			// take template packet update payload with new data
			pkt.Type = PktType;
			pkt.Value1 = Val1;
			pkt.Key0 = Val2;
			pkt.Key1 = Val3;
			// Size is zeroed before the element loop, so the elements start from zero rather than
			// from the template's size.
			pkt.Size = 0;
			foreach (DataElement de in DataElements.Values)
				de.UpdatePacket(ref pkt);
		}

		/// <summary>
		/// Unlike the full overload, this one writes no header fields and leaves Size as it is.
		/// </summary>
		public void UpdatePacketFromRegMap( ref Packet  pkt, DataElement de )
		{
			// take template packet update payload with new data
			de.UpdatePacket(ref pkt);
		}

	}

}
