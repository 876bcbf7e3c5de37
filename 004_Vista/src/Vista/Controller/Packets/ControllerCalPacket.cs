using Vista.HAL;
using System.Drawing;

namespace Vista.Controller.Packets
{
	///<summary>
	///This packet is used to communication with the event controller and set various settings for the calibration process
	///stored in the event controller
	///</summary>
	public class ControllerCalPacket : Packet
	{
		//the starting index of the calibration block given in the data members, starts at word 2
		private const int calStart = 2;

		public ControllerCalPacket() {}

		#region Word packing functions
        /// <summary>
        /// Pack the given colors into the controller packet at the given word index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="color"></param>
		public void SetColor(int index, System.Drawing.Color color)
		{
			// Each colour takes two words starting at word 32, so index 0 uses words 32-33 and
			// index 1 uses words 34-35.
			int idx = 32+ index*2;

			this[idx++] = color.R;
			// Blue goes in the low byte and green in the high byte, with red alone in the word
			// before.
			this[idx] = (ushort)(color.B | (color.G << 8));
		}

        public void SetBrightCont(byte bright, byte cont)
        {
            // Brightness goes in the low byte of word 66 and contrast in the high byte.
            this[66] = (ushort)(bright | (cont << 8));
        }
        
        public ushort DimmerLevel
        {
            get { return this[13]; }
            set { this[13] = value; }
        }

        public ushort BlinkTime
        {
            get { return this[14]; }
            set { this[14] = value; }
        }
		#endregion
	}
}
