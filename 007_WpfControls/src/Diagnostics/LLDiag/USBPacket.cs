/*
 * Builds a request packet for one view item and reads or writes a bit field inside one 16-bit word
 * of it. The constructor follows the global data set from the item's element to its register map
 * and then to that map's packet type, and copies the addressing bytes and the item's slot and port
 * onto the packet. GetValue and SetValue work on the same field, located by word offset, start bit
 * and bit count.
 */
using System;
using System.Linq;

using Vista.HAL;
using Vista.Diagnostics;

namespace WpfControls.Diagnostics.LLDiag
{
    internal class USBPacket : Packet
	{
		public USBPacket( ViewItem viewItem )
		{
			// construct from dataset
			DataManager dataset = DataManager.Global;
			// First throws when no element, register map or packet type matches, so a view item
			// whose chain is broken cannot produce a packet.
			Element element = dataset.Elements.First(e => e.ID == viewItem.Element);
			RegMap regMap = dataset.RegMaps.First( r => r.ID == element.RegMap );
			PacketType packetType = dataset.PacketTypes.First( p => p.ID == regMap.PacketType );
			
			// set packet properties
			Key0 = (byte)regMap.Key0;
			Key1 = (byte)regMap.Key1;
			Value1 = (byte)regMap.Value1;
			RawType = (byte)packetType.Value;
			FrameID = (byte)viewItem.SlotID;
			PortID = (byte)viewItem.PortID.Value;
		}

		/// <summary>
		/// Returns 0 for a null item or an unknown element, so callers cannot tell that case from a
		/// field that really reads 0.
		/// </summary>
		public UInt16 GetValue( ViewItem item )
		{
			// validate parameters
			if ( item == null )
				return 0;

			Element element = DataManager.Global.Elements.FirstOrDefault(e => e.ID == item.Element);
			if ( element == null )
				return 0;

			return GetValue( element.WordOffset, element.BitOffset, element.BitCount );
		}

		/// <summary>
		/// Builds a mask with the low bitCount bits set, shifts the word down and masks it. With
		/// startBit 4 and bitCount 3, word 0x00F0 gives 0x000F &amp; 0x7, which is 7.
		/// </summary>
		public UInt16 GetValue( int wordOffset, int startBit, int bitCount )
		{
			UInt16 pattern = 0;
			for ( int i = 0; i < bitCount; i++)
				pattern |= (UInt16)( 1 << i );

			UInt16 word = this[wordOffset];
			word = (UInt16)( word >> startBit );
			word = (UInt16)( word & pattern );
			
			return word;
		}

		/// <summary>
		/// Clears the field's bits in the word and ORs in the shifted value, masked so that extra
		/// high bits are dropped. With startBit 4 and bitCount 3, value 5 on word 0x00F0 gives
		/// 0x0080 | 0x0050, which is 0x00D0.
		/// </summary>
		public void SetValue( int wordOffset, int startBit, int bitCount, UInt16 value )
		{
			UInt16 pattern = 0;
			for ( int i = 0; i < bitCount; i++ )
				pattern |= (UInt16)( 1 << ( startBit + i ) );

			value = (UInt16)( value << startBit );
			value = (UInt16)( value & pattern );

			UInt16 word = this[wordOffset];
			word = (UInt16)( word & ~pattern );
			word = (UInt16)( word | value );

			this[wordOffset] = word;
		}
	}
}
