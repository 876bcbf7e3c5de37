using System;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;

namespace Vista.Peripherals.Transports
{
	# region AsyncUdpEventArgs

	/// <summary>
	/// The arguments to be passed to the ReceivedEvent
	/// </summary>
	public class AsyncUdpEventArgs : EventArgs
	{
        public byte[] Data;

		/// <summary>
		/// Copies the first len bytes so the caller can reuse its receive buffer; len must not
		/// exceed data.Length.
		/// </summary>
		public AsyncUdpEventArgs(byte [] data, int len)
		{
			Data = new Byte[len];
            for (int a = 0; a < len; a++)
            {
                Data[a] = data[a];
            }
		}
	}
	# endregion
}
