using System;

namespace Vista.Peripherals.Transports
{
	/// <summary>
	/// Base for transport settings that can be copied and compared, and that build the live
	/// transport when the connection opens.
	/// </summary>
	[Serializable]
	public abstract class TransportData : System.ICloneable
	{
		public abstract ITransport CreateTransport();
		
		public virtual void CopyFrom(TransportData copyFrom)
		{
		}

		public virtual object Clone()
		{
			// Shallow copy; subclasses holding reference fields share them with the clone.
			return this.MemberwiseClone();
		}
	}

	[Serializable]
	public class SourceMasterSerialPortData : TransportData
	{
		public int Port { get; set; }
		
		public override ITransport CreateTransport()
		{
			return new SourceMasterSerialPort(Port);
		}

		public override void CopyFrom(TransportData copyFrom)
		{
			SourceMasterSerialPortData comPort = copyFrom as SourceMasterSerialPortData;
			if (comPort != null)
			{
				Port = comPort.Port;
			}
			// A mismatched type leaves Port unchanged but still runs the base copy.
			base.CopyFrom(copyFrom);
		}

		/// <summary>
		/// Equality depends only on Port, so two instances with the same port compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			SourceMasterSerialPortData transpData = obj as SourceMasterSerialPortData;
			if (transpData == null) return false;
			if (transpData.Port != this.Port) return false;
			return true;
		}
		
		public override int GetHashCode() { return base.GetHashCode(); }
	}
}
