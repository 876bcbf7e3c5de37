using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Windows;

using Vista.Collections;
using Vista.Diagnostics;
using Vista.HAL;
using Vista.HAL.Cricket;
using Vista.IO.USB;

namespace WpfControls.Diagnostics.LLDiag
{
	/// <summary>
	/// Reads and writes element bit fields on slot boards through a request-and-reply transfer
	/// pair, and runs loopback tests.
	/// </summary>
	public static class USBManager
	{
        #region Methods

		/// <summary>
		/// Updates items in the specified view with the view item's defined values.
		/// </summary>
		/// <param name="view">The View.</param>
		/// <param name="usb">The USB device.</param>
		public static void UpdateView( View view, IUSBInterface usb )
		{
			// ---------------------
			// validate parameters
			// ---------------------
			if( view == null || null == usb )
				return;
            
			// ---------------------
			// do individual updates
			// ---------------------
            var items = DataManager.Global.ViewItems.Where( viewItem => viewItem.ParentView == view.ID );
			foreach( var item in items )
				UpdateViewItem( item, usb );
		}

		/// <summary>
		/// Updates the view item with the specified value.
		/// </summary>
		/// <param name="packet">The packet.</param>
		/// <param name="usb">The USB device to use for update.</param>
		/// <returns></returns>
		static internal bool UpdateViewItem( USBPacket packet, IUSBInterface usb )
		{
			if( null != packet && null != usb )
			{
				// Passed by reference to both transfers, so whatever the write leaves in delay is
				// what the read starts with.
				long delay = 512L;
				packet.Write = false;	// reading first

				bool locked = false;
				try
				{
					// Callers that also lock usb.Lock cannot slip a transfer between this request
					// and its reply; the finally releases only if the lock was actually taken.
					Monitor.Enter( usb.Lock, ref locked );

					// write
					if( !usb.EndPointXferData( (byte)CricketUSB.EPNames.Host2Slotbrd, ref packet.Raw, ref delay ) )
					{
						TraceQueue.Trace( "Tx Failed", TracingLevel.Failure );
						return false;
					}

					// read
					if( !usb.EndPointXferData( (byte)CricketUSB.EPNames.Slotbrd2Host, ref packet.Raw, ref delay ) )
					{
						TraceQueue.Trace( "Rx Failed", TracingLevel.Failure );
						return false;
					}
					
					// success
					return true;
				}
				finally
				{
					if (locked)
					{
						Monitor.Exit(usb.Lock);
					}
				}
			}

			// invalid parameters
			return false;
		}

		/// <summary>
		/// Updates the view item with the specified value.
		/// </summary>
		/// <param name="item">The view item to update.</param>
		/// <param name="usb">The USB device to use for update.</param>
		public static void UpdateViewItem( ViewItem item, IUSBInterface usb )
		{
			// validate parameters
			if( item == null || null == usb )
				return;

			USBPacket packet = new USBPacket( item );
			// LastValue changes only when both transfers succeed; the cast to short turns a field
			// value of 0xFFFF into -1.
			if( UpdateViewItem( packet, usb ) ) 
				item.LastValue = (short)packet.GetValue( item );
		}

        /// <summary>
        /// Read-modify-write: fetch the word, replace only the element's bits, send it, then read
        /// back in the finally even when the send fails. A failed fetch sends nothing. A null item,
        /// null usb or unknown element returns without touching hardware.
        /// </summary>
        public static void SetViewItemData(ViewItem item, USBInterface usb, UInt16 newValue)
        {
            // validate parameters
            if (item == null || usb == null)
                return;

            Element element = DataManager.Global.Elements.FirstOrDefault(e => e.ID == item.Element);

            if (null == element)
                return;

            USBPacket packet = new USBPacket(item);
            if (!UpdateViewItem(packet, usb))
                return;
            packet.SetValue(element.WordOffset, element.BitOffset, element.BitCount, newValue);

            // write the packet back to hardware
            try
            {
                long delay = 512L;
                packet.Write = true;
                bool bResult;
                lock (usb.Lock)
                    bResult = usb.EndPointXferData((byte)CricketUSB.EPNames.Host2Slotbrd, ref packet.Raw, ref delay);
                if (!bResult)
                {
                    TraceQueue.Trace("Tx Failed", TracingLevel.Failure);
                    return;
                }
            }
            finally
            {
                // read the packet back to update local value
                UpdateViewItem(item, usb);
            }
		}

		/// <summary>
		/// Loopbacks the 8051 and FPGA on the specified slot/port
		/// </summary>
		/// <param name="usb">The USB device.</param>
		/// <param name="slot">The slot</param>
		/// <param name="port">The port</param>
		/// <param name="iterations">How many times</param>
        /// <param name="only8051">True to test only the 8051, leave false to test FPGA as well.</param>
		public static void Loopback( IUSBLoopback usb, int slot, int port, int iterations, bool only8051)
		{
			if ( usb == null )
            {
				return;
            }

            usb.LoopBackFPGA = !only8051;
			// Each test gets a byte tag that wraps from 255 to 0 after 256 iterations.
			byte loopID = 0;

			// A result of 0 counts as success in failed1, -1 and -2 as transmit and receive
			// failures, a positive result adds that many data errors, and other negatives are not
			// counted.
			int failed1 = 0;
			int failed2 = 0;
			int failed3 = 0;
			int failed4 = 0;

			bool isCricket = usb is CricketUSB;

			try
			{
				for( int i = 0; i < iterations; i++ )
				{
					// Slot and port are cast to byte, so values above 255 wrap.
					int result = usb.LoopbackTest((byte)slot, (byte)port, loopID++);
					if (result == 0)
					{
						failed1++;
					}
					else if( result == -1 )
					{
						failed2++;
					}
					else if( result == -2 )
					{
						failed3++;
					}
					else if (result > 0)
					{
						failed4 += result;
					}
				}

				// Gives e.g. "(Slot 3 Port 1: 100 tests performed)" on a CricketUSB, and "Frame"
				// instead of "Slot" otherwise.
				string text = string.Format("({0} {1} Port {2}: {3} tests performed)",
					isCricket ? "Slot" : "Frame",
					slot,
					port,
					iterations);
				TraceQueue.Trace(text, TracingLevel.Information);

				if( failed1 > 0 )
					TraceQueue.Trace( failed1 + " Succeeded", TracingLevel.Success );
				if( failed2 > 0 )
					TraceQueue.Trace( failed2 + " Transmit Failures", TracingLevel.Failure );
				if( failed3 > 0 )
					TraceQueue.Trace( failed3 + " Receive Failures", TracingLevel.Failure );
				if( failed4 > 0)
					TraceQueue.Trace(failed4 + " Data Errors", TracingLevel.Failure);
			}
			catch {
				// Any exception ends the loop early and skips every summary trace.
				TraceQueue.Trace( "Exiting Loopback Thread", TracingLevel.Information );
			}
		}

		#endregion
	}
}
