/*
 * Drives a tape machine over an ITransport by building short byte frames whose last byte is an
 * additive checksum, then sends them through the base class's transmit or retrieve and decodes the
 * replies. Motion commands expect the three-byte reply stored in SuccessResponse, which the base
 * transmit compares byte for byte; the status and time queries read a seven-byte reply instead.
 * Base validation runs this class's validateChecksum before checkForFailCode, so the fail-code
 * check only ever sees replies long enough to index bytes 0 to 2.
 */
using System;
using System.Diagnostics;
using System.Threading;
using FenvoRix;
using Vista.Peripherals.Transports;

namespace Vista.Peripherals.MachineControl
{
	/// <summary>
	/// Controls an 8-pin Sony machine located via the serial port specified
	/// </summary>
  public class Bvw75 : Machine
  {
		#region Construction

    public Bvw75(ITransport transport)
      : base(transport)
    {
	    // This is the expected reply to every motion command, and it passes its own checksum rule:
	    // (0x10 & 0x0F) + 2 = 2, and 0x10 + 0x01 = 0x11 equals byte 2.
	    SuccessResponse = new byte[3];
	    SuccessResponse[0] = 0x10;
	    SuccessResponse[1] = 0x01;
	    SuccessResponse[2] = 0x11;
    }

		#endregion Construction

		#region Control Methods

    /// <summary>
    /// Commands the device to toggle the electronic clutch
    /// </summary>
    /// <param name="Multiplier">Speed of listread</param>
    public override bool Shuttle(int Multiplier)
    {
      // The valid range is -255 to 255, so the magnitude always fits the single speed byte. A
      // value of 0 takes the forward branch with speed 0, which Still relies on.
      if(Multiplier > 0xFF || Multiplier < -0xFF)
        throw new ArgumentOutOfRangeException("Multiplier", Multiplier,  "Multiplier cannot be above 255 or below -255");

      if(Multiplier >= 0)
      {
	      byte[] txBuf = new byte[4];
	      txBuf[0] = 0x21;
	      txBuf[1] = 0x13; //Set clutch on forward (default remote wiring)
	      txBuf[2] = (byte)Multiplier;
	      // The checksum slot is still zero when getCheckSum sums the whole buffer, so only the
	      // three bytes before it count; for example, speed 10 gives 0x21 + 0x13 + 0x0A = 0x3E.
	      txBuf[3] = getCheckSum(txBuf);
        return transmit(txBuf);
      }
      else
      {
	      byte[] txBuf = new byte[4];
	      txBuf[0] = 0x21;
	      txBuf[1] = 0x23; //Set clutch on reverse (default remote wiring)
	      // The reverse speed is the plain magnitude: -1 sends 1 and -255 sends 255.
	      txBuf[2] = (byte)(-Multiplier);
	      txBuf[3] = getCheckSum(txBuf);
        return transmit(txBuf);
      }
    }

    /// <summary>
    /// cue to a timecode value
    /// </summary>
    /// <param name="CuePoint"></param>
    public override bool CueTo(TimeCode CuePoint)
    {
	    byte[] txBuf = new byte[7];
	    txBuf[0] = 0x24;
	    txBuf[1] = 0x31;

		  // Time bytes are written from index 2 on, and the checksum at index 6 is computed
		  // afterwards so it covers them; this matches the index (0x24 & 0x0F) + 2 = 6 that
		  // ValidateChecksum uses.
		  CuePoint.ToBCDTime(txBuf, 2);

      txBuf[6] = getCheckSum(txBuf);
      return transmit(txBuf);
    }

    public override bool Eject()
    {
	    // Two-byte commands have a first-byte low nibble of 0, so their checksum lands at index 2
	    // under the same rule the validator applies.
	    byte[] txBuf = new byte[3];
	    txBuf[0] = 0x20;
	    txBuf[1] = 0x0F;
	    txBuf[2] = getCheckSum(txBuf);
      return transmit(txBuf);
    }

    public override bool FastForward()
    {
	    byte[] txBuf = new byte[3];
	    txBuf[0] = 0x20;
	    txBuf[1] = 0x10;
      txBuf[2] = getCheckSum(txBuf);
      return transmit(txBuf);
    }

    public override MachineStatus GetStatus()
    {
	    var Tfr = new byte[7];
	    byte[] txBuf = new byte[4];
	    txBuf[0] = 0x61;
	    txBuf[1] = 0x20;
	    txBuf[2] = 0x04;
	    txBuf[3] = getCheckSum(txBuf);

      // The two-argument retrieve passes the buffer length, 7, as the number of bytes to read. On
      // failure null is returned and lastStatus keeps its previous value.
      if (retrieve(txBuf, Tfr))
      {
        lastStatus = MachineStatus.Parse(Tfr, 2, 0, 4);
        return lastStatus;
      }

      return null;
    }

    public override TimeCode GetTime()
    {
	    var Tfr = new byte[7];
	    byte[] txBuf = new byte[4];
	    txBuf[0] = 0x61;
	    txBuf[1] = 0x0C;
	    txBuf[2] = 0x03;
	    txBuf[3] = getCheckSum(txBuf);

      if (retrieve(txBuf, Tfr))
      {
        // processTime returns null for a reply that is not seven bytes or does not start with
        // 0x74, and that null is stored in lastTimecode as well.
        lastTimecode = processTime(Tfr);
        return lastTimecode;
      }

      return null;
    }

    public override bool Play()
    {
	    byte[] txBuf = new byte[3];
	    txBuf[0] = 0x20;
	    txBuf[1] = 0x01;
      txBuf[2] = getCheckSum(txBuf);
      return transmit(txBuf);
    }

    public override bool Rewind()
    {
	    byte[] txBuf = new byte[3];
	    txBuf[0] = 0x20;
	    txBuf[1] = 0x20;
      txBuf[2] = getCheckSum(txBuf);

      return transmit(txBuf);
    }

    public override bool Still()
    {
      return Shuttle(0);
    }

    public override bool Stop()
    {
	    byte[] txBuf = new byte[3];
	    txBuf[0] = 0x20;
	    txBuf[1] = 0x00;
      txBuf[2] = getCheckSum(txBuf);
      return transmit(txBuf);
    }

		/// <summary>
		/// Converts data on the serial port from Sony 8-pin data into a TimeCode object
		/// </summary>
		/// <param name="ReceiveBuffer"></param>
		/// <returns></returns>
    protected TimeCode processTime(byte[] ReceiveBuffer)
    {
      if (ReceiveBuffer == null)
        return null;

      // Only a seven-byte reply headed 0x74 is decoded; any other shape yields null rather than an
      // exception.
      if (ReceiveBuffer.Length != 7 || ReceiveBuffer[0] != 0x74)
        return null;

      // The time is read from index 2 on, using the machine's current FrameRate.
      TimeCode tc = new TimeCode(FrameRate,0);
	    tc.Set(ReceiveBuffer, 2);
      return tc;
    }

    protected override bool checkForFailCode(byte[] Data, out string response)
    {
      response = string.Empty;

      if (Data == null)
      {
        response = "NAK check failed because data stream was null";
        return false;
      }

	    // A reply starting 0x11 0x12 is an error frame whose third byte selects the message. Any
	    // other reply passes, including the normal success reply.
	    if(Data[0] == 0x11 && Data[1] == 0x12)
	    {
		    switch(Data[2])
		    {
			    case 0x01:
				    response = "Error response from machine: \"Undefined Command\"";
						break;
			    case 0x04:
				    response = "Error response from machine: \"Checksum Error\"";
						break;
			    case 0x10:
				    response = "Error response from machine: \"Parity Error\"";
						break;
			    case 0x20:
				    response = "Error response from machine: \"Overrun Error\"";
						break;
			    case 0x40:
				    response = "Error response from machine: \"Framing Error\"";
						break;
			    case 0x80:
				    response = "Error response from machine: \"Timeout\"";
						break;
			    default:
				    response = "Error response from machine: \"Unknown Error (" + Data[2] + ")\"";
						break;
		    }
		    return false;
	    }
		  return true;
    }

		protected override bool validateChecksum(byte[] data, out string response)
		{
			return ValidateChecksum(data, out  response);
		}

		public static bool ValidateChecksum(byte[] data, out string response)
		{
			response = string.Empty;

			try
			{
				if(data == null)
				{
					response = "Data stream could not be validated for checksum because it was null";
					return false;
				}

				if(data.Length > 2)
				{
					//0 + 2 = 2, Length is commonly 2+0 = 2
					int checksumIndex = (data[0] & 0x0F) + 2;
					// The low nibble of the first byte counts the data bytes that follow the two
					// header bytes, so the checksum sits right after them. For example, a 0x74
					// time reply gives index 6, the last of seven bytes, and a reply too short to
					// hold that index fails.
					if(checksumIndex < data.Length)
					{
						byte[] stream = new byte[checksumIndex];
						Array.Copy(data, 0, stream, 0, stream.Length);

						if(data[checksumIndex] == CalculateCheckSum(stream))
							return true;
					}
				}
			}
			catch(Exception ex)
			{
				// Exceptions are caught and reported through response instead of propagating into
				// transmit or retrieve.
				Trace.WriteLine(ex.Message);
				response = ex.Message;
				return false;
			}

			response = "Checksum failed validation";
			return false;
		}

		protected byte getCheckSum(byte[] buf)
		{
			return CalculateCheckSum(buf);
		}

		public static byte CalculateCheckSum(byte[] dataBuffer)
		{
			int sum = 0;
			for(int i = 0; i < dataBuffer.Length; i++)
			{
				sum += dataBuffer[i];
			}
			// The result is the sum of all bytes modulo 256: 0x20 + 0x01 = 0x21 for Play, and a
			// total of 0xFF + 0x02 = 0x101 yields 0x01.
			return (byte)(sum & 0xFF);
		}

		#endregion Control Methods
	}
}
