/*
 * Builds and parses framed ASCII packets. A frame is a 0x01 start byte, the letter R, a
 * two-hex-digit session, a four-hex-digit message ID, a four-hex-digit sequence, a four-character
 * field, the message text, a two-character checksum and a 0x04 end byte. ToArray writes that frame
 * from the public fields and advances MessageID on every call. FromArray reads the same layout
 * back into those fields. Equals compares the four data fields.
 */
using System;
using System.Text;

namespace Vista.Peripherals.Routers
{
    public class EncorePacket
    {
        /// <summary>
        /// Read from the frame by FromArray; ToArray sets it to 0 before encoding, so encoded
        /// frames always carry sequence 0000.
        /// </summary>
        public int SequenceID;

        public static char Delimiter
        {
            get
            {
                return '\t';
            }
        }
        /// <summary>
        /// Encoded by ToArray as the two hex characters "30".
        /// </summary>
        public int SessionID = 0x30;
        /// <summary>
        /// ToArray increments before encoding, so the first frame from a new instance carries
        /// message ID 0000.
        /// </summary>
        public int MessageID = -1;
        public string Message = string.Empty;

        public EncorePacket()
        {

        }

        public EncorePacket(string message)
        {
            this.Message = message;
        }

        public EncorePacket(byte[] fromArray)
        {
            FromArray(fromArray);
        }

        /// <summary>
        /// Reads the frame sequentially with a running index that is advanced before each read. A
        /// frame with too few bytes for the fixed fields ends in an IndexOutOfRangeException.
        /// </summary>
        public void FromArray(byte[] bytes)
        {
            if (bytes == null)
                throw new NullReferenceException("byte array supplied was null");

            bool startFound = false;

            int index = 0;
            // Any bytes before the first 0x01 are skipped, so leading noise in the buffer is
            // tolerated.
            for (index = 0; index < bytes.Length; index++)
            {
                if (bytes[index] == 1)
                {
                    startFound = true;
                    break;
                }
            }

            if (!startFound)
                throw new Exception("No start character received in message");

            // The byte right after the start byte must be 'R'; any other byte stops parsing with
            // an exception naming that character.
            if (bytes[++index] != 'R')
                throw new Exception("Invalid protocol received: " + (char)bytes[index]);

            string val = string.Empty;

            val += (char)bytes[++index];
            val += (char)bytes[++index];

            // Two characters parsed as hex, for example "30" gives 48.
            this.SessionID = Convert.ToInt16(val, 16);

            string message = string.Empty;

            message += (char)bytes[++index];
            message += (char)bytes[++index];
            message += (char)bytes[++index];
            message += (char)bytes[++index];
            MessageID = Convert.ToInt32(message, 16);

            string sequence = string.Empty;

            sequence += (char)bytes[++index];
            sequence += (char)bytes[++index];
            sequence += (char)bytes[++index];
            sequence += (char)bytes[++index];
            this.SequenceID = Convert.ToInt32(sequence, 16);

            // Steps over the four-character field that ToArray fills with FFFF; its content is
            // never read.
            for (int j = 0; j < 4; j++)
            {
                index++;
            }

            StringBuilder builder = new StringBuilder();

            while (index < bytes.Length)
            {
                char myChar = (char)bytes[++index];

                if (myChar == 0x04)
                {
                    // The two characters just before 0x04 are the checksum, so they are cut off
                    // and only the text remains in Message.
                    this.Message = builder.ToString(0, builder.Length - 2);

                    return;
                }

                builder.Append(myChar);
            }

        }

        public byte[] ToArray()
        {
            // 19 extra bytes: 16 for start byte, R, session, message ID, sequence and the FFFF
            // field, 2 for the checksum and 1 for the end byte. Each message char is written as
            // one byte, so only its low 8 bits are kept.
            byte[] toReturn = new byte[Message.Length + 19];
            int index = 0;
            toReturn[index++] = 1; // start
            toReturn[index++] = (byte)'R';
            string sessionID = SessionID.ToString("x2").PadLeft(2,'0');
            toReturn[index++] = (byte)sessionID[0];
            toReturn[index++] = (byte)sessionID[1];

            MessageID++;

            // Lowercase hex padded to four digits, for example 26 becomes "001a"; FromArray's hex
            // parse accepts either case.
            string mesgID = MessageID.ToString("x2").PadLeft(4,'0');
            toReturn[index++] = (byte)mesgID[0];
            toReturn[index++] = (byte)mesgID[1];
            toReturn[index++] = (byte)mesgID[2];
            toReturn[index++] = (byte)mesgID[3];

            SequenceID = 0;
            string seqID = SequenceID.ToString("x2").PadLeft(4,'0');
            toReturn[index++] = (byte)seqID[0];
            toReturn[index++] = (byte)seqID[1];
            toReturn[index++] = (byte)seqID[2];
            toReturn[index++] = (byte)seqID[3];

            toReturn[index++] = (byte)'F';
            toReturn[index++] = (byte)'F';
            toReturn[index++] = (byte)'F';
            toReturn[index++] = (byte)'F';

            for (int i = 0; i < Message.Length; i++)
                toReturn[index++] = (byte)this.Message[i];

            // The checksum covers bytes from index 1 up to the end of the message, so the 0x01
            // start byte is excluded; it is written at index and index + 1.
            AddChecksum(toReturn, 1, index);

            index += 2; // one for checksum, and one for end char
            toReturn[index] = 0x04; // <ctrl+d>

            return toReturn;
        }

        /// <summary>
        /// Sums array[startIndex .. csStartIndex - 1] into a ushort, keeps the low byte, negates it
        /// and writes the low byte of the result as two uppercase hex characters. Example: a sum of
        /// 500 gives 244 (0xF4); its negation has low byte 0x0C, so "0C" is written, and 0xF4 +
        /// 0x0C is 0 modulo 256.
        /// </summary>
        public void AddChecksum(byte[] array, int startIndex, int csStartIndex)
        {
            ushort csVal = 0;

            for (int i = startIndex; i < csStartIndex; i++)
                csVal += array[i];

            csVal = (ushort)(csVal % 256);

            csVal = (ushort)(-csVal);

            string chkSum = (csVal & 0xFF).ToString("x2").ToUpper().PadLeft(2, '0');

            // Finally, message is complete
            array[csStartIndex] = (byte)chkSum[0];
            array[csStartIndex + 1] = (byte)chkSum[1];
        }

        /// <summary>
        /// Two packets are equal when Message, MessageID, SequenceID and SessionID all match.
        /// Because ToArray changes MessageID and SequenceID, encoding a packet can change the
        /// result.
        /// </summary>
        public override bool Equals(object obj)
        {
            EncorePacket pkt = obj as EncorePacket;

            if (pkt == null)
                return false;

            if (pkt.Message != this.Message)
                return false;

            if (pkt.MessageID != this.MessageID)
                return false;

            if (pkt.SequenceID != this.SequenceID)
                return false;

            if (pkt.SessionID != this.SessionID)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
