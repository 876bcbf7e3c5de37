/*
 * Serializable settings that build an AMPSocket transport from a server IP and port name, copy
 * those two values between instances and compare instances by them.
 */
using System;
using Microsoft.CSharp;

namespace Vista.Peripherals.Transports
{
	[Serializable]
	public class AMPSocketData : TransportData
	{
		public string ServerIP
		{
			get;
			set;
		}
		public string PortName
		{
			get;
			set;
		}

		public override ITransport CreateTransport()
		{
			return new AMPSocket(ServerIP, PortName);
		}

		public override void CopyFrom(TransportData copyFrom)
		{
			AMPSocketData amp = copyFrom as AMPSocketData;

			if(amp != null)
			{
				this.ServerIP = amp.ServerIP;
				this.PortName = amp.PortName;
			}

			// The base fields are copied after the AMPSocket values, and for any other
			// TransportData type only this base copy runs.
			base.CopyFrom(copyFrom);
		}

		public override bool Equals(object obj)
		{
			AMPSocketData amp = obj as AMPSocketData;

			if(amp == null)
				return false;

			if(!amp.ServerIP.Equals(this.ServerIP))
				return false;

			if(amp.PortName != this.PortName)
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	} // End class
} // End namespace
