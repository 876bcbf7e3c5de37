namespace Vista.IO
{
	/// <summary>
	/// Running checksum fed byte by byte or from arrays; Reset returns it to its starting value.
	/// </summary>
	public interface IChecksum
	{
		/// <summary>
		/// Returns the checksum value.
		/// </summary>
		long Value
		{
			get;
		}

		/// <summary>
		/// Resets the checksum value.
		/// </summary>
		void Reset();

		/// <summary>
		/// Updates the checksum if the given byte.
		/// </summary>
		/// <param name="bval">
		/// the byte is taken as the lower 8-bit.
		/// </param>
		void Update(int bval);

		/// <summary>
		/// Updates the checksum with the bytes in the buffer
		/// </summary>
		/// <param name="buffer">
		/// The data buffer to update the checksum with
		/// </param>
		void Update(byte[] buffer);

		/// <summary>
		/// Updates the checksum with the bytes taken from the array
		/// </summary>
		/// <param name="buf">
		/// buffer an array of bytes
		/// </param>
		/// <param name="off">
		/// the start of the data used for this update
		/// </param>
		/// <param name="len">
		/// the number of bytes to use for this update
		/// </param>
		void Update(byte[] buf, int off, int len);
	}
}
